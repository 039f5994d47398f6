// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET with HttpClient (file:// URLs read the file); yieldable until done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool m_Done;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(7).Replace('\\', '/');
                while (path.StartsWith("//")) path = path.Substring(1);
                if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
                try
                {
                    m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(path));
                }
                catch (Exception e)
                {
                    m_Error = "Couldn't open file " + path + ": " + e.Message;
                }
                m_Done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(url))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                finally
                {
                    m_Done = true;
                }
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }

        /// <summary>Null while running or on success; the failure message otherwise.</summary>
        public string error { get { return m_Done ? m_Error : null; } }

        /// <summary>
        /// Before the download ends this stub gives an empty string without a word, where Unity
        /// logs an error first.
        /// </summary>
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

        /// <summary>A blank texture (images are not decoded).</summary>
        public Texture2D texture { get { return (Texture2D)UnityHost.CreatePlaceholder(typeof(Texture2D), Path.GetFileNameWithoutExtension(url)); } }

        /// <summary>A blank clip (audio is not decoded).</summary>
        public AudioClip audioClip { get { return (AudioClip)UnityHost.CreatePlaceholder(typeof(AudioClip), Path.GetFileNameWithoutExtension(url)); } }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, whose Dispose aborts a request still running;
        /// here the background download carries on.
        /// </summary>
        public void Dispose() { }
    }
}
