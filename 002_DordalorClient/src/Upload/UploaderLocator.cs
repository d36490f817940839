/*
 * Holds the upload pipeline's collaborators and channels as settable properties for other code to
 * read. The five channel properties start as named channels built from Constants.Channel names,
 * while the other services stay null until assigned.
 */
namespace Dordalor.Client.Upload
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using log4net;
    using Retlang.Channels;
    using Dordalor.Client.Bandwidth;
    using Dordalor.Client.Cache;
    using Dordalor.Client.Startup;
    using Dordalor.Client.Threading;

    public class UploaderLocator
    {
        public IChannel<FileUploadFailed> FileUploadFailed
        {
            get { return this.fileUploadFailed; }
            set { this.fileUploadFailed = value; }
        }

        public IChannel<FilesForUploadByHash> UploadError
        {
            get { return this.uploadError; }
            set { this.uploadError = value; }
        }

        public IUploadChecker UploadChecker { get; set; }

        public IUploader Uploader { get; set; }

        public IUploadRequestAdapter UploadRequestAdapter { get; set; }

        public IUploadStrategy UploadStrategy { get; set; }

        public IUploadTransfer UploadTransfer { get; set; }

        public IComparer<FilesForUploadByHash> UploadPriorityComparer { get; set; }

        /// <summary>
        /// Channel carrying files grouped by hash for upload; it is the first item Objects yields.
        /// </summary>
        public IChannel<FilesForUploadByHash> UploadFile {
            get { return this.uploadFile; }
            set { this.uploadFile = value; }
        }

        public IChannel<TrackedFile> UploadingFile {
            get { return this.uploadingFile; }
            set { this.uploadingFile = value; }
        }

        /// <summary>
        /// Defaults to one minute unless reassigned.
        /// </summary>
        public TimeSpan UploadTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public IChannel<IUploader> UploadQueueChanged
        {
            get { return this.uploadQueueChanged; }
            set { this.uploadQueueChanged = value;  }
        }

        public IThrottler UploadThrottler { get; set; }

        public ILog ErrorLog { get; set; }

        /// <summary>
        /// Channel defaults are created for each instance; assigning the matching property replaces
        /// the default.
        /// </summary>
        private IChannel<FileUploadFailed> fileUploadFailed =
            new NamedChannel<FileUploadFailed>(Constants.Channel.UploadFailed);

        private IChannel<FilesForUploadByHash> uploadError =
            new NamedChannel<FilesForUploadByHash>(Constants.Channel.UploadError);

        private IChannel<FilesForUploadByHash> uploadFile =
            new NamedChannel<FilesForUploadByHash>(Constants.Channel.FilesForUpload);

        private IChannel<TrackedFile> uploadingFile =
            new NamedChannel<TrackedFile>(Constants.Channel.UploadingFile);

        /// <summary>
        /// Yields ten members in a fixed order, read at enumeration time, so unset services appear
        /// as null. FileUploadFailed, UploadError, UploadQueueChanged and UploadTimeout are not
        /// included.
        /// </summary>
        public IEnumerable Objects {
            get {
                yield return this.UploadFile;
                yield return this.UploadChecker;
                yield return this.Uploader;
                yield return this.UploadRequestAdapter;
                yield return this.UploadStrategy;
                yield return this.UploadTransfer;
                yield return this.UploadPriorityComparer;
                yield return this.UploadingFile;
                yield return this.UploadThrottler;
                yield return this.ErrorLog;
            }
        }

        /// <summary>
        /// Exposed through UploadQueueChanged but not through Objects.
        /// </summary>
        private IChannel<IUploader> uploadQueueChanged =
            new NamedChannel<IUploader>(Constants.Channel.UploaderQueueChanged);
    }
}
