/*
 * Exception with no data of its own, offering the usual empty, message and
 * message-plus-inner-exception constructors.
 */
using System;

namespace Dordalor.Client.Drive;

public class CannotBeginDownloadException : Exception
{
    public CannotBeginDownloadException() : base()
    {
    }

    public CannotBeginDownloadException(string message) : base(message)
    {
    }

    public CannotBeginDownloadException(string message, Exception innerException) : base (message, innerException)
    {
    }
}
