/*
 * Hosts a WPF dispatcher on a dedicated background STA thread with a COM message filter
 * registered, and runs delegates there synchronously. Run must come first and blocks until the
 * thread is ready or has failed. The invoke methods queue work, wait for it and rethrow its
 * exceptions on the caller with their original stack. Shutdown revokes the filter and stops the
 * loop, after which Run may start again.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;
using log4net;
using Dordalor.Client.Properties;

namespace Dordalor.Client.Drive.Interop
{
    using Resources = Dordalor.Client.Properties.Resources;
    [DebuggerStepThrough]
    public sealed class COMDispatcher : IDisposable
    {
        private readonly object syncRoot = new object();
        private static ILog log = LogManager.GetLogger(typeof(COMDispatcher));
        private volatile System.Windows.Threading.Dispatcher dispatcher;
        /// <summary>
        /// Zero means not running. The STA thread sets it only after dispatcher is assigned, so a
        /// nonzero id implies a usable dispatcher.
        /// </summary>
        private volatile uint threadId;

        public void Dispose()
        {
            Shutdown();
        }

        public void InvokeAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(Resources.COMDispatcher_InvokeAction_action);
            }

            InvokeInternal(action);
        }

        public T InvokeFunc<T>(Func<T> function)
        {
            if (function == null)
            {
                throw new ArgumentNullException(Resources.COMDispatcher_InvokeFunc_function);
            }
            // Written by the closure on the STA thread. Reading it afterwards is valid because
            // InvokeInternal waits for the callback, and a thrown exception skips the return.
            T result = default(T);
            InvokeInternal(() =>
            {
                result = function();
            });
            return result;
        }

        public void Run()
        {
            lock (syncRoot)
            {
                // Already running, so a repeat call does nothing.
                if (threadId != 0)
                {
                    return;
                }

                ExceptionDispatchInfo exceptionInfo = null;
                var thread = new Thread(() =>
                {
                    try
                    {
                        MessageFilter.Register();
                    }
                    catch (Exception error)
                    {
                        // A registration failure is handed back to the caller of Run instead of
                        // being lost on the background thread.
                        exceptionInfo = ExceptionDispatchInfo.Capture(error);
                        return;
                    }

                    dispatcher = Dispatcher.CurrentDispatcher;
                    threadId = NativeMethods.GetCurrentThreadId();
                    try
                    {
                        Dispatcher.Run();
                    }
                    catch (Exception error)
                    {
                        log.Error(Resources.COMDispatcher_Run_Error_in_the_dispatcher_run_loop, error);
                        exceptionInfo = ExceptionDispatchInfo.Capture(error);
                    }
                })
                {
                    IsBackground = true,
                    Name = Resources.COMDispatcher_Run_STA_dispatcher
                };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Blocks until the thread publishes its id or a registration error. It holds
                // syncRoot meanwhile, so a concurrent Run or Shutdown cannot interleave.
                SpinWait.SpinUntil(() => threadId != 0 || exceptionInfo != null);
                if (exceptionInfo != null)
                {
                    threadId = 0;
                    exceptionInfo.Throw();
                }
            }
        }

        public void Shutdown()
        {
            lock (syncRoot)
            {
                if (threadId == 0)
                {
                    return;
                }

                // The filter is revoked on the STA thread before InvokeShutdown, because
                // InvokeAction needs threadId still nonzero and the dispatcher still running.
                InvokeAction(() =>
                {
                    MessageFilter.Revoke();
                });
                dispatcher.InvokeShutdown();
                dispatcher = null;
                threadId = 0;
            }
        }

        private void InvokeInternal(Action action)
        {
            if (threadId == 0)
            {
                throw new InvalidOperationException(Resources.COMDispatcher_InvokeInternal_Must_call_Run_first);
            }
            ExceptionDispatchInfo exceptionInfo = null;
            Action callback = () =>
            {
                try
                {
                    action();
                }
                catch (Exception error)
                {
                    exceptionInfo = ExceptionDispatchInfo.Capture(error);
                }
            };
            // Wait blocks until the callback has run, which makes the call synchronous.
            dispatcher.BeginInvoke(DispatcherPriority.Normal, callback).Wait();
            if (exceptionInfo != null)
            {
                exceptionInfo.Throw();
            }
        }
    }
}
