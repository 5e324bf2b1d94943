using System.Net;

namespace DotNet4.Utilities
{
    /// <summary>
    /// What an HttpHelper request brought back: the page text, the cookies the server set and
    /// the status.
    /// </summary>
    public class HttpResult
    {
        public string Html { get; set; }

        public string Cookie { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public WebHeaderCollection Header { get; set; }
    }
}
