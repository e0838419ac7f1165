/*
 * Checks the utility library: AES round trips, the schema-driven XML parser with required and
 * optional elements and attributes, the bool converters, stream, encoding and XML helpers, the
 * cache-forbidding extension on requests and clients, thread reporting, and a sortable observable
 * collection whose reset notification arrives on the UI thread. Most tests call static helpers
 * directly off the UI thread; only the thread-reporting and sorting tests move work onto it with
 * OnUi.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using DORLATO.Utils;
using DORLATO.Utils.Converters;
using DORLATO.Utils.Crypto;
using DORLATO.Utils.Extensions;
using DORLATO.Utils.Net;
using DORLATO.Utils.Parser;
using Xunit;
using static DORLATO.Tests.Phone;

namespace DORLATO.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// Fixed 32-byte key and 16-byte IV keep the cipher repeatable between runs; a 32-byte key
        /// selects AES-256.
        /// </summary>
        private static readonly byte[] Key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
        private static readonly byte[] IV = Enumerable.Range(1, 16).Select(i => (byte)(i * 3)).ToArray();

        [Fact]
        public void AesGivesTheTextBackWithItsKeyOnly()
        {
            byte[] cipher = AES.encryptStringToBytes_AES("secret text", Key, IV);

            Assert.Equal("secret text", AES.decryptStringFromBytes_AES(cipher, Key, IV));
            // An empty plaintext is rejected with ArgumentNullException instead of giving an empty
            // cipher.
            Assert.Throws<ArgumentNullException>(() => AES.encryptStringToBytes_AES("", Key, IV));
            // The reversed key has the same length but other bytes; decryption either throws
            // CryptographicException or returns other text, and both count as failure.
            byte[] wrongKey = Key.Reverse().ToArray();
            string decrypted;
            try { decrypted = AES.decryptStringFromBytes_AES(cipher, wrongKey, IV); }
            catch (CryptographicException) { decrypted = null; }
            Assert.NotEqual("secret text", decrypted);
        }

        /// <summary>
        /// As the parsing tests show, the second argument marks a required part: root needs id and
        /// one item, item needs a title, while lang, kind and note may be absent.
        /// </summary>
        private static ExpectedElement Expected()
        {
            ExpectedElement root = new ExpectedElement("root", true);
            root.AddExpectedAttribute(new ExpectedAttribute("id", true));
            root.AddExpectedAttribute(new ExpectedAttribute("lang", false));
            ExpectedElement item = new ExpectedElement("item", true);
            item.AddExpectedAttribute(new ExpectedAttribute("kind", false));
            item.AddExpectedChildren(new ExpectedElement("title", true, true));
            root.AddExpectedChildren(item);
            root.AddExpectedChildren(new ExpectedElement("note", false, true));
            return root;
        }

        private static ParsedElement Parse(string xml)
        {
            // The reader is disposed as soon as Parse returns, so the whole tree must be built by
            // then.
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                return new GenericParser().Parse(reader, Expected());
        }

        [Fact]
        public void GenericParserGivesTheParsedTree()
        {
            // The declaration and the whitespace between elements are skipped, leaving item as the
            // only child.
            ParsedElement root = Parse("<?xml version='1.0'?>\n<root id='7'>\n  <item kind='a'>\n    <title>Hello</title>\n  </item>\n</root>");

            Assert.Equal("7", root.Attributes["id"]);
            Assert.False(root.Attributes.ContainsKey("lang"));
            ParsedElement item = root.Children.Single();
            Assert.Equal("item", item.Name);
            Assert.Equal("a", item.Attributes["kind"]);
            Assert.Equal("Hello", item.Children.Single().Value);
        }

        [Fact]
        public void GenericParserThrowsOnWhatIsMissing()
        {
            // A missing required id attribute, a missing required item child and a wrong root name
            // each throw ParsingException.
            Assert.Throws<ParsingException>(() => Parse("<root><item><title>x</title></item></root>"));
            Assert.Throws<ParsingException>(() => Parse("<root id='1'><note>n</note></root>"));
            Assert.Throws<ParsingException>(() => Parse("<other/>"));
        }

        [Fact]
        public void GenericParserReadsTheSiblingAfterAnEmptyElement()
        {
            // Self-closing note and title elements must not swallow their following siblings:
            // Children[1] is the item, and its second title holds T.
            ParsedElement root = Parse("<root id='1'><note/><item><title/><title>T</title></item></root>");

            Assert.True(root.Children[0].IsEmptyElement);
            Assert.Equal("T", root.Children[1].Children[1].Value);
        }

        [Fact]
        public void ConvertersGoBothWays()
        {
            BoolVisibilityConverter visibility = new BoolVisibilityConverter();
            // The Inverse parameter flips the mapping both ways: true becomes Collapsed, and
            // Collapsed converts back to true.
            Assert.Equal(Visibility.Visible, visibility.Convert(true, null, null, null));
            Assert.Equal(Visibility.Collapsed, visibility.Convert(true, null, "Inverse", null));
            Assert.Equal(true, visibility.ConvertBack(Visibility.Visible, null, null, null));
            Assert.Equal(true, visibility.ConvertBack(Visibility.Collapsed, null, "Inverse", null));

            BoolOpacityConverter opacity = new BoolOpacityConverter();
            // false maps to 0.25 opacity and true to 1.0, and ConvertBack turns each value back.
            Assert.Equal(0.25, opacity.Convert(false, null, null, null));
            Assert.Equal(1.0, opacity.Convert(true, null, null, null));
            Assert.Equal(true, opacity.ConvertBack(1.0, null, null, null));
            Assert.Equal(false, opacity.ConvertBack(0.25, null, null, null));
        }

        [Fact]
        public void ReadFullyReadsTheWholeStream()
        {
            byte[] longer = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            // A buffer of 10 against 100 bytes needs several reads; the exact 10-byte stream ends
            // on a buffer boundary and must come back neither cut short nor padded.
            Assert.Equal(longer, Utils.Utils.ReadFully(new MemoryStream(longer), 10));
            byte[] exact = longer.Take(10).ToArray();
            Assert.Equal(exact, Utils.Utils.ReadFully(new MemoryStream(exact), 10));
        }

        [Fact]
        public void HelpersAnswerAsDocumented()
        {
            // The upper-case charset resolves to iso-8859-1, while the lower-case spelling is
            // expected to give UTF-8.
            Assert.Equal("iso-8859-1", Utils.Utils.GetBestEncodingForContentType("text/xml; charset=ISO-8859-1").WebName);
            Assert.Equal(Encoding.UTF8, Utils.Utils.GetBestEncodingForContentType("text/xml; charset=iso-8859-1"));
            XElement item = XElement.Parse("<a><empty/></a>");
            // The default comes back for a missing element, an empty element and a missing
            // attribute alike.
            Assert.Equal("d", Utils.Utils.XSafeGetValue(item.Element("missing"), "d"));
            Assert.Equal("d", Utils.Utils.XSafeGetValue(item.Element("empty"), "d"));
            Assert.Equal("d", Utils.Utils.XSafeGetValue(item.Attribute("missing"), "d"));
            Assert.True(Utils.Utils.IsFatalException(new ObjectDisposedException("x")));
            Assert.False(Utils.Utils.IsFatalException(new InvalidOperationException()));
            Assert.Equal("Abc", "abc".CapitalizeFirst());
            // null capitalizes to an empty string rather than throwing.
            Assert.Equal("", ((string)null).CapitalizeFirst());

            using (XmlReader reader = XmlReader.Create(new StringReader("<r><a x='1'>t</a><b/></r>")))
            {
                // After the current element is written out, with its attribute in double quotes,
                // the reader has moved on to the next sibling b.
                reader.ReadToDescendant("a");
                Assert.Equal("<a x=\"1\">t</a>", Utils.Utils.XMLReader2String(reader));
                Assert.Equal("b", reader.Name);
            }
        }

        [Fact]
        public void PrintCallingThreadTellsTheUiThread()
        {
            // Off the UI thread the text ends in Other Thread; on it the id inside the parentheses
            // is taken from the result itself, so only the surrounding format is checked.
            Assert.EndsWith("Other Thread]", Utils.Utils.PrintCallingThread());
            string onUi = null;
            OnUi(() => onUi = Utils.Utils.PrintCallingThread());
            Assert.Equal("[Thread UI Thread(" + onUi.Split('(', ')')[1] + ") UI Thread]", onUi);
        }

        [Fact]
        public void ForbidCachingSetsBothHeaders()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1/");
            request.ForbidCaching();
            WebClient client = new WebClient();
            client.ForbidCaching();

            foreach (WebHeaderCollection headers in new[] { request.Headers, client.Headers })
            {
                Assert.Equal("no-cache", headers["Pragma"]);
                Assert.Equal("no-cache", headers["Cache-Control"]);
            }
        }

        [Fact]
        public void SortRaisesOneResetOnTheUiThread()
        {
            SortableObservableCollection<int> collection = new SortableObservableCollection<int> { 3, 1, 2 };
            List<bool> resetsOnUi = new List<bool>();
            // Records, for each notification, whether it ran on the dispatcher thread; any action
            // other than Reset fails the assertion.
            collection.CollectionChanged += (sender, e) =>
            {
                Assert.Equal(NotifyCollectionChangedAction.Reset, e.Action);
                resetsOnUi.Add(Deployment.Current.Dispatcher.CheckAccess());
            };

            // This sort runs off the UI thread yet is expected to notify on it; the empty OnUi
            // call gives that notification its turn before the next sort.
            collection.Sort(Comparer<int>.Default);
            OnUi(() => { });
            // The comparer b - a sorts descending, turning 1, 2, 3 into 3, 2, 1; one Reset per
            // sort leaves exactly two entries.
            OnUi(() => collection.Sort(Comparer<int>.Create((a, b) => b - a)));

            Assert.Equal(new[] { true, true }, resetsOnUi);
            Assert.Equal(new[] { 3, 2, 1 }, collection);
        }
    }
}
