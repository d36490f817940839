/*
 * Extension methods that send an HttpWebRequest, add four GUID meta headers to it, read response
 * bodies and turn WebException failures into other outcomes. The _ViaAsync methods call a
 * Begin/End pair back to back inside a WebRequestTimeout scope, so the caller still blocks until
 * End returns. GetResponseSafeException turns an error response into a WebErrorException, while
 * GetResponseNoException hands the error response back as if it had succeeded. When a failure has
 * no response, the request is stored in the exception's Data so that GetRequest can recover it
 * later.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Security.Authentication;


namespace Dordalor.Client
{
    // http://stackoverflow.com/questions/7866719/net-httpwebrequests-begingetresponse-blocks-sending-requests-on-mono


    public static partial class HttpWebRequest_Workaround
    {
        /// <summary>
        /// Key shared by GetResponseSafeException, which writes the failing request into
        /// WebException.Data, and GetRequest, which reads it back.
        /// </summary>
        private const string HTTPWEBREQUEST_DATA_KEY = "HttpWebRequest";

        private const string RequestHeaderAppInstanceId = Sync.MetaHeaderNames.ClientInstanceID;
        private const string RequestHeaderCompanyId = Sync.MetaHeaderNames.CustomerID;
        private const string RequestHeaderMachineId = Sync.MetaHeaderNames.DataSourceID;
        private const string RequestHeaderUserId = Sync.MetaHeaderNames.UserID;

        /// <summary>
        /// If no callback has been assigned, the request passes through unchanged.
        /// </summary>
        public static void DoPlatformSpecificProxyStuff(this HttpWebRequest request)
        {
            // MONO hack. See http://stackoverflow.com/a/36243638
            DoPlatformSpecificProxyStuffCallback?.Invoke(request);
        }

        /// <summary>
        /// A static hook, so one assignment applies to every request later passed to
        /// DoPlatformSpecificProxyStuff.
        /// </summary>
        public static Action<HttpWebRequest> DoPlatformSpecificProxyStuffCallback
        {
            get;
            set;
        }

        public static WebResponse GetResponse_ViaAsync(this HttpWebRequest webRequest)
        {
            // The WebRequestTimeout scope is disposed once EndGetResponse returns or throws.
            using (new WebRequestTimeout(webRequest))
                return webRequest.EndGetResponse(webRequest.BeginGetResponse(null, null));
        }

        public static void SetRequestMetaHeaders(this HttpWebRequest webRequest, Guid appInstanceID, Guid companyId, Guid machineId, Guid userId)
        {
            webRequest.Headers.Add(RequestHeaderAppInstanceId, appInstanceID.ToString());
            webRequest.Headers.Add(RequestHeaderCompanyId, companyId.ToString());
            webRequest.Headers.Add(RequestHeaderMachineId, machineId.ToString());
            webRequest.Headers.Add(RequestHeaderUserId, userId.ToString());
        }

        public static WebResponse GetResponseSafeException(this HttpWebRequest webRequest, Action<WebErrorException> errorFilter = null)
        {
            try
            {
                return webRequest.GetResponse();
            }
            catch (WebException e)
            {
                // A failure with no response, such as a connection failure, has nothing to
                // convert. The request is attached to the exception, and a bare throw keeps the
                // original stack trace.
                if (e.Response == null)
                {
                    e.Data[HTTPWEBREQUEST_DATA_KEY] = webRequest;
                    throw;
                }

                // The response is disposed after the WebErrorException is built from it. The
                // filter runs first, so it can inspect the error or throw its own exception
                // instead.
                using (e.Response)
                {
                    var ex = WebErrorException.FromWebException(e);
                    if (errorFilter != null)
                    {
                        errorFilter(ex);
                    }
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Returns null for any exception that was not tagged on the no-response path, because the
        /// as-cast yields null for a missing entry.
        /// </summary>
        public static HttpWebRequest GetRequest(this WebException exception)
        {
            return exception.Data[HTTPWEBREQUEST_DATA_KEY] as HttpWebRequest;
        }

        public static Stream GetRequestStream_ViaAsync(this HttpWebRequest webRequest)
        {
            using (var wait = new WebRequestTimeout(webRequest))
            {
                try
                {
                    return webRequest.EndGetRequestStream(webRequest.BeginGetRequestStream(null, null));
                }
                catch (WebException e) when (e.IsSSLConnectionError(webRequest))
                {
                    throw new MissingClientCertificateException(e);
                }
            }
        }

        public static WebResponse GetResponseNoException(this HttpWebRequest webRequest)
        {
            try
            {
                return webRequest.GetResponse();
            }
            catch (WebException e)
            {
                if (e.IsSSLConnectionError(webRequest))
                    throw new MissingClientCertificateException(e);
                // An HTTP error status such as 404 comes back as an ordinary response, so the
                // caller must check its status and dispose it.
                if (e.Response != null)
                    return e.Response;
                throw;
            }
        }

        public static string GetBody(this WebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                using (var reader = new StreamReader(stream))
                {
                    // Both the reader and the response stream are disposed. The body is returned
                    // without leading or trailing whitespace.
                    return reader.ReadToEnd().Trim();
                }
            }
        }

        /// <summary>
        /// A WebException carrying an HttpWebResponse is checked first, then WebErrorException. Any
        /// other exception, or a WebException without an HTTP response, yields null.
        /// </summary>
        public static HttpStatusCode? GetHttpStatusCode(this Exception exception)
        {
            var webException = exception as WebException;
            if (webException != null)
            {
                var httpWebResponse = webException.Response as HttpWebResponse;
                if (httpWebResponse != null)
                    return httpWebResponse.StatusCode;
            }
            if (exception is WebErrorException)
                return ((WebErrorException)exception).StatusCode;
            return null;
        }
    }
}
