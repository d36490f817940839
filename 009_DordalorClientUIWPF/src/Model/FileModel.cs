using System.IO;

namespace Dordalor.Client.UI.WPF.Model
{
    /// <summary>
    /// Shows only the file name, so "C:\a\b.txt" appears as "b.txt".
    /// </summary>
    public class FileModel : TreeViewModel
    {
        /// <summary>
        /// Instantiates a new model to represent a file in a folder selection tree view
        /// </summary>
        /// <param name="filePath">The full path to the file to be represented.</param>
        public FileModel(string filePath) : base(Path.GetFileName(filePath)) { }
    }
}
