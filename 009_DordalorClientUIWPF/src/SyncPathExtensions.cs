using Dordalor.Client.Cache;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Written from its caller (SyncStatusViewModel's open-folder command): the shell opens no
    /// folder whose path is MAX_PATH long or longer, so the deepest folder of the path that stays
    /// under it is opened.
    /// </summary>
    internal static class SyncPathExtensions
    {
        private const int MAX_PATH = 260;

        public static string GetMaxAllowedOriginalPath(this SyncPath syncPath)
        {
            var originalPath = syncPath.CalculateOriginalPath();
            while (originalPath.Length >= MAX_PATH && syncPath.ParentSyncPath != null)
            {
                syncPath = syncPath.ParentSyncPath;
                originalPath = syncPath.CalculateOriginalPath();
            }
            return originalPath;
        }
    }
}
