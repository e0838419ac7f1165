using System;
using System.Windows;
using System.Windows.Interop;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Xml;
using System.Threading;

namespace DORLATO.Utils
{
    public class Utils
    {
        /// <summary>
        /// Check is the specified exception is fatal - or not. 
        /// A fatal exception is an exception that should be broadcasted so that the application abort itself correctly.
        /// Non-fatal exceptions are thrown by malformed network calls or malformed server responses. Those don't have to stop the application, therefore they are not broadcasted.
        /// </summary>
        /// <param name="e">The exception to check - cannot be null.</param>
        /// <returns>true if the exception is fatal - false otherwise.</returns>
        public static bool IsFatalException(Exception e)
        {
            // Only these two types count as fatal. Every other exception is treated as
            // recoverable.
            if (e is ThreadAbortException || e is ObjectDisposedException)
                return true;

	        return false;
        }

        /// <summary>
        /// Prints the name of the thread name and its ID, and compare it to the UI thread as there might be
        /// a bug between the two threads
        /// </summary>
        /// <returns>The string representing the specified thread. It can be passed to Logger.Debug()</returns>
        public static string PrintCallingThread()
        {
            string checkAccess = Deployment.Current.Dispatcher.CheckAccess() ? "UI Thread" : "Other Thread";
            // A thread without a name gives an empty name part, e.g. "[Thread (5) Other Thread]".
            string tag = "[Thread " + Thread.CurrentThread.Name + "(" + Thread.CurrentThread.ManagedThreadId + ") " + checkAccess + "]";
            return tag;
        }

        /// <summary>
        /// Returns the best string encoding for a given content type.<br/>
        /// For ex "charset=ISO-8859-1" will create an ISO-8859-1 encoding<br/>
        /// </summary>
        /// <remarks>
        /// Falls back to registered UTF-8 encoding as a failsafe.
        /// </remarks>
        public static System.Text.Encoding GetBestEncodingForContentType(string contenttype)
        {
            // The match is case-sensitive, so "charset=iso-8859-1" falls back to UTF-8. A null
            // content type throws.
            if (contenttype.Contains("charset=ISO-8859-1"))
                return Encoding.GetEncoding("ISO-8859-1");
            else
                return Encoding.UTF8;
        }

        public static string XMLReader2String(XmlReader reader)
        {
            // Returns the current node with its subtree and advances the reader past it.
            return reader.ReadOuterXml();
        }

        [Obsolete]
        public static string XMLReader2StringDbg(XmlReader reader)
        {
            StringBuilder ret = new StringBuilder();
            // ReadOuterXml moves on to the next node itself
            reader.Read();
            while (reader.ReadState == ReadState.Interactive)
            {
                ret.Append(reader.ReadOuterXml());
            }
            return ret.ToString();
        }

        /// <summary>
        /// Reads data from a stream until the end is reached. The
        /// data is returned as a byte array. An IOException is
        /// thrown if any of the underlying IO calls fail.
        /// </summary>
        /// <param name="stream">The stream to read data from</param>
        /// <param name="initialLength">The initial buffer length</param>
        public static byte[] ReadFully(Stream stream, long initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                // Any initial length below 1, including zero and negative values, becomes 32 KB.
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // A full buffer does not prove the stream has ended. Reading one extra byte
                    // decides whether the buffer must grow.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        // When the stream length equals the buffer size exactly, the buffer is
                        // returned without the final shrinking copy.
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }

        public static string XSafeGetValue(XElement item, string defaultValue = "") {
            if (item == null)
                return defaultValue;
            // An empty value is treated like a missing node, so the default is returned for both.
            if (String.IsNullOrEmpty(item.Value))
                return defaultValue;
            return item.Value;
        }

        public static string XSafeGetValue(XAttribute item, string defaultValue = "") {
            if (item == null)
                return defaultValue;
            if (String.IsNullOrEmpty(item.Value))
                return defaultValue;
            return item.Value;
        }
    }
}
