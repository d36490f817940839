/*
 * Controls whether the popup's open-in-Office-Online section is shown for one sync path, and
 * carries out the section's two commands. The section is visible only when policy for the file
 * allows it, the user has not hidden the link, and the network connection is up. On initialization
 * it reads the current policy and connection state, then subscribes on the given fiber to events
 * that can change either value. These subscriptions live in a collection that OnUninitialize
 * disposes.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.WOPI;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
	public sealed class InUsePopupOfficeOnlineSectionViewModel: ActiveBindableObject
	{
		private readonly UILocator uiLocator;
		private readonly SyncPath syncPath;
		private readonly IFiber fiber;
		/// <summary>
		/// Created in OnInitialize and disposed in OnUninitialize, so it holds only the
		/// subscriptions of the current initialization.
		/// </summary>
		private DisposableCollection subscribers;
		/// <summary>
		/// This field has no change notification of its own; UpdateOpenInOfficeOnlineSection raises
		/// the visibility change after setting it.
		/// </summary>
		private bool isNetworkConnectionAvailable;
		private bool isOpenInOfficeEnabledByPolicy;

		public InUsePopupOfficeOnlineSectionViewModel(UILocator uiLocator, IFiber fiber, SyncPath syncPath)
		{
			this.uiLocator = uiLocator;
			this.syncPath = syncPath;
			this.fiber = fiber;
			this.OpenInOfficeOnlineCommand = new RelayCommand(this.OnOpenInOfficeOnlineCommand);
			this.HideOpenInOfficeOnlineLinkCommand = new RelayCommand(this.OnHideOpenInOfficeOnlineLinkCommand);
		}

		public ICommand OpenInOfficeOnlineCommand { get; }

		public ICommand HideOpenInOfficeOnlineLinkCommand { get; }

		protected override void OnInitialize()
		{
			base.OnInitialize();

			this.subscribers = new DisposableCollection();
			this.UpdateIsOpenInOfficeEnabledByPolicy();
			// Seeds the connection state from the current transfer information; later changes
			// arrive through SessionConnectionMessage.
			this.UpdateOpenInOfficeOnlineSection(this.uiLocator.SyncService.GetTransferInformation().IsConnected);

			this.subscribers.Add(
				this.uiLocator.Events.CompanyPolicyUpdated.Subscribe(
					this.fiber, _ =>
					{
						this.UpdateIsOpenInOfficeEnabledByPolicy();
					}));

			this.subscribers.Add(
				this.uiLocator.Events.SessionConnectionMessage.Subscribe(
					this.fiber, (connectionMessage) =>
					{
						this.UpdateOpenInOfficeOnlineSection(connectionMessage.Connected);
					}));

			var syncPoint = this.uiLocator.SyncService.GetSyncPointForPath(this.syncPath.CalculateOriginalPath());
			// When the path has no sync point, policy is re-read only on company policy updates.
			if (syncPoint != null)
			{
				this.subscribers.Add(
					this.uiLocator.Events.SyncPointModified.Subscribe(
						this.fiber, (sp) =>
						{
							if (sp.Modified.Id == syncPoint.Id)
							{
								this.UpdateIsOpenInOfficeEnabledByPolicy();
							}
						})
				);
				this.subscribers.Add(
					this.uiLocator.Events.StorageEndpointsRecieved.Subscribe(
						this.fiber, (endpoints) =>
						{
							// Re-reads policy only when the received endpoints include the one
							// this sync point uses.
							if (endpoints.Any(ep => ep.Id == syncPoint.StorageEndpointId))
							{
								this.UpdateIsOpenInOfficeEnabledByPolicy();
							}
						})
				);
			}
		}

		protected override void OnUninitialize()
		{
			this.subscribers.Dispose();

			base.OnUninitialize();
		}

		public bool IsOpenInOfficeEnabledByPolicy
		{
			get => this.isOpenInOfficeEnabledByPolicy;
			// The callback passed to SetValue raises the change for the combined visibility
			// property, which depends on this value.
			private set => SetValue(
				ref this.isOpenInOfficeEnabledByPolicy, value,
				() => RaisePropertyChanged(() => IsOpenInOfficeOnlineSectionVisible));
		}

		public bool IsOpenInOfficeEnabledByUserSettings => !this.uiLocator.UISettings.HideOpenInOfficeOnlineLinkInAppTab;

		public bool IsOpenInOfficeOnlineSectionVisible =>
			this.IsOpenInOfficeEnabledByPolicy &&
			this.IsOpenInOfficeEnabledByUserSettings &&
			this.isNetworkConnectionAvailable;

		private void UpdateIsOpenInOfficeEnabledByPolicy()
		{
			this.IsOpenInOfficeEnabledByPolicy = this.uiLocator.SyncService.CanOpenFileInOfficeOnline(this.syncPath.CalculateOriginalPath()).IsOpenInOfficeOnlineMenuVisible();
		}

		private void UpdateOpenInOfficeOnlineSection(bool isNetworkConnectionAvaliable)
		{
			this.isNetworkConnectionAvailable = isNetworkConnectionAvaliable;
			this.RaisePropertyChanged(() => IsOpenInOfficeOnlineSectionVisible);
		}

		private void OnOpenInOfficeOnlineCommand(object obj)
		{
			this.uiLocator.SyncService.RequestOpenFileInOfficeOnline(this.syncPath.CalculateOriginalPath(), WopiOpenFileAction.OpenAppTab);
		}

		private void OnHideOpenInOfficeOnlineLinkCommand(object parameter)
		{
			// Inverts the setting rather than only hiding the link, so running the command again
			// shows the link again. Both dependent properties are raised because the setting has
			// no notification of its own.
			this.uiLocator.UISettings.HideOpenInOfficeOnlineLinkInAppTab = !this.uiLocator.UISettings.HideOpenInOfficeOnlineLinkInAppTab;
			this.uiLocator.InUsePopupPresenter.HideSettingsPopup();
			this.RaisePropertyChanged(() => IsOpenInOfficeEnabledByUserSettings);
			this.RaisePropertyChanged(() => IsOpenInOfficeOnlineSectionVisible);
		}
	}
}
