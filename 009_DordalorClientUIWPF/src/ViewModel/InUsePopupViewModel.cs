using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Formatters;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.ViewModel.InUse;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.WOPI;
using Dordalor.Client.Windows;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	/// <summary>
	/// Model for popup which shows users that use the file.
	/// </summary>
	internal sealed class InUsePopupViewModel : ActiveBindableObject
	{
		#region Constants

		private const int TOP_USERS_DISPLAY_COUNT = 3;
		private const int USER_AVATAR_SIZE = 50;

		#endregion Constants

		#region Fields

		private readonly ServiceLocator serviceLocator;
		private readonly SyncPath syncPath;
		private readonly UILocator uiLocator;
		private IFiber backgroundWorkFiber;
		private InUseState state;
		private CultureInfo culture;
		private DisposableCollection subscribers;
		private string status;
		private string details;
		private bool isOpenInOfficeEnabledByPolicy;
		private InUsePopupContentViewModelBase content;

		#endregion Fields

		#region Properties

		public ObservableCollection<FileInUseViewModel> Items { get; } = new ObservableCollection<FileInUseViewModel>();

		public ICommand CommandBrowse { get; }

		public ICommand CommandOpenInOfficeOnline { get; }

		public ICommand CommandDisableNotifications { get; }

		public ICommand CommandHideOpenInOfficeOnlineLink { get; }

		public ICommand CommandHideBadge { get; }

		public ICommand CommandShowHelp { get; }

		public ICommand CommandShowSettings { get; }

		public bool IsNotificationsDisabled => uiLocator.UISettings.DisableInUseNotifications;

		public string Status => GetValue(ref status);

		public string Details => GetValue(ref details);

		public bool IsOnline => state != InUseState.Offline;

		public bool IsUsersVisible => Items.Count > 0;

		public string MoreUsersText { get; private set;	}

		public bool IsMoreUsersTextVisible => MoreUsersText != null;

		public bool IsOpenInOfficeEnabledByPolicy
		{
			get => isOpenInOfficeEnabledByPolicy;
			private set => SetValue(ref isOpenInOfficeEnabledByPolicy, value, () => RaisePropertyChanged(nameof(IsOpenInOfficeOnlineSectionVisible)));
		}

		public bool IsOpenInOfficeEnabledByUserSettings => !uiLocator.UISettings.HideOpenInOfficeOnlineLinkInAppTab;

		public bool IsOpenInOfficeOnlineSectionVisible => IsOpenInOfficeEnabledByPolicy && IsOpenInOfficeEnabledByUserSettings;

		/// <summary>
		/// The lock section, templated by InUseContentTemplateSelector; shown while the popup is, so
		/// the one it replaces is stopped.
		/// </summary>
		public InUsePopupContentViewModelBase Content
		{
			get => content;
			private set
			{
				content?.Uninitialize();
				content = value;
				content?.Initialize();
				RaisePropertyChanged();
			}
		}

		#endregion Properties

		/// <summary>
		/// Initializes a new instance of the <see cref="InUsePopupViewModel"/> class.
		/// </summary>
		/// <param name="serviceLocator">ServiceLocator.</param>
		/// <param name="uiLocator">UILocator.</param>
		/// <param name="syncPath">SyncPath.</param>
		public InUsePopupViewModel(ServiceLocator serviceLocator, UILocator uiLocator, SyncPath syncPath)
		{
			this.serviceLocator = serviceLocator ?? throw new ArgumentNullException(nameof(serviceLocator));
			this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
			this.syncPath = syncPath ?? throw new ArgumentNullException(nameof(syncPath));
			CommandBrowse = new RelayCommand(OnCommandExecuteBrowse);
			CommandOpenInOfficeOnline = new RelayCommand(OnCommandOpenInOfficeOnline);
			CommandDisableNotifications = new RelayCommand(OnCommandExecuteDisableNotifications);
			CommandHideOpenInOfficeOnlineLink = new RelayCommand(OnCommandHideOpenInOfficeOnlineLink);
			CommandHideBadge = new RelayCommand(OnCommandExecuteHideBadge);
			CommandShowHelp = new RelayCommand(OnCommandExecuteShowHelp);
			CommandShowSettings = new RelayCommand(OnCommandShowSettings);
		}

		#region ActiveBindableObject

		/// <summary>
		/// Call when object is initialized and event handling starts.
		/// </summary>
		protected override void OnInitialize()
		{
			backgroundWorkFiber = serviceLocator.Threading.CreateNewFiber(this);
			RegisterInitializeToken(backgroundWorkFiber);

			this.SubscribeForDataRefresh(uiLocator.Events.ApplicationStateChanged, false);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.RemoteMachineOpenedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.RemoteMachineEditedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.RemoteMachineSavedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.RemoteMachineClosedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.RemoteMachineSubscribedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.LocalMachineOpenedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.LocalMachineEditedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.LocalMachineSavedFile, true);
			SubscribeForDataRefresh(serviceLocator.InUseNotifications.LocalMachineClosedFile, true);
			SubscribeForDataRefresh(serviceLocator.Download.FileDownloadError, true);
			SubscribeForDataRefresh(serviceLocator.Download.DownloadingFile, false);
			SubscribeForDataRefresh(serviceLocator.Download.DownloadingComplete, true);
			this.SubscribeForDataRefresh(serviceLocator.Download.DownloadsAvailable, true);
			this.SubscribeForDataRefresh(serviceLocator.Upload.FileUploadFailed, false);
			SubscribeForDataRefresh(serviceLocator.Upload.UploadingFile, false);
			this.SubscribeForDataRefresh(serviceLocator.Sync.FileSubmitted, false);
			SubscribeForDataRefresh(serviceLocator.IO.FileUploaded, true);

			culture = CultureInfo.CurrentCulture;
			uiLocator.SystemSettingsManager.SettingsChanged += OnSystemSettingsChanged;
			uiLocator.SystemLocaleSettingsManager.SettingsChanged += OnSystemLocaleSettingsChanged;

			subscribers = new DisposableCollection();
			UpdateIsOpenInOfficeEnabledByPolicy();
			// Policy is read once now and again on every policy update, so the initial state does
			// not wait for an event.
			subscribers.Add(serviceLocator.Events.CompanyPolicyUpdated.Subscribe(backgroundWorkFiber, _ => UpdateIsOpenInOfficeEnabledByPolicy()));
			Sync.SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
			// A path outside any sync point gets only company-wide policy updates.
			if (syncPoint != null)
			{
				// update IsOpenInOfficeEnabledByPolicy if sync point or its storage endpoint change (policy may be defined for them)
				subscribers.Add(serviceLocator.Sync.SyncPointModified.Subscribe(backgroundWorkFiber, (SyncPointModified sp) =>
				{
					if (sp.Modified.Id == syncPoint.Id)
					{
						UpdateIsOpenInOfficeEnabledByPolicy();
					}
				}));
				subscribers.Add(serviceLocator.Sync.StorageEndpointsRecieved.Subscribe(backgroundWorkFiber, endpoints =>
				{
					if (endpoints.Any(ep => ep.Id == syncPoint.StorageEndpointId))
					{
						UpdateIsOpenInOfficeEnabledByPolicy();
					}
				}));
			}

			// The first refresh also loads the user list so the popup is filled without waiting
			// for an event.
			backgroundWorkFiber.Enqueue(() => RefreshData(true));
		}

		/// <summary>
		/// Call when object should cease handling events.
		/// </summary>
		protected override void OnUninitialize()
		{
			// Items belong to the UI fiber, so they are torn down there; the event handlers below
			// are detached at once.
			uiLocator.Fiber.Enqueue(() =>
			{
				foreach (FileInUseViewModel item in Items.ToArray())
				{
					item.Uninitialize();
				}
				Items.Clear();
				Content = null;
			});
			uiLocator.SystemSettingsManager.SettingsChanged -= OnSystemSettingsChanged;
			uiLocator.SystemLocaleSettingsManager.SettingsChanged -= OnSystemLocaleSettingsChanged;
			subscribers?.Dispose();
		}

		#endregion ActiveBindableObject

		#region Subscriptions

		/// <summary>
		/// Subscribes to the channel updates.
		/// </summary>
		/// <typeparam name="T">T channel.</typeparam>
		/// <param name="subscriber">Subscriber.</param>
		/// <param name="refreshInUseFiles">True to Refresh in-use files.</param>
		private void SubscribeForDataRefresh<T>(ISubscriber<T> subscriber, bool refreshInUseFiles)
		{
			Action<T> handler = _ => RefreshData(refreshInUseFiles);
			RegisterInitializeToken(subscriber, handler);
		}

		/// <summary>
		/// Register tokens that are not disposable.
		/// </summary>
		/// <param name="subscriber">Subscriber.</param>
		/// <param name="handler">Handler.</param>
		private void RegisterInitializeToken<T>(ISubscriber<T> subscriber, Action<T> handler)
		{
			// SubscribeToLast collapses bursts to the latest message per interval, so rapid events
			// cause at most one refresh per safe UI interval.
			RegisterInitializeToken(subscriber.SubscribeToLast(backgroundWorkFiber, handler, (int)UIConstants.SAFE_UI_REFRESH_INTERVAL.TotalMilliseconds));
		}

		/// <summary>
		/// Subscribes to tracked file update.
		/// </summary>
		/// <param name="subscriber">TrackedFile subscriber.</param>
		/// <param name="refreshInUseFiles">True to Refresh in-use files.</param>
		private void SubscribeForDataRefresh(ISubscriber<TrackedFile> subscriber, bool refreshInUseFiles)
		{
			Action<TrackedFile> handler = trackedFile =>
			{
				if (trackedFile.SyncPath == syncPath)
				{
					RefreshData(refreshInUseFiles);
				}
			};
			RegisterInitializeToken(subscriber, handler);
		}

		/// <summary>
		/// Subscribes to download error update.
		/// </summary>
		/// <param name="subscriber">Download error subscriber.</param>
		/// <param name="refreshInUseFiles">True to Refresh in-use files.</param>
		private void SubscribeForDataRefresh(ISubscriber<FileDownloadErrorMessage> subscriber, bool refreshInUseFiles)
		{
			Action<FileDownloadErrorMessage> handler = msg =>
			{
				if (msg.TrackedFile?.SyncPath == syncPath)
				{
					RefreshData(refreshInUseFiles);
				}
			};
			RegisterInitializeToken(subscriber, handler);
		}

		/// <summary>
		/// Subscribes to file in-use update.
		/// </summary>
		/// <param name="subscriber">In-use subscriber.</param>
		/// <param name="refreshInUseFiles">True to Refresh in-use files.</param>
		private void SubscribeForDataRefresh(ISubscriber<FileInUse> subscriber, bool refreshInUseFiles)
		{
			Action<FileInUse> handler = fileInUse =>
			{
				if (fileInUse.SyncPath == syncPath)
				{
					RefreshData(refreshInUseFiles);
				}
			};
			RegisterInitializeToken(subscriber, handler);
		}

		/// <summary>
		/// Receives notification about system settings change.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnSystemSettingsChanged(object sender, SystemSettingsChangedEventArgs e)
		{
			if (e.Area == "time")
			{
				// A time setting change alters the local display of timestamps, so the full data
				// is rebuilt.
				backgroundWorkFiber.Enqueue(() => RefreshData(true));
			}
		}

		/// <summary>
		/// Receives notification about system locale settings change.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnSystemLocaleSettingsChanged(object sender, SystemLocaleSettingsChangedEventArgs e)
		{
			// The culture is replaced before the refresh is queued so the refresh formats with the
			// new one.
			culture = e.Culture;
			backgroundWorkFiber.Enqueue(() => RefreshData(true));
		}

		#endregion Subscriptions

		#region Data

		/// <summary>
		/// Refreshes model data to be displayed in UI.
		/// </summary>
		/// <param name="refreshInUseFiles">True to Refresh in-use files.</param>
		private void RefreshData(bool refreshInUseFiles)
		{
			FileInUse[] filesInUse = serviceLocator.InUseNotifications.InUseTracker.GetFileInUseInformation(syncPath).ToArray();
			// At most one local entry is expected; if several are current-machine, only the first
			// drives the status text and the editing flag.
			FileInUse fileInUseLocal = filesInUse.FirstOrDefault(fileInUse => fileInUse.CurrentMachine);
			FileInUse[] filesInUseRemote = filesInUse.Where(fileInUse => fileInUse.CurrentMachine == false).ToArray();

			state = uiLocator.SyncService.GetInUseState(syncPath.ToString());
			// Status is computed here on the background fiber but only published through property
			// change on the UI fiber below.
			status = GetInUseStateText(state, fileInUseLocal);
			var newContent = CreateContent(fileInUseLocal, filesInUseRemote.Length > 0);
			uiLocator.Fiber.Enqueue(() => Content = newContent);

			DateTime timestamp = default(DateTime);

			if (serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out TrackedFile trackedFile))
			{
				timestamp = trackedFile.CloudLastWriteTimeUtc ?? trackedFile.LastWriteTimeUtc ?? default(DateTime);
			}
			else
			{
				// Without a cached tracked file there is no timestamp or version data, so only
				// online state and status are pushed and the details and user list keep their
				// previous values.
				uiLocator.Fiber.Enqueue(() =>
				{
					RaisePropertyChanged(nameof(IsOnline));
					RaisePropertyChanged(nameof(Status));
				});
				return;
			}

			// Cloud write time wins over the local one; the file system is only asked when the
			// cache holds neither.
			if (timestamp == default(DateTime))
			{
				timestamp = serviceLocator.IO.FileSystemAdapter.GetFile(syncPath).LastWriteTimeUtc;
			}

			DateTime timestampLocal = timestamp.ToLocalTime();
			DateTime nowLocal = serviceLocator.GetUtcNow().ToLocalTime();
			string day = Formatters.DateTimeFormatter.GetRelativeDay(nowLocal, timestampLocal, culture);
			string time = timestampLocal.ToString("t", culture);
			// Example: a file changed yesterday at 14:05 in en-US gives the relative day from the
			// formatter and "2:05 PM" as the time.
			details = String.Format(culture, Messages.InUsePopup_Status_Details, day, time);

			uiLocator.Fiber.Enqueue(() =>
			{
				RaisePropertyChanged(nameof(IsOnline));
				RaisePropertyChanged(nameof(Status));
				RaisePropertyChanged(nameof(Details));
			});

			// Events subscribed with false only touch status and details; the user list and
			// avatars are rebuilt only when true.
			if (refreshInUseFiles == false)
			{
				return;
			}

			// Distinct keeps one lookup per user even if the same user has the file open on
			// several machines.
			Guid[] usersGuids = filesInUseRemote.Select(fileInUse => fileInUse.UserGuid).Distinct().ToArray();
			User[] users = serviceLocator.Sync.UsersService.GetUsersById(usersGuids, trackedFile.SyncPointId.RegionalOrchestrationLayerId).ToArray();

			// Left join: a remote entry whose user is not returned still shows, with a placeholder
			// user built from its guid. Newest activity comes first, ties broken by name.
			var filesInUseAndUsers = (from f in filesInUseRemote
									 join u in users on f.UserGuid equals u.Id into flj
									 from x in flj.DefaultIfEmpty(CreateUnknownUser(f.UserGuid))
									 orderby f.Timestamp descending, x.FirstName, x.LastName
									 select new { FileInUse = f, User = x }).ToArray();

			// Emails are lowered here and trimmed and lowered again at lookup time, so the avatar
			// keys must stay lower-case to match.
			string[] usersEmails = filesInUseAndUsers.Where(item => string.IsNullOrEmpty(item.User.EmailAddress) == false).Select(item => item.User.EmailAddress.ToLowerInvariant()).Distinct().ToArray();

			IDictionary<string, byte[]> avatars = serviceLocator.Sync.UsersService.GetAvatars(usersEmails, USER_AVATAR_SIZE);

			uiLocator.Fiber.Enqueue(() =>
			{
				bool localMACHINEEditing = fileInUseLocal != null && fileInUseLocal.Status == FileInUseStatus.Edited;

				// The choice made on an existing unresolved-edits item is carried to new items so
				// it is not reset by a refresh.
				bool saveLocalEdits = true;
				FileInUseViewModel unresovedEdits = Items.FirstOrDefault(i => i.HasRemoteEditsAndNotSyncing);
				if (unresovedEdits != null)
				{
					saveLocalEdits = unresovedEdits.SaveLocalEdits;
				}

				bool isNewerVersionAvailable = this.IsNewerVersionAvailable(trackedFile);

				// Remove controls for non-inuse itemgs when Down loading Item
				List<FileInUseViewModel> itemsToRemove = new List<FileInUseViewModel>(Items);
				foreach (var pair in filesInUseAndUsers)
				{
					var fileInUse = pair.FileInUse;
					var user = pair.User;

					// An entry counts as having remote edits only when it refers to the current
					// cloud version and that version is not yet taken locally (only visible in the drive, awaiting
					// download, or branched).
					bool hasRemoteEdits = trackedFile.CloudVersionId.HasValue && pair.FileInUse.FileVersionId == trackedFile.CloudVersionId &&
						(trackedFile.SyncState == SyncState.VisibleInSyncDrive || trackedFile.ShouldDownload || (trackedFile.CantChangeReason == CantChangeReason.Branched));

					// Matching includes the remote-edit flag, so a change in that flag replaces
					// the item rather than updating it.
					var item = Items.FirstOrDefault(i => i.IsEqual(fileInUse, hasRemoteEdits));
					if (item == null)
					{
						var newItem = new FileInUseViewModel(serviceLocator, uiLocator, fileInUse, user, localMACHINEEditing, hasRemoteEdits, isNewerVersionAvailable, culture, timestamp) { SaveLocalEdits = saveLocalEdits };
						newItem.Initialize();

						// Move items to Top
						if (newItem.HasRemoteEdits)
						{
							Items.Insert(0, newItem);
						}
						else
						{
							Items.Add(newItem);
						}
					}
					else
					{
						itemsToRemove.Remove(item);

						if (item.HasRemoteEdits)
						{
							Items.Move(Items.IndexOf(item), 0);
						}

						item.UpdateUser(user);
						item.RefreshState(localMACHINEEditing, isNewerVersionAvailable);
					}
				}

				// An extra entry without user data stands for the newer cloud version when no
				// remote user accounts for it, i.e. no item with unsynced remote edits and every
				// known version is older than the cloud one.
				if (fileInUseLocal != null)
				{
					bool updatePending = this.IsNewerVersionAvailable(trackedFile);
					if (updatePending)
					{
						// Max over nullable versions yields null when no item has user data, which
						// the check below treats as older.
						var maxFileVersionIdInUse = Items.Where(i => i.IsUserDataAvailable).Max(i => i.FileInUse.FileVersionId);
						if (!Items.Any(i => i.IsUserDataAvailable && i.HasRemoteEditsAndNotSyncing) && (!maxFileVersionIdInUse.HasValue || maxFileVersionIdInUse.Value < trackedFile.CloudVersionId.Value))
						{
							var localBranch = Items.FirstOrDefault(i => !i.IsUserDataAvailable);
							if (localBranch == null)
							{
								// Guid.Empty for both ids and the false flag mark this as a
								// synthetic entry, not a real machine.
								FileInUse localBranchFileInUse = new FileInUse(fileInUseLocal.SyncPath, fileInUseLocal.AppType, FileInUseStatus.Edited, false, Guid.Empty, Guid.Empty,
									trackedFile.CloudLastWriteTimeUtc ?? trackedFile.LastWriteTimeUtc ?? serviceLocator.GetUtcNow(),
									trackedFile.CloudVersionId);
								var newItem = new FileInUseViewModel(serviceLocator, uiLocator, localBranchFileInUse, null, localMACHINEEditing, true, updatePending, culture, timestamp) { SaveLocalEdits = saveLocalEdits };
								newItem.Initialize();
								Items.Add(newItem);
							}
							else
							{
								itemsToRemove.Remove(localBranch);
								// The local-branch entry is kept last so real users stay ahead of
								// it.
								Items.Move(Items.IndexOf(localBranch), Items.Count - 1);
								localBranch.RefreshState(localMACHINEEditing, updatePending);
							}
						}
					}
				}

				//Remove all items which are not in anymore in memory cache
				foreach (var item in itemsToRemove)
				{
					item.Uninitialize();
					Items.Remove(item);
				}

				// Display top N in the list
				var topItems = Items.OrderByDescending(x => x.HasRemoteEdits).ThenByDescending(x => x.FileInUse.Timestamp).ThenBy(x => x.Status).Take(TOP_USERS_DISPLAY_COUNT).ToList();
				// Move to ensure correct order
				int index;
				// Moving each top item to its rank leaves the rest after position topItems.Count,
				// which the loop below trims; index ends equal to topItems.Count.
				for (index = 0; index < topItems.Count; index++)
				{
					var topItem = topItems[index];
					int topIndex = Items.IndexOf(topItem);
					Items.Move(topIndex, index);
				}
				// Remove items below top N
				while (Items.Count > topItems.Count)
				{
					// Items beyond the top list are uninitialized before removal so their own
					// subscriptions are released.
					Items[index].Uninitialize();
					Items.RemoveAt(index);
				}

				// Example: 5 remote entries and 3 shown users give a "more users" count of 2; the
				// synthetic entry has no user data and is not counted.
				int usersDataAvailableCount = Items.Count(x => x.IsUserDataAvailable);
				if (filesInUseRemote.Length > usersDataAvailableCount)
				{
					int moreItemsCount = filesInUseRemote.Length - usersDataAvailableCount;
					MoreUsersText = String.Format(culture, Messages.InUsePopup_MoreUsers, moreItemsCount);
				}
				else
				{
					MoreUsersText = null;
				}

				RaisePropertyChanged(nameof(IsUsersVisible));
				RaisePropertyChanged(nameof(MoreUsersText));
				RaisePropertyChanged(nameof(IsMoreUsersTextVisible));

				// A snapshot is iterated because avatar updates run while the collection may be
				// re-bound.
				foreach (FileInUseViewModel item in Items.ToArray().Where(item => string.IsNullOrEmpty(item.UserEmailAddress) == false))
				{
					string emailAddress = item.UserEmailAddress.Trim().ToLowerInvariant();
					if (avatars.TryGetValue(emailAddress, out byte[] avatar))
					{
						item.UpdateAvatar(avatar);
					}
				}
			});
		}

		/// <summary>
		/// A file nobody has locked may be locked from the popup; the owner of the lock on a file
		/// open on this machine may unlock it. Another user's lock has no section.
		/// </summary>
		private InUsePopupContentViewModelBase CreateContent(FileInUse fileInUseLocal, bool isFileInUseRemotely)
		{
			if (!uiLocator.SyncService.TryGetCachedFileLock(syncPath.CalculateOriginalPath(), out Cache.FileLock fileLock) || fileLock == null)
			{
				return uiLocator.CreateNoLockContentViewModel(state, fileInUseLocal, isFileInUseRemotely);
			}
			FileLockOrigin origin = uiLocator.SyncService.GetFileLockOrigin(fileLock);
			bool owner = origin == FileLockOrigin.MeOnThisDevice || origin == FileLockOrigin.MeOnOtherDevice;
			return owner && fileInUseLocal != null ? uiLocator.CreateLockOwnerContentViewModel(state, fileInUseLocal, fileLock) : null;
		}

		/// <summary>
		/// Returns null for any state without a case here, which leaves the status text empty.
		/// </summary>
		private string GetInUseStateText(InUseState inUseState, FileInUse fileInUseLocal)
		{
			string result = null;

			switch (inUseState)
			{
				case InUseState.Offline:
					result = Messages.InUsePopup_Status_Offline;
					break;
				case InUseState.Synced:
					result = Messages.InUsePopup_Status_Synced;
					break;
				case InUseState.Syncing:
					result = Messages.InUsePopup_Status_Syncing;
					break;
				case InUseState.EditedLocally:
					result = Messages.InUsePopup_Status_Edited;
					break;
				case InUseState.EditedRemotely:
					result = Messages.InUsePopup_Status_Locked;
					break;
				case InUseState.Warning:
					result = Messages.InUsePopup_Status_Warning;
					break;
				case InUseState.Issue:
					// Update issue while this machine is editing becomes a conflict, since local
					// and cloud changes both exist.
					if (fileInUseLocal != null && fileInUseLocal.Status == FileInUseStatus.Edited)
					{
						result = Messages.InUsePopup_Status_Issue_Conflict;
					}
					else
					{
						result = Messages.InUsePopup_Status_Issue_Update;
					}
					break;
				case InUseState.Branching:
					result = Messages.InUsePopup_Status_Branching;
					break;
				case InUseState.NotInDordalor:
					result = Messages.InUsePopup_Status_NotInDordalor;
					break;
			}

			return result;
		}

		internal bool IsNewerVersionAvailable(TrackedFile trackedFile)
		{
			if (null == trackedFile)
			{
				throw new ArgumentNullException(nameof(trackedFile));
			}

			bool updatePending = false;
			// A missing local version is treated as lowest, so any cloud version counts as newer;
			// a missing cloud version never does.
			if (((trackedFile.VersionId ?? int.MinValue) < trackedFile.CloudVersionId) && trackedFile.CloudVersionId != null)
			{
				// For a local sync point a newer version is only pending while the update is
				// blocked because the file is in use; otherwise it is always pending.
				if (uiLocator.SyncService.GetSyncPoint(trackedFile.SyncPointId).State.IsLocal())
				{
					updatePending = (trackedFile.SyncState == SyncState.CanNotDownload) &&
									trackedFile.CantChangeReason == CantChangeReason.FileInUse;
				}
				else
				{
					updatePending = true;
				}
			}
			return updatePending;
		}

		/// <summary>
		/// Creates an unknown user from a guid.
		/// </summary>
		/// <param name="identifier">Guid.</param>
		private static User CreateUnknownUser(Guid identifier)
		{
			// Only FirstName is set; the hex hash of the guid keeps placeholders for different
			// users apparently distinct, though hashes can collide.
			return new User()
			{
				FirstName = String.Format(CultureInfo.InvariantCulture, "{0}-{1:X}", Messages.InUsePopup_FileInUse_User, identifier.GetHashCode())
			};
		}

		#endregion Data

		#region Commands

		/// <summary>
		/// Executes browse command.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandExecuteBrowse(object parameter)
		{
			uiLocator.BrowseToSyncPath(syncPath);
		}

		/// <summary>
		/// Executes opening the file in office online.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandOpenInOfficeOnline(object parameter)
		{
			uiLocator.SyncService.RequestOpenFileInOfficeOnline(syncPath.CalculateOriginalPath(), WopiOpenFileAction.OpenAppTab);
		}

		/// <summary>
		/// Executes disable notifications command and stores this setting in application settings.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandExecuteDisableNotifications(object parameter)
		{
			// Toggles rather than sets, so the same command also re-enables notifications.
			uiLocator.UISettings.DisableInUseNotifications = !uiLocator.UISettings.DisableInUseNotifications;
			RaisePropertyChanged(nameof(IsNotificationsDisabled));
		}

		/// <summary>
		/// Executes HideOpenInOfficeOnlineLink command, hides settings popup and stores this setting in application settings.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandHideOpenInOfficeOnlineLink(object parameter)
		{
			uiLocator.UISettings.HideOpenInOfficeOnlineLinkInAppTab = !uiLocator.UISettings.HideOpenInOfficeOnlineLinkInAppTab;
			uiLocator.InUsePopupPresenter.HideSettingsPopup();
			RaisePropertyChanged(nameof(IsOpenInOfficeEnabledByUserSettings));
			RaisePropertyChanged(nameof(IsOpenInOfficeOnlineSectionVisible));
		}

		/// <summary>
		/// Executes hide badge command, hides popup and badge and stores this setting in application settings.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandExecuteHideBadge(object parameter)
		{
			// Confirmation is asked only when the badge is currently shown; the popup is hidden
			// first so the message box is owned by the badge window.
			if (!uiLocator.UISettings.HideInUseBadge)
			{
				uiLocator.InUsePopupPresenter.HidePopup();
				var result = MessageBox.Show(uiLocator.InUseBadgePresenter.Window, Messages.InUsePopup_Message_Hide_Text, Messages.InUsePopup_Message_Hide_Caption, MessageBoxButton.OKCancel);
				if (result != MessageBoxResult.OK)
				{
					return;
				}
			}

			uiLocator.InUseBadgePresenter.HideBadge();
			uiLocator.UISettings.HideInUseBadge = true;
		}

		/// <summary>
		/// Executes show help command, hides popup and opens support web site with help.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandExecuteShowHelp(object parameter)
		{
			uiLocator.RunInBackground(() => uiLocator.Launcher.LaunchUrl(Urls.InUseHelp));
		}

		/// <summary>
		/// Executes show settings command.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		private void OnCommandShowSettings(object parameter)
		{
			uiLocator.InUsePopupPresenter.ShowSettingsPopup();
		}

		/// <summary>
		/// Updates whether Open in Office online is available according to company policy.
		/// </summary>
		private void UpdateIsOpenInOfficeEnabledByPolicy()
		{
			IsOpenInOfficeEnabledByPolicy = serviceLocator.WOPI.WopiStrategy.CanOpenFileInOfficeOnline(syncPath).IsOpenInOfficeOnlineMenuVisible();
		}

		#endregion Commands
	}

}
