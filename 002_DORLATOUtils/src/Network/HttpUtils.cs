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
        static XElement xElement;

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
            try
            {
                if (asynchronousResult.AsyncState is object[])
                {
                    object[] request_callback = (object[])asynchronousResult.AsyncState;
                    HttpWebRequest request = request_callback[0] as HttpWebRequest;
                    AsyncCallback callback = request_callback[1] as AsyncCallback;

                    HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                    Stream output = response.GetResponseStream();

                    // Load all needed data to variable
                    xElement = XElement.Load(output);

                    // And simulate an IAsyncResult with this data
                    IAsyncResult result = new XElementAsyncResult(xElement);
                    // Trigger initial callback
                    callback(result);
                }
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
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
            }
        }

        private static void GetUploadRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                if (asynchronousResult.AsyncState is object[])
                {
                    object[] request_callback = (object[])asynchronousResult.AsyncState;
                    HttpWebRequest request = request_callback[0] as HttpWebRequest;
                    AsyncCallback callback = request_callback[1] as AsyncCallback;
                    Stream stream = request_callback[2] as Stream;
                    string fileName = request_callback[3] as string;

                    int fileLength = (int)stream.Length;
                    byte[] bytes = new byte[fileLength];
                    // Read the file content into a blob.
                    stream.Read(bytes, 0, fileLength);

                    Stream postDataStream = request.EndGetRequestStream(asynchronousResult);

                    String multipartHeader = "---myBoundary\n" +
                                             "filename=\"" + fileName + "\"\n" + "\n\n";

                    byte[] partHeaderBytes = Encoding.UTF8.GetBytes(multipartHeader);
                    postDataStream.Write(partHeaderBytes, 0, partHeaderBytes.Length);
                    postDataStream.Write(bytes, 0, bytes.Length);

                    String trailer = "  ---myBoundary\n";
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
            }
        }

        private static void GetUploadResponseCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                if (asynchronousResult.AsyncState is object[])
                {
                    object[] request_callback = (object[])asynchronousResult.AsyncState;
                    HttpWebRequest request = request_callback[0] as HttpWebRequest;
                    AsyncCallback callback = request_callback[1] as AsyncCallback;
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

                    // Callback with the file name
                    callback(stringAsyncResult);
                }
            }
            catch (Exception)
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
            }
        }
    }
}
