using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Drive.Interop.Shell;
using Dordalor.Client.Shell.Properties;

namespace Dordalor.Client.Shell
{
    using Resources = Dordalor.Client.Properties.Resources;
    /// <summary>
    /// Wrapper for a Shell link (.lnk) object.
    /// </summary>
    public sealed class ShellLink : IDisposable
    {
        /// <summary>
        /// Maximum path size (imposed by the Windows API).
        /// </summary>
        private const int MAX_PATH = 260;
        /// <summary>
        /// When true, the Path setter stores the target as a simple item ID list and never calls
        /// SetPath, so the target does not need to exist on disk.
        /// </summary>
        private readonly bool useSimpleIdList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IShellLink shellLink = (IShellLink)new CShellLink();
        private readonly FileAttributes targetFileAttributes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellLink"/> class.
        /// </summary>
        /// <param name="useSimpleIdList">Indicates whether the shell link target is set through a simple item identifier list.</param>
        public ShellLink(bool useSimpleIdList = false, FileAttributes targetFileAttributes = FileAttributes.Normal)
        {
            this.targetFileAttributes = targetFileAttributes;
            this.useSimpleIdList = useSimpleIdList;

            // The flags are set once here, before any target is assigned, so a later Save writes
            // the ID list in Unicode form and without link-tracking data.
            if (useSimpleIdList)
            {
                const ShellLinkDataFlags flags = ShellLinkDataFlags.SLDF_HAS_ID_LIST
                                                 | ShellLinkDataFlags.SLDF_UNICODE
                                                 | ShellLinkDataFlags.SLDF_FORCE_NO_LINKTRACK;
                ((IShellLinkDataList)shellLink).SetFlags(flags);
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="ShellLink"/> instance.
        /// </summary>
        public void Dispose()
        {
            COMInterop.SafeReleaseComObject(this.shellLink);
        }

        /// <summary>
        /// Loads a shell link from the specified file.
        /// </summary>
        /// <param name="fileName">A shell link (.lnk file).</param>
        public void Load(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            ((System.Runtime.InteropServices.ComTypes.IPersistFile)this.shellLink).Load(fileName, 0);
        }

        /// <summary>
        /// Saves the shell link to the specified file.
        /// </summary>
        /// <param name="fileName">A file path must end with .lnk extension.</param>
        public void Save(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            ((System.Runtime.InteropServices.ComTypes.IPersistFile)this.shellLink).Save(fileName, false);
        }

        /// <summary>
        /// Serializes the link in memory through IPersistStream and returns the same bytes a .lnk
        /// file would hold; returns null if the COM object does not expose IPersistStream.
        /// </summary>
        public byte[] ReadAllBytes()
        {
            // The second argument is true, so the HGLOBAL behind the stream is freed when the
            // stream is released in the finally block.
            var stream = CShellLink.CreateStreamOnHGlobal(IntPtr.Zero, true);

            IntPtr readBytesCounterBuffer = IntPtr.Zero;
            try
            {
                var linkPersistStream = this.shellLink as IPersistStream;
                if (linkPersistStream != null)
                {
                    // Save leaves the stream position at the end, so it is rewound to offset 0
                    // before the read.
                    linkPersistStream.Save(stream, true);
                    stream.Seek(0, 0, IntPtr.Zero);

                    System.Runtime.InteropServices.ComTypes.STATSTG streamInfo;
                    stream.Stat(out streamInfo, 0);

                    // The array is sized from the stream's reported length, so one Read fills it
                    // whole.
                    var content = new byte[streamInfo.cbSize];
                    // Read takes a native pointer for the count of bytes read; the buffer holds
                    // one int and is freed in the finally block.
                    readBytesCounterBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                    stream.Read(content, content.Length
                                   , readBytesCounterBuffer);
                    return content;
                }
            }
            finally
            {
                // FreeHGlobal with IntPtr.Zero does nothing, so the early-return and
                // no-IPersistStream paths can share this cleanup.
                Marshal.FreeHGlobal(readBytesCounterBuffer);
                COMInterop.SafeReleaseComObject(stream);
            }

            return null;
        }

        /// <summary>
        /// Gets or sets the shell link's description.
        /// </summary>
        /// <returns>The shell link's description, up to 1024 characters.</returns>
        /// <exception cref="ArgumentException">Description exceeds 1024 characters in length.</exception>
        public string Description
        {
            get
            {
                // The buffer and the size passed to GetDescription must agree; 1024 matches the
                // limit the setter enforces.
                var desc = new StringBuilder(1024);
                this.shellLink.GetDescription(desc, 1024);

                return desc.ToString();
            }

            set
            {
                // Null is let through to SetDescription; only text over 1024 characters is
                // rejected.
                if ((value != null) && (value.Length > 1024))
                {
                    throw new ArgumentException(
                        String.Format(Resources.s_ShellLinkLocationTooLong, 1024));
                }

                this.shellLink.SetDescription(value);
            }
        }

        /// <summary>
        /// Gets or sets the shell link's icon location.
        /// </summary>
        /// <returns>The icon reference.</returns>
        /// <exception cref="ArgumentException">The icon reference exceeds 32768 characters in length.</exception>
        public ShellResourceLocation IconLocation
        {
            get
            {
                // 32768 characters covers extended-length paths; the same figure is the setter's
                // limit.
                var path = new StringBuilder(32768);
                int index;
                this.shellLink.GetIconLocation(path, 32768, out index);

                return new ShellResourceLocation(path.ToString(), index);
            }

            set
            {
                // ModulePath is never null here because the ShellResourceLocation constructor
                // rejects null.
                if (value.ModulePath.Length > 32768)
                {
                    throw new ArgumentException(String.Format(Resources.s_ShellLinkLocationTooLong, 32768));
                }

                this.shellLink.SetIconLocation(value.ModulePath, value.ResourceIndex);
            }
        }

        /// <summary>
        /// Gets or sets the shell link's target path.
        /// </summary>
        /// <returns>The shell link's target path.</returns>
        /// <exception cref="ArgumentException">The target path exceeds 32768 characters in length.</exception>
        public string Path
        {
            get
            {
                var buffer = new StringBuilder(32768);
                this.shellLink.GetPath(buffer, 32768, IntPtr.Zero, 0);

                return buffer.ToString();
            }

            set
            {
                // A null path is allowed and stored as an empty string unless the simple ID list
                // mode is in use.
                if ((value != null) && (value.Length > 32768))
                {
                    throw new ArgumentException(string.Format(Resources.s_ShellLinkLocationTooLong, 32768));
                }

                if (this.useSimpleIdList)
                {
                    this.SetSimpleIdList(value);
                    return;
                }

                var path = value ?? String.Empty;
                // A plain path of 260 characters or more is swapped for its 8.3 short form so it
                // fits within MAX_PATH. This only works if the target exists and short names are
                // enabled; otherwise the buffer stays empty and an empty path is set.
                if (path.Length >= ShellLink.MAX_PATH)
                {
                    var shortPathBuffer = new StringBuilder(ShellLink.MAX_PATH);
                    NativeMethods.GetShortPathName(path.ToLongPath(), shortPathBuffer, ShellLink.MAX_PATH);
                    // GetShortPathName keeps the \\?\ prefix added by ToLongPath, and that prefix
                    // must be stripped before the path is stored in the link.
                    path = shortPathBuffer.ToString().Replace(@"\\?\", string.Empty); // remove long-string marker
                }

                this.shellLink.SetPath(path);
            }
        }

        /// <summary>
        /// Builds a PIDL from find data that holds only the configured attributes, so the shell
        /// takes the target as a file or folder without touching the disk. The PIDL is disposed
        /// once SetIDList has returned.
        /// </summary>
        private void SetSimpleIdList(string shortcutTargetPath)
        {
            var pIdata = new Win32FindData
            {
                dwFileAttributes = targetFileAttributes
            };
            var pId = new FakeFileItem(pIdata);

            using (var pidl = pId.CreateSimplePidl(shortcutTargetPath))
            {
                this.shellLink.SetIDList(pidl);
            }
        }
    }
}
