using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using Dordalor.Client.UI.WPF.Interop;

namespace Dordalor.Client.UI.WPF.Media.Animations
{
    /// <summary>
    /// Defines a snap line animation over x or y axis to cursor position.
    /// </summary>
    internal sealed class CursorSnapAnimation : DoubleAnimationBase
    {
        private readonly CursorSnapAnimationAxis axis;
        private readonly double origin;
        private readonly IntPtr windowHandle;
        private readonly double offset;

        /// <summary>
        /// Initializes a new instance of the <see cref="CursorSnapAnimation" /> class.
        /// </summary>
        /// <param name="axis">Axis defines while to detect snap for.</param>
        /// <param name="origin">Initial position of the snap animation.</param>
        /// <param name="windowHandle">Window hanlde for getting cursor position.</param>
        public CursorSnapAnimation(CursorSnapAnimationAxis axis, double origin, IntPtr windowHandle)
        {
            this.axis = axis;
            this.origin = origin;
            this.windowHandle = windowHandle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CursorSnapAnimation" /> class.
        /// </summary>
        /// <param name="axis">Axis defines while to detect snap for.</param>
        /// <param name="origin">Initial position of the snap animation.</param>
        /// <param name="windowHandle">Window hanlde for getting cursor position.</param>
        /// <param name="offset">Desired offset from cursor</param>
        public CursorSnapAnimation(CursorSnapAnimationAxis axis, double origin, IntPtr windowHandle, double offset)
            : this(axis, origin, windowHandle)
        {
            this.offset = offset;
        }

        /// <summary>
        /// Freezable clones are built here, so every field, offset included, has to be passed on.
        /// Otherwise a clone would lose it.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new CursorSnapAnimation(this.axis, this.origin, this.windowHandle, this.offset);
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
        {
            Point cursorPosition = new Point();
            try
            {
                cursorPosition = MouseInterop.GetCursorPosition(this.windowHandle);
            }
            catch (Win32Exception)
            {
                // Helpful in case of UTs where window handle is not available.
            }
            
            // A zero point, from a failed lookup or from the cursor at the screen corner, leaves
            // the destination value as the target.
            double position = defaultDestinationValue;

            double currentValue = position;
            if (cursorPosition != default(Point))
            {
                switch (this.axis)
                {
                    case CursorSnapAnimationAxis.Horizontal:
                        position = cursorPosition.X;
                        break;
                    case CursorSnapAnimationAxis.Vertical:
                        position = cursorPosition.Y;
                        break;
                }
            }

            // With no progress, the result is defaultDestinationValue, not a cursor position.
            double? animationProgress = animationClock.CurrentProgress;
            if (animationProgress.HasValue)
            {
                // Linear move from origin to cursor plus offset. Example: origin 100, cursor 300,
                // offset 10, progress 0.5 gives 100 + 210 × 0.5 = 205.
                currentValue = this.origin + ((position + this.offset - this.origin) * animationProgress.Value);
            }

            return currentValue;
        }
    }
}
