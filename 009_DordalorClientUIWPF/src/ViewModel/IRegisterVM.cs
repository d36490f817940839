/*
 * Registration wizard view model contract built on the credentials contract. It holds a machine
 * name and a Dordalor folder location, each with a validity flag. It maps the machine, then the
 * special and the custom sync points, and moves between RegistrationStep values through Start,
 * Next, Previous and Done. Each move is announced by the NavigateTo event. Each mapping action and
 * Done has a paired Can property that a view can use to enable or disable its control.
 */
using System;
using System.Collections.ObjectModel;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IRegisterVM : ICredentialsVM, IDisposable
    {
        string MachineName { get; set; }
        string DordalorFolderLocation { get; set; }

        void MapMachine();
        bool CanMapMachine { get; }
        bool IsMachineNameValid { get; }
        bool IsDordalorFolderLocationValid { get; }

        IExternalMappedDriveChecker ExternalMappedDriveChecker { get; }

        bool IsSpecialSyncPointsPreconfigured { get; }

        ObservableCollection<SyncPointToMapModel> SpecialSyncPoints { get; }
        void MapSpecialSyncPoints();
        bool CanMapSpecialSyncPoints { get; }

        ObservableCollection<SyncPointToMapModel> CustomSyncPoints { get; }
        ObservableCollection<SyncPointsSizeOnDriveModel> CustomSyncPointsOnDrive { get; }
        void MapCustomSyncPoints();
        bool CanMapCustomSyncPoints { get; }

        void Next(RegistrationStep step);
        void Previous(RegistrationStep step);
        void Done();
        bool CanDone { get; }

        bool IsUserIRMType { get; set; }

        /// <summary>
        /// When no step is passed, Start begins at RegistrationStep.Login.
        /// </summary>
        void Start(RegistrationStep registrationStep = RegistrationStep.Login);

        event EventHandler<EventArgs<RegistrationStep>> NavigateTo;
        /// <summary>
        /// Unlike the other Can flags, this one also has a setter.
        /// </summary>
        bool CanContinueFromMachineMapStep { get; set; }

        /// <summary>
        /// Check if the currently selected path is a valid location for a Dordalor synchronization point.
        /// </summary>
        /// <param name="selectedPath">The path to verify.</param>
        /// <returns>true if the location is valid, false otherwise</returns>
        bool CanMapSyncPointCheck(string selectedPath);
    }
}
