/*
 * Values equal the Win32 keyboard window-message codes, so a raw message id casts straight to a
 * member.
 */
namespace Dordalor.Client.Windows.Input
{
    public enum KeyboardInputType
    {
        KeyDown = 0x0100,
        KeyUp = 0x0101,
        SystemKeyDown = 0x0104,
        SystemKeyUp = 0x0105
    }
}
