/*
 * Writes sync status rows to a CSV file in the quoted form shown above. The file-path overload
 * creates the file and wraps it in a UTF-8 writer, then hands off to the stream overload. The
 * stream overload validates its arguments and writes a preamble of account email, computer and
 * version, a blank row, the header row, then each data row. Every row is padded or checked to the
 * header count, so all lines carry the same number of fields. FormatExportedData builds one row in
 * the default header order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Dordalor.Client.Resources;


// CSV format supported (see https://www.ietf.org/rfc/rfc4180.txt):
//
// "aaa","b""bb","ccc" 
namespace Dordalor.Client.SyncStatus
{
  public static class SyncStatusExporter
  {
    /// <summary>
    /// Eight default headers. Their order must match the cells FormatExportedData returns: issue,
    /// type, item, operation, folder, local time, UTC time and the ignored flag.
    /// </summary>
    private static readonly ImmutableArray<string> CSV_EXPORT_TABLE_DEFAULT_HEADERS = new[]
                                                                                      {
                                                                                        Messages.SyncStatus_Columns_Issue,
                                                                                        Messages.SyncStatus_Columns_Type,
                                                                                        Messages.SyncStatus_Columns_Item,
                                                                                        Messages.SyncStatus_Columns_Operation,
                                                                                        Messages.SyncStatus_Columns_Folder,
                                                                                        Messages.SyncStatus_Columns_Time,
                                                                                        Messages.SyncStatus_Columns_Time_Utc,
                                                                                        Messages.SyncStatus_Columns_ShowWarnings
                                                                                      }.ToImmutableArray();


    /// <summary>
    /// ToArray copies the immutable headers into the string[] the overload expects.
    /// </summary>
    public static void ExportDataToCsv(ISettings settings, Version version, string filePath, IEnumerable<string[]> rows)
    {
      ExportDataToCsv(settings, version, filePath, CSV_EXPORT_TABLE_DEFAULT_HEADERS.ToArray(), rows);
    }


    public static void ExportDataToCsv(ISettings settings, Version version, string filePath, string[] headers, IEnumerable<string[]> rows)
    {
      // A whitespace-only path is rejected too, although the exception type reports it as null.
      if(string.IsNullOrWhiteSpace(filePath))
        throw new ArgumentNullException("filePath");

      // FileMode.Create truncates an existing file, and FileShare.None blocks other opens while
      // writing. Disposing the writer flushes it before the outer using closes the stream.
      using(FileStream fileStream = File.Open(filePath,
                                              FileMode.Create,
                                              FileAccess.Write,
                                              FileShare.None))
        using(StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
          ExportDataToCsv(settings, version, headers, rows, streamWriter);
    }


    public static void ExportDataToCsv(ISettings settings, Version version, string[] headers, IEnumerable<string[]> rows, StreamWriter streamWriter)
    {
      if(settings == null)
        throw new ArgumentNullException("settings");

      if(version == null)
        throw new ArgumentNullException("version");

      if(headers == null)
        throw new ArgumentNullException("headers");

      if(rows == null)
        throw new ArgumentNullException("rows");

      if(streamWriter == null)
        throw new ArgumentNullException("streamWriter");

      // Preamble rows are padded to the header count so every line has the same field count. With
      // three headers, a value x is written as "x","","".
      WriteOneColumnRow(string.Format(CultureInfo.InvariantCulture, Messages.SyncStatus_Export_AccountEmail, settings.Email), headers.Length, streamWriter);
      WriteOneColumnRow(string.Format(CultureInfo.InvariantCulture, Messages.SyncStatus_Export_AccountComputer, settings.Computer), headers.Length, streamWriter);
      WriteOneColumnRow(string.Format(CultureInfo.InvariantCulture, Messages.SyncStatus_Export_Version, version), headers.Length, streamWriter);
      // The blank separator is also padded; with eight headers it becomes eight empty quoted
      // fields.
      WriteOneColumnRow(string.Empty, headers.Length, streamWriter);

      WriteRow(streamWriter, headers);

      // ReSharper disable once LoopCanBeConvertedToQuery - performance-related
      foreach(string[] row in rows)
      {
        // A row whose length differs from the headers throws here, after the preamble and earlier
        // rows have already been written to the writer.
        if(row.Length != headers.Length)
          throw new ArgumentException(string.Format(Messages.SyncStatus_Error_RowAndColumnLengthsDontMatch, row.Length, headers.Length), "rows");

        WriteRow(streamWriter, row);
      }
    }


    private static void WriteOneColumnRow(string value, int columnsCount, StreamWriter streamWriter)
    {
      // columnsCount must be at least one because index 0 is assigned. The other cells stay null
      // and are written as empty quoted fields.
      string[] emailRow = new string[columnsCount];
      emailRow[0] = value;

      WriteRow(streamWriter, emailRow);
    }

    /// <summary>
    /// Writes the fields with commas between them but none after the last, then ends the line with
    /// the writer's line terminator.
    /// </summary>
    private static void WriteRow(StreamWriter streamWriter, params string[] values)
    {
      for(int i = 0; i < values.Length; i++)
      {
        streamWriter.Write(EscapeString(values[i]));

        if(i < values.Length - 1)
          streamWriter.Write(',');
      }

      streamWriter.WriteLine();
    }


    /// <summary>
    /// Every value is quoted and inner quotes are doubled, so b"bb becomes "b""bb" and null becomes
    /// "".
    /// </summary>
    public static string EscapeString(string value)
    {
      return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", value != null ? value.Replace("\"", "\"\"") : string.Empty);
    }


    // ReSharper disable once InconsistentNaming
    public static string[] FormatExportedData(string issue, SyncStatusItemType type, string fileName, SyncStatusItemOperation operation, string folderPath, DateTime? timeUtc, bool isIgnored)
    {
      // When timeUtc is null, both time cells are empty. Otherwise the same format is applied to
      // the converted local time and to the raw value. ToLocalTime treats a value of unspecified
      // kind as UTC.
      return new[]
             {
               issue,
               SyncStatusItemTypeFormatter.FormatShort(type),
               fileName,
               SyncStatusItemOperationFormatter.FormatShort(operation),
               folderPath,
               timeUtc.HasValue
                 ? timeUtc.Value.ToLocalTime().ToString(LoggingHelper.DATE_TIME_FORMAT)
                 : string.Empty,
               timeUtc.HasValue
                 ? timeUtc.Value.ToString(LoggingHelper.DATE_TIME_FORMAT)
                 : string.Empty,
               isIgnored
                 ? Messages.SyncStatus_Export_Yes
                 : Messages.SyncStatus_Export_No,
             };
    }
  }
}
