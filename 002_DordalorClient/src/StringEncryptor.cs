using System;
using System.Security.Cryptography;
using System.Text;

namespace Dordalor.Client
{
    public static class StringEncryptor
    {
        public static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(StringEncryptor));

        /// <summary>
        /// Encrypt a string
        /// </summary>
        /// <param name="input">string to be encrypted</param>
        /// <returns>encrypted string</returns>
        public static string Encrypt(string input)
        {
            // Null and empty pass through unchanged, so callers can round-trip unset values
            // without calling the data protection API.
            if (String.IsNullOrEmpty(input))
            {
                return (input);
            }

            // plain-text string that's being protect
            var plainBytes = Encoding.Unicode.GetBytes(input);

            // wrap the in-memory string in encryption and then convert to a string to return
            var encryptedBytes = ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser);
            return (Convert.ToBase64String(encryptedBytes));
        }

        /// <summary>
        /// Decrypt a string
        /// </summary>
        /// <param name="input">string to be decrypted</param>
        /// <returns>decrypted string</returns>
        public static string Decrypt(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return (input);
            }

            // Bad Base64, data from another user or corrupt bytes all end up as null rather than
            // an exception, so callers must handle null.
            try
            {
                var encryptedBytes = Convert.FromBase64String(input);

                var plainTextBytes = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.CurrentUser);

                return (new string(Encoding.Unicode.GetChars(plainTextBytes)));
            }
            catch (Exception ex)
            {
                log.Debug("Decrypt failed", ex);
                return (null);
            }
        }
    }
}
