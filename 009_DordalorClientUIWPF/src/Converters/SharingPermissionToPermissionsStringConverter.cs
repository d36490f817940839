/*
 * Turns an optional sharing permission into localized text describing what that role may do. It
 * returns null when there is no permission or the permission has no description.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(SharingPermission?), typeof(string))]
    internal sealed class SharingPermissionToPermissionsStringConverter : ValueConverter<SharingPermission?, string>
    {
        public override string Convert(SharingPermission? value, object parameter, CultureInfo culture)
        {
            // A missing permission yields null rather than a default description.
            if (!value.HasValue)
            {
                return null;
            }

            // ReadWrite maps to the editor permissions text and ReadOnly maps to the reader
            // permissions text.
            switch (value.Value)
            {
                case SharingPermission.ReadWrite:
                    return Resources.Messages.RolePicker_EditorPermissions;
                case SharingPermission.ReadOnly:
                    return Resources.Messages.RolePicker_ReaderPermissions;
            }
            // Roles other than ReadWrite and ReadOnly fall through to here.
            return null;
        }
    }
}
