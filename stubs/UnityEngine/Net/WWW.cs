// Engine stand-in (written for this project): WWW and WWWForm doing real HTTP. A request runs on a background task;
// a coroutine waiting on it holds its frame until the answer comes (at most 10 s), as a fast network would.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_Task;
        byte[] m_Bytes;
        string m_Error;
        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_Task = Run(form);
        }

        async Task Run(WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null
                    ? await s_Client.GetAsync(url).ConfigureAwait(false)
                    : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
                m_Bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; m_Bytes = new byte[0]; }
        }

        public override bool keepWaiting { get { m_Task.Wait(TimeSpan.FromSeconds(10)); return !m_Task.IsCompleted; } }
        public string error { get { m_Task.Wait(TimeSpan.FromSeconds(10)); return m_Task.IsCompleted ? m_Error : "timed out"; } }
        public byte[] bytes { get { m_Task.Wait(TimeSpan.FromSeconds(10)); return m_Bytes ?? new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
        /// <summary>
        /// Disposing does nothing in this stub, so a running request carries on. Unity's Dispose
        /// aborts a download that is still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
