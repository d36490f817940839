using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Registration as the setup pages drive it: sign-in, then the computer's name and Dordalor
    /// folder, the folders to sync and the tutorial, one step after another.
    /// </summary>
    public interface IRegisterViewModel : ICredentialsViewModel
    {
        string DordalorFolderLocation { get; set; }

        void ValidateMachineName();

        void ValidateDordalorFolderLocation();

        /// <summary>
        /// False when no sync point may be mapped at the chosen path.
        /// </summary>
        bool CanMapSyncPointCheck(string selectedPath);

        event EventHandler OnShowCanNotMapSyncPoints;

        void Start(RegistrationStep registrationStep = RegistrationStep.Login);

        void Next(RegistrationStep step);

        void Previous(RegistrationStep step);

        event EventHandler<EventArgs<RegistrationStep>> NavigateTo;
    }
}
