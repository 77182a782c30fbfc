// Stand-in for the feed servers (the RSS feed at 203.0.113.10, the forum lists at newsfeed.example and
// the forum page at 203.0.113.10:8080): a small HTTP server on 127.0.0.1 (setting "FeedServer",
// e.g. http://127.0.0.1:8090/) serving the files under the feed folder (setting "FeedFolder",
// Data\Feed) by URL path, the query ignored. A missing file is answered with default<ext> of its
// folder when there is one (e.g. an empty forum list), else 404. The shell starts it at start.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Stubs.Servers
{
    public static class FeedServer
    {
        private static HttpListener listener;

        /// <summary>
        /// 设置 "FeedServer" 没有时不启动
        /// </summary>
        public static void Start()
        {
            string prefix = BRITEZA.RENRILIN.Client.ClientSettings.Get("FeedServer");
            if (prefix == null || listener != null)
                return;
            string root = Path.GetFullPath(QuoteData.DataPath("FeedFolder", @"Data\Feed"));
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
            }
            catch (Exception ex)
            {
                // 端口被占用等: 程序照常运行, 只是没有本机的 RSS/论坛数据
                System.Diagnostics.Trace.WriteLine(ex);
                return;
            }
            new Thread(() => Serve(root)) { IsBackground = true, Name = "FeedServer" }.Start();
        }

        private static void Serve(string root)
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, root);
                }
                catch (Exception ex)
                {
                    // 如客户端提前断开: 只丢弃这一个请求
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }
        }

        private static void Answer(HttpListenerContext context, string root)
        {
            string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
            if (!File.Exists(path))
                path = Path.Combine(Path.GetDirectoryName(path), "default" + Path.GetExtension(path));
            using (HttpListenerResponse response = context.Response)
            {
                if (!path.StartsWith(root) || !File.Exists(path))
                {
                    response.StatusCode = 404;
                    return;
                }
                string ext = Path.GetExtension(path);
                response.ContentType = (ext == ".xml" || ext == ".jsp" ? "text/xml" : ext.EndsWith("html") ? "text/html" : "application/octet-stream") + "; charset=utf-8";
                byte[] body = File.ReadAllBytes(path);
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }
    }
}
