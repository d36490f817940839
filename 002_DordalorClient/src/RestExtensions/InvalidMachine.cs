/*
 * Exception type derived from ApplicationException that carries only a message.
 */
using System;

namespace Dordalor.Client.RestExtensions
{
    public class InvalidMachine : ApplicationException
    {
        public InvalidMachine(string message) : base(message) { }
    }
}
