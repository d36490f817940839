namespace Dordalor.Client.Drive
{
    /// <summary>
    /// How request buffers are reused: never, from a plain pool, from a pool that keeps them, or
    /// from a pool the collector may empty.
    /// </summary>
    public enum BufferManagerType
    {
        NoReuse,
        SimpleReuse,
        StrongReuse,
        WeakReuse,
    }
}
