using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.Controls
{
    /// <summary>
    /// The side of a NoticePopup its tail points out of; None draws no tail.
    /// </summary>
    public enum NoticePopupTailSide
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// A content control drawn as a rounded box with a triangular tail on its left or right edge,
    /// TailOffset below the rounded top corner, pointing at what it belongs to (the in-use badge).
    /// The tail is drawn in the control's margin, so the margin on that side must be at least
    /// TailSize.
    /// </summary>
    internal sealed class NoticePopup : ContentControl
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            nameof(CornerRadius), typeof(double), typeof(NoticePopup),
            new FrameworkPropertyMetadata(4.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TailSizeProperty = DependencyProperty.Register(
            nameof(TailSize), typeof(double), typeof(NoticePopup),
            new FrameworkPropertyMetadata(8.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TailOffsetProperty = DependencyProperty.Register(
            nameof(TailOffset), typeof(double), typeof(NoticePopup),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TailSideProperty = DependencyProperty.Register(
            nameof(TailSide), typeof(NoticePopupTailSide), typeof(NoticePopup),
            new FrameworkPropertyMetadata(NoticePopupTailSide.None, FrameworkPropertyMetadataOptions.AffectsRender));

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public double TailSize
        {
            get => (double)GetValue(TailSizeProperty);
            set => SetValue(TailSizeProperty, value);
        }

        public double TailOffset
        {
            get => (double)GetValue(TailOffsetProperty);
            set => SetValue(TailOffsetProperty, value);
        }

        public NoticePopupTailSide TailSide
        {
            get => (NoticePopupTailSide)GetValue(TailSideProperty);
            set => SetValue(TailSideProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var pen = BorderBrush != null ? new Pen(BorderBrush, BorderThickness.Left) : null;
            var box = new Rect(0, 0, ActualWidth, ActualHeight);
            var geometry = new CombinedGeometry(GeometryCombineMode.Union,
                new RectangleGeometry(box, CornerRadius, CornerRadius), GetTail(box));
            drawingContext.DrawGeometry(Background ?? Brushes.White, pen, geometry);
        }

        private Geometry GetTail(Rect box)
        {
            if (TailSide == NoticePopupTailSide.None || TailSize <= 0)
            {
                return Geometry.Empty;
            }

            // The tail's top edge starts below the rounded corner and never leaves the box.
            double top = Math.Max(0, Math.Min(box.Height - 2 * TailSize, CornerRadius + TailOffset));
            double edge = TailSide == NoticePopupTailSide.Left ? box.Left : box.Right;
            double tip = TailSide == NoticePopupTailSide.Left ? edge - TailSize : edge + TailSize;

            var figure = new PathFigure { StartPoint = new Point(edge, top), IsClosed = true, IsFilled = true };
            figure.Segments.Add(new LineSegment(new Point(tip, top + TailSize), true));
            figure.Segments.Add(new LineSegment(new Point(edge, top + 2 * TailSize), true));
            return new PathGeometry(new[] { figure });
        }
    }
}
