using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// What a file in use is kept under: its path and the machine it is open on, so each machine
    /// has at most one entry per file.
    /// </summary>
    public struct FileInUseKey : IEquatable<FileInUseKey>
    {
        public FileInUseKey(SyncPath syncPath, Guid machineGuid)
        {
            SyncPath = syncPath;
            MachineGuid = machineGuid;
        }

        public SyncPath SyncPath { get; }

        public Guid MachineGuid { get; }

        public static FileInUseKey Create(FileInUse fileInUse)
        {
            return new FileInUseKey(fileInUse.SyncPath, fileInUse.MachineGuid);
        }

        public bool Equals(FileInUseKey other) => Equals(SyncPath, other.SyncPath) && MachineGuid == other.MachineGuid;

        public override bool Equals(object obj) => obj is FileInUseKey other && Equals(other);

        public override int GetHashCode() => (SyncPath?.GetHashCode() ?? 0) ^ MachineGuid.GetHashCode();
    }
}
