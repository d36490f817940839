/*
 * Event data holding regional orchestration layer ids, copied into an array when built so later
 * changes to the source sequence don't show.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dordalor.Client.Events
{
    public class NoDataROLsEventArgs : EventArgs
    {
        private readonly IEnumerable<int> noDataRolIds;

        public IEnumerable<int> NoDataROLIds
        {
            get { return noDataRolIds.Enumerate(); }
        }

        public NoDataROLsEventArgs(IEnumerable<int> noDataROLIds)
        {
            noDataRolIds = noDataROLIds.ToArray();
        }
    }
}
