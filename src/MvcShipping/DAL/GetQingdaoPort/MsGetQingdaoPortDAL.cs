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
      /// 获取HTML页面的数据  只需要直接从网站获取页面即可
      /// </summary>
      public static string GetHtmlData2(string url, string poststr)
      {
          string HtmlCode = "";

          HttpHelperX2 http = new HttpHelperX2();
          // poststr must already be form-urlencoded, and the reply is decoded as GB2312 so the
          // Chinese text on the port page reads correctly.
          HtmlCode = http.PostAndGetHtml(url, poststr, "application/x-www-form-urlencoded", url, true, Encoding.GetEncoding("gb2312"));
          return HtmlCode;
      }
      #endregion
  }
}
