namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// A window shown modally.
    /// </summary>
    public interface IDialogWindow
    {
        bool? ShowDialog();
    }
}
