using System;
using System.Collections.Generic;
using System.Globalization;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// Identifies the in-use status of one file, in one sync point, as reported by one machine.
    /// </summary>
    public struct FileInUseSequenceKey : IEquatable<FileInUseSequenceKey>
    {
        public FileInUseSequenceKey(long cloudFileId, SyncPointId syncPointId, Guid machineId)
        {
            CloudFileId = cloudFileId;
            SyncPointId = syncPointId;
            MachineId = machineId;
        }

        public long CloudFileId { get; }
        public SyncPointId SyncPointId { get; }
        public Guid MachineId { get; }

        public bool Equals(FileInUseSequenceKey other)
        {
            return CloudFileId == other.CloudFileId && SyncPointId.Equals(other.SyncPointId) && MachineId == other.MachineId;
        }

        public override bool Equals(object obj)
        {
            return obj is FileInUseSequenceKey && Equals((FileInUseSequenceKey)obj);
        }

        public override int GetHashCode()
        {
            return CloudFileId.GetHashCode() ^ SyncPointId.GetHashCode() ^ MachineId.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "file {0} in {1} from {2}", CloudFileId, SyncPointId, MachineId);
        }
    }

    /// <summary>
    /// The sequence numbers of in-use status updates exchanged with one event server. Each machine
    /// numbers its updates of a file upwards; an update whose number is not above the last one
    /// seen for that machine and file is stale and is dropped.
    /// </summary>
    public sealed class FileInUseSequencer
    {
        private readonly Dictionary<FileInUseSequenceKey, long> sequences = new Dictionary<FileInUseSequenceKey, long>();

        public FileInUseSequencer(Guid eventServerId)
        {
            EventServerId = eventServerId;
        }

        public Guid EventServerId { get; }

        /// <summary>
        /// The next number for an update this machine sends; false once the numbers are used up.
        /// </summary>
        public bool TryGenerateOutgoingSequence(FileInUseSequenceKey key, out long sequence)
        {
            long last;
            sequences.TryGetValue(key, out last);
            if (last == long.MaxValue)
            {
                sequence = 0;
                return false;
            }
            sequence = last + 1;
            sequences[key] = sequence;
            return true;
        }

        /// <summary>
        /// True, and the number is kept, when the update is newer than the last one seen for its
        /// key.
        /// </summary>
        public bool ValidateAndUpdateSequence(FileInUseSequenceKey key, long sequence)
        {
            long last;
            if (sequences.TryGetValue(key, out last) && sequence <= last)
                return false;
            sequences[key] = sequence;
            return true;
        }

        /// <summary>
        /// Seeds the numbers of one file from the states a subscription reported, one per machine.
        /// </summary>
        public void SetFileSequences(SyncPointId syncPointId, long cloudFileId, IEnumerable<SubscriptionFileStatus> states)
        {
            foreach (var state in states)
            {
                if (state.Machine == null)
                    continue;
                sequences[new FileInUseSequenceKey(cloudFileId, syncPointId, state.Machine.Id)] = state.Sequence;
            }
        }

        public void Clear()
        {
            sequences.Clear();
        }
    }
}
