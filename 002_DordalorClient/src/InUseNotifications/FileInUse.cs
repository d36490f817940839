using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.InUseNotifications
{
    /// <summary>
    /// A file that is open or being edited in an Office application, on this machine or on another
    /// one, as the in-use tracker reports it.
    /// </summary>
    public sealed class FileInUse : IEquatable<FileInUse>
    {
        public FileInUse(SyncPath syncPath, OfficeAppType appType, FileInUseStatus status, bool currentMachine,
            Guid machineGuid, Guid userGuid, DateTime timestamp, long? fileVersionId)
        {
            SyncPath = syncPath ?? throw new ArgumentNullException(nameof(syncPath));
            AppType = appType;
            Status = status;
            CurrentMachine = currentMachine;
            MachineGuid = machineGuid;
            UserGuid = userGuid;
            Timestamp = timestamp;
            FileVersionId = fileVersionId;
        }

        public SyncPath SyncPath { get; }

        public OfficeAppType AppType { get; }

        public FileInUseStatus Status { get; }

        /// <summary>
        /// True when the file is in use on this machine.
        /// </summary>
        public bool CurrentMachine { get; }

        public Guid MachineGuid { get; }

        public Guid UserGuid { get; }

        public DateTime Timestamp { get; }

        /// <summary>
        /// The cloud version another machine saved, when a news feed update reported one.
        /// </summary>
        public long? FileVersionId { get; }

        public bool Equals(FileInUse other)
        {
            return other != null && Equals(SyncPath, other.SyncPath) && AppType == other.AppType && Status == other.Status
                && CurrentMachine == other.CurrentMachine && MachineGuid == other.MachineGuid && UserGuid == other.UserGuid
                && Timestamp == other.Timestamp && FileVersionId == other.FileVersionId;
        }

        public override bool Equals(object obj) => Equals(obj as FileInUse);

        public override int GetHashCode() => SyncPath.GetHashCode() ^ MachineGuid.GetHashCode() ^ (int)Status;

        public override string ToString() => $"{SyncPath} {AppType} {Status} on {(CurrentMachine ? "this machine" : MachineGuid.ToString())}";
    }
}
