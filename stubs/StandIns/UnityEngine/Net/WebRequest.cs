// Stand-in for Unity's HTTP: UnityEngine.Networking.UnityWebRequest (+AsyncOperation, DownloadHandler(Buffer),
// UploadHandler(Raw), IMultipartFormSection, MultipartFormDataSection) and UnityEngine.WWW.
// Requests are real HTTP with System.Net.Http, run in the background; results are taken up on the main thread
// when isDone is read. Setting: env GAME_SERVER_URL (e.g. http://127.0.0.1:5080): when set, every request goes to that
// base, keeping the request's own path and query.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;
namespace UnityEngine.Networking
{
    public interface IMultipartFormSection { string sectionName { get; } byte[] sectionData { get; } string fileName { get; } string contentType { get; } }
    public class MultipartFormDataSection : IMultipartFormSection
    {
        readonly string name, type; readonly byte[] data;
        public MultipartFormDataSection(string name, byte[] data, string contentType) { if (data == null || data.Length < 1) throw new ArgumentException("Cannot create a multipart form data section without body data"); this.name = name; this.data = data; type = contentType; }
        public MultipartFormDataSection(string name, string data, Encoding encoding, string contentType) : this(name, (encoding ?? Encoding.UTF8).GetBytes(data ?? ""), contentType ?? "text/plain; encoding=" + (encoding ?? Encoding.UTF8).WebName) { }
        public MultipartFormDataSection(string name, string data, string contentType) : this(name, data, Encoding.UTF8, contentType) { }
        public MultipartFormDataSection(string name, string data) : this(name, data, "text/plain") { }
        public string sectionName => name; public byte[] sectionData => data; public string fileName => null; public string contentType => type;
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_data; internal bool m_done; internal string m_error;
        public virtual string text => m_data == null ? null : Encoding.UTF8.GetString(m_data);
        public virtual void Dispose() { }
        protected internal virtual void Received(byte[] bytes) { m_data = bytes; m_done = true; }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public class UploadHandler : IDisposable
    {
        internal byte[] m_data; public byte[] data => m_data; public string contentType { get; set; }
        public virtual void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_data = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest == null || webRequest.isDone;
        /// <summary>
        /// Progress stays at a fixed 0.5 until the request finishes, unlike Unity, which reports
        /// how far the transfer has gone.
        /// </summary>
        public override float progress { get => isDone ? 1 : 0.5f; protected set { } }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        /// <summary>
        /// Redirects are not followed, so a 3xx response comes back as it is and counts as a
        /// success, since only codes of 400 and up are errors. Unity follows redirects by default.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false, UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> reqHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> resHeaders;
        Task<(long code, byte[] body, Dictionary<string, string> headers, string error, Result result)> task;
        bool applied, sent, aborted;
        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public int timeout { get; set; }
        [Obsolete] public bool chunkedTransfer { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections) => Post(uri, multipartFormSections, GenerateBoundary());
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            var b = Encoding.ASCII.GetString(boundary);
            var body = SerializeFormSections(multipartFormSections, boundary);
            return Raw(uri, body, "multipart/form-data; boundary=" + b);
        }
        static UnityWebRequest Raw(string uri, byte[] body, string type) => new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = type });
        public static byte[] GenerateBoundary() { var r = new System.Random(); var c = new char[40]; const string s = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"; for (int i = 0; i < c.Length; i++) c[i] = s[r.Next(s.Length)]; return Encoding.ASCII.GetBytes(new string(c)); }
        public static byte[] SerializeFormSections(List<IMultipartFormSection> sections, byte[] boundary)
        {
            var b = Encoding.ASCII.GetString(boundary); var ms = new System.IO.MemoryStream();
            void W(string s) { var x = Encoding.UTF8.GetBytes(s); ms.Write(x, 0, x.Length); }
            foreach (var s in sections)
            {
                W("\r\n--" + b + "\r\n");
                var disp = "form-data" + (s.sectionName != null ? $"; name=\"{s.sectionName}\"" : "") + (s.fileName != null ? $"; filename=\"{s.fileName}\"" : "");
                W("Content-Disposition: " + disp + "\r\n");
                if (s.contentType != null) W("Content-Type: " + s.contentType + "\r\n");
                W("\r\n"); ms.Write(s.sectionData, 0, s.sectionData.Length);
            }
            W("\r\n--" + b + "--\r\n");
            return ms.ToArray();
        }

        public string GetRequestHeader(string name) => reqHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() { Apply(); return resHeaders == null ? null : new Dictionary<string, string>(resHeaders); }

        /// <summary>The URL actually asked: with GAME_SERVER_URL set, its base with this request's path and query.</summary>
        public static string Target(string url)
        {
            var bas = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(bas)) return url;
            var b = new Uri(bas.EndsWith("/") ? bas : bas + "/");
            string pq = Uri.TryCreate(url, UriKind.Absolute, out var u) && (u.Scheme == "http" || u.Scheme == "https") ? u.PathAndQuery : (url.StartsWith("/") ? url : "/" + url);
            return b.GetLeftPart(UriPartial.Authority) + b.AbsolutePath.TrimEnd('/') + pq;
        }
        static readonly List<Task> inFlight = new List<Task>();
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin request");
            sent = true;
            var msg = new HttpRequestMessage(new HttpMethod(method), Target(url));
            if (uploadHandler?.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                var ct = GetRequestHeader("Content-Type") ?? uploadHandler.contentType ?? "application/octet-stream";
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
            }
            foreach (var h in reqHeaders)
                if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && !msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            task = Task.Run(async () =>
            {
                try
                {
                    using var res = await client.SendAsync(msg, cts.Token);
                    var body = await res.Content.ReadAsByteArrayAsync(cts.Token);
                    var hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in res.Headers.Concat(res.Content.Headers)) hs[h.Key] = string.Join(", ", h.Value);
                    long code = (long)res.StatusCode; bool ok = code < 400;
                    return (code, body, hs, ok ? null : $"HTTP/1.1 {code} {res.ReasonPhrase}", ok ? Result.Success : Result.ProtocolError);
                }
                catch (OperationCanceledException) { return (0L, (byte[])null, (Dictionary<string, string>)null, aborted ? "Request aborted" : "Request timeout", Result.ConnectionError); }
                catch (HttpRequestException e) { return (0L, null, null, e.InnerException is System.Net.Sockets.SocketException ? "Cannot connect to destination host" : "Cannot resolve destination host", Result.ConnectionError); }
                catch (Exception e) { return (0L, null, null, e.Message, Result.ConnectionError); }
                finally { cts.Dispose(); }
            });
            abort = cts;
            lock (inFlight) inFlight.Add(task);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
        CancellationTokenSource abort;
        /// <summary>
        /// Results reach the request only through Apply, which runs when isDone or
        /// GetResponseHeaders is read after the task has finished. Until then, responseCode, error
        /// and result keep their starting values even for a finished request, whereas Unity updates
        /// them by itself.
        /// </summary>
        public bool isDone { get { if (task == null || !task.IsCompleted) return false; Apply(); return true; } }
        void Apply()
        {
            if (applied || task == null || !task.IsCompleted) return;
            applied = true;
            var r = task.Result;
            responseCode = r.code; resHeaders = r.headers; error = r.error; result = r.result;
            if (r.body != null) downloadHandler?.Received(r.body);
            else if (downloadHandler != null) { downloadHandler.m_done = true; downloadHandler.m_error = r.error; }
        }
        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }
}
namespace UnityEngine
{

    /// <summary>Legacy WWW over UnityWebRequest; responseHeaders keys are upper-case and include "STATUS", as Unity's.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest req;
        public WWW(string url) { req = UnityWebRequest.Get(url); req.SendWebRequest(); }
        public override bool keepWaiting => !req.isDone;
        public bool isDone => req.isDone;
        public string error => !isDone || req.result == UnityWebRequest.Result.Success ? null : req.result == UnityWebRequest.Result.ProtocolError ? req.error.Replace("HTTP/1.1 ", "") : req.error;
        public string text => isDone ? req.downloadHandler.text ?? "" : "";
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var d = new Dictionary<string, string>();
                if (!isDone) return d;
                var h = req.GetResponseHeaders(); if (h == null) return d;
                d["STATUS"] = req.result == UnityWebRequest.Result.ProtocolError ? req.error : "HTTP/1.1 " + req.responseCode + " OK";
                foreach (var kv in h) d[kv.Key.ToUpperInvariant()] = kv.Value;
                return d;
            }
        }
        public void Dispose() => req.Dispose();
    }
}
