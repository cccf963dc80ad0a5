// Stand-in for the Unity engine: UnityWebRequest (UnityEngine.Networking), sent for real over one shared HttpClient and completed on the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        /// <summary>
        /// A system (network) error; an HTTP error status is not one.
        /// </summary>
        public bool isError { get; private set; }

        public string error { get; private set; }

        /// <summary>
        /// 0 until a response arrives.
        /// </summary>
        public long responseCode { get; private set; }

        public bool isDone { get; private set; }

        public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        /// <summary>
        /// Nothing here stops the same request from being sent twice, unlike Unity, which throws
        /// when Send is called on a request already sent.
        /// </summary>
        public AsyncOperation Send()
        {
            var operation = new AsyncOperation();
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            // Content headers such as Content-Type given through SetRequestHeader are dropped
            // here, because the request header collection refuses them, while Unity accepts them.
            foreach (var header in headers)
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            if (uploadHandler?.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null)
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
            }
            Task.Run(async () =>
            {
                byte[] body = new byte[0];
                long code = 0;
                string failure = null;
                try
                {
                    using (var response = await Client.SendAsync(message))
                    {
                        code = (long)response.StatusCode;
                        body = await response.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e)
                {
                    // A timeout comes from HttpClient's default of 100 seconds, whereas Unity's
                    // request has no timeout unless one is set.
                    failure = e is TaskCanceledException ? "Request timeout"
                        : e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host"
                        : "Cannot connect to destination host";
                }
                EngineLoop.Post(() =>
                {
                    isError = failure != null;
                    error = failure;
                    responseCode = code;
                    downloadHandler?.Receive(body);
                    isDone = true;
                    operation.Complete();
                });
            });
            return operation;
        }

        /// <summary>
        /// This stub's Dispose does nothing, unlike Unity, where it releases the request's
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }

        internal void Receive(byte[] body) => data = body;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }

        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
