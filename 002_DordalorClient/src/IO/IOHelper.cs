/*
 * Turns an exception raised while handling a synced file into a log warning, a short reject reason
 * and, optionally, a published user alert. ProcessIOError sorts the exception by its type. For an
 * IOException it asks IsFileLocked, which checks the exception through the OS process utility and
 * then looks up the applications holding the file. GetAlert maps the resulting IOError to an
 * AlertMessage, which is published on the event bus.
 */
using System;
using System.Linq;
using Dordalor.Client.Cache;
using System.IO;
using Dordalor.Client.Resources;

namespace Dordalor.Client.IO
{
    public class IOHelper
    {
        /// <summary>
        /// Returns null for any IOError value not handled here, and ProcessIOError then publishes
        /// nothing; only the file-lock alert carries the application name.
        /// </summary>
        public static AlertMessage GetAlert(SyncPath syncPath, string application, IOError errorType)
        {
            AlertMessage alert = null;
            switch (errorType)
            {
                case IOError.FileLock:
                    alert = new AlertMessage(AlertType.FileOpenInApplication, syncPath, application);
                    break;
                case IOError.Unauthorized:
                    alert = new AlertMessage(AlertType.CantOverwriteReadOnlyFile, syncPath);
                    break;
                case IOError.PathTooLong:
                    alert = new AlertMessage(AlertType.FilenameTooLong, syncPath);
                    break;
                case IOError.Unknown:
                    alert = new AlertMessage(AlertType.CannotUpdateFileUnknownError, syncPath);
                    break;
            }
            return alert;
        }

        public static void ProcessIOError(ServiceLocator serviceLocator, SyncPath syncPath, Exception ioe, out string logReason, bool raiseAlert = true)
        {
			// Stays empty unless IsFileLocked fills it, so alerts for the other error kinds get no
			// application.
			var application = string.Empty;
            IOError ioError = IOError.Unknown;
            // Order matters: PathTooLongException derives from IOException, so it must be tested
            // before the general IOException branch or it would go through the lock check instead.
            if (ioe is UnauthorizedAccessException)
            {
                serviceLocator.Download.ErrorLog.Warn(string.Format(Strings.DownloadQueueItem_ProcessUnauthorizedError, syncPath), ioe);
                ioError = IOError.Unauthorized;
                logReason = Strings.DownloadQueueItem_RejectReason_Unauthorized;
            }
            else if (ioe is PathTooLongException)
            {
                serviceLocator.Download.ErrorLog.WarnFormat(Strings.DownloadQueueItem_ProcessDrownloadedFile_DestinationPathTooLong, syncPath);
                ioError = IOError.PathTooLong;
                logReason = Strings.DownloadQueueItem_RejectReason_PathTooLong;
            }
            else if (ioe is IOException)
            {
                if (IOHelper.IsFileLocked(serviceLocator, ioe, syncPath, out application))
                {
                    // The name can be empty when a lock is detected but the lookup finds no
                    // locking application, so a message without the application is logged instead.
                    if (!string.IsNullOrEmpty(application))
                    {
                        serviceLocator.Download.ErrorLog.WarnFormat(Strings.DownloadQueueItem_ProcessDrownloadedFile_DestinationFileIsLocked, syncPath, application);
                    }
                    else
                    {
                        serviceLocator.Download.ErrorLog.Warn(string.Format(Strings.DownloadQueueItem_DestinationFileIsLocked, syncPath), ioe);
                    }
                    ioError = IOError.FileLock;
                    logReason = Strings.DownloadQueueItem_RejectReason_FileLock;
                }
                else
                {
                    serviceLocator.Download.ErrorLog.WarnFormat(string.Format(Strings.DownloadQueueItem_DestinationFileIsLocked_With_Exception, syncPath), ioe);
                    ioError = IOError.Unknown;
                    logReason = Strings.DownloadQueueItem_RejectReason_Unknown;
                }
            }
            else
            {
                // Other exceptions still map to IOError.Unknown, so they raise the same generic
                // alert, but they report the Failure reason rather than the Unknown one.
                serviceLocator.Download.ErrorLog.WarnFormat(string.Format(Strings.DownloadQueueItem_ProcessUnknownError, syncPath), ioe);
                ioError = IOError.Unknown;
                logReason = Strings.DownloadQueueItem_RejectReason_Failure;
            }
            // logReason is set on every branch above, so the caller gets a reason even when no
            // alert is raised.
            if (raiseAlert)
            {
                AlertMessage alert = GetAlert(syncPath, application, ioError);
                if (alert != null)
                {
                    serviceLocator.Events.AlertMessage.Publish(alert);
                }
            }
        }

        public static bool IsFileLocked(ServiceLocator serviceLocator, Exception exception, SyncPath syncPath, out string applicationName)
        {
            applicationName = string.Empty;
            // If the exception does not indicate a lock, this returns false at once and skips the
            // application lookup.
            var result = serviceLocator.OS.ProcessUtil.IsFileLockedByApplication(exception);
            if (!result)
            {
                return result;
            }
            var applications = serviceLocator.OS.ProcessUtil.GetApplicationsLockingTheFile(syncPath);
            if (applications != null && applications.Any())
            {
                // Aggregate needs a non-empty sequence, which the Any check guarantees;
                // applications "A" and "B" give "A and B", and a single application gives just its
                // name.
                applicationName = applications.Select(p => p.ToString()).Aggregate((current, next) => current + " and " + next);
            }
            return result;
        }
    }
}
