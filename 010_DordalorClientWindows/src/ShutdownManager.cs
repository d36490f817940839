/*
 * Coordinates client shutdown on Windows. Actions scheduled during the session are queued and run
 * in order once the application raises Exiting. On Citrix VDI, a session-ending check warns about
 * paused uploads or excluded files through the DisplayShutdownUi event. A disposable helper holds
 * a Win32 shutdown block reason on a window for as long as it lives. Initialize must run before
 * CheckSessionEndingCancelation, which reads its services from the stored locator.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using log4net;
using Dordalor.Client.Events;
using Dordalor.Client.OS;
using Dordalor.Client.Resources;
using Dordalor.Client.Startup;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows
{
	public class ShutdownManager : IShutdownManager, IInitializable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ShutdownManager));

		private readonly ConcurrentQueue<Action> preExitCleanupQueue = new ConcurrentQueue<Action>();

    private ServiceLocator serviceLocator;

		public void Initialize(ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;
			this.serviceLocator.Application.Exiting += async (o, e) => await DoPreExitCleanup();
		}

		protected virtual void RaiseDisplayShutdownUi(DisplayShutdownUiEventArgs eventArgs)
		{
			// Copying the delegate first means a handler removed on another thread cannot leave a
			// null between the check and the call.
			var handler = DisplayShutdownUi;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}

		public bool CheckSessionEndingCancelation()
		{
			if (!serviceLocator.OS.VdiManager.IsRunningOnCitrixVDI)
			{
				return false;
			}
			int uploadingCount;
			int uploadingPaused;
			long totalUploading;
			long totalLeftToUpload;

			serviceLocator.Upload.Uploader.GetUploadStatus(out uploadingCount, out uploadingPaused, out totalLeftToUpload, out totalUploading);
      // Only paused uploads count here; uploads that are still running do not trigger a warning.
      var hasUploads = uploadingPaused > 0;

      var hasExclusions = serviceLocator.SyncStatus.SyncStatusManager.GetExcludedFiles().Any();

      if ((hasUploads || hasExclusions))
      {
        string uiText;
        var isBalloon = false;
        // Both conditions, or exclusions alone, use the balloon form; paused uploads alone use the
        // non-balloon form.
        if (hasUploads && hasExclusions)
        {
          uiText = Messages.ShutdownUi_UploadsAndExclusionsWarning;
          isBalloon = true;
        }
        else if (hasUploads)
        {
          uiText = Messages.ShutdownUi_UploadsWarning;
        }
        else
        {
          uiText = Messages.ShutdownUi_ExclusionsWarning;
          isBalloon = true;
        }

        RaiseDisplayShutdownUi(new DisplayShutdownUiEventArgs(uiText, isBalloon));
      }

      // True is returned exactly when a warning was raised above.
      return hasUploads || hasExclusions;
    }

		public int PreExitQueueLength { get { return preExitCleanupQueue.Count; } }

		public void SchedulePreExitAction(Action cleanupAction)
		{
			preExitCleanupQueue.Enqueue(cleanupAction);
		}

		public event EventHandler<DisplayShutdownUiEventArgs> DisplayShutdownUi;

    protected virtual async Task DoPreExitCleanup()
		{
			log.DebugFormat("Doing pre-exit cleanup. Cleanup queue length {0}", preExitCleanupQueue.Count);
			// Actions run one after another on a pool thread in the order they were scheduled.
			// Actions added while the queue is draining are picked up by the same loop.
			await Task.Factory.StartNew(() =>
			{
				Action action;
				while (preExitCleanupQueue.TryDequeue(out action))
				{
					action();
				}
			});
		}

		public static IDisposable SetShutdownBlockReason(IntPtr hwndPtr, string shutdownUiText)
		{
			log.DebugFormat("Setting shutdown block reason for window {0}", hwndPtr.ToInt64());
			return new ShutdownBlockReason(hwndPtr, shutdownUiText);
		}

		private class ShutdownBlockReason : IDisposable
		{
			private readonly IntPtr hwnd;
			/// <summary>
			/// A failed create is only logged, so the object is returned either way and Dispose
			/// still calls destroy.
			/// </summary>
			internal ShutdownBlockReason(IntPtr hwndPtr, string reasonText)
			{
				hwnd = hwndPtr;
				if (!NativeMethods.ShutdownBlockReasonCreate(hwnd, reasonText))
				{
					var lastErr = (Win32Error)(uint)Marshal.GetLastWin32Error();
					log.WarnFormat("Error {0} while aquiring shutdown block", lastErr);
				}
			}

			public void Dispose()
			{
				if (!NativeMethods.ShutdownBlockReasonDestroy(hwnd))
				{
					var lastErr = (Win32Error)(uint)Marshal.GetLastWin32Error();
					log.WarnFormat("Error {0} while releasing shutdown block", lastErr);
				}
			}
		}
	}
}
