/*
 * View model contract that exposes nested sync point info models for enumeration and a Save method
 * that returns a bool.
 */
using System.Collections.Generic;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IMigrateNestedSyncPointsVM
    {
        IEnumerable<NestedSyncPointInfoModel> NestedSyncPoints { get; }

        bool Save();
    }
}
