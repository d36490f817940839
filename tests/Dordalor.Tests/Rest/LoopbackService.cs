using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;

namespace Dordalor.Tests.Rest
{
    /// <summary>
    /// Test helper: answers the client's REST calls on this machine's loopback, one reply per
    /// request as the test's answer function gives it, and notes each request line with its
    /// session-token header.
    /// </summary>
    internal sealed class LoopbackService : IDisposable
    {
        public sealed class Reply
        {
            public int Status = 200;
            public string Description;
            public string Body = string.Empty;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerRequest, Reply> answer;

        public LoopbackService(Func<HttpListenerRequest, Reply> answer)
        {
            this.answer = answer;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://localhost:" + port + "/";
            this.listener.Prefixes.Add(BaseUrl);
            this.listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; }

        /// <summary>"GET /status Bearer t1": method, path and the X-SessionToken header.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public static string Xml<T>(T entity) where T : RestEntity
        {
            var stream = new MemoryStream();
            new XmlRestEntitySerializer().Serialize(stream, entity);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static string Xml<T>(IEnumerable<T> entities, string root) where T : RestEntity
        {
            var stream = new MemoryStream();
            new XmlRestEntitySerializer().Serialize(stream, entities, root);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var request = context.Request;
                Requests.Enqueue(request.HttpMethod + " " + request.Url.AbsolutePath + " " + request.Headers["X-SessionToken"]);
                var reply = this.answer(request);
                context.Response.StatusCode = reply.Status;
                if (reply.Description != null)
                {
                    context.Response.StatusDescription = reply.Description;
                }
                foreach (var header in reply.Headers)
                {
                    context.Response.Headers[header.Key] = header.Value;
                }
                var body = Encoding.UTF8.GetBytes(reply.Body);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            this.listener.Close();
        }
    }
}
