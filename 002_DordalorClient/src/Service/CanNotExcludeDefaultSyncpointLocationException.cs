/*
 * Exception that refuses to exclude the folder set as the default Syncpoint location; without
 * arguments it uses a fixed message, otherwise Exception gets the caller's message and inner
 * exception.
 */
using System;

namespace Dordalor.Client.Service
{
  public sealed class CanNotExcludeDefaultSyncpointLocationException : Exception
  {
    public CanNotExcludeDefaultSyncpointLocationException() : base("Can not exclude folder that was set as default Syncpoint location.")
    {
    }

    public CanNotExcludeDefaultSyncpointLocationException(string message)
      : base(message)
    {
    }

    public CanNotExcludeDefaultSyncpointLocationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
