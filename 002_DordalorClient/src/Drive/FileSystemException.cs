/*
 * An exception that carries an NTSTATUS code along with its message. The parameterless constructor
 * leaves Status at Unsuccessful, and the other constructors set it from their argument.
 */
using Dordalor.Client.Drive.Interop;
using System;

namespace Dordalor.Client.Drive
{
    public class FileSystemException : Exception
    {
        public FileSystemException()
        {
        }

        public FileSystemException(NTSTATUS status, string message) : base(message)
        {
            Status = status;
        }

        public FileSystemException(NTSTATUS status, string message, Exception inner) : base(message, inner)
        {
            Status = status;
        }

        public NTSTATUS Status
        {
            get;
            private set;
        } = NTSTATUS.Unsuccessful;
    }
}
