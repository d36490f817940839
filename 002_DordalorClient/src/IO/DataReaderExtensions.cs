/*
 * Extension methods on IDataReader that read a column by ordinal and turn a database null into
 * null or false, so callers need no IsDBNull check of their own.
 */
using System;
using System.Data;

namespace Dordalor.Client.IO
{
  public static class DataReaderExtensions
  {
    /// <summary>
    /// The byte is widened to int?, so a stored 200 comes back as 200.
    /// </summary>
    public static int? GetNullableByte(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return null;
      return reader.GetByte(i);
    }
    
    public static int? GetNullableInt32(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return null;
      return reader.GetInt32(i);
    }

    public static long? GetNullableInt64(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return null;
      return reader.GetInt64(i);
    }

    public static string GetStringOrNull(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return null;
      return reader.GetString(i);
    }

    /// <summary>
    /// new Guid throws FormatException if the column text is not a valid Guid.
    /// </summary>
    public static Guid? GetNullableGuidFromString(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return null;
      return new Guid(reader.GetString(i));
    }

    /// <summary>
    /// No null check here: the column must hold a non-null Int64 tick count, and 0 gives
    /// DateTime.MinValue marked UTC.
    /// </summary>
    public static DateTime GetUtcDateFromTicks(this IDataReader reader, int i)
    {
      return new DateTime(reader.GetInt64(i), DateTimeKind.Utc);
    }

    public static DateTime? GetNullableUtcDateFromTicks(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return null;
      return reader.GetUtcDateFromTicks(i);
    }

    /// <summary>
    /// A null column reads as false, so callers cannot tell it from a stored false.
    /// </summary>
    public static bool GetBooleanOrDefault(this IDataReader reader, int i)
    {
      if (reader.IsDBNull(i))
        return false;
      return reader.GetBoolean(i);
    }
  }
}
