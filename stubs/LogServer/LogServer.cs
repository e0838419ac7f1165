// Stand-in for the app's log server, not the real one: a small HTTP server on 127.0.0.1. GET /NAME
// serves the file NAME of its folder (a log config, say); a multipart/form-data POST of a log
// upload stores its file part under its file name in the folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace LogServer
{
    public class LogServer
    {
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
        /// Stores the body's first part, which names its file, read by ASP.NET Core's multipart
        /// reader; 400 for a body that isn't such a multipart/form-data upload.
        /// </summary>
        private int Store(HttpListenerRequest request)
        {
            try
            {
                string boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
                // Read here first, so that the reader's async calls complete at once
                MemoryStream body = new MemoryStream();
                request.InputStream.CopyTo(body);
                body.Position = 0;
                MultipartSection part = new MultipartReader(boundary, body).ReadNextSectionAsync().Result;
                string fileName = Path.GetFileName(HeaderUtilities.RemoveQuotes(ContentDispositionHeaderValue.Parse(part.ContentDisposition).FileName).Value);
                MemoryStream content = new MemoryStream();
                part.Body.CopyTo(content);
                File.WriteAllBytes(Path.Combine(m_Folder, fileName), content.ToArray());
            }
            catch (Exception)
            {
                return 400;
            }
            return 200;
        }
    }
}
