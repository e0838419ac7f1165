using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace DORLATO.Utils.Log
{
    /// <summary>
    /// The logger instance behind the Logger proxy: writes each entry, as one line, to every
    /// appender whose priority takes its level and whose tag is empty or begins the entry's tag.
    /// </summary>
    public class LoggerInst : ILogger
    {
        private List<IAppender> _appenders;
        private String _sessionId;

        /// <summary>
        /// True while a LoggerInst is being built: Logger drops the calls made meanwhile instead
        /// of building a second logger.
        /// </summary>
        public static bool IsInitializing { get; private set; }

        /// <summary>
        /// The logger without configuration: every level to the console.
        /// </summary>
        public LoggerInst()
        {
            ConsoleAppender console = new ConsoleAppender("console");
            console.Priority = LOG_LEVEL.VERBOSE;
            _appenders = new List<IAppender>();
            _appenders.Add(console);
        }

        /// <summary>
        /// One appender per appender element of the configuration; an unusable one throws.
        /// </summary>
        public LoggerInst(XElement config)
        {
            IsInitializing = true;
            try
            {
                _sessionId = Guid.NewGuid().ToString("N");
                _appenders = new List<IAppender>();
                foreach (XElement element in config.Elements("appender"))
                {
                    AppenderType type = (AppenderType)Enum.Parse(typeof(AppenderType), Utils.XSafeGetValue(element.Element("type")));
                    LOG_LEVEL priority = (LOG_LEVEL)Enum.Parse(typeof(LOG_LEVEL), Utils.XSafeGetValue(element.Element("priority")));
                    String name = Utils.XSafeGetValue(element.Element("name"));
                    IAppender appender;
                    switch (type)
                    {
                        case AppenderType.console:
                            appender = new ConsoleAppender(name);
                            break;
                        case AppenderType.file:
                            appender = new FileAppender(name, Utils.XSafeGetValue(element.Element("url")),
                                int.Parse(Utils.XSafeGetValue(element.Element("line"))),
                                Utils.XSafeGetValue(element.Element("fileFormat")),
                                Boolean.Parse(Utils.XSafeGetValue(element.Element("sendResidualLogs"))), _sessionId);
                            break;
                        default:
                            throw new ArgumentException("Unknown appender type " + type);
                    }
                    appender.Priority = priority;
                    appender.Tag = Utils.XSafeGetValue(element.Element("tag"));
                    _appenders.Add(appender);
                }
                if (_appenders.Count == 0)
                {
                    throw new ArgumentException("No appender in the log configuration");
                }
            }
            finally
            {
                IsInitializing = false;
            }
        }

        #region ILogger Members

        public void Verbose(string tag, string message)
        {
            Write(LOG_LEVEL.VERBOSE, tag, message);
        }

        public bool IsVerboseEnabled()
        {
            return IsEnabled(LOG_LEVEL.VERBOSE);
        }

        public void Debug(string tag, string message)
        {
            Write(LOG_LEVEL.DEBUG, tag, message);
        }

        public bool IsDebugEnabled()
        {
            return IsEnabled(LOG_LEVEL.DEBUG);
        }

        public void Info(string tag, string message)
        {
            Write(LOG_LEVEL.INFO, tag, message);
        }

        public bool IsInfoEnabled()
        {
            return IsEnabled(LOG_LEVEL.INFO);
        }

        public void Warn(string tag, string message)
        {
            Write(LOG_LEVEL.WARN, tag, message);
        }

        public bool IsWarnEnabled()
        {
            return IsEnabled(LOG_LEVEL.WARN);
        }

        public void Error(String tag, String message)
        {
            Write(LOG_LEVEL.ERROR, tag, message);
        }

        public void Error(String tag, String message, Exception e)
        {
            Write(LOG_LEVEL.ERROR, tag, message + " " + e);
        }

        public bool IsErrorEnabled()
        {
            return IsEnabled(LOG_LEVEL.ERROR);
        }

        /// <summary>
        /// Each file appender writes out what it holds, stops taking lines and closes its file,
        /// which stays in the store and goes up as a residual file at the next start.
        /// </summary>
        public void Close()
        {
            foreach (FileAppender appender in _appenders.OfType<FileAppender>())
            {
                if (appender.ThreadWrite.ThreadState != ThreadState.Unstarted)
                    appender.ThreadWrite.Join();
                appender.IsInCloseTime = true;
                appender.Writer.Close();
            }
        }

        #endregion

        private static bool Takes(IAppender appender, LOG_LEVEL level)
        {
            return level != LOG_LEVEL.NONE && appender.Priority >= level;
        }

        private bool IsEnabled(LOG_LEVEL level)
        {
            return _appenders.Any(appender => Takes(appender, level));
        }

        private void Write(LOG_LEVEL level, String tag, String message)
        {
            String line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + tag + " " + message;
            foreach (IAppender appender in _appenders)
            {
                if (Takes(appender, level) && (String.IsNullOrEmpty(appender.Tag) || tag.StartsWith(appender.Tag)))
                    appender.WriteLine(line);
            }
        }
    }
}
