/*
 * Immutable pair of a typed value and a display name for list controls. The name must not be null,
 * but the value may be anything, and the non-generic Create helper infers T from its argument.
 */
using System;

namespace Dordalor.Client.UI.WPF.Framework
{
    /// <summary>
    /// Represents typed name-value item pair for creating collections for dropdowns and ComboBoxes.    
    /// Alternative: use Dictionary type.
    /// </summary>    
    public sealed class NameValueItem<T>
    {
        private readonly T value;
        private readonly string name;

        public NameValueItem(T value, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            this.value = value;
            this.name = name;
        }

        public override string ToString()
        {
            // Formats as "name: value"; a null value formats as empty text, so a null value named
            // Size gives "Size: ".
            return string.Format("{0}: {1}", name, value);
        }

        public T Value
        {
            get { return value; }
        }

        public string Name
        {
            get { return name; }
        }
    }

    public static class NameValueItem
    {
        public static NameValueItem<T> Create<T>(T value, string name)
        {
            return new NameValueItem<T>(value, name);
        }
    }
}
