// Stand-in for the app's log server, not the real one: a small HTTP server on 127.0.0.1. GET /NAME
// serves the file NAME of its folder (a log config, say); a POST of a log upload, in the body that
// HttpUtils.uploadFile writes, stores that content under its file name in the folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LogServer
{
    public class LogServer
    {
        private const string Trailer = "  ---myBoundary\n";
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Folder;

        /// <summary>
        /// Serves the folder on 127.0.0.1 at the port, or at a free one for port 0.
        /// </summary>
        public LogServer(int port, string folder)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_Folder = folder;
            Url = "http://127.0.0.1:" + port + "/";
            m_Listener.Prefixes.Add(Url);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "LogServer" }.Start();
        }

        /// <summary>
        /// The server's address, ending with a slash.
        /// </summary>
        public string Url { get; private set; }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: LogServer PORT FOLDER");
                Environment.Exit(2);
            }
            LogServer server = new LogServer(int.Parse(args[0]), args[1]);
            Console.WriteLine("Serving " + Path.GetFullPath(args[1]) + " at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Stop()
        {
            m_Listener.Close();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    response.StatusCode = context.Request.HttpMethod == "POST" ? Store(context.Request) : Send(context.Request, response);
                }
            }
        }

        private int Send(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = Path.Combine(m_Folder, Path.GetFileName(request.Url.AbsolutePath));
            if (!File.Exists(path))
                return 404;
            byte[] content = File.ReadAllBytes(path);
            response.OutputStream.Write(content, 0, content.Length);
            return 200;
        }

        /// <summary>
        /// The body: a "---myBoundary" line, a filename="NAME" line, blank lines, the content,
        /// then the trailer.
        /// </summary>
        private int Store(HttpListenerRequest request)
        {
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            byte[] bytes = body.ToArray();
            string text = Encoding.UTF8.GetString(bytes);
            const string FileNameStart = "filename=\"";
            int nameStart = text.IndexOf(FileNameStart);
            int nameEnd = nameStart < 0 ? -1 : text.IndexOf("\"\n", nameStart + FileNameStart.Length);
            if (nameEnd < 0 || !text.EndsWith(Trailer))
                return 400;
            string fileName = Path.GetFileName(text.Substring(nameStart + FileNameStart.Length, nameEnd - nameStart - FileNameStart.Length));
            int contentStart = Encoding.UTF8.GetByteCount(text.Substring(0, nameEnd)) + "\"\n\n\n".Length;
            int contentLength = bytes.Length - Trailer.Length - contentStart;
            if (contentLength < 0)
                return 400;
            using (FileStream file = File.Create(Path.Combine(m_Folder, fileName)))
            {
                file.Write(bytes, contentStart, contentLength);
            }
            return 200;
        }
    }
}
