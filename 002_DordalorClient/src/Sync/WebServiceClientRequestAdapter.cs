/*
 * Base class that builds HttpWebRequest objects with shared defaults for the client's web service
 * adapters. CreateRequest sets the method, a JSON content type, keep-alive, an optional 200-second
 * timeout, the user agent, automatic decompression and identifying meta headers. A static
 * constructor sets process-wide gzip and deflate decompression and a default limit of five
 * connections. LogHttpResponse logs only responses that are not 200, and Initialize must be called
 * before CreateRequest because both read the service locator.
 */
#region Using directives

using System;
using System.Globalization;
using System.Net;
using log4net;
using Dordalor.Client.Properties;
using Dordalor.Client.Startup;

#endregion

namespace Dordalor.Client.Sync
{
    using Resources = Dordalor.Client.Properties.Resources;
    public class WebServiceClientRequestAdapter
    {
        #region Public constants

        public static class RequestContentType
        {
            /// <summary>
            /// One of these is copied into contentType; JSON is the default.
            /// </summary>
            public const string JSON = "application/JSON; charset=\"utf-8\"";
            public const string XML = "application/xml; charset=\"utf-8\"";
        }

        #endregion

        #region Member variables

        /// <summary>
        /// Data is of Content-Type parameter while requesting to server
        /// </summary>
        protected string contentType = RequestContentType.JSON;

        protected string userAgent;
        /// <summary>
        /// Initialize sets this to false, and then requests keep HttpWebRequest's own default
        /// timeout instead of DEFAULT_REQUEST_TIMEOUT.
        /// </summary>
        protected bool setRequestTimeout;
        protected ServiceLocator serviceLocator;

        /// <summary>
        /// Converted to 200000 milliseconds when applied to a request.
        /// </summary>
        public static readonly TimeSpan DEFAULT_REQUEST_TIMEOUT = TimeSpan.FromSeconds(200);

        /// <summary>
        /// Used for all web requests within the syspc (use for service points as well)
        /// </summary>
        private static DecompressionMethods? decompressionMethods;
        /// <summary>
        /// Static and shared by every adapter. Setting it to null leaves AutomaticDecompression
        /// unset on new requests.
        /// </summary>
        public static DecompressionMethods? DecompressionMethods
        {
            get
            {
                return decompressionMethods;
            }
            set
            {
                decompressionMethods = value;
            }
        }
        #endregion

        static WebServiceClientRequestAdapter()
        {
            decompressionMethods = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
            // Process-wide setting that limits concurrent connections per host to 5 for service
            // points created after this runs.
            ServicePointManager.DefaultConnectionLimit = 5;
        }

        #region Public

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.setRequestTimeout = false;
        }

        #endregion

        #region Internal

        #region Request Creation

        protected HttpWebRequest CreateRequest(string method, string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            HttpWebRequest_Workaround.DoPlatformSpecificProxyStuff(request);

            request.Method = method;
            request.ContentType = this.contentType;
            // Reuses connections across requests to the same host.
            request.KeepAlive = true; // Always KeepAlive

            // Only applied when setRequestTimeout is true.
            if (this.setRequestTimeout)
            {
                request.Timeout = (int)DEFAULT_REQUEST_TIMEOUT.TotalMilliseconds;
            }

            request.UserAgent = serviceLocator.Application.UserAgent;
            if (DecompressionMethods != null)
            {
                request.AutomaticDecompression = (System.Net.DecompressionMethods)DecompressionMethods;
            }
            HttpWebRequest_Workaround.SetRequestMetaHeaders(request, serviceLocator.Application.InstanceId, serviceLocator.Settings.RegistrySettings.CompanyId, serviceLocator.Settings.RegistrySettings.MachineId, serviceLocator.Settings.RegistrySettings.UserId);

            return request;
        }

        #endregion

        #region Logging

        /// <summary>
        /// Log a http response
        /// </summary>
        /// <param name="log">ILog instance</param>
        /// <param name="request">HttpWebRequest</param>
        /// <param name="responseStatusCode">Http response code</param>
        /// <param name="responseBody">Response body data</param>
        protected void LogHttpResponse(ILog log, HttpWebRequest request, HttpStatusCode responseStatusCode, string responseBody, string message = "")
        {
            // Any status other than 200 is logged, including 201 or 204; for a 404 the line shows
            // 404 and NotFound.
            if (HttpStatusCode.OK != responseStatusCode)
    	    {
                log.WarnFormat(Resources.WARN_RESPONSE_MESSAGE, 
                    message,
                    request.RequestUri, 
                    request.Method.ToString(CultureInfo.InvariantCulture), 
                    (Int32)responseStatusCode, 
                    responseStatusCode, 
                    responseBody);
    	    }
        }

        #endregion

        #endregion

    }
}
