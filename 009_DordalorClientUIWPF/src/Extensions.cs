/*
 * Static extension helpers for the WPF client. They call delegates and events without failing when
 * no one is subscribed, add clickable WinForms menu entries, and reduce a TransferInformation
 * snapshot to one SynchronizationState for display. The methods share no state. BaseModel,
 * FileTypeExclusionModel and PropertyChangedExtensions send their property-change notifications
 * through the PropertyChangedEventHandler overload.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Model;
using System.Linq;

namespace Dordalor.Client.UI.WPF
{
	/// <summary>
	/// Handy class to do code-cleanup
	/// </summary>
	public static class Extensions
	{
        public static void SafeCall(this PropertyChangedEventHandler propertyChangedEventHandler, object sender, PropertyChangedEventArgs e)
        {
            // Calling a null handler would throw NullReferenceException, so with no subscribers
            // the call does nothing.
            if (null != propertyChangedEventHandler)
            {
                propertyChangedEventHandler(sender, e);
            }
        }

        public static void SafeCall(this System.Action action)
        {
            action?.Invoke();
        }

        public static void SafeCall(this System.EventHandler eventHandler, object sender, System.EventArgs e)
        {
            eventHandler?.Invoke(sender, e);
        }


		/// <summary>
		/// Add a menu-item
		/// </summary>
		/// <param name="items"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		public static ToolStripItem Add(this ToolStripItemCollection items, string text, System.EventHandler onClick)
		{
			var toolStripMenuItem = new ToolStripMenuItem(text);
			// The click handler is attached before the item joins the collection, and the new item
			// is returned to the caller.
			toolStripMenuItem.Click += (onClick);
			items.Add(toolStripMenuItem);

			return toolStripMenuItem;
		}

        /// <summary>
        /// Fetch the state from the TransferInformation
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static SynchronizationState GetState(this TransferInformation info)
        {
              // Checks run in priority order and the first match wins, so a paused client that is
              // also disconnected reports Paused, not Offline.
              if (info.IsPaused)
            {
                return SynchronizationState.Paused;
            }
            if (!info.IsConnected)
            {
                return SynchronizationState.Offline;
            }
            if (!info.IsStarted)
            {
                return SynchronizationState.Starting;
            }
            if (info.IsOverQuota)
            {
                return SynchronizationState.OverQuota;
            }
            if (info.IsDiskFull)
            {
                return SynchronizationState.DiskFull;
            }
            if (info.IsDiskSpaceLow)
            {
                return SynchronizationState.DiskSpaceLow;
            }
            if (info.CurrentDownloads.Count() + info.CurrentUploads.Count() > 0)
            {
                return SynchronizationState.Syncing;
            }
            // Pending downloads count as syncing only while no download error is flagged. With
            // errors they fall through to Working or SyncError.
            if (info.IsProcessingCloudEvents || (info.NumFilesToDownload > 0 && !info.DownloadErrors))
            {
                return SynchronizationState.Syncing;
            }
            if (info.IsHashing || info.IsScanning || info.NumFilesToSubmit > 0 || info.NumFoldersToSubmit > 0 ||
                      info.NumUploadsToCheck > 0 || info.IsBackgroundMetadataRecoveryInProgress)
            {
                return SynchronizationState.Working;
            }
            // Errors show only when no transfer or background work is active, because every
            // earlier state takes precedence.
            if (info.UploadErrors || info.DownloadErrors)
            {
                return SynchronizationState.SyncError;
            }

            return SynchronizationState.Synced;
        }

    }
}
