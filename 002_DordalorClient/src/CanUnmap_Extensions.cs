/*
 * Maps a CanUnmap value to user-facing text; only the backup-folder case gets a message, which
 * names the sync point.
 */
namespace Dordalor.Client
{
	using Dordalor.Client.Resources;
	using Dordalor.Client.Sync;

	public static class CanUnmap_Extensions
	{
		public static string GetUserFiendlyMessage( this CanUnmap canUnmap, SyncPoint syncPoint )
		{
			if( canUnmap == CanUnmap.CanNotUnmapBackupFolder )
			{
				return string.Format( Messages.CanUnmap_CanNotUnmapBackupFolder, syncPoint.Name );
			}

			// Any other value returns null.
			return null;
		}

		public static string GetLearnMoreURL( this CanUnmap canUnmap )
		{
			return string.Empty;
		}
	}
}
