using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Integration
{
    /// <summary>
    /// Tells the Windows shell that an item under the drive changed, so Explorer refreshes its views.
    /// </summary>
    public static class Integration
    {
        public enum ChangeNotifyEventID : uint
        {
            RENAMEITEM = 0x00000001,
            CREATE = 0x00000002,
            DELETE = 0x00000004,
            MKDIR = 0x00000008,
            RMDIR = 0x00000010,
            UPDATEDIR = 0x00001000,
            UPDATEITEM = 0x00002000,
            RENAMEFOLDER = 0x00020000,
        }

        private const uint SHCNF_PATHW = 0x0005;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHChangeNotify(ChangeNotifyEventID wEventId, uint uFlags, string dwItem1, string dwItem2);

        public static void SHChangeNotify(ChangeNotifyEventID eventId, string path1, string path2 = null)
        {
            SHChangeNotify(eventId, SHCNF_PATHW, path1, path2);
        }
    }
}
