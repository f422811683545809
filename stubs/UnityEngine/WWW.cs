// Stand-in for UnityEngine.WWW: an HTTP GET (url only) or POST (url, body, headers) over HttpClient,
// running in the background; a coroutine that yields it waits until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly Task _task;
        byte[] _bytes = new byte[0];
        string _error;
        volatile bool _done;

        public string url { get; }
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            _task = Send(req);
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using (HttpResponseMessage res = await _client.SendAsync(req).ConfigureAwait(false))
                {
                    _bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!res.IsSuccessStatusCode) _error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { _error = e.InnerException?.Message ?? e.Message; }
            finally { _done = true; }
        }

        public bool isDone => _done;
        public string error => _done ? _error : null;
        public byte[] bytes => _done ? _bytes : new byte[0];
        public string text => _done ? Encoding.UTF8.GetString(_bytes) : "";
        public override bool keepWaiting => !_done;
        /// <summary>
        /// This does nothing, so a request still running carries on, whereas Unity's Dispose also
        /// aborts it.
        /// </summary>
        public void Dispose() { }
    }
}
