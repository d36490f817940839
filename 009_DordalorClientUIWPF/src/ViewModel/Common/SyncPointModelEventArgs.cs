/*
 * Event data that carries one SyncPoint, set in the constructor and read-only to subscribers
 * afterwards.
 */
using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public class SyncPointModelEventArgs : EventArgs
    {
        public SyncPointModelEventArgs(SyncPoint syncPoint)
        {
            SyncPoint = syncPoint;
        }

        public SyncPoint SyncPoint { get; private set; }
    }
}
