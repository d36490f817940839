/*
 * Maps a sync item type to a short localized label from the Messages resources.
 */
namespace Dordalor.Client.SyncStatus
{
    using Dordalor.Client.Resources;

    public static class SyncStatusItemTypeFormatter
    {
        public static string FormatShort(SyncStatusItemType value)
        {
            switch (value)
            {
                case SyncStatusItemType.Error:
                    return Messages.SyncStatus_Type_Error;
                case SyncStatusItemType.Exclusion:
                    return Messages.SyncStatus_Type_Exclusion;
                // Types other than Error and Exclusion get null rather than a fallback label.
                default:
                    return null;
            }
        }
    }
}
