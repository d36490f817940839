/*
 * Dispatches a text command and its string parameters to the sync service. Only "browse" is
 * recognised. Its two parameters are parsed into a sync point id, and the service is then asked to
 * browse that sync point online. Parse failures and unknown commands are logged and not thrown, so
 * the caller gets no signal of failure.
 */
using System;
using System.Linq;
using log4net;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Windows
{
    public class CommandExecutor
    {
        static readonly ILog log = LogManager.GetLogger(typeof(CommandExecutor));

        readonly ISyncService syncService;

        public CommandExecutor(ISyncService syncService)
        {
            this.syncService = syncService;
        }

        public void Execute(string cmd, params string[] parameters)
        {
            log.DebugFormat("Executing command: {0} Parameters: {1}", cmd, string.Join(",", parameters));
            // Matching uses the invariant lower-case form, so "Browse" and "BROWSE" both reach the
            // browse case.
            switch (cmd.ToLowerInvariant())
            {
                case "browse":
                    SyncPointId syncPointId;
                    // For example, parameters "3" and "1234" yield a sync point id built from id
                    // 1234 and layer id 3.
                    if (TryGetSyncPointIdFromParameters(parameters, out syncPointId))
                    {
                        log.InfoFormat("Executing browse command for syncpoint {0}", syncPointId);
                        syncService.BrowseSyncPointOnlineById(syncPointId);
                        log.InfoFormat("Command executed");
                    }
                    else
                        log.ErrorFormat("Unable to resolve SyncPoint id from parameters");
                    break;
                default:
                    log.ErrorFormat("Unknown command received: {0}", cmd);
                    break;
            }
        }

        /// <summary>
        /// Expects exactly two parameters: first the layer id as an int, then the sync point id as
        /// a long. On any failure it logs the reason and returns false, leaving the id at its
        /// default.
        /// </summary>
        private bool TryGetSyncPointIdFromParameters(string[] parameters, out SyncPointId syncPointId)
        {
            syncPointId = default(SyncPointId);
            if (parameters.Length != 2)
            {
                log.Error("Invalid arguments length");
                return false;
            }

            int rolId;
            if (!Int32.TryParse(parameters[0], out rolId))
            {
                log.ErrorFormat("Unable to parse regional orchestration layer id: {0}", parameters[0]);
                return false;
            }

            long id;
            if (!Int64.TryParse(parameters[1], out id))
            {
                log.ErrorFormat("Unable to parse syncpoint id: {0}", parameters[1]);
                return false;
            }

            // The constructor takes the id first and the layer id second, the reverse of the
            // parameter order.
            syncPointId = new SyncPointId(id, rolId);
            return true;
        }
    }
}
