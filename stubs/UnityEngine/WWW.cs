// Stand-in for UnityEngine.WWW (the Unity engine is not here): real HTTP with System.Net.Http (file:// URLs read the
// file), yieldable in a coroutine until done; isDone flips on the main thread. Textures and clips are blank placeholders:
// a texture takes the size from the PNG or JPEG header, or 8 x 8 when the data is no image (as Unity does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Task<KeyValuePair<byte[], string>> task = Fetch(url, postData, headers);
            Player.Await(task, () =>
            {
                data = task.Result.Key;
                error = task.Result.Value;
                isDone = true;
            });
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

        public bool isDone { get; private set; }

        /// <summary>Null or empty on success; the status line or the failure otherwise.</summary>
        public string error { get; private set; }

        public byte[] bytes { get { return data ?? new byte[0]; } }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(bytes), System.Text.Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public Texture2D texture { get { return Image(); } }

        public Texture2D textureNonReadable { get { return Image(); } }

        public override bool keepWaiting { get { return !isDone; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            Texture2D image = Image();
            tex.width = image.width;
            tex.height = image.height;
        }

        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return (AudioClip)Resources.Placeholder(typeof(AudioClip), "");
        }

        public void Dispose() { cancel.Cancel(); }

        async Task<KeyValuePair<byte[], string>> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                    return File.Exists(uri.LocalPath)
                        ? new KeyValuePair<byte[], string>(await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token).ConfigureAwait(false), null)
                        : new KeyValuePair<byte[], string>(null, "Couldn't open file " + uri.LocalPath);
                using (var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
                {
                    string contentType = "application/x-www-form-urlencoded";
                    if (headers != null)
                        foreach (var h in headers)
                            if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                            else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    if (postData != null)
                    {
                        message.Content = new ByteArrayContent(postData);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    using (HttpResponseMessage answer = await client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                    {
                        byte[] body = await answer.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                        return new KeyValuePair<byte[], string>(body, answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                return new KeyValuePair<byte[], string>(null, e.Message);
            }
        }

        /// <summary>A blank texture of the image's size, read from the PNG or JPEG header; 8 x 8 when it is no image.</summary>
        Texture2D Image()
        {
            byte[] b = bytes;
            int width = 8, height = 8;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
            }
            else if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    byte marker = b[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    if (marker == 0x01 || marker >= 0xD0 && marker <= 0xD9)
                    {
                        i += 2;
                        continue;
                    }
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = b[i + 5] << 8 | b[i + 6];
                        width = b[i + 7] << 8 | b[i + 8];
                        break;
                    }
                    i += 2 + (b[i + 2] << 8 | b[i + 3]);
                }
            }
            return new Texture2D(width, height, TextureFormat.RGBA32, false);
        }
    }
}
