/*
 * Values equal the Win32 mouse window-message codes, e.g. Wheel is WM_MOUSEWHEEL, 0x020A.
 */
namespace Dordalor.Client.Windows.Input
{
    public enum MouseInputType
    {
        Move = 0x0200,
        LeftButtonDown = 0x0201,
        LeftButtonUp = 0x0202,
        RightButtonDown = 0x0204,
        RightButtonUp = 0x0205,
        Wheel = 0x020A,
        HorizontalWheel = 0x020E
    }
}
