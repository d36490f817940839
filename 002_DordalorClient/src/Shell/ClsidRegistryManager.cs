/*
 * Reads, writes and deletes registry values under the current user's hive, always through the
 * 64-bit view. Key paths are relative to that hive's root, and each call opens and closes its own
 * base key.
 */
using Microsoft.Win32;

namespace Dordalor.Client.Shell
{
    public class ClsidRegistryManager : IRegistryManager
    {
        public object ReadValue(string key, string name)
        {
            using (var clsid = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            {
                var subKey = clsid.OpenSubKey(key);
                // Returns null when the subkey does not exist or has no value with that name.
                return subKey?.GetValue(name);
            }
        }

        public void WriteValue(string key, string name, object value)
        {
            // CreateSubKey opens the key if it exists and creates it otherwise, writable in both
            // cases.
            using (var clsid = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (var subKey = clsid.CreateSubKey(key, true))
                subKey?.SetValue(name, value);
        }

        public void DeleteKey(string key)
        {
            using (var clsid = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            {
                // Passing false means a missing key is ignored rather than raising an error.
                clsid.DeleteSubKey(key, false);
            }
        }
    }
}
