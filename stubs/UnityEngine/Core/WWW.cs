// Stands in for Unity's WWW and WWWForm: file:// URLs read the file at once, others go through HttpClient in the background (isDone when finished).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data;
        string failure;
        volatile bool done;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = "/" + url.Substring("file://".Length).TrimStart('/');
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) { failure = "Couldn't open file " + path + ": " + e.Message; }
                done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = form == null ? await http.GetAsync(url, cancel.Token)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { failure = e.Message; }
                done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // A texture of the image's size (read from a PNG header); its pixels are not decoded, nothing is drawn.
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length > 24 && b[0] == 0x89 && b[1] == (byte)'P';
                return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
            }
        }
        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        // The samples of a PCM 16-bit WAV, named after the file.
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return done ? AudioClip.FromWav(data, Path.GetFileNameWithoutExtension(url)) : null;
        }

        public void Dispose() { cancel.Cancel(); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
