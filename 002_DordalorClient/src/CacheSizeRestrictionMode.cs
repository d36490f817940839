namespace Dordalor.Client
{
    /// <summary>
    /// How far the user may change the drive cache size that policy provides, read from the
    /// machine registry as an int (0 when unset).
    /// </summary>
    public enum CacheSizeRestrictionMode
    {
        Fixed = 0,
        FullControl = 1,
        IncreaseOnly = 2,
        DecreaseOnly = 3,
    }
}
