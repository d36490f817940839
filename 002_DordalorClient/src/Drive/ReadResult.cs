namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The outcome of a read, by the NT status the driver is answered with.
    /// </summary>
    public enum ReadResult : uint
    {
        SUCCESS = 0x00000000,
        END_OF_FILE = 0xC0000011,
    }
}
