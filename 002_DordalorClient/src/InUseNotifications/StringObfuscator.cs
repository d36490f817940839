namespace Dordalor.Client.OfficeStuff
{
    /// <summary>
    /// Marks texts for the build's string obfuscation; at run time a text stands as written.
    /// </summary>
    internal static class StringObfuscator
    {
        public static string _(string text) => text;
    }
}
