/*
 * Chart segment tagged with a StorageSegmentType; it compares by that type's enum order and uses
 * the type's name as Id, so it can only be compared with other StorageSegments.
 */
using System;

namespace Dordalor.Client.UI.WPF.Data
{
    sealed class StorageSegment : DiagramSegment
    {
        public StorageSegment(StorageSegmentType type, long value) : base(value)
        {
            Type = type;
        }

        public override int CompareTo(DiagramSegment other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            return Type.CompareTo(((StorageSegment)other).Type);
        }

        public override string Id
        {
            get { return Type.ToString(); }
        }

        public StorageSegmentType Type
        {
            get; private set;
        }
    }
}
