/*
 * Fulfils the shutdown-manager and initializer contracts as no-ops: initialization, start,
 * shutdown handling and scheduling do nothing, session-end cancellation is never reported and the
 * pre-exit queue reads zero.
 */
using System;

using Dordalor.Client.Events;
using Dordalor.Client.Startup;

namespace Dordalor.Client.OS
{
    public class DisabledShutdownManager : IShutdownManager, IInitializable
    {
        #region Implementation of IInitializable

        public void Initialize(ServiceLocator serviceLocator)
        {
        }

        #endregion

        #region Implementation of IShutdownManager

        public int PreExitQueueLength
        {
            get
            {
                return 0;
            }
        }

        public void HandleApplicationShutdown(bool cancelShutdown)
        {
        }

        public bool CheckSessionEndingCancelation()
        {
            return false;
        }

        /// <summary>
        /// The action is discarded and never run, which is why PreExitQueueLength stays at 0.
        /// </summary>
        public void SchedulePreExitAction(Action cleanupAction)
        {
        }

        public event EventHandler<DisplayShutdownUiEventArgs> DisplayShutdownUi;

        /// <summary>
        /// The null-conditional call skips raising when no handler is attached; the event arguments
        /// carry the message and false.
        /// </summary>
        protected virtual void OnDisplayShutdownUi(string message)
        {
            DisplayShutdownUi?.Invoke(this, new DisplayShutdownUiEventArgs(message, false));
        }

        public void Start()
        {
        }

        #endregion
    }
}
