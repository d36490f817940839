using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.Converters
{
    [ValueConversion(typeof (InUseState), typeof (ImageSource))]
    internal sealed class InUseBadgeStateToImageConverter : ValueConverter<InUseState, ImageSource>
    {
        public override ImageSource Convert(InUseState value, object parameter, CultureInfo culture)
        {
            // The key comes from the enum member name, e.g. Syncing gives
            // "Images.InUseBadge.State.Syncing". Renaming a member needs a matching resource.
            var resourceName = string.Format(CultureInfo.InvariantCulture,
                "Images.InUseBadge.State.{0}", value);
            // A missing resource gives null rather than an exception.
            return System.Windows.Application.Current.TryFindResource(resourceName) as ImageSource;
        }
    }
}
