using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.UI.Components;
using Dordalor.Client.UI.WPF.Interop;

namespace Dordalor.Client.UI.WPF.Behaviors
{
    internal sealed class AdaptiveWindowSizeBehavior : Behavior<Window>
    {
        private WindowInteropHelper windowHandle;

        /// <summary>
        /// Record the XAML-set sizes as desired values before any clamping. Later DPI changes then
        /// compare against the originals, not already-shrunk values.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            windowHandle = new WindowInteropHelper(AssociatedObject);

            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredMinWidthProperty, AssociatedObject.MinWidth);
            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredMinHeightProperty, AssociatedObject.MinHeight);
            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredWidthProperty, AssociatedObject.Width);
            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredHeightProperty, AssociatedObject.Height);

            // Sizing waits for SourceInitialized because the window handle exists only from then
            // on.
            AssociatedObject.SourceInitialized += OnSourceInitialized;
            AssociatedObject.DpiChanged += OnDpiChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DpiChanged -= OnDpiChanged;
            AssociatedObject.SourceInitialized -= OnSourceInitialized;

            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredMinWidthProperty, DependencyProperty.UnsetValue);
            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredMinHeightProperty, DependencyProperty.UnsetValue);
            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredWidthProperty, DependencyProperty.UnsetValue);
            AssociatedObject.SetValue(AdaptiveWindowSize.DesiredHeightProperty, DependencyProperty.UnsetValue);

            windowHandle = null;

            base.OnDetaching();
        }

        private void OnSourceInitialized(object sender, System.EventArgs e)
        {
            var dpi = VisualTreeHelper.GetDpi(AssociatedObject);
            AdjustSize(dpi.PixelsPerDip);
        }

        private void OnDpiChanged(object sender, DpiChangedEventArgs e)
        {
            // DpiChanged is routed, so only the window's own event is handled here.
            if (e.OriginalSource != AssociatedObject)
            {
                return;
            }

            e.Handled = true;
            AdjustSize(e.NewDpi.PixelsPerDip);
        }

        private void AdjustSize(double pixelsPerDip)
        {
            // The work area comes in physical pixels and is converted to device-independent units.
            // For example, 1920x1040 at 1.5 gives 1280x693.3.
            var originalWorkAreaSize = MonitorInterop.GetWorkAreaSize((HANDLE) windowHandle.Handle);

            // Monitor work area size doesn't respect DPI
            var workAreaSize = new Size(
                originalWorkAreaSize.Width / pixelsPerDip,
                originalWorkAreaSize.Height / pixelsPerDip);

            var minWidth = (double?) AssociatedObject.GetValue(AdaptiveWindowSize.DesiredMinWidthProperty);
            var minHeight = (double?)AssociatedObject.GetValue(AdaptiveWindowSize.DesiredMinHeightProperty);
            var width = (double?) AssociatedObject.GetValue(AdaptiveWindowSize.DesiredWidthProperty);
            var height = (double?) AssociatedObject.GetValue(AdaptiveWindowSize.DesiredHeightProperty);

            // Values are only lowered to fit. When a desired value fits, the current size is left
            // as it is. An Auto width or height is NaN, which never compares greater, so it stays
            // Auto.
            if (minWidth != null && minWidth > workAreaSize.Width)
            {
                AssociatedObject.MinWidth = workAreaSize.Width;
            }

            if (minHeight != null && minHeight > workAreaSize.Height)
            {
                AssociatedObject.MinHeight = workAreaSize.Height;
            }

            if (width != null && width > workAreaSize.Width)
            {
                AssociatedObject.Width = workAreaSize.Width;
            }

            if (height != null && height > workAreaSize.Height)
            {
                AssociatedObject.Height = workAreaSize.Height;
            }
        }
    }
}
