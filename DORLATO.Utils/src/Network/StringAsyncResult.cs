/*
 * Carries an uploaded file's name through an AsyncCallback: HttpUtils wraps the name in it after a
 * finished upload, and FileAppender's DeleteUploadedFile reads FileName back to remove that file.
 */
using System;
using System.Threading;


namespace DORLATO.Utils.Network
{
    class StringAsyncResult : IAsyncResult
    {
        string _fileName = null;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        #region IAsyncResult Members

        volatile bool _isCompleted;
        ManualResetEvent _evt;
        readonly AsyncCallback _cbMethod;
        readonly object _state;

        public object AsyncState
        {
            get { return _state; }
        }
        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return _evt; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
        }

        #endregion

        /// <summary>
        /// Only the file name is set here; state, wait handle and completion flag keep their field
        /// defaults.
        /// </summary>
        public StringAsyncResult(string fileName)
        {
            _fileName = fileName;
        }

    }
}
