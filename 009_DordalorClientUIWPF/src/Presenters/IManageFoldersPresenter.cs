namespace Dordalor.Client.UI.WPF.Presenters
{
    public interface IManageFoldersPresenter
    {
        void ShowWindow();
    }
}
