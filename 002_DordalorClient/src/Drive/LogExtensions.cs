/*
 * Writes a debug message built lazily, calling the generator only when debug logging is enabled.
 */
using System;
using log4net;

namespace Dordalor.Client.Drive
{
    public static class LogExtensions
    {
        public static void Debug(this ILog log, Func<string> generateMessage)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(generateMessage());
            }
        }
    }
}
