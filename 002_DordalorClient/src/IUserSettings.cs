/*
 * Contract for per-user client settings (sync, version, folder, status and notification flags)
 * plus calls to save, reset, reload and upgrade them.
 */
using System;
using System.Collections.Generic;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client {
    public interface IUserSettings {
        bool WasSyncDriveEnabledOnPreviousRun { get; set; }
        string ApplicationVersion { get; set; }
        IList<OverridenRegistryItemSyncIssue> OverridenRegistryItemSyncIssues { get; set; }
        ManageFoldersSettings ManageFoldersSettings { get; set; }
        SyncStatusSettings SyncStatusSettings { get; set; }
        bool HideDownloadNotification { get; set; }
        bool SecurityOnForSharedLinks { get; set; }

        bool TutorialShown { get; set; }

        /// <summary>
        /// Try pattern: the bool reports whether a Version was produced, so callers check it before
        /// reading the out value.
        /// </summary>
        bool TryGetApplicationVersion(out Version applicationVersion);
        bool TryGetPreviousApplicationVersion(out Version previousApplicationVersion);
        void Save();
        void Reset();
        void Reload();
        void Upgrade();
    }
}
