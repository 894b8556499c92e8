// Stand-in for UnityEngine.WWW: a real HTTP GET started at construction; SMASHBALL_HOSTS maps host names to this machine
// ("host=127.0.0.1:port,..."); `error` is null on success and non-empty on any failure.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task mTask;
        string mText, mError;

        public WWW(string url)
        {
            mTask = Fetch(MapHost(url));
        }

        public bool isDone => mTask.IsCompleted;
        public string error => isDone ? mError : null;
        public string text => isDone ? mText ?? "" : "";
        /// <summary>
        /// Does nothing, so a request still in flight keeps running. Unity's Dispose aborts a
        /// download in progress.
        /// </summary>
        public void Dispose() { }

        internal void HostWait()
        {
            try { mTask.Wait(TimeSpan.FromSeconds(15)); } catch (Exception) { }
        }

        async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage r = await sClient.GetAsync(address).ConfigureAwait(false))
                {
                    string body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (r.IsSuccessStatusCode) mText = body;
                    else mError = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                mError = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
            }
        }

        static string MapHost(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            string map = Environment.GetEnvironmentVariable("SMASHBALL_HOSTS") ?? "";
            foreach (string entry in map.Split(','))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0 || !string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                string[] target = entry.Substring(eq + 1).Trim().Split(':');
                var b = new UriBuilder(uri) { Host = target[0] };
                if (target.Length > 1 && int.TryParse(target[1], out int port)) b.Port = port;
                return b.Uri.ToString();
            }
            return url;
        }
    }
}
