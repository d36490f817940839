/*
 * Defines bindable option items holding an integer id and a description, where each setter raises
 * a change notification through the base view model. Folder and share options share this shape and
 * differ only by type.
 */
using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class ComputerOption : BaseViewModel
    {
        int id;
        string description;

        public int Id
        {
            get { return id; }
            // Notifies even when the new value equals the old one.
            set { id = value; RaisePropertyChanged(() => Id); }
        }
        public string Description
        {
            get { return description; }
            set { description = value; RaisePropertyChanged(() => Description); }
        }
        /// <summary>
        /// Assigns through the properties rather than the fields, so change notifications fire
        /// during construction too.
        /// </summary>
        public ComputerOption(int id, string Description)
        {
            Id = id;
            this.Description = Description;
        }
    }

    public class FolderOption : ComputerOption
    {
        public FolderOption(int id, string Description):base(id,Description) { }
    }

    public class ShareOption : ComputerOption
    {
        public ShareOption(int id, string Description) : base(id, Description) { }
    }
}
