namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Data for the About dialog; NavigateToUrl opens links shown in its text.
    /// </summary>
    public interface IAboutViewModel
    {
        string VersionText { get; }

        string Licence { get; }

        string CopyrightText { get; }

        void NavigateToUrl(string url);
    }
}
