namespace Dordalor.Client.UI.WPF.Helpers
{
    public static class StringTrimmingExtensions
    {
        private const string TRIMMING_CHARS = "...";

        /// <summary>
        /// Shortens the text to maxLength by cutting out its middle and putting "..." there, so
        /// both its start and its end stay readable.
        /// </summary>
        public static string TrimInTheMiddle(this string text, int maxLength)
        {
            if (string.IsNullOrEmpty(text) || text.Length <= maxLength)
            {
                return text;
            }
            if (maxLength <= TRIMMING_CHARS.Length)
            {
                return text.Substring(0, maxLength);
            }

            int kept = maxLength - TRIMMING_CHARS.Length;
            int head = (kept + 1) / 2;
            return text.Substring(0, head) + TRIMMING_CHARS + text.Substring(text.Length - (kept - head));
        }
    }
}
