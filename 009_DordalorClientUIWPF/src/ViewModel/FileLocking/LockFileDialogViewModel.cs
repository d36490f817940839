/*
 * Runs the dialog for choosing how long to lock a file and reports what happens when the lock
 * cannot be taken. The constructor fixes the title texts, the four lock lengths and the commands,
 * and pre-selects the shared 20-minute default. DisplayFileLockInfo reads the file's current lock.
 * When a lock exists it closes the dialog; otherwise it shows a message that clears on a fiber
 * timer. Each LockTimeInterval pairs a TimeSpan with the label the list displays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using ClientMessages = Dordalor.Client.Resources.Messages;
using FileLock = Dordalor.Client.Cache.FileLock;

namespace Dordalor.Client.UI.WPF.ViewModel.FileLocking
{
    public partial class LockFileDialogViewModel : ActiveBindableObject
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LockFileDialogViewModel));
        /// <summary>
        /// An error shown through ScheduleHideErrorMessageDelay stays visible for this long before
        /// the fiber clears it.
        /// </summary>
        private static readonly TimeSpan HIDE_ERROR_MESSAGE_DELAY = TimeSpan.FromSeconds(15);


        /// <summary>
        /// The same instance goes into Intervals and becomes SelectedInterval. LockTimeInterval
        /// does not override Equals, so the list can only match the selection by reference.
        /// </summary>
        public static readonly LockTimeInterval DEFAULT_LOCK_TIME_INTERVAL = new LockTimeInterval(TimeSpan.FromMinutes(20));

        /// <summary>
        /// Holds at most one pending hide: ScheduleHideErrorMessageDelay replaces it, and
        /// HideErrorMessage resets it to null.
        /// </summary>
        private ITimerControl expireErrorMessageControl;
        private readonly UILocator uiLocator;
        private readonly string filePath;


        private LockTimeInterval selectedInterval;
        private bool lockInProgress;
        private string errorMessageCaption;
        private string errorMessage;

        public LockFileDialogViewModel(UILocator uiLocator, string filePath, FileLockTriggeringAction fileLockTriggeringAction)
        {
            this.uiLocator = uiLocator;
            this.filePath = filePath;
            FileLockTriggeringAction = fileLockTriggeringAction;
            // The title is formatted with an empty argument, and the file name is supplied
            // separately through FileName.
            WindowTitle = string.Format(TitleMessages.WindowTitle_LockFile, string.Empty);
            FileName = string.Format(Messages.WindowTitle_LockFile_WithName, new SyncPath(filePath).OriginalName);

            // OrderBy is lazy, so each enumeration sorts the same four instances again, giving 5
            // min, 20 min, 1 h, 2 h.
            Intervals = new[]
            {
                new LockTimeInterval(TimeSpan.FromMinutes(5)),
                DEFAULT_LOCK_TIME_INTERVAL,
                new LockTimeInterval(TimeSpan.FromHours(1)),
                new LockTimeInterval(TimeSpan.FromHours(2)),
            }.OrderBy(x => x.Interval);
            SelectedInterval = DEFAULT_LOCK_TIME_INTERVAL;
            LockFileCommand = new RelayAsyncCommand<object>(LockFileAsync);
            // Cancel only raises CloseRequested and does nothing else.
            CancelCommand = new RelayCommand(_ => CloseRequested?.Invoke());
        }

        public FileLockTriggeringAction FileLockTriggeringAction { get; }

        public string WindowTitle { get; }

        public string FileName { get; }

        public IEnumerable<LockTimeInterval> Intervals { get; }

        public LockTimeInterval SelectedInterval
        {
            get => selectedInterval;
            set => SetValue(ref selectedInterval, value);
        }

        public bool LockInProgress
        {
            get => lockInProgress;
            private set => SetValue(ref lockInProgress, value);
        }

        public string ErrorMessageCaption
        {
            get => errorMessageCaption;
            private set => SetValue(ref errorMessageCaption, value);
        }

        public string ErrorMessage
        {
            get => errorMessage;
            private set => SetValue(ref errorMessage, value);
        }

        public ICommand LockFileCommand { get; }

        public ICommand CancelCommand { get; }

        public event Action CloseRequested;

        private async Task DisplayFileLockInfo()
        {
            try
            {
                var transferInformation = uiLocator.SyncService.GetTransferInformation();
                FileLock fileLock = null;

                // With transfers paused, GetFileLock runs through Task.Run off the calling thread.
                // Otherwise only the cached lock is consulted, and a cache miss leaves fileLock
                // null.
                if (transferInformation.IsPaused)
                {
                    await Task.Run(() => { fileLock = uiLocator.SyncService.GetFileLock(filePath); });
                }
                else
                {
                    uiLocator.SyncService.TryGetCachedFileLock(filePath, out fileLock);
                }

                // A found lock closes the dialog. The lock settings dialog opens only when the
                // dialog was triggered from WinClientAppTab.
                if (null != fileLock)
                {
                    // if the file is locked close the dialog and display info
                    CloseRequested?.Invoke();

                    if (this.FileLockTriggeringAction == FileLockTriggeringAction.WinClientAppTab)
                    {
                        uiLocator.SyncService.DisplayLockSettingsDialog(filePath, fileLock);
                    }
                }
                else
                {
                    // A null lock is reported as held elsewhere, and the message clears after 15
                    // seconds.
                    ErrorMessage = ClientMessages.FileLock_FileLockedElsewhere;
                    ScheduleHideErrorMessageDelay();
                }
            }
            catch (Exception e)
            {
                log.Warn("Unexpected error occurred when locking the file '" + filePath + "'", e);
                // Unlike the held-elsewhere message, this one is not scheduled to clear.
                ErrorMessage = ClientMessages.FileLock_UnexpectedError;
            }
        }

        private void ScheduleHideErrorMessageDelay()
        {
            // Cancelling first keeps a single pending hide, so a repeated error restarts the full
            // 15-second window.
            expireErrorMessageControl?.Cancel();
            expireErrorMessageControl = uiLocator.Fiber.Schedule(HideErrorMessage, HIDE_ERROR_MESSAGE_DELAY);
        }

        private void HideErrorMessage()
        {
            ErrorMessage = string.Empty;
            // After firing, the control is cancelled and set to null, so the next schedule has
            // nothing to cancel.
            expireErrorMessageControl.Cancel();
            expireErrorMessageControl = null;
        }

        private void ShowOfflineErrorMessage()
        {
            ErrorMessage = ClientMessages.UsrMsg_OfflineNetworkConnection;
        }
    }

    public class LockTimeInterval
    {
        public LockTimeInterval(TimeSpan interval)
        {
            Interval = interval;
            // Exactly one hour uses its own label. Shorter spans show whole minutes (20 min gives
            // "20"), and longer spans show hours (2 h gives "2"). N0 rounds away fractions, so 90
            // minutes would read as 2 hours.
            if (interval == TimeSpan.FromHours(1))
            {
                Text = Messages.LockFile_OneHourInterval;
            }
            else if (interval < TimeSpan.FromHours(1))
            {
                Text = string.Format(Messages.LockFile_MinutesInterval, interval.TotalMinutes.ToString("N0"));
            }
            else
            {
                Text = string.Format(Messages.LockFile_HoursInterval, interval.TotalHours.ToString("N0"));
            }
        }

        public string Text { get; }

        public TimeSpan Interval { get; }

        /// <summary>
        /// Any plain string rendering of an interval shows the same label as Text.
        /// </summary>
        public override string ToString() => Text;
    }
}
