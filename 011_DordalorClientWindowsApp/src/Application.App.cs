/*
 * Handles a reboot the platform reports as scheduled: it warns the user with a Yes/No box, then
 * either starts a machine reboot or clears the checked driver version, and in both cases shuts the
 * application down. It returns false in that case, so startup skips its finishing steps.
 * Application_Startup calls it twice: once before the internal service starts and once after.
 */
#pragma warning disable 1591

using System.Windows;
using Dordalor.Client.UI.WPF.Helpers;

namespace Dordalor.Client.Windows.App {
    
    
	/// <summary>
	/// App
	/// </summary>
	public partial class App : System.Windows.Application {

        private bool CheckAndRebootIfScheduled()
	        {
	            bool finishStarting = true;

	            if (serviceLocator.Platform.IsRebootScheduled)
	                {
	                    finishStarting = false; // We don't finish starting if computer was scheduled to reboot
	                    MessageBoxResult result = MessageBoxResult.No;
	                    string messageBoxTitle = Client.Resources.Messages.RebootRequired_Caption;
	                    string messageBoxText = Client.Resources.Messages.RebootRequired_Text;
	                    
	                    result = MessageBoxEx.Show(messageBoxText, messageBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning);
	                    
	                    if (result == MessageBoxResult.Yes)
	                    {
	                        log.Info("User approved reboot. Rebooting the machine now.");
	                        // A failed reboot call is only logged.
	                        bool success = Client.Windows.Interop.RebootHelper.RebootMachine();
	                        if (!success)
	                        {
	                            log.Warn("Reboot initialization failed");
	                        }
	                    }
	                    else
	                    {
                            // The reset on No applies only to registry-backed settings.
                            if (serviceLocator.Settings is OSDependent.Windows.RegistrySettings)
	                            ((OSDependent.Windows.RegistrySettings)serviceLocator.Settings).CheckedDriverVersion = null;
	                    }
                        // This runs after either answer, and also when the reboot call failed.
                        Current.Shutdown();
	                }
		        // The result is true only when no reboot was scheduled.
		        return finishStarting;
	        }
	}
}

#pragma warning restore 1591
