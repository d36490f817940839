/*
 * View model for a sync point that the user is about to map locally; it tracks a checkbox, an
 * editable name and the parent folder the sync point will be placed under. The constructor picks a
 * starting location, and ChangeLocationCommand lets the user move it by confirming a move out of
 * the drive, choosing between drive and local, and browsing for a folder that the sync service
 * must accept. After each run that gets past the dialogs, the handler raises
 * ChildrenMappingUpdateRequired and SizeValidationRequired so the owner can refresh mapping and
 * size checks. DisplayLocation, LocationIsLocal and CanMapToSyncDrive are derived from Location.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.RestExtensions;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.Windows;
using PlatformSpecificMessages = Dordalor.Client.Resources.PlatformSpecificMessages;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public class SyncPointViewToMapViewModel : SyncPointViewModel
    {
        private string editableName;
        private bool isChecked;
        private string location;

        public SyncPointViewToMapViewModel(UILocator uiLocator, SyncPoint syncPoint)
            : base(uiLocator, syncPoint)
        {
            editableName = syncPoint.Name;
            // May be null, and LocationIsLocal then treats every location as local.
            DriveSyncPath = SyncPath.ConstructOrNull(this.uiLocator.SyncService.GetDordalorDrivePath());
            SyncPath locationSyncPath;
            // An already mapped point keeps its current parent folder; otherwise a drive-capable,
            // non-special point goes under the drive when the drive is enabled, and anything else
            // falls back to the default location from the UI settings.
            if (SyncPointStateEx.IsMapped(syncPoint.State) && (null != syncPoint.SyncPath))
            {
                locationSyncPath = syncPoint.SyncPath.ParentSyncPath;
            }
            else if (syncPoint.Capabilities.MappingType.SupportsDrive() && this.uiLocator.IsDriveEnabled && !syncPoint.Type.IsSpecialSyncPointType())
            {
                locationSyncPath = DriveSyncPath;
            }
            else
            {
                locationSyncPath = uiLocator.UISettings.DefaultSyncPointLocation;
            }
            // Stored with a trailing separator, or as an empty string when no candidate path
            // exists.
            location = locationSyncPath != null ? locationSyncPath.AppendSeparator() : string.Empty;
            ChangeLocationCommand = new RelayCommand(ChangeLocationCommandHandler);
            OpenLearnMoreCommand = new RelayCommand(a => this.uiLocator.Launcher.LaunchUrl(PlatformSpecificMessages.SyncDrive_HelpUrl));
        }

        public ICommand ChangeLocationCommand { get; private set; }
        public ICommand OpenLearnMoreCommand { get; private set; }

        /// <summary>
        /// Cancelling either dialog returns at once without raising the refresh events; every other
        /// path raises both.
        /// </summary>
        private void ChangeLocationCommandHandler(object a)
        {
            var continueToLocalSelection = true;
            if (!LocationIsLocal)
            {
                // The location lies inside the drive, so the user must confirm before picking a
                // local folder.
                var message = string.Format(Messages.ChangeSyncDriveLocationDialog_Description, Name, uiLocator.SyncService.GetDordalorDrivePath());
                if (uiLocator.ShowDialogWindow(new ConfirmationDialogViewModel(message, TitleMessages.WindowTitle_ChangeLocation, DialogButtonsType.NextCancel, OpenLearnMoreCommand)) != true)
                    return;
            }
            else if (CanMapToSyncDrive)
            {
                // Local locations that could go to the drive let the user choose; choosing the
                // drive skips the folder browser and leaves Location untouched here.
                var vm = new ChangeSyncPointLocationViewModel(this, OpenLearnMoreCommand);
                if (!uiLocator.ShowChangeSyncPointLocationWindow(vm))
                    return;
                if (vm.MapToSyncDrive)
                {
                    continueToLocalSelection = false;
                }
            }
            if (continueToLocalSelection)
            {
                // Opens at the current location, or at the default location when the current one
                // is inside the drive.
                var result = uiLocator.ShowFolderBrowserDialog(LocationForFolderBrowserDialog, Messages.BrowseDialog_Description);
                if (result.IsSuccessful)
                {
                    var syncService = uiLocator.SyncService;
                    IEnumerable<SyncPoint> syncPoints;
                    // Builds the full path the sync point would get under the chosen folder, and
                    // CanMap reports whether that is allowed along with any sync points involved
                    // in a refusal.
                    var pathToMap = syncService.GetSyncPointPath(OriginalSyncPoint.Id, result.SelectedPath, "");
                    var reasonForCanNotMap = syncService.CanMap(Id, pathToMap, out syncPoints);
                    if (CanMapAtPathStatus.True == reasonForCanNotMap)
                    {
                        // Location stores the chosen parent folder, not pathToMap.
                        Location = result.SelectedPath;
                    }
                    else
                    {
                        uiLocator.ShowCanNotMapAtPathAlertWindow(reasonForCanNotMap.GetUserFriendlyMessage(new SyncPath(pathToMap), null, syncPoints), reasonForCanNotMap);
                    }
                }
            }

            // Reached even when the folder browser was cancelled or the path was refused.
            if (ChildrenMappingUpdateRequired != null)
            {
                ChildrenMappingUpdateRequired(this);
            }

            if (SizeValidationRequired != null)
            {
                SizeValidationRequired(this);
            }
        }

        public SyncPath DriveSyncPath { get; private set; }

        public event Action<SyncPointViewToMapViewModel, bool> ItemCheckedChanged;
        public event Action<SyncPointViewToMapViewModel> ChildrenMappingUpdateRequired;
        public event Action<SyncPointViewToMapViewModel> SizeValidationRequired;



        /// <summary>
        /// Used only to store what user is going to rename a sync point to.
        /// </summary>
        public string EditableName
        {
            get { return editableName; }
            set
            {
                // DisplayLocation is passed along because its value depends on EditableName.
                SetValue(ref editableName, value, null, null, "DisplayLocation");
            }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // The callback raises ItemCheckedChanged with the value just stored.
                SetValue(ref isChecked, value, () =>
                    {
                        if (ItemCheckedChanged != null)
                            ItemCheckedChanged(this, isChecked);
                    });
            }
        }

        public string Location
        {
            get { return location; }
            set
            {
                // The separator is appended before storing, and the listed properties are all
                // derived from location.
                SetValue(ref location, value.AppendSeparator(), null, new[] { "DisplayLocation", "LocationIsLocal", "CanMapToSyncDrive" });
            }
        }

        public bool LocationIsLocal
        {
            // E.g. with the drive at D:\Drive\ a location of D:\Drive\Work\ is not local, while
            // C:\Sync\ is.
            get { return DriveSyncPath == null || !new SyncPath(location).IsContainedWithin(DriveSyncPath); }
        }

        public bool CanMapToSyncDrive
        {
            get { return LocationIsLocal && OriginalSyncPoint.Capabilities.MappingType.SupportsDrive() && uiLocator.IsDriveEnabled; }
        }

        public string LocationForFolderBrowserDialog {
            get
            {
                return LocationIsLocal ? Location : uiLocator.UISettings.DefaultSyncPointLocation.CalculateOriginalPath();
            }
        }

        public string DisplayLocation
        {
            get
            {
                // Special types and points that cannot map locally ignore any rename, so the path
                // is built from the location and an empty name.
                if (OriginalSyncPoint.Type.IsSpecialSyncPointType() || !OriginalSyncPoint.Capabilities.MappingType.SupportsLocal())
                {
                    return uiLocator.SyncService.GetSyncPointPath(OriginalSyncPoint.Id, location, "");
                }
                string toName = null;
                // A rename counts only when renaming is enabled and the edited name is non-empty
                // and differs from Name; otherwise null is passed.
                if (IsRenameEnabled && !string.IsNullOrEmpty(EditableName) && !Name.Equals(EditableName))
                {
                    toName = EditableName;
                }
                return uiLocator.SyncService.GetSyncPointPath(OriginalSyncPoint.Id, Location, toName);
            }
        }
    }
}
