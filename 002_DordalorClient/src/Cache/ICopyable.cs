namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Interface supporting simple a shallow copy of the properties from the source.
    /// </summary>
    public interface ICopyable
    {
        /// <summary>
        /// Copies the properties from the source into this object.
        /// </summary>
        /// <param name="source"></param>
        void CopyFrom(ICopyable source);
    }
}
