/*
 * Groups tracked files that share one hash and length for upload to a single storage endpoint. The
 * constructor copies the files into an array, takes the hash and length from the first file and
 * rejects the set if any file differs. Equality then requires the same endpoint, the same hash and
 * length, and the same files once ordered by Id.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Hash;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client
{
	public class FilesForUploadByHash
	{
		private readonly TrackedFile[] trackedFiles;
		private readonly Guid storageEndpointId;
		private readonly HashAndLength hashAndLength;

		public FilesForUploadByHash(Guid storageEndpointId, IEnumerable<TrackedFile> trackedFiles)
		{
			this.storageEndpointId = storageEndpointId;
			this.trackedFiles = trackedFiles.ToArray<TrackedFile>();
			// First throws InvalidOperationException on an empty sequence; a first file without a
			// hash raises ArgumentNullException, and Length.Value throws if its length is missing.
			TrackedFile trackedFile = this.trackedFiles.First<TrackedFile>();
			if (!trackedFile.Hash.HasValue)
				throw new ArgumentNullException(Properties.Resources.FilesForUploadByHash_File_Hash_cannot_be_null_);
			this.hashAndLength = new HashAndLength(trackedFile.Hash.Value, trackedFile.Length.Value);
			// A file fails when its hash is null, its hash differs or its length differs; with the
			// first file at hash H and length 10, a later file of length 12 raises
			// ArgumentException.
			if (this.trackedFiles.Any<TrackedFile>(cf =>
				{
					Sha256Hash? hash = cf.Hash;
					Sha256Hash expectedHash = this.hashAndLength.Hash;
					if (((hash.HasValue ? (hash.HasValue ? (hash.GetValueOrDefault() != expectedHash ? 1 : 0) : 0) : 1) | (cf.Length != this.hashAndLength.Length ? 1 : 0)) == 0)
						return cf.Length != this.hashAndLength.Length;
					return true;
				}))
				throw new ArgumentException(Properties.Resources.FilesForUploadByHash_TrackedFiles_passed_in_to_this_method_must_have_the_same_hash_and_length_);
		}

		public IEnumerable<TrackedFile> TrackedFiles
		{
			get
			{
				// Yielding through an iterator hands out the files without exposing the backing
				// array itself.
				foreach (TrackedFile trackedFile in this.trackedFiles)
					yield return trackedFile;
			}
        }

		public Guid StorageEndpointId
		{
			get
			{
				return this.storageEndpointId;
			}
		}

		public HashAndLength HashAndLength
		{
			get
			{
				return this.hashAndLength;
			}
		}

		public override int GetHashCode()
		{
			return this.hashAndLength.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			FilesForUploadByHash filesForUploadByHash = obj as FilesForUploadByHash;
			if (filesForUploadByHash != null && this.storageEndpointId == filesForUploadByHash.storageEndpointId && this.hashAndLength == filesForUploadByHash.hashAndLength)
				return this.trackedFiles.OrderBy<TrackedFile, long>(cf => cf.Id).SequenceEqual<TrackedFile>(filesForUploadByHash.trackedFiles.OrderBy<TrackedFile, long>(cf => cf.Id));
			return false;
		}

		public override string ToString()
		{
			return this.trackedFiles.First<TrackedFile>().SyncPath.CalculateOriginalPath();
		}
	}
}
