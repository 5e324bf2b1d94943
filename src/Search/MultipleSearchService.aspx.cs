/*
 * Stores search text in the ASP.NET session so that later requests can read it back under a name
 * chosen by the caller. Page_Load collects the handle, cache name, search text and search type
 * from the query string into fields. When the handle is "cachesearch" and both the name and the
 * text are present, it calls CacheMulipleSearchCondition and writes that method's integer result
 * as the whole response. In every other case it writes nothing.
 */
using System;
using System.Data;
using System.Text;

namespace CalbeRo.Search
{
    public class MultipleSearchService : System.Web.UI.Page
    {

        private string strHandle;
        private string strSearchCacheName;
        private string strSearchContent;       
        private int iSearchType;

        protected void Page_Load(object sender, EventArgs e)
        {
            if( Request.QueryString["handle"] != null ) 
            {
                // Trimmed and lower-cased, so a value such as " CacheSearch" still matches the
                // "cachesearch" check further down.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
            }

            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding unicode = new UnicodeEncoding();               
                // Regex.Unescape turns escape sequences in the text into the characters they stand
                // for, and an invalid escape throws. The result is then encoded to UTF-16 bytes
                // and decoded again.
                strSearchContent = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }
            
            if (Request.QueryString["searchtype"] != null)
            {
                // int.Parse throws on a missing-digit or non-numeric value; only a completely
                // absent parameter falls back to 0.
                iSearchType = int.Parse(Request.QueryString["searchtype"].ToString());
            }
            else
            {
                iSearchType = 0;
            }

            if (strHandle != null)
            {
                if (strHandle == "cachesearch" && strSearchCacheName != null && strSearchContent != null )
                {

                    // The response body is just the number, so a successful call sends back the
                    // text "1".
                    Response.Write(CacheMulipleSearchCondition(strSearchCacheName, strSearchContent, iSearchType));
                    
                }
            }
            
        }

        /// <summary>
        /// 缓存多条件查询时的查询条件
        /// </summary>
        /// <param name="tempMultipleSearchCacheName">缓存名称</param>
        /// <param name="strSearch">查询条件</param>
        /// <returns>1-缓存成功</returns>
        private int CacheMulipleSearchCondition(string tempMultipleSearchCacheName, string strSearch, int tempSearchType)
        {
            int retunResult = 0;
            // Both branches store strSearch under the given name, so any earlier value under that
            // name is replaced and the result is always 1.
            if (Session[tempMultipleSearchCacheName] != null)
            {
                Session[tempMultipleSearchCacheName] = strSearch;
                retunResult = 1;
            }
            else
            {
                Session[tempMultipleSearchCacheName] = strSearch;
                retunResult = 1;
            }

            return retunResult;
        }

    }
}
