using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using log4net;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// Listens on a window's message loop for Windows' setting-change broadcast (WM_SETTINGCHANGE)
    /// and publishes each change on Events.SystemSettingsChanged: the area changed (for example
    /// "Policy" or "intl") and whether it is the computer's or the user's. A change of the
    /// machine's time (WM_TIMECHANGE) is published on Events.MachineTimeChanged.
    /// </summary>
    public sealed class SystemSettingsManager : ISystemSettingsManager, IInitializable
    {
        private const int WM_SETTINGCHANGE = 0x001A;
        private const int WM_TIMECHANGE = 0x001E;
        private static readonly ILog log = LogManager.GetLogger(typeof(SystemSettingsManager));

        private ServiceLocator serviceLocator;
        // Removes the hook from the window it was added to; a delegate, so the class loads where
        // WPF is absent (the service starts before, or without, any window).
        private Action detach;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>Takes a WPF window; one not shown yet is attached once its handle exists.</summary>
        public void AttachToEventSource(object eventSource)
        {
            if (eventSource is Window window && new WindowInteropHelper(window).Handle == IntPtr.Zero)
            {
                window.SourceInitialized += (sender, args) => this.Attach(window);
                return;
            }
            this.Attach(eventSource as Visual);
        }

        private void Attach(Visual visual)
        {
            var newSource = visual == null ? null : PresentationSource.FromVisual(visual) as HwndSource;
            if (newSource == null)
            {
                log.Warn("No window handle to listen for system settings changes on");
                return;
            }
            this.detach?.Invoke();
            newSource.AddHook(this.WndProc);
            this.detach = () => newSource.RemoveHook(this.WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SETTINGCHANGE)
            {
                var area = lParam == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(lParam);
                // For a policy change wParam is non-zero when the computer's policy changed.
                var policyType = wParam != IntPtr.Zero ? SystemSettingsPolicyType.Computer : SystemSettingsPolicyType.User;
                log.DebugFormat("System settings changed [Area={0}, Type={1}]", area, policyType);
                var args = new SystemSettingsChangedEventArgs(policyType, area);
                this.serviceLocator.Events.SystemSettingsChanged.Publish(args);
                this.SettingsChanged?.Invoke(this, args);
            }
            else if (msg == WM_TIMECHANGE)
            {
                log.Debug("Machine time changed");
                this.serviceLocator.Events.MachineTimeChanged.Publish(null);
            }
            return IntPtr.Zero;
        }

        /// <summary>Raised on the window's thread with each change (the locale manager listens).</summary>
        public event EventHandler<SystemSettingsChangedEventArgs> SettingsChanged;

        public void Dispose()
        {
            this.detach?.Invoke();
            this.detach = null;
        }
    }
}
