/*
 * Backs a dialog offering to view file type exclusion details or open a help page. Each command
 * runs the host-supplied CloseCallback first, then either opens the exclusions window modally or
 * launches the help URL.
 */
using System;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	public class UpgradeToPolicyExclusionsVM : IUpgradeToPolicyExclusionsVM
	{
		private RelayCommand<object> viewDetailsCommand = null;
		private RelayCommand<object> learnMoreCommand = null;
		protected UILocator uiLocator;
		private Action closeCallback;

		public UpgradeToPolicyExclusionsVM(UILocator uiLocator)
		{
			this.uiLocator = uiLocator;
		}

		public RelayCommand<object> ViewDetails
		{
			get
			{
				// Created on first access and cached, so bindings share one instance; it can
				// always execute.
				return this.viewDetailsCommand ?? (this.viewDetailsCommand = new RelayCommand<object>(_ => this.ExecuteViewDetails(),
					   _ => true));
			}
		}

		private void ExecuteViewDetails()
		{
			this.CloseCallback.SafeCall();

			// ShowDialog blocks until the exclusions window closes.
			this.uiLocator.CreateFileTypeExclusionsWindow(this.uiLocator.CreateFileTypeExclusionsVM()).ShowDialog();
		}

		public RelayCommand<object> LearnMore
		{
			get
			{
				return this.learnMoreCommand ?? (this.learnMoreCommand = new RelayCommand<object>(_ => this.ExecuteLearnMore(),
					   _ => true));
			}
		}

		private void ExecuteLearnMore()
		{
			this.CloseCallback.SafeCall();
			this.uiLocator.UrlLauncher.Launch(Urls.PolicyExclusions_UpgradeDialogHelpLinkUrl);
		}

		public Action CloseCallback
		{
			get
			{
				return closeCallback;
			}
			set
			{
				closeCallback = value;
			}
		}
	}
}
