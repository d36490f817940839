/*
 * Holds the message, help link and title shown when sync points cannot be mapped, shared or
 * unmapped. The exception constructor takes all three from the exception. The reason-based
 * constructors take only a message and look up the help link from the reason, leaving the title
 * null so that Title falls back to the default window title.
 */
using Dordalor.Client.Sync.SyncPointStrategy;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.Sync;



namespace Dordalor.Client.UI.WPF.ViewModel
{

	public class CanNotMapSyncPointsAlertVM : ICanNotMapSyncPointsAlertVM
	{
		public CanNotMapSyncPointsAlertVM(CantCreateSyncpointException ccse)
		{
			this.userFriendlyMessage = ccse.UserFiendlyMessage;
			this.helpUrl = ccse.LearnMoreURL;
			this.title = ccse.UserFriendlyTitle;
		}

		public CanNotMapSyncPointsAlertVM(string userFriendlyMessage, CanMapAtPath reason)
		{
			this.userFriendlyMessage = userFriendlyMessage;
			this.helpUrl = reason.GetLearnMoreURL();
		}

		public CanNotMapSyncPointsAlertVM(string userFriendlyMessage, CanShareSyncPath reason)
		{
			this.userFriendlyMessage = userFriendlyMessage;
			this.helpUrl = reason.GetLearnMoreURL();
		}

		public CanNotMapSyncPointsAlertVM(string userFriendlyMessage, CanUnmap reason)
		{
			this.userFriendlyMessage = userFriendlyMessage;
			this.helpUrl = reason.GetLearnMoreURL();
		}

		private readonly string userFriendlyMessage;
		
		private readonly string helpUrl;

		private readonly string title = null;

		public string UserFriendlyMessage
		{
			get { return this.userFriendlyMessage; }
		}

		public string HelpUrl
		{
			get { return this.helpUrl; }
		}

		/// <summary>
		/// The help button appears only when a link is present, so a null or empty URL hides it.
		/// </summary>
		public bool ShowHelpButton
		{
			get { return !string.IsNullOrEmpty(this.helpUrl); }
		}

		public string Title { get { return string.IsNullOrEmpty(this.title) ? Messages.WindowTitle_ExternalSyncPointsWindow : this.title; } }

	}
}
