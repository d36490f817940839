namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// What a create request did, returned to the driver as the IoStatus information (FILE_ values,
    /// wdm.h).
    /// </summary>
    public enum CreateFileStatus : uint
    {
        SUPERSEDED = 0,
        OPENED = 1,
        CREATED = 2,
        OVERWRITTEN = 3,
    }
}
