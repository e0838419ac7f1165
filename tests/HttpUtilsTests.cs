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

        [Fact]
        public void DownloadFileCallsBackWithTheServedXml()
        {
            File.WriteAllText(Path.Combine(m_Folder, "served.xml"), "<log><appender>x</appender></log>");
            XElement received = null;
            ManualResetEventSlim done = new ManualResetEventSlim();

            HttpUtils.downloadFile(m_Server.Url + "served.xml", result =>
            {
                received = ((XElementAsyncResult)result).XElement;
                done.Set();
            });

            Assert.True(done.Wait(10000));
            Assert.Equal("x", received.Element("appender").Value);
        }

        [Fact]
        public void UploadFileStoresTheBytesUnderTheFileName()
        {
            byte[] content = Encoding.UTF8.GetBytes("line 1\nline 2 é\n");
            ManualResetEventSlim done = new ManualResetEventSlim();

            HttpUtils.uploadFile(m_Server.Url + "upload", new MemoryStream(content), "Log_x.app.s.log", result => done.Set());

            Assert.True(done.Wait(10000));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(m_Folder, "Log_x.app.s.log")));
        }
    }
}
