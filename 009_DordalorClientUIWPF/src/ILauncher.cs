using System;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Opens urls, mail, files and folders with the programs the system assigns to them.
    /// </summary>
    public interface ILauncher
    {
        void LaunchUrl(string url);
        void LaunchMail(string email);
        void LaunchFile(string path);
        void LaunchFolder(string path);
        void LaunchFolder(Guid storageProviderClsid, string path);
        bool LaunchShellIconsFixApp();
    }
}
