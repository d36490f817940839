using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Reading driver records out of the request buffer.
    /// </summary>
    public static class ArraySegmentEx
    {
        /// <summary>
        /// Copies the structure that starts the segment out of it.
        /// </summary>
        public static unsafe T BlitTo<T>(ArraySegment<byte> segment) where T : struct
        {
            if (segment.Count < Marshal.SizeOf(typeof(T)))
            {
                throw new ArgumentException($"{segment.Count} bytes cannot hold a {typeof(T).Name}", nameof(segment));
            }

            fixed (byte* start = &segment.Array[segment.Offset])
            {
                return (T)Marshal.PtrToStructure(new IntPtr(start), typeof(T));
            }
        }

        /// <summary>
        /// The count bytes at offset within the segment.
        /// </summary>
        public static ArraySegment<byte> SubSegment(this ArraySegment<byte> segment, int offset, int count)
        {
            if (offset < 0 || count < 0 || offset + count > segment.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(count), $"{offset}+{count} lies outside the {segment.Count} bytes of the request");
            }

            return new ArraySegment<byte>(segment.Array, segment.Offset + offset, count);
        }
    }
}
