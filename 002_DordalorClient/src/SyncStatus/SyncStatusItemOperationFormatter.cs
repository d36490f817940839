/*
 * Maps a sync operation value to a short localized label taken from the Messages resources.
 */
namespace Dordalor.Client.SyncStatus
{
    using Dordalor.Client.Resources;

    public static class SyncStatusItemOperationFormatter
    {
        public static string FormatShort(SyncStatusItemOperation value)
        {
            switch (value)
            {
                case SyncStatusItemOperation.Upload:
                    return Messages.SyncStatus_Operation_Upload;
                case SyncStatusItemOperation.Download:
                    return Messages.SyncStatus_Operation_Download;
                // Any value other than Upload or Download yields null, so callers must handle a
                // missing label.
                default:
                    return null;
            }
        }
    }
}
