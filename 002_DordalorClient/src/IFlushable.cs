namespace Dordalor.Client
{
    /// <summary>
    /// Flushes state
    /// </summary>
    public interface IFlushable
    {
        /// <summary>
        /// Flushes the state
        /// </summary>
        void Flush();
    }
}
