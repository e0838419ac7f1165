/*
 * Runs HttpUtils' download and upload against a real LogServer whose folder is a new temporary
 * directory. xUnit builds this class once per test, so each test gets its own server and folder,
 * and Dispose stops that server.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using DORLATO.Utils.Network;
using Xunit;

namespace DORLATO.Tests
{
    public class HttpUtilsTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("logserver").FullName;
        private readonly LogServer.LogServer m_Server;

        public HttpUtilsTests()
        {
            m_Server = new LogServer.LogServer(0, m_Folder);
        }

        public void Dispose()
        {
            m_Server.Stop();
        }

        /// <summary>
        /// Starts a call and gives what it called back with.
        /// </summary>
        private static IAsyncResult CallBack(Action<AsyncCallback> start)
        {
            IAsyncResult received = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            // The callback may run on another thread. Setting the event only after storing the
            // result lets the waiting test read it once Wait returns.
            start(result =>
            {
                received = result;
                done.Set();
            });
            // Ten seconds bounds a hang. A null result still counts as a callback, and that is how
            // failures arrive.
            Assert.True(done.Wait(10000), "no call back");
            return received;
        }

        [Fact]
        public void DownloadFileCallsBackWithTheServedXmlOrNull()
        {
            File.WriteAllText(Path.Combine(m_Folder, "served.xml"), "<log><appender>x</appender></log>");
            // "<log>" has no closing tag, so it cannot parse as XML.
            File.WriteAllText(Path.Combine(m_Folder, "broken.xml"), "<log>");

            XElement received = ((XElementAsyncResult)CallBack(done => HttpUtils.downloadFile(m_Server.Url + "served.xml", done))).XElement;

            Assert.Equal("x", received.Element("appender").Value);
            // A missing file and unparsable XML both call back with null rather than throwing.
            Assert.Null(CallBack(done => HttpUtils.downloadFile(m_Server.Url + "missing.xml", done)));
            Assert.Null(CallBack(done => HttpUtils.downloadFile(m_Server.Url + "broken.xml", done)));
        }

        [Fact]
        public void UploadFileStoresTheBytesUnderTheFileNameOrCallsBackWithNull()
        {
            // The é makes the content non-ASCII, so the byte comparison shows that the upload
            // keeps the UTF-8 bytes unchanged.
            byte[] content = Encoding.UTF8.GetBytes("line 1\nline 2 é\n");

            IAsyncResult result = CallBack(done => HttpUtils.uploadFile(m_Server.Url + "upload", new MemoryStream(content), "Log_x.app.s.log", done));

            Assert.Equal("Log_x.app.s.log", ((StringAsyncResult)result).FileName);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(m_Folder, "Log_x.app.s.log")));
            // With the server stopped the upload cannot connect, and the callback receives null.
            m_Server.Stop();
            Assert.Null(CallBack(done => HttpUtils.uploadFile(m_Server.Url + "upload", new MemoryStream(content), "Log_y.app.s.log", done)));
        }
    }
}
