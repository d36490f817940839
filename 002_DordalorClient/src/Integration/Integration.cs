using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Integration
{
    /// <summary>
    /// Tells the Windows shell that an item under the drive changed, so Explorer refreshes its views,
    /// and sends deleted items to the recycle bin.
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
            ASSOCCHANGED = 0x08000000,
        }

        /// <summary>
        /// SHCNF_ values: how dwItem1 and dwItem2 are to be read.
        /// </summary>
        public enum ChangeNotifyFlags : uint
        {
            IDLIST = 0x0000,
            PATHW = 0x0005,
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern void SHChangeNotify(ChangeNotifyEventID wEventId, ChangeNotifyFlags uFlags, string dwItem1, string dwItem2);

        public static void SHChangeNotify(ChangeNotifyEventID eventId, string path1, string path2 = null)
        {
            SHChangeNotify(eventId, ChangeNotifyFlags.PATHW, path1, path2);
        }

        /// <summary>
        /// Explorer redraws the folder's own icon and the overlays of the items in it.
        /// </summary>
        public static void UpdateShellFolderOverlay(string folderPath)
        {
            SHChangeNotify(ChangeNotifyEventID.UPDATEITEM, folderPath);
            SHChangeNotify(ChangeNotifyEventID.UPDATEDIR, folderPath);
        }

        /// <summary>
        /// Explorer redraws every icon overlay, as after a change of file associations; used when
        /// the listener the overlay handlers ask starts or stops.
        /// </summary>
        public static void UpdateShellOverlay()
        {
            SHChangeNotify(ChangeNotifyEventID.ASSOCCHANGED, ChangeNotifyFlags.IDLIST, null, null);
        }

        private const uint FO_DELETE = 0x0003;
        private const ushort FOF_SILENT = 0x0004;
        private const ushort FOF_NOCONFIRMATION = 0x0010;
        private const ushort FOF_ALLOWUNDO = 0x0040;
        private const ushort FOF_NOERRORUI = 0x0400;

        /// <summary>
        /// The fields after fFlags are only written by the shell here, so the default layout serves
        /// 32-bit and 64-bit processes alike.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        /// <summary>
        /// Moves a file or folder to the recycle bin without any dialog. False when the shell refuses,
        /// the user's abort leaves it in place or there is no Windows shell; the caller then deletes it
        /// for good.
        /// </summary>
        public static bool MoveToRecycleBin(string path)
        {
            var fileOp = new SHFILEOPSTRUCT
            {
                wFunc = FO_DELETE,
                // pFrom is a list of names ended by an empty one, so it ends with two nulls.
                pFrom = path + '\0',
                fFlags = (ushort)(FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_SILENT | FOF_NOERRORUI),
            };
            try
            {
                return SHFileOperation(ref fileOp) == 0 && !fileOp.fAnyOperationsAborted;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }
    }
}
