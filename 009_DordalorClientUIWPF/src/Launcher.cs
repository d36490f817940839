using System;
using System.Diagnostics;
using System.IO;
using log4net;

namespace Dordalor.Client.UI.WPF
{
    public class Launcher : ILauncher
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Launcher));

        // The shell-icons tool (part 008) beside this assembly, and the argument that makes it run the fix.
        private const string SHELL_ICONS_FIX_APP = "Dordalor.Client.ShellIconsFix.exe";
        private const string SHELL_ICONS_FIX_ARGUMENT = "UPDATE_DORDALOR_ICON_OVERLAYS";

        public void LaunchUrl(string url)
        {
            Start(new ProcessStartInfo(url));
        }

        public void LaunchMail(string email)
        {
            Start(new ProcessStartInfo("mailto:" + email));
        }

        public void LaunchFile(string path)
        {
            Start(new ProcessStartInfo(path));
        }

        public void LaunchFolder(string path)
        {
            Start(new ProcessStartInfo("explorer.exe", "\"" + path + "\""));
        }

        /// <summary>
        /// Opens the folder through the shell namespace of the storage provider registered under the CLSID.
        /// </summary>
        public void LaunchFolder(Guid storageProviderClsid, string path)
        {
            Start(new ProcessStartInfo("explorer.exe", "shell:::{" + storageProviderClsid + "}"));
        }

        /// <summary>
        /// Runs the tool elevated and waits for it; true when it exits with 0.
        /// </summary>
        public bool LaunchShellIconsFixApp()
        {
            var app = Path.Combine(Path.GetDirectoryName(typeof(Launcher).Assembly.Location), SHELL_ICONS_FIX_APP);
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(app, SHELL_ICONS_FIX_ARGUMENT) { Verb = "runas", UseShellExecute = true }))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                log.Warn(string.Format("Could not run [{0}]", app), e);
                return false;
            }
        }

        private static void Start(ProcessStartInfo startInfo)
        {
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                log.Warn(string.Format("Could not open [{0} {1}]", startInfo.FileName, startInfo.Arguments), e);
            }
        }
    }
}
