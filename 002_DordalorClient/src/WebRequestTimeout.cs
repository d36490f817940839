using System.Net;
using System.Threading;
using log4net;

namespace Dordalor.Client
{
    /// <summary>
    /// A class that represent a web request timeout. Dispose of this class to avoid aborting the request.
    /// 
    /// WARNING: http://msdn.microsoft.com/en-us/library/ff647787.aspx
    /// 
    /// The Timeout property indicates the time-out value for the synchronous Send method. If the Send request
    /// exceeds the time-out, a WebException is thrown.
    ///  
    /// For anonymous requests, the time-out does not apply to asynchronous requests made by using
    /// the BeginGetResponse and BeginGetRequestStream methods.
    /// 
    /// For NTLM authenticated requests, the time-out applies to the Begin methods.
    /// </summary>
    public class WebRequestTimeout : System.IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WebRequestTimeout));

        private HttpWebRequest request;

        private Timer timer;

        public WebRequestTimeout(HttpWebRequest request)
        {
            this.request = request;
            // One-shot timer that fires once after request.Timeout milliseconds and never repeats.
            // A Timeout of -1 means it never fires.
            timer = new Timer(Abort, null, request.Timeout, Timeout.Infinite);
        }

        private void Abort(object state)
        {
            // Abort and Dispose both swap the timer out atomically. Whichever runs first wins, so
            // the request is aborted and logged at most once, and never after Dispose.
            var t = Interlocked.Exchange(ref timer, null);
            if (t != null)
            {
                // Warn only on first
                t.Dispose();
                request.Abort();
                log.WarnFormat("Aborted web request to {0} due to timeout", request.RequestUri);
            }
        }

        public void Dispose()
        {
            // To avoid cleaning timer (we sometimes get "Stream was not readable" from System.Net.ConnectStream.get_StreamConnection())
            var t = Interlocked.Exchange(ref timer, null);
            if (t != null)
            {
                t.Dispose();
            }
        }
    }
}
