/*
 * Shortens a bound display string to the maximum length given as converter parameter. A name
 * ending in " (owner)" goes to TrimSyncPointNameWithOwner so both parts stay partly visible; other
 * names go to TrimInTheMiddle. A parameter of 0 or one not readable as an integer disables
 * trimming, and any exception is logged and answered with the original value.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Data;
using log4net;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public class SyncPointNameTrimmingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Since ^ binds tighter than &&, this throws only when the target isn't string and
                // exactly one of "value is string" and "target is object" holds; the outer catch
                // then logs it and returns value.
                if (targetType != typeof(string) && value is string ^ targetType == typeof(object))
                {
                    throw new InvalidOperationException("The target must be a string");
                }

                int maxLength = 0;
                try
                {
                    // A null parameter converts to 0; a non-numeric one throws, is logged, and
                    // leaves maxLength at 0.
                    maxLength = System.Convert.ToInt32(parameter);
                }
                catch (Exception ex)
                {
                    log.Warn("Exception converting parameter argument", ex);
                }

                if (maxLength == 0)
                {
                    return value;
                }

                string syncPointName = value as string;
                if (string.IsNullOrEmpty(syncPointName))
                {
                    return value;
                }

                if (syncPointName.Length <= maxLength)
                {
                    return syncPointName;
                }

                // The greedy first group puts the owner at the last " (" that still lets the text
                // end in ")", so "A (b) (c)" splits into "A (b)" and " (c)", the owner keeping its
                // leading space.
                var match = Regex.Match(syncPointName, @"^(?<syncPointName>.+)(?<ownerName> \(.+\))$");
                if (match.Success)
                {
                    return TrimSyncPointNameWithOwner(match.Groups["syncPointName"].Value, match.Groups["ownerName"].Value, maxLength);
                }

                return syncPointName.TrimInTheMiddle(maxLength);
            }
            catch (Exception ex)
            {
                if (value == null)
                {
                    log.Warn("SyncPointNameTrimmingConverter called with a null value", ex);
                    return null;
                }
                string s;
                try
                {
                    s = value.ToString();
                }
                catch
                {
                    s = "???";
                }
                log.Warn(string.Format("Converting failed for {0}", s), ex);
                return value;
            }
        }
        private const string TRIMMING_CHARS = "...";

        internal static string TrimSyncPointNameWithOwner(string syncPointName, string owner, int maxLength)
        {
            // size is the least room the name keeps when the owner crowds it out. E.g. maxLength
            // 30, owner " (Jane Doe)" (11 chars), name "Quarterly Reports Archive": size 6, room
            // 30-3-11 = 16 >= 6, giving "Quarterly Report... (Jane Doe)", exactly 30 characters.
            int size = maxLength / 5;
            int syncPointNameSpace = maxLength - TRIMMING_CHARS.Length - owner.Length;
            if (syncPointNameSpace > syncPointName.Length)
            {
                return $"{syncPointName}{TRIMMING_CHARS}{owner}";
            }
            if (syncPointNameSpace >= size)
            {
                return $"{syncPointName.Substring(0, syncPointNameSpace).TrimEnd(' ')}{TRIMMING_CHARS}{owner}";
            }

            // Here the name would get fewer than size characters, so it is cut to size instead,
            // followed by the dots and then the owner, which keeps only its tail end behind a '('
            // when shortened.
            var result = new StringBuilder(maxLength);

            //Cut syncPointName
            if (syncPointName.Length <= size)
            {
                result.Append(syncPointName);
            }
            else
            {
                result.Append(syncPointName.Substring(0, size).Trim());
            }
            result.Append(TRIMMING_CHARS);

            //Cut owner
            var ownerSpace = maxLength - result.Length;
            if (owner.Length <= ownerSpace)
            {
                result.Append(owner);
            }
            else
            {
                result.Append('(');
                result.Append(owner.Substring(owner.Length - ownerSpace - 1).Trim());
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns the value unchanged; only a non-string target throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string");
            }

            return value;
        }

        private ILog log = LogManager.GetLogger(typeof(SyncPointNameTrimmingConverter));
    }
}
