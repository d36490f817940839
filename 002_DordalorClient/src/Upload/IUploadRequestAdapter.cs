using System;
using System.IO;
using System.Net;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// Abstractions and utilities for accessing an Upload of a part of a file and decoding the response
    /// </summary>
    public interface IUploadRequestAdapter
    {
        TimeSpan Timeout { get; }

        /// <summary>
        /// streamAction receives the request stream and the boundary bytes. WriteFormPair takes the
        /// same two, so it can be called from inside the action.
        /// </summary>
        IUploadResponse Execute(
            Cache.TrackedFile trackedFile,
            string url,
            StorageEndpoint storageEndpoint,
            WebHeaderCollection headers,
            Action<Stream, byte[]> streamAction,
            bool keepAlive);

        void WriteFormPair(Stream stream, byte[] boundary, string name, string value);

        /// <summary>
        /// Exposes the status code that marks a partial upload waiting for more data.
        /// </summary>
        int ResumeIncompleteStatusCode { get; }
    }
}
