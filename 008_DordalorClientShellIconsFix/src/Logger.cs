/*
 * Configures log4net by building a pattern layout and a size-based rolling file appender under the
 * user's local application data folder, then attaching it to the root logger at Info level. Setup
 * must run before any logging, because until the root has this appender and is marked configured,
 * events are not written anywhere.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Dordalor.Client.ShellIconsFix
{
    public static class Logger
    {
        private const string LOG_FILE_NAME = @"ShellIconsFixLog.log";
        private static RollingFileAppender rollingFileAppender;

        public static void Setup()
        {
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();

            var layout = new PatternLayout
            {
                ConversionPattern = @"%date [%thread] %-5level %logger - %message%newline",
            };
            // Both the layout and the appender need ActivateOptions after their properties are
            // set, or the settings are not applied.
            layout.ActivateOptions();
            // Logs go under %LOCALAPPDATA%\Dordalor\logs for the running user.
            string logsPath = System.IO.Path.Combine(
                                System.IO.Path.Combine(
                                    System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dordalor"), "logs");
            // The file rolls by size at log4net's default maximum, and up to five numbered backups
            // are kept beside a live file whose name stays fixed; ImmediateFlush writes each event
            // at once, so entries survive an abrupt exit.
            var appender = new RollingFileAppender
            {
                AppendToFile = true,
                File = System.IO.Path.Combine(logsPath, LOG_FILE_NAME),
                Layout = layout,
                MaxSizeRollBackups = 5,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                StaticLogFileName = true,
                ImmediateFlush = true,
            };

            rollingFileAppender = appender;
            rollingFileAppender.ActivateOptions();

            hierarchy.Root.AddAppender(rollingFileAppender);
            // At Info, the Debug messages logged while restarting Explorer are discarded.
            hierarchy.Root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;
        }
    }
}
