/*
 * Picks the text brush for a local storage segment by mapping its type to a brush resource key,
 * then looking that key up in the application's resources.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Data;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(LocalStorageSegmentType), typeof(Brush))]
    internal sealed class LocalStorageSegmentTypeToTextBrushConverter : ValueConverter<LocalStorageSegmentType, Brush>
    {
        public override Brush Convert(LocalStorageSegmentType value, object parameter, CultureInfo culture)
        {
            // The variable holds a brush key despite its name, and it stays null for any segment
            // type not listed below.
            string geometryResourceKey = null;

            switch (value)
            {
                // Three segment types share the white brush, and only free space gets the coal
                // brush.
                case LocalStorageSegmentType.DordalorFolders:
                    geometryResourceKey = "Brushes.Common.White";
                    break;
                case LocalStorageSegmentType.SyncDriveFavorites:
                    geometryResourceKey = "Brushes.Common.White";
                    break;
                case LocalStorageSegmentType.SyncDriveTrackedFiles:
                    geometryResourceKey = "Brushes.Common.White";
                    break;
                case LocalStorageSegmentType.SyncDriveFreeSpace:
                    geometryResourceKey = "Brushes.Common.Coal";
                    break;
            }

            // TryFindResource returns null instead of throwing when no resource matches the key.
            // The as cast also yields null when the resource found is not a Brush.
            return System.Windows.Application.Current.TryFindResource(geometryResourceKey) as Brush;
        }
    }
}
