using System;
using System.Net;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Diagnostics;


namespace DORLATO.Utils.Network
{
    public class HttpUtils
    {
        public static void downloadFile(string url, AsyncCallback callback)
        {
            try 
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";

                object[] request_callback = new object[2];
                request_callback[0] = request;
                request_callback[1] = callback;

                request.BeginGetResponse(new AsyncCallback(GetDownloadResponseCallback), request_callback);
            }
            catch (Exception)
            {
                callback.Invoke(null);
            }
        }

        public static void GetDownloadResponseCallback(IAsyncResult asynchronousResult)
        {
            AsyncCallback callback = null;
            try
            {
                if (asynchronousResult.AsyncState is object[])
                {
                    object[] request_callback = (object[])asynchronousResult.AsyncState;
                    HttpWebRequest request = request_callback[0] as HttpWebRequest;
                    callback = request_callback[1] as AsyncCallback;

                    HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                    Stream output = response.GetResponseStream();

                    // Load all needed data to variable
                    XElement xElement = XElement.Load(output);
                    response.Close();

                    // And simulate an IAsyncResult with this data
                    IAsyncResult result = new XElementAsyncResult(xElement);
                    // Trigger initial callback; the catch below calls back only before this
                    AsyncCallback loaded = callback;
                    callback = null;
                    loaded(result);
                }
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
                // A failed download calls back with null, as downloadFile does
                if (callback != null)
                    callback(null);
            }
        }

        public static void uploadFile(string url, Stream stream, string fileName, AsyncCallback callback)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                object[] request_callback = new object[4];
                request_callback[0] = request;
                request_callback[1] = callback;
                request_callback[2] = stream;
                request_callback[3] = fileName;

                request.ContentType = "multipart/form-data; boundary=---myBoundary";
                request.Method = "POST";

                request.BeginGetRequestStream(new AsyncCallback(GetUploadRequestStreamCallback), request_callback);
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
                // A failed upload calls back with null
                callback.Invoke(null);
            }
        }

        private static void GetUploadRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            AsyncCallback callback = null;
            try
            {
                if (asynchronousResult.AsyncState is object[])
                {
                    object[] request_callback = (object[])asynchronousResult.AsyncState;
                    HttpWebRequest request = request_callback[0] as HttpWebRequest;
                    callback = request_callback[1] as AsyncCallback;
                    Stream stream = request_callback[2] as Stream;
                    string fileName = request_callback[3] as string;

                    int fileLength = (int)stream.Length;
                    byte[] bytes = new byte[fileLength];
                    // Read the file content into a blob.
                    stream.Read(bytes, 0, fileLength);

                    Stream postDataStream = request.EndGetRequestStream(asynchronousResult);

                    // A delimiter is "--" and the boundary of the content type
                    String multipartHeader = "-----myBoundary\r\n" +
                                             "Content-Disposition: form-data; name=\"file\"; filename=\"" + fileName + "\"\r\n" + "\r\n";

                    byte[] partHeaderBytes = Encoding.UTF8.GetBytes(multipartHeader);
                    postDataStream.Write(partHeaderBytes, 0, partHeaderBytes.Length);
                    postDataStream.Write(bytes, 0, bytes.Length);

                    String trailer = "\r\n-----myBoundary--\r\n";
                    byte[] trailerBytes = Encoding.UTF8.GetBytes(trailer);

                    postDataStream.Write(trailerBytes, 0,trailerBytes.Length);

                    // Close the request stream.
                    postDataStream.Close();

                    // First part complete, proceed with response
                    request_callback[0] = request;
                    request_callback[1] = callback;
                    request_callback[2] = fileName;

                    request.BeginGetResponse(new AsyncCallback(GetUploadResponseCallback), request_callback);

                }
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
                if (callback != null)
                    callback(null);
            }
        }

        private static void GetUploadResponseCallback(IAsyncResult asynchronousResult)
        {
            AsyncCallback callback = null;
            try
            {
                if (asynchronousResult.AsyncState is object[])
                {
                    object[] request_callback = (object[])asynchronousResult.AsyncState;
                    HttpWebRequest request = request_callback[0] as HttpWebRequest;
                    callback = request_callback[1] as AsyncCallback;
                    string fileName = request_callback[2] as string;
                    HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                    Stream streamResponse = response.GetResponseStream();

                    StreamReader streamRead = new StreamReader(streamResponse);
                    streamRead.ReadToEnd();

                    streamResponse.Close();
                    streamRead.Close();
                    response.Close();

                    // Wrap the file name in a StringAsyncResult
                    StringAsyncResult stringAsyncResult = new StringAsyncResult(fileName);

                    // Callback with the file name; the catch below calls back only before this
                    AsyncCallback uploaded = callback;
                    callback = null;
                    uploaded(stringAsyncResult);
                }
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
                if (callback != null)
                    callback(null);
            }
        }
    }
}
