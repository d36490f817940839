/*
 * Tells whether a type is Nullable<T>, either closed or open, and throws on a null type.
 */
using System;

namespace Dordalor.Client
{
    public static class TypeExtensions
    {
        public static bool IsNullable(this Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
