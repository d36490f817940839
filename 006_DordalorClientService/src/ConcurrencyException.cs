/*
 * Exception that carries only a message, with no inner cause.
 */
using System;

namespace Dordalor.Client.Service
{
    public class ConcurrencyException : Exception
    {
        public ConcurrencyException(string message) : base(message) { }
    }
}
