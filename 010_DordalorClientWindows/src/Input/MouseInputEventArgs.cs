/*
 * Immutable data for one mouse input event. The timestamp goes to SystemEventArgs, while the input
 * type and the WPF Point are kept in read-only fields. Only this assembly can construct it.
 */
using System.Windows;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Windows.Input
{
    public sealed class MouseInputEventArgs : SystemEventArgs
    {
        private readonly MouseInputType type;
        private readonly Point point;

        internal MouseInputEventArgs(int timestamp, MouseInputType type, Point point)
            : base(timestamp)
        {
            this.type = type;
            this.point = point;
        }

        public MouseInputType Type
        {
            get { return type; }
        }

        public Point Point
        {
            get { return point; }
        }
    }
}
