/*
 * Keyboard message kinds, valued as the Windows key-down and key-up message codes.
 */
namespace Dordalor.Client.Input
{
    public enum KeyboardInputType
    {
        KeyDown = 0x0100,
        KeyUp = 0x0101,
        SystemKeyDown = 0x0104,
        SystemKeyUp = 0x0105
    }
}
