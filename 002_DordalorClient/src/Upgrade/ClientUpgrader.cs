/*
 * Downloads and launches an external upgrade program described by the update XML. DoUpgrade reads
 * the download URI and the command line from the update document, stores the file in a local temp
 * folder and splits the command into program name and arguments. It then hands off to
 * StartUpgradeProcess, which runs that program and waits for it to finish. A later DoUpgrade call
 * reuses the stored name and arguments instead of downloading again. A failed run either quits the
 * client or clears UserPerformedUpgrade, depending on LastSupported and whether this was the
 * second attempt.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace Dordalor.Client.Upgrade
{
    public class ClientUpgrader : IClientUpgrader, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ClientUpgrader));

        private readonly UpdateAvailable updateAvailable;

        private readonly Action quitClientAction;

        /// <summary>
        /// Replaced by the process returned from Process.Start, and disposed in Dispose.
        /// </summary>
        private Process process;

        /// <summary>
        /// Set together with UpdateProcessName once the download succeeds; both must be non-empty
        /// for the cached path in DoUpgrade to be taken.
        /// </summary>
        private string updateProcessArgs;
        public string UpdateProcessName { get; private set; }

        public bool UserPerformedUpgrade { get; private set; }

        private class UpgradeException : Exception
        {
            public UpgradeException(string message) : base(message)
            {
            }
        }

        public ClientUpgrader(UpdateAvailable updateAvailable, Action quitClient)
        {
            this.updateAvailable = updateAvailable;
            this.quitClientAction = quitClient;
            this.process = new Process();
        }

        /// <summary>
        /// The upgrade process loads the .exe from the backend and starts it
        /// </summary>
        public void DoUpgrade(bool secondAttempt)
        {
            // If a previous call already downloaded and parsed the command, rerun it without
            // downloading.
            if (!string.IsNullOrEmpty(this.UpdateProcessName) && !string.IsNullOrEmpty(this.updateProcessArgs))
            {
                this.StartUpgradeProcess(secondAttempt);
            }
            else
            {
                this.UserPerformedUpgrade = true;
                // Pointer size picks the node for the running bitness: "file8" in a 64-bit
                // process, "file4" in a 32-bit one.
                int bitSize = Marshal.SizeOf(typeof(IntPtr));
                string tagName = string.Format("file{0}", bitSize);
                XmlNodeList elmlist = this.updateAvailable.XmlDocument.GetElementsByTagName(tagName);
                if (elmlist.Count < 1)
                {
                    throw new UpgradeException("Failed to retrieve the node information");
                }

                XmlNode node = elmlist[0];
                var uriAttr = node.Attributes["uri"] ?? throw new UpgradeException("URI attribute missing from the node");
                var argsAttr = node.Attributes["args"] ?? throw new UpgradeException("Args attribute missing from the node");
                string strURI = uriAttr.Value;
                string commandArgs = argsAttr.Value;

                // For a URI ending in "a/b/setup.exe" this gives "setup.exe", "setup" and "exe". A
                // name without '.' makes the Substring call below throw
                // ArgumentOutOfRangeException.
                string strFileName = strURI.Substring(strURI.LastIndexOf('/') + 1);
                string strFileNameWithoutExt = strFileName.Substring(0, strFileName.LastIndexOf('.'));
                string strExtension = strFileName.Substring(strFileName.LastIndexOf('.') + 1);

                string tempDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Dordalor\Temp");
                Directory.CreateDirectory(tempDir);

                strFileName = Path.Combine(tempDir, strFileName);
                // Tries to remove a leftover file of the same name. If it can't be deleted, a
                // random name is tried instead, and the loop repeats until the chosen path does
                // not exist.
                while (File.Exists(strFileName))
                {
                    try
                    {
                        File.Delete(strFileName);
                    }
                    catch (IOException)
                    {
                        strFileName = RandomizeFilename(Path.Combine(tempDir, strFileNameWithoutExt), strExtension);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        strFileName = RandomizeFilename(Path.Combine(tempDir, strFileNameWithoutExt), strExtension);
                    }
                }

                log.InfoFormat("Downloading the new client bits at location {0}", strURI);
                var webClient = new System.Net.WebClient();
                webClient.DownloadFile(strURI, strFileName);

                // Placeholders in the args template are filled with the downloaded file's path and
                // the system temp path.
                commandArgs = commandArgs.Replace(@"%LOCALFILE%", strFileName).Replace(@"%TEMPPATH%", Path.GetTempPath());

                // A count of 2 splits only at the first space, so "msiexec /i x.msi /quiet"
                // becomes "msiexec" and "/i x.msi /quiet". A command with no arguments fails the
                // length check.
                string[] commandOptions = commandArgs.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (2 != commandOptions.Length)
                {
                    throw new UpgradeException("Failed to retrieve the command line arguments");
                }

                this.UpdateProcessName = commandOptions[0];
                this.updateProcessArgs = commandOptions[1];

                if (!string.IsNullOrEmpty(this.UpdateProcessName) && !string.IsNullOrEmpty(this.updateProcessArgs))
                {
                    this.StartUpgradeProcess(secondAttempt);
                }
            }
        }

        /// <summary>
        /// Start the new process which is used for upgrading the client.
        /// </summary>
        private void StartUpgradeProcess(bool secondAttempt)
        {
            log.InfoFormat("Upgrade will proceed through {0} with arguments {1}", this.UpdateProcessName, this.updateProcessArgs);

            bool isUpdateProcessStarted = true;
            try
            {
                // Blocks the calling thread until the upgrade program exits, so its exit code can
                // be checked.
                this.process = Process.Start(this.UpdateProcessName, this.updateProcessArgs);
                if(this.process != null)
                {
                    process.WaitForExit(); // <--- this will provide the exit code.
                }
                else
                {
                    isUpdateProcessStarted = false;
                }
            }
            catch (Win32Exception e)
            {
                log.Warn("Failed to start the upgrade process", e);
                isUpdateProcessStarted = false;
            }
            catch (InvalidOperationException e)
            {
                log.Warn("This instance of Dordalor is already set for upgrade", e);
                isUpdateProcessStarted = false;
            }
            finally
            {
                // Counts as a failure when the process did not start or exited with a non-zero
                // code. A null process is treated as int.MaxValue, which also counts as a failure.
                if (!isUpdateProcessStarted || (process?.ExitCode ?? int.MaxValue) != 0)
                {
                    if (this.updateAvailable.LastSupported)
                    {
                        if (secondAttempt)
                        {
                            log.WarnFormat("Upgrade wasn't performed even after two attempts - exiting");
                            this.quitClientAction();
                        }
                        else
                        {
                            // After a failed first attempt the flag is cleared, letting the caller
                            // try again with secondAttempt set.
                            this.UserPerformedUpgrade = false;
                        }
                    }
                    else
                    {
                        log.WarnFormat("Client executable missing from download link - cannot perform upgrade, continuing...");
                    }
                }
            }
        }

        /// <summary>
        /// Sixteen random bytes encode to 24 Base64 characters, so "setup" becomes "setup" plus 24
        /// characters plus ".exe". '/' is replaced because it would act as a path separator.
        /// </summary>
        private static string RandomizeFilename(string pathWithoutExtension, string extension)
        {
            Random random = new Random();
            var buf = new byte[16];
            random.NextBytes(buf);
            string randomBase64String = Convert.ToBase64String(buf).Replace('/', '_');
            return pathWithoutExtension + randomBase64String + "." + extension;
        }

        public void Dispose()
        {
            this.process.Dispose();
        }
    }
}
