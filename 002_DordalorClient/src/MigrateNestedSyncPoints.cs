/*
 * Message listing nested sync points to migrate together with a CSV string. The constructor copies
 * the incoming sequence into an array, so later changes to the caller's collection do not reach
 * it. Equals compares the list in order plus the CSV, while GetHashCode sums the per-item hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client
{
	public class MigrateNestedSyncPoints
	{
		private readonly IEnumerable<NestedSyncPointInfo> nestedSyncPoints;
		private readonly string nestingCSV;

		public MigrateNestedSyncPoints(IEnumerable<NestedSyncPointInfo> nestedSyncPoints, string nestingCSV)
		{
			// ToArray evaluates a lazy query once, here; a null sequence throws at construction.
			this.nestedSyncPoints = nestedSyncPoints.ToArray();
			this.nestingCSV = nestingCSV;
		}

		public IEnumerable<NestedSyncPointInfo> NestedSyncPoints
		{
			get
			{
				return this.nestedSyncPoints.Enumerate();
			}
		}

		public string NestingCSV
		{
			get
			{
				return nestingCSV;
			}
		}

		/// <summary>
		/// Equality of an entry uses the name and path but ignores the owner ID; the hash uses only
		/// the path, which equal entries always share.
		/// </summary>
		public class NestedSyncPointInfo
		{
			private readonly string syncPointName;
			private readonly Guid ownerID;
			private readonly string path;

			public NestedSyncPointInfo(string syncPointName, Guid ownerID, string path)
			{
				this.syncPointName = syncPointName;
				this.ownerID = ownerID;
				this.path = path;
			}

			public string SyncPointName
			{
				get
				{
					return syncPointName;
				}
			}

			public Guid OwnerID
			{
				get
				{
					return ownerID;
				}
			}

			public string Path
			{
				get
				{
					return path;
				}
			}

			public override int GetHashCode()
			{
				return path.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				NestedSyncPointInfo other = obj as NestedSyncPointInfo;
				return other != null &&
					syncPointName == other.syncPointName &&
					path == other.path;
			}
		}

		public override int GetHashCode()
		{
			// unchecked lets the sum wrap instead of throwing; because addition ignores order,
			// item hashes 3 and 5 give 8 either way, so reordered lists hash alike even though
			// SequenceEqual treats them as different.
			return nestedSyncPoints.Aggregate(0, (sum, info) => unchecked(sum + info.GetHashCode()));
		}

		public override bool Equals(object obj)
		{
			MigrateNestedSyncPoints other = obj as MigrateNestedSyncPoints;
			return other != null &&
				nestedSyncPoints.SequenceEqual(other.nestedSyncPoints) &&
				nestingCSV == other.nestingCSV;
		}
	}
}
