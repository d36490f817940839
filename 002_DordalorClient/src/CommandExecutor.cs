/*
 * Dispatches a named text command with string parameters to ISyncService. Only "browse" is
 * recognised: it parses a SyncPointId from two numeric parameters and asks the service to open
 * that sync point online. Unknown commands and bad parameters are logged as errors and otherwise
 * ignored.
 */
using System;
using log4net;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public class CommandExecutor
    {
        private readonly ISyncService syncService;

        private static readonly ILog log = LogManager.GetLogger(typeof(CommandExecutor));

        public CommandExecutor(ISyncService syncService)
        {
            this.syncService = syncService;
        }

        public void Execute(string cmd, params string[] parameters)
        {
            log.DebugFormat("Received command: '{0}', with parameters: '{1}'", cmd, string.Join(",", parameters));
            // Lower-casing makes matching case-insensitive, so "Browse" and "BROWSE" both reach
            // the browse case.
            var nameLower = cmd.ToLowerInvariant();
            switch (nameLower)
            {
                case "browse":
                    SyncPointId syncPointId;
                    if (TryGetSyncPointIdFromParameters(parameters, out syncPointId))
                    {
                        log.InfoFormat("Command 'browse' invoked for SyncPointId: {0}", syncPointId);
                        syncService.BrowseSyncPointOnlineById(syncPointId);
                        log.InfoFormat("Executed command 'browse'. Returning.");
                    }
                    else
                    {
                        log.ErrorFormat("Unable to extract SyncPointId. Command 'browse' will not executed.");
                    }
                    break;

                default:
                    log.ErrorFormat("Unknown command '{0}'. No actions taken.", cmd);
                    break;
            }
        }

        private bool TryGetSyncPointIdFromParameters(string[] parameters, out SyncPointId syncPointId)
        {
            // syncPointId gets a default value first because an out parameter must be assigned on
            // every return path, including the failures below.
            syncPointId = new SyncPointId();
            // Exactly two parameters are required; one or three parameters fail before any
            // parsing.
            if (parameters.Length != 2)
            {
                log.Error($@"Expecting 'SiteId' and 'LocalId' as integer parameters.");
                return false;
            }

            int siteId;
            if (!int.TryParse(parameters[0], out siteId))
            {
                log.ErrorFormat("'SiteId' parameter '{0}' is not an integer.", parameters[0]);
                return false;
            }

            long localId;
            if (!long.TryParse(parameters[1], out localId))
            {
                log.ErrorFormat("'LocalId' parameter '{0}' is not an integer.", parameters[1]);
                return false;
            }

            // The constructor takes localId first and siteId second: parameters {"3", "42"} give
            // SiteId 3 and LocalId 42.
            syncPointId = new SyncPointId(localId, siteId);

            return true;
        }
    }
}
