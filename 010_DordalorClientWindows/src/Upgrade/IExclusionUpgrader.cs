/*
 * Declares one operation taking a settings XML path and an exclusions path.
 */
namespace Dordalor.Client.Windows.Upgrade
{
    public interface IExclusionUpgrader
    {
        void ConvertExclusions(string settingsXmlPath, string exclusionsPath);
    }
}
