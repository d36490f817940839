using Dordalor.Client;
using Xunit;

namespace Dordalor.Tests.Engine
{
    public class AlertMessageTests
    {
        [Fact]
        public void AnAlertFillsItsNotificationTextWithItsArguments()
        {
            var alert = new AlertMessage(AlertType.CouldNotMap, new[] { @"C:\Projects" });

            Assert.Contains(@"C:\Projects", alert.Message);
            Assert.False(string.IsNullOrEmpty(alert.Title));
        }
    }
}
