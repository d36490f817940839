using System.Globalization;
using System.Windows.Input;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	/// <summary>
	/// One entry of the in-use popup's list: a user holding the file, or (without user data) the
	/// newer cloud version no listed user accounts for. Its caller,
	/// InUsePopupViewModel, matches, refreshes and orders the entries.
	/// </summary>
	internal sealed class FileInUseViewModel : ActiveBindableObject
	{
		private readonly UILocator uiLocator;
		private readonly CultureInfo culture;
		private User user;

		public FileInUseViewModel(ServiceLocator serviceLocator, UILocator uiLocator, FileInUse fileInUse, User user, bool localMachineEditing, bool hasRemoteEdits, bool isNewerVersionAvailable, CultureInfo culture, System.DateTime timestamp)
		{
			this.uiLocator = uiLocator;
			this.culture = culture;
			this.user = user;
			FileInUse = fileInUse;
			HasRemoteEdits = hasRemoteEdits;
			IsLocalMachineEditing = localMachineEditing;
			IsNewerVersionAvailable = isNewerVersionAvailable;
			CommandSwitchToLatestVersion = new RelayCommand(_ => uiLocator.SyncService.SwitchToLatestVersion(FileInUse.SyncPath.CalculateOriginalPath(), SaveLocalEdits),
				_ => IsNewerVersionAvailable && HasRemoteEditsAndNotSyncing);
		}

		public FileInUse FileInUse { get; }

		public FileInUseStatus Status => FileInUse.Status;

		public bool HasRemoteEdits { get; }

		/// <summary>
		/// Remote edits whose author is no longer editing: the saved version can be taken.
		/// </summary>
		public bool HasRemoteEditsAndNotSyncing => HasRemoteEdits && FileInUse.Status != FileInUseStatus.Edited;

		public bool IsLocalMachineEditing { get; private set; }

		public bool IsNewerVersionAvailable { get; private set; }

		/// <summary>
		/// Whether this machine's edits are kept when switching to the latest version.
		/// </summary>
		public bool SaveLocalEdits { get; set; }

		public bool IsUserDataAvailable => user != null;

		public string UserName => user?.ToFullUserNameString();

		public string UserEmailAddress => user?.EmailAddress;

		public string Time => FileInUse.Timestamp.ToLocalTime().ToString("t", culture);

		public byte[] Avatar { get; private set; }

		public ICommand CommandSwitchToLatestVersion { get; }

		public bool IsEqual(FileInUse fileInUse, bool hasRemoteEdits) => FileInUse.Equals(fileInUse) && HasRemoteEdits == hasRemoteEdits;

		public void UpdateUser(User user)
		{
			this.user = user;
			RaisePropertyChanged(nameof(UserName));
			RaisePropertyChanged(nameof(UserEmailAddress));
		}

		public void RefreshState(bool localMachineEditing, bool isNewerVersionAvailable)
		{
			IsLocalMachineEditing = localMachineEditing;
			IsNewerVersionAvailable = isNewerVersionAvailable;
			RaisePropertyChanged(nameof(IsLocalMachineEditing));
			RaisePropertyChanged(nameof(IsNewerVersionAvailable));
		}

		public void UpdateAvatar(byte[] avatar)
		{
			Avatar = avatar;
			RaisePropertyChanged(nameof(Avatar));
		}

		public override string ToString() => UserName ?? Messages.InUsePopup_Status_Issue_Update;
	}
}
