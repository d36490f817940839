/*
 * Disposable bandwidth view model with separate upload and download rate validation and a close
 * request.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IManageBandwidthViewModel : IDisposable
    {
        event EventHandler RequestCloseWindow;
        void ValidateUploadRate();
        void ValidateDownloadRate();
    }
}
