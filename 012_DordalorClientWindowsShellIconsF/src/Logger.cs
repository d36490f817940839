/*
 * Configures log4net in code rather than from a config file. It builds a pattern layout and a
 * size-rolled file appender under LocalApplicationData\Dordalor\logs, attaches the appender to the
 * root logger at Info level, and marks the repository as configured. Program calls Setup first, so
 * later loggers write through this appender.
 */
using System;
using System.IO;

namespace Dordalor.Client.Windows.ShellIconsFix
{
    public static class Logger
    {
        private const string LOG_FILE_NAME = "ShellIconsFixLog.log";

        public static void Setup()
        {
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();

            var patternLayout = new log4net.Layout.PatternLayout
            {
                ConversionPattern = "%date [%thread] %-5level %logger - %message%newline"
            };
            // ActivateOptions applies the ConversionPattern set in the initializer; log4net
            // components need it after their properties are set.
            patternLayout.ActivateOptions();

            var logDirectory = Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dordalor"),
                "logs");

            // Rolls by size and keeps at most five backups, with StaticLogFileName keeping the
            // live file name fixed.
            rollingFileAppender = new log4net.Appender.RollingFileAppender
            {
                AppendToFile = true,
                File = Path.Combine(logDirectory, LOG_FILE_NAME),
                Layout = patternLayout,
                MaxSizeRollBackups = 5,
                RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size,
                StaticLogFileName = true,
                ImmediateFlush = true
            };
            rollingFileAppender.ActivateOptions();

            // Each call to Setup attaches one more appender to the root.
            hierarchy.Root.AddAppender(rollingFileAppender);

            hierarchy.Root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;
        }

        private static log4net.Appender.RollingFileAppender rollingFileAppender;
    }
}
