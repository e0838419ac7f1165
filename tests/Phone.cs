/*
 * Gathers what the test classes share. Phone's static helpers run code on the dispatcher's UI
 * thread, poll for conditions, read the isolated store and build log config elements. PhoneFixture
 * is created once for the "Phone" collection before its first test: it empties the store, starts a
 * LogServer, sets the IMSI variable and saves a log.xml config. It stops the server after the
 * collection's last test. ByName lets LoggerTests run its steps in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace DORLATO.Tests
{
    /// <summary>
    /// What the tests share with the phone: its UI thread, its isolated store and a log server.
    /// </summary>
    public static class Phone
    {
        /// <summary>
        /// Runs the action on the UI thread and waits for it; its exception is rethrown here.
        /// </summary>
        public static void OnUi(Action action)
        {
            // error is written on the UI thread and read here only after done is set, so the event
            // orders the write before the read.
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // Catching here matters because an exception escaping the action would end the
                // dispatcher thread's loop, and no later queued action would run.
                try { action(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            // Calling OnUi from the UI thread itself would wait here until the timeout, since that
            // same thread must run the action.
            Assert.True(done.Wait(10000), "the UI thread did not run the action");
            // Capture then Throw keeps the exception's original stack trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about ten seconds. It then checks once more, so a
            // condition met during the last sleep still passes.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition(), "timed out");
        }

        public static string[] StoreFiles()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                return store.GetFileNames();
        }

        public static string ReadStoreFile(string name)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamReader reader = new StreamReader(store.OpenFile(name, FileMode.Open, FileAccess.Read)))
                return reader.ReadToEnd();
        }

        public static XElement Appender(string type, string priority, string tag, params XElement[] more)
        {
            // File appenders are named app and the others after their type; any extra elements
            // follow tag.
            return new XElement("appender", new XElement("type", type), new XElement("name", type == "file" ? "app" : type),
                new XElement("priority", priority), new XElement("tag", tag), more);
        }

        public static XElement FileAppender(string priority, string tag, int line, string url)
        {
            return Appender("file", priority, tag, new XElement("url", url), new XElement("line", line),
                new XElement("fileFormat", "Log_IMSI_TIMESTAMP.log"), new XElement("sendResidualLogs", "true"));
        }
    }

    /// <summary>
    /// An empty store with a saved log config and a log server, for the tests that share Logger, the store, the console or
    /// the device's variables.
    /// </summary>
    public class PhoneFixture : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("logserver").FullName;
        public readonly LogServer.LogServer Server;

        public PhoneFixture()
        {
            // Emptying the store first keeps files from earlier runs out of the tests' counts.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                foreach (string file in store.GetFileNames())
                    store.DeleteFile(file);
            Server = new LogServer.LogServer(0, Folder);
            // This IMSI fills the file name pattern, so LoggerTests can pick its log files by the
            // Log_208 prefix.
            Environment.SetEnvironmentVariable("IMSI", "208150000000001");
            IsolatedStorageSettings.ApplicationSettings["log.xml"] = new XElement("log",
                Phone.Appender("console", "INFO", "A"), Phone.FileAppender("DEBUG", "A", 2, Server.Url + "upload"));
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        public string Received(string text)
        {
            // Reads every file in the folder on each call and returns the first content that holds
            // the text, or null.
            return Directory.GetFiles(Folder).Select(File.ReadAllText).FirstOrDefault(content => content.Contains(text));
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }

    /// <summary>
    /// Runs a class's tests in the order of their names.
    /// </summary>
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            // Sorting by method name puts Step1 through Step6 in order.
            return testCases.OrderBy(testCase => testCase.TestMethod.Method.Name);
        }
    }
}
