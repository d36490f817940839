namespace Dordalor.Client.UI.WPF.Presenters
{
    public interface ISyncStatusPresenter
    {
        void Initialize();

        void ShowWindow();
    }
}
