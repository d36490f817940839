/*
 * Turns an upload response into a ParsedUploadJsonResponse. Only an HTTP 200 body is read, as a
 * flat JSON object of string values; the file size and file id are required and the server
 * modified date is optional. Parse problems are logged against the tracked file's sync path rather
 * than thrown, and success is reported through the return value.
 */
namespace Dordalor.Client.Upload
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using Dordalor.Client.Cache;
    using global::Newtonsoft.Json;

    public static class UploadResponseExtension
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UploadResponseExtension));

        public static bool TryParseJsonResponse(this IUploadResponse response, TrackedFile uploadedTrackedFile, out ParsedUploadJsonResponse parsedUploadJsonResponse)
        {
            // Any other status returns false without reading the body or logging.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                long? fileSize = null;
                long? fileId = null;
                DateTime serverModifiedDate = DateTime.MinValue;

                // The body string is re-encoded as UTF-8 bytes so the JSON reader can consume it
                // as a stream.
                using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(response.Body), false))
                using (var jsonReader = new JsonTextReader(new StreamReader(ms)))
                {
                    var jsonSerializer = new JsonSerializer();
                    // Deserializing to a string dictionary means each field is read as text and
                    // parsed below.
                    var jsonBody = jsonSerializer.Deserialize<IDictionary<string, string>>(jsonReader);

                    // A missing or empty size leaves fileSize null without logging; only a
                    // non-numeric value is logged.
                    if (jsonBody.TryGetValue(Constants.API.UploadResponseReference.FILE_SIZE, out var jsonFileSize)
                        && !string.IsNullOrEmpty(jsonFileSize))
                    {
                        if (long.TryParse(jsonFileSize, out var parsedFileSize))
                        {
                            fileSize = parsedFileSize;
                        }
                        else
                        {
                            log.ErrorFormat(Constants.Diagnostics.CouldNotParseFileSizeIInTheUploadResponse_Args2, jsonFileSize, uploadedTrackedFile.SyncPath);
                        }
                    }

                    // The file id follows the same rules as the file size.
                    if (jsonBody.TryGetValue(Constants.API.UploadResponseReference.FILE_ID, out var jsonFileId)
                        && !string.IsNullOrEmpty(jsonFileId))
                    {
                        if (long.TryParse(jsonFileId, out var parsedFileId))
                        {
                            fileId = parsedFileId;
                        }
                        else
                        {
                            log.ErrorFormat(Constants.Diagnostics.CouldNotParseFileIdInTheUploadResponse_Args2, jsonFileId, uploadedTrackedFile.SyncPath);
                        }
                    }

                    // The date never decides success: when missing, empty or unparseable it stays
                    // DateTime.MinValue, with a warning for the first two cases and an error for
                    // the last.
                    if (jsonBody.TryGetValue(Constants.API.UploadResponseReference.SERVER_MODIFIED_DATE, out var jsonServerModifiedDate))
                    {
                        if (!string.IsNullOrEmpty(jsonServerModifiedDate))
                        {
                            // RoundtripKind keeps the DateTimeKind implied by the parsed text.
                            if (DateTime.TryParseExact(jsonServerModifiedDate, Constants.API.UploadSignatureUrl.SERVER_MODIFIED_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsedServerModifiedDate))
                            {
                                serverModifiedDate = parsedServerModifiedDate;
                            }
                            else
                            {
                                log.ErrorFormat(Constants.Diagnostics.CouldNotParseServerModifiedDateInTheUploadResponse_Args3, jsonServerModifiedDate, uploadedTrackedFile.SyncPath, serverModifiedDate.ToString(Constants.API.UploadSignatureUrl.SERVER_MODIFIED_DATE_FORMAT));
                            }
                        }
                        else
                        {
                            log.WarnFormat(Constants.Diagnostics.ServerModifiedDateIsEmptyInUploadResponseSetTo_Arg1, serverModifiedDate.ToString(Constants.API.UploadSignatureUrl.SERVER_MODIFIED_DATE_FORMAT));
                        }
                    }
                    else
                    {
                        log.WarnFormat(Constants.Diagnostics.ServerModifiedDateIsEmptyInUploadResponseSetTo_Arg1, serverModifiedDate.ToString(Constants.API.UploadSignatureUrl.SERVER_MODIFIED_DATE_FORMAT));
                    }
                }

                // Example: a size of "1024" with an id of "abc" logs a parse error for the id,
                // then this invalid-response warning, and returns false.
                if (fileSize.HasValue && fileId.HasValue)
                {
                    parsedUploadJsonResponse = new ParsedUploadJsonResponse((long)fileSize, (long)fileId, serverModifiedDate);
                    return true;
                }
                else
                {
                    log.Warn(string.Format(Constants.Diagnostics.UploadReturnedInvalidUploadResponse_Arg1, uploadedTrackedFile.SyncPath));
                }
            }

            // Every failure path leaves the out value null.
            parsedUploadJsonResponse = null;
            return false;
        }
    }
}
