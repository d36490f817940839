namespace Dordalor.Client
{
    public static class LongPathExtentions
    {
        public const string LONG_PATH_PREFIX = @"\\?\";

        public static string ToLongPath(this string path)
        {
            // Null or empty input returns null, not an empty string.
            if (string.IsNullOrEmpty(path)) return null;
            // A path rooted at '/' (Unix, under Mono) has no long-path form: the prefix would make it relative.
            if (path[0] == '/') return path;
            // Prefixing is idempotent: a path that already has the prefix comes back unchanged.
            if (!path.StartsWith(@"\\?\")) return @"\\?\" + path;
            return path;
        }
    }
}
