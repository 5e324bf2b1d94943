using System.Text;

namespace DotNet4.Utilities
{
    /// <summary>
    /// One HTTP request for HttpHelper.GetHtml: where it goes, how, and what it sends.
    /// </summary>
    public class HttpItem
    {
        public HttpItem()
        {
            Method = "GET";
            ContentType = "text/html";
            Accept = "text/html, application/xhtml+xml, */*";
        }

        public string URL { get; set; }

        /// <summary>GET (the default) or POST.</summary>
        public string Method { get; set; }

        public string ContentType { get; set; }

        public string Accept { get; set; }

        public string UserAgent { get; set; }

        public string Referer { get; set; }

        public string Host { get; set; }

        /// <summary>The body of a POST.</summary>
        public string Postdata { get; set; }

        /// <summary>The Cookie header to send.</summary>
        public string Cookie { get; set; }

        /// <summary>The encoding of the body; null means the one the response names, else UTF-8.</summary>
        public Encoding Encoding { get; set; }
    }
}
