/*
 * The kind of shell file operation reported to a copy callback handler.
 */
namespace Dordalor.Client.Drive.Interop.Shell
{
    public enum ShellFileOperation : uint
    {
        MOVE = 0x0001,
        COPY = 0x0002,
        DELETE = 0x0003,
        RENAME = 0x0004
    }
}
