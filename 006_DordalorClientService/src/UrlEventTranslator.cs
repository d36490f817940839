/*
 * Turns sync events into URLs that are handed to the operating system to open. Subscribe links a
 * new sync point, expired credentials and an invalid-machine message to their launch methods. Each
 * launch method builds an argument and passes it to LaunchUrl.
 */
using Dordalor.Client.OS;

namespace Dordalor.Client.Service {
    public class UrlEventTranslator
    {
        private readonly ServiceLocator serviceLocator;

        public UrlEventTranslator(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void Subscribe()
        {
            serviceLocator.Sync.SyncPointAdded.SubscribeOnProducerThreads(syncPoint => LaunchSyncpointUrl(syncPoint));
            
            serviceLocator.Events.CredentialsExpired.SubscribeOnProducerThreads(_ =>LaunchCredentialsExpiredUrl());

            serviceLocator.Events.InvalidMachineMessage.SubscribeOnProducerThreads(_ => LaunchUnlinkedUrl());
        }
            
        /// <summary>
        /// Joins the configured prefix and the argument with a colon, so a prefix of app and sync
        /// point 42 give app:syncpoint:42; when no prefix is set, nothing is launched.
        /// </summary>
        void LaunchUrl(string urlArgument)
        {
            string eventUrlPrefix = serviceLocator.Settings.EventUrlPrefix;

            if (eventUrlPrefix != null)
            {
                string url = $"{eventUrlPrefix}:{urlArgument}";
                
                serviceLocator.OS.ProcessUtil.StartAndForget(url);
            }
        }

        public void LaunchSyncpointUrl(Sync.SyncPoint syncPoint)
        {
            LaunchUrl($"syncpoint:{syncPoint.Id.Id}");
        }

        public void LaunchCredentialsExpiredUrl()
        {
            LaunchUrl("expired");
        }

        public void LaunchUnlinkedUrl()
        {
            LaunchUrl("unlinked");
        }

        public void LaunchNewComputerUrl()
        {
            LaunchUrl("statusOrNewComputer");
        }
    }
}
