/*
 * Walks Logger through a sequence of configs, where each step starts from the logger, isolated
 * store and uploads that the step before left. Configs are saved into the fixture's folder, which
 * its LogServer serves by name and where uploaded logs land, so Received finds the uploads there.
 * Steps 2, 4, 5 and 6 hand a downloaded config to Logger.AssignConfigFile, and Step3 goes through
 * GetConfigFileFromUrl.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DORLATO.Utils.Log;
using DORLATO.Utils.Network;
using Xunit;
using static DORLATO.Tests.Phone;

namespace DORLATO.Tests
{
    /// <summary>
    /// Logger builds its instance once per process: the saved config is read at its first use,
    /// later configs come in as the library joins them. Run in the order of their names.
    /// </summary>
    [Collection("Phone")]
    [TestCaseOrderer("DORLATO.Tests.ByName", "DORLATO.Tests")]
    public class LoggerTests
    {
        private readonly PhoneFixture m_Phone;

        public LoggerTests(PhoneFixture phone)
        {
            m_Phone = phone;
        }

        private void Serve(string name, XElement config)
        {
            config.Save(Path.Combine(m_Phone.Folder, name));
        }

        /// <summary>
        /// Console.SetOut swaps the process-wide writer, so every later console line, from any
        /// thread, goes into the returned writer until another test replaces it.
        /// </summary>
        private static StringWriter CaptureConsole()
        {
            StringWriter console = new StringWriter();
            Console.SetOut(console);
            return console;
        }

        [Fact]
        public void Step1_LogsThroughTheSavedConfig()
        {
            StringWriter console = CaptureConsole();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Dates with dots, and two rollovers in one second.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Logger.Info("A.x", "one");
                Logger.Debug("A.x", "two");
                Logger.Info("B", "other");
                Logger.Debug("A.x", "three");
                Logger.Debug("A.x", "four");
                Logger.Error("A.x", "boom", new InvalidOperationException("bad"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // The upload that holds one also holds two, but not boom, which is still in the open
            // file.
            WaitFor(() => m_Phone.Received("one") != null);
            string uploaded = m_Phone.Received("one");
            Assert.Contains("two", uploaded);
            Assert.DoesNotContain("boom", uploaded);
            // Once the full files are sent, only the open file is left in the store.
            WaitFor(() => StoreFiles().Count(f => f.EndsWith(".log")) == 1);
            // DEBUG is the lowest priority among the appenders, so debug is on and verbose is off.
            Assert.True(Logger.GetInstance.IsDebugEnabled());
            Assert.False(Logger.GetInstance.IsVerboseEnabled());

            Logger.Close();
            string open = ReadStoreFile(StoreFiles().Single(f => f.EndsWith(".log")));
            Assert.Contains("boom System.InvalidOperationException: bad", open);
            Assert.DoesNotContain("one", open);
            // The console shows INFO and above from tag A only: two is a debug line and other has
            // tag B.
            string written = console.ToString();
            Assert.Contains("one", written);
            Assert.Contains("InvalidOperationException: bad", written);
            Assert.DoesNotContain("two", written);
            Assert.DoesNotContain("other", written);
        }

        [Fact]
        public void Step2_SendsTheResidualLogsOfAnEarlierSession()
        {
            // The leftover file follows the Log_ naming of the appender's logs and plays an unsent
            // log from an earlier session.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (StreamWriter writer = new StreamWriter(store.OpenFile("Log_1_old.app.earlier.log", FileMode.Create)))
                    writer.WriteLine("left over");
                store.CreateFile("notes.log").Dispose();
            }
            // With sendResidualLogs true, the new config uploads the logs already in the store:
            // this leftover and Step1's open file holding boom.
            Serve("residual.xml", new XElement("log", FileAppender("INFO", "R", 5, m_Phone.Server.Url + "upload")));

            HttpUtils.downloadFile(m_Phone.Server.Url + "residual.xml", Logger.AssignConfigFile);

            WaitFor(() => m_Phone.Received("left over") != null);
            WaitFor(() => m_Phone.Received("boom") != null);
            WaitFor(() => !StoreFiles().Contains("Log_1_old.app.earlier.log"));
            Logger.Close();
        }

        [Fact]
        public void Step3_GetsTheConfigFromTheUrl()
        {
            XElement served = new XElement("log", Appender("console", "WARN", ""));
            Serve("url.xml", served);

            Logger.GetConfigFileFromUrl(m_Phone.Server.Url + "url.xml");

            // The served config is saved under log.xml in the application settings. Comparing
            // Value matches its text rather than the object.
            WaitFor(() => ((XElement)IsolatedStorageSettings.ApplicationSettings["log.xml"]).Value == served.Value);
            // A lone console appender at WARN leaves warn on and info off.
            Assert.True(Logger.GetInstance.IsWarnEnabled());
            Assert.False(Logger.GetInstance.IsInfoEnabled());
        }

        [Fact]
        public void Step4_KeepsTheLoggerOnAMalformedUrl()
        {
            ILogger before = Logger.GetInstance;

            // The string is not a URL, so the download fails and the logger stays the same object.
            HttpUtils.downloadFile("not a url", Logger.AssignConfigFile);

            Assert.Same(before, Logger.GetInstance);
        }

        [Fact]
        public void Step5_FallsBackToTheConsoleOnAnUnusableConfig()
        {
            // The appender type printer makes the config unusable, and the logger falls back to a
            // console logger that passes every level.
            Serve("bad.xml", new XElement("log", new XElement("appender", new XElement("type", "printer"))));
            // Capturing the console before the download makes the fallback logger's output land in
            // this writer.
            StringWriter console = CaptureConsole();

            HttpUtils.downloadFile(m_Phone.Server.Url + "bad.xml", Logger.AssignConfigFile);

            WaitFor(() => Logger.GetInstance.IsVerboseEnabled());
            Logger.Verbose("Z", "every level");
            Assert.Contains("VERBOSE Z every level", console.ToString());
        }

        [Fact]
        public void Step6_KeepsTheLinesOfSeveralThreadsAndTheFilesItCannotSend()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.OpenFile("Log_1_unsent.app.earlier.log", FileMode.Create)))
                writer.WriteLine("unsent");
            // A server that is stopped at once gives a URL whose uploads fail.
            LogServer.LogServer stopped = new LogServer.LogServer(0, m_Phone.Folder);
            stopped.Stop();
            Serve("threads.xml", new XElement("log", FileAppender("DEBUG", "T", 1000, stopped.Url + "upload")));
            ILogger before = Logger.GetInstance;
            HttpUtils.downloadFile(m_Phone.Server.Url + "threads.xml", Logger.AssignConfigFile);
            // Assigning the config replaces the instance. Waiting for the new one keeps the
            // logging below off the old logger.
            WaitFor(() => Logger.GetInstance != before);

            // Four threads times 250 lines make exactly the 1000 lines set as the file appender's
            // line value.
            Thread[] threads = Enumerable.Range(0, 4).Select(i => new Thread(() =>
            {
                for (int n = 0; n < 250; n++)
                    Logger.Debug("T", "line");
            })).ToArray();
            foreach (Thread thread in threads)
                thread.Start();
            foreach (Thread thread in threads)
                thread.Join();
            Logger.Close();

            // The name begins with Log_ plus the IMSI that PhoneFixture set, following the
            // Log_IMSI_TIMESTAMP.log format.
            string written = ReadStoreFile(StoreFiles().Single(f => f.StartsWith("Log_208") && f.EndsWith(".log")));
            // Every line arrives whole: all 1000 lines end with the debug suffix, with none lost
            // or merged.
            Assert.Equal(1000, written.Split('\n').Count(line => line.EndsWith(" DEBUG T line")));
            // Because the upload URL is dead, the residual file is kept with its text.
            Assert.Equal("unsent\n", ReadStoreFile("Log_1_unsent.app.earlier.log"));
        }
    }
}
