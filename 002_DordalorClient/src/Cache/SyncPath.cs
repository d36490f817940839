/*
 * Represents a file-system path as a chain of nodes, each holding one name and a link to its
 * parent node, so paths are built, extended and compared one level at a time. Names compare
 * case-insensitively: each node's hash is fixed at construction from its upper-cased name and its
 * parent's hash, and Equals walks the chain by the same rule. The full string is rebuilt on demand
 * by joining names with the platform separator, and is held only through a weak reference.
 */
using System;
using System.IO;
using System.Linq;
using log4net;

namespace Dordalor.Client.Cache
{
    public class SyncPath : IComparable<SyncPath>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (SyncPath));

        public const char MAC_DIRECTORY_SEPARATOR_CHAR = '/';
        public static readonly string DIRECTORY_SEPARATOR = Path.DirectorySeparatorChar.ToString();
        private static readonly char[] DIRECTORY_SEPARATORS = {Path.DirectorySeparatorChar};
        private static readonly char[] VIRTUAL_DIRECTORY_SEPARATORS = {'\\'};
        /// <summary>
        /// The file a folder's shell settings (its icon) are kept in.
        /// </summary>
        public const string INI_FILENAME = Exclude.ExclusionSetBase.DESKTOP_INI_FILENAME;

        public const StringComparison NAME_COMPARISON = StringComparison.OrdinalIgnoreCase;
        public static readonly StringComparer NAME_COMPARER = StringComparer.OrdinalIgnoreCase;

        /// <summary>
        /// Caches the joined full path; the garbage collector may drop the string, after which
        /// CalculateOriginalPath rebuilds it.
        /// </summary>
        private WeakReference<string> originalPathWeakReference;
        /// <summary>
        /// Fixed once in each constructor; ParentSyncPath and OriginalName are only set there, so
        /// it cannot go stale.
        /// </summary>
        private readonly int hashCode;

        public SyncPath(string path)
        {
            if (path == null) {
                throw new ArgumentNullException(g.Signin3.Path);
            }
            string fullPath;
            // Rooted paths are normalised first (for example "C:\a\..\b" becomes "C:\b"); if that
            // is refused or fails, the input is split as given.
            if (TryToGetFullPath(path, out fullPath))
            {
                path = fullPath;
            }
            try
            {
                // A single trailing separator is dropped, so "C:\dir\" and "C:\dir" give the same
                // chain.
                if (path.Length > 0 && DIRECTORY_SEPARATORS.Contains(path[path.Length - 1]))
                {
                    path = path.Substring(0, path.Length - 1);
                }
                // An empty path gives a lone node with an empty name, no parent and no cached
                // string.
                if (string.Empty == path)
                {
                    log.Warn(g.Signin3.Path_parameter_is_empty_string_);
                    ParentSyncPath = null;
                    OriginalName = string.Empty;
                    return;
                }

                this.originalPathWeakReference = new WeakReference<string>(path);
                var components = path.Split(DIRECTORY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                var len = components.Length;
                // On a '/' platform an absolute path gets an empty-named root node above its first
                // component, so "/usr/bin" becomes "" ← usr ← bin and rejoins as "/usr/bin". A
                // path left with no components ends here with an empty name and no parent.
                if ((Path.DirectorySeparatorChar == '/') && (path[0] == '/'))
                {
                    if (len > 0)
                    {
                        ParentSyncPath = new SyncPath(null, string.Empty);
                    }
                    else
                    {
                        this.OriginalName = string.Empty;
                        return;
                    }
                }
                // On Windows, a share path such as "\\server\share" keeps its leading "\\" as two
                // empty-named levels, so CalculateOriginalPath rebuilds "\\server\share".
                if ((Path.DirectorySeparatorChar == '\\') && path.StartsWith(@"\\") && len > 0)
                {
                    ParentSyncPath = new SyncPath(new SyncPath(null, string.Empty), string.Empty);
                }

                // Every component but the last becomes an ancestor node: for "C:\a\b" this builds
                // C: then a, and b becomes OriginalName.
                for (int index = 0; index < len - 1; index++)
                {
                    ParentSyncPath = new SyncPath(ParentSyncPath, components[index]);
                }

                OriginalName = (len > 0) ? components[len - 1] : string.Empty;
            }
            finally
            {
                // Runs in finally, so the hash is also set on the early-return paths.
                this.hashCode = this.CalculateHashCode();
            }
        }

        /// <summary>
        /// Adds one level under parentSyncPath, or makes a root node when the parent is null. The
        /// name must not contain the platform separator. An empty name under a parent is accepted
        /// but logged with a stack trace.
        /// </summary>
        public SyncPath(SyncPath parentSyncPath, string originalName)
        {
            if (originalName == null)
            {
                throw new ArgumentNullException(Include.ArgumentNullException.OriginalName);
            }
            if (originalName.IndexOf(Path.DirectorySeparatorChar) != -1)
            {
                throw new ArgumentException(Include.ArgumentException.OriginalNameValueCannotContainDirectorySeparatorValue);
            }

            try
            {
                if (null != parentSyncPath && string.Empty == originalName)
                {
                    log.Warn(string.Format(g.Signin3.ParameterWarnIsEmptyStringStackTrace,
                        Include.ArgumentNullException.OriginalName,
                        parentSyncPath,
                        System.Environment.StackTrace));
                }
                ParentSyncPath = parentSyncPath;
                OriginalName = originalName;
            }
            finally
            {
                hashCode = this.CalculateHashCode();
            }
        }

        /// <summary>
        /// The root hashes its upper-cased name; other nodes combine the parent's stored hash with
        /// the upper-cased name through a tuple. Names differing only in case therefore hash alike,
        /// as Equals requires.
        /// </summary>
        private int CalculateHashCode()
        {
            if (ParentSyncPath == null)
            {
                return OriginalName.ToUpperInvariant().GetHashCode();
            }
            else
            {
                return (ParentSyncPath, OriginalName.ToUpperInvariant()).GetHashCode();
            }
        }

        public static SyncPath FromVirtualPath(SyncPath baseSyncPath, string virtualPath)
        {
            // Splits on backslash whatever the platform and appends each non-empty part, so
            // "a\\b\" adds a and b; an empty virtual path returns baseSyncPath itself. On a '/'
            // platform, a part holding '/' makes the constructor throw.
            var pathParts = virtualPath.Split(VIRTUAL_DIRECTORY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            var result = baseSyncPath;
            foreach (var pathPart in pathParts)
            {
                result = new SyncPath(result, pathPart);
            }
            return result;
        }

        public static SyncPath FromVirtualPath(SyncPath baseSyncPath, string virtualPath, string name)
        {
            return new SyncPath(FromVirtualPath(baseSyncPath, virtualPath), name);
        }

        public static SyncPath ConstructOrNull(string path)
        {
            if (path != null)
            {
                return new SyncPath(path);
            }
            return null;
        }

        public SyncPath ParentSyncPath
        {
            get;
            private set;
        }

        public string CalculateOriginalPath()
        {
            if (ParentSyncPath == null)
            {
                return OriginalName;
            }
            string originalPath = null;
            // A live cached string is returned as is; otherwise it is rebuilt from the parent's
            // full path, so C: ← a ← b gives "C:" + "\" + "a", then + "\" + "b".
            if (originalPathWeakReference?.TryGetTarget(out originalPath) != true)
            {
                originalPath = ParentSyncPath.CalculateOriginalPath() + DIRECTORY_SEPARATOR + OriginalName;
                if (originalPathWeakReference == null)
                {
                    originalPathWeakReference = new WeakReference<string>(originalPath);
                }
                else
                {
                    originalPathWeakReference.SetTarget(originalPath);
                }
            }
            return originalPath;
        }

        public string OriginalName
        {
            get;
            private set;
        }

        /// <summary>
        /// The full path, as CalculateOriginalPath gives it.
        /// </summary>
        public string OriginalPath
        {
            get { return CalculateOriginalPath(); }
        }

        /// <summary>
        /// The full path ending in a directory separator.
        /// </summary>
        public string AppendSeparator()
        {
            return OriginalPath.AppendSeparator();
        }

        /// <summary>
        /// The name as compared: equal for two names that NAME_COMPARER finds equal.
        /// </summary>
        public string ComparisonName
        {
            get { return OriginalName.ToUpperInvariant(); }
        }

        /// <summary>No. of levels excluding the root (C:)</summary>
        public int DepthLevel
        {
            // Counts the nodes Flatten yields along ParentSyncPath, less one, so a root node has
            // depth zero.
            get { return this.Flatten(p => p.ParentSyncPath).Count() - 1; }
        }

        public SyncPath Root
        {
            get { return this.Flatten(p => p.ParentSyncPath).Last(); }
        }

        public int Length
        {
            // Gives the same number as OriginalPath.Length without building the string: for C: ← a
            // ← b, 2 + 1 + 1 + 1 + 1 = 6, the length of "C:\a\b".
            get {
                if (ParentSyncPath == null)
                {
                    return OriginalName.Length;
                }
                else
                {
                    return ParentSyncPath.Length + DIRECTORY_SEPARATOR.Length + OriginalName.Length;
                }
            }
        }

        /// <summary>e.g. "C:" + "\\"</summary>
        public string GetPathRoot()
        {
            // On a '/' platform the root node's name is empty, so this gives "/".
            return Root.OriginalName + DIRECTORY_SEPARATOR;
        }

        /// <summary>e.g. "my/\file.ext" returns "file"</summary>
        public string GetFileNameWithoutExtension()
        {
            return System.IO.Path.GetFileNameWithoutExtension(OriginalName);
        }

        /// <summary>e.g. "my/\file.ext" returns ".ext"</summary>
        public string GetExtension()
        {
            return System.IO.Path.GetExtension(OriginalName);
        }

        public override string ToString()
        {
            return CalculateOriginalPath();
        }

        /// <summary>
        /// True when other is this path or any of its ancestors, compared by value with ==, so
        /// C:\a\b is within C:\A and within itself.
        /// </summary>
        public bool IsContainedWithin(SyncPath other)
        {
            SyncPath parent = this;

            do
            {
                if (parent == other)
                {
                    return true;
                }
                parent = parent.ParentSyncPath;
            } while (parent != null);

            return false;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            var syncPath = obj as SyncPath;
            // A hash mismatch rejects quickly; then the names are compared ignoring case, and the
            // parents are compared recursively, with object.Equals treating two null parents as
            // equal.
            return syncPath != null && 
                this.hashCode == syncPath.hashCode && 
                NameEquals(syncPath.OriginalName) && 
                Equals(ParentSyncPath, syncPath.ParentSyncPath);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public static bool operator ==(SyncPath x, SyncPath y)
        {
            // object.Equals deals with null on either side before calling the override, so == and
            // != accept nulls.
            return Equals(x, y);
        }

        public static bool operator !=(SyncPath x, SyncPath y)
        {
            return !Equals(x, y);
        }


        public int CompareTo(SyncPath other)
        {
            // With equal parents, the names decide, ignoring case. With different parents, only
            // the parent chains are compared, and the names are not consulted. When one chain runs
            // out first, the result is int.MinValue or int.MaxValue, so only its sign matters. For
            // example, C:\z against C:\a\b compares C: with C:\a and comes out negative.
            if (ParentSyncPath == other.ParentSyncPath)
            {
                return string.Compare(OriginalName, other.OriginalName, NAME_COMPARISON);
            }
            if (ParentSyncPath != null && other.ParentSyncPath != null)
            {
                return ParentSyncPath.CompareTo(other.ParentSyncPath);
            }
            if (ParentSyncPath == null)
            {
                return Int32.MinValue;
            }
            return Int32.MaxValue;
        }

        public bool NameEquals(string other)
        {
            return string.Equals(OriginalName, other, NAME_COMPARISON);
        }

        public SyncPath Append(string originalName)
        {
            
            return new SyncPath(this, originalName);
        }

        public SyncPath AppendPath(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(g.Signin3.Path);
            }

            // Empty pieces are skipped, so doubled or trailing separators add no levels, and an
            // empty path returns this node.
            var components = path.Split(DIRECTORY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            var result = this;
            foreach(var component in components)
            {
                result = result.Append(component);
            }

            return result;
        }

        public SyncPath AppendToName(string postFix)
        {
            // Keeps the parent and extends only the last name: "file.txt" with ".bak" gives
            // "file.txt.bak"; postFix must not contain the separator.
            return new SyncPath(ParentSyncPath, OriginalName + postFix);
        }

        private bool TryToGetFullPath(string path, out string fullPath)
        {
            fullPath = null;

            try
            {
                if (path.StartsWith(@"\\?\"))
                {
                    path = path.Replace(@"\\?\", string.Empty);
                }
                // A bare drive such as "C:" is left alone, since resolving it would give that
                // drive's current directory.
                if (path.Length == 2 && path[1] == ':')
                {
                    return false;
                }
                // Relative paths are not resolved against the current directory.
                if (!Path.IsPathRooted(path))
                {
                    return false;
                }

                fullPath = Path.GetFullPath(path);
                return true;
            }
            catch (Exception ex)
            {
                log.Warn(Include.Log.CouldNotGetFullPathFor + path + ". " + ex.Message );
                return false;
            }
        }
    }
}
