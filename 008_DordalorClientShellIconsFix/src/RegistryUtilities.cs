/*
 * Renames a registry key, which RegistryKey has no method for. It copies a subkey's values and
 * children recursively to a new sibling key and then deletes the original tree.
 */
using System.Security.AccessControl;
using System.Security.Principal;

using Microsoft.Win32;

namespace Dordalor.Client.ShellIconsFix
{
    public class RegistryUtilities
    {
        public static bool RenameSubKey(RegistryKey parentKey, string subKeyName, string newSubKeyName)
        {
            // The copy must finish before the delete, so if the copy throws, the original tree is
            // still in place.
            CopyKey(parentKey, subKeyName, newSubKeyName);
            parentKey.DeleteSubKeyTree(subKeyName);
            return true;
        }

        public static bool CopyKey(RegistryKey parentKey, string keyNameToCopy, string newKeyName)
        {
            // CreateSubKey opens a key of that name if one already exists, so copying onto an
            // existing name merges into it. A missing source opens as null, which leaves an empty
            // destination key.
            using (var destinationKey = parentKey.CreateSubKey(newKeyName))
            using (var sourceKey = parentKey.OpenSubKey(keyNameToCopy))
            {
                RecurseCopyKey(sourceKey, destinationKey);
            }

            return true;
        }

        private static void RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            if (sourceKey == null)
            {
                return;
            }

            foreach(var valueName in sourceKey.GetValueNames())
            {
                // Reading the value without expansion and writing it back with its original kind
                // keeps REG_EXPAND_SZ text such as %SystemRoot% unexpanded in the copy.
                var objValue = sourceKey.GetValue(valueName, RegistryValueOptions.DoNotExpandEnvironmentNames);
                var valKind = sourceKey.GetValueKind(valueName);
                destinationKey.SetValue(valueName, objValue, valKind);
            }

            foreach (var sourceKeyName in sourceKey.GetSubKeyNames())
            {
                using (var sourceSubKey = sourceKey.OpenSubKey(sourceKeyName))
                using (var destSubKey = destinationKey.CreateSubKey(sourceKeyName))
                {
                    RecurseCopyKey(sourceSubKey, destSubKey);
                }
            }
        }
    }
}
