// Stands in for UnityEngine.Networking (UnityWebRequest, its async operation, UnityWebRequestMultimedia
// and IMultipartFormSection): real HTTP through System.Net.Http on a background task, one request after
// another. The setting UNITY_URL_MAP ("from=to;from=to") rewrites URL prefixes, and
// EngineHost.PendingRequests counts the requests whose reply the game has not yet picked up.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal volatile bool replied;
        bool counted;
        bool released;

        public UnityWebRequest webRequest { get; internal set; }

        // Done once the reply is in. The request stops counting as pending when the main thread
        // first sees it done, so the coroutine waiting on it resumes before the host goes idle.
        public override bool isDone
        {
            get
            {
                if (!replied)
                    return false;
                Release();
                if (!m_IsDone)
                    SetDone();
                return true;
            }
        }

        internal void Count()
        {
            counted = true;
            Interlocked.Increment(ref EngineHost.PendingRequests);
        }

        internal void Release()
        {
            if (!counted || released)
                return;
            released = true;
            UnityWebRequest.DecrementPending();
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        /// <summary>
        /// Both clients give up after 30 seconds, which ends in the "Request timeout" network
        /// error, while Unity's UnityWebRequest.timeout defaults to 0, meaning no timeout.
        /// </summary>
        static readonly HttpClient directClient = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        static readonly HttpClient proxiedClient = new HttpClient(new SocketsHttpHandler()) { Timeout = TimeSpan.FromSeconds(30) };

        // Requests go out one after another in the order the game sends them, as over one connection: a
        // reply that carries the whole player then holds every change sent before it.
        static readonly object s_Order = new object();
        static Task s_Last = Task.CompletedTask;

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone => operation != null && operation.replied;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        // Form fields go out url-encoded, as WWWForm does.
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            StringBuilder body = new StringBuilder();
            if (formFields != null)
            {
                foreach (KeyValuePair<string, string> kv in formFields)
                {
                    if (body.Length > 0)
                        body.Append('&');
                    body.Append(Uri.EscapeDataString(kv.Key ?? "")).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
                }
            }
            UploadHandler upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body.ToString()));
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            string boundary = "----UnityStubBoundary" + Guid.NewGuid().ToString("N");
            List<byte> body = new List<byte>();
            if (multipartFormSections != null)
            {
                foreach (IMultipartFormSection section in multipartFormSections)
                {
                    if (section == null)
                        continue;
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(boundary).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"").Append(section.sectionName ?? "").Append('"');
                    if (!string.IsNullOrEmpty(section.fileName))
                        head.Append("; filename=\"").Append(section.fileName).Append('"');
                    head.Append("\r\n");
                    if (!string.IsNullOrEmpty(section.contentType))
                        head.Append("Content-Type: ").Append(section.contentType).Append("\r\n");
                    head.Append("\r\n");
                    body.AddRange(Encoding.UTF8.GetBytes(head.ToString()));
                    if (section.sectionData != null)
                        body.AddRange(section.sectionData);
                    body.AddRange(Encoding.UTF8.GetBytes("\r\n"));
                }
            }
            body.AddRange(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
            UploadHandler upload = new UploadHandlerRaw(body.ToArray());
            upload.contentType = "multipart/form-data; boundary=" + boundary;
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the operation already made and sends nothing, whereas Unity
            // throws an InvalidOperationException when a request is sent twice.
            if (operation != null)
                return operation;
            operation = new UnityWebRequestAsyncOperation();
            operation.webRequest = this;
            operation.Count();
            // Each request is chained behind the previous one, so a slow or timing-out request
            // holds back every request sent after it, unlike Unity, which runs requests
            // concurrently.
            lock (s_Order) s_Last = s_Last.ContinueWith(_ => Run(), TaskScheduler.Default).Unwrap();
            return operation;
        }

        async Task Run()
        {
            try
            {
                Uri uri = MakeUri(MapUrl(url));
                if (uri == null)
                {
                    Fail("Malformed URL");
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? kHttpVerbGET : method), uri))
                {
                    byte[] payload = uploadHandler != null ? uploadHandler.data : null;
                    if (payload != null)
                    {
                        request.Content = new ByteArrayContent(payload);
                        string type = uploadHandler.contentType;
                        if (!string.IsNullOrEmpty(type))
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    foreach (KeyValuePair<string, string> kv in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(kv.Key, kv.Value))
                        {
                            if (request.Content == null)
                                request.Content = new ByteArrayContent(new byte[0]);
                            request.Content.Headers.Remove(kv.Key);
                            request.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                    }
                    HttpClient client = uri.IsLoopback ? directClient : proxiedClient;
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        responseCode = (long)response.StatusCode;
                        if (downloadHandler != null)
                            downloadHandler.Receive(body, this);
                        if (responseCode >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (TaskCanceledException)
            {
                Fail("Request timeout");
            }
            catch (HttpRequestException e)
            {
                Fail(e.InnerException != null ? "Cannot connect to destination host" : e.Message);
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
            finally
            {
                operation.replied = true;
            }
        }

        void Fail(string message)
        {
            isNetworkError = true;
            error = message;
            responseCode = 0;
        }

        public void Dispose()
        {
            if (operation != null && operation.replied)
                operation.Release();
            if (downloadHandler != null)
                downloadHandler.Dispose();
            if (uploadHandler != null)
                uploadHandler.Dispose();
        }

        internal static void DecrementPending()
        {
            // Never below zero: EngineHost.Reset may have cleared the count while a request was out.
            while (true)
            {
                int current = Volatile.Read(ref EngineHost.PendingRequests);
                if (current <= 0)
                    return;
                if (Interlocked.CompareExchange(ref EngineHost.PendingRequests, current - 1, current) == current)
                    return;
            }
        }

        // UNITY_URL_MAP = "from=to;from=to": the first rule whose "from" starts the URL replaces it.
        internal static string MapUrl(string url)
        {
            if (url == null)
                return null;
            string map = Environment.GetEnvironmentVariable("UNITY_URL_MAP");
            if (string.IsNullOrEmpty(map))
                return url;
            foreach (string rule in map.Split(';'))
            {
                int eq = rule.IndexOf('=');
                if (eq <= 0)
                    continue;
                string from = rule.Substring(0, eq).Trim();
                string to = rule.Substring(eq + 1).Trim();
                if (from.Length > 0 && url.StartsWith(from, StringComparison.OrdinalIgnoreCase))
                    return to + url.Substring(from.Length);
            }
            return url;
        }

        // The game builds query strings without escaping them. Percent-encode whatever would not
        // survive as written (spaces, '#', quotes, braces, non-ASCII, a lone '%'), keep the rest.
        internal static Uri MakeUri(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            StringBuilder sb = new StringBuilder(url.Length + 16);
            int q = url.IndexOf('?');
            int start = q < 0 ? 0 : q + 1;
            int headEnd = q < 0 ? url.Length : q;
            for (int i = 0; i < headEnd; i++)
            {
                char c = url[i];
                if (c == ' ')
                    sb.Append("%20");
                else
                    sb.Append(c);
            }
            if (q >= 0)
            {
                sb.Append('?');
                byte[] one = new byte[4];
                for (int i = start; i < url.Length; i++)
                {
                    char c = url[i];
                    if (c == '%' && i + 2 < url.Length && Uri.IsHexDigit(url[i + 1]) && Uri.IsHexDigit(url[i + 2]))
                    {
                        sb.Append(c);
                    }
                    else if (c < 128 && (char.IsLetterOrDigit(c) || "-._~!$&'()*+,;=:@/?".IndexOf(c) >= 0))
                    {
                        sb.Append(c);
                    }
                    else
                    {
                        string s;
                        if (char.IsHighSurrogate(c) && i + 1 < url.Length && char.IsLowSurrogate(url[i + 1]))
                        {
                            s = url.Substring(i, 2);
                            i++;
                        }
                        else
                        {
                            s = c.ToString();
                        }
                        foreach (byte b in Encoding.UTF8.GetBytes(s))
                            sb.Append('%').Append(b.ToString("X2"));
                    }
                }
            }
            Uri uri;
            // Only absolute http and https URLs pass, and any other scheme ends as the "Malformed
            // URL" network error, while Unity's UnityWebRequest also accepts file URIs.
            if (Uri.TryCreate(sb.ToString(), UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return uri;
            return null;
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }
}
