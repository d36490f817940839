namespace Dordalor.Client.UI.WPF
{
    public interface IUrlLauncher
    {
        void Launch(string url);
    }
}
