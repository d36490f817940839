/*
 * Exception whose message names the sync path whose read timed out.
 */
using System;

using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive;

public class FileReadTimeoutException : Exception
{
    public FileReadTimeoutException(SyncPath syncPath) : base($"File {syncPath} read timeout.")
    {
    }
}
