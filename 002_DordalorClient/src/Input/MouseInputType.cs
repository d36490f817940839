namespace Dordalor.Client.Input
{
    /// <summary>
    /// Mouse events the in-use tracker gets, by their window message numbers; Unknown for any
    /// other.
    /// </summary>
    public enum MouseInputType
    {
        Unknown = 0,
        Move = 0x0200,
        LeftButtonDown = 0x0201,
        LeftButtonUp = 0x0202,
        RightButtonDown = 0x0204,
        RightButtonUp = 0x0205,
        Wheel = 0x020A,
        HorizontalWheel = 0x020E
    }
}
