namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Why a drive file or folder cannot be kept available offline.
    /// </summary>
    public enum CanNotFavoriteReason
    {
        Unanticipated,
        FileExcluded,
        FileExcludedMandatory,
        FolderExcluded,
        FolderExcludedMandatory,
        NotEnoughSpaceOnLocalStorage,
    }
}
