/*
 * Wraps the Windows Shell automation object to open shell folders by path or class id and to find
 * an entry in the Quick Access folder. The constructor creates the COM object and Dispose releases
 * it. GetQuickAccessFolderByPath opens the Quick Access folder through GetFolder, walks its items,
 * and releases each COM object it does not return.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using log4net;

namespace Dordalor.Client.Drive.Interop.Shell
{
    public class Shell : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Shell));

        private static readonly Guid QUICK_ACCESS_FOLDER_CLSID = new Guid(Strings.s_quickAccessFolderClsId);

	    /// <summary>
	    /// Builds the shell path for a virtual folder by formatting the class id into a resource
	    /// format string.
	    /// </summary>
	    public static string GetVirtualFolder(Guid folderClsId)
	    {
		    return  string.Format(Strings.s_virtualFolderFormat, folderClsId.ToString(Strings.s_guidFormat));
	    }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IShellDispatch shell;

        public Shell()
        {
            // ReSharper disable once PossibleNullReferenceException
            var shellType = Type.GetTypeFromProgID(Strings.s_shell);
            shell = (IShellDispatch)Activator.CreateInstance(shellType);
        }

        public void Dispose()
        {
            COMInterop.SafeReleaseComObject(shell);
        }

        /// <summary>
        /// Returns null when the folder cannot be opened or when no item path matches, compared
        /// case-insensitively. A matched item is not released here, so the caller owns it and must
        /// release it.
        /// </summary>
        public IFolderItem GetQuickAccessFolderByPath(string path)
        {
            path.Guard(Strings.paramName_path);

            IFolder quickFolder = null;
            IFolderItems quickFolderItems = null;
            try
            {
                quickFolder = GetFolder(QUICK_ACCESS_FOLDER_CLSID);
                if (quickFolder == null)
                {
                    log.Warn(Strings.s_expectingQuickAccessFolder);
                    return null;
                }

                IFolderItem quickFolderItemResult = null;
                quickFolderItems = quickFolder.Items();
                foreach (IFolderItem quickFolderItem in quickFolderItems)
                {
                    if (quickFolderItem.Path.Equals(path, StringComparison.InvariantCultureIgnoreCase))
                    {
                        quickFolderItemResult = quickFolderItem;
                        break;
                    }

                    COMInterop.SafeReleaseComObject(quickFolderItem);
                }
                
                return quickFolderItemResult;
            }
            finally 
            {
                // Runs on every exit, including the early null return, where both variables may
                // still be null.
                COMInterop.SafeReleaseComObject(quickFolder);
                COMInterop.SafeReleaseComObject(quickFolderItems);
            }
        }

        public IFolder GetFolder(string path)
        {
            path.Guard(Strings.paramName_path);

            try
            {
                // A COMException from NameSpace is logged at debug level and turned into null, so
                // callers test for null rather than catch.
                return shell.NameSpace(path);
            }
            catch (COMException ex)
            {
                log.Debug(Strings.shell_folderNotFound + path + Strings.onDotSuffix, ex);
                return null;
            }
        }

        public IFolder GetFolder(Guid folderClsId)
        {
            return GetFolder(GetVirtualFolder(folderClsId));
        }
    }
}
