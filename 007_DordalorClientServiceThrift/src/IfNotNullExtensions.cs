using System;

namespace Dordalor.Client.Service.Thrift
{
    /// <summary>
    /// Converts a value that may be absent: ThriftTypeConverter's optional fields stay null when
    /// the value is null, and are converted otherwise.
    /// </summary>
    public static class IfNotNullExtensions
    {
        public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> convert)
            where T : class
        {
            return value == null ? default(TResult) : convert(value);
        }
    }
}
