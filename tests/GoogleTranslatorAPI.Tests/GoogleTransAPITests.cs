using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Xunit;

namespace GoogleTranslatorAPI.Tests
{
    /// <summary>
    /// All cases stay in this one class: each points WebRequest.DefaultWebProxy at a page server of
    /// its own on this machine, which answers the pages given in order and records the queries.
    /// </summary>
    public class GoogleTransAPITests
    {
        readonly List<NameValueCollection> queries = new List<NameValueCollection>();

        string Translate(string source, string destination, string text, params byte[][] pages)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                foreach (byte[] page in pages)
                {
                    HttpListenerContext context = listener.GetContext();
                    queries.Add(HttpUtility.ParseQueryString(context.Request.Url.Query));
                    context.Response.ContentType = "text/html";
                    context.Response.OutputStream.Write(page);
                    context.Response.Close();
                }
            });
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            return new GoogleTransAPI(source, destination).TranslateText(text);
        }

        // Each char of result is one byte of the page, so the test itself needs no code pages.
        static byte[] Page(string result)
        {
            return Encoding.Latin1.GetBytes("<html><div id=result_box dir=\"ltr\">" + result + "</div></html>");
        }

        [Fact]
        public void TranslatesThroughEnglishInTwoHops()
        {
            string result = Translate(GoogleTransAPI.GetFrenchString(), GoogleTransAPI.GetGermanString(), "bonjour monde",
                Page("hello world"), Page("hallo Welt"));

            Assert.Equal("hallo Welt", result);
            Assert.Equal("fr|en", queries[0]["langpair"]);
            Assert.Equal("bonjour monde", queries[0]["text"]);
            Assert.Equal("en|de", queries[1]["langpair"]);
            Assert.Equal("hello world", queries[1]["text"]);

            // Both pages are HTML, so their entities are decoded before the second hop and the return.
            Assert.Equal("l'ami & moi", Translate(GoogleTransAPI.GetGermanString(), GoogleTransAPI.GetFrenchString(), "x",
                Page("it&#39;s &lt;me&gt;"), Page("l&#39;ami &amp; moi")));
            Assert.Equal("it's <me>", queries[3]["text"]);
        }

        [Fact]
        public void DecodesPagesWithTheDestinationsCodePage()
        {
            // "привет" in ISO-8859-5
            Assert.Equal("привет", Translate(GoogleTransAPI.GetFrenchString(), GoogleTransAPI.GetRussianString(), "salut",
                Page("hello"), Page("\xDF\xE0\xD8\xD2\xD5\xE2")));
            // 0xA4 is € in ISO-8859-15 and ¤ in ISO-8859-1
            Assert.Equal("5 €", Translate(GoogleTransAPI.GetSpanishString(), GoogleTransAPI.GetFrenchString(), "x",
                Page("x"), Page("5 \xA4")));
        }

        [Fact]
        public void ErrorPaths()
        {
            Translate(GoogleTransAPI.GetFrenchString(), GoogleTransAPI.GetGermanString(), null, Page(""), Page(""));
            Assert.Equal("", queries[0]["text"]);

            // A page without the marker, or without "</div" after it, fails on either hop.
            byte[] noMarker = Encoding.ASCII.GetBytes("<html><div class=other>01234567890cut</div></html>");
            byte[] noEnd = Encoding.ASCII.GetBytes("<div id=result_box dir=\"ltr\">x</p>");
            foreach (byte[][] pages in new[] { new[] { noMarker, Page("y") }, new[] { noEnd, Page("y") }, new[] { Page("x"), noMarker }, new[] { Page("x"), noEnd } })
                Assert.Throws<WebException>(() => Translate(GoogleTransAPI.GetFrenchString(), GoogleTransAPI.GetGermanString(), "x", pages));
        }
    }
}
