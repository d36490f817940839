/*
 * Exception that simply carries the message given by its caller.
 */
using System;

namespace Dordalor.Client.Service
{
    public class NoConnectionException : Exception
    {
        public NoConnectionException(string message) : base(message)
        {
        }
    }
}
