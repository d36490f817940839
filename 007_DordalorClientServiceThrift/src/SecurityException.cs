using System;

namespace Dordalor.Client.Service.Thrift
{
    /// <summary>
    /// Thrown by ThriftOutgoingConnection when the synchronization process refuses the connection's
    /// token.
    /// </summary>
    public class SecurityException : Exception
    {
        public SecurityException(string message)
            : base(message)
        {
        }

        public SecurityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
