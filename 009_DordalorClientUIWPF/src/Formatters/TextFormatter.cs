/*
 * Text helpers: one uppercases the first letter using the culture's rules, and one shortens long
 * text by cutting out its middle and putting a marker string there.
 */
using System;
using System.Globalization;

namespace Dordalor.Client.UI.WPF.Formatters
{
    /// <summary>
    /// Provides text formatting functions.    
    /// </summary>
    public static class TextFormatter
    {
        public static string CapitalizeFirstLetter(string value, CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Only the first character is uppercased, using the culture's casing rules; the rest
            // of the string is kept as is.
            return char.ToUpper(value[0], culture) + value.Substring(1);
        }

        public static string Sqeeze(string value, int length, string symbols)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length, "The specified length is negative");
            }

            if (symbols == null)
            {
                throw new ArgumentNullException("symbols");
            }

            // Text that already fits is returned unchanged, so the result is never longer than the
            // input.
            if (value.Length <= length)
            {
                return value;
            }

            var builder = new char[length];
            // half is the number of leading characters kept, and the tail fills the rest. For
            // example, "abcdefghij" with length 7 and symbols "..." gives half = 2 and the result
            // "ab" + "..." + "ij" = "ab...ij".
            var half = (length - symbols.Length) / 2;
            var symbolsLength = symbols.Length;
            for (var index = 0; index < builder.Length; ++index)
            {
                if (index < half)
                {
                    builder[index] = value[index];
                }
                else if (index < half + symbolsLength)
                {
                    builder[index] = symbols[index - half];
                }
                else
                {
                    // The offset value.Length - length lines up the end of builder with the end of
                    // value, so the last output slot always holds the last character of value.
                    builder[index] = value[value.Length - length + index];
                }
            }

            return new string(builder);
        }
    }
}
