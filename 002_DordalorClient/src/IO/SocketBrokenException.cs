using System;
using System.IO;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// enables te program to identify a broken socket under the hood
    /// </summary>
    public class SocketBrokenException : Exception
    {
        /// <summary>
        /// Wraps the IOException as the inner exception so a broken socket can be caught
        /// separately.
        /// </summary>
        public SocketBrokenException(string message, IOException inner)
            : base(message, inner)
        {
        }
    }
}
