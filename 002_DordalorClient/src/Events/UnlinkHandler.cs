/*
 * Reacts to an invalid-machine message by clearing local state and announcing the unlink. If the
 * drive handler is enabled it is reset, then a locked run on the IO fiber resets the registry
 * settings and the data store and swaps in a no-op store. The same message is then republished as
 * a machine-unlinked event. Initialize must run first, because it stores the locator and sets up
 * the subscription.
 */
namespace Dordalor.Client.Events
{
    using IO;
    using Dordalor.Client.Message;
    using Startup;
    using Retlang.Channels;

    /// <summary>
    /// The unlink handler.
    /// </summary>
    public class UnlinkHandler : IInitializable
    {
        private ServiceLocator serviceLocator;

        /// <summary>
        /// Initializes the unlink handler.
        /// </summary>
        /// <param name="serviceLocator">
        /// The service locator.
        /// </param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // The handler runs on whichever thread publishes the message, not on a fiber of its
            // own.
            this.serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(this.HandleInvalidMachineMessage);
        }

        /// <summary>
        /// Handles the invalid machine message.
        /// </summary>
        /// <param name="invalidMachineMessage">
        /// The invalid machine message.
        /// </param>
        private void HandleInvalidMachineMessage(InvalidMachineMessage invalidMachineMessage)
        {
            if (this.serviceLocator.Drive.DriveHandler.IsEnabled)
            {
                this.serviceLocator.Drive.DriveHandler.Reset();
            }

            this.serviceLocator.IO.Fiber.LockAndRun(
                    nameof(HandleInvalidMachineMessage),
                    () =>
                    {
                    this.serviceLocator.Settings.RegistrySettings.Reset();
                    this.serviceLocator.IO.DataStore.Reset();
                    // After the reset, the locator's data store is replaced, so later callers
                    // reach the no-op store.
                    this.serviceLocator.IO.DataStore = new NoOpDataStore(nameof(HandleInvalidMachineMessage));
                });

            this.serviceLocator.Events.MachineUnlinked.Publish(invalidMachineMessage);
        }
    }
}
