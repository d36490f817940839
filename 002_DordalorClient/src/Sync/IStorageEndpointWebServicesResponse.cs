/*
 * A disposable response from a storage endpoint that exposes its status and URI, gives the body as
 * a stream or string, and logs to log4net.
 */
using System;
using System.IO;
using System.Net;
using log4net;

namespace Dordalor.Client.Sync
{
    public interface IStorageEndpointWebServicesResponse : IDisposable
    {
        Uri ResponseUri { get; }
        HttpStatusCode StatusCode { get; }
        Stream GetResponseStream();
        string GetBody();
        void Log(ILog log, string message);
    }
}
