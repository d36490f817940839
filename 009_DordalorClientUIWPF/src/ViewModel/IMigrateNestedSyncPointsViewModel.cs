/*
 * Lists nested sync points and navigates to a URI. Save returns a bool.
 */
using System.Collections.Generic;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IMigrateNestedSyncPointsViewModel
    {
        IEnumerable<NestedSyncPointInfoModel> NestedSyncPoints { get; }

        void Navigate(string uri);

        bool Save();
    }
}
