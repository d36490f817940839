namespace Dordalor.Client
{
    /// <summary>
    /// True is 0, so default(CanUnmap) means the path can be unmapped.
    /// </summary>
    public enum CanUnmap
    {
        /// <summary>
        /// The syncPath can be unmapped
        /// </summary>
        True,
        CanNotUnmapBackupFolder,
        CanNotUnmapImplicitlyMappedFolder
    }
}
