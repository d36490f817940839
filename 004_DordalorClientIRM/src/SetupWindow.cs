namespace Dordalor.Client.IRM {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;


    /// <summary>
    /// SetupWindow
    /// </summary>
    public partial class SetupWindow : System.Windows.Window {
        private log4net.ILog log;
        private readonly ServiceLocator serviceLocator;
        private readonly Dordalor.Client.UI.WPF.UILocator uiLocator;
        private readonly Dordalor.Client.UI.WPF.ViewModel.Setup.ISetupViewModel registerVM;
        private Dordalor.Client.UI.WPF.ViewModel.RegistrationStep currentStep;
        private Dordalor.Client.UI.WPF.ViewModel.RegistrationStep initialStep;
        private bool alreadyInstalled;
        
        public SetupWindow(ServiceLocator serviceLocator
            ,Dordalor.Client.UI.WPF.UILocator uiLocator
            ,Dordalor.Client.UI.WPF.ViewModel.RegistrationStep initialStep = Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.Login) {

            log = log4net.LogManager.GetLogger(typeof(SetupWindow));

            InitializeComponent();

            this.initialStep = initialStep;
            this.serviceLocator = serviceLocator;
            this.uiLocator = uiLocator;
            this.registerVM = new Dordalor.Client.UI.WPF.ViewModel.Setup.SetupViewModel(serviceLocator, uiLocator, false, initialStep);
            this.alreadyInstalled = false;

            // check if already installed and autoassign to a step in that case
            var token = this.serviceLocator.Settings.RegistrySettings.MachineToken;
            // A stored machine token that the service still accepts means this computer is already
            // registered, so setup jumps straight to Done and closes.
            try
            {
                if (token != null && token.Length != 0)
                {
                    // The result is not used; the call only checks whether the token is still
                    // valid.
                    this.serviceLocator.Sync.WebServicesClient.GetTokens(this.serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer.Id, token, this.serviceLocator.DomainInfo.DomainName, null);
                    alreadyInstalled = true;
                    this.initialStep = Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.Done;
                }
            } catch(Exception e) {
                // The client hands HTTP failures on as a WebErrorException around the WebException.
                var webex = e as System.Net.WebException ?? e.InnerException as System.Net.WebException;
                if (webex != null)
                {
                    var resp = webex.Response as System.Net.HttpWebResponse;
                    if (resp != null)
                    {
                        // This status clears the stored settings so setup starts over; every other
                        // failure keeps the settings and starts at the requested step.
                        if (resp.StatusCode == (System.Net.HttpStatusCode)420)
                        {
                            this.serviceLocator.Settings.RegistrySettings.Reset();
                        }
                    }
                }
            }
            // Subscribing before Window_Loaded calls Start means the first navigation from the
            // view model reaches ProcessState.
            registerVM.NavigateTo += new EventHandler<EventArgs<Dordalor.Client.UI.WPF.ViewModel.RegistrationStep>>(ProcessState);

            this.Activate();

            this.Closed += (sender, e) => registerVM.Dispose();
        }

        void ProcessState(object sender, EventArgs<Dordalor.Client.UI.WPF.ViewModel.RegistrationStep> e)
        {
            // Sets a default title; the Login and MapMachine cases then replace it with
            // their own.
            this.Title = Dordalor.Client.UI.WPF.Resources.Messages.WindowTitle_Install;
            this.currentStep = e.Item;
            switch (e.Item)
            {
                case Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.Login:
                    Dordalor.Client.UI.WPF.View.Setup.LoginPage login = new Dordalor.Client.UI.WPF.View.Setup.LoginPage(registerVM);
                    SetupFrame.Navigate(login);
                    this.Title = Dordalor.Client.UI.WPF.Resources.Messages.WindowTitle_Install_Login;
                    this.Topmost = false;
                    break;
                case Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.MapMachine:
                    Dordalor.Client.UI.WPF.View.Setup.MachineMappingPage mapping = new Dordalor.Client.UI.WPF.View.Setup.MachineMappingPage(registerVM);
                    SetupFrame.Navigate(mapping);
                    this.Title = Dordalor.Client.UI.WPF.Resources.Messages.WindowTitle_Install_Configuration;
                    break;
                case Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.Done:
                    // A computer that was already registered keeps its stored installation type;
                    // only a fresh registration is recorded as the IRM edition's.
                    if (!alreadyInstalled)
                    {
                        serviceLocator.Settings.RegistrySettings.InstallationType = Dordalor.Client.InstallType.InstallIRM;
                    }
                    // Reaching Done finishes setup, so the window closes and the Closed handler
                    // disposes the view model.
                    this.Close();
                    break;
                // The folders to sync and the tutorial.
                default:
                    SetupFrame.Navigate(Dordalor.Client.UI.WPF.Windows.SetupWindowsManager.CreateSetupPage(e.Item, registerVM));
                    break;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            registerVM.HandleClosingWindow(e);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            registerVM.Start(initialStep);
        }
    }
}
