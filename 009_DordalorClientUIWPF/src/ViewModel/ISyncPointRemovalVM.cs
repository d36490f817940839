/*
 * Removal confirmation view model contract: the sync point, a flag for also removing the local
 * folder, and a flag for whether removal goes ahead.
 */
using System;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ISyncPointRemovalVM : IDisposable
    {
        SyncPointModel SyncPointModel { get; }

        bool RemoveLocalFolder { get; set; }

        bool ExecuteRemoval { get; set; }

        event Action Close;
    }
}
