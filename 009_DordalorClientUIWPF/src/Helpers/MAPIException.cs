/*
 * Declares a serializable exception with the usual constructors plus one that builds its message
 * from a format string and arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Dordalor.Client.UI.WPF.Helpers
{
    [Serializable]
    public class MAPIException : Exception
    {
        public MAPIException()
        {
        }

        public MAPIException(string message) : base (message)
        {
        }

        /// <summary>
        /// Formats at once, so placeholders beyond the supplied args throw FormatException here
        /// instead.
        /// </summary>
        public MAPIException(string format, params object[] args) : base(string.Format(format, args))
        {
        }

        public MAPIException(string message, Exception innerException) : base(message, innerException)
        {            
        }

        protected MAPIException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
