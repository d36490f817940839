using System;

namespace Dordalor.Client {
    /// <summary>
    /// Allows to issue crash on 'unhandled' exception
    /// </summary>
    public interface ICrashHandler {
        /// <summary>
        /// Crashes current application and queries to restart.
        /// </summary>
        void CrashApplication<TException>()
            where TException : Exception, IShouldRestartOnCrash, new();
    }
}
