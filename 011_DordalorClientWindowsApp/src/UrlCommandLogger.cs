/*
 * Sets up file logging for command-line runs by registering a size-rolling file appender with
 * log4net's basic configuration. The path comes from settings, and so do the size limit, backup
 * count and minimum level, falling back to 20MB, 5 and Info. The class is itself an appender that
 * queues each event onto a pool fiber, which formats it into an in-memory writer. StartLogger must
 * run before Append, because it creates the fiber, layout and writer.
 */
using System.IO;
using System.Text;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using Retlang.Fibers;
using Dordalor.Client.Log;

namespace Dordalor.Client.Windows.App
{
    public class UrlCommandLogger : AppenderSkeleton
    {
        IFiber fiber;
        private const string PATTERN = "%date{s} %-5level %logger{1} - %message%newline";

        private ILayout layout;
        private TextWriter writer;

        public void StartLogger(ServiceLocator serviceLocator)
        {
            fiber = new PoolFiber(serviceLocator.Threading.Executor);
            fiber.Start();

            // The writer is backed by a StringBuilder, so text appended by this class stays in
            // memory.
            var sb = new StringBuilder();
            this.writer = new StringWriter(sb);
            // This local shadows the field and is shared by both appenders through the assignment
            // below.
            var layout = new PatternLayout { ConversionPattern = PATTERN };
            layout.ActivateOptions();
            this.layout = layout;

            var appender = new RollingFileAppender
            {
                File = serviceLocator.Paths.ArgumentProcessorLogFilePath,
                MaximumFileSize = serviceLocator.Settings.LogFileSize ?? "20MB",
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = serviceLocator.Settings.NumLogRollBackups ?? 5,
                LockingModel = new FileAppender.ExclusiveLock(),
                ImmediateFlush = true,
                Layout = layout,
            };
            var defaultLevel = Level.Info;
            var fromConfig = Logger.GetLogLevelFromSettingsString(serviceLocator.Settings.LogLevel);
            // Only a lower bound is set, so the configured level and every level above it pass.
            var levelFilter = new LevelRangeFilter { LevelMin = fromConfig ?? defaultLevel };
            appender.AddFilter(levelFilter);
            // impt! Activate the options on the file appender or nothing will get logged
            appender.ActivateOptions();
            BasicConfigurator.Configure(appender);
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            // Queuing moves formatting off the logging thread; the fiber runs the queued actions
            // on the executor.
            fiber.Enqueue(() => SafeAppend(loggingEvent));
        }

        private void SafeAppend(LoggingEvent le)
        {
            this.layout.Format(this.writer, le);
            // The layout does not write the exception, so its text follows the formatted line.
            if (le.ExceptionObject != null)
            {
                this.writer.WriteLine(le.ExceptionObject.ToString());
            }
        }
    }
}
