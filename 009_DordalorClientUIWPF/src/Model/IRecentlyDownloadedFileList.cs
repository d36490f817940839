using System.Collections.ObjectModel;

namespace Dordalor.Client.UI.WPF.Model
{
    public interface IRecentlyDownloadedFileList
    {
        ObservableCollection<ExtendedDownloadedFile> DownloadedFiles { get; }
    }
}
