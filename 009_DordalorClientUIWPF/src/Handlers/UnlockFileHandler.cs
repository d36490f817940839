/*
 * Unlocks a file through the sync service and turns failures into UI events instead of exceptions.
 * A file that is not synced, or any failure not caught by an earlier clause, publishes a
 * cannot-unlock message; a lock held by someone else opens the lock settings view.
 */
using log4net;
using Retlang.Channels;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using System;
using System.Reflection;
using Dordalor.Client.Resources;

namespace Dordalor.Client.UI.WPF.Handlers
{
    public class UnlockFileHandler : IUnlockFileHandler
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly UILocator uiLocator;

        public UnlockFileHandler(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
        }

        public void HandleFileUnlockRequest(string path, FileLockTriggeringAction triggeringAction)
        {
            try
            {
                this.uiLocator.SyncService.UnlockFile(path, triggeringAction);
            }
            catch (CantUnlockFileException e) when (e.Reason == CanChangeFileLock.FileNotSynced)
            {
                this.uiLocator.Events.DisplayCantUnlockFile.Publish(Messages.FileUnlock_CantUnlockNotSyncedFile);
            }
            catch (FileLockException e) when (e.Reason.IsLockedBySomeoneElse())
            {
                log.Warn($"Cannot unlock file '{path}'. Reason: {e.Reason}", e);
                // When no lock is cached for the path, only the warning is logged and nothing is
                // shown.
                if (this.uiLocator.SyncService.TryGetCachedFileLock(path, out var fileLock))
                {
                    this.uiLocator.Events.DisplayLockSettingsUI.Publish(new FileLockEventArgs(path, fileLock));
                }
            }
            catch (Exception)
            {
                this.uiLocator.Events.DisplayCantUnlockFile.Publish(Messages.FileUnlock_UnexpectedError);
            }
        }
    }
}
