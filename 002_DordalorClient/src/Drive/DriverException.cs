using System;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The file-system driver cannot be used: wrong process type, or a control call it refused.
    /// </summary>
    public class DriverException : Exception
    {
        public DriverException(string message)
            : base(message)
        {
        }
    }
}
