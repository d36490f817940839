/*
 * Declares an exception type for metadata recovery that only passes an optional message and inner
 * exception on to the base Exception constructors and adds no state of its own.
 */
using System;

namespace Dordalor.Client.MetaData
{
    public class ConnectionErrorOnMetaDataRecoveryException : Exception
    {
        public ConnectionErrorOnMetaDataRecoveryException()
        {
        }

        public ConnectionErrorOnMetaDataRecoveryException(string message) : base(message)
        {
        }

        public ConnectionErrorOnMetaDataRecoveryException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
