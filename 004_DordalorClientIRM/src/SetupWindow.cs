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
        private readonly Dordalor.Client.UI.WPF.ViewModel.IRegisterVM registerVM;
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
            this.registerVM = new RegisterVM(serviceLocator, uiLocator);
            this.alreadyInstalled = false;

            // check if already installed and autoassign to a step in that case
            string token = this.serviceLocator.Settings.MachineToken;
            // A stored machine token that the service still accepts means this computer is already
            // registered, so setup jumps straight to Summary and closes.
            try
            {
                if (token != null && token != String.Empty)
                {
                    // The result is not used; the call only checks whether the token is still
                    // valid.
                    this.serviceLocator.Sync.WebServicesClient.GetTokens(token, this.serviceLocator.DomainInfo.DomainName, null);
                    alreadyInstalled = true;
                    this.initialStep = Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.Summary;
                }
            } catch(Exception e) {
                var webex = e as System.Net.WebException;
                if (webex != null)
                {
                    var resp = webex.Response as System.Net.HttpWebResponse;
                    if (resp != null)
                    {
                        // This status clears the stored settings so setup starts over; every other
                        // failure keeps the settings and starts at the requested step.
                        if (resp.StatusCode == (System.Net.HttpStatusCode)420)
                        {
                            this.serviceLocator.Settings.Reset();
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
            // Sets a default title; the Login and MachineConfiguration cases then replace it with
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
                case Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.MachineConfiguration:
                    Dordalor.Client.UI.WPF.View.Setup.MachineMappingPage mapping = new Dordalor.Client.UI.WPF.View.Setup.MachineMappingPage(registerVM);
                    SetupFrame.Navigate(mapping);
                    this.Title = Dordalor.Client.UI.WPF.Resources.Messages.WindowTitle_Install_Configuration;
                    break;
                case Dordalor.Client.UI.WPF.ViewModel.RegistrationStep.Summary:
                    // A computer that was already registered keeps its stored installation type;
                    // only a fresh registration is recorded as Manual.
                    if (!alreadyInstalled)
                    {
                        serviceLocator.Settings.InstallationType = Dordalor.Client.InstallType.Manual;
                    }
                    // Reaching Summary finishes setup, so the window closes and the Closed handler
                    // disposes the view model.
                    this.Close();
                    break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            registerVM.Start(initialStep);
        }
    }
}
