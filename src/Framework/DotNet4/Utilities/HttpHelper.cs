/*
 * GetHtml builds an HttpWebRequest from an HttpItem and writes a body for POST only. It keeps the
 * response even for error statuses, buffers the whole body, and decodes it with the encoding that
 * ResponseEncoding picks. No exception leaves GetHtml: any failure puts the exception message into
 * result.Html. Callers therefore tell a page from an error by StatusCode and the other fields, not
 * by Html. No cookie container is attached, so cookies are only passed through as raw header text.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DotNet4.Utilities
{
    /// <summary>
    /// Sends an HttpItem and reads the answer as text, whatever its status.
    /// </summary>
    public class HttpHelper
    {
        public HttpResult GetHtml(HttpItem item)
        {
            HttpResult result = new HttpResult();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(item.URL);
                // A null or empty method means GET. Upper-casing lets a caller's "post" still
                // match the POST test below.
                request.Method = string.IsNullOrEmpty(item.Method) ? "GET" : item.Method.ToUpperInvariant();
                request.ContentType = item.ContentType;
                request.Accept = item.Accept;
                request.UserAgent = item.UserAgent;
                request.Referer = item.Referer;
                if (!string.IsNullOrEmpty(item.Host))
                    request.Host = item.Host;
                if (!string.IsNullOrEmpty(item.Cookie))
                    request.Headers[HttpRequestHeader.Cookie] = item.Cookie;
                // Postdata is ignored for any method other than POST.
                if (request.Method == "POST" && !string.IsNullOrEmpty(item.Postdata))
                {
                    // The body uses the item's Encoding, and UTF-8 when none is set, the same
                    // fallback reading starts from.
                    byte[] body = (item.Encoding ?? Encoding.UTF8).GetBytes(item.Postdata);
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(body, 0, body.Length);
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex)
                {
                    // For 4xx and 5xx statuses the WebException carries the server's response, so
                    // its page is read like a normal one. Failures with no response, such as name
                    // lookup or timeout, are rethrown to the outer catch.
                    response = ex.Response as HttpWebResponse;
                    if (response == null)
                        throw;
                }
                using (response)
                {
                    result.StatusCode = response.StatusCode;
                    result.StatusDescription = response.StatusDescription;
                    result.Header = response.Headers;
                    // Only the raw Set-Cookie header text is kept; nothing stores these cookies
                    // for a later request.
                    result.Cookie = response.Headers[HttpResponseHeader.SetCookie];
                    byte[] bytes;
                    using (Stream stream = response.GetResponseStream())
                    using (MemoryStream memory = new MemoryStream())
                    {
                        // The body is copied to memory first because the charset may have to be
                        // found in the bytes before they are decoded.
                        stream.CopyTo(memory);
                        bytes = memory.ToArray();
                    }
                    result.Html = ResponseEncoding(item.Encoding, response, bytes).GetString(bytes);
                }
            }
            catch (Exception ex)
            {
                // Fields set before the failure keep their values; the rest stay at the defaults
                // of a new HttpResult.
                result.Html = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Picks the encoding in this order: the one the caller gave, then the response header's
        /// charset, then a charset= in the first 2048 bytes of the body, and UTF-8 when none is
        /// found or the name is unknown.
        /// </summary>
        internal static Encoding ResponseEncoding(Encoding given, HttpWebResponse response, byte[] bytes)
        {
            if (given != null)
                return given;
            string charset = response.CharacterSet;
            if (string.IsNullOrEmpty(charset))
            {
                // The bytes are read as ASCII only to find a meta charset. For example,
                // content="text/html; charset=gb2312" yields "gb2312".
                Match meta = Regex.Match(Encoding.ASCII.GetString(bytes, 0, Math.Min(bytes.Length, 2048)), "charset=[\"']?([\\w-]+)", RegexOptions.IgnoreCase);
                if (meta.Success)
                    charset = meta.Groups[1].Value;
            }
            try
            {
                // Quotes are trimmed because a header charset may be quoted. An unknown name makes
                // GetEncoding throw ArgumentException, which falls back to UTF-8.
                return string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset.Trim('"'));
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }
    }
}
