/*
 * Batches folder and file modifications into read-only lists. Two params constructors build a
 * message holding only folder changes or only file changes by passing an empty array for the other
 * kind. Equals compares both lists, using each modification's item Id as the key.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;
using Dordalor.Client.Sync;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dordalor.Client
{
	public class SyncDataModifiedMessage
	{
		public SyncDataModifiedMessage(IEnumerable<ItemModification<TrackedFolder>> folderModifications, IEnumerable<ItemModification<TrackedFile>> fileModifications)
		{
			// ToList copies the input, so the read-only wrapper is not backed by the caller's
			// collection.
			FolderModifications = new ReadOnlyCollection<ItemModification<TrackedFolder>>(folderModifications.ToList());
			FileModifications = new ReadOnlyCollection<ItemModification<TrackedFile>>(fileModifications.ToList());
		}
		public SyncDataModifiedMessage(params ItemModification<TrackedFolder>[] folderModifications) : this(folderModifications, new ItemModification<TrackedFile>[] { }) { }

		public SyncDataModifiedMessage(params ItemModification<TrackedFile>[] filerModifications) : this(new ItemModification<TrackedFolder>[] { }, filerModifications) { }

		public ReadOnlyCollection<ItemModification<TrackedFolder>> FolderModifications { get; private set; }
		public ReadOnlyCollection<ItemModification<TrackedFile>> FileModifications { get; private set; }

		public Boolean IsEmpty
		{
			get
			{
				// True only when both lists hold zero entries.
				return FileModifications.Count == 0 && FolderModifications.Count == 0;
			}
		}

		public override bool Equals(object obj)
		{
			var other = this;
			var another = obj as SyncDataModifiedMessage;
			// A modification is keyed by its Original item's Id, or by the New item's Id when
			// Original is null, so both lists must hold entries where at least one side is set.
			return (another != null
				&& other.FolderModifications.SortedSequenceEqual(another.FolderModifications, m => m.Original != null ? m.Original.Id : m.New.Id)
				&& other.FileModifications.SortedSequenceEqual(another.FileModifications, m => m.Original != null ? m.Original.Id : m.New.Id)
			);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
