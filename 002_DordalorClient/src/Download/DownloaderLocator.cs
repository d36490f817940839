/*
 * Bundles the downloader's shared services and its publish channels into one settable object, so
 * components take a single dependency. Each channel property starts as a NamedChannel with its own
 * name and may be replaced through its setter. Objects yields the eight service properties for
 * disposal but none of the channels.
 */
using System;
using System.Collections;

using Retlang.Channels;

using log4net;

using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Events;
using Dordalor.Client.IO;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Upload;
using Dordalor.Client.Bandwidth;

using Dordalor.Client.Sync;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Download
{
    /// <summary>
    /// This class provides common members specific to the Downloader.  Use this
    /// at instance scope to cut down on the number of constructor params.
    /// </summary>
    public class DownloaderLocator
    {
        #region Core Services
        /// <summary>
        /// The core service properties start as null and are only set by whoever builds the
        /// locator. Objects yields them whether or not they were set.
        /// </summary>
        public IDownloadController DownloadController { get; set; }
        public IDownloader Downloader { get; set; }
        public IDownloadRequestAdapter DownloadRequestAdapter { get; set; }
        public IDownloadStrategy DownloadStrategy { get; set; }
        public IDownloadTransfer DownloadTransfer { get; set; }
        public IThrottler DownloadThrottler { get; set; }

        /// <summary>
        /// The log shared by the download classes for download errors and warnings.
        /// </summary>
        public ILog ErrorLog { get; set; }
        
        public IDirectoryCreator DirectoryCreator { get; set; }

        #endregion

        #region Communication Channels that we Publish On

        /// <summary>
        /// Every channel below is given a name string at construction. A replacement channel
        /// assigned through the setter takes its place for all later publishers and subscribers.
        /// </summary>
        public IChannel<TrackedFile> DownloadingFile
        {
            get;
            set;
        } = new NamedChannel<TrackedFile>(g.awv.jty());

        public IChannel<FileDownloadErrorMessage> FileDownloadError
        {
            get;
            set;
        } = new NamedChannel<FileDownloadErrorMessage>(g.awv.jtz());

        public IChannel<TrackedFile> DownloadingComplete
        {
            get;
            set;
        } = new NamedChannel<TrackedFile>(g.awv.jua());

        public IChannel<Object> AllDownloadingComplete
        {
            get;
            set;
        } = new NamedChannel<object>(g.awv.jub());

        public IChannel<DownloadsAvailableMessage> DownloadsAvailable
        {
            get;
            set;
        } = new NamedChannel<DownloadsAvailableMessage>(g.awv.juc());

        public IChannel<TrackedFile> FileRemovedFormCurrentDownloads
        {
            get;
            set;
        } = new NamedChannel<TrackedFile>(g.awv.jud());

        public IChannel<TrackedFile> FileUpdatedBypassingDownloadController
        {
            get;
            set;
        } = new NamedChannel<TrackedFile>(g.awv.jue());

		public IChannel<Object> DownloadQueueEmpty
        {
            get;
            set;
        } = new NamedChannel<Object>(g.awv.juf());

        /// <summary>
        /// Separate channels carry a full disk and low disk space, each with its own message type.
        /// </summary>
        public IChannel<DiskFullMessage> DiskIsFull
        {
            get;
            set;
        } = new NamedChannel<DiskFullMessage>(g.awv.jug());

        public IChannel<DiskSpaceLow> DiskSpaceLow
        {
            get;
            set;
        } = new NamedChannel<DiskSpaceLow>(g.awv.juh());
 
        /// <summary>
        /// Carries a file together with a position value as its download progresses.
        /// </summary>
        public IChannel<TrackedFileAndPosition> DownloadDataTransferred
        {
            get;
            set;
        } = new NamedChannel<TrackedFileAndPosition>(g.awv.jui());

        public IChannel<DriveDownloadReadyMessage> DriveDownloadReady
        {
            get;
            set;
        } = new NamedChannel<DriveDownloadReadyMessage>(g.awv.juj());

        public IChannel<TrackedFolder> DriveFolderReady
        {
            get;
            set;
        } = new NamedChannel<TrackedFolder>(g.awv.juk());

        #endregion

        #region Disposable

        /// <summary>
        /// Yields the eight service properties in declaration order, including any that are still
        /// null. The channels are not included.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return DownloadController;
                yield return Downloader;
                yield return DownloadRequestAdapter;
                yield return DownloadStrategy;
                yield return DownloadTransfer;
                yield return DownloadThrottler;
                yield return ErrorLog;
                yield return DirectoryCreator;
            }
        }
        #endregion
    }
}
