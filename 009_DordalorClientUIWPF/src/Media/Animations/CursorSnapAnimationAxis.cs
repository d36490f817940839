namespace Dordalor.Client.UI.WPF.Media.Animations
{
    public enum CursorSnapAnimationAxis
    {
        Horizontal,
        Vertical
    }
}
