// Stand-in for Unity's WWW (UnityEngine): a real HTTP request (GET, or POST when a WWWForm is given) or
// a file:// read, done asynchronously and polled with isDone. error is null on success, else a message
// ("404 Not Found", or the failure's message).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        // How long (real time) the player loop waits for a request that a coroutine yields on.
        public static TimeSpan Timeout = TimeSpan.FromSeconds(30);

        static readonly HttpClient sClient = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Task mTask;
        volatile string mError;
        byte[] mBytes = new byte[0];

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            mTask = Task.Run(() => Fetch(url, form));
        }

        public string url { get; private set; }
        public bool isDone { get { return mTask.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return isDone ? mBytes : new byte[0]; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, bom, b.Length - bom);
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

        public void Dispose() { }

        bool mWaited;

        // Waits (once) up to Timeout for the request to finish; then it is only polled.
        internal bool WaitDone()
        {
            if (!mWaited)
            {
                mWaited = true;
                try { mTask.Wait(Timeout); } catch (AggregateException) { }
            }
            return isDone;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring("file://".Length);
                    if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
                    if (File.Exists(path)) mBytes = File.ReadAllBytes(path);
                    else mError = "Couldn't open file " + path;
                    return;
                }
                // Uri escapes spaces and non-ASCII characters, as Unity does with a url.
                Uri uri = new Uri(url);
                using (HttpResponseMessage response = form == null
                    ? await sClient.GetAsync(uri).ConfigureAwait(false)
                    : await sClient.PostAsync(uri, form.Content()).ConfigureAwait(false))
                {
                    mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
        }
    }
}
