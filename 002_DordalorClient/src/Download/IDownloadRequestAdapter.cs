/*
 * Declares a ranged download request that opens a stream from start to an optional end, returning
 * length, HTTP status, hash and node by out values.
 */
using System;
using System.IO;
using System.Net;
using log4net;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Download {
	public interface IDownloadRequestAdapter {
		Stream GetStream(string url, StorageEndpoint storageEndpoint, string storageEndpointToken, long start, long? end, bool keepAlive, out long? contentLength, out HttpStatusCode status, out Sha256Hash? hash, out string storageNodeGuid);
		TimeSpan Timeout { get; }
	}
}
