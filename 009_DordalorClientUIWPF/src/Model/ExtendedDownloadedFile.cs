using System;
using System.IO;
using log4net;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.Model
{
    /// <summary>
    /// One row in the recently downloaded list: either a real file or a placeholder message row,
    /// which has no file path.
    /// </summary>
    public class ExtendedDownloadedFile
    {
        private static ILog log = LogManager.GetLogger(typeof(System.Windows.Application));
        private readonly UILocator uiLocator;
        private readonly Dordalor.Client.Service.DownloadedFile downloadedFile;
        private static readonly int NR_CHARS_TO_DISPLAY_FOR_FILENAME = 48;
        private static readonly int NR_CHARS_TO_DISPLAY_FOR_EMPTYMESSAGE = 50;

        private readonly bool emptyMessage;

        private string fileName;

        private readonly DateTime downloadTimeStamp;

        /// <summary>
        /// To have uniform way of accessing data in the weird long list that may contain messages (as opposed to items), this constructor should be used for messages.
        /// </summary>
        /// <param name="uiLocator">The UILocator instance.</param>
        public ExtendedDownloadedFile(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            this.emptyMessage = true;
            // The placeholder wraps a downloaded file with a null path, so CompleteFilePath is
            // null and TimeDifference returns an empty string.
            this.downloadedFile = new Dordalor.Client.Service.DownloadedFile(null, null, new SyncPointId(), false);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="downloadedFile">Downloaded file.</param>
        /// <param name="uiLocator">The UILocator instance.</param>
        public ExtendedDownloadedFile(Dordalor.Client.Service.DownloadedFile downloadedFile, UILocator uiLocator)
            : this(uiLocator)
        {
            this.downloadedFile = downloadedFile;
            this.emptyMessage = false;
            this.fileName = Path.GetFileName(downloadedFile.Path);
            // The timestamp is the moment this object is created, not the moment the file finished
            // downloading.
            this.downloadTimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Displays the complete Path of a downloaded file.
        /// </summary>
        public string CompleteFilePath
        {
            get
            {
                return this.downloadedFile.Path;
            }
        }

        /// <summary>
        /// Displays the filename of a file.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Helper function
        /// </summary>
        public int NrCharsToDisplay
        {
            get
            {
                // Message rows get 50 characters and file names 48.
                return this.EmptyMessage ? ExtendedDownloadedFile.NR_CHARS_TO_DISPLAY_FOR_EMPTYMESSAGE : ExtendedDownloadedFile.NR_CHARS_TO_DISPLAY_FOR_FILENAME;
            }
        }

        /// <summary>
        /// Returns whether this ExtendedDownloadedFile contains an empty message for display purposes only.
        /// </summary>
        public bool EmptyMessage
        {
            get
            {
                return this.emptyMessage;
            }
        }

        public SyncPointId SyncPointId
        {
            get { return this.downloadedFile.SyncPointId; }
        }

        /// <summary>
        /// Displays how much time elapsed after the downloading of the associated file.
        /// </summary>
        public string TimeDifference
        {
            get
            {
                if (String.IsNullOrEmpty(this.CompleteFilePath))
                {
                    return "";
                }
                else
                {
                    /// Time format resembles the same used in, for example, Microsoft Outlook.
                    TimeSpan timeBetweenNows = DateTime.Now - this.downloadTimeStamp;
                    // Picks the largest unit that is nonzero, e.g. 1 day 5 hours shows the
                    // single-day text, 3 hours 20 minutes shows 3 hours. Days == 1 must be tested
                    // before Hours because Hours ignores whole days.
                    if (timeBetweenNows.Days > 1)
                    {
                        return String.Format(Messages.RecentlyDownloadedFileTimeMark_DaysFormat, timeBetweenNows.Days);
                    }
                    else if (timeBetweenNows.Days == 1)
                    {
                        return Messages.RecentlyDownloadedFileTimeMark_Day;
                    }
                    else if (timeBetweenNows.Hours > 1)
                    {
                        return String.Format(Messages.RecentlyDownloadedFileTimeMark_HoursFormat, timeBetweenNows.Hours);
                    }
                    else if (timeBetweenNows.Hours == 1)
                    {
                        return Messages.RecentlyDownloadedFileTimeMark_Hour;
                    }
                    else if (timeBetweenNows.Minutes > 1)
                    {
                        return String.Format(Messages.RecentlyDownloadedFileTimeMark_MinutesFormat, timeBetweenNows.Minutes);
                    }
                    else if (timeBetweenNows.Minutes == 1)
                    {
                        return Messages.RecentlyDownloadedFileTimeMark_Minute;
                    }
                    else if (timeBetweenNows.Seconds > 1)
                    {
                        return String.Format(Messages.RecentlyDownloadedFileTimeMark_SecondsFormat, timeBetweenNows.Seconds);
                    }
                    else
                    {
                        // Covers 0 and 1 seconds with one text, passing the seconds value through
                        // to the format.
                        return String.Format(Messages.RecentlyDownloadedFileTimeMark_ASecondOrLessFormat, timeBetweenNows.Seconds);
                    }
                }
            }
        }

        private System.Windows.Media.ImageSource fileIcon;
        private bool fileIconExtracted;
        /// <summary>
        /// Displays the icon associated with the downloaded file.
        /// </summary>
        public System.Windows.Media.ImageSource FileIcon
        {
            get
            {
                // The icon is looked up at most once; the flag is set before the call, so after a
                // failure null is returned again without retrying.
                if (!this.fileIconExtracted)
                {
                    this.fileIconExtracted = true;
                    try
                    {
                        this.fileIcon = this.uiLocator.SystemIconManager.GetAssociatedIcon(this.CompleteFilePath);
                    }
                    catch (NullReferenceException ex)
                    {
                        // couldn't retrieve file icon from the file. Return null so as to show a default blank one.
                        log.Warn("Exception obtaining FileIcon", ex);
                        // Only NullReferenceException is caught here, and the result is null so
                        // the view can fall back to a default icon.
                        return null;
                    }
                }
                return this.fileIcon;
            }
        }

        public override string ToString()
        {
            return this.CompleteFilePath;
        }
    }
}
