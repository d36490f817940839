/*
 * Backs the dialog that converts a folder into a sync drive folder to free up space. The
 * constructor looks up the folder's sync point once and wires three commands. FreeUpSpaceCommand
 * checks the connection, open files and pending uploads, then runs the migration on a background
 * thread. It reports failures through message dialogs and raises CloseWindow once it reaches its
 * try block. IsActionInProgress feeds the command's can-execute predicate, so the button is
 * disabled once migration starts.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Framework;
    using Model;
    using Service;

    /// <summary>
    /// View model of View that is used when converting folder to sync drive.
    /// </summary>
    public class ConvertFolderToSyncDriveViewModel : ActiveBindableObject
    {
        private const string ADD_DOTS = "...";

        /// <summary>
        /// Names of up to this many characters are shown unchanged by GetFolderName.
        /// </summary>
        private const int MAX_CHARACTERS_FOR_FOLDERNAME_ON_ONELINE = 55;

        private const int START_INDEX_FOR_LONG_NAME = 52;

        private const int START_INDEX_FOR_SHORT_NAME = 53;

        /// <summary>
        /// Upper bound of the middle band in GetFolderName, where names are cut at
        /// START_INDEX_FOR_LONG_NAME instead of START_INDEX_FOR_SHORT_NAME.
        /// </summary>
        private const int MIN_CHARACTERS_FOR_LONG_NAME = 58;

        private bool isActionInProgress;

        private readonly UILocator uiLocator;

        private readonly Sync.SyncPoint syncPoint;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ConvertFolderToSyncDriveViewModel));

        public SyncPointIcon FolderIcon => SyncPointIcon.InternalSyncpoint;

        public Cache.SyncPath FolderSyncPath => new Cache.SyncPath(this.FolderPath);

        public string FolderPath { get; }

        public string FolderName => this.GetFolderName();

        public string ErrorMessage { get; private set; }

        public bool IsActionInProgress
        {
            get => this.isActionInProgress;

            set => this.SetValue(ref this.isActionInProgress, value);
        }

        public IRelayCommand FreeUpSpaceCommand { get; }

        public ICommand LearnMoreCommand{ get; }

        public ICommand CloseWindowCommand{ get; }

        public event Action CloseWindow;

        public ConvertFolderToSyncDriveViewModel(UILocator uiLocator, string path)
        {
            this.uiLocator = uiLocator;

            this.FolderPath = path;

            // The lookup's return value is ignored, and syncPoint is left as the out call sets it.
            // FreeUpSpaceCommandAction checks it for null before doing any work.
            this.uiLocator.SyncService.TryGetSyncPointByShortcutOrFolderPath(path, out this.syncPoint);

            this.FreeUpSpaceCommand = new RelayAsyncCommand<object>(this.FreeUpSpaceCommandAction, this.FreeUpSpacePredicate);

            this.LearnMoreCommand = new RelayCommand(_ => this.uiLocator.ShowFreeUpSpaceInformationWindow());

            this.CloseWindowCommand = new RelayCommand(_ => this.CloseWindowCommandAction());
        }

        /// <summary>
        /// Shortens long names to fit the dialog by keeping a prefix and appending three dots. A
        /// 57-character name falls in the middle band and becomes 52 characters plus "..." (55 in
        /// total). A 70-character name becomes 53 characters plus "..." (56 in total).
        /// </summary>
        private string GetFolderName()
        {
            string name = this.FolderSyncPath.OriginalName;
            if (name.Length <= ConvertFolderToSyncDriveViewModel.MAX_CHARACTERS_FOR_FOLDERNAME_ON_ONELINE)
            {
                return name;
            }
            if (name.Length <= ConvertFolderToSyncDriveViewModel.MIN_CHARACTERS_FOR_LONG_NAME)
            {
                return name.Remove(ConvertFolderToSyncDriveViewModel.START_INDEX_FOR_LONG_NAME).Insert(ConvertFolderToSyncDriveViewModel.START_INDEX_FOR_LONG_NAME, ConvertFolderToSyncDriveViewModel.ADD_DOTS);
            }

            return name.Remove(ConvertFolderToSyncDriveViewModel.START_INDEX_FOR_SHORT_NAME).Insert(ConvertFolderToSyncDriveViewModel.START_INDEX_FOR_SHORT_NAME, ConvertFolderToSyncDriveViewModel.ADD_DOTS);
        }

        private async Task FreeUpSpaceCommandAction(object param)
        {
            var transferInfo = uiLocator.SyncService.GetTransferInformation();

            // This return comes before the try block, so the finally clause does not run and the
            // window stays open when offline.
            if (!transferInfo.IsConnected)
            {
                uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(Dordalor.Client.Resources.Messages.UsrMsg_OfflineNetworkConnection));
                return;
            }

            // Sets the generic error text up front; the InvalidOperationException handler replaces
            // it only for two known messages.
            this.ErrorMessage = Resources.Messages.ConvertFolderToSyncDriveViewModel_Error;

            try
            {
                // When no sync point was found, nothing is migrated and no message is shown, but
                // finally still closes the window.
                if (syncPoint != null)
                {
                    if (this.uiLocator.SyncService.HasDirectoryOpenFiles(this.FolderPath) || this.uiLocator.SyncService.IsSyncPointUploading(this.syncPoint.Id))
                    {
                        this.uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(string.Format(Resources.Messages.ConvertFolderToSyncDriveViewModel_CannotBeConverted, this.syncPoint.Name)));

                        return;
                    }

                    // Checked before the migration runs, so the later notice reflects the folder's
                    // contents prior to migration.
                    bool directoryContainsExcludedFiles = this.uiLocator.SyncService.HasDirectoryExcludedFiles(this.FolderPath);

                    this.IsActionInProgress = true;
                    // Re-queries FreeUpSpacePredicate, which now returns false and disables the
                    // button during the migration.
                    this.FreeUpSpaceCommand.RaiseCanExecuteChanged();

                    // Runs the migration on the thread pool so the UI stays responsive; awaiting
                    // it keeps the exception handling below in effect.
                    await Task.Run(() => this.uiLocator.SyncService.MigrateFolderToSyncDrive(this.FolderPath));

                    if (directoryContainsExcludedFiles)
                    {
                        this.uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(string.Format(Resources.Messages.ConvertFolderToSyncDriveViewModel_ContainsExcludedFiles, this.syncPoint.Name)));
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                // Picks the user text by comparing the exact exception message; any other
                // InvalidOperationException shows the generic text and is not logged.
                if (e.Message == "Sync drive is not available.")
                {
                    this.ErrorMessage = Resources.Messages.ConvertFolderToSyncDriveViewModel_SyncDriveDisabled_Error;
                }
                else if (e.Message == "Sync drive migration is in progress.")
                {
                    this.ErrorMessage = Resources.Messages.ConvertFolderToSyncDriveViewModel_MigrationInProgress;
                }

                uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(this.ErrorMessage));
            }
            catch (Exception e)
            {
                log.Error($"Failed to migrate syncpath '{this.FolderSyncPath}'.", e);
                uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(this.ErrorMessage));
            }
            finally
            {
                // Runs on every path inside the try, including the early return for open files or
                // uploads, so the dialog closes after any outcome.
                this.CloseWindow();
            }
        }

        private bool FreeUpSpacePredicate(object param)
        {
            return !IsActionInProgress;
        }

        private void CloseWindowCommandAction()
        {
            this.CloseWindow();
        }
    }
}
