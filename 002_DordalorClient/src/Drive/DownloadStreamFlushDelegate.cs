namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Receives the bytes a DownloadStream has buffered: buffer[offset .. offset + count).
    /// </summary>
    public delegate void DownloadStreamFlushDelegate(byte[] buffer, int offset, int count);
}
