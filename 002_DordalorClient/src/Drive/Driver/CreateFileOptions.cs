using System;

namespace Dordalor.Client.Drive.Driver
{
    /// <summary>
    /// The stack-location flags the driver passes with a create request.
    /// </summary>
    [Flags]
    public enum CreateFileOptions : uint
    {
        None = 0,
    }
}
