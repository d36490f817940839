namespace Dordalor.Client.UI.WPF.Data
{
    /// <summary>
    /// How the in-use popup was opened: an automatic popup closes itself after a while unless the
    /// mouse is over it; one the user opened stays.
    /// </summary>
    public enum InUsePopupOpenType
    {
        Automatic,
        Manual
    }
}
