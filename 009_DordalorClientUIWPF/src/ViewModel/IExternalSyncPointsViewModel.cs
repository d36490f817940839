/*
 * Sync point lists for external drives. The current and deleted lists are read-only. The displayed
 * list and the IsDeleteSyncpointsWindow flag can be set.
 */
using System.Collections.Generic;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IExternalSyncPointsViewModel
    {
        bool IsDeleteSyncpointsWindow { get; set; }

        IEnumerable<ExternalSyncPointsModel> SyncPointsListToBeDisplayed { get; set; }

        IEnumerable<ExternalSyncPointsModel> SyncpointsListOnExternalDrives { get; }

        IEnumerable<ExternalSyncPointsModel> DeletedSyncpointsListOnExternalDrives { get; }
    }
}
