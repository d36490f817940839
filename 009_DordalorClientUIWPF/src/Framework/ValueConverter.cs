/*
 * Typed base for WPF value converters. The IValueConverter methods cast their object arguments to
 * TSource or TTarget and call the virtual Convert and ConvertBack, which throw
 * NotSupportedException unless overridden. ProvideValue returns the instance itself, so a subclass
 * can be written inline in XAML as a markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Dordalor.Client.UI.WPF.Framework
{
    /// <summary>
    /// Value converter that supports conversion of any reference type source to any reference type target. 
    /// Converter instance can be directly used as resource in XAML.
    /// </summary>  
    [MarkupExtensionReturnType(typeof (IValueConverter))]
    abstract class ValueConverter<TSource, TTarget> : MarkupExtension, IValueConverter
    {
        public virtual TTarget Convert(TSource value, object parameter, CultureInfo culture)
        {
            // The message names the concrete converter type and both generic types, so it shows
            // which converter failed and in which direction.
            var message = string.Format("Converter {0} does not support conversion from {1} to {2}",
                                        GetType(), typeof(TSource), typeof(TTarget));

            throw new NotSupportedException(message);
        }

        public virtual TSource ConvertBack(TTarget value, object parameter, CultureInfo culture)
        {
            var message = string.Format("Converter {0} does not support conversion from {1} to {2}",
                                        GetType(), typeof (TTarget), typeof (TSource));

            throw new NotSupportedException(message);
        }

        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // targetType is ignored, and a value that is not a TSource makes the cast throw
            // InvalidCastException.
            return Convert((TSource)value, parameter, culture);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTarget)value, parameter, culture);
        }
    }
}
