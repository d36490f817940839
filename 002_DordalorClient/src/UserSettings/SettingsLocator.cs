/*
 * Bundles the user settings and registry settings so callers can walk both through Objects, which
 * yields them in that order, nulls included.
 */
using System.Collections;
namespace Dordalor.Client.UserSettings
{
    public class SettingsLocator
    {
        public IUserSettings UserSettings { get; set; }
        public ISettings RegistrySettings { get; set; }

        public IEnumerable Objects
        {
            get
            {
                yield return UserSettings;
                yield return RegistrySettings;
            }
        }
    }
}
