// The plain stand-in of the Unity engine (part 13: UnityWebRequest, WWW, WWWForm).
// Real HTTP through HttpClient; each request completes inside the frame loop, on a frame after it was sent.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal abstract class WebOperation
    {
        public Task Task;

        public abstract bool TryFinish();
    }

    public abstract class DownloadHandler
    {
        byte[] m_Data = new byte[0];

        public byte[] data { get { return m_Data; } }
        public string text { get { return Encoding.UTF8.GetString(m_Data); } }

        internal void SetData(byte[] data) { m_Data = data ?? new byte[0]; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public abstract class UploadHandler
    {
        /// <summary>
        /// These are internal fields here; Unity's UploadHandler exposes data and contentType as
        /// public properties.
        /// </summary>
        internal byte[] data;
        internal string contentType;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    /// <summary>
    /// Empty here; Unity's version also gives back its request through webRequest.
    /// </summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly List<KeyValuePair<string, string>> m_Headers = new List<KeyValuePair<string, string>>();
        readonly string method;
        long m_Code;
        byte[] m_Body;
        string m_Error;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Internal here, unlike Unity, where isDone is public.
        /// </summary>
        internal bool isDone { get; private set; }

        // No answer at all (cannot connect, timeout); an HTTP error status is not a network error.
        public bool isNetworkError { get; private set; }

        // The server answered with an error status (400 or more).
        public bool isHttpError { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData.data) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
        }

        /// <summary>
        /// Each call appends, so a name set twice is sent twice; in Unity a later call replaces the
        /// earlier value.
        /// </summary>
        public void SetRequestHeader(string name, string value) { m_Headers.Add(new KeyValuePair<string, string>(name, value)); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var web = new Operation { Request = this, AsyncOp = op };
            web.Task = Send();
            EngineHost.s_Web.Add(web);
            return op;
        }

        async Task Send()
        {
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), EngineHost.MapUrl(url));
                if (uploadHandler != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    if (uploadHandler.contentType != null) msg.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                }
                foreach (var h in m_Headers)
                {
                    if (msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    if (msg.Content == null) msg.Content = new ByteArrayContent(new byte[0]);
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
                {
                    HttpResponseMessage response = await s_Client.SendAsync(msg, cts.Token).ConfigureAwait(false);
                    m_Code = (long)response.StatusCode;
                    m_Body = await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                    if (m_Code >= 400) m_Error = "HTTP/1.1 " + m_Code + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                m_Error = "Request timeout";
            }
            catch (Exception)
            {
                m_Error = "Cannot connect to destination host";
            }
        }

        void Finish()
        {
            responseCode = m_Code;
            error = m_Error;
            isNetworkError = m_Error != null && m_Code == 0;
            isHttpError = m_Code >= 400;
            if (downloadHandler != null) downloadHandler.SetData(m_Body);
            isDone = true;
        }

        /// <summary>
        /// Empty here; in Unity, Dispose frees the request's native resources and its handlers.
        /// </summary>
        public void Dispose() { }

        sealed class Operation : WebOperation
        {
            public UnityWebRequest Request;
            public UnityWebRequestAsyncOperation AsyncOp;

            public override bool TryFinish()
            {
                if (!Task.IsCompleted) return false;
                Request.Finish();
                AsyncOp.m_Progress = 1f;
                AsyncOp.m_IsDone = true;
                return true;
            }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    // No field is ever added by the callers: the form posts an empty body.
    public class WWWForm
    {
        public byte[] data { get { return new byte[0]; } }
    }

    // A GET through UnityWebRequest; a coroutine yielding it waits until it is done.
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !m_Request.isDone; } }
        public string error { get { return m_Request.error; } }

        /// <summary>
        /// This WWW does not implement IDisposable as Unity's does, so it cannot be used in a using
        /// statement.
        /// </summary>
        public void Dispose() { m_Request.Dispose(); }

        // Bytes that are not an image give Unity's 8x8 placeholder texture.
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(8, 8);
                tex.LoadImage(m_Request.downloadHandler.data);
                return tex;
            }
        }
    }
}
