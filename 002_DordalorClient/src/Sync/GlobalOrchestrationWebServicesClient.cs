using System;
using System.IO;
using System.Net;
using log4net;
using Newtonsoft.Json;
using Dordalor.Client.Rest.Json;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Asks the global orchestration layer which regional orchestration layers serve the user
    /// (JSON). The reply's ETag is kept; with sendETag the next request sends it, and an unchanged
    /// list (304) gives null. The reply's max-age sets UpdateInterval.
    /// </summary>
    public class GlobalOrchestrationWebServicesClient : IGlobalOrchestrationWebServicesClient, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(GlobalOrchestrationWebServicesClient));
        private static readonly TimeSpan DEFAULT_UPDATE_INTERVAL = TimeSpan.FromHours(1);

        private IServerUrls serverUrls;
        /// <summary>
        /// Only a 200 reply sets this; a 304 leaves it as it was.
        /// </summary>
        private string eTag;

        public TimeSpan UpdateInterval { get; private set; } = DEFAULT_UPDATE_INTERVAL;

        public void Initialize(ServiceLocator serviceLocator)
        {
            serverUrls = serviceLocator.ServerUrls;
        }

        public RolResponse[] GetRegionalOrchestrationLayers(string emailHash, bool sendETag = true)
        {
            // A trailing slash on the base URL is dropped so the path is joined with exactly one
            // slash. The hash is escaped, and a null hash sends an empty parameter.
            var url = serverUrls.GlobalOrchestrationLayerUrl.TrimEnd('/') + "/rols?email_hash=" + Uri.EscapeDataString(emailHash ?? string.Empty);
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Accept = "application/json";
            // With sendETag false no If-None-Match goes out, so the reply is never 304 and the
            // method never returns null.
            if (sendETag && eTag != null)
                request.Headers[HttpRequestHeader.IfNoneMatch] = eTag;

            using (var response = (HttpWebResponse)request.GetResponseNoException())
            {
                if (response.StatusCode == HttpStatusCode.NotModified)
                    return null;
                // Any status other than 304 and 200 is thrown with the reply body.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new WebErrorException(response.StatusCode, response.StatusDescription, response.GetBody());

                // A reply without an ETag header stores null, so the next request sends none.
                eTag = response.Headers[HttpResponseHeader.ETag];
                // Without a usable max-age the interval goes back to one hour, not to the previous
                // value.
                UpdateInterval = MaxAge(response.Headers[HttpResponseHeader.CacheControl]) ?? DEFAULT_UPDATE_INTERVAL;
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var rols = JsonConvert.DeserializeObject<RolResponse[]>(reader.ReadToEnd());
                    // A body of "null" deserializes to null; the log then shows 0.
                    log.DebugFormat("{0} regional orchestration layers received", rols?.Length ?? 0);
                    return rols;
                }
            }
        }

        /// <summary>
        /// Gives the first max-age directive with a positive whole number of seconds. "public,
        /// max-age=600" gives 10 minutes. "max-age=0" and "max-age=abc" are skipped, and if no
        /// other directive fits the result is null.
        /// </summary>
        private static TimeSpan? MaxAge(string cacheControl)
        {
            if (string.IsNullOrEmpty(cacheControl))
                return null;
            foreach (var part in cacheControl.Split(','))
            {
                var directive = part.Trim();
                int seconds;
                if (directive.StartsWith("max-age=", StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(directive.Substring("max-age=".Length), out seconds) && seconds > 0)
                    return TimeSpan.FromSeconds(seconds);
            }
            return null;
        }
    }
}
