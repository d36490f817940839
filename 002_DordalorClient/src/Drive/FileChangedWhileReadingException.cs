/*
 * An IOException subtype that adds no data or behavior, so callers can catch this case apart from
 * other I/O errors. Each constructor passes its arguments to the matching IOException constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Dordalor.Client.Drive
{
    public class FileChangedWhileReadingException : System.IO.IOException
    {
        public FileChangedWhileReadingException()
        {
        }

        public FileChangedWhileReadingException(string message) : base(message)
        {
        }

        public FileChangedWhileReadingException(string message, Exception innerException) : base(message,
            innerException)
        {
        }

        public FileChangedWhileReadingException(string message, int hresult) : base(message, hresult)
        {
        }

        protected FileChangedWhileReadingException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
