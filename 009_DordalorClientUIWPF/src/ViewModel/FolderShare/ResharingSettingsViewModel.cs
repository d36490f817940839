using System;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    /// <summary>
    /// The resharing settings window's model: who may reshare the folder and whether the owner is
    /// told. Saving hands the choice on through SettingsChanged; owner-only resharing leaves no one
    /// to report, so it saves with notification off.
    /// </summary>
    public class ResharingSettingsViewModel : BindableObject
    {
        private SyncPointClientResharingPermission resharingPermission;
        private bool notifyOnReshare;

        public ResharingSettingsViewModel(string folderName, SyncPointClientResharingPermission resharingPermission, bool notifyOnReshare)
        {
            this.FolderName = folderName;
            this.resharingPermission = resharingPermission;
            this.notifyOnReshare = notifyOnReshare;
            this.SaveCommand = new RelayCommand(_ => this.Save());
        }

        public event Action<SyncPointClientResharingPermission, bool> SettingsChanged;

        public string FolderName { get; }

        public SyncPointClientResharingPermission ResharingPermission
        {
            get { return this.resharingPermission; }
            set { this.SetValue(ref this.resharingPermission, value, null, new[] { nameof(this.CanNotify) }); }
        }

        public bool NotifyOnReshare
        {
            get { return this.notifyOnReshare; }
            set { this.SetValue(ref this.notifyOnReshare, value); }
        }

        public bool CanNotify => this.resharingPermission != SyncPointClientResharingPermission.OwnerOnly;

        public RelayCommand SaveCommand { get; }

        public void Save()
        {
            this.SettingsChanged?.Invoke(this.resharingPermission, this.CanNotify && this.notifyOnReshare);
        }
    }

    /// <summary>
    /// The resharing line of the share-folder and participants windows: shows the folder's
    /// current resharing choice and opens the settings window to change it (unless read-only);
    /// a saved change is handed on through SettingsChanged.
    /// </summary>
    public class ResharingSettingsPanelViewModel : BindableObject
    {
        public ResharingSettingsPanelViewModel(UILocator uiLocator, string folderName, bool isReadOnly, SyncPointClientResharingPermission resharingPermission, bool notifyOnReshare)
        {
            this.FolderName = folderName;
            this.IsReadOnly = isReadOnly;
            this.ResharingPermission = resharingPermission;
            this.NotifyOnReshare = notifyOnReshare;
            this.EditSettingsCommand = new RelayCommand(_ => this.Edit(), _ => !this.IsReadOnly);
        }

        public event Action<ResharingSettingsViewModel> EditSettings;

        public event Action<SyncPointClientResharingPermission, bool> SettingsChanged;

        public string FolderName { get; }

        public bool IsReadOnly { get; }

        public SyncPointClientResharingPermission ResharingPermission { get; }

        public bool NotifyOnReshare { get; }

        public RelayCommand EditSettingsCommand { get; }

        public void Edit()
        {
            var settings = new ResharingSettingsViewModel(this.FolderName, this.ResharingPermission, this.NotifyOnReshare);
            settings.SettingsChanged += (permission, notify) => this.SettingsChanged?.Invoke(permission, notify);
            this.EditSettings?.Invoke(settings);
        }
    }
}
