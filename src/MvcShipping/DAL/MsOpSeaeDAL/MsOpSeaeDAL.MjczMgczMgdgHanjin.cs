/*
 * Looks up container details for a bill of lading number by querying outside web pages, and either
 * returns the whole page for display or parses its HTML tables into MsOpSeaeDetail rows. All four
 * methods follow the same path: fetch HTML through HttpHelper or MsGetQingdaoPortDAL.GetHtmlData,
 * then branch on isweb. When isweb is true, relative stylesheet and script paths are rewritten to
 * absolute ones and the HTML string goes into Data. Otherwise a table fragment is cut out with
 * GetDataHtmlList and walked row by row and cell by cell with IndexOf and Substring; cell
 * positions are mapped to detail fields, and the list is passed through SumBodyList before it is
 * stored in Data. Callers therefore get a string or a list in Data depending on isweb, and any
 * exception turns Success false with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using HcUtility.Comm;
using System.Text;
using System.Data.OleDb;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using DotNet4.Utilities;
using HttpHelper = DotNet4.Utilities.HttpHelper;
using System.Web.Services.Protocols;
using System.Net;
using System.Net.Sockets;
using CalbeRo.MvcShipping.DAL.GetQingdaoPort;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        /// <summary>
        /// 获取到箱信息
        /// </summary>
        /// <param name="mblno">提单号码</param>
        /// <param name="bsno">业务号</param>
        /// <param name="isweb">是否爬整体网页</param>
        /// <returns></returns>
        public static DBResult GetMJCZCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Success starts true and only the outer catch sets it false, so a page that yields no
            // rows still succeeds with an empty list in Data.
            DBResult result = new DBResult();
            result.Success = true;

            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            try
            {
                // In isweb mode the bill number is posted as a form and the raw page comes back as
                // a string in Data rather than a list, so the caller must know which shape it
                // asked for.
                if (isweb)
                {
                    HttpHelper hp1;
                    HttpItem item1;
                    HttpResult result1;
                    hp1 = new HttpHelper();
                    // The form body carries the bill number plus a fixed, already percent-encoded
                    // submit field; Referer points at the same query page.
                    item1 = new HttpItem()
                    {
                        URL = "http://www.gfqd.com.cn/bill_no_query.asp",
                        Referer = "http://www.gfqd.com.cn/bill_no_query.asp",
                        Encoding = null,
                        Host = "www.gfqd.com.cn",
                        UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                        Accept = "text/html, application/xhtml+xml, */*",
                        ContentType = "application/x-www-form-urlencoded",
                        Postdata = "bill_no=" + mblno + "&summit=%B2%E9%D1%AF",
                        Method = "POST"
                    };
                    result1 = hp1.GetHtml(item1);
                    string html = result1.Html;
                    // The stylesheet link in the page is relative, so it is made absolute; a
                    // browser showing this HTML from another origin would otherwise resolve it
                    // against the wrong host.
                    html = html.Replace("css/main.css", "http://www.gfqd.com.cn/css/main.css");

                    result.Data = html;



                }
                else
                {
                    HttpHelper hp1;
                    HttpItem item1;
                    HttpResult result1;

                    hp1 = new HttpHelper();
                    // In list mode the bill number travels in the query string of a GET instead of
                    // a posted form.
                    item1 = new HttpItem()
                    {
                        URL = "http://www.gfqd.com.cn/qdmj.asp?bl=" + mblno,
                        Encoding = null,
                        Host = "www.gfqd.com.cn",
                        UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                        Accept = "text/html, application/xhtml+xml, */*",
                        ContentType = "text/html",
                        Method = "get"
                    };
                    result1 = hp1.GetHtml(item1);
                    // size is kept outside the row loop because size and type arrive on separate
                    // rows and are only joined when the 箱型 row is reached.
                    string size = "";

                    // GetDataHtmlList cuts the fragment between "<table>" and "</table>"; an empty
                    // string skips parsing, so list stays empty but still goes through
                    // SumBodyList.
                    var html = GetDataHtmlList(result1.Html, "<table>", "</table>");
                    if (html != "")
                    {

                        // detail exists before the first 箱号 row, so field rows that come earlier
                        // write into an object that is added only if a 集港时间 row follows.
                        MsOpSeaeDetail detail = new MsOpSeaeDetail();


                        // Each pass consumes one chunk ending in "</td></tr>". The page gives one
                        // field per row, so a single container spans several passes, with its
                        // state carried over in detail and size.
                        while (html.IndexOf("</td></tr>") >= 0)
                        {
                            // 10 is the length of "</td></tr>". For example, if the terminator is
                            // found at index 40, html_item takes characters 0 to 49 and html
                            // continues from index 50.
                            int len = html.IndexOf("</td></tr>");
                            String html_item = html.Substring(0, len + 10);
                            html = html.Substring(len + 10, html.Length - len - 10);

                            // Drops everything through "<tr><td>" (8 characters). If a chunk lacks
                            // that tag, IndexOf gives -1 and the first 7 characters are removed
                            // instead.
                            html_item = html_item.Remove(0, html_item.IndexOf("<tr><td>") + 8);
                            // Removes the 10-character terminator, leaving only the row content.
                            html_item = html_item.Remove(html_item.IndexOf("</td></tr>"), 10);
                            // Every space is removed, both around the label and inside the value
                            // itself.
                            html_item = html_item.Replace(" ", "");
                            // The row content is expected to start with "<label>" followed by the
                            // value. For "<箱号>ABCU1234567", IndexOf(">") is 3, so Substring(1, 2)
                            // gives "箱号". A row with no ">" makes the length negative, which
                            // throws and fails the whole call.
                            String tile = html_item.Substring(1, html_item.IndexOf(">") - 1);
                            // A 箱号 row starts a new container: a fresh detail with BSNO set and
                            // CTNNUM 1, and the text after the label becomes CNTRNO.
                            if (tile == "箱号")
                            {
                                detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;

                                html_item = html_item.Replace("<箱号>", "");
                                detail.CNTRNO = html_item;
                            }

                            // 尺寸 is only stashed here. A later 箱型 row appends the type, so 尺寸 "40"
                            // and 箱型 "HC" give CTNALL "40HC". If 箱型 comes first, the previous
                            // container's size, or "", is used.
                            if (tile == "尺寸")
                            {
                                html_item = html_item.Replace("<尺寸>", "");
                                size = html_item;
                            }
                            // CTNALL is built as size followed by type, reading size from the last
                            // 尺寸 row seen.
                            if (tile == "箱型")
                            {
                                html_item = html_item.Replace("<箱型>", "");
                                detail.CTNALL = size + html_item;
                            }
                            // Numeric fields fall back to 0 when the text does not parse, so one
                            // bad value does not abort the whole list.
                            if (tile == "皮重")
                            {
                                try
                                {
                                    html_item = html_item.Replace("<皮重>", "");
                                    detail.TAREWEIGHT = Convert.ToDecimal(html_item);
                                }
                                catch { detail.TAREWEIGHT = 0; }
                            }


                            if (tile == "件数")
                            {
                                try
                                {
                                    html_item = html_item.Replace("<件数>", "");
                                    // Convert.ToInt16 caps the package count at 32767; a larger
                                    // value overflows, is caught, and becomes 0.
                                    detail.PKGS = Convert.ToInt16(html_item);
                                }
                                catch { detail.PKGS = 0; }
                            }




                            // Gross weight parses the same way as tare weight: the label is
                            // stripped, then the text is converted, with 0 on failure.
                            if (tile == "重量")
                            {
                                try
                                {
                                    html_item = html_item.Replace("<重量>", "");
                                    detail.KGS = Convert.ToDecimal(html_item);
                                }
                                catch { detail.KGS = 0; }
                            }

                            if (tile == "尺码")
                            {
                                try
                                {
                                    html_item = html_item.Replace("<尺码>", "");
                                    detail.CBM = Convert.ToDecimal(html_item);
                                }
                                catch { detail.CBM = 0; }
                            }

                            // The seal text is stored as is; the try block only covers the Replace
                            // and the assignment.
                            if (tile == "铅封号")
                            {
                                try
                                {
                                    html_item = html_item.Replace("<铅封号>", "");
                                    detail.SEALNO = html_item;
                                }
                                catch { }
                            }

                            // 集港时间 is the row that commits a container, and this is the only Add
                            // in the loop. A container with no such row is dropped, and two such
                            // rows without a new 箱号 add the same object twice.
                            if (tile == "集港时间")
                            {
                                list.Add(detail);
                            }

                        }

                    }
                    // SumBodyList's result replaces the list, and it runs even when nothing was
                    // parsed.
                    list = SumBodyList(list);
                    result.Data = list.ToList<MsOpSeaeDetail>();
                }
            }
            catch
            {
                // Reached by any exception, whether from the request or from string cutting on
                // unexpected markup; Data is left unset, since it is only assigned after parsing
                // finishes.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }

            return result;
        }

        /// <summary>
        /// 获取到箱信息
        /// </summary>
        /// <param name="mblno">提单号码</param>
        /// <param name="bsno">业务号</param>
        /// <param name="isweb">是否爬整体网页</param>
        /// <returns></returns>
        public static DBResult GetMGCZCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Same contract as the other methods: Success true unless the outer catch fires.
            DBResult result = new DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            try
            {
                // The page is fetched once through MsGetQingdaoPortDAL.GetHtmlData, with the bill
                // number as the tdh parameter, and that HTML serves both modes.
                String html = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/qqct/dpcx/cargoDyaMgcz.jsp", "tdh=" + mblno, "1");

                if (isweb)
                {
                    // Five root-relative asset paths are rewritten to absolute ones so the
                    // returned page keeps its styles and scripts.
                    html = html.Replace("/common/css/style2009.css", "http://www.qingdaoport.net/common/css/style2009.css");
                    html = html.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                    html = html.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                    html = html.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                    html = html.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");
                    result.Data = html;
                }
                else
                {
                    // First pass reads the table that follows the "实际装货信息</b></td>" marker.
                    var html1 = GetDataHtmlList(html, "实际装货信息</b></td>", "</table>");

                    if (html1 != "")
                    {
                        // n1 is the 1-based row number; rows 1 and 2 are skipped, and every later
                        // row becomes one container.
                        int n1 = 1;

                        while (html1.IndexOf("</tr>") >= 0)
                        {
                            int len1 = html1.IndexOf("</tr>");
                            // 5 is the length of "</tr>"; the chunk keeps the terminator and html1
                            // continues just after it.
                            String html_item1 = html1.Substring(0, len1 + 5);
                            html1 = html1.Substring(len1 + 5, html1.Length - len1 - 5);

                            // Removes through "<tr" plus one more character, which is 4 characters
                            // for a plain "<tr>".
                            html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr") + 4);
                            html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);

                            // size is reset for every row here, so a type can only join the size
                            // from the same row.
                            String size = "";
                            int n2 = 1;

                            if (n1 != 1 && n1 != 2)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                // The loop tests for "<td>" but cuts at "</td>"; n2 is the 1-based
                                // column number.
                                while (html_item1.IndexOf("<td>") >= 0)
                                {
                                    int len2 = html_item1.IndexOf("</td>");
                                    String html_item2 = html_item1.Substring(0, len2 + 5);
                                    html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                    // Drops the closing tag, then everything through the first
                                    // ">", so "<td>TGHU1234567</td>" gives "TGHU1234567".
                                    html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                    html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);

                                    // Column map for this table: 3 container number, 4 and 5
                                    // joined into CTNALL, 6 seal, 7 packages, 8 package kind, 9
                                    // weight, 10 volume.
                                    if (n2 == 3)
                                    {
                                        detail.CNTRNO = html_item2;
                                    }
                                    if (n2 == 4)
                                    {
                                        size = html_item2;
                                    }
                                    if (n2 == 5)
                                    {
                                        // Here column 5 text comes before column 4 text, so "20"
                                        // in column 4 and "GP" in column 5 give "GPxx"-style
                                        // output "GP20", the reverse of the order used elsewhere
                                        // in this file.
                                        detail.CTNALL = html_item2 + size;
                                    }
                                    if (n2 == 6)
                                    {
                                        detail.SEALNO = html_item2;
                                    }
                                    if (n2 == 7)
                                    {
                                        try
                                        {
                                            // Uses ToInt32 here, so counts above 32767 parse,
                                            // unlike the 件数 row in GetMJCZCTNList.
                                            detail.PKGS = Convert.ToInt32(html_item2);
                                        }
                                        catch { detail.PKGS = 0; }
                                    }

                                    if (n2 == 8)
                                    {
                                        detail.KINDPKGS = html_item2;
                                    }

                                    if (n2 == 9)
                                    {
                                        try
                                        {
                                            detail.KGS = Convert.ToDecimal(html_item2);
                                        }
                                        catch { detail.KGS = 0; }
                                    }


                                    if (n2 == 10)
                                    {
                                        // A volume that fails to parse leaves CBM at its prior
                                        // value instead of setting 0.
                                        try
                                        {
                                            detail.CBM = Convert.ToDecimal(html_item2);
                                        }
                                        catch { }
                                    }
                                    n2++;



                                }
                                // Every row past the second is added, even one whose cells were
                                // all empty.
                                list.Add(detail);

                            }
                            n1++;
                        }
                    }



                    // This SumBodyList decides the branch: only when the loading table yields
                    // nothing are the quay detail and customs release tables read instead.
                    list = SumBodyList(list);
                    if (list.Count > 0)
                    {
                        result.Data = list.ToList<MsOpSeaeDetail>();
                    }
                    else
                    {
                        //重箱抓取码头详单
                        html1 = GetDataHtmlList(html, "码头信息", "合计");

                        // A fragment containing "暂无" is treated as having no rows and is skipped.
                        if (html1 != "" && html1.ToString().IndexOf("暂无") < 0)
                        {
                            int n1 = 1;
                            // size is declared outside the row loop here, so a type in column 7
                            // can pick up a size left from an earlier row if column 6 is missing.
                            String size = "";
                            while (html1.IndexOf("</tr>") >= 0)
                            {
                                int len1 = html1.IndexOf("</tr>");
                                String html_item1 = html1.Substring(0, len1 + 5);
                                html1 = html1.Substring(len1 + 5, html1.Length - len1 - 5);

                                // This table requires an exact "<tr>"; a row tag with attributes
                                // would leave text behind.
                                html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr>") + 4);
                                html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);



                                int n2 = 1;

                                if (n1 != 1 && n1 != 2)
                                {
                                    MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                    detail.BSNO = bsno;
                                    detail.CTNNUM = 1;
                                    // Column map for the quay table: 5 container number inside a
                                    // link, 6 and 7 joined into CTNALL, 9 seal, 10 tare.
                                    while (html_item1.IndexOf("<td>") >= 0)
                                    {
                                        int len2 = html_item1.IndexOf("</td>");
                                        String html_item2 = html_item1.Substring(0, len2 + 5);
                                        html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                        // If a cell lacks "</td>", len2 is -1 and the chunk is
                                        // only the first four characters; the guard keeps Remove
                                        // from throwing in that case.
                                        if (html_item2.IndexOf("</td>") > -1)
                                        {
                                            html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                        }


                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);



                                        // The container number sits behind two more leading tags,
                                        // which are stripped one ">" at a time before the closing
                                        // "</a>" is removed.
                                        if (n2 == 5)
                                        {
                                            html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);

                                            html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);

                                            if (html_item2.IndexOf("</a>") > -1)
                                            {
                                                html_item2 = html_item2.Remove(html_item2.IndexOf("</a>"), 4);
                                            }

                                            detail.CNTRNO = html_item2;
                                        }


                                        else if (n2 == 6)
                                        {
                                            size = html_item2;
                                        }

                                        else if (n2 == 7)
                                        {
                                            // Joined as size then type, the same order as
                                            // GetMJCZCTNList.
                                            detail.CTNALL = size + html_item2;
                                        }


                                        else if (n2 == 9)
                                        {
                                            detail.SEALNO = html_item2;
                                        }

                                        else if (n2 == 10)
                                        {
                                            try
                                            {
                                                detail.TAREWEIGHT = Convert.ToDecimal(html_item2);
                                            }
                                            catch
                                            {
                                                detail.TAREWEIGHT = 0;
                                            }
                                        }
                                        // KGS and PKGS are forced to 0 on every cell, so this
                                        // table never supplies weight or count.
                                        detail.KGS = 0;
                                        detail.PKGS = 0;
                                        n2++;



                                    }
                                    list.Add(detail);

                                }
                                n1++;
                            }
                        }

                        //取出口-海关报关单放行数据

                        html1 = GetDataHtmlList(html, "出口-海关报关单放行", "</table>");

                        // The customs release rows are appended to the same list, so one container
                        // can appear once from each table before SumBodyList runs.
                        if (html1 != "" && html1.ToString().IndexOf("暂无") < 0)
                        {

                            int n1 = 1;
                         
                            while (html1.IndexOf("</tr>") >= 0)
                            {
                                int len1 = html1.IndexOf("</tr>");
                                String html_item1 = html1.Substring(0, len1 + 5);
                                html1 = html1.Substring(len1 + 5, html1.Length - len1 - 5);

                                html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr>") + 4);
                                html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);
                                int n2 = 1;

                                // As in the other tables, rows 1 and 2 are skipped.
                                if (n1 != 1 && n1 != 2)
                                {
                                    MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                    detail.BSNO = bsno;
                                    detail.CTNNUM = 1;
                                    while (html_item1.IndexOf("<td>") >= 0)
                                    {
                                        int len2 = html_item1.IndexOf("</td>");
                                        String html_item2 = html_item1.Substring(0, len2 + 5);
                                        html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                        if (html_item2.IndexOf("</td>") > -1)
                                        {
                                            html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                        }


                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);



                                        // Column map for the release table: 8 container number
                                        // inside a link, 4 packages, 10 weight; no size, type or
                                        // seal is taken from it.
                                        if (n2 == 8)
                                        {
                                            html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);

                                            html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);

                                            if (html_item2.IndexOf("</a>") > -1)
                                            {
                                                html_item2 = html_item2.Remove(html_item2.IndexOf("</a>"), 4);
                                            }

                                            detail.CNTRNO = html_item2;
                                        }


                                        else if (n2 == 4)
                                        {
                                            try
                                            {
                                                // A package count that fails to parse becomes 0
                                                // rather than aborting the row.
                                                detail.PKGS = Convert.ToInt32(html_item2);
                                            }
                                            catch { detail.PKGS = 0; }
                                        }
                                        else if (n2 == 10)
                                        {
                                            try
                                            {
                                                detail.KGS = Convert.ToDecimal(html_item2);
                                            }
                                            catch { detail.KGS = 0; }
                                        }


                                        n2++;



                                    }
                                    list.Add(detail);

                                }
                                n1++;
                            }
                        }


                    }

                    // Runs on both paths; when the loading table produced rows, this is a second
                    // pass over a list already summed at the branch.
                    list = SumBodyList(list);
                    result.Data = list.ToList<MsOpSeaeDetail>();
                }
            }
            catch
            {
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }

            return result;
        }

        /// <summary>
        /// 获取到箱信息
        /// </summary>
        /// <param name="mblno">提单号码</param>
        /// <param name="bsno">业务号</param>
        /// <param name="isweb">是否爬整体网页</param>
        /// <returns></returns>
        public static DBResult GetMGDGCTNList(string mblno, string bsno, bool isweb = false)
        {
            // list collects loading-table rows and list2 collects collection-table rows; list2 is
            // parsed first so its fields can be copied into list by container number.
            DBResult result = new DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> list2 = new List<MsOpSeaeDetail>();
            try
            {

                HttpHelper hp1;
                HttpItem item1;
                HttpResult result1;
                hp1 = new HttpHelper();
                item1 = new HttpItem()
                {
                    URL = "http://www.qingdaoportec.net/nqoct/qoctdList.action",
                    Encoding = null,
                    Host = "www.medlog.com.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get"
                };
                // This first GET is made only for the cookie it returns; its HTML is not used.
                result1 = hp1.GetHtml(item1);
                string Cookie = result1.Cookie;

                hp1 = new HttpHelper();
                // The second request posts the bill number with the cookie from the first, so the
                // two calls must run in this order.
                item1 = new HttpItem()
                {
                    URL = "http://www.qingdaoportec.net/nqoct/qoctdList.action",
                    Referer = "http://www.qingdaoportec.net/nqoct/qoctdList.action",
                    Encoding = null,
                    Cookie = Cookie,
                    Host = "www.qingdaoportec.net",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "tdh=" + mblno + "&btnQueryBill=+%B2%E9%D1%AF+",
                    Method = "POST"
                };
                result1 = hp1.GetHtml(item1);


                if (isweb)
                {
                    string html = result1.Html;
                    // Three stylesheet paths are made absolute; the third is relative without a
                    // leading slash, so it is matched as written.
                    html = html.Replace("/gxcz/common/css/Style.css", "http://www.qingdaoportec.net/gxcz/common/css/Style.css");
                    html = html.Replace("/gxcz/common/css/Styletit.css", "http://www.qingdaoportec.net/gxcz/common/css/Styletit.css");
                    html = html.Replace("common/css/css.css", "http://www.qingdaoportec.net/nqoct/common/css/css.css");

                    result.Data = html;
                }
                else
                {

                    // Both fragments come from the same response: html1 after "实际装货信息", html2
                    // after "集货动态".
                    var html1 = GetDataHtmlList(result1.Html, "实际装货信息", "</table>");

                    var html2 = GetDataHtmlList(result1.Html, "集货动态", "</table>");

                    // The collection table is parsed first so its seal, type and tare can be
                    // copied into the loading rows.
                    if (html2 != "")
                    {
                        int n1 = 1;

                        while (html2.IndexOf("</tr>") >= 0)
                        {
                            int len1 = html2.IndexOf("</tr>");
                            String html_item1 = html2.Substring(0, len1 + 5);
                            html2 = html2.Substring(len1 + 5, html2.Length - len1 - 5);

                            // Removes only "<tr" (3 characters), leaving any attributes and the
                            // ">" in front of the first cell, which the per-cell cutting then
                            // discards.
                            html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr") + 3);
                            html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);


                            String size = "";
                            int n2 = 1;

                            // Only the first row is skipped in this table.
                            if (n1 != 1)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                // Tests for "<td" without ">", so cells with attributes still
                                // count.
                                while (html_item1.IndexOf("<td") >= 0)
                                {
                                    int len2 = html_item1.IndexOf("</td>");
                                    String html_item2 = html_item1.Substring(0, len2 + 5);
                                    html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                    html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                    html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);



                                    // The container number cell wraps its text in one extra tag,
                                    // which is stripped with one more cut at ">".
                                    if (n2 == 1)
                                    {
                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);
                                        detail.CNTRNO = html_item2;
                                    }

                                    if (n2 == 2)
                                    {
                                        size = html_item2;
                                    }
                                    if (n2 == 3)
                                    {

                                        // Joined as size then type; for example, "40" and "HQ"
                                        // give "40HQ".
                                        detail.CTNALL = size + html_item2;


                                    }
                                    if (n2 == 4)
                                    {
                                        // A tare value that fails to parse leaves TAREWEIGHT
                                        // unchanged, because the catch block is empty.
                                        try
                                        {
                                            detail.TAREWEIGHT = Convert.ToDecimal(html_item2);
                                        }
                                        catch
                                        {
                                ;
                                        }
                                    }
                                    if (n2 == 5)
                                    {
                                        detail.SEALNO = html_item2;


                                    }



                                    n2++;



                                }
                                // Each data row becomes one entry in list2, whether or not a
                                // container number was found.
                                list2.Add(detail);

                            }
                            n1++;
                        }



                    }


                    if (html1 != "")
                    {
                        // Loading table rows are handled the same way: skip the first row, then
                        // map columns.
                        int n1 = 1;

                        while (html1.IndexOf("</tr>") >= 0)
                        {
                            int len1 = html1.IndexOf("</tr>");
                            String html_item1 = html1.Substring(0, len1 + 5);
                            html1 = html1.Substring(len1 + 5, html1.Length - len1 - 5);

                            html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr") + 3);
                            html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);

                            
                            int n2 = 1;

                            if (n1 != 1)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                while (html_item1.IndexOf("<td") >= 0)
                                {
                                    int len2 = html_item1.IndexOf("</td>");
                                    String html_item2 = html_item1.Substring(0, len2 + 5);
                                    html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                    html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                    html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);



                                    if (n2 == 1)
                                    {
                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);
                                        detail.CNTRNO = html_item2;
                                        // Linear scan of list2. If several entries share the
                                        // number, the last match wins, and a row with no match
                                        // keeps these fields empty.
                                        foreach ( MsOpSeaeDetail d in list2)
                                        {
                                            if ( d.CNTRNO == html_item2 )
                                            {
                                                detail.SEALNO = d.SEALNO;
                                                detail.CTNALL = d.CTNALL;
                                                detail.TAREWEIGHT = d.TAREWEIGHT;
                                            }
                                        }

                                    }

                                    if (n2 == 2)
                                    {
                                        // A non-empty seal in this table overrides the one copied
                                        // from list2; an empty one keeps the copy.
                                        if ( html_item2 != "")
                                            detail.SEALNO = html_item2;
                                    }
                                    if (n2 == 3)
                                    {
                                        try
                                        {
                                            // Packages, weight and volume come only from this
                                            // table, since list2 never sets them.
                                            detail.PKGS = Convert.ToInt32(html_item2);
                                        }
                                        catch { detail.PKGS = 0; }


                                    }
                                    if (n2 == 4)
                                    {
                                        try
                                        {
                                            detail.KGS = Convert.ToDecimal(html_item2);
                                        }
                                        catch { detail.KGS = 0; }

                                    }
                                    if (n2 == 5)
                                    {
                                        try
                                        {
                                            detail.CBM = Convert.ToDecimal(html_item2);
                                        }
                                        catch { }


                                    }



                                    n2++;



                                }
                                list.Add(detail);

                            }
                            n1++;
                        }
                    }

                    list = SumBodyList(list);
                    list2 = SumBodyList(list2);
                    // If the loading table gave no rows, the collection rows are returned instead,
                    // with PKGS, KGS and CBM never set.
                    if (list.Count == 0)
                        result.Data = list2.ToList<MsOpSeaeDetail>();
                    else
                        result.Data = list.ToList<MsOpSeaeDetail>();
                }




            }
            catch
            {
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }

            return result;
        }

        /// <summary>
        /// 获取到箱信息
        /// </summary>
        /// <param name="mblno">提单号码</param>
        /// <param name="bsno">业务号</param>
        /// <param name="isweb">是否爬整体网页</param>
        /// <returns></returns>
        public static DBResult GetHANJINCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Same two-list scheme as GetMGDGCTNList, but list2 is only a lookup source here and
            // is never returned.
            DBResult result = new DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> list2 = new List<MsOpSeaeDetail>();
            try
            {


         

                HttpHelper hp1;
                HttpItem item1;
                HttpResult result1;
                hp1 = new HttpHelper();
                // A single POST whose body carries fixed __VIEWSTATE and __EVENTVALIDATION form
                // values around the bill number.
                item1 = new HttpItem()
                {
                    URL = "http://222.173.95.226:8889/cntaoyd/renew/CheckBlNo.jsp",
                    Referer = "http://222.173.95.226:8889/cntaoyd/renew/FindBl.html",
                    Encoding = null,
                    Host = "222.173.95.226:8889",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwULLTE1ODM4ODE4NTdkZFB2%2BQ0gtbtA1JEPM1RqoXiiVVcC&frm_bl_no=" + mblno + "&__EVENTVALIDATION=%2FwEWAwK%2FxuHvDwLVtaiXDAKln%2FPuCkuicsJ%2FSIejrE6MoE7ttsUASyw6",
                    Method = "POST"
                };
                result1 = hp1.GetHtml(item1);




                if (isweb)
                {
                    String html = result1.Html;
                    // Only the one stylesheet path is made absolute for isweb output.
                    html = html.Replace("/cntaoyd/css/tao.css", "http://222.173.95.226:8889/cntaoyd/css/tao.css");

                    result.Data = html;


                }
                else
                {
                    // html1 is the main table, marked by id "table1"; html2 is the container table
                    // after "集装箱信息：".
                    var html1 = GetDataHtmlList(result1.Html, "id=\"table1\"", "</table>");
                    var html2 = GetDataHtmlList(result1.Html, "集装箱信息：", "</table>");
                    // The container table is parsed first into list2 for lookups by container
                    // number.
                    if (html2 != "")
                    {
                        int n1 = 1;

                        while (html2.IndexOf("</tr>") >= 0)
                        {
                            int len1 = html2.IndexOf("</tr>");
                            String html_item1 = html2.Substring(0, len1 + 5);
                            html2 = html2.Substring(len1 + 5, html2.Length - len1 - 5);

                            // Removes only "<tr", the same as in GetMGDGCTNList.
                            html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr") + 3);
                            html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);

                            // size is declared but unused here, because this page gives the whole
                            // type in one cell.
                            String size = "";
                            int n2 = 1;

                            if (n1 != 1)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                while (html_item1.IndexOf("<td") >= 0)
                                {
                                    int len2 = html_item1.IndexOf("</td>");
                                    String html_item2 = html_item1.Substring(0, len2 + 5);
                                    html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                    html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                    html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);



                                    // Column map for the container table: 2 container number
                                    // inside an extra tag, 3 seal, 5 full type, 6 tare.
                                    if (n2 == 2)
                                    {
                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);
                                        detail.CNTRNO = html_item2;
                                    }

                                    if (n2 == 3)
                                    {
                                        
                                            detail.SEALNO = html_item2;
                                    }
                                    if (n2 == 5)
                                    {
                                         detail.CTNALL = html_item2;
                                    }
                                    if (n2 == 6)
                                    {
                                        try
                                        {
                                            // A tare value that fails to parse leaves TAREWEIGHT
                                            // unchanged, because the catch is empty.
                                            detail.TAREWEIGHT = Convert.ToDecimal(html_item2);
                                        }
                                        catch
                                        {


                                            ;
                                        }
                                    }

                                    n2++;



                                }

                                list2.Add(detail);

                            }
                            n1++;
                        }
                    }

                    if (html1 != "")
                    {
                        int n1 = 1;

                        while (html1.IndexOf("</tr>") >= 0)
                        {
                            int len1 = html1.IndexOf("</tr>");
                            String html_item1 = html1.Substring(0, len1 + 5);
                            html1 = html1.Substring(len1 + 5, html1.Length - len1 - 5);

                            html_item1 = html_item1.Remove(0, html_item1.IndexOf("<tr") + 3);
                            html_item1 = html_item1.Remove(html_item1.IndexOf("</tr>"), 5);

                            // isadd decides whether the row is kept; it is set only by column 1,
                            // so a row with no cells is never added.
                            bool isadd = false;
                            int n2 = 1;

                            if (n1 != 1)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                while (html_item1.IndexOf("<td") >= 0)
                                {
                                    int len2 = html_item1.IndexOf("</td>");
                                    String html_item2 = html_item1.Substring(0, len2 + 5);
                                    html_item1 = html_item1.Substring(len2 + 5, html_item1.Length - len2 - 5);

                                    html_item2 = html_item2.Remove(html_item2.IndexOf("</td>"), 5);
                                    html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);



                                    // Column 1 is empty or "<b>合计</b>" on non-container rows such
                                    // as a totals line; for those rows isadd stays false and the
                                    // row is dropped.
                                    if (n2 == 1)
                                    {
                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);

                                        // Comparison is exact, so a total label with different
                                        // markup or spacing would be added as a container.
                                        if (html_item2 == "" || html_item2 == "<b>合计</b>")
                                            isadd = false;
                                        else
                                            isadd = true;
                                    }
                                    // Column 4 holds the container number behind one extra tag;
                                    // seal, type and tare are then copied from the list2 row with
                                    // the same number, last match winning.
                                    if (n2 == 4)
                                    {
                                        html_item2 = html_item2.Remove(0, html_item2.IndexOf(">") + 1);
                                        detail.CNTRNO = html_item2;
                                        foreach (MsOpSeaeDetail d in list2)
                                        {
                                            if (d.CNTRNO == html_item2)
                                            {
                                                detail.SEALNO = d.SEALNO;
                                                detail.CTNALL = d.CTNALL;
                                                detail.TAREWEIGHT = d.TAREWEIGHT;
                                            }
                                        }

                                    }
                                    if (n2 == 5)
                                    {
                                        // A non-empty seal in column 5 overrides the one copied
                                        // from the container table.
                                        if (html_item2 != "")
                                            detail.SEALNO = html_item2;


                                    }
                                    if (n2 == 7)
                                    {
                                        try
                                        {
                                            // A package count that fails to parse becomes 0.
                                            detail.PKGS = Convert.ToInt32(html_item2);
                                        }
                                        catch { detail.PKGS = 0; }


                                    }
                                    if (n2 == 8)
                                    {
                                        try
                                        {
                                             // Only weight has thousands separators stripped
                                             // before parsing, so "12,345.6" becomes 12345.6;
                                             // packages and volume are parsed raw.
                                             html_item2 = html_item2.Replace(",","");
                                            detail.KGS = Convert.ToDecimal(html_item2);
                                        }
                                        catch { detail.KGS = 0; }

                                    }
                                    if (n2 == 9)
                                    {
                                        try
                                        {
                                            // A volume that fails to parse leaves CBM at its prior
                                            // value.
                                            detail.CBM = Convert.ToDecimal(html_item2);
                                        }
                                        catch { }


                                    }



                                    n2++;



                                }
                                // Only rows whose column 1 passed the check are kept.
                                if (isadd)
                                    list.Add(detail);

                            }
                            n1++;
                        }
                    }
                    // Unlike GetMGDGCTNList, there is no fallback to list2; an empty main table
                    // returns an empty list.
                    list = SumBodyList(list);
                    result.Data = list.ToList<MsOpSeaeDetail>();

                }

            }
            catch
            {
                // Any exception in the request or parsing ends here, leaving Data unset and
                // Success false.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }

            return result;
        }
    }
}
