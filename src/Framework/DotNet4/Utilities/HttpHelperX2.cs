/*
 * Each public call builds its request through CreateRequest. That sets the content type and
 * referer when given, a fixed Accept header, and, when keepCookies is true, the instance's single
 * cookie container. Cookies that a response sets are therefore sent again by later keepCookies
 * calls on the same instance, such as a GET of a form followed by its POST. Unlike HttpHelper, an
 * error status is not caught here: GetResponse throws WebException to the caller.
 */
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;

namespace DotNet4.Utilities
{
    /// <summary>
    /// GETs and POSTs pages, keeping the server's cookies between calls on the same instance
    /// when asked to (a session held across a page and the form it posts).
    /// </summary>
    public class HttpHelperX2
    {
        /// <summary>
        /// One container per instance. Calls that pass keepCookies false neither send nor store
        /// cookies.
        /// </summary>
        private readonly CookieContainer _cookies = new CookieContainer();

        public string PostAndGetHtml(string url, string postData, string contentType, string referer, bool keepCookies, Encoding encoding)
        {
            HttpWebRequest request = CreateRequest(url, contentType, referer, keepCookies);
            request.Method = "POST";
            // encoding is used directly here, so it must not be null. Only Read falls back to
            // UTF-8. A null postData is sent as an empty body.
            byte[] body = encoding.GetBytes(postData ?? string.Empty);
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            return Read(request, encoding);
        }

        public string GetAndGetHtml(string url, string contentType, string referer, bool keepCookies, Encoding encoding)
        {
            HttpWebRequest request = CreateRequest(url, contentType, referer, keepCookies);
            request.Method = "GET";
            return Read(request, encoding);
        }

        public Image GetAndGetBitmap(string url, string contentType, string referer, bool keepCookies)
        {
            HttpWebRequest request = CreateRequest(url, contentType, referer, keepCookies);
            request.Method = "GET";
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                // The copy is rewound so that Bitmap reads the image from its first byte.
                memory.Position = 0;
                return new Bitmap(memory);
            }
        }

        private HttpWebRequest CreateRequest(string url, string contentType, string referer, bool keepCookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (!string.IsNullOrEmpty(contentType))
                request.ContentType = contentType;
            if (!string.IsNullOrEmpty(referer))
                request.Referer = referer;
            // Every request sends the same Accept header, whatever the caller asks for.
            request.Accept = "text/html, application/xhtml+xml, */*";
            if (keepCookies)
                request.CookieContainer = _cookies;
            return request;
        }

        private static string Read(HttpWebRequest request, Encoding encoding)
        {
            // The whole body is decoded with the given encoding, UTF-8 when null; no charset from
            // the response is looked at.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding ?? Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
