using System;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// The data store's parameter values: a missing value is stored as NULL, times as their ticks
    /// and guids as text in the form DataStoreReader parses.
    /// </summary>
    public static class DataStoreValueExtensions
    {
        public static object OrDBNull(this long? value) => value.HasValue ? (object)value.Value : DBNull.Value;

        public static object OrDBNull(this byte? value) => value.HasValue ? (object)value.Value : DBNull.Value;

        public static object OrDBNull(this string value) => value ?? (object)DBNull.Value;

        public static object TicksOrDBNull(this DateTime? value) => value.HasValue ? (object)value.Value.Ticks : DBNull.Value;

        public static object GuidAsStringOrDBNull(this Guid? value) => value.HasValue ? (object)value.Value.ToString(Constants.GUIDDBFORMAT) : DBNull.Value;
    }
}
