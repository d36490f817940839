/*
 * Local storage chart segment that adds folder and file counts, both non-negative, to the base
 * size; its ordering and Id both come from its LocalStorageSegmentType, so segments sort in enum
 * order.
 */
using System;

namespace Dordalor.Client.UI.WPF.Data
{
    sealed class LocalStorageSegment : DiagramSegment
    {
        public LocalStorageSegment(LocalStorageSegmentType type, long value, long foldersCount, long filesCount) : base(value)
        {
            if (foldersCount < 0)
            {
                throw new ArgumentOutOfRangeException("foldersCount", foldersCount, "Value must be equal to or greater than zero");
            }

            if (filesCount < 0)
            {
                throw new ArgumentOutOfRangeException("filesCount", filesCount, "Value must be equal to or greater than zero");
            }

            Type = type;
            FoldersCount = foldersCount;
            FilesCount = filesCount;
        }

        public override int CompareTo(DiagramSegment other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Other must be a LocalStorageSegment; for any other DiagramSegment subclass the cast
            // throws InvalidCastException.
            return Type.CompareTo(((LocalStorageSegment)other).Type);
        }

        public override string Id
        {
            // Id is the enum member name, so two segments of the same type have the same Id.
            get { return Type.ToString(); }
        }

        public LocalStorageSegmentType Type { get; private set; }

        public long FoldersCount { get; private set; }

        public long FilesCount { get; private set; }
    }
}
