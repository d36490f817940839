using System;
using System.Diagnostics;
using System.Threading;

namespace Dordalor.Client
{
    /// <summary>
    /// Exception used to indicate that a method was called on the wrong thread.
    /// </summary>
    public class WrongThreadException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public WrongThreadException()
            : base(string.Format(Properties.Resources.WrongThreadException, Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name))
        {
        }

        /// <summary>
        /// Constructor for specifying class type exception came from.
        /// </summary>
        /// <param name="classType">
        /// Class type the exception came from.
        /// </param>
        [DebuggerStepThrough]
        public WrongThreadException(Type classType)
            : base(string.Format(Properties.Resources.WrongThreadExceptionClass, classType.Name, Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name))
        {
        }

        /// <summary>
        /// Constructor with a message.
        /// </summary>
        /// <param name="message">
        /// Exception message.
        /// </param>
        [DebuggerStepThrough]
        public WrongThreadException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with a message and an inner exception.
        /// </summary>
        /// <param name="message">
        /// Exception message.
        /// </param>
        /// <param name="innerException">
        /// Inner exception that caused this one.
        /// </param>
        [DebuggerStepThrough]
        public WrongThreadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
