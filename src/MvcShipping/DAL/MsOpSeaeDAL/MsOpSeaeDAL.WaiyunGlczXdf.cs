/*
 * Queries outside container-yard web pages by bill number and turns their HTML tables into lists
 * of MsOpSeaeDetail rows tied to the caller's bsno. Each public method fetches a page with
 * DotNet4.Utilities.HttpHelper. With isweb true it returns the page HTML with its stylesheet paths
 * made absolute; otherwise it cuts a table section out with GetDataHtmlList and walks it row by
 * row and cell by cell using plain string searches. Parsed rows go through SumBodyList and are
 * returned in a DBResult's Data. Any exception turns the result into Success false with a fixed
 * message, and the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HcUtility.Comm;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility;
using System.Xml.Linq;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        //外运链条网 ‘http://sd.sinotrans.com/sdweb/HomePage/CntrYardQuery/’ 
        public static DBResult GetWAIYUNTNList(string mblno, string bsno, bool isweb = false)
        {
            // The result starts as a success with an empty list, and Success becomes false only in
            // the outer catch, so a page with no matching rows still reports success. In non-web
            // mode Data stays null while nothing has been parsed from the current page, and that
            // null is what triggers the second query against the history page below.
            DBResult r = new DBResult();
            r.Success = true;
            List<MsOpSeaeDetail> mark = new List<MsOpSeaeDetail>();
            try
            {
                // The first request is a plain GET with the bill number appended to the query
                // string as it is, without encoding.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://sd.sinotrans.com/sdweb/HomePage/CntrYardQuery/QueryByBlno.aspx?Blno=" + mblno,//URL
                    Encoding = null,
                    Host = "www.sd.sinotrans.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                string html = result.Html;
                // Web mode hands the raw page back for display. The two relative stylesheet paths
                // are rewritten to absolute ones so the styles still load when the HTML is shown
                // outside its own site.
                if (isweb)
                {
                    html = html.Replace("css/StyleSheet.css", "http://www.sd.sinotrans.com/sdweb/HomePage/CntrYardQuery/css/StyleSheet.css");
                    html = html.Replace("../../App_Themes/HomePage/HomePage.css", "http://www.sd.sinotrans.com/sdweb/App_Themes/HomePage/HomePage.css");
                    r.Data = html;
                }
                else
                {
                    // Non-web mode reads the section with the first marker first. If that section
                    // is empty or shows "No Record...", the else branch reads two other sections,
                    // each with its own column layout. Every cut is taken from result.Html,
                    // because html is consumed as the shrinking row buffer.
                    html = GetDataHtmlList(result.Html, "装箱单信息", "</table>");
                    if (html != "" && html.ToString().IndexOf("No Record...") < 0)//根据提单查询时
                    {
                        // index counts rows from 1, and row 1 is never turned into a detail, so
                        // the first row cut from the section is always dropped.
                        int index = 1;
                        while (html.IndexOf("</tr>") >= 0)
                        {
                            // Splits off the first row. mli + 5 covers the five characters of
                            // "</tr>", so shi holds the row with its close tag and html keeps the
                            // rest for the next pass. The loop stops once no "</tr>" remains, so
                            // any text after the last row is ignored.
                            int mli = html.IndexOf("</tr>");
                            string shi = html.Substring(0, mli + 5);
                            html = html.Substring(mli + 5, html.Length - mli - 5);
                            // Drops everything up to and including the first "<tr>" (4
                            // characters), then the closing tag, leaving only the cell markup of
                            // the row.
                            shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                            shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                            // mo is the 1-based cell position within the row and selects which
                            // field the cell fills. mi carries one cell's text forward so it can
                            // be joined with the next cell.
                            int mo = 1;
                            string mi = "";
                            if (index != 1)
                            {
                                // Each kept row becomes one detail with CTNNUM fixed at 1 and BSNO
                                // set to the caller's bsno.
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                while (shi.IndexOf("<td") >= 0)
                                {
                                    // Peels off the first cell: cut through "</td>", drop that
                                    // tag, then drop everything up to the first ">" to remove the
                                    // opening td tag. For example, "<td class=c>ABCU1234567</td>"
                                    // leaves "ABCU1234567". If no ">" is left, IndexOf gives -1
                                    // and Remove(0, 0) leaves the text unchanged.
                                    int moy = shi.IndexOf("</td>");
                                    string moyi = shi.Substring(0, moy + 5);
                                    shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                    moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                    moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                    // In this section cells map by position: 2 to CNTRNO, 3 to
                                    // SEALNO, 4 and 5 joined into CTNALL, 7 to PKGS, 8 to KGS and
                                    // 9 to CBM. Cells 1 and 6 are read but not kept. For example,
                                    // cells 4 and 5 holding "40" and "HC" give a CTNALL of "40HC".
                                    if (mo == 2) { detail.CNTRNO = moyi; }
                                    else if (mo == 3) { detail.SEALNO = moyi; }
                                    else if (mo == 4) { mi = moyi; }
                                    else if (mo == 5) { detail.CTNALL = mi + moyi; }
                                    else if (mo == 7)
                                    {
                                        try
                                        {
                                            // PKGS keeps only the integer part. "12.00" has its
                                            // first "." at index 2, so Remove(2, 3) leaves "12"
                                            // and PKGS is 12. A value starting with ".", an empty
                                            // cell or any other non-integer text throws inside
                                            // Convert.ToInt32, and PKGS falls back to 0.
                                            if (moyi.IndexOf(".") > 0) moyi = moyi.Remove(moyi.IndexOf("."), moyi.Length - moyi.IndexOf("."));
                                            detail.PKGS = Convert.ToInt32(moyi);
                                        }
                                        catch { detail.PKGS = 0; }
                                    }
                                    else if (mo == 8)
                                    {
                                        // Convert.ToDecimal parses with the current culture. A
                                        // cell that fails to parse sets the field to 0 instead of
                                        // aborting the whole query.
                                        try { detail.KGS = Convert.ToDecimal(moyi); }
                                        catch { detail.KGS = 0; }
                                    }
                                    else if (mo == 9)
                                    {
                                        try { detail.CBM = Convert.ToDecimal(moyi); }
                                        catch { detail.CBM = 0; }
                                    }
                                    // mo advances for every cell, mapped or not, so positions stay
                                    // aligned with the table's columns.
                                    mo++;
                                }
                                mark.Add(detail);
                            }
                            index++;
                        }
                    }
                    else//根据提单提取为空时，这里默认是空的
                    {
                        // Fallback when the first section gives nothing. Rows from this section
                        // and from the next one are both appended to the same list, in that order.
                        html = GetDataHtmlList(result.Html, "箱动态信息", "</table>");
                        if (html != "" && html.ToString().IndexOf("No Record...") < 0)
                        {
                            int index = 1;
                            while (html.IndexOf("</tr>") >= 0)
                            {
                                int mli = html.IndexOf("</tr>");
                                string shi = html.Substring(0, mli + 5);
                                html = html.Substring(mli + 5, html.Length - mli - 5);
                                shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                                shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                                int mo = 1;
                                string mi = "";
                                if (index != 1)
                                {
                                    MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                    detail.BSNO = bsno;
                                    detail.CTNNUM = 1;
                                    while (shi.IndexOf("<td") >= 0)
                                    {
                                        int moy = shi.IndexOf("</td>");
                                        string moyi = shi.Substring(0, moy + 5);
                                        shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                        moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                        moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                        // The first cell gets a second strip up to ">", which
                                        // removes one more leading tag inside the cell before the
                                        // text is stored as CNTRNO. The layout here is 1 CNTRNO, 2
                                        // and 3 joined into CTNALL, 4 SEALNO and 5 TAREWEIGHT.
                                        if (mo == 1) { moyi = moyi.Remove(0, moyi.IndexOf(">") + 1); detail.CNTRNO = moyi; }
                                        else if (mo == 2) { mi = moyi; }
                                        else if (mo == 3) { detail.CTNALL = mi + moyi; }
                                        else if (mo == 4) { detail.SEALNO = moyi; }
                                        else if (mo == 5) { try { detail.TAREWEIGHT = Convert.ToDecimal(moyi); } catch { detail.TAREWEIGHT = 0; } }
                                        // These three fields are zeroed on every cell pass, so
                                        // rows from this section always carry PKGS, KGS and CBM of
                                        // 0.
                                        detail.PKGS = 0;
                                        detail.KGS = 0;
                                        detail.CBM = 0;
                                        mo++;
                                    }
                                    mark.Add(detail);

                                }
                                index++;
                            }
                        }
                        // Read whether or not the previous section had rows, and cut again from
                        // result.Html because the previous loop consumed html. The layout is 2
                        // CNTRNO, 3 PKGS, 4 KGS and 5 CBM.
                        html = GetDataHtmlList(result.Html, "重箱返场信息", "</table>");
                        if (html != "" && html.ToString().IndexOf("No Record...") < 0)
                        {
                            int index = 1;
                            while (html.IndexOf("</tr>") >= 0)
                            {
                                int mli = html.IndexOf("</tr>");
                                string shi = html.Substring(0, mli + 5);
                                html = html.Substring(mli + 5, html.Length - mli - 5);
                                shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                                shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                                int mo = 1;
                                if (index != 1)
                                {
                                    MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                    detail.BSNO = bsno;
                                    detail.CTNNUM = 1;
                                    while (shi.IndexOf("<td") >= 0)
                                    {
                                        int moy = shi.IndexOf("</td>");
                                        string moyi = shi.Substring(0, moy + 5);
                                        shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                        moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                        moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                        if (mo == 2) { detail.CNTRNO = moyi; }
                                        // Same integer-part trimming as above, so "8.0" gives 8
                                        // and text that cannot be parsed gives 0.
                                        if (mo == 3) { try { if (moyi.IndexOf(".") > 0) moyi = moyi.Remove(moyi.IndexOf("."), moyi.Length - moyi.IndexOf(".")); detail.PKGS = Convert.ToInt32(moyi); } catch { detail.PKGS = 0; } }
                                        if (mo == 4) { try { detail.KGS = Convert.ToDecimal(moyi); } catch { detail.KGS = 0; } }
                                        if (mo == 5) { try { detail.CBM = Convert.ToDecimal(moyi); } catch { detail.CBM = 0; } }
                                        mo++;
                                    }
                                    mark.Add(detail);

                                }
                                index++;
                            }
                        }

                    }
                    // The collected rows go through SumBodyList. Data is set only when its result
                    // has entries, so Data stays null otherwise.
                    mark = SumBodyList(mark);
                    if (mark.Count > 0)
                    {
                        r.Data = mark.ToList();
                    }
                }
                // Data can still be null here only in non-web mode with no rows, because web mode
                // stored the page text above. In that case the same bill number is queried against
                // the history page and parsed again.
                if (r.Data == null)
                {
                    // A new helper and request item are built for the history page, with the same
                    // headers as the first request.
                    DotNet4.Utilities.HttpHelper http1 = new DotNet4.Utilities.HttpHelper();
                    DotNet4.Utilities.HttpItem item1 = new DotNet4.Utilities.HttpItem()
                    {
                        URL = "http://sd.sinotrans.com/sdweb/HomePage/CntrYardQuery/QueryByBlnoHistory.aspx?Blno=" + mblno,//URL
                        Encoding = null,
                        Host = "www.sd.sinotrans.com",
                        UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                        Accept = "text/html, application/xhtml+xml, */*",
                        ContentType = "text/html",
                        Method = "get",
                    };
                    DotNet4.Utilities.HttpResult result1 = http1.GetHtml(item1);
                    if (isweb)
                    {
                        html = result1.Html;
                        html = html.Replace("css/StyleSheet.css", "http://www.sd.sinotrans.com/sdweb/HomePage/CntrYardQuery/css/StyleSheet.css");
                        html = html.Replace("../../App_Themes/HomePage/HomePage.css", "http://www.sd.sinotrans.com/sdweb/App_Themes/HomePage/HomePage.css");
                        r.Data = html;
                    }
                    else
                    {
                        // The history page's first section has its columns shifted one place left
                        // compared with the current page: 1 CNTRNO (with an extra leading tag
                        // stripped), 2 SEALNO, 3 and 4 joined into CTNALL, 6 PKGS, 7 KGS and 8
                        // CBM.
                        html = GetDataHtmlList(result1.Html, "装箱单信息", "</table>");
                        if (html != "" && html.ToString().IndexOf("No Record...") < 0)//根据提单查询时
                        {
                            // Row splitting, skipping row 1 and peeling cells repeat the
                            // current-page logic exactly; only the column numbers differ.
                            int index = 1;
                            while (html.IndexOf("</tr>") >= 0)
                            {
                                int mli = html.IndexOf("</tr>");
                                string shi = html.Substring(0, mli + 5);
                                html = html.Substring(mli + 5, html.Length - mli - 5);
                                shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                                shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                                int mo = 1;
                                string mi = "";
                                if (index != 1)
                                {
                                    MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                    detail.BSNO = bsno;
                                    detail.CTNNUM = 1;
                                    while (shi.IndexOf("<td") >= 0)
                                    {
                                        int moy = shi.IndexOf("</td>");
                                        string moyi = shi.Substring(0, moy + 5);
                                        shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                        moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                        moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                        if (mo == 1) { moyi = moyi.Remove(0, moyi.IndexOf(">") + 1); detail.CNTRNO = moyi; }
                                        else if (mo == 2) { detail.SEALNO = moyi; }
                                        else if (mo == 3) { mi = moyi; }
                                        else if (mo == 4) { detail.CTNALL = mi + moyi; }
                                        else if (mo == 6)
                                        {
                                            try
                                            {
                                                // Truncates at the first "." as for the current
                                                // page, so "3.5" becomes "3" and then 3.
                                                if (moyi.IndexOf(".") > 0) moyi = moyi.Remove(moyi.IndexOf("."), moyi.Length - moyi.IndexOf("."));
                                                detail.PKGS = Convert.ToInt32(moyi);
                                            }
                                            catch { detail.PKGS = 0; }
                                        }
                                        else if (mo == 7)
                                        {
                                            try { detail.KGS = Convert.ToDecimal(moyi); }
                                            catch { detail.KGS = 0; }
                                        }
                                        else if (mo == 8)
                                        {
                                            try { detail.CBM = Convert.ToDecimal(moyi); }
                                            catch { detail.CBM = 0; }
                                        }
                                        mo++;
                                    }
                                    mark.Add(detail);
                                }
                                index++;
                            }
                        }
                        else//根据提单提取为空时，这里默认是空的
                        {
                            // When the history page's first section is empty, the same two
                            // fallback sections are read with the same layouts. The first gives
                            // CNTRNO, CTNALL, SEALNO and TAREWEIGHT with zero quantities; the
                            // second gives CNTRNO with PKGS, KGS and CBM.
                            html = GetDataHtmlList(result1.Html, "箱动态信息", "</table>");
                            if (html != "" && html.ToString().IndexOf("No Record...") < 0)
                            {
                                int index = 1;
                                while (html.IndexOf("</tr>") >= 0)
                                {
                                    int mli = html.IndexOf("</tr>");
                                    string shi = html.Substring(0, mli + 5);
                                    html = html.Substring(mli + 5, html.Length - mli - 5);
                                    shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                                    shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                                    int mo = 1;
                                    string mi = "";
                                    if (index != 1)
                                    {
                                        MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                        detail.BSNO = bsno;
                                        detail.CTNNUM = 1;
                                        while (shi.IndexOf("<td") >= 0)
                                        {
                                            int moy = shi.IndexOf("</td>");
                                            string moyi = shi.Substring(0, moy + 5);
                                            shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                            moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                            moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                            // As in the earlier copy, cell 1 is stripped twice
                                            // before it becomes CNTRNO.
                                            if (mo == 1) { moyi = moyi.Remove(0, moyi.IndexOf(">") + 1); detail.CNTRNO = moyi; }
                                            else if (mo == 2) { mi = moyi; }
                                            else if (mo == 3) { detail.CTNALL = mi + moyi; }
                                            else if (mo == 4) { detail.SEALNO = moyi; }
                                            else if (mo == 5) { try { detail.TAREWEIGHT = Convert.ToDecimal(moyi); } catch { detail.TAREWEIGHT = 0; } }
                                            // These are zeroed inside the cell loop, so these rows
                                            // always carry zero quantities.
                                            detail.PKGS = 0;
                                            detail.KGS = 0;
                                            detail.CBM = 0;
                                            mo++;
                                        }
                                        mark.Add(detail);

                                    }
                                    index++;
                                }
                            }
                            // Read even when the previous section produced rows, appending to the
                            // same list.
                            html = GetDataHtmlList(result1.Html, "重箱返场信息", "</table>");
                            if (html != "" && html.ToString().IndexOf("No Record...") < 0)
                            {
                                int index = 1;
                                while (html.IndexOf("</tr>") >= 0)
                                {
                                    int mli = html.IndexOf("</tr>");
                                    string shi = html.Substring(0, mli + 5);
                                    html = html.Substring(mli + 5, html.Length - mli - 5);
                                    shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                                    shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                                    int mo = 1;
                                    if (index != 1)
                                    {
                                        MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                        detail.BSNO = bsno;
                                        detail.CTNNUM = 1;
                                        while (shi.IndexOf("<td") >= 0)
                                        {
                                            int moy = shi.IndexOf("</td>");
                                            string moyi = shi.Substring(0, moy + 5);
                                            shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                            moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                            moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                            if (mo == 2) { detail.CNTRNO = moyi; }
                                            // Keeps only the integer part of PKGS, so "20.000"
                                            // becomes 20.
                                            if (mo == 3) { try { if (moyi.IndexOf(".") > 0) moyi = moyi.Remove(moyi.IndexOf("."), moyi.Length - moyi.IndexOf(".")); detail.PKGS = Convert.ToInt32(moyi); } catch { detail.PKGS = 0; } }
                                            if (mo == 4) { try { detail.KGS = Convert.ToDecimal(moyi); } catch { detail.KGS = 0; } }
                                            if (mo == 5) { try { detail.CBM = Convert.ToDecimal(moyi); } catch { detail.CBM = 0; } }
                                            mo++;
                                        }
                                        mark.Add(detail);

                                    }
                                    index++;
                                }
                            }

                        }
                        // Unlike the first pass, Data is set here even when the list is empty. A
                        // miss on both pages therefore returns Success true with an empty list.
                        mark = SumBodyList(mark);
                        r.Data = mark.ToList();
                    }
                }
            }
            catch
            {
                // Any exception in either request or in the parsing ends up here, for example
                // Remove(-1, 5) throwing on a cell without "</td>". The partial list is not
                // returned, and failure is reported with a fixed message.
                r.Success = false;
                r.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return r;
        }

        //现代仓 ‘http://www.medlog.com.cn/querydata/billquerysearch.aspx’ 
        public static DBResult GetGLCZCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Same result contract as GetWAIYUNTNList: the page HTML in web mode, a list (possibly
            // empty) in non-web mode, or Success false with the fixed message on any exception.
            // There is no second page to fall back on.
            DBResult r = new DBResult();
            r.Success = true;
            List<MsOpSeaeDetail> mark = new List<MsOpSeaeDetail>();
            try
            {
                // The bill number goes in through a posted form, so a first GET fetches the empty
                // form page to read its __VIEWSTATE field and its cookie.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item1 = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.medlog.com.cn/querydata/billquerysearch.aspx",//URL
                    Encoding = null,
                    Host = "www.medlog.com.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item1);
                string html = result.Html;
                // The hidden field's value is cut out in two passes with GetDataHtmlList, with
                // double quotes removed in between, and then trimmed.
                html = GetDataHtmlList(html, "__VIEWSTATE", "/>");
                html = html.Replace("\"", "");
                html = GetDataHtmlList(html, "/", "/>").Trim();
                // Builds the urlencoded body from the ViewState text, the bill number and the
                // search button's value, which is already percent-encoded. Every "+" and "/" in
                // the whole body, the bill number included, is then encoded; other reserved
                // characters such as "&" or "=" are left as they are.
                html = "__VIEWSTATE=%2F" + html + "&ctl00%24Maincontent%24txtBillNo=" + mblno + "&ctl00%24Maincontent%24btnSearch=%E6%9F%A5%E8%AF%A2";
                html = html.Replace("+", "%2B");
                html = html.Replace("/", "%2F");
                // The cookie from the GET is sent again on the POST, with the form page as
                // Referer, so the post goes with the same session the ViewState came from.
                string Cookie = result.Cookie;
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.medlog.com.cn/querydata/billquerysearch.aspx",//URL
                    Referer = "http://www.medlog.com.cn/querydata/billquerysearch.aspx",
                    Encoding = null,
                    Cookie = Cookie,
                    Host = "www.medlog.com.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = html,
                    Method = "POST",
                };
                // The same HttpHelper instance sends the POST, and result is overwritten with the
                // answer page.
                result = http.GetHtml(item);
                // Web mode rewrites the relative stylesheet and script-theme paths on the answer
                // page to absolute ones and returns the page as Data.
                if (isweb)
                {
                    html = result.Html;
                    html = html.Replace("../css/style.css", "http://www.medlog.com.cn/css/style.css");
                    html = html.Replace("../Scripts/jquery-easyui-1.3.1/themes/default/easyui.cs", "http://www.medlog.com.cn/Scripts/jquery-easyui-1.3.1/themes/default/easyui.cs");
                    html = html.Replace("../Scripts/jquery-easyui-1.3.1/themes/icon.css", "http://www.medlog.com.cn/Scripts/jquery-easyui-1.3.1/themes/icon.css");
                    r.Data = html;
                }
                else
                {
                    // text carries cell 3 of a row over to cell 4 so the two can be joined into
                    // CTNALL. It is overwritten on each row before it is used.
                    string text = "";
                    // Rows are taken from the text between the two markers. An empty cut leaves
                    // mark empty, and Data still ends up as an empty list.
                    html = GetDataHtmlList(result.Html, "实际装货信息", "合计");
                    if (html != "")
                    {
                        // Same row splitting as in GetWAIYUNTNList: peel off the first chunk
                        // ending in "</tr>", strip it up to the first "<tr>", and skip row 1.
                        int index = 1;
                        while (html.IndexOf("</tr>") >= 0)
                        {
                            int mli = html.IndexOf("</tr>");
                            string shi = html.Substring(0, mli + 5);
                            html = html.Substring(mli + 5, html.Length - mli - 5);
                            shi = shi.Remove(0, shi.IndexOf("<tr>") + 4);
                            shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                            int mo = 1;
                            // asb decides whether the row is kept, and only cell 1 sets it. A row
                            // without cells leaves it false and is dropped.
                            bool asb = false;
                            if (index != 1)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                while (shi.IndexOf("<td") >= 0)
                                {
                                    int moy = shi.IndexOf("</td>");
                                    string moyi = shi.Substring(0, moy + 5);
                                    shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                    moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                    moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                    // Every cell loses its line breaks and all its spaces before
                                    // mapping, so "12 500.5" becomes "12500.5" and text cells lose
                                    // their spaces too.
                                    moyi = moyi.Replace("\r\n", "");
                                    moyi = moyi.Replace(" ", "");
                                    if (mo == 1)
                                    {
                                        // Cell 1 is stripped once more up to ">" and compared with
                                        // two fixed texts. A row whose first cell matches either
                                        // text is dropped; any other first cell keeps the row.
                                        moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                        if (moyi == "合计：" || moyi == "暂无相关数据</b>")
                                            asb = false;
                                        else
                                            asb = true;
                                    }
                                    // The layout here is 2 CNTRNO, 3 and 4 joined into CTNALL, 5
                                    // SEALNO, 6 PKGS, 7 KINDPKGS, 8 KGS and 9 CBM. The ifs are
                                    // separate, but mo can match only one of them per cell.
                                    if (mo == 2) { detail.CNTRNO = moyi.Trim(); }
                                    if (mo == 3) { text = moyi.Trim(); }
                                    if (mo == 4) { detail.CTNALL = text + moyi.Trim(); }
                                    if (mo == 5) { detail.SEALNO = moyi.Trim(); }
                                    // There is no decimal trimming here, so "12.0" fails
                                    // Convert.ToInt32 and PKGS becomes 0.
                                    if (mo == 6) { try { detail.PKGS = Convert.ToInt32(moyi); } catch { detail.PKGS = 0; } }
                                    if (mo == 7) { detail.KINDPKGS = moyi.Trim(); }
                                    if (mo == 8) { try { detail.KGS = Convert.ToDecimal(moyi); } catch { detail.KGS = 0; } }
                                    // A CBM that fails to parse leaves the field as the new detail
                                    // had it, rather than setting it to 0.
                                    if (mo == 9) { try { detail.CBM = Convert.ToDecimal(moyi); } catch { } }
                                    mo++;
                                }
                                if (asb)
                                    mark.Add(detail);
                            }
                            index++;
                        }

                    }
                    // As in the other methods, the kept rows pass through SumBodyList, and the
                    // result is stored even when it is empty.
                    mark = SumBodyList(mark);
                    r.Data = mark.ToList();
                }
            }
            catch
            {
                r.Success = false;
                r.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return r;
        }

        //现代集团 ‘http://www.qdxdf.net/SystemQuery.aspx’ 
        public static DBResult GetXDFCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Same contract as GetGLCZCTNList, with the form post built for this page and the rows
            // read from a grid table.
            DBResult r = new DBResult();
            r.Success = true;
            List<MsOpSeaeDetail> mark = new List<MsOpSeaeDetail>();
            try
            {
                // As in GetGLCZCTNList, a GET first fetches the form page for its __VIEWSTATE
                // value and its cookie.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.qdxdf.net/SystemQuery.aspx",//URL
                    Encoding = null,
                    Host = "www.qdxdf.net",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",

                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                string html = result.Html;
                html = GetDataHtmlList(html, "__VIEWSTATE", "/>");
                html = html.Replace("\"", "");
                html = GetDataHtmlList(html, "/", "/>").Trim();
                // This body also carries empty __EVENTTARGET and __EVENTARGUMENT fields. The "+"
                // and "/" encoding is applied to the whole body afterwards, including the "+"
                // inside the button value.
                html = "__EVENTTARGET=&__EVENTARGUMENT=&__VIEWSTATE=%2F" + html + "&ctl00%24ContentPlaceHolder1%24BillNoTextBox=" + mblno + "&ctl00%24ContentPlaceHolder1%24QuickSearchButton=%E6%9F%A5+%E8%AF%A2";
                html = html.Replace("+", "%2B");
                html = html.Replace("/", "%2F");
                string Cookie = result.Cookie;
                DotNet4.Utilities.HttpItem item1 = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.qdxdf.net/SystemQuery.aspx",//URL
                    Referer = "http://www.qdxdf.net/SystemQuery.aspx",
                    Encoding = null,
                    Cookie = Cookie,
                    Host = "www.qdxdf.net",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = html,
                    Method = "POST",
                };
                // The POST reuses the same helper, and its answer page replaces result.
                result = http.GetHtml(item1);
                // Web mode rewrites the single relative stylesheet path before returning the page.
                if (isweb)
                {
                    html = result.Html;
                    html = html.Replace("img/style.css", "http://www.qdxdf.net/img/style.css");
                    r.Data = html;
                }
                else
                {
                    // Rows are cut from the section that starts at the grid's element id and runs
                    // to the next "</table>".
                    html = GetDataHtmlList(result.Html, "ctl00_ContentPlaceHolder1_GridView4", "</table>");
                    string text = GetDataHtmlList(result.Html, "装箱信息", "</table>");
                    if (html != "")
                    {
                        int index = 1;
                        while (html.IndexOf("</tr>") >= 0)
                        {
                            int mli = html.IndexOf("</tr>");
                            string shi = html.Substring(0, mli + 5);
                            html = html.Substring(mli + 5, html.Length - mli - 5);
                            // Rows here are found by "<tr" rather than "<tr>", and the + 4 drops
                            // one more character, so "<tr class=r>" loses "<tr " and leaves
                            // "class=r>" in front of the first cell.
                            shi = shi.Remove(0, shi.IndexOf("<tr") + 4);
                            shi = shi.Remove(shi.IndexOf("</tr>"), 5);
                            int mo = 1;
                            bool asb = false;
                            if (index != 1)
                            {
                                MsOpSeaeDetail detail = new MsOpSeaeDetail();
                                detail.BSNO = bsno;
                                detail.CTNNUM = 1;
                                while (shi.IndexOf("<td") >= 0)
                                {
                                    int moy = shi.IndexOf("</td>");
                                    string moyi = shi.Substring(0, moy + 5);
                                    shi = shi.Substring(moy + 5, shi.Length - moy - 5);
                                    moyi = moyi.Remove(moyi.IndexOf("</td>"), 5);
                                    // For the first cell, the strip up to ">" hits the leftover
                                    // row tag first: "class=r><td>A</td>" becomes "class=r><td>A",
                                    // then "<td>A", and the extra strip for mo == 1 reaches "A".
                                    // With a bare "<tr>", the extra strip finds no ">" and leaves
                                    // the text unchanged.
                                    moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                    if (mo == 1)
                                    {
                                        moyi = moyi.Remove(0, moyi.IndexOf(">") + 1);
                                        // A first cell of "&nbsp;" marks a filler row. Such a row
                                        // is skipped, and its later cells are not mapped.
                                        if (moyi == "&nbsp;") { asb = false; }
                                        else
                                        {
                                            asb = true;
                                        }
                                    }
                                    // Fields are filled only while asb is true: 3 CNTRNO, 4
                                    // SEALNO, 5 CTNALL with single quotes removed, 6 PKGS, 7 KGS
                                    // and 8 CBM.
                                    if (mo == 3 && asb)
                                    {
                                        detail.CNTRNO = moyi;
                                    }
                                    if (mo == 4 && asb)
                                    {
                                        detail.SEALNO = moyi;
                                    }
                                    if (mo == 5 && asb)
                                    {
                                        detail.CTNALL = moyi.Replace("'", "");
                                    }
                                    if (mo == 6 && asb)
                                    {
                                        try
                                        {
                                            // PKGS has no decimal trimming here, so text like
                                            // "5.0" fails to parse and becomes 0.
                                            detail.PKGS = Convert.ToInt32(moyi);
                                        }
                                        catch { detail.PKGS = 0; }
                                    }
                                    if (mo == 7 && asb)
                                    {
                                        try { detail.KGS = Convert.ToDecimal(moyi); }
                                        catch { detail.KGS = 0; }
                                    }
                                    if (mo == 8 && asb)
                                    {
                                        // A failed CBM parse is ignored, leaving CBM as the new
                                        // detail had it.
                                        try { detail.CBM = Convert.ToDecimal(moyi); }
                                        catch { }
                                    }
                                    mo++;
                                }
                                if (asb)
                                    mark.Add(detail);
                            }
                            index++;
                        }
                    }
                    // Kept rows go through SumBodyList, and Data is set even when the list is
                    // empty.
                    mark = SumBodyList(mark);
                    r.Data = mark.ToList();
                }
            }
            catch
            {
                // Any failure, whether a request or a malformed cell, returns Success false with
                // the fixed message and no list.
                r.Success = false;
                r.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return r;
        }
    }
}
