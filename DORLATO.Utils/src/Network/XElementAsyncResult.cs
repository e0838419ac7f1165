/*
 * Carries an XML document through an AsyncCallback: HttpUtils.GetDownloadResponseCallback loads
 * the response body into an XElement, wraps it here and hands it to the caller's callback.
 */
using System;
using System.Xml.Linq;
using System.Threading;


namespace DORLATO.Utils.Network
{
    class XElementAsyncResult : IAsyncResult
    {
        XElement _xElement = null;

        public XElement XElement
        {
            get { return _xElement; }
            set { _xElement = value; }
        }

        #region IAsyncResult Members

        volatile bool _isCompleted;
        ManualResetEvent _evt;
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
        /// Only the element is set; AsyncState, AsyncWaitHandle and IsCompleted keep their field
        /// defaults.
        /// </summary>
        public XElementAsyncResult(XElement xElement)
        {
            _xElement = xElement;
        }
    }
}
