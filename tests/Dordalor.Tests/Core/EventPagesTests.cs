using System;
using Dordalor.Client;
using Dordalor.Client.OS;
using Dordalor.Client.Service;
using Dordalor.Tests.UI;
using Xunit;

namespace Dordalor.Tests.Core
{
    /// <summary>
    /// The web pages the client service opens on its events: each event opens its own page.
    /// </summary>
    public class EventPagesTests
    {
        [Fact]
        public void ExpiredCredentialsAndAnUnlinkedComputerOpenTheirOwnPages()
        {
            var processes = Fake<IProcessUtil>.New();
            var serviceLocator = new ServiceLocator();
            // Page addresses are this prefix followed by "/-Manage/baz/" and a page name.
            serviceLocator.Settings.RegistrySettings = Fake<ISettings>.New().On("get_EventUrlPrefix", a => "http://my.test").Object;
            serviceLocator.OS.ProcessUtil = processes.Object;
            new UrlEventTranslator(serviceLocator).Subscribe();

            // This event carries no payload, so null is published.
            serviceLocator.Events.CredentialsExpired.Publish(null);
            serviceLocator.Events.InvalidMachineMessage.Publish(new InvalidMachineMessage(Guid.NewGuid()));

            // One call per event, in the order the events were published.
            Assert.Equal(new[] { "http://my.test/-Manage/baz/my-computers-credentials-expired", "http://my.test/-Manage/baz/my-computers-unlinked" },
                Array.ConvertAll(processes.CallsTo("StartAndForget"), call => (string)call[0]));
        }
    }
}
