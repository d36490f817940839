/*
 * Carries whether secure shared links were preconfigured by an admin; its text is the same fixed
 * notice whatever that flag holds.
 */
namespace Dordalor.Client
{
	public class SettingsMessage
	{
		private readonly bool isSecureSharedLinksPreconfiguredByAdmin;

		public SettingsMessage(bool isSecureSharedLinksPreconfiguredByAdmin)
		{
			this.isSecureSharedLinksPreconfiguredByAdmin = isSecureSharedLinksPreconfiguredByAdmin;
		}

		public bool IsSecureSharedLinksPreconfiguredByAdmin
		{
			get
			{
				return this.isSecureSharedLinksPreconfiguredByAdmin;
			}
		}

		public override string ToString()
		{
			return "Settings have changed.";
		}
	}
}
