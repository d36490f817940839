/*
 * Exclusion contract: a read-only path, a settable ExcludeFileType and an Exclude action.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Explicit values 0 to 2, with FileOnly as the default value of 0.
    /// </summary>
    public enum ExcludeFileType
    {
        FileOnly=0,
        FileName=1,
        FileType=2
    }

    public interface IExcludeFileViewModel
    {
        string Path { get; }
        ExcludeFileType ExcludeFileType { get; set; }
        void Exclude();
    }
}
