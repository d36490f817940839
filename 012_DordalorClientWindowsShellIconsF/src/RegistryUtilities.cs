/*
 * Copies a registry key's values and subkeys recursively into a sibling key, and builds a rename
 * on top of that copy, because RegistryKey offers no rename operation.
 */
using Microsoft.Win32;

namespace Dordalor.Client.Windows.ShellIconsFix
{
    public class RegistryUtilities
    {
        public static bool RenameSubKey(RegistryKey parentKey,
            string subKeyName, string newSubKeyName)
        {
            // The copy runs before the delete, so if copying throws, the original tree is still in
            // place.
            CopyKey(parentKey, subKeyName, newSubKeyName);
            parentKey.DeleteSubKeyTree(subKeyName);
            // Always returns true; failures surface only as exceptions from the registry calls.
            return true;
        }

        public static bool CopyKey(RegistryKey parentKey,
                string keyNameToCopy, string newKeyName)
        {
            // CreateSubKey opens the destination if it already exists, so copied values overwrite
            // same-named values there.
            using (RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName))
            using (RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy))
            {
                RecurseCopyKey(sourceKey, destinationKey);
            }
            return true;
        }

        private static void RecurseCopyKey(RegistryKey sourceKey,
                    RegistryKey destinationKey)
        {
            foreach (string name in sourceKey.GetValueNames())
            {
                // DoNotExpandEnvironmentNames keeps ExpandString data raw (%VAR% stays literal),
                // and SetValue with the read kind preserves the original value type.
                object objValue = sourceKey.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                RegistryValueKind valKind = sourceKey.GetValueKind(name);
                destinationKey.SetValue(name, objValue, valKind);
            }

            foreach (string sourceSubkeyName in sourceKey.GetSubKeyNames())
            {
                using (RegistryKey sourceSubkey = sourceKey.OpenSubKey(sourceSubkeyName))
                using (RegistryKey destSubkey = destinationKey.CreateSubKey(sourceSubkeyName))
                {
                    RecurseCopyKey(sourceSubkey, destSubkey);
                }
            }
        }
    }
}
