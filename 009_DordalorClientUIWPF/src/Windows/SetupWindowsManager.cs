/*
 * Runs the startup registration flow and builds the setup pages. DoSetupIfNecessary first aligns
 * stored user settings with the running version. It then picks a modal setup window by
 * registration state: the tutorial for registered sync-point installs, machine mapping for other
 * registered installs, or the login step for unregistered ones. If registration still has not
 * happened after the window closes, the application shuts down. ShowTutorial holds the version
 * rules that decide whether the tutorial appears, and CreateSetupPage maps each step of the flow
 * to its page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.Rest;
using Dordalor.Client.Threading;
using Dordalor.Client.UI.WPF.View.Setup;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Setup;

namespace Dordalor.Client.UI.WPF.Windows
{
    public static class SetupWindowsManager
    {
        static readonly int SKIP_TUTORIAL_MAJOR_VERSION = 6;
        static readonly int SKIP_TUTORIAL_MINOR_VERSION = 2;
        static readonly int SKIP_TUTORIAL_CURRENT_MINOR_VERSION = 4;

        public static bool DoSetupIfNecessary(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            // This must run first: on a version change it clears TutorialShown, which ShowTutorial
            // reads below.
            UpgradeUserSettings(uiLocator);

            if (serviceLocator.Settings.RegistrySettings.IsRegistered())
            {
                if (serviceLocator.Settings.RegistrySettings.InstallationType == InstallType.InstallSyncp)
                {
                    // Sync is paused before the tutorial dialog opens, and the flag is set only
                    // after it closes; this branch returns false whether or not the tutorial ran.
                    if (ShowTutorial(uiLocator))
                    {
                        uiLocator.SyncService.Pause(PauseReason.ByUser);
                        new SetupWindow(new SetupViewModel(serviceLocator, uiLocator, false, RegistrationStep.TutorialStep7)).ShowDialog();
                        uiLocator.UserSettings.TutorialShown = true;
                    }
                    return false;
                }
                // Other registered installs reopen setup at the machine mapping step and then fall
                // through to the registration check.
                new SetupWindow(new SetupViewModel(serviceLocator, uiLocator, false, RegistrationStep.MapMachine)).ShowDialog();
            }
            else
            {
                // S1-17889: With single sign-on as the default registration mode, try log-in silently on 1st user launch
                var tryLoginSilently = RegistrationMode.SingleSignOn == serviceLocator.Settings.RegistrySettings.DefaultRegistrationMode &&
                    !serviceLocator.Settings.RegistrySettings.UnlinkInitiated;
                // Unregistered users start at login, which is attempted silently only under single
                // sign-on when no unlink has been initiated.
                var setupWindow = new SetupWindow(new SetupViewModel(serviceLocator, uiLocator, tryLoginSilently, RegistrationStep.Login));
                setupWindow.ShowDialog();
            }

            // Registration may have completed inside the modal window, so the state is read again;
            // shutdown goes through the dispatcher with exit code 0, and the method still returns
            // true.
            if (!serviceLocator.Settings.RegistrySettings.IsRegistered())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Application.Current.Shutdown(0));
            }

            return true;
        }

        public static bool ShowTutorial(UILocator uiLocator)
        {
            /*
             * Tutorial presentation rules:
             * If the user hasn't seen the current tutorial and has logged in with the previous major version then show the tutorial.
             * In the situtation where the user had seen the {SKIP_TUTORIAL_MAJOR_VERSION}.{SKIP_TUTORIAL_MINOR_VERSION}.* version tutorial and is logged in 
             * with a version of {SKIP_TUTORIAL_MAJOR_VERSION}.{SKIP_TUTORIAL_MINOR_VERSION}.* where the mumber is
             * less or equal to {SKIP_TUTORIAL_CURRENT_MINOR_VERSION} don't show the tutorial.
            */
            Version prevVersion;
            // The returned bool is ignored; a missing previous version becomes 0.0 on the next
            // line, so it never meets the skip rule and any running version is newer.
            uiLocator.UserSettings.TryGetPreviousApplicationVersion(out prevVersion);
            var prevVersionSafe = prevVersion ?? new Version();
            // Example: a previous 6.2.0 and a running 6.4.1 skip the tutorial (6.2.0 ≥ 6.2 because
            // the two-part version's undefined build compares lower); a running 6.3 or 6.5 fails
            // the minor check and falls through.
            if (prevVersionSafe >= new Version(SKIP_TUTORIAL_MAJOR_VERSION, SKIP_TUTORIAL_MINOR_VERSION) &&
                uiLocator.UIApplication.Version.Major == SKIP_TUTORIAL_MAJOR_VERSION &&
                uiLocator.UIApplication.Version.Minor == SKIP_TUTORIAL_CURRENT_MINOR_VERSION)
            {
                return false;
            }
            // Otherwise the tutorial shows only when it is not yet marked shown and the running
            // version is newer than the previous one, e.g. 7.0 after 6.4.
            return !uiLocator.UserSettings.TutorialShown && uiLocator.UIApplication.Version > prevVersionSafe;
        }

        private static void UpgradeUserSettings(UILocator uiLocator)
        {
            // Null or blank values become empty, so the Equals call below never runs on null and a
            // blank value always counts as a version change.
            if (string.IsNullOrWhiteSpace(uiLocator.UserSettings.ApplicationVersion))
            {
                uiLocator.UserSettings.ApplicationVersion = String.Empty;
            }

            // On a mismatch, settings are upgraded, stamped with the running version, get
            // TutorialShown cleared and are saved, so this runs once per new version.
            if (!uiLocator.UserSettings.ApplicationVersion.Equals(uiLocator.UIApplication.Version.ToString()))
            {
                uiLocator.UserSettings.Upgrade();
                uiLocator.UserSettings.ApplicationVersion = uiLocator.UIApplication.Version.ToString();
                uiLocator.UserSettings.TutorialShown = false;
                uiLocator.UserSettings.Save();
            }
        }

        public static FrameworkElement CreateSetupPage(RegistrationStep step, IRegisterViewModel viewModel)
        {
            // Each listed step maps to one page built on the same view model; any other step
            // returns null.
            switch (step)
            {
                case RegistrationStep.Login:
                    return new LoginPage(viewModel);
                case RegistrationStep.MapMachine:
                    return new MachineMappingPage(viewModel);
                case RegistrationStep.SpecialSyncPoints:
                    return new SpecialSyncPointsPage(viewModel);
                case RegistrationStep.CustomSyncPoints:
                    return new CustomSyncPointsPage(viewModel);
                case RegistrationStep.TutorialStep1:
                    return new TutorialSlide1(viewModel);
                case RegistrationStep.TutorialStep2:
                    return new TutorialSlide2(viewModel);
                case RegistrationStep.TutorialStep3:
                    return new TutorialSlide3(viewModel);
                case RegistrationStep.TutorialStep4:
                    return new TutorialSlide4(viewModel);
                case RegistrationStep.TutorialStep5:
                    return new TutorialSlide5(viewModel);
                case RegistrationStep.TutorialStep6:
                    return new TutorialSlide6(viewModel);
                case RegistrationStep.TutorialStep7:
                    return new TutorialSlide7(viewModel);
                default:
                    return null;
            }
        }
    }
}
