namespace Dordalor.Client.Message
{
    /// <summary>
    /// The names SyncPointStrategy gives the work it queues on a fiber, shown in the fiber's logs.
    /// </summary>
    public static class SyncPointMessage
    {
        public const string BuildSyncPointsFromConfigReply = "Build sync points from config reply";
    }
}
