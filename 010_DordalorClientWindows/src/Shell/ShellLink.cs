using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using Dordalor.Client.Windows.Interop;
using Dordalor.Client.Windows.Interop.Shell;

namespace Dordalor.Client.Windows.Shell
{
    internal sealed class ShellLink : IDisposable
    {
        /// <summary>
        /// Buffer size used for the description.
        /// </summary>
        private const int MAX_PATH = 1024;
        private const int UNICODE_MAX_PATH_LENGTH = 32768;

        /// <summary>
        /// Fixed at construction because the data flags are set only in the constructor.
        /// </summary>
        private readonly bool useSimpleIdList;
        private readonly FileAttributes targetFileAttributes;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IShellLink shellLink = (IShellLink)new CShellLink();

        // Creates a ShellLink instance.
        // useSimpleIdList wether use a unique pidl for the Target property or create pidl automatically. Unique pidl is essential for creating hash-based files for windows editiors detection and file icon overlaying.
        // Use FakeFileItem.CreateSimplePidl method to create a pidl with the attributes

        public ShellLink(bool useSimpleIdList = false, FileAttributes targetFileAttributes = FileAttributes.Normal)
        {
            this.useSimpleIdList = useSimpleIdList;
            this.targetFileAttributes = targetFileAttributes;
            if (useSimpleIdList)
            {
                // The order of setting flags matters because setting the IDList flag resets all of the other data flags, except for the HasExpIcon, the RunAsUser, and the Save Properties flags.
                ShellLinkDataFlags simpleIdListFlags = ShellLinkDataFlags.SLDF_HAS_ID_LIST | ShellLinkDataFlags.SLDF_UNICODE | ShellLinkDataFlags.SLDF_FORCE_NO_LINKTRACK;
                ((IShellLinkDataList)shellLink).SetFlags(simpleIdListFlags);
            }
        }

        /// <summary>
        /// Releases the COM link object; it must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            COMInterop.SafeReleaseComObject(shellLink);
        }

        public void Load(string fileName)
        {
            // Null is rejected before the call reaches COM.
            if (fileName == null) { throw new ArgumentNullException("fileName"); }
            ((IPersistFile)shellLink).Load(fileName, 0);
        }

        public void Save(string fileName)
        {
            if (fileName == null) { throw new ArgumentNullException("fileName"); }
            ((IPersistFile)shellLink).Save(fileName, false);
        }

                /// <summary>
        /// Can return null.
        /// </summary>
        public byte[] ReadAllBytes()
        {
            // The HGLOBAL is freed when the stream is released, so the byte array returned below
            // holds the data after cleanup.
            IStream memoryStream = CShellLink.CreateStreamOnHGlobal(IntPtr.Zero, true);
            IntPtr seekIntPtr = IntPtr.Zero;
            try
            {
                IPersistStream shellLinkPersistStream = this.shellLink as IPersistStream;
                if (shellLinkPersistStream != null)
                {
                    shellLinkPersistStream.Save(memoryStream, true);
                    // Rewind to the start after saving so the read begins at the first byte of the
                    // link data.
                    memoryStream.Seek(0, 0 /* STREAM_SEEK_SET (0x0) The specified value is relative to the beginning of the stream. */, IntPtr.Zero);

                    // Default statFlag = StatFlag.STATFLAG_DEFAULT = 0x0 The name string is inside the STATSTG structure; pwcsName must be freed by the caller.
                    // STATFLAG_NONAME (0x1) The name string is not in the STATSTG structure therefore pwcsName is set to NULL and no other members are returned.
                    // STATFLAG_NOOPEN (0x2) Member STATSTG::grfMode of the STATSTG structure will not be returned.
                    System.Runtime.InteropServices.ComTypes.STATSTG memoryStreamStat;
                    memoryStream.Stat(out memoryStreamStat, 0); // statFlag = StatFlag.STATFLAG_DEFAULT);

                    // Sized from the stream length, so the array holds the whole serialized link.
                    Byte[] bytes = new byte[memoryStreamStat.cbSize];
                    // Receives the count of bytes read; it is freed in the finally block.
                    seekIntPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));
                    memoryStream.Read(bytes, bytes.Length, seekIntPtr);

                    return bytes;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(seekIntPtr);
                COMInterop.SafeReleaseComObject(memoryStream);
            }
            return null;
        }

        public string Description
        {
            get
            {
                StringBuilder value = new StringBuilder(MAX_PATH);
                shellLink.GetDescription(value, MAX_PATH);
                return value.ToString();
            }
            set
            {
                // A null description is passed to SetDescription unchanged.
                if (value != null && value.Length > MAX_PATH)
                {
                    throw new ArgumentException(String.Format("Length must be less than or equal to {0}", MAX_PATH));
                }
                shellLink.SetDescription(value);
            }
        }

        public ShellResourceLocation IconLocation
        {
            get
            {
                StringBuilder path = new StringBuilder(UNICODE_MAX_PATH_LENGTH);
                int iconIndex;
                shellLink.GetIconLocation(path, UNICODE_MAX_PATH_LENGTH, out iconIndex);
                return new ShellResourceLocation(path.ToString(), iconIndex);
            }
            set
            {
                // ModulePath is never null because the constructor rejects null.
                if (value.ModulePath.Length > UNICODE_MAX_PATH_LENGTH)
                {
                    throw new ArgumentException(string.Format("Length must be less than or equal to {0}", UNICODE_MAX_PATH_LENGTH));
                }
                shellLink.SetIconLocation(value.ModulePath, value.ResourceIndex);
            }
        }

        public string Path
        {
            get
            {
                StringBuilder path = new StringBuilder(UNICODE_MAX_PATH_LENGTH);
                shellLink.GetPath(path, UNICODE_MAX_PATH_LENGTH, IntPtr.Zero, 0);
                return path.ToString();
            }
            set
            {
                if (value != null && value.Length > UNICODE_MAX_PATH_LENGTH)
                {
                    throw new ArgumentException(string.Format("Length must be less than or equal to {0}", UNICODE_MAX_PATH_LENGTH));
                }
                // In simple ID list mode the target is stored as a PIDL built from the path, and
                // the path itself is not stored.
                if (useSimpleIdList)
                {
                    SetSimpleIdList(value);
                }
                else
                {
                    // A null path is stored as an empty string.
                    shellLink.SetPath(value ?? string.Empty);
                }
            }
        }

        private void SetSimpleIdList(string shortcutTargetPath)
        {
            // Only the attributes are filled in; sizes and times stay zero in the fake data given
            // to the shell.
            Win32FindData fileFindData = default(Win32FindData);
            fileFindData.dwFileAttributes = targetFileAttributes;
            FakeFileItem fakeFileItem = new FakeFileItem(fileFindData);
            // The PIDL is disposed after SetIDList.
            using (var pidl = fakeFileItem.CreateSimplePidl(shortcutTargetPath))
            {
                shellLink.SetIDList(pidl);
            }
        }
    }
}
