/*
 * Appender that prints log lines to standard output; the rest of the class only stores its name,
 * type, tag and priority.
 */
using System;

namespace DORLATO.Utils.Log
{
    public class ConsoleAppender : IAppender 
    {
        private AppenderType _appType;
        private String _name;
        private String _tag;
        private LOG_LEVEL _priority;

        /// <summary>
        /// Only the name comes from the caller; the tag starts empty and the priority at
        /// LOG_LEVEL.NONE.
        /// </summary>
        public ConsoleAppender(String name)
        {
            _name = name;
            _appType = AppenderType.console;
            _tag = "";
            _priority = LOG_LEVEL.NONE;

        }

        public void WriteLine(String line)
        {
            // The line is printed as given; tag and priority are not applied here.
            Console.WriteLine(line);
        }

        public AppenderType AppType
        {
            get { return _appType; }
            set { _appType = value; }
        }

        public String Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public LOG_LEVEL Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }
}
