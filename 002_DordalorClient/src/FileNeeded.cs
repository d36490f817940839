/*
 * Turns a REST file record into an immutable description of a file a sync point needs, holding the
 * combined virtual path, a sync state and UTC timestamps parsed from round-trip strings. Value
 * equality compares every field except syncPath, and both the Id and ToString take the form
 * "syncPointId:virtualPath".
 */
namespace Dordalor.Client {
	using System;
	using System.Globalization;
	using Rest;
	using Cache;
	
	public class FileNeeded:IHasId<string> {
		public readonly long SyncPointId;
		
		public readonly string VirtualPath;
		
		public readonly string Filename;
		
		public readonly long Length;
		
		public readonly DateTime CreationTimeUtc;
		
		public readonly DateTime LastWriteTimeUtc;
		
		public readonly long LatestVersionId;
		
		public readonly SyncState SyncState;
		
		public readonly SyncPath syncPath;
		
		/// <summary>
		/// Throws when the filename is null or empty. syncPath is optional and stays null when it
		/// is not given.
		/// </summary>
		public FileNeeded(Rest.File file, SyncPath syncPath = null) {
			if(string.IsNullOrEmpty(file.Filename))
				throw new NullReferenceException("name");
			SyncPointId = file.SyncpointId;
			Length = file.Length;
			LatestVersionId = file.LatestVersionId;
			Filename = file.Filename;
			VirtualPath = PathUtil.CombineVirtualPath(file.VirtualPath, file.Filename);
			// Every status other than Added maps to Updated.
			SyncState = file.Status == FileStatus.Added
				? SyncState.Added
				: SyncState.Updated;
			this.syncPath = syncPath;
			DateTime dt;
			// Uses the "o" round-trip format. A string that is missing or fails to parse gives
			// DateTime.MinValue, and a parsed value is converted to UTC.
			if(DateTime.TryParseExact(file.CreationTimeUtc, "o", CultureInfo.InvariantCulture,
				DateTimeStyles.None, out dt)) {
				CreationTimeUtc = dt.ToUniversalTime();
			} else {
				CreationTimeUtc = DateTime.MinValue;
			}
			if(DateTime.TryParseExact(file.LastWriteTimeUtc, "o", CultureInfo.InvariantCulture,
				DateTimeStyles.None, out dt)) {
				LastWriteTimeUtc = dt.ToUniversalTime();
			} else {
				LastWriteTimeUtc = DateTime.MinValue;
			}
		} // .ctor
		
		public override string ToString() {
			return string.Format("{0}:{1}", SyncPointId, VirtualPath);
		} // ToString
		
		/// <summary>
		/// For example, SyncPointId 5 with VirtualPath "/docs/a.txt" gives "5:/docs/a.txt".
		/// </summary>
		string IHasId<string>.Id {
			get {
				return string.Format("{0}:{1}", SyncPointId, VirtualPath);
			}
		} // IHasId<string>.Id
		
		public override bool Equals(object obj) {
			return obj.IfIs<FileNeeded>(other => this == other);
		} // Equals
		
		public override int GetHashCode() {
			// Hashing only LatestVersionId stays consistent with ==, because equal instances
			// always share it.
			return LatestVersionId.GetHashCode();
		} // GetHashCode
		
		public static bool operator ==(FileNeeded l, FileNeeded r) {
			// Two nulls are equal, and null against a non-null value is unequal.
			if(ReferenceEquals(null, l))
				return ReferenceEquals(null, r);
			if(ReferenceEquals(null, r))
				return false;
			return l.SyncPointId == r.SyncPointId
				&& l.VirtualPath == r.VirtualPath
				&& l.Filename == r.Filename
				&& l.Length == r.Length
				&& l.CreationTimeUtc == r.CreationTimeUtc
				&& l.LastWriteTimeUtc == r.LastWriteTimeUtc
				&& l.LatestVersionId == r.LatestVersionId
				&& l.SyncState == r.SyncState;
		} // operator ==
		
		public static bool operator !=(FileNeeded l, FileNeeded r) {
			return !(l == r);
		} // operator !=
	} // FileNeeded
} // Dordalor.Client
