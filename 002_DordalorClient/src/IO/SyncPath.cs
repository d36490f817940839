/*
 * Represents a file-system path as a chain of immutable name components, each holding a reference
 * to its parent. A path can be built from a string in one step, or extended by one name under an
 * existing parent. The string constructor cleans up separators and builds the whole parent chain.
 * Each component keeps its original spelling for OriginalPath and exposes a lowercased,
 * NFC-normalized ComparisonName. Equals, GetHashCode and the equality operators all work on that
 * comparison form, so paths that differ only in letter case or Unicode composition compare equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dordalor.Client.IO
{
    public class SyncPath
    {
        /// <summary>
        /// A message-only exception; it adds no state beyond what Exception holds.
        /// </summary>
        public class DuplicatePathException : Exception
        {
            public DuplicatePathException(string message)
                : base(message)
            { }
        }

        static private log4net.ILog log = log4net.LogManager.GetLogger(typeof(SyncPath));

        static private readonly string directorySeparator = Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Used to find runs of separators that the string constructor collapses.
        /// </summary>
        static private readonly string doubleDirectorySeparator = Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar.ToString();
        static private readonly string altDirectorySeparator = Path.AltDirectorySeparatorChar.ToString();
        /// <summary>
        /// Null for the topmost component; the string constructor assigns it repeatedly while
        /// building the chain.
        /// </summary>
        private readonly SyncPath parentSyncPath;
        private readonly string originalName;
        /// <summary>
        /// Filled lazily by GetHashCode; caching is sound because the fields it derives from are
        /// readonly.
        /// </summary>
        private int? hashCode = null;

        public SyncPath(string path)
        {
            if (null == path)
            {
                throw new NullReferenceException("path can not be null");
            }
            else
            {
                // Repeats because one Replace pass turns three separators into two. A path that
                // begins with a double separator skips the loop entirely, so its leading pair and
                // any later doubles all survive.
                while (path.Contains(doubleDirectorySeparator) && !path.StartsWith(doubleDirectorySeparator))
                {
                    log.WarnFormat("{0} found in {1}:\n{2}", doubleDirectorySeparator, path, Environment.StackTrace);
                    path = path.Replace(doubleDirectorySeparator, directorySeparator);
                }
            }

            // Drops one trailing separator of either kind, so "/a/b/" and "/a/b" build the same
            // chain; a lone "/" is kept because its length is 1.
            if (path.Length > 1)
            {
                if (path.EndsWith(directorySeparator) || path.EndsWith(altDirectorySeparator))
                {
                    path = path.Substring(0, path.Length - 1);
                }
            }
            else
            {
                // An empty path only logs a warning. It then falls through and yields a parentless
                // component with an empty name, the same shape as the root built from a lone
                // separator.
                if (string.Empty == path)
                {
                    log.WarnFormat("Empty comparison path from {0}", path);
                }
            }

            // A lone separator is the root: an empty name and no parent.
            if (directorySeparator == path)
            {
                this.originalName = string.Empty;
            }
            else
            {
                // Example "/a/b": components are "", "a", "b". The loop builds the root "" and
                // then "a" under it, each new node wrapping the previous one as its parent, and
                // this node takes "b". Only DirectorySeparatorChar splits, so an alternate
                // separator stays inside a name.
                string[] components = path.Split(Path.DirectorySeparatorChar);
                for (int i = 0; i < components.Length - 1; i++)
                {
                    this.parentSyncPath = new SyncPath(parentSyncPath, components[i]);
                }

                this.originalName = components[components.Length - 1];
            }

        }

        /// <summary>
        /// Adds one component under an existing parent, which may be null for a root. The name must
        /// not contain the directory separator; an empty name is accepted, but it is logged when a
        /// parent exists.
        /// </summary>
        public SyncPath(SyncPath parentSyncPath, string originalName)
        {
            if (originalName.Contains(directorySeparator))
            {
                throw new ArgumentException("A compressed SyncPath can not have directory separators in the file or folder name");
            }
            else
            {
                this.parentSyncPath = parentSyncPath;
                if(null == originalName)
                {
                    throw new NullReferenceException("originalName can not be null");
                }
                if (originalName.Contains(Path.DirectorySeparatorChar))
                {
                    throw new ArgumentException("originalName can not contain a path separator");
                }
                if(null != parentSyncPath && string.Empty == originalName)
                {
                    log.WarnFormat("Empty originalName in {0}:\n{1}", parentSyncPath, Environment.StackTrace);
                }
                this.originalName = originalName;
            }
        }

        /// <summary>
        /// Gets the ParentSyncPath for this SyncPath
        /// </summary>
        /// <returns>Returns the parent SyncPath, which may be null if this SyncPath is the root of the tree</returns>
        public SyncPath ParentSyncPath
        {
            get
            {
                return parentSyncPath;
            }
        }

        /// <summary>
        /// Joins the comparison names root first, so a path built from "/A/B" gives "/a/b".
        /// </summary>
        public string ComparisonPath
        {
            get
            {
                return string.Join(directorySeparator, this.ComparisonPathTree.ToArray());
            }
        }
        
        /// <summary>
        /// Recursively yields the ancestors' names before this one, so each enumeration walks the
        /// whole chain from the root.
        /// </summary>
        public IEnumerable<string> ComparisonPathTree
        {
            get
            {
                if (null != this.parentSyncPath)
                {
                    foreach (string comparisonName in this.parentSyncPath.ComparisonPathTree)
                    {
                        yield return comparisonName;
                    }
                }
                yield return this.ComparisonName;
            }
        }

        /// <summary>
        /// Rebuilds the path in its original spelling; a string-built path round-trips except for
        /// collapsed and trailing separators.
        /// </summary>
        public string OriginalPath
        {
            get
            {
                return string.Join(directorySeparator, this.OriginalPathTree.ToArray());
            }
        }

        public IEnumerable<string> OriginalPathTree
        {
            get
            {
                if (null != this.parentSyncPath)
                {
                    foreach (string originalName in this.parentSyncPath.OriginalPathTree)
                    {
                        yield return originalName;
                    }
                }
                yield return this.originalName;
            }
        }

        /// <summary>
        /// Lowercases by the current culture's rules, then applies NFC. An "É" written as E plus a
        /// combining accent and the precomposed "É" therefore yield the same name.
        /// </summary>
        public string ComparisonName
        {
            get
            {
                return this.originalName.ToLower().Normalize(NormalizationForm.FormC);
            }
        }

        public string OriginalName
        {
            get
            {
                return this.originalName;
            }
        }

        public override string ToString()
        {
            return OriginalPath;
        }

        /// <summary>
        /// Walks upward level by level: the comparison names must match, and then the parents are
        /// compared recursively. It returns true when both sides reach null parents or share the
        /// same parent object. It fails when only one side runs out of parents, as with "/a/b"
        /// against "b".
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            SyncPath sobj = obj as SyncPath;

            if (null != sobj && this.ComparisonName == sobj.ComparisonName)
            {
                if (Object.ReferenceEquals(this.parentSyncPath, sobj.parentSyncPath))
                {
                    return true;
                }
                else if (null != this.parentSyncPath && null != sobj.parentSyncPath)
                {
                    return this.parentSyncPath.Equals(sobj.parentSyncPath);
                }
                else if(null == this.parentSyncPath && null == sobj.parentSyncPath)
                {
                    return true;
                }
            }
            
            return false;
        }

        #region IEnumerable Implementations

        /// <summary>
        /// Yields the comparison path one character at a time, ancestors first, with a separator
        /// between levels; this is the same sequence as ComparisonPath.
        /// </summary>
        private IEnumerable<Char> IterateChars()
        {
            // Bring in parent chars
            if (null != this.parentSyncPath)
            {
                foreach (Char c in this.parentSyncPath.IterateChars())
                {
                    yield return c;
                }

                // Overlap with directory separator
                yield return Path.DirectorySeparatorChar;
            }

            // Bring in local chars
            foreach (Char c in this.ComparisonName)
            {
                yield return c;
            }
        }

        #endregion

        /// <summary>
        /// Hashes ComparisonPath once and caches the result, so paths that are equal under Equals
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (false == hashCode.HasValue)
            {
                this.hashCode = this.ComparisonPath.GetHashCode();
            }
            return this.hashCode.Value;
        }

        /// <summary>
        /// Sorts out nulls before calling Equals, so the comparison never dereferences a null
        /// reference; two nulls count as equal.
        /// </summary>
        public static bool operator ==(SyncPath x, SyncPath y)
        {
            bool xn = Object.ReferenceEquals(x, null);
            bool yn = Object.ReferenceEquals(y, null);

            if (xn)
            {
                if (yn)
                {
                    return true;
                }
            }
            // This line must be run backwards from idiomatic because one must be null
            if (xn || yn)
            {
                return false;
            }
            
            // Finally if we got here we know that both x and y are not null so use 
            // x.Equals to make the actual comparison.  Note that sometimes operator == is
            // used to compare null and is not overloaded to compare for equality.
            return x.Equals(y);
        }

        /// <summary>
        /// Defined through ==, so both operators agree on null handling.
        /// </summary>
        public static bool operator !=(SyncPath x, SyncPath y)
        {
            return !(x == y);
        }
    }
}
