using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using DORLATO.Utils.Device;
using DORLATO.Utils.Network;


namespace DORLATO.Utils.Log
{
    public class FileAppender : IAppender
    {
        private AppenderType _appType;
        private String _name;
        private String _url;
        private int _line;
        private int _countLines;
        private String _fileName;
        private String _timestamp;
        private int _sameSecondFiles;
        private String _fileFormat;
        private Boolean _sendResidualLogs;
        private String _sessionId;
        private String _tag;
        private LOG_LEVEL _priority;
        private StreamWriter _writer;
        private IsolatedStorageFile isfData;
        private IsolatedStorageFileStream isfStream;
        private static object _LockFile = new object();
        private Thread _threadWrite;
        private Thread _threadPost;
        private bool _isInCloseTime;
        private List<String> _logBuffer;
        private List<object[]> _filesBuffer;

        public FileAppender(String name, String url, int line, String fileFormat, Boolean sendResidualLogs, String sessionId)
        {
            _threadWrite = new Thread(new ThreadStart(AsyncWriterThread));
            _threadPost = new Thread(new ThreadStart(AsyncPostThread));

            _threadWrite.Name = "ThreadWrite";
            _threadPost.Name = "ThreadPost";
            _isInCloseTime = false;
            _appType = AppenderType.file;
            _url = url;
            _line = line;
            _fileFormat = fileFormat;
            _name = name;
            _tag = "";
            _sendResidualLogs = sendResidualLogs;
            _sessionId = sessionId;
            _priority = LOG_LEVEL.NONE;
            _countLines = 0;
            _logBuffer = new List<String>();
            _filesBuffer = new List<object[]>();

            if (_sendResidualLogs)
            {
                SendAllResidualLogFiles();
            }

            isfData = IsolatedStorageFile.GetUserStoreForApplication();

            convertFileFormat();
      
            _writer = new StreamWriter(isfData.OpenFile(_fileName, FileMode.CreateNew, FileAccess.Write));
            _writer.Flush();

            isfData.Dispose();
        }

        private void convertFileFormat()
        {
            // Without dots, which split the name of a residual file
            String timestamp = DateTime.Now.ToString().Replace("/", "-").Replace("\\", "-").Replace(" ", "_").Replace(":", "-").Replace(".", "-");
            // A file opened in the second of the one before is counted, as that one may still wait
            // in the store for its upload
            _sameSecondFiles = timestamp == _timestamp ? _sameSecondFiles + 1 : 0;
            _timestamp = timestamp;
            _fileName = _fileFormat.Replace("TIMESTAMP", _sameSecondFiles == 0 ? timestamp : timestamp + "-" + _sameSecondFiles);
            string repl = "." + _name + "." + _sessionId + ".log";
            _fileName = _fileName.Replace(".log", repl);
            _fileName = _fileName.Replace("IMSI", DeviceHelper.GetIMSI());
        }

        public void WriteLine(String line)
        {
            lock (_logBuffer)
            {
                _logBuffer.Add(line);

                // The writer thread holds the buffer until it is empty, so it takes every line
                // added before then: a new one starts only for a line added to an empty buffer.
                if (_logBuffer.Count > 1)
                {
                    return;
                }

                if (_threadWrite.ThreadState == ThreadState.Unstarted)
                {
                    _threadWrite.Start();
                }
                else
                {
                    _threadWrite = new Thread(new ThreadStart(AsyncWriterThread));
                    _threadWrite.Name = "ThreadWrite";
                    _threadWrite.Start();
                }
            }
        }

        private void AsyncWriterThread()
        {
            if (_logBuffer == null)
                return;

            try
            {
                lock (_logBuffer)
                {
                    while (_logBuffer.Count > 0 && !_isInCloseTime )
                    {
                       if (_countLines < _line)
                        {
                            _writer.WriteLine(_logBuffer[0]);
                            _writer.Flush();
                            _logBuffer.RemoveAt(0);
                            _countLines++;
                       }
                       else
                        {
                            _writer.Close();
                            sendCompletedLog();
                            _countLines = 0;
                            convertFileFormat();
                            isfData = IsolatedStorageFile.GetUserStoreForApplication();
                            _writer = new StreamWriter(isfData.OpenFile(_fileName, FileMode.CreateNew, FileAccess.Write));
                            _writer.Flush();
                            isfData.Dispose();
                        }
                    }
                }
            }
            catch { }
        }

        public void AddPostFile(object[] file)
        {
            lock (_filesBuffer)
            {
                _filesBuffer.Add(file);

                // As for the lines: the post thread takes every file added before it ends.
                if (!_isInCloseTime && _filesBuffer.Count == 1)
                {
                    if (_threadPost.ThreadState == ThreadState.Unstarted)
                        _threadPost.Start();
                    else
                    {
                        _threadPost = new Thread(new ThreadStart(AsyncPostThread));
                        _threadPost.Name = "ThreadPost";
                        _threadPost.Start();
                    }
                }
            }
        }

        private void AsyncPostThread()
        {
            lock (_filesBuffer)
            {
                while (_filesBuffer.Count > 0 && !_isInCloseTime)
                {
                    PostFile(_filesBuffer[0]);
                    _filesBuffer.RemoveAt(0);
                }
            }
        }

        private void sendCompletedLog()
        {
            try
            {
                isfData = IsolatedStorageFile.GetUserStoreForApplication();
                String[] fileNames = isfData.GetFileNames();



                foreach (String fileName in fileNames)
                {
                    if (fileName == this._fileName)
                    {
                        isfStream = new IsolatedStorageFileStream(fileName, FileMode.Open, isfData);
                        MemoryStream streamCopy = new MemoryStream();
                        streamCopy.Position = 0;
                        isfStream.Position = 0;
                        while (isfStream.Position < isfStream.Length)
                        {
                            streamCopy.WriteByte((byte)isfStream.ReadByte());
                        }
                        streamCopy.Position = 0;

                        isfStream.Close();

                        if (streamCopy.Length > 0)
                        {
                            object[] file = new object[2];
                            file[0] = fileName;
                            file[1] = streamCopy;
                            AddPostFile(file);
                        }
                        else
                            isfData.DeleteFile(fileName);
                    }
                }
                isfData.Dispose();
            }
            catch (Exception)
            { }
        }

        //Purpose of this function is, when the last run of the application has been interrupted before sending its last
        // files: all the corresponding files remain in Isolated Storage for this application.

        // if nevertheless it still existed some files from the same application, these files correspond to some logs
        // that never reach they server: it is necessary to send these files Those files is a big inconvenient because
        // it is necessary to try not to loose anything --> we need to send them
        private void SendAllResidualLogFiles()
        {
            try
            {
                isfData = IsolatedStorageFile.GetUserStoreForApplication();
                String[] fileNames = isfData.GetFileNames();

                foreach (String fileName in fileNames)
                {
                    // The name holds at least the three dots that this appender puts in it
                    if (fileName.EndsWith(".log") && fileName.Split('.').Length > 3)
                    {
                        //NOTA: I remove the begin of the name up to the first point on one side and the .log on the other side
                        int indexBegin = fileName.IndexOf(".")+1;
                        int indexEnd = fileName.LastIndexOf(".");
                        String total = fileName.Substring(indexBegin, indexEnd - indexBegin);

                        //sessID could contain some point so let's look at the first point to cut the string
                        int indexNameMiddle= total.IndexOf(".");
                        String appname = total.Substring(0,indexNameMiddle);
                        indexNameMiddle++;
                        String sessIDTag = total.Substring(indexNameMiddle,  total.Length - indexNameMiddle);

                        //Files of this appender left by another session are posted
                        if (sessIDTag != this._sessionId && appname == this._name)
                        {
                            isfStream = new IsolatedStorageFileStream(fileName, FileMode.Open, isfData);
                            MemoryStream streamCopy = new MemoryStream();
                            streamCopy.Position = 0;
                            isfStream.Position = 0;
                            while (isfStream.Position < isfStream.Length)
                            {
                                streamCopy.WriteByte((byte)isfStream.ReadByte());
                            }
                            streamCopy.Position = 0;

                            isfStream.Close();
                            if (streamCopy.Length > 0)
                            {
                                object[] file = new object[2];
                                file[0] = fileName;
                                file[1] = streamCopy;
                                AddPostFile(file);
                            }
                            else
                                isfData.DeleteFile(fileName);
                        }
                    }
                }
                isfData.Dispose();
            }
            catch (Exception)
            { }   
        }

        private void PostFile(object o)
        {
            try
            {
                object[] file = o as object[];
                string fileName = file[0] as string;
                Stream fileStream = file[1] as Stream;

                HttpUtils.uploadFile(_url, fileStream, fileName, new AsyncCallback(DeleteUploadedFile));
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
            }
        }

        public void DeleteUploadedFile(IAsyncResult asynchronousResult)
        {
            lock (_LockFile)
            {
                StringAsyncResult stringAsyncResult = (StringAsyncResult)asynchronousResult;
                // A failed upload leaves its file in the store, for the next start to send
                if (stringAsyncResult == null)
                    return;
                string fileName = stringAsyncResult.FileName;

                // Its own store: the writer thread uses isfData meanwhile
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    store.DeleteFile(fileName);
                }
            }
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

        public String Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public int CountLines
        {
            get { return _countLines; }
            set { _countLines = value; }
        }

        public int Line
        {
            get { return _line; }
            set { _line = value; }
        }

        public String FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public String FileFormat
        {
            get { return _fileFormat; }
            set { _fileFormat = value; }
        }

        public String SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }

        public Boolean SendResidualLogs
        {
            get { return _sendResidualLogs; }
            set { _sendResidualLogs = value; }
        }

        public StreamWriter Writer
        {
            get { return _writer; }
            set { _writer = value; }
        }

        public Thread ThreadWrite
        {
            get { return _threadWrite; }
            set { _threadWrite = value; }
        }

        public Thread ThreadPost
        {
            get { return _threadPost; }
            set { _threadPost = value; }
        }

        public bool IsInCloseTime
        {
            get { return _isInCloseTime; }
            set { _isInCloseTime = value; }
        }
    }
}
