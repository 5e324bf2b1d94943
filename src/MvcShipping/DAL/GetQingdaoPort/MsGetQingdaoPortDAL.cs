/*
 * Fetches port website pages as GB2312-decoded HTML through HttpHelperX2, either by GET with the
 * query appended to the address or by form POST; both methods are static and share no state.
 */
using System.Text;
using System.Data.SqlClient;
using System.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DotNet4.Utilities;

namespace CalbeRo.MvcShipping.DAL.GetQingdaoPort
{
  public class MsGetQingdaoPortDAL
  {
      #region 获取数据
      /// <summary>
      /// 获取港口网站查询页面的HTML：type为"2"时把查询串接在地址后用GET取页面，其他时把查询串以表单POST到页面。
      /// 页面是GB2312编码。
      /// </summary>
      /// <param name="url">查询页面地址</param>
      /// <param name="poststr">查询串(已编码的 名=值&amp;名=值)</param>
      /// <param name="type">"1"表单提交，"2"地址查询</param>
      public static string GetHtmlData(string url, string poststr, string type)
      {
          HttpHelperX2 http = new HttpHelperX2();
          if (type == "2")
          {
              // Uses "&" when the address already holds a query, so "a.aspx?x=1" plus "b=2"
              // becomes "a.aspx?x=1&b=2"; otherwise "?" starts one.
              string geturl = url + (url.IndexOf('?') >= 0 ? "&" : "?") + poststr;
              return http.GetAndGetHtml(geturl, "text/html", url, true, Encoding.GetEncoding("gb2312"));
          }
          // Any type other than "2", null included, falls through to the form POST.
          return http.PostAndGetHtml(url, poststr, "application/x-www-form-urlencoded", url, true, Encoding.GetEncoding("gb2312"));
      }

      /// <summary>
      /// 获取HTML页面的数据  只需要直接从网站获取页面即可
      /// </summary>
      public static string GetHtmlData2(string url, string poststr)
      {
          string HtmlCode = "";

          HttpHelperX2 http = new HttpHelperX2();
          // Sends the same request as GetHtmlData does for any type other than "2".
          HtmlCode = http.PostAndGetHtml(url, poststr, "application/x-www-form-urlencoded", url, true, Encoding.GetEncoding("gb2312"));
          return HtmlCode;
      }
      #endregion
  }
}
