/*
 * Backs a dialog that chooses between a local folder and the sync drive for a sync point. Changing
 * the toggle rewrites the sync point's location, the OK button text follows the toggle, and cancel
 * restores the location captured at construction.
 */
using System.Windows.Input;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class ChangeSyncPointLocationViewModel : BindableObject
    {
        private readonly bool syncImmediately;
        private readonly string oldLocation;

        public ChangeSyncPointLocationViewModel(SyncPointViewToMapViewModel syncPointViewModel,
            ICommand openLearnMoreCommand, bool syncImmediately = false)
        {
            this.SyncPoint = syncPointViewModel;
            this.OpenLearnMoreCommand = openLearnMoreCommand;
            // The lambda reads oldLocation when it runs, so it uses the value assigned at the end
            // of this constructor.
            this.CancelCommand = new RelayCommand(_ => SyncPoint.Location = oldLocation);
            // Setting the backing field directly raises no change notification and does not
            // rewrite the location.
            this.mapToSyncDrive = !syncPointViewModel.LocationIsLocal;
            this.syncImmediately = syncImmediately;
            this.oldLocation = SyncPoint.Location;
        }

        public SyncPointViewToMapViewModel SyncPoint { get; set; }

        private bool mapToSyncDrive;

        public bool MapToSyncDrive
        {
            get { return mapToSyncDrive; }
            set
            {
                // OkButtonText is derived from this flag, so its change is announced as well.
                SetValue(ref mapToSyncDrive, value, callback: null, additionalPropertyNames: new[] { nameof(OkButtonText) });

                // The location is reassigned on every set, even when the flag keeps its value.
                SyncPoint.Location = value
                    ? SyncPoint.DriveSyncPath.CalculateOriginalPath()
                    : SyncPoint.LocationForFolderBrowserDialog;
            }
        }

        public string OkButtonText
        {
            get
            {
                // Example: mapped with syncImmediately true gives the sync label, mapped with it
                // false gives OK, and not mapped gives the change-location label.
                return this.MapToSyncDrive
                    ? this.syncImmediately ? Messages.NewSycnPoint_Sync : Messages.Button_Ok
                    : Messages.NewSyncpoint_ChangeLocation;
            }
        }

        public ICommand OpenLearnMoreCommand { get; }

        public ICommand CancelCommand { get; }
    }
}
