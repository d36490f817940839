namespace Dordalor.Client.Shell
{
    /// <summary>
    /// Indexes of the folder icons in the shell extension library that the storage provider
    /// registers (see WindowsStorageProvider.Register).
    /// </summary>
    internal enum SyncPointIcon
    {
        Drive = 116,
        Default = 118,
    }
}
