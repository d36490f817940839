using System;
using Retlang.Fibers;
using System.Threading.Tasks;

namespace Dordalor.Client.Threading
{
    /// <summary>
    /// Wraps a Retlang IFiber. Every entry point takes a user logging message, which
    /// CurrentUserLoggingMessage exposes.
    /// </summary>
    public interface IStateFiberWrapper : IDisposable
    {
        string CurrentUserLoggingMessage { get; }
        bool IsRunningOnCurrentFiber { get; }

        void Enqueue(string userLoggingMessage, Action action);

        void LockAndRun(string userLoggingMessage, Action action);
        
        /// <summary>
        /// Run async action wait result on current fiber
        /// </summary>
        /// <remarks>
        /// Semantically equal to "Task.Result" meaning should be used
        /// where client should asynchronously wait untill the job is done
        /// on current thread
        /// 
        /// NotInitializedException is thrown in case of fibers mishandling:
        /// - state fiber was concurrently changed to StateStopped in another thread
        /// - method is called on a fiber but state is StateStopping or StateStopped
        /// </remarks>
        Task LockAndRunAsync(string userLoggingMessage, Action action);

        /// <summary>
        /// Returns an IFiber tied to the given logging message.
        /// </summary>
        IFiber WithMessage(string userLoggingMessage);

        IFiber WrappedFiber { get; }

        void Start();

        void DoNotBlock(Action action);

        void ThrowIfNotBlock();
    }
}
