/*
 * Finds and checks email addresses with one shared pattern. ExtractAddressesFromToken returns
 * every address in free text without its optional angle brackets, and IsValidEmail needs the whole
 * string to be one address of at most 250 characters.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public static class EmailHelper
    {
        internal const string EMAIL_REGEX = @"(\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w{2,})";
        private static readonly Regex EMAIL_TOKEN_REGEX = new Regex(@"<?" + EMAIL_REGEX + ">?", RegexOptions.Compiled);
        private static readonly Regex EMAIL_VALID_REGEX = new Regex(@"^" + EMAIL_REGEX + "$", RegexOptions.Compiled);
        private const int EMAIL_MAX_LENGTH = 250;

        public static string[] ExtractAddressesFromToken(string emailToken)
        {
            if (string.IsNullOrEmpty(emailToken))
            {
                return Array.Empty<string>();
            }

            return EMAIL_TOKEN_REGEX.Matches(emailToken)
                .OfType<Match>()
                .Where(x => x.Success)
                .Select(x => x.Groups[1].Value)
                .ToArray();
        }

        public static bool IsValidEmail(string inputEmail)
        {
            return EMAIL_VALID_REGEX.IsMatch(inputEmail) && !(inputEmail.Length > EMAIL_MAX_LENGTH); // max of 250 characters for email address
        }
    }
}
