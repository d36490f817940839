/*
 * Starts a process by name or path and returns at once, without waiting or tracking it; any
 * exception from the start is logged as a warning and never reaches the caller.
 */
using System;
using System.Diagnostics;
using log4net;

namespace Dordalor.Client.OS
{
    public class ProcessLauncher : IProcessLauncher
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProcessLauncher));

        public void StartAndForget(string processName)
        {
            try
            {
                Process.Start(processName);
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("Can not launch {0}", processName), ex);
            }
        }
    }
}
