/*
 * Lets code written against IThreadAdapter run actions on a WPF Dispatcher's thread by queuing
 * them there.
 */
using System;
using Retlang.Fibers;
using System.Windows.Threading;

namespace Dordalor.Client.UI.WPF
{
    public class DispatcherAdapter : IThreadAdapter
    {
        private readonly Dispatcher dispatcher;

        public DispatcherAdapter(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public void Invoke(Action action)
        {
            // InvokeAsync queues the action and returns at once, without waiting for it to run.
            dispatcher.InvokeAsync(action);
        }    
    }
}
