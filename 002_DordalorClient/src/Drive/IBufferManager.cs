namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Hands out the buffers driver requests are read into and takes them back.
    /// </summary>
    public interface IBufferManager
    {
        int BufferSize { get; set; }

        byte[] GetBuffer();

        byte[] GetLargeBuffer(int bufferSize);

        void RecycleBuffer(byte[] buffer);
    }
}
