using System.Windows;

namespace Dordalor.Client.Input
{
    /// <summary>
    /// A mouse event as published to the in-use tracker: what happened and where on the screen.
    /// </summary>
    public sealed class MouseInputEventParams
    {
        public MouseInputEventParams(MouseInputType type, Point point)
        {
            Type = type;
            Point = point;
        }

        public MouseInputType Type { get; }

        public Point Point { get; }
    }
}
