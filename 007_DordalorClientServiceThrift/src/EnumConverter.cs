/*
 * Maps each value of one enum to the value of another enum with the same name. The table is built
 * once for each type pair, when that pair is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Service.Thrift
{
    public static class EnumConverter<TFrom, TTo>
       where TFrom: struct
       where TTo: struct
    {
        static Dictionary<TFrom, TTo> values = new Dictionary<TFrom, TTo>();

        /// <summary>
        /// A failed type check or a missing name throws here, so the first use of the pair fails
        /// with a TypeInitializationException.
        /// </summary>
        static EnumConverter()
        {
            if (!typeof(TTo).IsEnum)
                throw new InvalidOperationException(typeof(TTo).Name + " is not an enumeration");
            if (!typeof(TFrom).IsEnum)
                throw new InvalidOperationException(typeof(TFrom).Name + " is not an enumeration");

            foreach (TFrom from in Enum.GetValues(typeof(TFrom)))
            {
                TTo to;
                // Names must match exactly, including case: Red matches Red but not RED.
                if (!Enum.TryParse<TTo>(from.ToString(), out to))
                    throw new InvalidOperationException(string.Format("{0}.{1} does not have a corresponding value in {2}",
                        typeof(TFrom).FullName, from, typeof(TTo).FullName));
                values[from] = to;
            }
        }

        public static TTo Convert(TFrom from)
        {
            // A value with no defined name, such as a cast integer, is not in the table and throws
            // KeyNotFoundException.
            return values[from];
        }
    }
}
