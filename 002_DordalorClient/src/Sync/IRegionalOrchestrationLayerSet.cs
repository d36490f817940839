/*
 * Enumerable set of regional orchestration layers that is loaded during installation or started,
 * looked up by id, and refreshed through a call that returns a TimeSpan; it also exposes a home
 * layer and a blocking wait until initialized.
 */
using System.Collections.Generic;
using log4net;

namespace Dordalor.Client.Sync
{
    public interface IRegionalOrchestrationLayerSet : IEnumerable<RegionalOrchestrationLayer>
    {
        void LoadDuringInstallation(string email);

        void StartState();

        RegionalOrchestrationLayer GetRegionalOrchestrationLayerById(int regionalOrchestrationLayerId);

        System.TimeSpan Refresh();

        RegionalOrchestrationLayer HomeRegionalOrchestrationLayer { get; }

        void BlockWhileNotInitialized(ILog log);
    }
}
