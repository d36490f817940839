/*
 * Covers the client's shutdown handling. On Citrix VDI it decides whether a session end should be
 * held back because uploads are running or files are excluded, and it raises DisplayShutdownUi
 * with a matching message. Other code can queue cleanup actions; these run on a thread-pool task
 * when the application raises Exiting, and the Exiting handler waits until the queue is empty.
 * SetShutdownBlockReason wraps the Win32 shutdown block reason for a window in a disposable
 * object.
 */
using Retlang.Channels;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Dordalor.Client.OS;
using Dordalor.Client.Drive;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Resources;
using System.Runtime.InteropServices;

namespace Dordalor.Client
{
    public class ShutdownManager : IShutdownManager, IInitializable
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ShutdownManager));

        /// <summary>
        /// Creating an instance sets the block-reason text for the window, and disposing it removes
        /// the text. A failure in either native call is only logged with the Win32 error code, so
        /// neither path throws because of it.
        /// </summary>
        private class ShutdownBlockReason : IDisposable
        {
            private readonly IntPtr hwnd;
            internal ShutdownBlockReason(IntPtr hwndPtr, string reasonText)
            {
                this.hwnd = hwndPtr;
                if (!NativeMethods.ShutdownBlockReasonCreate(this.hwnd, reasonText))
                {
                    log.WarnFormat(Resources.Messages.ShutdownReasonCreateFailed, (Win32Error)(uint)Marshal.GetLastWin32Error());
                }
            }

            public void Dispose()
            {
                if (!NativeMethods.ShutdownBlockReasonDestroy(this.hwnd))
                    log.WarnFormat(Resources.Messages.ShutdownReasonDestroyFailed, (Win32Error)(uint)Marshal.GetLastWin32Error());
            }
        }

        public event EventHandler<DisplayShutdownUiEventArgs> DisplayShutdownUi;
        /// <summary>
        /// A concurrent queue lets actions be scheduled from any thread, even while
        /// DoPreExitCleanup is draining it.
        /// </summary>
        private readonly ConcurrentQueue<Action> preExitCleanupQueue = new ConcurrentQueue<Action>();
        private ServiceLocator serviceLocator;
        #region Initialization

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            // The Exiting handler blocks on the cleanup task, so exit waits until every queued
            // action has run. The work runs on the thread pool with ConfigureAwait(false), so the
            // wait does not depend on the calling thread becoming free.
            this.serviceLocator.Application.Exiting += ((o, e) => DoPreExitCleanup().GetAwaiter().GetResult());
        }

        #endregion

        #region Raise Events

        protected virtual void RaiseDisplayShutdownUi(DisplayShutdownUiEventArgs eventArgs)
        {
            DisplayShutdownUi?.Invoke(this, eventArgs);
        }

        #endregion

        #region IShutdownManager

        /// <summary>
        /// Returns true only on Citrix VDI when at least one upload is in progress or any excluded
        /// file exists, and it raises the event before returning. Example: two uploads running and
        /// no exclusions give the uploads-only message without the move button.
        /// </summary>
        public bool CheckSessionEndingCancelation()
        {
            //Skip if not running on VDI
            if (!serviceLocator.OS.VdiManager.IsRunningOnCitrixVDI)
                return false;

            // Check for uploading
            int numUploaded, numUploading;
            long sizeUploading, sizeUploaded;
            // Only the in-progress count is used. The uploaded counts and all sizes are ignored.
            serviceLocator.Upload.Uploader.GetUploadStatus(out numUploaded, out numUploading, out sizeUploaded, out sizeUploading);
            bool isUploading = numUploading > 0;

            // Check for exclusions
            bool hasExcludedFile = serviceLocator.SyncStatus.SyncStatusManager.GetExcludedFiles().Any();

            // If either is true, then we need to display a message
            if (isUploading || hasExcludedFile)
            {
                // Prepare the message
                string message;
                // The move button is offered whenever excluded files exist, with or without
                // uploads running.
                bool showMovetoDordalorButton = false;
                if (isUploading && hasExcludedFile)
                {
                    message = Messages.ShutdownUi_UploadsAndExclusionsWarning;
                    showMovetoDordalorButton = true;
                }
                else if (isUploading)
                {
                    message = Messages.ShutdownUi_UploadsWarning;
                }
                else
                {
                    message = Messages.ShutdownUi_ExclusionsWarning;
                    showMovetoDordalorButton = true;
                }
                //Raise the event
                this.RaiseDisplayShutdownUi(new DisplayShutdownUiEventArgs(message, showMovetoDordalorButton));
            }
            return isUploading || hasExcludedFile;
        }

        public int PreExitQueueLength => this.preExitCleanupQueue.Count;

        public void SchedulePreExitAction(Action cleanupAction)
        {
            this.preExitCleanupQueue.Enqueue(cleanupAction);
        }

        /// <summary>
        /// Dequeues until the queue is empty and runs each action in turn. An action that throws is
        /// logged and the remaining actions still run, and actions queued during the drain also
        /// run. The logged count reflects the queue only at the start.
        /// </summary>
        protected virtual async Task DoPreExitCleanup()
        {
            log.DebugFormat(Resources.Messages.DoPreExitCleanup, this.preExitCleanupQueue.Count);
            await Task.Run(() =>
            {
                Action cleanupAction;
                while (this.preExitCleanupQueue.TryDequeue(out cleanupAction))
                {
                    try
                    {
                        cleanupAction();
                    }
                    catch (Exception ex)
                    {
                        log.Error("Pre-exit cleanup action failed.", ex);
                    }
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// The caller owns the returned object and must dispose it to clear the block reason for
        /// that window.
        /// </summary>
        public static IDisposable SetShutdownBlockReason(IntPtr hwndPtr, string shutdownUiText)
        {
            log.DebugFormat(Resources.Messages.ShutdownDblockReasonSetHwnd, hwndPtr.ToInt64());
            return new ShutdownBlockReason(hwndPtr, shutdownUiText);
        }

        #endregion
    }
}
