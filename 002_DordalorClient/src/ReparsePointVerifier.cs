using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dordalor.Client
{
    /// <summary>
    /// The compatibility junctions Windows keeps for the folder names of older versions (such as
    /// "Application Data" or "My Documents"). Each points into a folder that is synced under its
    /// current name, so ExclusionSet excludes them to keep sync from following them.
    /// </summary>
    public static class ReparsePointVerifier
    {
        private static readonly string[] userProfileJunctions =
        {
            "Application Data", "Cookies", "Local Settings", "My Documents", "NetHood", "PrintHood", "Recent",
            "SendTo", "Start Menu", "Templates"
        };

        private static readonly string[] documentsJunctions = { "My Music", "My Pictures", "My Videos" };

        private static readonly string[] localApplicationDataJunctions = { "Application Data", "History", "Temporary Internet Files" };

        private static readonly string[] commonApplicationDataJunctions = { "Application Data", "Desktop", "Documents", "Start Menu", "Templates" };

        public static readonly IReadOnlyList<string> knownReparsePoints = ConstructKnownReparsePoints();

        private static IReadOnlyList<string> ConstructKnownReparsePoints()
        {
            var systemDrive = Environment.GetEnvironmentVariable("SystemDrive");
            var junctions = new List<string>();
            if (!string.IsNullOrEmpty(systemDrive))
            {
                junctions.Add(Path.Combine(systemDrive + Path.DirectorySeparatorChar, "Documents and Settings"));
            }
            junctions.AddRange(Under(Environment.SpecialFolder.UserProfile, userProfileJunctions));
            junctions.AddRange(Under(Environment.SpecialFolder.MyDocuments, documentsJunctions));
            junctions.AddRange(Under(Environment.SpecialFolder.LocalApplicationData, localApplicationDataJunctions));
            junctions.AddRange(Under(Environment.SpecialFolder.CommonApplicationData, commonApplicationDataJunctions));
            return junctions.AsReadOnly();
        }

        /// <summary>
        /// The names inside the given folder; none when the folder is not known on this machine.
        /// </summary>
        private static IEnumerable<string> Under(Environment.SpecialFolder folder, IEnumerable<string> names)
        {
            var folderPath = Environment.GetFolderPath(folder);
            return string.IsNullOrEmpty(folderPath) ? Enumerable.Empty<string>() : names.Select(name => Path.Combine(folderPath, name));
        }
    }
}
