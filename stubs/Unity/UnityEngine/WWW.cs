// Stand-in for Unity's WWW and WWWForm over .NET's HttpClient (which honours http_proxy). A request
// completes within the frame that starts it, so runs repeat.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    public class WWW : IDisposable
    {
        public readonly string text = "", error;
        readonly byte[] bytes = new byte[0];

        public WWW(string url) : this(url, null) { }

        /// <summary>GET, or POST of the form's fields urlencoded.</summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }

        /// <summary>A texture sized from the PNG header of the answer.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        /// <summary>The answer is read whole when the request is made, so nothing is left to release.</summary>
        public void Dispose() { }

        int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
    }
}
