using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using Dordalor.Client.Log;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.Threading;
using Logger = Dordalor.Client.Log.Logger;

namespace Dordalor.Client.App
{
    public static class ArgumentProcessor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ArgumentProcessor));

        /// <summary>
        /// Returns false when the arguments are not for this processor (null, a count other than
        /// one, or no syncp prefix), so the caller can go on with normal startup. Once the prefix
        /// matches it returns true, even if parsing or execution failed, because those failures are
        /// only logged.
        /// </summary>
        public static bool TryProcessCommandArguments(IEnumerable<string> args)
        {
            if (args == null)
            {
                return false;
            }

            var arrArgs = args.ToArray();

            if (arrArgs.Length != 1)
            {
                return false;
            }

            var arg = arrArgs.First();

            // This prefix test is case-sensitive, while ExecuteUri compares the scheme
            // case-insensitively. An argument that starts with syncp but has a longer scheme
            // passes here and is then rejected there.
            if (arg.StartsWith("syncp"))
            {
                //Note: Assumes serialized Uri string as the only argument in the format of:
                //syncp://action/param1/param2/param3/param4
                //param usages depends on action
                var serviceLocator = Init();
                log.Info("Command processing client initialized.");
                Uri uri;

                if (Uri.TryCreate(arg, UriKind.Absolute, out uri))
                {
                    try
                    {
                        ExecuteUri(uri, serviceLocator);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to execute command", ex);
                    }
                }
                else
                {
                    log.ErrorFormat("Unable to parse Uri argument: {0}", arg);
                }

                log.InfoFormat("Command processing client shuts down");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The order matters: StartLogger reads Paths, RegistrySettings and the Executor, so all
        /// three must be assigned before it is called.
        /// </summary>
        private static ServiceLocator Init()
        {
            var serviceLocator = new ServiceLocator {Paths = new Paths()};
            serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            serviceLocator.Threading.Executor = new Executor();
            var urlCommandLogger = new UrlCommandLogger();
            urlCommandLogger.StartLogger(serviceLocator);
            return serviceLocator;
        }

        private static void ExecuteUri(Uri uri, ServiceLocator serviceLocator)
        {
            if (uri.Scheme.Equals("syncp", StringComparison.OrdinalIgnoreCase))
            {
                //Do not log uri as it may contain sensitive data
                var cmd = uri.Host;

                var args =
                    uri.Segments.Select(x => x.Trim('/'))
                        .Where(x => !string.IsNullOrWhiteSpace(x))
                        .ToArray();

                log.DebugFormat("URI command parsing complete. Cmd: {0}. Parameters: {1}", cmd, string.Join(", ", args));
                // The port is passed as a delegate, so it is read from RegistrySettings only when
                // the client calls it, not here.
                var client = new ThriftSyncClient(serviceLocator, () => serviceLocator.Settings.RegistrySettings.ServicePort);
                var commandExecutor = new CommandExecutor(client);
                commandExecutor.Execute(cmd, args);
            }
            else
            {
                log.ErrorFormat("Unknown URL scheme: {0}", uri.Scheme);
            }
        }
    }

    public class StartupSequence : Service.StartupSequence
    {
        public StartupSequence(ServiceLocator serviceLocator) : base(serviceLocator) { }

        /// <summary>
        /// Turns off the URL event translator for this startup sequence; everything else comes from
        /// the base class.
        /// </summary>
        protected override bool IsUrlEventTranslatorEnabled
        {
            get { return false; }
        }
    }

    public class UrlCommandLogger : AppenderSkeleton
    {
        private Retlang.Fibers.IFiber fiber;
        private ILayout layout;
        private TextWriter writer;
        private const string PATTERN = "%date{s} %-5level %logger{1} - %message%newline";

        /// <summary>
        /// Must run before any Append call, since it assigns the fiber, layout and writer that
        /// SafeAppend uses.
        /// </summary>
        public void StartLogger(ServiceLocator serviceLocator)
        {
            fiber = new Retlang.Fibers.PoolFiber(serviceLocator.Threading.Executor);
            fiber.Start();

            var sb = new StringBuilder();
            writer = new StringWriter(sb);

            var patternLayout = new PatternLayout
            {
                ConversionPattern = PATTERN
            };
            patternLayout.ActivateOptions();
            layout = patternLayout;

            var roller = new RollingFileAppender
            {
                File = serviceLocator.Paths.ArgumentProcessorLogFilePath,
                MaximumFileSize = serviceLocator.Settings.RegistrySettings.LogFileSize ?? "20MB",
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = serviceLocator.Settings.RegistrySettings.NumLogRollBackups ?? 5,
                LockingModel = new FileAppender.ExclusiveLock(),
                ImmediateFlush = true,
                Layout = layout,
            };

            var defaultUiLevel = Level.Info;

            // With only LevelMin set, events below the configured level are dropped, and Info is
            // used when the setting is missing or not recognised.
            var logLevelFilter =
                new LevelRangeFilter
                {
                    LevelMin =
                        Logger.GetLogLevelFromSettingsString(serviceLocator.Settings.RegistrySettings.LogLevel) ??
                        defaultUiLevel
                };
            roller.AddFilter(logLevelFilter);
            roller.ActivateOptions();

            BasicConfigurator.Configure(roller);
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            // Formatting is done on the fiber rather than the logging thread, so writes to the
            // shared writer run as queued tasks.
            fiber.Enqueue(() => SafeAppend(loggingEvent));
        }

        private void SafeAppend(LoggingEvent le)
        {
            layout.Format(writer, le);

            if (le.ExceptionObject != null)
            {
                writer.WriteLine(le.ExceptionObject.ToString());
            }
        }
    }
}
