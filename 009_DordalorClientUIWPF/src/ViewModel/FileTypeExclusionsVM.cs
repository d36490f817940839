/*
 * View model for a dialog that edits file-type exclusions. The constructor copies the sync
 * service's file-type exclusions into an observable list, and sync events delivered on the UI
 * locator's fiber keep it current. User edits stay local: Add inserts new entries in sorted
 * position, and Remove drops new entries or flags existing ones as deleted. Commit then sends
 * removals to the sync service first and new extensions after, re-queuing itself on the fiber when
 * removal fails. Every insertion goes through FindExclusionOrInsertionIndex, so the list stays
 * sorted with mandatory entries first and each group ordered by extension.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;

    using log4net;

    using Dordalor.Client.Exclude;
    using Dordalor.Client.Service;
    using Dordalor.Client.UI.WPF.Framework;
    using Dordalor.Client.UI.WPF.Helpers;
    using Dordalor.Client.UI.WPF.Model;
    using Dordalor.Client.UI.WPF.Resources;

    #endregion

    public class FileTypeExclusionsViewModel : MonitorStateViewModel, IFileTypeExclusionsViewModel, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Retry budget restored after each sync event or successful removal.
        /// </summary>
        private const int COMMIT_RETRIES = 3;

        private readonly UILocator uiLocator;

        private static ILog log = LogManager.GetLogger(typeof(FileTypeExclusionsViewModel));

        private string errorMessage;

        private string extension;

        private bool error = false;

        private readonly ObservableCollection<FileTypeExclusionModel> exclusions =
            new ObservableCollection<FileTypeExclusionModel>();

        /// <summary>
        /// Counts the re-queues Commit may still make after a failed removal. It starts one above
        /// the budget, so before any reset the first failing Commit gets four retries before the
        /// offline message is shown.
        /// </summary>
        private int commitRetries = COMMIT_RETRIES + 1;

        #endregion

        #region Constructors and Destructors

        public FileTypeExclusionsViewModel(UILocator uiLocator)
            : base(uiLocator)
        {
            this.uiLocator = uiLocator;
            // Only added exclusions that are FileTypeExclusion reach ExclusionAdded; both handlers
            // run on the fiber, not on the raising thread.
            uiLocator.Events.ExclusionAdded.Subscribe(
                uiLocator.Fiber, 
                exclusion => exclusion.IfIs<FileTypeExclusion>(e => this.ExclusionAdded(e)));
            this.uiLocator.Events.ExclusionsRemoved.Subscribe(uiLocator.Fiber, this.ExclusionRemoved);

            // initialize exclusions
            IOrderedEnumerable<FileTypeExclusionModel> exclusions = uiLocator.SyncService.GetExclusions().OfType<FileTypeExclusion>()
                .Select(e => new FileTypeExclusionModel(e)).OrderBy(ftem => ftem.Extension).OrderByDescending(ftem => ftem.Mandatory);
            foreach (FileTypeExclusionModel exclusionModel in exclusions)
            {
                this.Exclusions.Add(exclusionModel);
            }
        }

        /// <summary>
        /// Leaves uiLocator null, the list empty and no events subscribed.
        /// </summary>
        public FileTypeExclusionsViewModel()
        {
        }

        #endregion

        #region Private Methods and Operators

        /// <summary>
        /// A case-insensitive match on the extension replaces the existing entry in place. Removing
        /// it first and then inserting at its old index puts the new model in the same slot, and
        /// Add covers the case where it was last.
        /// </summary>
        private void ExclusionAdded(FileTypeExclusion fileTypeExclusion)
        {
            FileTypeExclusionModel existingFileTypeExclusion;
            int indexOf = this.FindExclusionOrInsertionIndex(fileTypeExclusion.Extension, fileTypeExclusion.Mandatory, out existingFileTypeExclusion);

            // remove the existing exclusion first
            if (null != existingFileTypeExclusion)
            {
                this.exclusions.Remove(existingFileTypeExclusion);
            }

            // add or insert new exclusion
            var newFileTypeExclusion = new FileTypeExclusionModel(fileTypeExclusion);
            if (indexOf >= this.exclusions.Count)
            {
                this.exclusions.Add(newFileTypeExclusion);
            }
            else
            {
                this.exclusions.Insert(indexOf, newFileTypeExclusion);
            }

            this.commitRetries = COMMIT_RETRIES;
        }

        private void ExclusionRemoved(IEnumerable<Exclusion> exclusions)
        {
            // Model ids are nullable, so the set uses int? to compare directly; models with no id
            // never match and are kept.
            HashSet<int?> removedIds = new HashSet<int?>(exclusions.Select(e => (int?)e.Id));

            // have to do this because of the memory synchronization lock
            // exclusions will be iterated over, yet writing to elements within iteration will cause a lock
            FileTypeExclusionModel[] removedModels = this.exclusions.Where(em => removedIds.Contains(em.Id)).ToArray();
            // Iterating a snapshot array avoids modifying the collection while it is being
            // enumerated, which would throw.
            foreach (var fileTypeExclusionModel in removedModels)
            {
                this.exclusions.Remove(fileTypeExclusionModel);
            }

            this.commitRetries = COMMIT_RETRIES;
        }

        /// <summary>
        /// Finds the index an existing exclusion, or the index at which a new exclusion needs to be inserted
        /// </summary>
        /// <param name="extension">extension</param>
        /// <param name="fileTypeExclusionModel">found extension</param>
        /// <returns>Index into exclusions</returns>
        private int FindExclusionOrInsertionIndex(string extension, bool mandatory, out FileTypeExclusionModel fileTypeExclusionModel)
        {
            // Linear scan with a direct return on an extension match, whatever the mandatory flag.
            // Otherwise a group mismatch overrides the text comparison: a non-mandatory candidate
            // is treated as larger than every mandatory entry and a mandatory one as smaller than
            // every other entry. Example: with [exe (mandatory), doc, txt], adding non-mandatory
            // pdf skips exe, passes doc, and returns 2 before txt.
            for (int i = 0; i < this.exclusions.Count; i++)
            {
                fileTypeExclusionModel = this.exclusions[i];
                int compare = String.Compare(extension, fileTypeExclusionModel.Extension, StringComparison.CurrentCultureIgnoreCase);
                if (compare == 0)
                {
                    return i;
                }

                if (!mandatory && fileTypeExclusionModel.Mandatory)
                {
                    // regardless of natural ordering, files go before mandatory files
                    compare = int.MaxValue;
                }
                else if (mandatory && !fileTypeExclusionModel.Mandatory)
                {
                    // regardless of natural ordering, mandatory go after files
                    compare = int.MinValue;
                }

                if (compare < 0)
                {
                    fileTypeExclusionModel = null;

                    // we're inserting the sensitivevm before the one with which it would be larger
                    return i;
                }
            }
           
            // otherwise indicate addition of SensitiveExclusionVM
            fileTypeExclusionModel = null;
            return this.exclusions.Count;
        }

        #endregion

        #region Public Properties

        public ObservableCollection<FileTypeExclusionModel> Exclusions
        {
            get
            {
                return this.exclusions;
            }
        }

        /// <summary>
        /// This error text will be shown on the window
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            protected set
            {
                this.errorMessage = value;
                this.RaisePropertyChanged(() => this.ErrorMessage);
            }
        }

        public bool Error
        {
            get
            {
                return this.error;
            }

            protected set
            {
                this.error = value;
                this.RaisePropertyChanged(() => this.Error);
            }
        }

        /// <summary>
        /// While Error is true, any assignment clears the error before storing the value.
        /// </summary>
        public string Extension
        {
            get
            {
                return this.extension;
            }

            set
            {
                if (!this.error)
                {
                    this.extension = value;
                }
                else
                {
                    // While an error is showing, editing the extension clears the error.
                    this.HideError();
                    this.extension = value;
                }
            }
        }

        /// <summary>
        /// Returns the new model, or the existing one when the extension is already listed. Returns
        /// null when validation fails, or when an exception is logged before a model is created.
        /// </summary>
        public FileTypeExclusionModel Add(string extension)
        {
            this.HideError();

            // remove all prefix . if user added
            extension = extension.TrimStart('.');
            // Leading dots are trimmed before the check, so "..PDF" becomes "PDF". The regex then
            // requires one or more word characters only; "tar.gz" fails and shows the
            // invalid-character error.
            if (!this.ValidateExtnsion(extension))
            {
                return null;
            }

            FileTypeExclusionModel fileTypeExclusionModel = null;

            // FC normalization
            extension = extension.ToLowerInvariant().Normalize(System.Text.NormalizationForm.FormC);
            try
            {
                // Called as non-mandatory, so a user entry always lands after the mandatory group.
                int sensitiveVMValue = this.FindExclusionOrInsertionIndex(extension, false, out fileTypeExclusionModel);
                if (null != fileTypeExclusionModel)
                {
                    // A duplicate that was flagged for deletion is restored while the duplicate
                    // error is shown.
                    fileTypeExclusionModel.IsDeleted = false;
                    this.ShowError(Messages.FileType_DuplicateEntryError);
                }
                else
                {
                    fileTypeExclusionModel = new FileTypeExclusionModel(extension);

                    if (sensitiveVMValue >= this.Exclusions.Count)
                    {
                        this.Exclusions.Add(fileTypeExclusionModel);
                    }
                    else
                    {
                        this.Exclusions.Insert(sensitiveVMValue, fileTypeExclusionModel);
                    }
                }
            }
            catch (Exception exp)
            {
                log.Warn(string.Format("Could not add file type exclusion {0}", extension), exp);
            }

            return fileTypeExclusionModel;
        }

        public void Commit()
        {
            // Deleted models are never new, because Remove drops new ones outright, so each has an
            // Id to unwrap.
            int[] idsToRemove = this.exclusions.Where(e => e.IsDeleted).Select(e => e.Id.Value).ToArray();
            if (idsToRemove.Length > 0)
            {
                try
                {
                    // The update list sent alongside the removals holds every id that should
                    // survive: all non-file-type exclusions from the service plus existing
                    // file-type models not flagged for deletion.
                    var sonaeExclusions = uiLocator.SyncService.GetExclusions().Where(e => !(e is FileTypeExclusion));
                    var modifiedFileTypeExclusions = exclusions.Where(e => !e.IsDeleted && !e.IsNew);
                    var idsToUpdate = sonaeExclusions.Select(e => e.Id).Concat(modifiedFileTypeExclusions.Select(e => e.Id.Value)).ToArray();
                    this.uiLocator.SyncService.RemoveExclusions(idsToRemove, idsToUpdate);
                    this.commitRetries = COMMIT_RETRIES;
                }
                catch (Exception exp)
                {
                    log.Warn("Could not commit removed file type exclusions", exp);
                    // On failure Commit re-queues itself on the fiber until the budget runs out,
                    // then gives up and tells the user; additions are skipped for this attempt and
                    // sent by the retry.
                    if (commitRetries > 0)
                    {
                        commitRetries--;
                        this.uiLocator.Fiber.Enqueue(this.Commit);
                    }
                    else
                    {
                        this.uiLocator.ShowMessageWindow(Dordalor.Client.Resources.Messages.UsrMsg_OfflineNetworkConnection, TitleMessages.ExcludeFileType_Title);
                    }
                    return;
                }
            }

            // Additions go one at a time; each failure is logged and the remaining extensions are
            // still sent.
            var addedExclusions = this.Exclusions.Where(e => e.IsNew).ToArray();
            foreach (var fileTypeExclusionModel in addedExclusions)
            {
                try
                {
                    // extension is of type .blah
                    this.uiLocator.SyncService.Exclude(ExclusionType.FilesOfSameType, "." + fileTypeExclusionModel.Extension);
                }
                catch (Exception exp)
                {
                    log.Warn(string.Format("Could not commit added file type exclusion {0}", fileTypeExclusionModel.Extension), exp);
                }
            }
        }

        public void Remove(FileTypeExclusionModel fileTypeExclusionModel)
        {
            // Mandatory exclusions cannot be removed from this dialog.
            if (fileTypeExclusionModel.Mandatory)
            {
                return;
            }
            // A new entry was never sent to the service, so dropping it locally is enough. An
            // existing one is only flagged, and Commit later turns the flag into a removal
            // request.
            if (fileTypeExclusionModel.IsNew)
            {
                // remove from the list entirely
                this.exclusions.Remove(fileTypeExclusionModel);
            }
            else
            {
                fileTypeExclusionModel.IsDeleted = true;
            }
        }

        #endregion
        
        #region RelayCommandButtons

        public event EventHandler PreviewCommit;

        private RelayCommand<object> saveFileTypeExclusionsCommand = null;

        public void ExecuteSaveFileTypeExclusions(object parameter)
        {
            // PreviewCommit handlers run before Commit reads the collection.
            PreviewCommit.SafeCall(this, EventArgs.Empty);
            this.Commit();
            var window = parameter as Window;
            if (window != null)
            {
                // Setting DialogResult closes a window that was opened with ShowDialog.
                window.DialogResult = true;
            }
        }

        public bool CanExecuteSaveFileTypeExclusions(object parameter)
        {
            // Saving is disabled while the synchronization state is Offline.
            return this.CurrentState != SynchronizationState.Offline;
        }

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public RelayCommand<object> SaveFileTypeExclusionsCommand => this.saveFileTypeExclusionsCommand
                                                                     ?? (this.saveFileTypeExclusionsCommand =
                                                                         new RelayCommand<object>(
                                                                             this.ExecuteSaveFileTypeExclusions,
                                                                             this.CanExecuteSaveFileTypeExclusions));
        #endregion

        #region File Type Validations

        /// <summary>
        /// Returns false without showing an error when the text is empty. Otherwise it shows the
        /// invalid-character error on any regex mismatch.
        /// </summary>
        private bool ValidateExtnsion(string extension)
        {
            bool returnValue = false;

            if (String.IsNullOrEmpty(extension))
            {
                return returnValue;
            }

            returnValue = !String.IsNullOrEmpty(extension) && Regex.IsMatch(extension, @"^\.?\w{1,}$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            if (!returnValue)
            {
                this.ShowError(Messages.FileType_InvalidCharacter);
            }

            return returnValue;
        }

        #endregion

        #region Error Management

        /// <summary>
        /// HideError and ShowError always set both properties together, so bindings on Error and
        /// ErrorMessage stay consistent.
        /// </summary>
        private void HideError()
        {
            this.Error = false;
            this.ErrorMessage = string.Empty;
        }

        private void ShowError(string message)
        {
            this.Error = true;
            this.ErrorMessage = message;
        }

        #endregion
        
    }
}
