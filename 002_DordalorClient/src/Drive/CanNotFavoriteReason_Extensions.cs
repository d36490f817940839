/*
 * Turns a reason why an item cannot be made a favorite into localized text for the user: a message
 * body and a title. The two mandatory-exclusion reasons put the item's original name into a format
 * string, while the other known reasons return fixed resource text.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Resources;

namespace Dordalor.Client.Drive
{
    public static class CanNotFavoriteReason_Extensions
    {
        public static string GetUserFiendlyMessage(this CanNotFavoriteReason canNotFavoriteReason, SyncPath syncPath)
        {
            switch (canNotFavoriteReason)
            {
                case CanNotFavoriteReason.FileExcluded:
                    return Messages.CanNotFavoriteReason_FileExcluded;
                case CanNotFavoriteReason.FolderExcluded:
                    return Messages.CanNotFavoriteReason_FolderExcluded;
                case CanNotFavoriteReason.FileExcludedMandatory:
                    return string.Format(Messages.CanNotFavoriteReason_FileExcludedMandatoryFormat, syncPath.OriginalName);
                case CanNotFavoriteReason.FolderExcludedMandatory:
                    return string.Format(Messages.CanNotFavoriteReason_FolderExcludedMandatoryFormat, syncPath.OriginalName);
                case CanNotFavoriteReason.NotEnoughSpaceOnLocalStorage:
                    // No arguments are passed, so the resource text itself is used as the format
                    // string.
                    return string.Format(Messages.CanNotFavoriteReason_NotEnoughSpaceOnLocalStorage);
                // Unanticipated and any unlisted value give no message, so callers must handle a
                // null result.
                case CanNotFavoriteReason.Unanticipated:
                default:
                    return null;
            }
        }

        /// <summary>
        /// The reason is not used here, so every reason gets the same title built from the item's
        /// original name.
        /// </summary>
        public static string GetUserFiendlyTitle(this CanNotFavoriteReason canNotFavoriteReason, SyncPath syncPath)
        {
            return string.Format(TitleMessages.CanNotFavoriteReason_TitleFormat, syncPath.OriginalName);
        }
    }
}
