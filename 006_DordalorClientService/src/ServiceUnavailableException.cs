/*
 * Exception built from a message and, optionally, the inner exception that caused it.
 */
using System;

namespace Dordalor.Client.Service
{
    public class ServiceUnavailableException : Exception
    {
        public ServiceUnavailableException(string message) : base(message) { }

        public ServiceUnavailableException(string message, Exception inner) : base(message, inner) { }
    }
}
