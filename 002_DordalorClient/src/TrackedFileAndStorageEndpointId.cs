/*
 * Immutable pair of a tracked file and a storage endpoint Guid; with no Equals override, instances
 * compare by reference.
 */
using System;

using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    public class TrackedFileAndStorageEndpointId
    {
        readonly TrackedFile trackedFile;
        readonly Guid storageEndpointId;

        public TrackedFileAndStorageEndpointId(TrackedFile trackedFile, Guid storageEndpointId)
        {
            this.trackedFile = trackedFile;
            this.storageEndpointId = storageEndpointId;
        }

        public TrackedFile TrackedFile => trackedFile;

        public Guid StorageEndpointId => storageEndpointId;
    }
}
