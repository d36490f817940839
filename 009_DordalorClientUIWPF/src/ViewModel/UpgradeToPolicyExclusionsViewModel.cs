/*
 * Backs a dialog about policy exclusions with two commands, each of which first closes the dialog
 * through CloseCallback. View details opens the file-type exclusions window modally, built through
 * factories on the locator; learn more launches a help link. Both commands are created on first
 * read and are always enabled.
 */
using System;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class UpgradeToPolicyExclusionsViewModel : IUpgradeToPolicyExclusionsViewModel
    {
        protected UILocator uiLocator;

        public UpgradeToPolicyExclusionsViewModel(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
        }

        private RelayCommand<object> viewDetailsCommand;

        /// <summary>
        /// Created on first access and cached afterwards. The can-execute delegate always returns
        /// true.
        /// </summary>
        public RelayCommand<object> ViewDetails => viewDetailsCommand ?? (viewDetailsCommand = new RelayCommand<object>(
                _ => ExecuteViewDetails(),
                _ => true));

        private void ExecuteViewDetails()
        {
            CloseCallback?.Invoke();
            // The dialog is closed first. Then the exclusions window is built around its own view
            // model and shown modally, so this call blocks until that window closes.
            uiLocator.CreateFileTypeExclusionsWindow.Invoke(uiLocator.CreateFileTypeExclusionsViewModel.Invoke()).ShowDialog();
        }

        private RelayCommand<object> learnMoreCommand;

        public RelayCommand<object> LearnMore => learnMoreCommand ?? (learnMoreCommand = new RelayCommand<object>(
                                                                          _ => ExecuteLearnMore(),
                                                                          _ => true));

        private void ExecuteLearnMore()
        {
            CloseCallback?.Invoke();
            uiLocator.Launcher.LaunchUrl(Urls.PolicyExclusions_UpgradeDialogHelpLinkUrl);
        }

        public Action CloseCallback { get; set; }
    }
}
