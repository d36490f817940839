using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Log
{
    /// <summary>
    /// The program's log: a size-rolling file at Paths.LogFilePath (and the console when the
    /// LogToConsole setting is on), its level, size and backups read from the registry settings.
    /// StartLogger writes the header first; a platform's logger adds its own filters and framework
    /// versions.
    /// </summary>
    public class Logger : ILogger, ILoggerRunner
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Logger));

        private const string PATTERN = "%date [%thread] %-5level %logger{1} - %message%newline";
        private const string DEFAULT_LOG_FILE_SIZE = "20MB";
        private const int DEFAULT_LOG_ROLL_BACKUPS = 5;

        private ServiceLocator serviceLocator;
        private RollingFileAppender fileAppender;

        public string Header { get; private set; }

        /// <summary>
        /// The level named by a LogLevel setting (Debug, Info, Warn, Error, Fatal, All, Off ...),
        /// or null when the setting is empty or names no level.
        /// </summary>
        public static Level GetLogLevelFromSettingsString(string logLevel)
        {
            if (string.IsNullOrWhiteSpace(logLevel))
            {
                return null;
            }
            return LogManager.GetRepository().LevelMap[logLevel.Trim().ToUpperInvariant()];
        }

        public void StartLogger(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            var settings = serviceLocator.Settings.RegistrySettings;
            var layout = new PatternLayout { ConversionPattern = PATTERN };
            layout.ActivateOptions();

            this.fileAppender = new RollingFileAppender
            {
                File = serviceLocator.Paths.LogFilePath,
                AppendToFile = true,
                MaximumFileSize = settings.LogFileSize ?? DEFAULT_LOG_FILE_SIZE,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = settings.NumLogRollBackups ?? DEFAULT_LOG_ROLL_BACKUPS,
                LockingModel = new FileAppender.MinimalLock(),
                ImmediateFlush = true,
                Layout = layout,
            };
            foreach (var filter in this.ConstructPlatformSpecificFilters(serviceLocator))
            {
                this.fileAppender.AddFilter(filter);
            }
            this.fileAppender.ActivateOptions();

            var hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.Level = GetLogLevelFromSettingsString(settings.LogLevel) ?? Level.Debug;
            if (settings.LogToConsole)
            {
                var consoleAppender = new ConsoleAppender { Layout = layout };
                consoleAppender.ActivateOptions();
                BasicConfigurator.Configure(this.fileAppender, consoleAppender);
            }
            else
            {
                BasicConfigurator.Configure(this.fileAppender);
            }

            this.Reset();
            this.LogFrameworkVersions();
        }

        public void StopLogger()
        {
            if (this.fileAppender == null)
            {
                return;
            }
            log.Debug("Logger stopping");
            var hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.RemoveAppender(this.fileAppender);
            this.fileAppender.Close();
            this.fileAppender = null;
        }

        /// <summary>Writes the header (program, version, system) at the head of the log again.</summary>
        public void Reset()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            var platform = this.serviceLocator?.Platform;
            this.Header = platform == null
                ? string.Format("Dordalor {0}", version)
                : string.Format("Dordalor {0} on {1} {2} ({3})", version, platform.SystemName, platform.SystemVersion, platform.PlatformName);
            log.Info(this.Header);
        }

        /// <summary>The url with the value of the named query parameter replaced, so no token reaches the log.</summary>
        public string RemoveSensitiveDataFromUrlForLogging(string url, string paramName)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(paramName))
            {
                return url;
            }
            return Regex.Replace(url, "([?&]" + Regex.Escape(paramName) + "=)[^&#]*", "$1***", RegexOptions.IgnoreCase);
        }

        /// <summary>Keeps the first letter of the local part and the domain: j***@example.com.</summary>
        public string ObfuscateEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return email;
            }
            var at = email.IndexOf('@');
            if (at <= 0)
            {
                return "***";
            }
            return email.Substring(0, 1) + "***" + email.Substring(at);
        }

        protected virtual void LogFrameworkVersions()
        {
            log.DebugFormat("Runtime version {0}", Environment.Version);
        }

        protected virtual IEnumerable<IFilter> ConstructPlatformSpecificFilters(ServiceLocator serviceLocator)
        {
            yield break;
        }
    }
}
