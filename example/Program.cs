/*
 * Runs a scripted session. It clears the application's isolated store, starts a local log server
 * whose folder serves a log configuration, has Logger fetch and apply that configuration, writes
 * three entries, closes the logger and polls for uploaded log files. On the dispatcher it then
 * builds a page, attaches the hourglass behaviour, goes back and shows a three-button toast whose
 * first button it taps. The main thread blocks on an event that either toast callback sets, then
 * stops the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Theme.Behaviors;
using DORLATO.Theme.Toast;
using DORLATO.Utils;
using DORLATO.Utils.Log;
using Microsoft.Phone.Controls;

namespace DORLATO.Example
{
    /// <summary>
    /// A phone app's part on the stand-in phone: logging through a config served by the log
    /// server, then the hourglass on back and a toast on the UI thread.
    /// </summary>
    public static class Program
    {
        private const string TAG = "DORLATO.Example";

        public static void Main()
        {
            // A fresh install: nothing saved in the app's store.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                foreach (string file in store.GetFileNames())
                    store.DeleteFile(file);

            string folder = Directory.CreateTempSubdirectory("logserver").FullName;
            // Port 0 makes the server pick a free port, so the address is known only after
            // construction.
            LogServer.LogServer server = new LogServer.LogServer(0, folder);
            // The config has to be written after the server starts because it embeds server.Url as
            // the upload address; the DEBUG priority admits the Info, Debug and Warn entries
            // below, and the tag element matches TAG.
            File.WriteAllText(Path.Combine(folder, "log.xml"),
                "<log><appender><type>file</type><name>app</name><priority>DEBUG</priority><tag>" + TAG + "</tag>"
                + "<url>" + server.Url + "upload</url><line>2</line><fileFormat>Log_IMSI_TIMESTAMP.log</fileFormat>"
                + "<sendResidualLogs>true</sendResidualLogs></appender></log>");
            Console.WriteLine("Log server at " + server.Url + ", serving log.xml");

            Logger.GetConfigFileFromUrl(server.Url + "log.xml");
            // Fetching completes in the background, so this loop polls every 100 ms until the
            // settings store holds the log.xml key, with no timeout.
            while (!ConfigSaved())
                Thread.Sleep(100);
            Console.WriteLine("Log config applied and saved");

            Logger.Info(TAG, "first entry");
            Logger.Debug(TAG, "second entry");
            Logger.Warn(TAG, "third entry, in a new file");
            Logger.Close();
            Console.WriteLine("Logger closed: the third entry's file stays in the store until the next start");
            // Waits at most 50 × 100 ms = 5 s for the server to store an uploaded .log file, and
            // stops early once one appears.
            for (int i = 0; i < 50 && Directory.GetFiles(folder, "*.log").Length == 0; i++)
                Thread.Sleep(100);
            foreach (string received in Directory.GetFiles(folder, "*.log"))
                Console.Write("Server received " + Path.GetFileName(received) + ":\n" + File.ReadAllText(received));

            ManualResetEventSlim tapped = new ManualResetEventSlim();
            // The page, behaviour and toast are built inside a dispatcher callback, while Main
            // itself only waits on tapped.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                PhoneApplicationPage page = new PhoneApplicationPage { Content = new Grid() };
                new HourglassOnBackBehavior().Attach(page);
                Application.Current.RootVisual = page;
                page.NavigationService.GoBack();
                HourglassControl hourglass = VisualTreeQueryHelper.FindFirstChild<HourglassControl>(page);
                Console.WriteLine("Hourglass after going back: " + hourglass.Visibility);

                AdvancedToastControl toast = new AdvancedToastControl();
                toast.ShowThirdButtons("Update", "Download the new version?",
                    "Yes", (s, e) => { Console.WriteLine("Callback ran: Yes"); tapped.Set(); },
                    null, null,
                    "No", (s, e) => { Console.WriteLine("Callback ran: No"); tapped.Set(); });
                Console.WriteLine("Toast shown: " + toast.Title + " / " + toast.Message + "; tapping Yes");
                ((Button)toast.FindName("FirstButton")).SimulateTap();
            });
            // Waits at most 10 s for either toast callback; Stop runs whether or not a tap was
            // seen.
            tapped.Wait(10000);
            server.Stop();
        }

        /// <summary>
        /// True once the settings hold a non-null log.xml entry; for a key not yet stored the
        /// indexer throws KeyNotFoundException, which counts as false here.
        /// </summary>
        private static bool ConfigSaved()
        {
            try
            {
                return IsolatedStorageSettings.ApplicationSettings["log.xml"] != null;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
    }
}
