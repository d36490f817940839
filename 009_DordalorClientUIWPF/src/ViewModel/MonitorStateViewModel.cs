using System;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// A view model that follows the application's sync state (CurrentState): read from the sync
    /// service when built, then again on each state change, on the UI fiber. Dispose stops it.
    /// </summary>
    public abstract class MonitorStateViewModel : BindableObject, IDisposable
    {
        private readonly UILocator uiLocator;
        private IDisposable subscription;
        private SynchronizationState currentState;

        protected MonitorStateViewModel()
        {
        }

        protected MonitorStateViewModel(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            this.currentState = uiLocator.SyncService.GetTransferInformation().GetState();
            this.subscription = uiLocator.Events.ApplicationStateChanged.Subscribe(uiLocator.Fiber, _ => this.CurrentState = this.uiLocator.SyncService.GetTransferInformation().GetState());
        }

        public SynchronizationState CurrentState
        {
            get { return this.currentState; }
            protected set { this.SetValue(ref this.currentState, value); }
        }

        public virtual void Dispose()
        {
            this.subscription?.Dispose();
            this.subscription = null;
        }
    }
}
