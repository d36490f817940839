/*
 * Looks up a user's email address in Active Directory, either by an LDAP search on the account
 * name under the domain's default naming context or by an AccountManagement identity lookup in the
 * current domain. The LDAP path escapes the name with FormatLDAPStringWithEscapeCharacters before
 * it goes into the search filter. Both lookups return an empty string when no user or no address
 * is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Text;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public static class ActiveDirectoryHelper
    {
        /// <summary>
        /// These characters get escaped. Most take a backslash prefix, while *, (, ), backslash,
        /// NUL and / become a backslash and two hex digits.
        /// </summary>
        private static readonly IReadOnlyDictionary<char, string> escapeSymbols = new Dictionary<char, string>
        {
            {',', @"\,"},
            {'#', @"\#"},
            {'+', @"\+"},
            {'<', @"\<"},
            {'>', @"\>"},
            {';', @"\;"},
            {'"', "\\\""},
            {'=', @"\="},
            {'*', @"\2A"},
            {'(', @"\28"},
            {')', @"\29"},
            {'\\', @"\5C"},
            {'\0', @"\00"},
            {'/', @"\2F"}
        };

        public static string FormatLDAPStringWithEscapeCharacters(string stringToFormat)
        {
            if(stringToFormat == null)
            {
                return null;
            }

            // Outer whitespace is dropped first, so " a*b " becomes "a\2Ab"; characters not in the
            // table pass through unchanged.
            stringToFormat = stringToFormat.Trim();
            var result = new StringBuilder();
            foreach (var c in stringToFormat)
            {
                if (escapeSymbols.TryGetValue(c, out var escapeSequence))
                    result.Append(escapeSequence);
                else
                    result.Append(c);
            }

            return result.ToString();
        }
        public static string GetADUserEmailAddress(string username)
        {
            username = FormatLDAPStringWithEscapeCharacters(username);
            var emailAddress = String.Empty;
            string domainRootPath;
            using (var entry = new DirectoryEntry("LDAP://RootDSE"))
            {
                domainRootPath = ("LDAP://" + entry.Properties["defaultNamingContext"][0]);
            }

            using (var entry = new DirectoryEntry(domainRootPath))
            {
                using (var searcher = new DirectorySearcher(entry))
                {
                    // Matches user objects whose samAccountName equals the escaped name; FindOne
                    // gives the first hit or null.
                    searcher.Filter = ("(&(objectClass=user)(samAccountName=" + username + "))");
                    searcher.PropertiesToLoad.Add("mail");
                    var result = searcher.FindOne();
                    if (result != null)
                    {
                        foreach (DictionaryEntry property in result.Properties)
                        {
                            // Takes the first value of the mail property; without one the result
                            // stays the empty string.
                            if (("mail" == ((string)(property.Key))))
                            {
                                if (property.Value is ResultPropertyValueCollection)
                                {
                                    emailAddress = ((ResultPropertyValueCollection)(property.Value))[0].ToString();
                                }
                            }
                        }
                    }

                    return emailAddress;
                }
            }
        }

        public static string GetADUserEmailAddressByIdentity(string fullUsername)
        {
            using (var principalContext = new PrincipalContext(ContextType.Domain))
            using (var userPrincipal = UserPrincipal.FindByIdentity(principalContext, fullUsername))
            {
                // A missing user and a blank EmailAddress both yield string.Empty, never null.
                return userPrincipal != null && !string.IsNullOrEmpty(userPrincipal.EmailAddress)
                    ? userPrincipal.EmailAddress
                    : string.Empty;
            }
        }
    }
}
