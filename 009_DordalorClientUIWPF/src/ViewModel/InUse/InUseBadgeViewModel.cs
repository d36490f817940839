/*
 * Drives the in-use badge for one sync path: it picks an icon, a color and a status message from
 * the sync service, and it lets the view open the in-use popup for that path. On initialization it
 * creates a background fiber, subscribes a set of application, file and transfer events to that
 * fiber, and queues a first refresh. Each refresh recomputes the three values on that fiber and
 * then raises their change notifications on the UI locator's fiber. The fiber must exist before
 * any subscription is made, because each subscription schedules its callback onto it.
 */
using System.Linq;
using System.Windows.Input;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel.InUse
{
	public sealed class InUseBadgeViewModel : ActiveBindableObject
	{
		/// <summary>
		/// Starts as Syncing, so IsAnimatedState is true until the first refresh replaces it.
		/// </summary>
		public InUseBadgeIcon Icon { get; private set; } = InUseBadgeIcon.Syncing;

		public InUseBadgeColor Color { get; private set; } = InUseBadgeColor.Normal;

		private readonly UILocator uiLocator;
		/// <summary>
		/// The constructor accepts this without a null check. OnInitialize calls it once, with this
		/// view model as the argument.
		/// </summary>
		private readonly System.Func<object, IFiber> backgroundCreator;

		private readonly SyncPath syncPath;
		/// <summary>
		/// Assigned in OnInitialize; RefreshData and every subscription callback run on it.
		/// </summary>
		private IFiber backgroundWorkFiber;
		private readonly RelayCommand commandShowPopup;

		public InUseBadgeViewModel(UILocator uiLocator, System.Func<object, IFiber> backgroundFiberCreator, SyncPath syncPath)
		{
			this.uiLocator = uiLocator ?? throw new System.ArgumentNullException(nameof(uiLocator));
			this.backgroundCreator = backgroundFiberCreator;
			this.syncPath = syncPath ?? throw new System.ArgumentNullException(nameof(syncPath));
			this.commandShowPopup = new RelayCommand(OnCommandExecuteShowForm);
		}

		protected override void OnInitialize()
		{
			// Must run before the subscriptions below, because they pass this fiber as their
			// scheduler. The fiber is registered with RegisterInitializeToken, as the
			// subscriptions are.
			this.backgroundWorkFiber = this.backgroundCreator(this);
			RegisterInitializeToken(this.backgroundWorkFiber);
			// Overload resolution picks the TrackedFile or FileInUse overload when an event's
			// channel carries exactly that type, so those events refresh only for this path. Any
			// other payload type goes to the generic overload and refreshes on every message.
			SubscribeForDataRefresh(uiLocator.Events.ApplicationStateChanged);
			SubscribeForDataRefresh(uiLocator.Events.RemoteMachineOpenedFile);
			SubscribeForDataRefresh(uiLocator.Events.RemoteMachineEditedFile);
			SubscribeForDataRefresh(uiLocator.Events.RemoteMachineSavedFile);
			SubscribeForDataRefresh(uiLocator.Events.RemoteMachineClosedFile);
			SubscribeForDataRefresh(uiLocator.Events.RemoteMachineSubscribedFile);
			SubscribeForDataRefresh(uiLocator.Events.LocalMachineOpenedFile);
			SubscribeForDataRefresh(uiLocator.Events.LocalMachineEditedFile);
			SubscribeForDataRefresh(uiLocator.Events.LocalMachineSavedFile);
			SubscribeForDataRefresh(uiLocator.Events.LocalMachineClosedFile);
			SubscribeForDataRefresh(uiLocator.Events.FileDownloadError);
			SubscribeForDataRefresh(uiLocator.Events.DownloadingFile);
			SubscribeForDataRefresh(uiLocator.Events.DownloadingComplete);
			SubscribeForDataRefresh(uiLocator.Events.DownloadsAvailable);
			SubscribeForDataRefresh(uiLocator.Events.FileUploadFailed);
			SubscribeForDataRefresh(uiLocator.Events.UploadingFile);
			SubscribeForDataRefresh(uiLocator.Events.FileSubmitted);
			SubscribeForDataRefresh(uiLocator.Events.FileUploaded);
			SubscribeForDataRefresh(uiLocator.Events.FileLocked);
			SubscribeForDataRefresh(uiLocator.Events.FileLockUpdated);
			SubscribeForDataRefresh(uiLocator.Events.FileUnlocked);

			// Queues one refresh so the badge shows the real state without waiting for an event.
			// It runs on the background fiber after anything already queued there.
			this.backgroundWorkFiber.Enqueue(
				() =>
				{
					RefreshData();
				}
			);
}

		/// <summary>
		/// Handles payloads that carry no path: the message itself is ignored and any delivery
		/// triggers a full refresh. The interval comes from GetSafeUIRefreshInterval, and the cast
		/// to int drops fractional milliseconds, e.g. 250.9 ms becomes 250.
		/// </summary>
		private void SubscribeForDataRefresh<T>(Retlang.Channels.ISubscriber<T> subscriber)
		{
			System.Action<T> lastStateChangedEvent = _ => { RefreshData(); };
			RegisterInitializeToken(
				subscriber.SubscribeToLast(
					scheduler: this.backgroundWorkFiber,
					onMessage: lastStateChangedEvent,
					timeoutMs: (int)this.uiLocator.GetSafeUIRefreshInterval().TotalMilliseconds));
		}

		/// <summary>
		/// Same subscription as the generic overload, except that a message triggers a refresh only
		/// when its SyncPath compares equal to this badge's path. Events for other files are
		/// dropped on the background fiber.
		/// </summary>
		private void SubscribeForDataRefresh(Retlang.Channels.ISubscriber<TrackedFile> subscriber)
		{
			System.Action<TrackedFile> lastStateChangedEvent = (trackedFile) =>
			{
				if (trackedFile.SyncPath == this.syncPath)
				{
					RefreshData();
				}
			};
			RegisterInitializeToken(
				subscriber.SubscribeToLast(
					scheduler: this.backgroundWorkFiber,
					onMessage: lastStateChangedEvent,
					timeoutMs: (int)this.uiLocator.GetSafeUIRefreshInterval().TotalMilliseconds));
		}

		/// <summary>
		/// Counterpart of the TrackedFile overload for FileInUse payloads, with the same path
		/// filter and interval.
		/// </summary>
		private void SubscribeForDataRefresh(Retlang.Channels.ISubscriber<FileInUse> subscriber)
		{
			System.Action<FileInUse> lastStateChangedEvent = (fileInUse) =>
			{
				if (fileInUse.SyncPath == syncPath)
				{
					RefreshData();
				}
			};
			RegisterInitializeToken(subscriber.SubscribeToLast(
					scheduler: this.backgroundWorkFiber,
					onMessage: lastStateChangedEvent,
					timeoutMs: (int)this.uiLocator.GetSafeUIRefreshInterval().TotalMilliseconds));
		}

		/// <summary>
		/// Runs on the background fiber. A lock found in the cache takes priority over every state
		/// except Offline and NotInDordalor. An admin lock shows Alert, and any other lock shows
		/// Issue.
		/// </summary>
		private void RefreshData()
		{
			// The cached lock is looked up only when a local in-use record exists for this path.
			// With no record, origin stays null and no lock branch can be taken.
			var localInUse = this.uiLocator.SyncService.FindLocalFileInUse(this.syncPath.CalculateOriginalPath());
			FileLock cachedFileLock = null;
			if (localInUse != null)
			{
				this.uiLocator.SyncService.TryGetCachedFileLock(localInUse.SyncPath.CalculateOriginalPath(), out cachedFileLock);
			}
			// A null origin means no lock is shown. Otherwise the origin picks the color: Alert
			// for Admin, Issue for any other origin.
			FileLockOrigin? origin = cachedFileLock == null ? (FileLockOrigin?)null : this.uiLocator.SyncService.GetFileLockOrigin(cachedFileLock);
			// These are reset before the switch, so a state that matches no case leaves an empty
			// status, the Normal icon and the Normal color.
			this.Status = string.Empty;
			this.Color = InUseBadgeColor.Normal;
			this.Icon = InUseBadgeIcon.Normal;
			// True when any in-use record for this path belongs to another machine. It changes the
			// Synced, Syncing and EditedLocally colors from Normal to Caution.
			var hasUploaders = this.uiLocator.SyncService.GetFileInUseInformation(this.syncPath.CalculateOriginalPath()).Any(f => !f.CurrentMachine);
			var inUseState = this.uiLocator.SyncService.GetInUseState(this.syncPath.ToString());
			switch (inUseState)
			{
				case InUseState.Offline:
					this.Status = Messages.InUsePopup_Status_Offline;
					this.Icon = InUseBadgeIcon.Issue;
					this.Color = InUseBadgeColor.Inactive;
				break;
				case InUseState.NotInDordalor:
					this.Status = Messages.InUsePopup_Status_NotInDordalor;
					this.Icon = InUseBadgeIcon.Issue;
					this.Color = InUseBadgeColor.Inactive;
				break;
				// Example: Synced with no lock and one record from another machine gives the
				// Synced status, the Normal icon and the Caution color. The same state with an
				// Admin lock gives FileLocked, the Lock icon and the Alert color.
				case InUseState.Synced:
					this.Color = InUseBadgeColor.Normal;
					if (origin != null)
					{
						this.Status = Messages.InUsePopup_Status_FileLocked;
						this.Icon = InUseBadgeIcon.Lock;
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						this.Status = Messages.InUsePopup_Status_Synced;
						this.Icon = InUseBadgeIcon.Normal;
						this.Color = hasUploaders ? InUseBadgeColor.Caution : InUseBadgeColor.Normal;
					}
				break;
				// Syncing keeps its status and the animated Syncing icon even under a lock; only
				// the color follows the lock origin.
				case InUseState.Syncing:
					this.Status = Messages.InUsePopup_Status_Syncing;
					this.Icon = InUseBadgeIcon.Syncing;
					if (origin != null)
					{
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						this.Color = hasUploaders ? InUseBadgeColor.Caution : InUseBadgeColor.Normal;
					}
				break;
				case InUseState.EditedLocally:
					if (origin != null)
					{
						this.Status = Messages.InUsePopup_Status_FileLocked;
						this.Icon = InUseBadgeIcon.Lock;
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						this.Status = Messages.InUsePopup_Status_EditedLocally;
						this.Icon = InUseBadgeIcon.Editing;
						this.Color = hasUploaders
							? InUseBadgeColor.Caution
							: InUseBadgeColor.Normal;
					}
				break;
				// Without a lock, a remote edit is Caution whether or not other machines hold
				// records.
				case InUseState.EditedRemotely:
					if (origin != null)
					{
						this.Status = Messages.InUsePopup_Status_FileLocked;
						this.Icon = InUseBadgeIcon.Lock;
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						this.Status = Messages.InUsePopup_Status_EditedRemotely;
						this.Icon = InUseBadgeIcon.Editing;
						this.Color = InUseBadgeColor.Caution;
					}
				break;
				case InUseState.Warning:
					if (origin != null)
					{
						this.Status = Messages.InUsePopup_Status_FileLocked;
						this.Icon = InUseBadgeIcon.Lock;
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						this.Status = Messages.InUsePopup_Status_Warning;
						this.Icon = InUseBadgeIcon.Issue;
						this.Color = InUseBadgeColor.Caution;
					}
				break;
				case InUseState.Issue:
					if (origin != null)
					{
						this.Status = Messages.InUsePopup_Status_FileLocked;
						this.Icon = InUseBadgeIcon.Lock;
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						// Shows the conflict message only when the local record exists and is
						// marked Edited. A missing record or any other status shows the update
						// message.
						this.Status = localInUse != null && localInUse.Status == FileInUseStatus.Edited ? Messages.InUsePopup_Status_Issue_Conflict : Messages.InUsePopup_Status_Issue_Update;
						this.Icon = InUseBadgeIcon.Issue;
						this.Color = InUseBadgeColor.Alert;
					}
				break;
				case InUseState.Branching:
					if (origin != null)
					{
						this.Status = Messages.InUsePopup_Status_FileLocked;
						this.Icon = InUseBadgeIcon.Lock;
						this.Color = origin == FileLockOrigin.Admin ? InUseBadgeColor.Alert : InUseBadgeColor.Issue;
					}
					else
					{
						this.Status = Messages.InUsePopup_Status_Branching;
						this.Icon = InUseBadgeIcon.Issue;
						this.Color = InUseBadgeColor.Alert;
					}
				break;
			}

			// The properties were already changed on the background fiber; the notifications are
			// posted to the UI locator's fiber so that bindings read them there. IsAnimatedState
			// is raised too because it is derived from Icon.
			this.uiLocator.Fiber.Enqueue(() =>
			{
				this.RaisePropertyChanged(() => this.Icon);
				this.RaisePropertyChanged(() => this.Status);
				this.RaisePropertyChanged(() => this.Color);
				this.RaisePropertyChanged(() => IsAnimatedState);
			});
		}

		/// <summary>
		/// The command parameter is ignored; the popup always opens for this badge's own path.
		/// </summary>
		private void OnCommandExecuteShowForm(object parameter)
		{
			this.uiLocator.InUsePopupPresenter.ShowPopup(this.syncPath);
		}

		public ICommand CommandShowPopup => this.commandShowPopup;

		/// <summary>
		/// Null until the first refresh sets it; after that it holds either the empty string or a
		/// message.
		/// </summary>
		public string Status { get; private set; }

		/// <summary>
		/// True only for the Syncing icon, so it stays true only while the state is Syncing.
		/// </summary>
		public bool IsAnimatedState => Icon == InUseBadgeIcon.Syncing;
	}
}
