using System;
using System.Windows;
using log4net;
using Dordalor.Client.Upgrade;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The update-available window's model: offers the newest version and runs the upgrader. An
    /// update is mandatory when the running version is no longer supported or the server forces
    /// it; closing the window on a mandatory update without upgrading quits the client.
    /// </summary>
    public class UpdateAvailableViewModel : BindableObject, IUpdateAvailableViewModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UpdateAvailableViewModel));
        private readonly UILocator uiLocator;
        private readonly IClientUpgrader clientUpgrader;
        private readonly UpdateAvailable updateAvailable;
        private bool upgradeRunning;

        public UpdateAvailableViewModel(UILocator uiLocator, IClientUpgrader clientUpgrader, UpdateAvailable updateAvailable)
        {
            this.uiLocator = uiLocator;
            this.clientUpgrader = clientUpgrader;
            this.updateAvailable = updateAvailable;
        }

        public event Action Close;

        public bool Mandatory => this.updateAvailable.LastSupported || this.updateAvailable.ForceClientUpgrade;

        public bool CanCancel => !this.Mandatory;

        public string UpdateUrl => this.updateAvailable.NewestVersionUrl;

        public string MandatoryUrl => this.updateAvailable.LastSupportedUrl;

        public bool CanUserUpgrade
        {
            get { return !this.upgradeRunning; }
        }

        public void DoUpgrade(Action completeAction, bool secondAttempt)
        {
            this.upgradeRunning = true;
            this.RaisePropertyChanged(nameof(this.CanUserUpgrade));
            this.uiLocator.RunInBackground(() =>
            {
                try
                {
                    this.clientUpgrader.DoUpgrade(secondAttempt);
                }
                catch (Exception e)
                {
                    log.Error("The upgrade failed", e);
                }
                finally
                {
                    this.upgradeRunning = false;
                    this.RaisePropertyChanged(nameof(this.CanUserUpgrade));
                }
                completeAction?.Invoke();
            });
        }

        public void WarnUserOnClose(Window window)
        {
            if (this.Mandatory && !this.clientUpgrader.UserPerformedUpgrade)
            {
                this.uiLocator.Quit(false);
            }
        }

        public void EnqueueClose()
        {
            this.uiLocator.Fiber.Enqueue(() => this.Close?.Invoke());
        }
    }
}
