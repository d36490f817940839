/*
 * Runs actions for a fiber through a replaceable wrapper delegate. Nothing runs while disabled,
 * and an exception is logged instead of rethrown, so one failing action in ExecuteAll does not
 * stop the rest.
 */
using log4net;
using Retlang.Core;
using System;

namespace Dordalor.Client.Threading {
    public class Executor : IExecutor {
        private static ILog log = LogManager.GetLogger(typeof(Executor));

        private bool running = true;

        /// <summary>
        /// The default wrapper invokes the action directly; a replacement must call the action
        /// itself or it never runs.
        /// </summary>
        private Action<Action> wrapper = a => a();

        public void ExecuteAll(Action[] actions) {
            foreach(var action in actions) {
                Execute(action);
            }
        }

        public virtual void Execute(Action action) {
            if (!running) {
                return;
            }

            try {
                wrapper.Invoke(action);
            }
            catch (Exception exception) {
                Executor.log.Error("Exception while executing on fiber", exception);
            }
        }

        public bool IsEnabled {
            get { return running; }
            set { running = value; }
        }

        public Action<Action> Wrapper {
            get { return wrapper; }
            set { wrapper = value; }
        }
    }
}
