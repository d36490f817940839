/*
 * A WPF decorator that draws a rounded box with a triangular pointer on its left edge and places
 * its one child in the area to the right of the pointer. Dependency properties hold the brushes,
 * stroke thickness, corner radius and the pointer's size and position. A change to any of them
 * triggers a re-render, and a change to stroke thickness also triggers a re-arrange.
 * ArrangeOverride and OnRender both inset by half the stroke. OnRender clamps the pointer's height
 * and position, then traces a single closed figure that it fills with Background and outlines with
 * BorderBrush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    public class CalloutBorder : Decorator
    {
        #region Fields

        /// <summary>
        /// This is the smallest pointer height OnRender accepts, and also the fallback it uses when
        /// PointerHeigth is too small or too large.
        /// </summary>
        private const double DEFAULT_POINTER_HEIGTH = 20.0;
        /// <summary>
        /// PointerWidth defaults to this value. It is both the pointer's horizontal depth and the
        /// left offset of the box body and the child.
        /// </summary>
        private const double DEFAULT_POINTER_WIDTH = 10.0;

        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register("BorderBrush",
                                        typeof (Brush), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(null,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background",
                                        typeof (Brush), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(null,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// AffectsArrange is included because ArrangeOverride shrinks the child's rectangle by half
        /// of this value.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty =
            DependencyProperty.Register("BorderThinckness",
                                        typeof (double), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(0.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender |
                                                                      FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius",
                                        typeof (double), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(0.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PointerHeigthProperty =
            DependencyProperty.Register("PointerHeigth",
                                        typeof (double), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(DEFAULT_POINTER_HEIGTH,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PointerWidthProperty =
            DependencyProperty.Register("PointerWidth",
                                        typeof (double), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(DEFAULT_POINTER_WIDTH,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The magnitude gives the distance of the pointer tip along the left edge. A negative
        /// value measures it up from the bottom instead of down from the top. OnRender clamps the
        /// value.
        /// </summary>
        public static readonly DependencyProperty PointerPositionProperty =
            DependencyProperty.Register("PointerPosition",
                                        typeof (double), typeof (CalloutBorder),
                                        new FrameworkPropertyMetadata(0.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion

        #region Properties

        public Brush BorderBrush
        {
            get { return GetValue(BorderBrushProperty) as Brush; }
            set { SetValue(BorderBrushProperty, value); }
        }

        public Brush Background
        {
            get { return GetValue(BackgroundProperty) as Brush; }
            set { SetValue(BackgroundProperty, value); }
        }

        public double BorderThickness
        {
            get { return (double) GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public double CornerRadius
        {
            get { return (double) GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public double PointerHeigth
        {
            get { return (double) GetValue(PointerHeigthProperty); }
            set { SetValue(PointerHeigthProperty, value); }
        }

        public double PointerWidth
        {
            get { return (double) GetValue(PointerWidthProperty); }
            set { SetValue(PointerWidthProperty, value); }
        }

        public double PointerPosition
        {
            get { return (double) GetValue(PointerPositionProperty); }
            set { SetValue(PointerPositionProperty, value); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The child gets the area right of the pointer, shrunk on every side by half the stroke.
        /// For example, a size of 200x100 with PointerWidth 10 and BorderThickness 2 gives
        /// (10,0,190,100), which becomes (11,1,188,98). The full size is always returned.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (Child != null)
            {
                var contentRect = new Rect(PointerWidth, 0, arrangeSize.Width - PointerWidth, arrangeSize.Height);
                // The value is negative so that Inflate shrinks the rectangle rather than growing
                // it.
                double halfStrokeThickness = -1.0*BorderThickness/2.0;
                contentRect.Inflate(halfStrokeThickness, halfStrokeThickness);
                Child.Arrange(contentRect);
            }

            return arrangeSize;
        }       

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The outline rectangle is shrunk by half the stroke in the same way as the child's
            // rectangle in ArrangeOverride.
            var bounds = new Rect(0, 0, RenderSize.Width, RenderSize.Height);
            double halfStrokeThickness = -1.0*BorderThickness/2.0;
            bounds.Inflate(halfStrokeThickness, halfStrokeThickness);

            var geometry = new StreamGeometry();

            using (var ctx = geometry.Open())
            {
                double pointerHeigth;

                // For example, with a bounds height of 98, a PointerHeigth of 50 is kept, while 10
                // or 120 both become 20.
                if (PointerHeigth < DEFAULT_POINTER_HEIGTH || PointerHeigth >= bounds.Height)
                    pointerHeigth = DEFAULT_POINTER_HEIGTH;
                else
                    pointerHeigth = PointerHeigth;

                const int DELTA = 2;
                // These limits keep the pointer's base clear of the corner arcs, with DELTA adding
                // a 2-unit margin. For example, with bounds Y=1, Height=98, pointerHeigth 20 and
                // CornerRadius 5, aboveLimit = 1+10+5+2 = 18 and bellowLimit = 98-10-5-2 = 81.
                double aboveLimit = bounds.Y + (pointerHeigth/2.0) + CornerRadius + DELTA;
                double bellowLimit = bounds.Height - (pointerHeigth/2.0) - CornerRadius - DELTA;

                // The sign only picks the direction; the clamping below works on the magnitude.
                double pointerPosition = Math.Abs(PointerPosition);
                bool invertPointerDirection = PointerPosition < 0;

                // A magnitude outside the limits snaps to one of them, and the choice is swapped
                // when the direction is inverted. For example, -90 gives magnitude 90, which is
                // above 81 and inverted, so it becomes 18, and the tip is then drawn at y = 98 -
                // 18 = 80.
                if (pointerPosition > bellowLimit)
                {
                    pointerPosition = invertPointerDirection ? aboveLimit : bellowLimit;
                }
                else if (pointerPosition < aboveLimit)
                {
                    pointerPosition = invertPointerDirection ? bellowLimit : aboveLimit;
                }

                // The figure starts on the top edge just right of the top-left corner. It then
                // runs counterclockwise through the top-left arc, down the left side with the
                // pointer, along the bottom and up the right side. Because the figure is closed,
                // the top edge back to the start is added automatically.
                ctx.BeginFigure(new Point(bounds.X + PointerWidth + CornerRadius, bounds.Y), true, true);
                ctx.ArcTo(new Point(bounds.X + PointerWidth, bounds.Y + CornerRadius),
                          new Size(CornerRadius, CornerRadius), 0.0, false, SweepDirection.Counterclockwise, true,
                          false);

                // Pointer
                if (invertPointerDirection)
                {
                    // When inverted, the tip's y is measured up from bounds.Height. The three
                    // segments go out to the tip at bounds.X and back, giving a base pointerHeigth
                    // tall that is centred on the tip.
                    ctx.LineTo(new Point(bounds.X + PointerWidth, bounds.Height - pointerPosition - (pointerHeigth/2.0)),
                               true, true);
                    ctx.LineTo(new Point(bounds.X, bounds.Height - pointerPosition), true, true);
                    ctx.LineTo(new Point(bounds.X + PointerWidth, bounds.Height - pointerPosition + (pointerHeigth/2.0)),
                               true, true);
                }
                else
                {
                    // Without inversion, the same triangle is drawn with the tip's y measured down
                    // from bounds.Y.
                    ctx.LineTo(new Point(bounds.X + PointerWidth, bounds.Y + pointerPosition - (pointerHeigth/2.0)),
                               true, true);
                    ctx.LineTo(new Point(bounds.X, bounds.Y + pointerPosition), true, true);
                    ctx.LineTo(new Point(bounds.X + PointerWidth, bounds.Y + pointerPosition + (pointerHeigth/2.0)),
                               true, true);
                }

                // The left side continues from the pointer's lower base corner down to the start
                // of the bottom-left arc.
                ctx.LineTo(new Point(bounds.X + PointerWidth, bounds.Height - CornerRadius), true, true);
                ctx.ArcTo(new Point(bounds.X + PointerWidth + CornerRadius, bounds.Height),
                          new Size(CornerRadius, CornerRadius), 0.0, false, SweepDirection.Counterclockwise, true,
                          false);

                // This segment and the right-edge segment below pass false for isSmoothJoin,
                // unlike the earlier segments.
                ctx.LineTo(new Point(bounds.Width - CornerRadius, bounds.Height), true, false);
                ctx.ArcTo(new Point(bounds.Width, bounds.Height - CornerRadius),
                          new Size(CornerRadius, CornerRadius), 0.0, false, SweepDirection.Counterclockwise, true,
                          false);

                ctx.LineTo(new Point(bounds.Width, bounds.Y + CornerRadius), true, false);
                ctx.ArcTo(new Point(bounds.Width - CornerRadius, bounds.Y), new Size(CornerRadius, CornerRadius), 0.0,
                          false, SweepDirection.Counterclockwise, true, false);
            }

            // A new Pen is built on each render from BorderBrush and BorderThickness, and one call
            // both fills and strokes the geometry.
            drawingContext.DrawGeometry(Background, new Pen(BorderBrush, BorderThickness), geometry);
        }

        #endregion
    }
}
