/*
 * Exception type holding only a message and an optional inner exception; its three constructors
 * pass straight through to Exception.
 */
using System;

namespace Dordalor.Client
{
    public class CompanyPolicyNotAvailableException : Exception
    {
        public CompanyPolicyNotAvailableException()
        {
        }

        public CompanyPolicyNotAvailableException(string message)
            : base(message)
        {
        }

        public CompanyPolicyNotAvailableException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
