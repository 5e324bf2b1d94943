/*
 * Holds the browser name and version taken from a request's browser capabilities so callers can
 * branch on them. The parameterless constructor and a null request both leave the two values
 * empty, and the setters let a caller replace them.
 */
using System;
using System.Web;


namespace CalbeRo.Filter
{
    public class LeftTreeCssFilter
    {
        private HttpRequest filterRequest;
        private string _browserVersion = "";
        private string _browserName = "";

        public LeftTreeCssFilter()
        {
        }

        public LeftTreeCssFilter(HttpRequest request)
        {
            filterRequest = request;
            if (filterRequest != null)
            {
                _browserVersion = request.Browser.Version;
                _browserName = request.Browser.Browser;
            }
        }

        public string Version
        {
            get { return _browserVersion; }
            set { _browserVersion = value; }
        }
        public string BrowserName
        {
            get { return _browserName; }
            set { _browserName = value; }
        }

    }
}
