/*
 * Replays the yydy query page's form. One HttpHelperX2 instance fetches the page, the page's
 * hidden input fields are copied out of its HTML, and the same instance posts them back together
 * with the query string to the same address.
 */
using System;
using System.Configuration;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using DotNet4.Utilities;

namespace CalbeRo.MvcShipping.DAL.GetYYDY
{
    /// <summary>
    /// 大亚(yydy)场站网站的提单查询
    /// </summary>
    public class MsGetYYDYDAL
    {
        #region 获取数据
        /// <summary>
        /// 取大亚场站的提单查询页面：先打开查询页(取页面的__VIEWSTATE等隐藏字段和会话)，再把隐藏字段与查询串一起提交回该页，
        /// 返回查询结果页的HTML(箱子列表在GridView8里)。查询页地址取appSettings的yydyqueryurl，没有时为 http://host/dyxt/ 。
        /// </summary>
        /// <param name="host">网站主机名，如 www.yydy.com</param>
        /// <param name="poststr">查询串(已编码的 名=值&amp;名=值)，如 tdh=提单号</param>
        /// <param name="mblno">提单号，查询串为空时以 tdh=提单号 查询</param>
        public static string GetHtmlData(string host, string poststr, string mblno)
        {
            string url = ConfigurationManager.AppSettings["yydyqueryurl"];
            if (string.IsNullOrEmpty(url))
                url = "http://" + host + "/dyxt/";
            // An explicit poststr wins over mblno. Otherwise mblno is URL-encoded, and a null
            // mblno posts an empty tdh.
            if (string.IsNullOrEmpty(poststr))
                poststr = "tdh=" + HttpUtility.UrlEncode(mblno ?? "");

            HttpHelperX2 http = new HttpHelperX2();
            Encoding encoding = Encoding.UTF8;
            string page = http.GetAndGetHtml(url, "text/html", url, true, encoding);

            StringBuilder form = new StringBuilder();
            // Only double-quoted type, name and value attributes are matched, so a hidden input
            // written with single quotes or without quotes is not copied.
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                Match name = Regex.Match(m.Value, "name=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                Match value = Regex.Match(m.Value, "value=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                if (!name.Success)
                    continue;
                // Values are HTML-decoded before URL encoding, and an input without a value posts
                // "name=". Each pair ends with "&", so poststr follows directly after the last
                // field.
                form.Append(HttpUtility.UrlEncode(name.Groups[1].Value)).Append('=')
                    .Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(value.Success ? value.Groups[1].Value : ""))).Append('&');
            }
            form.Append(poststr);
            return http.PostAndGetHtml(url, form.ToString(), "application/x-www-form-urlencoded", url, true, encoding);
        }
        #endregion
    }
}
