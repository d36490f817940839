/*
 * Two converters turn a sync point icon kind into what a folder entry shows: one gives the
 * localized folder type text and the other gives the vector geometry drawn for the icon. Both
 * switch on the same six icon values and give null for anything else. The geometry converter looks
 * its result up by key in the application resources, so a key that is missing or names a
 * non-geometry resource also gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(SyncPointIcon), typeof(string))]
    internal sealed class SyncPointIconToStringConverter : ValueConverter<SyncPointIcon, string>
    {
        /// <summary>
        /// The folder type text depends only on ownership and access. All four internal icons,
        /// shared or not, read as owner, while external shared folders read as reader or editor.
        /// </summary>
        public override string Convert(SyncPointIcon value, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case SyncPointIcon.InternalSyncpoint:
                    return Resources.Messages.ManageFolders_OwnerFolderType;
                case SyncPointIcon.InternalSyncpointShared:
                    return Resources.Messages.ManageFolders_OwnerFolderType;
                case SyncPointIcon.InternalSubfolder:
                    return Resources.Messages.ManageFolders_OwnerFolderType;
                case SyncPointIcon.InternalSubfolderShared:
                    return Resources.Messages.ManageFolders_OwnerFolderType;
                // External subfolders split on access level: read access gives the reader text and
                // read-write access gives the editor text.
                case SyncPointIcon.ExternalSubfolderSharedRead:
                    return Resources.Messages.ManageFolders_ReaderFolderType;
                case SyncPointIcon.ExternalSubfolderSharedReadWrite:
                    return Resources.Messages.ManageFolders_EditorFolderType;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Unlike the text, the shape tells shared internal folders from unshared ones. A shared sync
    /// point uses a different key from a shared subfolder, while both external kinds share one key
    /// whatever their access level.
    /// </summary>
    [ValueConversion(typeof(SyncPointIcon), typeof(System.Windows.Media.Geometry))]
    internal sealed class SyncPointIconToGeometryConverter : ValueConverter<SyncPointIcon, System.Windows.Media.Geometry>
    {
        public override System.Windows.Media.Geometry Convert(SyncPointIcon value, object parameter, CultureInfo culture)
        {
            // The variable holds a geometry key and stays null for unlisted icon values.
            string geometryResourceKey = null;

            switch (value)
            {
                case SyncPointIcon.InternalSyncpoint:
                    geometryResourceKey = "Geometries.Common.FolderSolid";
                    break;
                case SyncPointIcon.InternalSyncpointShared:
                    geometryResourceKey = "Geometries.Common.FolderSolidUsersSolid";
                    break;
                case SyncPointIcon.InternalSubfolder:
                    geometryResourceKey = "Geometries.Common.FolderSolid";
                    break;
                case SyncPointIcon.InternalSubfolderShared:
                    geometryResourceKey = "Geometries.Common.FolderSolidUsers";
                    break;
                case SyncPointIcon.ExternalSubfolderSharedRead:
                    geometryResourceKey = "Geometries.Common.FolderUsersSolid";
                    break;
                case SyncPointIcon.ExternalSubfolderSharedReadWrite:
                    geometryResourceKey = "Geometries.Common.FolderUsersSolid";
                    break;
            }

            // TryFindResource gives null when nothing matches the key. The as cast gives null when
            // the resource found is not a Geometry.
            return System.Windows.Application.Current.TryFindResource(geometryResourceKey) as System.Windows.Media.Geometry;
        }
    }
}
