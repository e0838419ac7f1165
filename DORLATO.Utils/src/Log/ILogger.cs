using System;

namespace DORLATO.Utils.Log
{
    /// <summary>
    /// Logger contract that the static Logger proxy forwards every call to after lazy creation.
    /// </summary>
    public interface ILogger
    {

        /// <summary>
        /// Writes a verbose log entry. Used by developers for debugging.
        /// </summary>
        /// <param name="tag">
        /// Represents the class.method hierarchy of the log entry. Also used by the systems in the configuration xml file to enable or disable logging.
        /// </param>
        /// <param name="message">
        /// The message body of the log entry.
        /// </param>
        void Verbose(string tag, string message);

        /// <summary>
        /// Lets callers skip building costly messages when verbose entries would be dropped anyway.
        /// </summary>
        bool IsVerboseEnabled();

        /// <summary>
        /// Writes a debug log entry.
        /// </summary>
        /// <param name="tag">
        /// Represents the class.method hierarchy of the log entry. Also used by the systems in the configuration xml file to enable or disable logging.
        /// </param>
        /// <param name="message">
        /// The message body of the log entry.
        /// </param>
        void Debug(string tag, string message);

        /// <summary>
        /// Lets callers skip building debug messages that the configured level would discard.
        /// </summary>
        bool IsDebugEnabled();

        /// <summary>
        /// Writes a information log entry.
        /// </summary>
        /// <param name="tag">
        /// Represents the class.method hierarchy of the log entry. Also used by the systems in the configuration xml file to enable or disable logging.
        /// </param>
        /// <param name="message">
        /// The message body of the log entry.
        /// </param>
        void Info(string tag, string message);

        /// <summary>
        /// Lets callers skip building info messages that the configured level would discard.
        /// </summary>
        bool IsInfoEnabled();

        /// <summary>
        /// Writes a warning log entry.
        /// </summary>
        /// <param name="tag">
        /// Represents the class.method hierarchy of the log entry. Also used by the systems in the configuration xml file to enable or disable logging.
        /// </param>
        /// <param name="message">
        /// The message body of the log entry.
        /// </param>
        void Warn(string tag, string message);

        /// <summary>
        /// Lets callers skip building warning messages that the configured level would discard.
        /// </summary>
        bool IsWarnEnabled();

        /// <summary>
        /// Writes a error log entry.
        /// </summary>
        /// <param name="tag">
        /// Represents the class.method hierarchy of the log entry. Also used by the systems in the configuration xml file to enable or disable logging.
        /// </param>
        /// <param name="message">
        /// The message body of the log entry.
        /// </param>
        void Error(String tag, String message);

        /// <summary>
        /// Writes a error log entry.
        /// </summary>
        /// <param name="tag">
        /// Represents the class.method hierarchy of the log entry. Also used by the systems in the configuration xml file to enable or disable logging.
        /// </param>
        /// <param name="message">
        /// The message body of the log entry.
        /// </param>
        /// <param name="e">
        /// Represents an Exception of the system.
        /// </param>
        void Error(String tag, String message, Exception e);

        /// <summary>
        /// Lets callers skip building error messages when logging is set to NONE.
        /// </summary>
        bool IsErrorEnabled();

        /// <summary>
        /// Closes the Logger.
        /// </summary>
        void Close();
    }
}
