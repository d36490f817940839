namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    using System.IO;


    /// <inheritdoc />
    /// <summary>
    /// Defines the <see cref="FileViewModel" />.
    /// </summary>
    public class FileViewModel : TreeViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileViewModel" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public FileViewModel(string filePath)
            : base(Path.GetFileName(filePath))
        {
        }
    }
}
