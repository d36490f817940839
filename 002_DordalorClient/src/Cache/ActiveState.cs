namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Determines whether an item is active for sync HistoryOperations or not.
    /// Backedup or old versions of items are inactive.
    /// </summary>
    public enum ActiveState : byte
    {
        /// <summary>
        /// This item is protected actively by dordalor sync HistoryOperations, and should not be deleted.
        /// </summary>
        False = 0,

        /// <summary>
        /// This item is not normally protected from normal actions by dordalor sync HistoryOperations.
        /// It is free for external modification, and expensive algorithms should be used to maintain its content in synchonization,
        /// or faster algorithms used if the user has accepted the risk that synchronization of its content will be lost.
        /// </summary>
        True = 1,

        /// <summary>
        /// This item is not protected from normal actions by dordalor because it is contained
        /// in a deleted parent.
        /// </summary>
        ContainedInDeletedFolder = 2,

        /// <summary>
        /// This item is too old to be cached locally.
        /// </summary>
        Purged = 3
    }
}
