using System;
using System.Globalization;
using Microsoft.Win32;

namespace Dordalor.Client
{
    internal static class RegistryKeyExtensions
    {
        public static RegistryKey OpenSubKeyForWriteOrFail(this RegistryKey key, string name)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            // Passing true opens the subkey writable; a subkey that does not exist comes back as
            // null rather than throwing.
            RegistryKey result = key.OpenSubKey(name, true);
            if (result == null)
            {
                // The parent key and the subkey name are the format arguments, so the message
                // identifies which path failed.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "ட᷄ᄫe", key, name));
            }
            return result;
        }
        public static RegistryKey CreateSubKeyOrFail(this RegistryKey key, string name)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            // Opens the subkey if it already exists and creates it otherwise.
            RegistryKey result = key.CreateSubKey(name);
            // A null result becomes an exception, so callers never get null back.
            if (result == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "ட᷄ጫᲇС\U000fc551y\udd17誷箆篌ឥ插괭ꌔ笋穒㥦瘽ꨥ疯즂㘍乢짰ᎈ㯊\u208dꪅ뚎ᩖἽⳃȪ\U000e0dbbⴂ㬀䞈켙虳☳溍谔鎰㙺⽧ធ넭驛ꆿ礄塨嬤⏸၂䵪㤥淈䅈\u2e59김鮭㓹㩊鏇㻃癱켳Ȯⓝ䰋툢辨훋෭葚臄̢踩ⴞꢠ鯿ꖅ煴岓㕵暯洴趨Ꞵ⣢䎕㉄泬㷞ퟝ\U0007412e噒ois곜跅\U000921dex窑꒓㼇䆯䴿䴧\U0006215c蟪᤟펢懂\U000445a6畦俼䂉门絰탬따淸赾崧＾", key, name));
            }
            return result;
        }
    }
}
