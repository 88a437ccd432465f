// Stand-in of Unity's web layer (WWW, WWWForm, UnityWebRequest, JsonUtility): files, and http(s) only to the hosts mapped in UNITY_HOSTS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>One request: a file read at once, or an HTTP call to the address UNITY_HOSTS maps its host to.
    /// The engine runs frames faster than real time, so readers wait for the answer (at most 30 s).</summary>
    internal sealed class WebCall
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        readonly Task task;
        internal string networkError;
        internal long status;
        internal string reason = "";
        internal byte[] body = new byte[0];

        internal WebCall(string url, string method, byte[] payload, string contentType)
        {
            url = url ?? "";
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                if (File.Exists(path)) body = File.ReadAllBytes(path);
                else networkError = "Couldn't open file " + path;
                return;
            }
            Uri uri;
            string address = Uri.TryCreate(url, UriKind.Absolute, out uri) ? AddressOf(uri.Host) : null;
            // Hosts not listed in UNITY_HOSTS fail here with no lookup at all, where Unity would
            // resolve them through DNS.
            if (address == null) { networkError = "Cannot resolve destination host"; return; }
            // The request always goes out as plain http to the mapped address, so an https URL
            // gets no TLS here, unlike Unity.
            var request = new HttpRequestMessage(new HttpMethod(method), "http://" + address + uri.PathAndQuery);
            if (payload != null)
            {
                request.Content = new ByteArrayContent(payload);
                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType ?? "application/octet-stream");
            }
            task = Task.Run(() => Send(request));
        }

        /// <summary>The "ip:port" that UNITY_HOSTS (host=ip:port,...) gives for the host, read at request time; null when unlisted.</summary>
        static string AddressOf(string host)
        {
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(','))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
                    return entry.Substring(eq + 1).Trim();
            }
            return null;
        }

        async Task Send(HttpRequestMessage request)
        {
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(request, timeout.Token).ConfigureAwait(false))
                    {
                        byte[] data = await response.Content.ReadAsByteArrayAsync(timeout.Token).ConfigureAwait(false);
                        reason = response.ReasonPhrase ?? "";
                        body = data;
                        status = (long)response.StatusCode;
                    }
                }
                catch (OperationCanceledException) { networkError = "Request timeout"; }
                catch (Exception) { networkError = "Cannot connect to destination host"; }
            }
        }

        internal void Wait() { if (task != null) task.Wait(); }

        internal string Text()
        {
            Wait();
            int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(body, skip, body.Length - skip);
        }
    }

    public class WWW : IDoneWaitable, IDisposable
    {
        readonly WebCall call;
        public string url { get; private set; }

        public WWW(string url) { this.url = url; call = new WebCall(url, "GET", null, null); }

        /// <summary>
        /// This waits until the answer is in and is then always true, unlike Unity's isDone, which
        /// reads false while the request is still running.
        /// </summary>
        public bool isDone { get { call.Wait(); return true; } }
        /// <summary>
        /// This is always 1 once the answer is in, where Unity reports partial progress.
        /// </summary>
        public float progress { get { call.Wait(); return 1f; } }
        public string error
        {
            get
            {
                call.Wait();
                return call.networkError ?? (call.status >= 400 ? call.status + " " + call.reason : null);
            }
        }
        public byte[] bytes { get { call.Wait(); return call.body; } }
        public string text { get { return call.Text(); } }

        /// <summary>A new texture decoded from the answer, as Unity makes one each time it is read.</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public AudioClip GetAudioClip() { return GetAudioClip(false); }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
        /// <summary>
        /// The 3D, streaming and audio type arguments are ignored, and the clip is always made from
        /// the whole body.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream) { return AudioClip.FromBytes(bytes, AssetName()); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return GetAudioClip(threeD, stream); }

        public MovieTexture GetMovieTexture() { return MovieTexture.FromBytes(bytes, AssetName()); }

        string AssetName()
        {
            string path = url ?? "";
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            return Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(path));
        }

        /// <summary>
        /// This does nothing, where Unity's Dispose frees the request.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly string contentType = "application/x-www-form-urlencoded";

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        /// <summary>The url-encoded body, as Unity posts it.</summary>
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    /// <summary>Unity's JSON serializer: public fields, names case-sensitive, unknown keys ignored.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityMembers } },
        };

        static void UnityMembers(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                var field = info.Properties[i].AttributeProvider as FieldInfo;
                if (field == null || field.IsNotSerialized) info.Properties.RemoveAt(i);
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal WebCall call;
        public string text { get { return call == null ? null : call.Text(); } }
    }

    public class UnityWebRequest : IDisposable
    {
        byte[] payload;
        string contentType;
        WebCall call;

        public string url;
        public string method;
        /// <summary>
        /// Nothing reads this field, so it has no effect on how the request is sent here.
        /// </summary>
        public bool chunkedTransfer;
        public DownloadHandler downloadHandler;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandler(), payload = formData.data, contentType = formData.contentType };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (call == null)
            {
                call = new WebCall(url, method, payload, contentType);
                if (downloadHandler != null) downloadHandler.call = call;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// This waits for the answer, so it reads false only before SendWebRequest; Unity's isDone
        /// does not block.
        /// </summary>
        public bool isDone { get { if (call == null) return false; call.Wait(); return true; } }
        public bool isNetworkError { get { return isDone && call.networkError != null; } }
        public bool isHttpError { get { return isDone && call.networkError == null && call.status >= 400; } }
        public string error
        {
            get
            {
                if (!isDone) return null;
                return call.networkError ?? (call.status >= 400 ? "HTTP/1.1 " + call.status + " " + call.reason : null);
            }
        }

        /// <summary>
        /// The body is empty, unlike Unity, which releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Done once the request has its answer (waiting for it: see WebCall); re-implements IDoneWaitable for the coroutine loop.</summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation, IDoneWaitable
    {
        public UnityWebRequest webRequest { get; private set; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public new bool isDone { get { done = webRequest.isDone; return done; } }
    }
}
