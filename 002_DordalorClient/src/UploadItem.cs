/*
 * Immutable record pairing one content hash, byte length and storage endpoint id with the tracked
 * files that share them. The first constructor takes the hash and length from the first tracked
 * file, so the sequence must be non-empty and that file must have a hash. The second constructor
 * takes all three values from a combined key. Both copy the files into an array when constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Cache;
using Dordalor.Client.Hash;

namespace Dordalor.Client
{
	public class UploadItem
	{
		private readonly Sha256Hash hash;
		private readonly long length;
		private readonly Guid storageEndpointId;
		private readonly TrackedFile[] trackedFiles;

		public UploadItem(Guid storageEndpointId, IEnumerable<TrackedFile> trackedFiles)
		{
			this.storageEndpointId = storageEndpointId;
			this.trackedFiles = trackedFiles.ToArray();
			// First throws on an empty sequence. Only this file's hash and length are used, and
			// the other files are not compared with it.
			TrackedFile firstTrackedFile = this.trackedFiles.First();
			if (!firstTrackedFile.Hash.HasValue)
			{
				throw new ArgumentNullException("TrackedFile Hash null");
			}
			this.hash = firstTrackedFile.Hash.Value;
			this.length = firstTrackedFile.Length.Value;
		}

		public UploadItem(HashAndLengthAndStorageEndpointId hashAndLengthAndStorageEndpointId, IEnumerable<TrackedFile> trackedFiles)
		{
			this.hash = hashAndLengthAndStorageEndpointId.Hash;
			this.length = hashAndLengthAndStorageEndpointId.Length;
			this.storageEndpointId = hashAndLengthAndStorageEndpointId.StorageEndpointId;
			this.trackedFiles = trackedFiles.ToArray();
		}

		public Sha256Hash Hash
		{
			get { return this.hash; }
		}

		public long Length
		{
			get { return this.length; }
		}

		public Guid StorageEndpointId
		{
			get { return this.storageEndpointId; }
		}

		public IEnumerable<TrackedFile> TrackedFiles
		{
			get { return trackedFiles.Enumerate(); }
		}
	}
}
