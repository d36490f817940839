using System;
using System.Globalization;

namespace Dordalor.Client.UI.WPF.Formatters
{
    /// <summary>
    /// Formats user's name and produces initials.
    /// </summary>
    public static class UserNameFormatter
    {
        /// <summary>
        /// Missing names contribute nothing, so both missing gives an empty string.
        /// </summary>
        public static string GetInitials(string firstName, string lastName)
        {
            return GetFirstInitial(firstName) + GetFirstInitial(lastName);
        }

        public static string GetFirstInitial(string name)
        {             
            return string.IsNullOrEmpty(name) ? string.Empty : char.ToUpper(name[0], CultureInfo.CurrentCulture).ToString();
        }

        /// <summary>
        /// Formats user's name in a form that can be displayed to user.
        /// </summary>
        /// <param name="firstName">User's first name.</param>
        /// <param name="lastName">User's last name.</param>
        /// <param name="separator">Separator between names.</param>
        /// <returns>Name in a form that can be displayed to user.</returns>
        public static string GetUserName(string firstName, string lastName, string separator = " ")
        {
            // Names are trimmed and null becomes empty, so whitespace-only names count as missing.
            // Example: (" Ann ", null) gives "Ann"; ("Ann", "Lee", ", ") gives "Ann, Lee".
            firstName = firstName?.Trim() ?? string.Empty;
            lastName = lastName?.Trim() ?? string.Empty;
            separator = separator ?? string.Empty;

            if (string.IsNullOrEmpty(firstName))
            {
                return lastName;
            }

            if (string.IsNullOrEmpty(lastName))
            {
                return firstName;
            }

            return firstName + separator + lastName;
        }
    }
}
