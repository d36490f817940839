namespace Dordalor.Client.IO
{
    public enum DatabaseSynchronousMode
    {
        // Sqlite Pragma value of 0.
        Off = 0,
        // Sqlite Pragma value of 1.
        Normal = 1,
        // Sqlite Pragma value of 2. The default.
        Full = 2
    }
}
