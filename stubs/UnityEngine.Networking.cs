// Stand-in for the Unity engine's networking (UnityEngine.Networking: UnityWebRequest, WWWForm,
// DownloadHandler) and WWW: real HTTP requests through .NET, file:// read from disk. The setting
// UNITY_URL_MAP ("from=to;from=to") maps the service roots the code names to local ones, by prefix.
// Only this machine (127.0.0.1, localhost) is reached: any other address fails as if nothing answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { files.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
        /// <summary>The fields as they are sent: url-encoded, or multipart when there are binary parts.</summary>
        internal HttpContent ToContent()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            var multi = new MultipartFormDataContent();
            foreach (var f in fields) multi.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files) multi.Add(new ByteArrayContent(f.Value), f.Key, f.Key + ".dat");
            return multi;
        }
        public byte[] data { get { return ToContent().ReadAsByteArrayAsync().Result; } }
    }

    /// <summary>Reads a URL in the background: file:// from disk, http(s) through .NET; done over frames.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<byte[]> task;
        public WWW(string url) { task = Networking.UnityWebRequest.Fetch(url); }
        public override bool keepWaiting { get { return !task.IsCompleted; } }
        public byte[] bytes { get { return task.IsCompleted && !task.IsFaulted ? task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>The bytes read as a PNG image.</summary>
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] body = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(body); } }
    }


    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        public string url;
        public string method;
        public DownloadHandler downloadHandler = new DownloadHandler();
        internal WWWForm form;
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, "POST") { form = formData }; }

        /// <summary>The URL after UNITY_URL_MAP's prefix replacements.</summary>
        public static string Mapped(string url)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_URL_MAP") ?? "";
            foreach (string pair in map.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && url.StartsWith(parts[0], StringComparison.OrdinalIgnoreCase)) return parts[1] + url.Substring(parts[0].Length);
            }
            return url;
        }

        /// <summary>The mapped URL, or an error when it names another machine.</summary>
        static string Local(string url)
        {
            string mapped = Mapped(url);
            if (Uri.TryCreate(mapped, UriKind.Absolute, out Uri uri) && uri.IsLoopback) return mapped;
            throw new HttpRequestException("Cannot connect to destination host (only 127.0.0.1 is reached): " + mapped);
        }

        internal static Task<byte[]> Fetch(string url)
        {
            if (url.StartsWith("file://"))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                return Task.Run(() => File.ReadAllBytes(path));
            }
            try { return client.GetByteArrayAsync(Local(url)); }
            catch (HttpRequestException e) { return Task.FromException<byte[]>(e); }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task<HttpResponseMessage> task;
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), Local(url));
                if (form != null) request.Content = form.ToContent();
                task = client.SendAsync(request);
            }
            catch (HttpRequestException e) { task = Task.FromException<HttpResponseMessage>(e); }
            // Looked at once a frame until the reply is in; a world reset drops it.
            int sentFrame = Time.frameCount;
            Action poll = null;
            poll = () =>
            {
                if (!task.IsCompleted || Time.frameCount == sentFrame) { EngineHost.Schedule(Time.time, poll); return; }
                if (task.IsFaulted || task.IsCanceled)
                {
                    isNetworkError = true;
                }
                else
                {
                    HttpResponseMessage response = task.Result;
                    responseCode = (long)response.StatusCode;
                    downloadHandler.body = response.Content.ReadAsByteArrayAsync().Result;
                }
                op.Complete();
            };
            EngineHost.Schedule(Time.time, poll);
            return op;
        }

        public void Dispose() { }
    }


    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) }; }
    }

    /// <summary>Gives the downloaded sound as a clip; its length is read from the file by the host's rule (bytes at 16 kB a second).</summary>
    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }
        public AudioClip audioClip { get { return new AudioClip { length = body.Length / 16000f }; } }
        public static AudioClip GetContent(UnityWebRequest www) { return ((DownloadHandlerAudioClip)www.downloadHandler).audioClip; }
    }
}

namespace UnityEngine
{
    public enum AudioType { UNKNOWN, ACC, AIFF, MOD, MPEG, OGGVORBIS, WAV }
}
