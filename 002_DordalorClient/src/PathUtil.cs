using System;
using System.IO;
using System.Linq;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    /// <summary>
    /// Local paths use the platform separator, virtual paths use a backslash, and OFB paths use a
    /// forward slash.
    /// </summary>
    public static class PathUtil
    {
        public const char VIRTUAL_DIRECTORY_SEPARATOR_CHAR = '\\';
        public const char OFB_PATH_SEPARATOR_CHAR = '/';
        public const string VIRTUAL_DIRECTORY_SEPARATOR = "\\";
        public static readonly string DIRECTORY_SEPARATOR = Path.DirectorySeparatorChar.ToString();
        private static readonly char[] VIRTUAL_DIRECTORY_SEPARATORS = new[] { VIRTUAL_DIRECTORY_SEPARATOR_CHAR };

        /// <summary>
        /// Normalizes a path to Windows C Form (Canonicalization of form C).
        /// </summary>
        public static string Normalize(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            // Already normalised input is returned without allocating a new string.
            if (!path.IsNormalized())
            {
                return path.Normalize(System.Text.NormalizationForm.FormC);
            }

            return path;
        }

        /// <summary>
        /// Indicates whether the specified paths are identical.
        /// </summary>
        public static bool AreEqual(string path1, string path2)
        {
            // Uses a case-insensitive, current-culture comparison. Two nulls are equal, and null
            // never equals a non-null string.
            return string.Compare(path1, path2, true) == 0;
        }

        /// <summary>
        /// Indicates whether two paths are identical including the case where on of the path ends with a trailing directory separator chars and the second doesn't.
        /// </summary>
        public static bool DirectoriesAreEqual(string path1, string path2)
        {
            path1 = path1 ?? string.Empty;
            path2 = path2 ?? string.Empty;
            // Null counts as empty. For example, "C:\a\" equals "c:\A", and null equals "\".
            return AreEqual(path1.TrimEnd(new[] { Path.DirectorySeparatorChar }), path2.TrimEnd(new[] { Path.DirectorySeparatorChar }));
        }

        /// <summary>
        /// Indicates whether the specified path is root.
        /// </summary>
        public static bool IsRoot(string path)
        {
            return AreEqual(path, Path.GetPathRoot(path));
        }

        /// <summary>
        /// Appends a directory separator char to a string (path) if missing.
        /// </summary>
        public static string AppendSeparator(this string path)
        {
            return AppendSeparator(path, Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Appends a specific char to a string (path) if missing.
        /// </summary>
        public static string AppendSeparator(string path, char sep)
        {
            // Null and empty input come back unchanged and never become a lone separator.
            if (string.IsNullOrEmpty(path) || path[path.Length - 1] == sep)
            {
                return path;
            }

            return path + sep;
        }

        /// <summary>
        /// Combines two directory strings into one without changing the directories.
        /// </summary>
        public static string CombineDirectories(string path1, string path2)
        {
            // For example, ("C:\a", "b") gives "C:\a\b\". A rooted path2 replaces path1, as
            // Path.Combine does.
            return AppendSeparator(Path.Combine(path1, path2));
        }

        /// <summary>
        /// Builds a virtual path based on the specified syncpoint and directory.
        /// </summary>
        public static string GetVirtualPath(SyncPoint syncPoint, Cache.SyncPath directory)
        {
            if (syncPoint == null)
            {
                throw new ArgumentNullException(g.awv.iux());
            }

            if (directory == null)
            {
                throw new ArgumentNullException(g.awv.iuy());
            }

            // Only a mapped sync point with a local path can anchor virtual paths.
            if (!syncPoint.State.IsMappedOrImplicitlyMapped() || string.IsNullOrEmpty(syncPoint.Path))
            {
                throw new InvalidOperationException(string.Format(g.awv.iuz(), syncPoint.Name, syncPoint.Id));
            }

            if (!directory.IsContainedWithin(syncPoint.SyncPath))
            {
                throw new InvalidOperationException(string.Format(g.awv.iva(), directory, syncPoint.Path));
            }

            // The sync point's own root returns just the value that also serves as the separator
            // below.
            if (syncPoint.SyncPath == directory)
            {
                return g.awv.ivb();
            }

            // There is one entry per level below the sync point root. For example, root depth 2
            // and directory depth 4 give two names. The array is filled from the deepest level
            // upward, so it ends up in root-to-leaf order.
            var dirs = new string[directory.DepthLevel - syncPoint.SyncPath.DepthLevel];
            Cache.SyncPath dir = directory;
            for (var i = dirs.Length - 1; i >= 0; i--)
            {
                dirs[i] = dir.OriginalName;
                dir = dir.ParentSyncPath;
            }

            // The result both starts and ends with that separator value.
            return g.awv.ivb() + string.Join(g.awv.ivb(), dirs) + g.awv.ivb();
        }

        public static string GetOFBPath(SyncPoint rootSyncPoint, SyncPoint syncPoint, Cache.SyncPath syncPath = null, string additionalPathDetails = "")
        {
            if (rootSyncPoint == null)
            {
                throw new ArgumentNullException(g.awv.ivc());
            }

            if (syncPoint == null)
            {
                throw new ArgumentNullException(g.awv.iux());
            }

            // For example, "\a\b\" becomes "a/b".
            var syncPointVirtualPath = syncPoint.VirtualPath.Trim('\\').Replace('\\', '/');
            var virtualPath = syncPath == null ? string.Empty : GetVirtualPath(syncPoint, syncPath).Trim('\\').Replace('\\', '/');

            if (syncPointVirtualPath != string.Empty)
            {
                virtualPath = syncPointVirtualPath + g.awv.ivd() + virtualPath;
            }

            // The trailing '/' is trimmed so that an empty virtual path leaves no dangling slash.
            // The result is trimmed again after any details are appended.
            string res = string.Format(g.awv.ive(), 
                rootSyncPoint.Id.RegionalOrchestrationLayerId, 
                rootSyncPoint.Id.Id, 
                rootSyncPoint.Name, virtualPath).TrimEnd('/');

            if (!string.IsNullOrEmpty(additionalPathDetails))
            {
                res += additionalPathDetails;
            }

            return res.TrimEnd('/');
        }

        /// <summary>
        /// Builds a combination of virtual path and filename.
        /// <para>Note: if virtualPath equals <c>null</c> or <xmlonly><see cref="string.Empty"/></xmlonly>, <paramref name="filename"/> is returned as the result. However, if <paramref name="filename"/> is <c>null</c>, it is replaced with <xmlonly><see cref="string.Empty"/></xmlonly> before concatenation. Otherwise <paramref name="filename"/> is simply appended after virtual path, using character <c>\\</c> (<xmlonly><see cref="VIRTUAL_DIRECTORY_SEPARATOR"/></xmlonly>) for conversion if required (the platform directory separator is different).</para>
        /// </summary>
        public static string CombineVirtualPath(string virtualPath, string filename)
        {
            if (filename == null)
            {
                filename = string.Empty;
            }

            if (string.IsNullOrEmpty(virtualPath))
            {
                return filename;
            }

            // No separator is inserted, so virtualPath must already end with one. For example,
            // "\a\" and "f.txt" give "\a\f.txt".
            return VIRTUAL_DIRECTORY_SEPARATOR_CHAR != Path.DirectorySeparatorChar ? virtualPath.Replace(VIRTUAL_DIRECTORY_SEPARATOR_CHAR, Path.DirectorySeparatorChar) + filename : virtualPath + filename;
        }

        /// <summary>
        /// Combines a virtual path with a base path.
        /// <para>Note: on non-Windows platforms, backslashes in the virtual path are converted to slashes.</para>
        /// <para>Note: trailing path separators are removed from the base path before concatenation.</para>
        /// </summary>
        public static string GetPath(string basePath, string virtualPath)
        {
            if (basePath == null)
            {
                throw new ArgumentNullException(g.awv.ivf());
            }

            if (virtualPath == null)
            {
                throw new ArgumentNullException(g.awv.ivg());
            }

            // First convert virtual path to local path - needs to be done here, cause the path may already start with separator.
            var localPath = VIRTUAL_DIRECTORY_SEPARATOR_CHAR != Path.DirectorySeparatorChar ? virtualPath.Replace(VIRTUAL_DIRECTORY_SEPARATOR_CHAR, Path.DirectorySeparatorChar) : virtualPath;
            // For example, "C:\base\" and "\a\" give "C:\base\a\". Only the platform separator is
            // trimmed from basePath.
            return basePath.TrimEnd(Path.DirectorySeparatorChar) + localPath;
        }

        /// <summary>
        /// Combines the path of the parent sync point with the part of the virtual path that lies below it.
        /// </summary>
        public static string GetPath(SyncPoint parentSyncPoint, string virtualPathToRoot)
        {
            if (parentSyncPoint == null)
            {
                throw new ArgumentNullException(g.awv.ivh());
            }

            if (virtualPathToRoot == null)
            {
                throw new ArgumentNullException(g.awv.ivi());
            }

            // Drops as many leading segments as the parent's virtual path has. For example, parent
            // "\a\b\" and "\a\b\c\d" leave "c\d". If there are fewer segments, string.Join throws
            // ArgumentOutOfRangeException.
            var rootVirtualPathLength = parentSyncPoint.VirtualPath.Split(VIRTUAL_DIRECTORY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries).Length;
            var virutalPathArray = virtualPathToRoot.Split(VIRTUAL_DIRECTORY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            var virtualPath = string.Join(DIRECTORY_SEPARATOR, virutalPathArray, rootVirtualPathLength, virutalPathArray.Length - rootVirtualPathLength);

            // always end with directory separator
            return AppendSeparator(parentSyncPoint.Path) + AppendSeparator(virtualPath);
        }

        public static System.Collections.Generic.IEnumerable<string> GetParents(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(g.awv.kgj());
            }

            // Trimming first keeps the path itself out of the results. For example, "C:\a\b\"
            // yields "C:\a\" and then "C:\", nearest parent first, while a bare root yields
            // nothing.
            path = path.TrimEnd(Path.DirectorySeparatorChar);
            string root = Path.GetPathRoot(path);
            while (path != root)
            {
                path = Path.GetDirectoryName(path);
                yield return AppendSeparator(path);
            }             
        }

        /// <summary>
        /// Splits the path into all of its directory names. Returns all directory names in an array ordered by the structure where 0 is the most root down to n (path length) for the most nested child director name.
        /// </summary>
        public static string[] SplitPathByDirectories(string path)
        {
            // Empty entries are kept, so "C:\a\" gives "C:", "a" and "". The '/' split is tried
            // only when no platform separator is present.
            var splitPath = path.Split(System.IO.Path.DirectorySeparatorChar);

            // If we could not get the directories, it might be OFB style, lets try to if we could not split by the dir separator char (win, \)
            if (splitPath.Length < 2)
            {
                splitPath = path.Split(OFB_PATH_SEPARATOR_CHAR);
            }

            return splitPath;
        }
    }
}
