/*
 * Immutable message with two start-up flags: whether setup was performed and whether this start is
 * an upgrade.
 */
namespace Dordalor.Client.Events
{
    public class ClientStartedMessage
    {
        public ClientStartedMessage(bool setupWasPerformed, bool isUpgrade)
        {
            this.SetupWasPerformed = setupWasPerformed;
            this.IsUpgrade = isUpgrade;
        }

        public bool SetupWasPerformed { get; }

        public bool IsUpgrade { get; }
    }
}
