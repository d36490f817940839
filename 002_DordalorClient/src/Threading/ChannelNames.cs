namespace Dordalor.Client.Threading
{
    /// <summary>
    /// Names of the named channels the locators create, one method a channel.
    /// </summary>
    public static class ChannelNames
    {
        public static string MovesAvailable()
        {
            return "MoveRename.MovesAvailable";
        }

        public static string RemoteFileMoveProcessed()
        {
            return "MoveRename.RemoteFileMoveProcessed";
        }

        public static string RemoteFolderMoveProcessed()
        {
            return "MoveRename.RemoteFolderMoveProcessed";
        }
    }
}
