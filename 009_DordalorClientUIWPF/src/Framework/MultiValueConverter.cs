using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Dordalor.Client.UI.WPF.Framework
{
    /// <summary>
    /// Multi value converter that supports conversion of any reference type source to any reference type target. 
    /// Converter instance can be directly used as resource in XAML.
    /// </summary>      
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    abstract class MultiValueConverter<TTarget> : MarkupExtension, IMultiValueConverter
    {
        public virtual TTarget Convert(object[] values, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Conversion is not supported");
        }

        public virtual object[] ConvertBack(TTarget value, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Back conversion is not supported");
        }

        /// <summary>
        /// Returning the instance lets the converter be used directly as a XAML markup extension.
        /// </summary>
        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(values, parameter, culture);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the binding passes a value not of type
        /// TTarget.
        /// </summary>
        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTarget)value, parameter, culture);
        }
    }
}
