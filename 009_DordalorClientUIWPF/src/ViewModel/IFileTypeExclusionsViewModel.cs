using System;
using System.Collections.ObjectModel;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The file-type exclusions window's model: the excluded extensions, the one being typed,
    /// adding, removing and committing them.
    /// </summary>
    public interface IFileTypeExclusionsViewModel
    {
        ObservableCollection<FileTypeExclusionModel> Exclusions { get; }

        string ErrorMessage { get; }

        bool Error { get; }

        string Extension { get; set; }

        FileTypeExclusionModel Add(string extension);

        void Remove(FileTypeExclusionModel fileTypeExclusionModel);

        void Commit();

        event EventHandler PreviewCommit;

        RelayCommand<object> SaveFileTypeExclusionsCommand { get; }
    }
}
