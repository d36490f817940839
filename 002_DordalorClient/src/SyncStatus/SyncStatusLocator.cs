/*
 * Holds the sync-status manager together with named Retlang channels that carry sync-issue count
 * changes, monitored error count changes, and batches of issues that occurred or were resolved.
 * Each channel starts with its own default instance but can be replaced through its setter.
 */
using System.Collections;
using System.Collections.Generic;
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.SyncStatus
{
  public class SyncStatusLocator
  {
    private IChannel<int> _syncIssuesCountChanged = new NamedChannel<int>("SyncStatusLocator.SyncIssuesCountChanged");

    private IChannel<int> _monitoredSyncErrorsCountChanged = new NamedChannel<int>("SyncStatusLocator.MonitoredSyncErrorsCountChanged");

    public ISyncStatusManager SyncStatusManager { get; set; }

    /// <summary>
    /// Yields the manager lazily, so enumeration returns whatever SyncStatusManager holds at that
    /// moment, null included, as a single element.
    /// </summary>
    public IEnumerable Objects
    {
      get
      {
        yield return SyncStatusManager;
      }
    }

    public IChannel<int> SyncIssuesCountChanged
    {
      get
      {
        return _syncIssuesCountChanged;
      }
      set
      {
        _syncIssuesCountChanged = value;
      }
    }

    public IChannel<int> MonitoredSyncErrorsCountChanged
    {
      get
      {
        return _monitoredSyncErrorsCountChanged;
      }
      set
      {
        _monitoredSyncErrorsCountChanged = value;
      }
    }

    public IChannel<IEnumerable<SyncIssueItem>> SyncIssueOccured { get; set; } = new NamedChannel<IEnumerable<SyncIssueItem>>("SyncStatus.SyncIssueOccured");

    public IChannel<IEnumerable<SyncIssueItem>> SyncIssueResolved { get; set; } = new NamedChannel<IEnumerable<SyncIssueItem>>("SyncStatus.SyncIssueResolved");
  }
}
