/*
 * Drives client start-up in two stages. StartInternalService builds the sync service, wires events
 * and optional URL handling, starts logging and initialization, then raises Finishing.
 * FinishStarting follows either at once, when registry settings report registration, or when the
 * set-up-completed message arrives. Only its first call starts state and the locator and raises
 * Finished, but each call starts a sync session.
 */
using System;

using log4net;
using Retlang.Channels;

namespace Dordalor.Client.Service
{
    public class StartupSequence
    {
        private readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Guards the one-time work in FinishStarting, so later set-up-completed messages only
        /// start another session.
        /// </summary>
        private bool initialStartupSequenceFinished;
        private ISyncService syncService;
        private readonly Events events;
        private readonly UrlEventTranslator urlEventTranslator;
        private readonly IApplicationState applicationState;
        private bool isFinished;

        public ISyncService SyncService { get { return syncService; } }
        public Events Events { get { return events; } }
        public UrlEventTranslator UrlEventTranslator { get { return urlEventTranslator; } }
        public event EventHandler Finishing;
        public event EventHandler Finished
        {
            add
            {
                // A subscriber added after completion is called at once, on the subscribing
                // thread, instead of being stored.
                if (isFinished)
                {
                    value?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    finished += value;
                }
            }
            remove { finished -= value; }
        }
        private event EventHandler finished;

        public StartupSequence(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.events = new Events();
            this.applicationState = new ApplicationState(serviceLocator);
            this.urlEventTranslator = new UrlEventTranslator(serviceLocator);
        }

        public void StartInternalService()
        {
            syncService = new SyncService(serviceLocator, events, applicationState);
            events.DelaySubscribe(serviceLocator, applicationState, syncService);

            if (IsUrlEventTranslatorEnabled)
            {
                urlEventTranslator.Subscribe();
            }

            serviceLocator.StartLogger();
            serviceLocator.Initialize();
            Finishing?.Invoke(this, EventArgs.Empty);

            if (serviceLocator.Settings.RegistrySettings.IsRegistered())
            {
                FinishStarting();
            }
            else
            {
                if (IsUrlEventTranslatorEnabled)
                {
                    urlEventTranslator.LaunchNewComputerUrl();
                }
                // Start-up stays incomplete until this message is published; the handler runs on
                // the publishing thread and may fire more than once.
                serviceLocator.Events.SetUpCompletedMessage.SubscribeOnProducerThreads(_ => { FinishStarting(); });
            }
        }

        private void FinishStarting()
        {
            if (!initialStartupSequenceFinished)
            {
                serviceLocator.StartState();
                applicationState.StartState();
                serviceLocator.Start();
                // Set before raising finished, so a handler that subscribes again during the
                // callback is invoked directly.
                isFinished = true;
                finished?.Invoke(this, EventArgs.Empty);
                initialStartupSequenceFinished = true;
            }
            // Runs on every call, including each later set-up-completed message.
            serviceLocator.Sync.Session.StartSession();
        }

        /// <summary>
        /// A subclass can return false, which skips both the URL subscription and the new-computer
        /// URL launch.
        /// </summary>
        protected virtual bool IsUrlEventTranslatorEnabled
        {
            get { return true; }
        }
    }
}
