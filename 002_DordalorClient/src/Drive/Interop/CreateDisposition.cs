namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// NtCreateFile create disposition (wdm.h).
    /// </summary>
    public enum CreateDisposition : uint
    {
        SUPERSEDE = 0,
        OPEN = 1,
        CREATE = 2,
        OPEN_IF = 3,
        OVERWRITE = 4,
        OVERWRITE_IF = 5,
    }
}
