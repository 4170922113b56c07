// Stand-in for the public translation page that GoogleTransAPI requests, which cannot be reached
// from these machines. Callers reach it through http_proxy=http://127.0.0.1:PORT. It translates
// word by word from glossary.txt and answers the page in the target language's code page.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

// Answers /translate_t requests by looking up each space-separated word in a glossary whose first
// row lists language:codepage columns. Unlike a real translator, it leaves unmatched words
// unchanged, then encodes the HTML-escaped result in the target's code page.
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
string[][] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "glossary.txt"))
    .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(row => row.Length > 0).ToArray();
string[] languages = rows[0].Select(column => column.Split(':')[0]).ToArray();

var listener = new HttpListener();
listener.Prefixes.Add("http://+:" + args[0] + "/");
listener.Start();
Console.WriteLine("Serving /translate_t on port " + args[0]);
while (true)
{
    HttpListenerContext context = listener.GetContext();
    if (context.Request.Url.AbsolutePath != "/translate_t")
    {
        context.Response.StatusCode = 404;
        context.Response.Close();
        continue;
    }
    var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
    string[] pair = (query["langpair"] + "|").Split('|');
    int from = Array.IndexOf(languages, pair[0]);
    int to = Array.IndexOf(languages, pair[1]);
    string result = string.Join(" ", (query["text"] ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(word =>
    {
        string[] row = from < 0 || to < 0 ? null
            : rows.Skip(1).FirstOrDefault(r => string.Equals(r[from], word, StringComparison.OrdinalIgnoreCase));
        return row == null ? word : row[to];
    }));
    result = result.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    Encoding encoding = Encoding.GetEncoding(to < 0 ? 28605 : int.Parse(rows[0][to].Split(':')[1]));
    byte[] body = encoding.GetBytes("<html><body><div id=result_box dir=\"ltr\">" + result + "</div></body></html>");
    context.Response.ContentType = "text/html";
    context.Response.OutputStream.Write(body);
    context.Response.Close();
}
