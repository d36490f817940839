namespace Dordalor.Client.IO
{
    public enum IOError
    {
        FileLock, //file locked by another process
        Unauthorized, //no access to file
        /// <summary>
        /// The limit is reached by the full path including any extended-length prefix.
        /// </summary>
        PathTooLong, //full path, including extra \\?\  prefixes, is too long
        Unknown //Any other error
    }
}
