using System;
using System.Xml.Linq;
using System.Threading;
using System.IO.IsolatedStorage;
using DORLATO.Utils.Network;

namespace DORLATO.Utils.Log
{
    /// <summary>
    /// The Logger class is a proxy for a logger instance that oversees writing logs to the user implemented appenders.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// The static instance of the Interface.
        /// </summary>
        private static ILogger _Instance;
        /// <summary>
        /// The XML that represents the configuration file designation.
        /// </summary>
        private static XElement configFile;
        /// <summary>
        /// The lock parameter keeps track of the Locking for thread synchronization purpuses.
        /// </summary>
        private static object _LockLog = new object();

        private static void ChangeLoggerConfig_WP()
        {
            if (configFile == null)
                UseLocalConfigFileIfExists();
            if (configFile != null)
            {
                try
                {
                    _Instance = new LoggerInst(configFile);
                    IsolatedStorageSettings.ApplicationSettings["log.xml"] = configFile;
                    IsolatedStorageSettings.ApplicationSettings.Save();
                }
                catch (Exception)
                {
                    _Instance = new LoggerInst();
                }
            }
            else
            {
                _Instance = new LoggerInst();
            }
        }

        private static void ChangeLoggerConfig()
        {
            ChangeLoggerConfig_WP();
        }


        /// <summary>
        /// Changes the configuration to use the internal file if already saved
        /// </summary>
#if !SILVERLIGHT || WINDOWS_PHONE
        public static void UseLocalConfigFileIfExists()
        {
            try
            {
                configFile = IsolatedStorageSettings.ApplicationSettings["log.xml"] as XElement;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Verifies if an update of the log configuration file is needed
        /// </summary>
        /// <param name="url"></param>
        public static void GetConfigFileFromUrl(string url)
        {
            try
            {
                // A thread starts once, so each call takes a new one
                Thread threadGetFile = new Thread(DownloadFile);
                threadGetFile.Name = "Thread GetFile";
                threadGetFile.Start(url);
            }
            catch (Exception)
            {
            }
        }

        private static void DownloadFile(object url)
        {
            HttpUtils.downloadFile((string)url, AssignConfigFile);
        }

        public static void AssignConfigFile(IAsyncResult asynchronousResult)
        {
            XElementAsyncResult result = (XElementAsyncResult)asynchronousResult;

            // Under the lock of GetInstance, which reads and builds the same instance
            lock (_LockLog)
            {
                if (result != null && result.XElement != null)
                {
                    if (configFile != null)
                    {
                        if (!XNode.DeepEquals(result.XElement, configFile))
                        {
                            configFile = result.XElement;
                            ChangeLoggerConfig();
                        }
                    }
                    else
                    {
                        configFile = result.XElement;
                        ChangeLoggerConfig();
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Close the Logger.
        /// </summary>
        public static void Close()
        {
            GetInstance.Close();

        }

        /// <summary>
        /// Returns the static instance of DORLATO.Utils.Log.ILogger.
        /// </summary>
        public static ILogger GetInstance
        {
            get
            {
                lock (_LockLog)
                {
                    if (_Instance == null)
                    {
                        ChangeLoggerConfig();
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Error message to user.
        /// </summary>
        /// <param name="tag">
        /// The Tag
        /// </param>
        /// <param name="message">
        /// The Message
        /// </param>
        public static void Error(String tag, String message)
        {
            if (!LoggerInst.IsInitializing)
                GetInstance.Error(tag, message);
        }

        /// <summary>
        /// Error message to user with exception.
        /// </summary>
        /// <param name="tag">
        /// The Tag
        /// </param>
        /// <param name="message">
        /// The Message
        /// </param>
        /// <param name="e">
        /// The Exception
        /// </param>
        public static void Error(String tag, String message, Exception e)
        {
            if (!LoggerInst.IsInitializing)
                GetInstance.Error(tag, message, e);
        }

        /// <summary>
        /// Warn text to user.
        /// </summary>
        /// <param name="tag">
        /// TAG of the class that emits
        /// </param>
        /// <param name="message">
        /// a warning message
        /// </param>
        public static void Warn(string tag, string message)
        {
            if (!LoggerInst.IsInitializing)
                GetInstance.Warn(tag, message);
        }

        /// <summary>
        /// Info text to user.
        /// </summary>
        /// <param name="tag">
        /// TAG of the class that emits
        /// </param>
        /// <param name="message">
        /// information message
        /// </param>
        public static void Info(String tag, String message)
        {
            if (!LoggerInst.IsInitializing)
                GetInstance.Info(tag, message);
        }

        /// <summary>
        /// Debug text to dev.
        /// </summary>
        /// <param name="tag">
        /// TAG of the class that emits
        /// </param>
        /// <param name="message">
        /// debug message
        /// </param>
        public static void Debug(String tag, String message)
        {
            if (!LoggerInst.IsInitializing)
                GetInstance.Debug(tag, message);
        }

        /// <summary>
        /// Verbose text to dev.
        /// </summary>
        /// <param name="tag">
        /// TAG of the class that emits
        /// </param> 
        /// <param name="message">
        /// the verbose message
        /// </param>
        public static void Verbose(String tag, String message)
        {
            if (!LoggerInst.IsInitializing)
                GetInstance.Verbose(tag, message);
        }

        /// <summary>
        /// Retrieves the proper TAG for the Log Entry
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string Tag(object o)
        {
            return o.GetType().FullName;
        }
    }
}
