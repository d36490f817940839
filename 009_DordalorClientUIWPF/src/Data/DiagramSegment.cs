/*
 * Abstract base for chart segments that holds a size Value, rejected when negative, and leaves
 * ordering and the string Id to subclasses, which derive both from a segment type.
 */
using System;

namespace Dordalor.Client.UI.WPF.Data
{
    abstract class DiagramSegment : IComparable<DiagramSegment>
    {
        public long Value { get; private set; }

        protected DiagramSegment(long value)
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException("value", value, "Value must be equal to or greater than zero");
            }

            Value = value;
        }

        public abstract int CompareTo(DiagramSegment other);

        public abstract string Id { get; }
    }
}
