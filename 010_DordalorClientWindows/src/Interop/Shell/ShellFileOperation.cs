/*
 * Values equal the shell FO_MOVE, FO_COPY, FO_DELETE and FO_RENAME operation codes.
 */
namespace Dordalor.Client.Windows.Interop.Shell
{
    public enum ShellFileOperation : uint
    {
        MOVE = 0x00000001,
        COPY = 0x00000002,
        DELETE = 0x00000003,
        RENAME = 0x00000004,
    }
}
