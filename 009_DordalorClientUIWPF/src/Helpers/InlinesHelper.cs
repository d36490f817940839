/*
 * Turns plain text into WPF inlines: a Run for each stretch of text and a Hyperlink for each http
 * or https URL the pattern finds, with clicks handed to the supplied ILauncher.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public static class InlinesHelper
    {
        private const string HTTP_PATTERN = @"(http|https):\/\/[\p{L}0-9-._~!$&'()*+,;=]+(\/([\p{L}0-9-._~!$&'()*+,;=:@])*)*(\?([\p{L}0-9-._~!$&'()*+,;=:@\/?])*)?(#([\p{L}0-9-._~!$&'()*+,;=:@\/?])*)?(?<![.,;:!?])";
        private static readonly Regex UrlRegx = new Regex(HTTP_PATTERN, RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static IEnumerable<Inline> ConvertToInlines(string input, ILauncher launcher)
        {
            var inlines = new List<Inline>();
            var index = 0;
            foreach (Match m in UrlRegx.Matches(input))
            {
                var url = m.Value;
                // Adds the text since the previous match; this Run is empty when a URL opens the
                // input or directly follows another.
                inlines.Add(new Run(input.Substring(index, m.Index - index)));
                index = m.Index + url.Length;

                var link = new Hyperlink(new Run(url))
                {
                    NavigateUri = new Uri(url)
                };
                link.Click += (s, es) =>
                {
                    // The URL is read back from the sender in absolute form, and the click is
                    // marked handled even when nothing is launched.
                    var uri = (s as Hyperlink)?.NavigateUri?.AbsoluteUri;
                    
                    if (!string.IsNullOrWhiteSpace(uri))
                    {
                        launcher.LaunchUrl(uri);
                    }
                    es.Handled = true;
                };
                inlines.Add(link);
            }

            if (index < input.Length)
            {
                inlines.Add(new Run(input.Remove(0, index)));
            }

            return inlines;
        }
    }
}
