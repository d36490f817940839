using System;
using System.Collections.Generic;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Compares names on the drive as Windows does: ordinal, ignoring case.
    /// </summary>
    public sealed class FileSystemItemNameEqualityComparer : IEqualityComparer<string>
    {
        public static readonly FileSystemItemNameEqualityComparer Default = new FileSystemItemNameEqualityComparer();

        public bool Equals(string x, string y)
        {
            return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(string name)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(name);
        }
    }
}
