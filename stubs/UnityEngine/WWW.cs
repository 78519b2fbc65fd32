// Stand-in for UnityEngine.WWW: reads local paths and file:// URLs (done at once); any other URL ends with an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] data;

        public WWW(string url)
        {
            try
            {
                string path = url;
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    path = new Uri(url).LocalPath;
                else if (url.Contains("://"))
                    throw new IOException("Cannot connect to destination host (no network access in this host): " + url);
                data = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>
        /// This is always true because the constructor reads the data synchronously. Unity's WWW
        /// reports false while a download is still running.
        /// </summary>
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public byte[] bytes { get { return data ?? new byte[0]; } }
        public string text { get { return data == null ? string.Empty : new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }

        public void Dispose() { }
    }
}
