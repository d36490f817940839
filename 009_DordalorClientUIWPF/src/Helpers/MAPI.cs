using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dordalor.Client.UI.WPF.Helpers
{
    /// <summary>
    /// Simple MAPI: hands a new mail with its recipients and attachments to the user's mail
    /// program (MAPISendMail of mapi32.dll), which shows it for the user to send. A failure other
    /// than the user's cancelling is a MAPIException. LogFilesManager calls it.
    /// </summary>
    public class MAPI
    {
        private const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8, MAPI_TO = 1, SUCCESS_SUCCESS = 0, MAPI_USER_ABORT = 1;
        private readonly List<string> recipients = new List<string>();
        private readonly List<string> attachments = new List<string>();

        public void AddRecipientTo(string email)
        {
            recipients.Add(email);
        }

        public void AddAttachment(string path)
        {
            attachments.Add(path);
        }

        public void SendMail(string subject, string body)
        {
            var cleanup = new List<Action>();
            try
            {
                var recips = recipients.Select(r => new MapiRecipDesc { recipClass = MAPI_TO, name = r, address = "SMTP:" + r }).ToArray();
                var files = attachments.Select(a => new MapiFileDesc { position = -1, path = a, name = Path.GetFileName(a) }).ToArray();
                var message = new MapiMessage
                {
                    subject = subject, noteText = body,
                    recipCount = recips.Length, recips = ToNative(recips, cleanup),
                    fileCount = files.Length, files = ToNative(files, cleanup),
                };
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                if (result != SUCCESS_SUCCESS && result != MAPI_USER_ABORT)
                {
                    throw new MAPIException("MAPISendMail failed with error {0}", result);
                }
            }
            finally
            {
                cleanup.ForEach(free => free());
            }
        }

        private static IntPtr ToNative<T>(T[] items, List<Action> cleanup)
        {
            if (items.Length == 0)
            {
                return IntPtr.Zero;
            }
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                Marshal.StructureToPtr(items[i], block + i * size, false);
            }
            cleanup.Add(() =>
            {
                for (int i = 0; i < items.Length; i++)
                {
                    Marshal.DestroyStructure(block + i * size, typeof(T));
                }
                Marshal.FreeHGlobal(block);
            });
            return block;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
