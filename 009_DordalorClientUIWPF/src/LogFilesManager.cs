using Dordalor.Client.UI.WPF.Handlers;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// Collects the log files, settings files and databases into one archive and hands it to the
    /// mail client, falling back to opening the logs folder.
    /// </summary>
    public class LogFilesManager : ILogFilesManager, IUIInitializable
    {
        private UILocator uiLocator;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LogFilesManager));

        private const string DEFAULT_SUPPORT_EMAIL_ADDRES = "support@helpdesk.example";
        private const string DB_FILE_EXTENSION = ".db";
        private const string XML_FILE_EXTENSION = ".xml";
        private const string ZIP_FILE_NAME = "dordalor_logs.zip";
        //For logs created by providers library , that don't show up in the log file, and for NotSynced log provider
        private const string LOGFILE_REGEX = @"^.*(\.log)(\.\d+)?$";

        public void Initialize(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
        }

        public void ArchiveAndSend()
        {
            //Launch from background
            var logger = new Thread(ArchiveAndSentInt)
            {
                Name = "Sending logs",
                IsBackground = true
            };
            // MAPI mail dialogs need a single-threaded apartment, so the worker thread is set to
            // STA before it starts.
            logger.SetApartmentState(ApartmentState.STA);
            logger.Start();
        }

        /// <summary>
        /// Runs on the background thread; every failure is logged and swallowed so a broken send
        /// never reaches the caller.
        /// </summary>
        private void ArchiveAndSentInt()
        {
            try
            {
                string logFileName = uiLocator.UIPlatform.LogFilePath;

                //We need to get the zip file from the same folder as the log
                string logsDirectory = Path.GetDirectoryName(logFileName);
                string zipFilename = Path.Combine(logsDirectory, ZIP_FILE_NAME);

                //Remove the file if it exists first
                if (File.Exists(zipFilename))
                {
                    try
                    {
                        // A stale archive that cannot be deleted is left in place and the new
                        // files are added to it.
                        File.Delete(zipFilename);
                    }
                    catch { }
                }

                // The archive is created in the logs folder, so the folder listing below can see
                // it; its name ends in .zip and does not match the log pattern.
                var archive = new ZipArchive(zipFilename);
                Regex regex;


                //We are in ../[local_app_data]/Dordalor/Logs/[logname],
                //Get the root Dordalor folder, and each database here, for the user who generates the log
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(logsDirectory)).Where(dir => dir.EndsWith(DB_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase) || dir.EndsWith(XML_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase)))
                {
                    if (File.Exists(file))
                    {
                        try
                        {
                            //don't worry about already-added files, they will be Identical if they are there
                            //(and it's cheap to zip again)
                            archive.AddFile(file);
                        }
                        catch { }
                    }
                }

                // Matches names ending in ".log" or ".log.N", e.g. "client.log" and
                // "client.log.3", but not "client.log.bak".
                regex = new Regex(LOGFILE_REGEX);
                //Get all log files in this directory
                foreach (string file in Directory.GetFiles(logsDirectory))
                {
                    string filename = Path.GetFileName(file);
                    if (regex.IsMatch(filename))
                    {
                        // No catch here, unlike the database loop: a locked log file aborts the
                        // whole send and is only logged by the outer handler.
                        archive.AddFile(file);
                    }
                }
                try
                {
                    MAPI mapi = new MAPI();
                    mapi.AddRecipientTo(GetSupportEmailAddress());
                    mapi.AddAttachment(zipFilename);
                    string messageSubject = string.Format(CultureInfo.CurrentCulture,
                                                          Messages.IssueReport_Subject,
                                                          uiLocator.UISettings.Computer,
                                                          uiLocator.UISettings.Email);
                    mapi.SendMail(messageSubject, Messages.IssueReport_Content);
                    // We are deleting archive once mail is sent
                    // Please note that this does not play well for the case
                    // when user has an email client whis is not supporting MAPI
                    // and thus all what Dordalor client can do is to open the client
                    // with the new message and then let the archive sit on the disk silently
                    // until the OS will purge it
                    // For some reason threredn is interrupting itself in this case even not
                    // throwing the exception.
                    try
                    {
                        // If the mail client only opened a draft, the attachment may still be
                        // needed, so a failed delete is ignored.
                        File.Delete(zipFilename);
                    }
                    catch { }
                }
                catch (Exception e)
                {
                    log.Error("Can not open a draft email, opening explorer instead", e);
                    // Opens the folder that holds the archive so the user can attach it by hand.
                    uiLocator.Launcher.LaunchFolder(Path.GetDirectoryName(logFileName));
                }
            }
            catch (Exception e)
            {
                log.Error("Can not email log files", e);
            }
        }

        /// <summary>
        /// Uses the address from company policy when one is set; a missing policy, a failed lookup
        /// or an empty address all fall back to the built-in default.
        /// </summary>
        private string GetSupportEmailAddress()
        {
            Policy policy = null;
            try
            {
                policy = uiLocator.SyncService.GetCompanyPolicy();
            }
            catch (Exception e)
            {
                log.Warn("Company policy is not available", e);
            }
            return (policy == null
                || string.IsNullOrEmpty(policy.EmailAddressToSendLogs))
                ? DEFAULT_SUPPORT_EMAIL_ADDRES
                : policy.EmailAddressToSendLogs;
        }
    }
}
