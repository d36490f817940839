using System;
using System.Globalization;
using Microsoft.Win32;

namespace Dordalor.Client.Windows
{
    internal static class RegistryKeyExtensions
    {
        /// <summary>
        /// Opens a new <see cref="RegistryKey"/> representing named subkey with the desired <paramref name="name"/> and write permission.
        /// </summary>
        /// <param name="key">Key to operate on.</param>
        /// <param name="name">Name of subkey to open.</param>
        /// <returns>The opened subkey or throw an exception.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> cannot be <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="name"/> doesn't exist.</exception>
        public static RegistryKey OpenSubKeyForWriteOrFail(this RegistryKey key, string name)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            // Opened with write access; a missing subkey yields null, which is turned into an
            // exception below.
            var subkey = key.OpenSubKey(name, true);
            if (subkey == null)
            {
                // InvariantCulture keeps the message format independent of the user's locale.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Registry subkey opening error (key: {0}, subkey: {1})", key, name));
            }

            return subkey;
        }

        /// <summary>
        /// Opens a new <see cref="RegistryKey"/> representing named subkey with the desired <paramref name="name"/> or throw an exception (such subkey creation or name resolving error).
        /// </summary>
        /// <param name="key">Key to operate on.</param>
        /// <param name="name">Name of subkey to open.</param>
        /// <returns>The opened subkey.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> cannot be <see langword="null"/>.</exception>
        public static RegistryKey CreateSubKeyOrFail(this RegistryKey key, string name)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            // CreateSubKey opens the subkey if it already exists, so calling this twice is
            // harmless.
            var subkey = key.CreateSubKey(name);
            // A null result is reported as InvalidOperationException, matching
            // OpenSubKeyForWriteOrFail.
            if (subkey == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Registry subkey creating error (key: {0}, subkey: {1})", key, name));
            }

            return subkey;
        }
    }
}
