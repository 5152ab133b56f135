// Stand-in for the BestHTTP plug-in's request (the plug-in is not here): real HTTP with System.Net.Http. Fields go as a
// form body unless raw data is set (a Content-Type header describes the raw data); the callback runs on the main thread
// (the player loop) with the response, or with null when no answer came. An aborted request calls back no more: its
// caller has let it go.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        readonly HTTPMethods method;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        bool aborted;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get) { }

        public HTTPRequest(Uri uri, HTTPMethods method) : this(uri, method, null) { }

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.method = method;
            Callback = callback;
        }

        public Uri Uri { get; private set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public byte[] RawData { get; set; }

        public void AddHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void Send()
        {
            Task<HTTPResponse> task = Fetch();
            Player.Await(task, () =>
            {
                if (aborted) return;
                OnRequestFinishedDelegate callback = Callback;
                if (callback != null) callback(this, task.Result);
            });
        }

        public void Abort()
        {
            aborted = true;
            cancel.Cancel();
        }

        async Task<HTTPResponse> Fetch()
        {
            try
            {
                using (var client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = ConnectTimeout }) { Timeout = TimeSpan.FromSeconds(60) })
                using (var message = new HttpRequestMessage(method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri))
                {
                    string contentType = null;
                    foreach (var h in headers)
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    if (RawData != null)
                    {
                        message.Content = new ByteArrayContent(RawData);
                        if (contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    else if (fields.Count > 0) message.Content = new FormUrlEncodedContent(fields);
                    else if (method == HTTPMethods.Post) message.Content = new ByteArrayContent(new byte[0]);
                    using (HttpResponseMessage answer = await client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                        return new HTTPResponse((int)answer.StatusCode, await answer.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                if (!aborted) Debug.Log("HTTP " + method + " " + Uri + " failed: " + e.Message);
                return null;
            }
        }
    }
}
