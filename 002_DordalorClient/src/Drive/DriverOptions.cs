namespace Dordalor.Client.Drive
{
    /// <summary>
    /// How the drive talks to its file-system driver: the driver's device, the network name the
    /// drive letter is mapped to, and the request buffers.
    /// </summary>
    public class DriverOptions
    {
        public string DeviceName { get; set; } = @"\\.\DordalorCloudFS";

        public string RemoteName { get; set; } = @"\\DordalorCloudFS\Drive";

        public string NetworkProviderName { get; set; } = "DordalorCloudFS";

        public char DriveLetter { get; set; }

        public BufferManagerType BufferManagerType { get; set; } = BufferManagerType.SimpleReuse;

        public int BufferSize { get; set; } = 10240;

        public bool ApiTraceLoggingEnabled { get; set; }
    }
}
