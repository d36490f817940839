/*
 * Splits text into plain runs and clickable hyperlinks, one per URL the regex finds. Clicking a
 * link opens it through the shell.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof (string), typeof (IEnumerable<Inline>))]
    internal sealed class UrlTextToInlinesConverter : ValueConverter<string, IEnumerable<Inline>>
    {
        /// <summary>
        /// The constant initialises this field safely despite being declared later, since constants
        /// are fixed at compile time.
        /// </summary>
        private static readonly Regex UrlRegx = new Regex(HTTP_PATTERN, RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The pattern matches an http or https host with letters from any script, then an optional
        /// path, query and fragment. The final lookbehind drops trailing punctuation.
        /// </summary>
        private const string HTTP_PATTERN = @"(http|https):\/\/[\p{L}0-9-._~!$&'()*+,;=]+(\/([\p{L}0-9-._~!$&'()*+,;=:@])*)*(\?([\p{L}0-9-._~!$&'()*+,;=:@\/?])*)?(#([\p{L}0-9-._~!$&'()*+,;=:@\/?])*)?(?<![.,;:!?])";

        public override IEnumerable<Inline> Convert(string value, object parameter, CultureInfo culture)
        {
            int pos = 0;
            foreach (Match match in UrlRegx.Matches(value))
            {
                string matchValue = match.Value;
                // This gives an empty run when a URL starts right at pos.
                yield return new Run(value.Substring(pos, match.Index - pos));
                pos = match.Index + matchValue.Length;

                Hyperlink hyperlink = new Hyperlink(new Run(matchValue)) {NavigateUri = new System.Uri(matchValue)};
                hyperlink.Click += (s, e) =>
                {
                    string url = (s as Hyperlink)?.NavigateUri.AbsoluteUri;
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        Process.Start(url);
                    }

                    // Marks the click handled, so the event does not go on to other handlers.
                    e.Handled = true;
                };
                yield return hyperlink;
            }

            // Emits any text left after the last URL, or the whole string when nothing matched.
            if (pos < value.Length)
            {
                yield return new Run(value.Remove(0, pos));
            }
        }
    }
}
