namespace Dordalor.Client.UI.WPF
{
    /// <summary>
    /// The notification-area icon.
    /// </summary>
    public interface IIconView
    {
        void Display();
    }
}
