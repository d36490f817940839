namespace Dordalor.Client.UI.WPF.Data
{
    /// <summary>
    /// The side of its host window the in-use badge snaps to, as stored in
    /// UISettings.InUseBadgePositionSide (0, the default, is Right).
    /// </summary>
    public enum InUseBadgeSnapSide
    {
        Right = 0,
        Left = 1
    }
}
