/*
 * Turns an optional sharing permission into a localized role name: editor for ReadWrite and reader
 * for ReadOnly. It matches the converter above that gives the matching permission description.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof(SharingPermission?), typeof(string))]
    internal sealed class SharingPermissionToRoleStringConverter : ValueConverter<SharingPermission?, string>
    {
        public override string Convert(SharingPermission? value, object parameter, CultureInfo culture)
        {
            // A missing permission gives null, and so does any value other than the two listed
            // below.
            if (!value.HasValue)
            {
                return null;
            }

            switch (value.Value)
            {
                case SharingPermission.ReadWrite:
                    return Resources.Messages.RolePicker_Editor;
                case SharingPermission.ReadOnly:
                    return Resources.Messages.RolePicker_Reader;
            }
            return null;
        }
    }
}
