using System;
using Dordalor.Client;
using Dordalor.Client.Upgrade;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.ViewModel;
using Xunit;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// The update window's model as 003's Module makes it: an optional update can be put off, a
    /// required one (the client below the document's lastsupported) cannot.
    /// </summary>
    public class UpdateAvailableTests
    {
        [Fact]
        public void AnOptionalUpdateCanBePutOffAndARequiredOneCannot()
        {
            var uiLocator = new UILocator();
            // UpdateChecker publishes "the client is below lastsupported" as LastSupported.
            Func<bool, UpdateAvailableViewModel> offered = upgradeRequired =>
            {
                var update = new UpdateAvailable(new Version(9, 0), "http://localhost/newest", upgradeRequired, "http://localhost/lastsupported", false, null);
                return new UpdateAvailableViewModel(uiLocator, new ClientUpgrader(update, () => uiLocator.SyncService.Quit(false)), update);
            };

            var optional = offered(false);
            Assert.False(optional.Mandatory);
            Assert.True(optional.CanCancel);

            var required = offered(true);
            Assert.True(required.Mandatory);
            Assert.False(required.CanCancel);
        }
    }
}
