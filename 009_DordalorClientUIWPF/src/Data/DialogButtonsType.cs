namespace Dordalor.Client.UI.WPF.Data
{
    /// <summary>
    /// The pair of buttons a confirmation dialog offers.
    /// </summary>
    public enum DialogButtonsType
    {
        OKCancel,
        YesNo,
        NextCancel
    }
}
