/*
 * Declares a single event, GotNoDataROLs, that delivers NoDataROLsEventArgs to subscribers.
 */
using System;
using Dordalor.Client.Events;

namespace Dordalor.Client.Sync
{
    public interface IStatusPollerSet
    {
        event EventHandler<NoDataROLsEventArgs> GotNoDataROLs;
    }
}
