/*
 * Holds the shared threading services as settable properties that callers fill in. Paused and
 * Resumed default to named channels created per instance and can be replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Threading;

namespace Dordalor.Client
{
    public class ThreadingLocator
    {
        public IChannel<IPauser> Paused
        {
            get { return paused; }
            set { paused = value; }
        }

        public IChannel<IPauser> Resumed
        {
            get { return resumed; }
            set { resumed = value; }
        }

        public IPauser Pauser { get; set; }
        public IExecutor Executor { get; set; }
        public Func<object, IFiber> CreateNewFiber { get; set; }
        public ISleeper Sleeper { get; set; }
        public IMonitor Monitor { get; set; }
        public IFiber UiFiber { get; set; }

        /// <summary>
        /// Lazily yields Executor, Pauser and Sleeper, in that order, including any that are still
        /// null; the other properties are not included.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return Executor;
                yield return Pauser;
                yield return Sleeper;
            }
        }

        private IChannel<IPauser> paused = new NamedChannel<IPauser>("ApplicationPaused");
        private IChannel<IPauser> resumed = new NamedChannel<IPauser>("ApplicationResumed");
    }
}
