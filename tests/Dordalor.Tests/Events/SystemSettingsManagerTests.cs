using System;
using System.Reflection;
using Dordalor.Client;
using Dordalor.Client.Events;
using Xunit;

namespace Dordalor.Tests.Events
{
    /// <summary>
    /// The window messages SystemSettingsManager hears on the window it is attached to. WPF does
    /// not run here, so its hook is called as the window's message loop calls it.
    /// </summary>
    public class SystemSettingsManagerTests
    {
        [Fact]
        public void A_change_of_the_machine_time_is_published_for_the_file_lock_expiry()
        {
            var serviceLocator = new ServiceLocator();
            var manager = new SystemSettingsManager();
            manager.Initialize(serviceLocator);
            var published = 0;
            serviceLocator.Events.MachineTimeChanged.SubscribeOnProducerThreads(_ => published++);
            var wndProc = typeof(SystemSettingsManager).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

            const int WM_TIMECHANGE = 0x001E;
            wndProc.Invoke(manager, new object[] { IntPtr.Zero, WM_TIMECHANGE, IntPtr.Zero, IntPtr.Zero, false });

            Assert.Equal(1, published);
        }
    }
}
