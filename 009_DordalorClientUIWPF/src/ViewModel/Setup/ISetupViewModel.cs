using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.ViewModel.Setup
{
    /// <summary>
    /// Specifies the misc view model need by the user login view inside Setup window.
    /// </summary>
    public interface ISetupViewModel : IRegisterViewModel, ICredentialsViewModel, System.IDisposable
    {
        /// <summary>
        /// Setup window model that combines registration and credentials.
        /// </summary>
        string Title { get; }

        bool IsMinimized { get; }

        bool Topmost { get; }
      
        /// <summary>
        /// When true, setup tries a login without user input before showing the form.
        /// </summary>
        bool TryLoginSilently { get; }

        RegistrationStep InitialStep { get; }

        /// <summary>
        /// May cancel the close through the event arguments.
        /// </summary>
        void HandleClosingWindow(CancelEventArgs e);

        /// <summary>
        /// Runs a setup step; the action receives the page to show in the setup frame.
        /// </summary>
        void ProcessState(RegistrationStep step, System.Action<object> setupFrameNavigateAction);
    }
}
