using System;

using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Confirms removal of a sync point, optionally deleting its local folder.
    /// </summary>
    public interface ISyncPointRemovalViewModel : IDisposable
    {
        /// <summary>
        /// Gets the sync point view model to process.
        /// </summary>
        SyncPointViewModel SyncPointViewModel { get; }

        /// <summary>
        /// Gets the value indicating whether to remove the local folder or not.
        /// </summary>
        bool RemoveLocalFolder { get; }

        /// <summary>
        /// Occurs when the close method is invoked.
        /// </summary>
        event Action Close;
    }
}
