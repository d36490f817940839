/*
 * Exception subtype holding only a message, passed to base Exception.
 */
using System;

namespace Dordalor.Client.Log
{
    public class StatisticException : Exception
    {
        public StatisticException(string message) : base(message)
        {
        }
    }
}
