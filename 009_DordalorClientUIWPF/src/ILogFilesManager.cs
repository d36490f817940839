namespace Dordalor.Client.UI.WPF
{
    public interface ILogFilesManager
    {
        void ArchiveAndSend();
    }
}
