using System;
using System.IO;
using System.Net;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;

namespace Dordalor.Client
{
    /// <summary>
    /// The exception that is thrown when a Http Web Client occures an error and we want to surface the response error to the client.
    /// </summary>
    public class WebErrorException : Exception
    {
        /// <summary>
        /// Response header containing the transaction Id of the response.
        /// </summary>
        public const string DORDALOR_TRANSACTION_ID = "Dordalor-Transaction-ID";

        /// <summary>
        /// TransactionLoggingId returns this when the response carried no Dordalor-Transaction-ID
        /// header.
        /// </summary>
        public const string TRANSACTION_LOGGING_ID_MISSING = "MISSING";

        /// <summary>
        /// Null when the server sent no Retry-After header or when its value did not parse as a
        /// number of seconds.
        /// </summary>
        private readonly TimeSpan? _retryAfter;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebErrorException"/> class.
        /// </summary>
        /// <param name="webException">The web exception.</param>
        public WebErrorException(WebException webException)
            : base(webException.Message, webException)
        {
            var response = webException.Response;
            // Only an HttpWebResponse carries a status line. For any other response type,
            // StatusCode is 0, which matches no named HttpStatusCode, and the description is
            // empty.
            var httpWebResponse = response as HttpWebResponse;
            if (httpWebResponse != null)
            {
                this.StatusCode = httpWebResponse.StatusCode;
                this.StatusDescription = httpWebResponse.StatusDescription;
            }
            else
            {
                this.StatusCode = 0;
                this.StatusDescription = string.Empty;
            }
            this.Response = HttpWebRequest_Workaround.GetBody(response);

            double retryAfterInSeconds;
            // Only the seconds form parses. For example, "120" gives two minutes, while a date
            // value fails TryParse and leaves RetryAfter null.
            if (double.TryParse(response.Headers[HttpResponseHeader.RetryAfter], out retryAfterInSeconds))
            {
                _retryAfter = TimeSpan.FromSeconds(retryAfterInSeconds);
            }

            // Headers.Get returns null when the header is absent, and TransactionLoggingId then
            // reports MISSING.
            TransactionId = response.Headers.Get(DORDALOR_TRANSACTION_ID);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebErrorException"/> class.
        /// </summary>
        /// <param name="webException">The web exception.</param>
        /// <param name="code">The HTTP code.</param>
        /// <param name="description">The HTTP description.</param>
        public WebErrorException(WebException webException, HttpStatusCode code, string description)
            : base(String.Format("[{0:D}] {1}", code, description), webException)
        {
            // The base message was built with {0:D}, which writes the code as a number. For
            // example, 403 with "Forbidden" gives "[403] Forbidden".
            this.StatusCode = code;
            this.StatusDescription = description;

            var response = webException.Response;
            this.Response = HttpWebRequest_Workaround.GetBody(response);

            double retryAfterInSeconds;
            if (double.TryParse(response.Headers[HttpResponseHeader.RetryAfter], out retryAfterInSeconds))
            {
                _retryAfter = TimeSpan.FromSeconds(retryAfterInSeconds);
            }

            TransactionId = response.Headers.Get(DORDALOR_TRANSACTION_ID);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebErrorException"/> class.
        /// </summary>
        /// <param name="webException">The web exception.</param>
        public WebErrorException(HttpStatusCode statusCode = default(HttpStatusCode), string statusDescription = null, string response = null, TimeSpan? retryAfter = null, WebException webException = null)
            : base(webException != null ? webException.Message : statusCode.ToString(), webException)
        {
            // Every argument is optional. Null strings become empty, so StatusDescription and
            // Response are never null here. The base message falls back to the status name, which
            // is "0" for the default code.
            this.StatusCode = statusCode;
            this.StatusDescription = statusDescription ?? string.Empty;
            this.Response = response ?? string.Empty;
            this._retryAfter = retryAfter;
            // Without a response, TransactionId stays null.
            if (webException != null && webException.Response != null)
            {
                TransactionId = webException.Response.Headers.Get(DORDALOR_TRANSACTION_ID);
            }
        }

        /// <summary>
        /// Gets the status of the response.
        /// </summary>
        /// <value>The status code.</value>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// Gets the status description.
        /// </summary>
        /// <value>The status description.</value>
        public string StatusDescription { get; private set; }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <value>The response.</value>
        public string Response { get; private set; }

        /// <summary>
        /// Gets the transaction id.
        /// </summary>
        public string TransactionId { get; private set; }

        /// <summary>
        /// Returns transaction ID or <see cref="TRANSACTION_LOGGING_ID_MISSING"/> string
        /// </summary>
        public string TransactionLoggingId
        {
            get { return TransactionId ?? TRANSACTION_LOGGING_ID_MISSING; }
        }

        /// <summary>Gets a message that describes the current exception.</summary>
        /// <returns>The error message that explains the reason for the exception, or an empty string("").</returns>
        public override string Message
        {
            get
            {
                // Every message ends with the id, e.g. "... (transaction ID: MISSING)" when no
                // header was received.
                return base.Message + " (transaction ID: " + TransactionLoggingId + ")";
            }
        }

        /// <summary>
        /// The amount of time returned from the server to wait before making any subsequent requests. Parsed from <see cref="HttpResponseHeader.RetryAfter"/>.
        /// </summary>
        public TimeSpan? RetryAfter
        {
            get { return _retryAfter; }
        }

        /// <summary>
        /// Create an instance from a WebException, if possible. This method is diffrent from "WebErrorException(WebException webException)" constructor 
        /// in that it accounts for cases of web exception with a HttpStatusCode, instead of it being Unknown
        /// </summary>
        /// <param name="we">Original web exception</param>
        /// <returns>A WebErrorException</returns>
        public static WebErrorException FromWebException(WebException we)
        {
            // Unlike the single-argument constructor, this path puts the numeric code and server
            // description into the message instead of the WebException text.
            if (we.Response is HttpWebResponse)
            {
                var hwr = (HttpWebResponse)we.Response;
                return new WebErrorException(we, hwr.StatusCode, hwr.StatusDescription);
            }
            else
            {
                return new WebErrorException(we);
            }
        }
    }



    public static class WebErrorExceptionExtensions
    {
        public const string SHARE_LIMIT_EXCEEDED_STATUS_MESSAGE = "Sharing limit exceeded";

        /// <summary>
        /// True only for a 403 whose status description equals this text exactly, with
        /// case-sensitive ordinal comparison.
        /// </summary>
        public static bool IsShareLimitExceededException(this WebErrorException webException)
        {
            return webException.StatusCode == HttpStatusCode.Forbidden &&
                   webException.StatusDescription == SHARE_LIMIT_EXCEEDED_STATUS_MESSAGE;
        }

        public static bool TryGetHttpErrorFromResponse(this WebErrorException exception, out HttpError error)
        {
            // Null, empty or whitespace-only bodies report no error without attempting to parse.
            if (string.IsNullOrWhiteSpace(exception.Response))
            {
                error = null;
                return false;
            }

            using (var stream = new MemoryStream())
            {
                using (var streamWriter = new StreamWriter(stream))
                {
                    streamWriter.Write(exception.Response);
                    streamWriter.Flush();
                    // Rewinding after Flush is required, or the deserializer would start reading
                    // at the end of the written text.
                    stream.Position = 0;

                    var serializer = new XmlRestEntitySerializer();

                    // Any deserialization failure, including a body that is not XML, is reported
                    // as false instead of being thrown.
                    try
                    {
                        error = serializer.Deserialize(stream, xmlReader => new HttpError(xmlReader));

                        return true;
                    }
                    catch
                    {
                        error = null;
                        return false;
                    }
                }
            }
        }
    }
}
