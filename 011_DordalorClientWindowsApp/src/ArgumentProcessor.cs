/*
 * Handles a single command-line argument that starts with "syncp" by parsing it as an absolute URI
 * and running it as a sync command. Init builds a service locator with registry settings, paths,
 * an executor and file logging, and ExecuteUri then sends the URI host as the command and its path
 * segments as parameters to a CommandExecutor backed by a Thrift sync client. Any other input
 * returns false without side effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.Threading;
using log4net;

namespace Dordalor.Client.Windows.App
{
    public static class ArgumentProcessor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ArgumentProcessor));

        /// <summary>
        /// Process command-line arguments.
        /// </summary>
        /// <param name="args"></param>
        /// <returns>true if arguments were handled</returns>
        public static bool TryProcessCommandArguments(IEnumerable<string> args)
        {
            if(args == null)
            {
                return false;
            }
            var argsArray = args.ToArray();
            // Exactly one argument is required; zero or several arguments are left to the caller
            // by returning false.
            if (argsArray.Length != 1)
            {
                return false;
            }
            var input = argsArray.First();
            if (input.StartsWith("syncp"))
            {
                // Init runs before the URI is parsed, so even an unparsable argument is written to
                // the log file.
                var serviceLocator = Init();
                log.Info("Command processing client initialized.");

                Uri uri;
                if(Uri.TryCreate(input, UriKind.Absolute, out uri))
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
                    log.ErrorFormat("Unable to parse Uri argument: {0}", input);
                }

                log.InfoFormat("Command processing client shuts down");
                // Returns true once the prefix matched, even if parsing or execution failed, so
                // the caller treats the argument as consumed.
                return true;
            }
            return false;
        }

        private static ServiceLocator Init()
        {
            ServiceLocator sl = new ServiceLocator
                                    {
                                        Settings = new RegistrySettings(),
                                        Paths = new Paths()
                                    };
            // The executor must be set before StartLogger, which builds its fiber on it.
            sl.Threading.Executor = new Executor();
            var logger = new UrlCommandLogger();
            logger.StartLogger(sl);
            return sl;
        }

        private static void ExecuteUri(Uri uri, ServiceLocator serviceLocator)
        {
            if (string.Equals(uri.Scheme, "syncp", StringComparison.OrdinalIgnoreCase))
            {
                string cmd = uri.Host;
                string[] parameters = uri.Segments.Select(x => x.Trim('/')).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
                log.DebugFormat("URI command parsing complete. Cmd: {0}. Parameters: {1}", cmd, string.Join(", ", parameters));
                // A delegate is passed rather than the port value, so the port is read from
                // settings whenever the client invokes it.
                var thriftSyncClient = new ThriftSyncClient(serviceLocator, () => serviceLocator.Settings.ServicePort);
                ISyncService syncService = thriftSyncClient;
                var commandParser = new CommandExecutor(syncService);
                commandParser.Execute(cmd, parameters);
            }
            else
            {
                log.ErrorFormat("Unknown URL scheme: {0}", uri.Scheme);
            }
        }
    }
}
