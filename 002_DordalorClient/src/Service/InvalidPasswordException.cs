/*
 * Exception whose message is exactly the text the caller passes in.
 */
using System;

namespace Dordalor.Client.Service
{
    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException(string message) : base(message)
        {
        }
    }
}
