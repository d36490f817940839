/*
 * Drives the dialog for sharing a folder, whether it is an existing sync point, a subfolder inside
 * one, or a folder outside any sync point. The folder path is first classified into one of those
 * cases, which decides whether sharing calls ShareSyncPoint by id or ShareFolder by path.
 * Initialization builds the e-mail token editor, loads current participants and then the resharing
 * panel, which depends on them. Share errors are kept in a set and exposed through
 * INotifyDataErrorInfo. Three busy flags combine into IsBusy, which gates the share command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Resources;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Task = System.Threading.Tasks.Task;
using ParticipantUser = Dordalor.Client.Sync.ParticipantUser;
using SyncPointModified = Dordalor.Client.SyncPointModified;
using Dordalor.Client.Rest;
using Participant = Dordalor.Client.Sync.Participant;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using Group = Dordalor.Client.Sync.Group;
using Messages = Dordalor.Client.Resources.Messages;
using TitleMessages = Dordalor.Client.UI.WPF.Resources.TitleMessages;

namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
	public class ShareFolderViewModel : ActiveBindableObject, INotifyDataErrorInfo
	{
		private static readonly ILog log = LogManager.GetLogger(typeof (ShareFolderViewModel));

		private const int MAX_PARTICIPANTS_TO_SHOW = 3;
		/// <summary>
		/// With a 255 limit this is 235, so messages from 235 to 254 characters show a warning.
		/// </summary>
		private const int WARN_MESSAGE_LENGTH = MAX_MESSAGE_LENGTH - 20;
		public const int MAX_MESSAGE_LENGTH = 255;
		private readonly UILocator uiLocator;
		private readonly ServiceLocator serviceLocator;
		private ParticipantViewModel[] participants = new ParticipantViewModel[0];
		/// <summary>
		/// A HashSet, so the same error text raised twice is shown once.
		/// </summary>
		private readonly HashSet<string> shareErrors = new HashSet<string>();

		private enum  FolderSharingType
		{
			SyncPoint,
			SyncPointSubFolder,
			ExternalFolder
		}
		/// <summary>
		/// Set by UpdateSyncPoint or the sync point constructor, and switched to SyncPoint after a
		/// folder share creates a sync point, so later shares go through ShareSyncPoint.
		/// </summary>
		private FolderSharingType sharingType;

		// Default values. Used when the actual setting are unknown (e.g. when sharing a new syncpoint - before it's actually shared)
		private SyncPointClientResharingPermission defaultResharingPermission;
		private bool defaultNotifyOnReshare;

		private SyncPoint parentSyncPoint;
		private SyncPoint syncPoint;
		private SharingPermission sharingPermission;
		private string message;

		/// <summary>
		/// The sharing type comes from UpdateSyncPoint, which may also fill SyncPoint or
		/// ParentSyncPoint.
		/// </summary>
		public ShareFolderViewModel(UILocator uiLocator, ServiceLocator serviceLocator, SyncPath folderPath)
			: this(uiLocator, serviceLocator)
		{
			if (folderPath == null)
				throw new ArgumentNullException("folderPath");

			FolderPath = folderPath;

			UpdateSyncPoint();
		}

		public ShareFolderViewModel(UILocator uiLocator, ServiceLocator serviceLocator, SyncPoint syncPointToShare)
			: this(uiLocator, serviceLocator)
		{

			// An existing sync point is always shared by id, so no path lookup is done here.
			sharingType = FolderSharingType.SyncPoint;

			if (syncPointToShare == null)
				throw new ArgumentNullException("syncPointToShare");

			SyncPoint = syncPointToShare;
			FolderPath = SyncPoint.SyncPath;
		}

		private ShareFolderViewModel(UILocator uiLocator, ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator ?? throw new ArgumentNullException("serviceLocator");
			this.uiLocator = uiLocator ?? throw new ArgumentNullException("uiLocator");

			// Subscribe for sync point management changes event
			this.uiLocator.UIEvents.ManageSyncPointParticipantsUpdated.Subscribe(this.uiLocator.Fiber, _ => RaisePropertyChanged(nameof(this.IsSyncPointShared)));

			// CanExecute is requeried from OnIsBusyChanged and HandleContactsChanged.
			this.ShareFolderCommand = new RelayCommand(async _ => await this.ShareAsync(), _ => this.CheckCanExecuteShareCommand());
			this.ManageParticipantsCommand = new RelayCommand<object>(_ => this.ManageParticipantsCommandAction());
			this.CancelCommand = new RelayCommand<object>(_ => this.CloseRequested?.Invoke());

			// At this point EmailTokensViewModel is still null, so the permission-change callback
			// has nothing to update.
			this.SharingPermission = SharingPermission.ReadOnly;
		}

		public SyncPoint ParentSyncPoint
		{
			get => this.parentSyncPoint;
			private set => this.SetValue(ref this.parentSyncPoint, value, null, null, nameof(this.ParentSyncPoint));
		}
		public SyncPoint SyncPoint
		{
			get => this.syncPoint;
			private set
			{
				// DisplayedFolderName prefers the sync point name, so it is re-raised whenever
				// SyncPoint changes.
				this.SetValue(
					ref this.syncPoint,
					value,
					() => this.RaisePropertyChanged(nameof(this.DisplayedFolderName)),
					null,
					nameof(this.SyncPoint));
			}
		}
		public SyncPath FolderPath { get; }
		public SharingPermission SharingPermission
		{
			get => this.sharingPermission;
			set => this.SetValue(ref this.sharingPermission, value, () => OnSharingPermissionChanged(), null, nameof(this.SharingPermission));
		}
		private async void OnSharingPermissionChanged()
		{
			// Guards the constructor-time assignment, which happens before DoInitialize creates
			// the token view model.
			if (this.EmailTokensViewModel != null)
			{
				await this.EmailTokensViewModel.UpdateDesiredSharingPermissionAsync(this.sharingPermission);
			}
		}

		public string Message
		{
			get => this.message;
			set
			{
				this.SetValue(
					ref this.message,
					value,
					() => OnMessageChanged(),
					null,
					nameof(this.Message));
			}
		}

		private void OnMessageChanged()
		{
			this.RaisePropertyChanged(nameof(this.MessageLimitIndicator));
		}

		public MessageLengthIndicatorMode MessageLimitIndicator
		{
			get
			{
				// Holds the current length, not what is left; a null message counts as 0. For
				// example, 240 characters gives Warning and 255 gives Alert.
				var remainingLength = this.message?.Length ?? 0;
				if (remainingLength >= MAX_MESSAGE_LENGTH)
				{
					return MessageLengthIndicatorMode.Alert;
				}

				if (remainingLength >= WARN_MESSAGE_LENGTH)
				{
					return MessageLengthIndicatorMode.Warning;
				}

				return MessageLengthIndicatorMode.Normal;
			}
		}

		public SharingPermission[] AllPossibleSharingPermissions => new[] { SharingPermission.ReadWrite, SharingPermission.ReadOnly };

		public ParticipantViewModel[] Participants
		{
			get => this.participants;
			private set
			{
				this.SetValue(ref this.participants, value,
					() =>
					{
						RaisePropertyChanged(nameof(this.Top3Participants));
						RaisePropertyChanged(nameof(this.OtherParticipantsCount));
					},
					null,
					nameof(this.Participants));
			}
		}

		public string DisplayedFolderName => SyncPoint?.Name ?? FolderPath?.OriginalName;

		public bool IsSyncPointShared => SyncPoint?.Shared ?? false;

		public ShareFolderEmailTokensViewModel EmailTokensViewModel { get; private set; }

		public ResharingSettingsPanelViewModel ResharingSettingsPanelViewModel { get; private set; }

		public RelayCommand ShareFolderCommand { get; set; }
		public ICommand ManageParticipantsCommand { get; }
		public ICommand CancelCommand { get; }

		public event Action<ResharingSettingsViewModel> EditResharingSettingsRequired;
		public event Action CloseRequested;

		/// <summary>
		/// Participants with the same DisplayName collapse to one before the first three are taken.
		/// </summary>
		public IEnumerable<ParticipantViewModel> Top3Participants =>
			this.Participants
				.DistinctBy(x => x.DisplayName)
				.OrderBy(a => a)
				.Take(MAX_PARTICIPANTS_TO_SHOW)
				.ToArray();

		/// <summary>
		/// Counts from the full array, so duplicate names count as "others": 5 participants with
		/// one shared name give 4 distinct, 3 shown, and 5 - 3 = 2 others.
		/// </summary>
		public int OtherParticipantsCount => Math.Max(0, this.Participants.Length - this.Top3Participants.Count());

		private bool isParticipantsLoadingInProgress;

		public bool IsParticipantsLoadingInProgress
		{
			get => this.isParticipantsLoadingInProgress;
			private set => this.SetValue(ref this.isParticipantsLoadingInProgress, value, null, null, nameof(this.IsParticipantsLoadingInProgress));
		}

		/// <summary>
		/// Requires a non-empty, fully valid contact list; it reads EmailTokensViewModel, so it
		/// expects DoInitialize to have run.
		/// </summary>
		internal bool CheckCanExecuteShareCommand()
		{
			return
				!this.IsBusy
				&& this.EmailTokensViewModel.Contacts.Any()
				&& !this.EmailTokensViewModel.HasInvalidContacts();
		}

		public IReadOnlyCollection<string> ShareErrors => this.shareErrors;

		private bool canShareOnlyForReading;

		public bool CanShareOnlyForReading
		{
			get => this.canShareOnlyForReading;
			private set
			{
				this.SetValue(
					ref this.canShareOnlyForReading,
					value,
					() => this.SharingPermission = value ? SharingPermission.ReadWrite : SharingPermission.ReadOnly,
					null,
					nameof(this.CanShareOnlyForReading));
			}
		}

		protected override async void OnInitialize()
		{
			base.OnInitialize();
			await DoInitialize();
		}

		internal async Task DoInitialize()
		{
			// Typically only one of them would be non-null
			var thisOrParentSyncPoint = syncPoint ?? parentSyncPoint;

			// Uses the effective permission of the sync point being shared or, for a subfolder, of
			// its parent; with neither, CanShareOnlyForReading is false and the permission becomes
			// ReadOnly.
			if (thisOrParentSyncPoint != null && thisOrParentSyncPoint.EffectivePermission != SharingPermission.ReadOnly)
			{
				CanShareOnlyForReading = true;
			}
			else
			{
				CanShareOnlyForReading = false;
			}

			// True only when the endpoint of that sync point is found, requires storage
			// authentication and uses password authentication.
			bool doesSPSAccountRequireAdForSharingPermissionSettings = false;
			if (thisOrParentSyncPoint != null && serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(thisOrParentSyncPoint.StorageEndpointId, out StorageEndpoint endpoint))
			{
				doesSPSAccountRequireAdForSharingPermissionSettings =
					endpoint.RequiresStorageAuthentication &&
					endpoint.AuthenticationMethod == AuthenticationMethod.Password;
			}

			// A folder with no sync point yet is identified by its original path, an existing sync
			// point by its id; the permission passed is the one just set via
			// CanShareOnlyForReading.
			if (this.sharingType.IsAny(
				FolderSharingType.ExternalFolder,
				FolderSharingType.SyncPointSubFolder))
			{
				this.EmailTokensViewModel = new ShareFolderEmailTokensViewModel(
					this.uiLocator,
					this.serviceLocator,
					true,
					this.FolderPath?.CalculateOriginalPath(),
					this.sharingPermission,
					doesSPSAccountRequireAdForSharingPermissionSettings);
			}
			else
			{
				this.EmailTokensViewModel = new ShareFolderEmailTokensViewModel(
					this.uiLocator,
					this.serviceLocator,
					true,
					this.syncPoint.Id,
					this.sharingPermission,
					doesSPSAccountRequireAdForSharingPermissionSettings);
			}
			// Token errors are routed into the shared error set, and the token control's busy
			// state feeds IsBusy.
			this.EmailTokensViewModel.Initialize(
				AddShareError,
				isBusy => this.EmailControlIsBusy = isBusy);

			this.EmailTokensViewModel.ContactsChanged += HandleContactsChanged;

			// Participants must be loaded before the resharing panel is built, because effective
			// resharing settings are computed from them.
			await this.LoadParticipants();

			// A null or false policy flag both give OwnerOnly; only an explicit true gives
			// AllowAll.
			this.defaultResharingPermission = this.uiLocator.SyncService.GetCompanyPolicy().IsFolderResharingAllowedByDefault == true ? SyncPointClientResharingPermission.AllowAll : SyncPointClientResharingPermission.OwnerOnly;
			this.UpdateResharingSettingsPanelViewModel();

			// An existing sync point listens for deletion and changes; a subfolder listens for
			// deletion and unmapping of its parent. External folders subscribe to neither.
			if (this.sharingType == FolderSharingType.SyncPoint)
			{
				RegisterInitializeToken(this.uiLocator.Events.SyncPointDeleted.Subscribe(this.uiLocator.Fiber, this.HandleSyncPointDeleted));
				RegisterInitializeToken(this.uiLocator.Events.SyncPointModified.Subscribe(this.uiLocator.Fiber, this.HandleSyncPointChanged));
			}

			if (this.sharingType == FolderSharingType.SyncPointSubFolder)
			{
				RegisterInitializeToken(
					this.uiLocator.Events.SyncPointDeleted.Subscribe(
						this.uiLocator.Fiber, this.HandleSyncPointDeleted));

				RegisterInitializeToken(
					this.uiLocator.Events.SyncPointUnMapped.Subscribe(
						this.uiLocator.Fiber, this.HandleSyncPointUnmapped));
			}
		}

		/// <summary>
		/// Three outcomes: the path is itself a sync point, it matches a descendant sync point of
		/// the one found, or it lies inside that one without its own sync point. With no sync point
		/// found, it is an external folder. For example, sharing A/B when only A is a sync point
		/// sets ParentSyncPoint to A and type SyncPointSubFolder.
		/// </summary>
		private void UpdateSyncPoint()
		{
			var path = FolderPath.CalculateOriginalPath();
			var parentSyncPoint = uiLocator.SyncService.GetImmediateSyncPointForPath(path);
			if (parentSyncPoint != null)
			{
				if (parentSyncPoint.SyncPath == FolderPath)
				{
					// FolderPath cosrresponds to SyncPath of existing sync point - we'll just use it later
					SyncPoint = parentSyncPoint;
					this.sharingType = FolderSharingType.SyncPoint;
				}
				else
				{
					ParentSyncPoint = parentSyncPoint;

					var descendants = uiLocator.SyncService.GetDescendentsForSyncPoint(parentSyncPoint.Id);
					var matchingSubFolderSync = descendants
						.FirstOrDefault(sp => sp.SyncPath == FolderPath);

					if (matchingSubFolderSync != null)
					{
						SyncPoint = matchingSubFolderSync;
						this.sharingType = FolderSharingType.SyncPoint;
					}
					else
					{
						this.sharingType = FolderSharingType.SyncPointSubFolder;
					}
				}
			}
			else
			{
				this.sharingType = FolderSharingType.ExternalFolder;
			}
		}

		/// <summary>
		/// Started through Task.Run without being awaited, so any failure is logged here rather
		/// than lost.
		/// </summary>
		private async Task UpdateAfterSyncPointDeleted()
		{
			try
			{
				// Cleared first so the reclassification in UpdateSyncPoint does not keep the
				// deleted sync point.
				SyncPoint = null;
				UpdateSyncPoint();
				// The token view model may have been keyed by sync point id, so it is switched to
				// the path.
				EmailTokensViewModel.FolderPath = FolderPath.CalculateOriginalPath();

				RaisePropertyChanged(nameof(this.IsSyncPointShared));

				// Emptied explicitly because LoadParticipants returns without touching
				// Participants unless the folder is a shared sync point.
				Participants = new ParticipantViewModel[0];
				await LoadParticipants();

				this.UpdateResharingSettingsPanelViewModel();
			}
			catch (Exception ex)
			{
				log.Warn("Update failed after SyncPoint deleted", ex);
			}
		}

		private void HandleSyncPointDeleted(SyncPoint deletedSyncPoint)
		{
			// Reacts only when the deleted sync point is the one being shared or its parent.
			if (this.SyncPoint?.Id != deletedSyncPoint.Id &&
				this.ParentSyncPoint?.Id != deletedSyncPoint.Id)
			{
				return;
			}

			// If the folder can still be shared after the deletion, the dialog is reclassified;
			// otherwise the user is told and the dialog closes.
			if (uiLocator.SyncService.CanShare(deletedSyncPoint.SyncPath.CalculateOriginalPath(), true, out SyncPoint parentSyncPoint) == CanShareSyncPathStatus.True)
			{
				Task.Run(UpdateAfterSyncPointDeleted);
			}
			else
			{
				uiLocator.ShowMessageWindow(
					string.Format(Messages.CanShareSyncPath_SyncpointDeleted, deletedSyncPoint.DisplayName),
					TitleMessages.WindowTitle_ShareFolder);
				CloseRequested?.Invoke();
			}
		}

		private void HandleSyncPointUnmapped(SyncPoint unmappedSyncPoint)
		{
			if (this.ParentSyncPoint.Id != unmappedSyncPoint.Id)
			{
				return;
			}

			uiLocator.ShowMessageWindow(
				string.Format(Messages.CanShareSyncPath_SyncpointUnmaped, unmappedSyncPoint.DisplayName, this.FolderPath),
				TitleMessages.WindowTitle_ShareFolder);

			CloseRequested?.Invoke();
		}

		private void HandleSyncPointChanged(SyncPointModified modifiedMessage)
		{
			if (modifiedMessage.Original.Id != this.SyncPoint?.Id)
			{
				return;
			}

			this.SyncPoint = modifiedMessage.Modified;

			// The panel is rebuilt only when a value it shows changed; the name matters because it
			// is passed in as the displayed folder name.
			if (modifiedMessage.Modified.ResharingPermission != modifiedMessage.Original.ResharingPermission
				|| modifiedMessage.Modified.NotifyAboutResharing != modifiedMessage.Original.NotifyAboutResharing
				|| modifiedMessage.Modified.Name != modifiedMessage.Original.Name)
			{
				this.UpdateResharingSettingsPanelViewModel();
			}
		}

		private void HandleContactsChanged()
		{
			// Errors from a previous share attempt no longer apply once the contacts are edited.
			ClearShareErrors();
			this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(this.EmailTokensViewModel)));
			this.ShareFolderCommand.RaiseCanExecuteChanged();
		}

		private void ManageParticipantsCommandAction()
		{
			this.uiLocator.ShowManageSyncPointParticipantsWindow(SyncPoint);
		}

		private void DisplaySuccessNotification()
		{
			var alertMessage = new AlertMessage(
				AlertType.FolderSuccessfullyShared, this.SyncPoint.SyncPath, new[] { this.DisplayedFolderName});
			this.uiLocator.AlertManager.DisplayAlert(alertMessage);
		}

		/// <summary>
		/// Only an existing, already shared sync point has participants. The owner is left out of
		/// the list. When the helper reports something other than True, or throws, Participants
		/// keeps its previous value. The loading flag is reset in finally, including on the early
		/// return.
		/// </summary>
		internal async Task LoadParticipants()
		{
			if (this.sharingType != FolderSharingType.SyncPoint || !this.SyncPoint.Shared)
				return;

			this.IsParticipantsLoadingInProgress = true;

			try
			{
				IEnumerable<ParticipantViewModel> syncPointParticipants;

				try
				{
					syncPointParticipants = Enumerable.Empty<ParticipantViewModel>();
					// The helper runs on a worker thread; its out value is only read after a True
					// result.
					var result = await Task.Run(() => ParticipantsViewModelHelper.TryGetSyncPointParticipantsViewModels(SyncPoint, this.uiLocator, out syncPointParticipants));

					if (result == CanViewParticipantsResult.True)
					{
						Participants = syncPointParticipants.Where(p => !p.IsOwner).ToArray();
						return;
					}

					log.Warn($"Cant load participants for '{SyncPoint}' because '{result}'");
				}
				catch (Exception ex)
				{
					log.Error("Error during participants loading", ex);
				}
			}
			finally
			{
				this.IsParticipantsLoadingInProgress = false;
			}
		}

		internal async Task ShareAsync()
		{
			// Raising this flag makes IsBusy true, which disables the share command until finally
			// resets it.
			this.ShareInProgress = true;

			try
			{
				if (!this.uiLocator.CheckIfConnectedToNetworkOrNotify())
				{
					return;
				}
	
				// Errors are cleared before sharing so the later check sees only errors from this
				// attempt.
				ClearShareErrors();
				var participants = this.GetParticipants();
				await ShareFolderAsync(participants);

				// The dialog stays open while any error is listed; the success alert needs a sync
				// point to point at.
				if (!this.shareErrors.Any())
				{
					if (this.SyncPoint != null)
					{
						DisplaySuccessNotification();
					}

					CloseRequested?.Invoke();
				}
			}
			finally
			{
				ShareInProgress = false;
			}
		}

		private async Task ShareFolderAsync(IEnumerable<Participant> participants)
		{
			try
			{
				switch (this.sharingType)
				{
					case FolderSharingType.SyncPoint:
						// The returned sync point replaces the current one, carrying the updated
						// sharing state.
						await Task.Run(() => SyncPoint = this.uiLocator.SyncService.ShareSyncPoint(SyncPoint.Id, participants));
						break;
					case FolderSharingType.SyncPointSubFolder:
					case FolderSharingType.ExternalFolder:
						{
							var folderPath = FolderPath.CalculateOriginalPath();
							await Task.Run(() =>
							{
								// Creates the sync point for the path; from here on this dialog
								// treats it as an existing sync point.
								SyncPoint = this.uiLocator.SyncService.ShareFolder(folderPath, participants);
								this.sharingType = FolderSharingType.SyncPoint;

								// Set the reshare visibility settings
								if (SyncPoint.IsCurrentUserOwner)
								{
									// If the SyncPoint has been just created -> use the company-wide settings as a reference;
									// Otherwise, use the UI setting as a refenrece;
									var settings = SyncPointResharingPermissionConverter.ComputeActualResharingSettings(
										this.defaultResharingPermission,
										this.defaultNotifyOnReshare);

									this.UpdateSyncPointResharingSettings(settings);
								}
							});
						}
						break;
				}

			}
			catch (CantShareException ex)
			{
				log.Warn(ex.Message, ex);
				this.AddShareError(ex.Message);
			}
			catch (CantCreateSyncpointException ex)
			{
				// This reason is logged but adds no share error, so ShareAsync still closes the
				// dialog.
				if (ex.Reason == CanMapAtPathStatus.NotConfirmedByService)
				{
					//it usually happens when share without confirmation from XMLservice
					log.Warn($"The sharing of a folder \"{this.FolderPath}\" was not confirmed by XML service.", ex);
				}
				else
				{
					log.Warn(ex.Message, ex);
					this.AddShareError(ex.Reason.GetUserFriendlyMessage(ex.SyncPath, ex.Exclusion, ex.ConflictingSyncPoints));
				}
			}
			catch (Exception ex)
			{
				log.Error("Error while sharing folder '" + this.DisplayedFolderName + "'", ex);
				this.AddShareError(string.Format(Messages.ShareFolderErrorMessageFormat, this.DisplayedFolderName));
			}
		}

		/// <summary>
		/// Returns false only for the resharing-settings exception, whose message becomes a share
		/// error; other exceptions propagate to the caller.
		/// </summary>
		private bool UpdateSyncPointResharingSettings(ActualResharingSettings resharingSettings)
		{
			try
			{
				this.ClearShareErrors();
				this.SyncPoint = this.uiLocator.SyncService.UpdateSyncPointResharingSettings(
					this.SyncPoint.Id,
					resharingSettings.ResharingPermission,
					resharingSettings.NotifyOnReshare ?? false);
				return true;
			}
			catch (CantChangeSyncPointResharingSettingsException ex)
			{
				log.Warn(ex.Message, ex);
				this.AddShareError(ex.UserFiendlyMessage);
			}

			return false;
		}

		/// <summary>
		/// Builds one participant per contact token, users first then groups, all with the same
		/// permission and message. Group tokens are expected to carry a GroupId, since Value is
		/// read directly.
		/// </summary>
		private List<Participant> GetParticipants()
		{
			var users = new List<ParticipantUser>();
			var groups = new List<Group>();

			foreach (var contact in this.EmailTokensViewModel.ContactTokens)
			{
				if (contact.IsGroup)
				{
					groups.Add(new Group(contact.GroupId.Value, name: contact.Name));
				}
				else
				{
					// Users are sent with an empty Guid and identified only by their contact id.
					users.Add(new ParticipantUser(Guid.Empty, contact.ContactId, null, null, AccountStatus.Enabled, null));
				}
			}

			var result = new List<Participant>();

			result.AddRange(
				users.Select(user => new Participant(default, user, null, null, this.SharingPermission, false,
													 this.Message, false, null, SyncPointParticipantResharingPolicy.None, null, true)));
			result.AddRange(
				groups.Select(group => new Participant(default, null, group, null, this.SharingPermission, false,
													   this.Message, false, null, SyncPointParticipantResharingPolicy.None, null, true)));

			return result;
		}

		/// <summary>
		/// Each of the three setters lists IsBusy as a dependent property and requeries the share
		/// command, so the command tracks any of them.
		/// </summary>
		public bool IsBusy => this.EmailControlIsBusy || this.ShareInProgress || this.ResharingSettingsUpdateInProgress;

		private bool emailControlIsBusy;

		public bool EmailControlIsBusy
		{
			get => this.emailControlIsBusy;
			internal set => this.SetValue(
				ref this.emailControlIsBusy,
				value,
				() => OnIsBusyChanged(),
				new[] { nameof(IsBusy) },
				nameof(this.EmailControlIsBusy));
		}

		private bool shareInProgress;

		public bool ShareInProgress
		{
			get => this.shareInProgress;
			internal set => this.SetValue(
				ref this.shareInProgress,
				value,
				() => this.OnIsBusyChanged(),
				new[] { nameof(this.IsBusy) },
				nameof(this.ShareInProgress));
		}

		private bool resharingSettingsUpdateInProgress;

		public bool ResharingSettingsUpdateInProgress
		{
			get => this.resharingSettingsUpdateInProgress;
			internal set => this.SetValue(
				ref this.resharingSettingsUpdateInProgress,
				value,
				() => this.OnIsBusyChanged(),
				new[] { nameof(this.IsBusy) },
				nameof(this.ResharingSettingsUpdateInProgress));
		}

		private void OnIsBusyChanged()
		{
			this.ShareFolderCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// The panel appears only for an external folder or when the current user owns the sync
		/// point or its parent; the ExternalFolder check comes first, so a missing sync point is
		/// not read in that case. Values passed in take precedence over the computed ones. For
		/// example, choosing AllowAll before sharing passes AllowAll here even though there is no
		/// sync point yet.
		/// </summary>
		private void UpdateResharingSettingsPanelViewModel(
			SyncPointClientResharingPermission? newSyncPointResharingPermission = null,
			bool? newNotifyOnReshare = null)
		{
			var thisOrParentSyncPoint = this.SyncPoint ?? this.parentSyncPoint;
			if (this.sharingType == FolderSharingType.ExternalFolder ||
				thisOrParentSyncPoint.IsCurrentUserOwner)
			{
				// Without a sync point there is nothing to compute from, so the stored defaults
				// are shown.
				var currentSettings = this.SyncPoint == null
					? new EffectiveResharingSetting( // New folder - show the company-wide default settings
						defaultResharingPermission,
						defaultNotifyOnReshare)
					: SyncPointResharingPermissionConverter.ComputeEffectiveResharingSettings(
						this.SyncPoint.ResharingPermission,
						this.SyncPoint.NotifyAboutResharing,
						this.Participants.Select(p => p.ExtractParticipant()),
						defaultResharingPermission);

				var resharingValue = newSyncPointResharingPermission ?? currentSettings.ResharingPermission;
				var notifyValue = newNotifyOnReshare ?? currentSettings.NotifyOnReshare ?? false;

				// A new panel is created each time, with fresh event subscriptions.
				this.ResharingSettingsPanelViewModel = new ResharingSettingsPanelViewModel(
					this.uiLocator,
					this.DisplayedFolderName,
					false,
					resharingValue,
					notifyValue);

				this.ResharingSettingsPanelViewModel.EditSettings += this.OnResharingSettingsEdit;
				this.ResharingSettingsPanelViewModel.SettingsChanged += async (p, n) => await this.OnResharingSettingsChanged(p, n);
			}
			else
			{
				this.ResharingSettingsPanelViewModel = null;
			}

			// The property is an auto-property, so the view is notified explicitly.
			this.RaisePropertyChanged(nameof(this.ResharingSettingsPanelViewModel));
		}

		private void OnResharingSettingsEdit(ResharingSettingsViewModel settings)
		{
			this.EditResharingSettingsRequired?.Invoke(settings);
		}

		/// <summary>
		/// With a sync point, the settings are saved to the service on a worker thread. If the new
		/// settings required changes to participants, they are shared again through
		/// ShareFolderAsync. Without a sync point, the choice becomes the default used when
		/// ShareFolderAsync creates one. The panel is then rebuilt with the chosen values.
		/// </summary>
		internal async Task OnResharingSettingsChanged(SyncPointClientResharingPermission newSyncPointResharingPermission, bool newNotifyOnReshare)
		{
			this.ResharingSettingsUpdateInProgress = true;

			try
			{
				var currentParticipants = this.Participants.Select(p => p.ExtractParticipant());
				var settings = SyncPointResharingPermissionConverter.ComputeActualResharingSettings(
					newSyncPointResharingPermission,
					newNotifyOnReshare,
					currentParticipants);

				if (this.SyncPoint != null)
				{
					if (await Task.Run(() => this.UpdateSyncPointResharingSettings(settings)))
					{
						// Incompatible participants were modified due to the resharing settings - update them w/ XML Service
						if (settings.UpdatedParticipants?.Any() == true)
						{
							await this.ShareFolderAsync(settings.UpdatedParticipants);
						}
					}
				}
				else
				{
					// This is a fresh new sync point
					this.defaultResharingPermission = newSyncPointResharingPermission;
					this.defaultNotifyOnReshare = newNotifyOnReshare;
				}

				this.UpdateResharingSettingsPanelViewModel(newSyncPointResharingPermission, newNotifyOnReshare);
			}
			finally
			{
				this.ResharingSettingsUpdateInProgress = false;
			}
		}

		#region INotifyDataErrorInfo
		/// <summary>
		/// Returns the share errors, one message per invalid contact token, or null for any other
		/// property name.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(ShareErrors):
					return this.ShareErrors;

				case nameof(EmailTokensViewModel):
					var emailTokensViewModel = this.EmailTokensViewModel;
					return emailTokensViewModel?
						.ContactTokens
						.Where(c => !c.IsValid)
						.Select(c => $"'{c.Name}' - {c.InvalidContactMessage}");
			}

			return null;
		}

		/// <summary>
		/// True when a share error is listed or any contact token is invalid.
		/// </summary>
		public bool HasErrors => (this.ShareErrors.Count > 0) || (this.EmailTokensViewModel?.HasInvalidContacts() ?? false);

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
		#endregion INotifyDataErrorInfo

		private void AddShareError(string error)
		{
			this.shareErrors.Add(error);
			// Raised on every add, even when the set already held the same text.
			this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(this.ShareErrors)));
		}

		private void ClearShareErrors()
		{
			this.shareErrors.Clear();
			this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(this.ShareErrors)));
		}
	}
}
