/*
 * Fetches container and cargo details for a bill of lading from several port web sites and turns
 * the returned HTML into detail records. It can also hand back the page itself for display. The
 * four list methods take the same path: fetch a page; if isweb is set, rewrite relative asset
 * paths and return the HTML string; otherwise cut one table out of the HTML, walk it row by row
 * and cell by cell, and map column positions to fields on MsOpSeaeDetail. That list then goes
 * through SumBodyList and is stored in the DBResult. The BILL and vessel methods only trim a
 * fetched page and return it as HTML. GetNewCustStatus picks one customs-status entry from
 * several, favouring later entries that show more clearances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.DAL;
using System.Net;
using System.Data.SqlClient;
using System.Web.Configuration;
using CalbeRo.MvcShipping.DAL.GetQingdaoPort;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        /*海关提前报备数据提取 begin*/
        /// <summary>
        /// 青岛新北码头
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetXINBADACTNList(string mblno, string bsno, bool isweb = false)
        {
            // Success starts true and only the catch block sets it false, so a page that lacks the
            // expected table still returns success with an empty list.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // The bill number is sent as the tdh field. The fetch and all the string cutting
                // below sit inside one try, so any exception from the request or from a failed
                // index lookup gives the generic failure message instead of partial data.
                string html = MsGetQingdaoPortDAL.GetHtmlData2("http://www.qingdaoportec.net/spcll/spclltdList.action", "btnQueryBill=&tdh=" + mblno);

                // With isweb, Data holds the raw page as a string rather than a detail list.
                // Relative stylesheet and script paths are rewritten to absolute addresses on the
                // source host so the page still renders when served from this application. Callers
                // must know which flag they passed to know which type Data holds.
                if (isweb == true)
                {
                    html = html.Replace("/spcll/style.css", "http://www.qingdaoportec.net/spcll/style.css");
                    html = html.Replace("/spcll/layout.css", "http://www.qingdaoportec.net/spcll/layout.css");
                    html = html.Replace("/spcll/maxheight.js", "http://www.qingdaoportec.net/spcll/maxheight.js");
                    html = html.Replace("/gxcz/common/css/Style.css", "http://www.qingdaoportec.net/gxcz/common/css/Style.css");
                    html = html.Replace("/gxcz/common/css/Styletit.css", "http://www.qingdaoportec.net/gxcz/common/css/Styletit.css");
                    dbResult.Data = html;
                }
                else
                {

                    //第一段数据
                    string strDataOne = GetDataHtmlList(html, "集货动态", "</table>");
                    // Only the text between the first section heading and the next closing table
                    // tag is parsed. An empty slice skips this table, and the second table is
                    // still read.
                    if (strDataOne != "")
                    {
                        //表明没读到值便不开启循环操作
                        int index = 1;
                        // strPKG is declared outside the row loop. It carries column 2 forward to
                        // column 3 of the same row, and a row that ends before column 2 reuses the
                        // previous row's value.
                        string strPKG = "";
                        // Each pass cuts one row off the front of the slice. For
                        // "<tr><td>A</td></tr><tr>…", "</tr>" is found at 14, the row takes the
                        // first 19 characters including the closing tag, and the remainder is kept
                        // for the next pass.
                        while (strDataOne.IndexOf("</tr>") >= 0)
                        {
                            int lenth = strDataOne.IndexOf("</tr>");
                            string strData = strDataOne.Substring(0, lenth + 5);
                            strDataOne = strDataOne.Substring(lenth + 5, strDataOne.Length - lenth - 5);
                            // Drops everything up to and including the first "<tr>", then the
                            // closing "</tr>", leaving only the cell markup of this row.
                            strData = strData.Remove(0, strData.IndexOf("<tr>") + 4);
                            strData = strData.Remove(strData.IndexOf("</tr>"), 5);
                            // isIn numbers the cells from 1, and each branch below ties a column
                            // position to a field. The mapping depends entirely on the remote
                            // table keeping its column order.
                            int isIn = 1;
                            // Row 1 is the heading row. It is consumed from the slice but never
                            // turned into a record.
                            if (index != 1)
                            {
                                Models.MsOpSeae.MsOpSeaeDetail _mode = new Models.MsOpSeae.MsOpSeaeDetail();
                                _mode.BSNO = bsno;
                                // Each record stands for one container, so CTNNUM is always 1
                                // here.
                                _mode.CTNNUM = 1;
                                // Cell trace: "<td class=x>ABC</td>" is cut after "</td>", the
                                // closing tag is removed, then everything up to the first ">" is
                                // removed, leaving "ABC".
                                while (strData.IndexOf("<td") >= 0)
                                {
                                    int length = strData.IndexOf("</td>");
                                    string value = strData.Substring(0, length + 5);
                                    strData = strData.Substring(length + 5, strData.Length - length - 5);
                                    if (value.IndexOf("</td>") > -1)
                                    {
                                        value = value.Remove(value.IndexOf("</td>"), 5);
                                    }
                                    value = value.Remove(0, value.IndexOf(">") + 1);
                                    if (isIn == 1)
                                    {
                                        // The container number in column 1 sits inside two more
                                        // opening tags. Each cut up to ">" drops one of them, and
                                        // a closing anchor tag is removed if one is present.
                                        value = value.Remove(0, value.IndexOf(">") + 1);
                                        value = value.Remove(0, value.IndexOf(">") + 1);
                                        if (value.IndexOf("</a>") > -1)
                                        {
                                            value = value.Remove(value.IndexOf("</a>"), 4);
                                        }
                                        _mode.CNTRNO = value;
                                    }
                                    else if (isIn == 2)
                                    {
                                        //返回的这个值可能为空，如果为空则返回的value为“”，此环节不可用
                                        strPKG = value;
                                    }
                                    else if (isIn == 3)
                                    {
                                        // CTNALL joins columns 2 and 3 with no separator, so "20"
                                        // and "GP" become "20GP".
                                        _mode.CTNALL = strPKG + value;
                                    }
                                    else if (isIn == 5)
                                    {
                                        _mode.SEALNO = value;
                                    }
                                    else if (isIn == 4)
                                    {
                                        // Column 4 is parsed as tare weight with the current
                                        // culture. Empty or non-numeric text makes
                                        // Convert.ToDecimal throw, and the catch turns that into
                                        // 0.
                                        try
                                        {
                                            _mode.TAREWEIGHT = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.TAREWEIGHT = 0;
                                        }
                                    }
                                    // KGS and PKGS are reset to zero on every cell, so records
                                    // from this first table never carry quantities.
                                    _mode.KGS = 0;
                                    _mode.PKGS = 0;
                                    isIn += 1;
                                }
                                bodylist.Add(_mode);
                            }
                            index += 1;
                        }

                    }

                    //第二段数据
                    strDataOne = GetDataHtmlList(html, "实际装货信息", "</table>");
                    // The second table is cut and walked the same way. Its rows become separate
                    // records carrying packages, weight and volume but no seal or size. They are
                    // appended to the same list, so one container can appear once from each table.
                    if (strDataOne != "")
                    {
                        //表明没读到值便不开启循环操作
                        int index = 1;
                        while (strDataOne.IndexOf("</tr>") >= 0)
                        {
                            int lenth = strDataOne.IndexOf("</tr>");
                            string strData = strDataOne.Substring(0, lenth + 5);
                            strDataOne = strDataOne.Substring(lenth + 5, strDataOne.Length - lenth - 5);
                            strData = strData.Remove(0, strData.IndexOf("<tr>") + 4);
                            strData = strData.Remove(strData.IndexOf("</tr>"), 5);
                            int isIn = 1;

                            if (index != 1)
                            {
                                Models.MsOpSeae.MsOpSeaeDetail _mode = new Models.MsOpSeae.MsOpSeaeDetail();
                                _mode.BSNO = bsno;
                                _mode.CTNNUM = 1;
                                while (strData.IndexOf("<td") >= 0)
                                {
                                    int length = strData.IndexOf("</td>");
                                    string value = strData.Substring(0, length + 5);
                                    strData = strData.Substring(length + 5, strData.Length - length - 5);
                                    if (value.IndexOf("</td>") > -1)
                                    {
                                        value = value.Remove(value.IndexOf("</td>"), 5);
                                    }
                                    value = value.Remove(0, value.IndexOf(">") + 1);
                                    if (isIn == 1)
                                    {
                                        value = value.Remove(0, value.IndexOf(">") + 1);
                                        value = value.Remove(0, value.IndexOf(">") + 1);
                                        if (value.IndexOf("</a>") > -1)
                                        {
                                            value = value.Remove(value.IndexOf("</a>"), 4);
                                        }
                                        _mode.CNTRNO = value;
                                    }
                                    else if (isIn == 3)
                                    {
                                        // Convert.ToInt32 rejects decimal text such as "12.0" as
                                        // well as blanks, and either case leaves PKGS at 0.
                                        try
                                        {
                                            _mode.PKGS = Convert.ToInt32(value);
                                        }
                                        catch
                                        {
                                            _mode.PKGS = 0;
                                        }
                                    }
                                    else if (isIn == 4)
                                    {
                                        try
                                        {
                                            _mode.KGS = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.KGS = 0;
                                        }
                                    }
                                    else if (isIn == 5)
                                    {
                                        try
                                        {
                                            _mode.CBM = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.CBM = 0;
                                        }
                                    }
                                    isIn += 1;
                                }
                                bodylist.Add(_mode);
                            }
                            index += 1;
                        }

                    }
                    // Records from both tables go through SumBodyList together, and its result
                    // replaces the list. Data receives the list produced by ToList.
                    bodylist = SumBodyList(bodylist);
                    dbResult.Data = bodylist.ToList();
                }
            }
            catch
            {
                // Any exception ends up here, including a failed request or an index of -1 during
                // cutting. Data is then left unset and only the message describes the failure.
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;
        }


        /// <summary>
        /// 提取TCP其他港区集装箱
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetQQCTCTNList(string mblno, string bsno, bool isweb = false)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // A plain GET whose query string carries a fixed parameter followed by the bill
                // number. The response body is decoded as UTF-8.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();

                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.qqct.com.cn/cn/yewuxinxi_02_02.aspx?Panel=13&paramstr=strMTJCKHW%3d" + mblno,
                    Encoding = System.Text.Encoding.UTF8,
                    Host = "www.qqct.com.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get"
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);

                string html = result.Html;

                // Same display path as the first method; only the stylesheet reference needs
                // rewriting on this site.
                if (isweb == true)
                {
                    html = html.Replace("css_js/cnnetstars.css", "http://www.qqct.com.cn/css_js/cnnetstars.css");
                    dbResult.Data = html;
                }
                else
                {
                    //第一段数据
                    string strDataOne = GetDataHtmlList(html, "tableGrid", "</table>");

                    // The grid is located by its marker text up to the next closing table tag. An
                    // empty slice leaves the list empty but still successful.
                    if (strDataOne != "")
                    {
                        //表明没读到值便不开启循环操作
                        int index = 1;
                        while (strDataOne.IndexOf("</tr>") >= 0)
                        {
                            int lenth = strDataOne.IndexOf("</tr>");
                            string strData = strDataOne.Substring(0, lenth + 5);
                            strDataOne = strDataOne.Substring(lenth + 5, strDataOne.Length - lenth - 5);
                            strData = strData.Remove(0, strData.IndexOf("<tr>") + 4);
                            strData = strData.Remove(strData.IndexOf("</tr>"), 5);
                            int isIn = 1;
                            string POLMB = "";
                            //标题
                            if (index != 1)
                            {
                                Models.MsOpSeae.MsOpSeaeDetail _mode = new Models.MsOpSeae.MsOpSeaeDetail();
                                _mode.BSNO = bsno;
                                _mode.CTNNUM = 1;
                                while (strData.IndexOf("<td") >= 0)
                                {
                                    int length = strData.IndexOf("</td>");
                                    string value = strData.Substring(0, length + 5);
                                    strData = strData.Substring(length + 5, strData.Length - length - 5);
                                    // Here the closing cell tag is removed without a check. A cell
                                    // lacking "</td>" makes IndexOf return -1, Remove throws, and
                                    // the whole call reports failure.
                                    value = value.Remove(value.IndexOf("</td>"), 5);
                                    value = value.Remove(0, value.IndexOf(">") + 1);
                                    if (isIn == 1)
                                    {
                                        // The first cell has one extra wrapping tag, so a single
                                        // additional cut exposes the container number.
                                        value = value.Remove(0, value.IndexOf(">") + 1);
                                        _mode.CNTRNO = value;
                                    }
                                    else if (isIn == 3)
                                    {
                                        // Column 3 is passed over: SEALNO is always set empty for
                                        // this site.
                                        _mode.SEALNO = "";
                                    }
                                    else if (isIn == 5)
                                    {
                                        // Column 5 is stored unchanged as CTNALL.
                                        _mode.CTNALL = value;
                                    }
                                    else if (isIn == 11)
                                    {
                                        try
                                        {
                                            // Column 11 supplies the weight. Unparseable text
                                            // gives 0.
                                            _mode.KGS = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.KGS = 0;
                                        }
                                    }
                                    // PKGS and CBM are forced to zero because this grid supplies
                                    // neither.
                                    _mode.PKGS = 0;
                                    _mode.CBM = 0;
                                    isIn += 1;
                                }
                                bodylist.Add(_mode);
                            }
                            index += 1;
                        }
                    }
                    bodylist = SumBodyList(bodylist);
                    dbResult.Data = bodylist.ToList();
                }
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;
        }

        /// <summary>
        /// 提取润海
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetRUNHAICTNList(string mblno, string bsno, bool isweb = false)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();

                // The bill number goes in the billNo field. Encoding is null, so choosing the
                // response encoding is left to the helper.
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.qingdaoportec.net/rhtdList.action?billNo=" + mblno,
                    Encoding = null,
                    Host = "www.qingdaoportec.net",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get"
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);

                if (isweb == true)
                {
                    string html = result.Html;
                    html = html.Replace("/rh/common/css/css.css", "http://www.qingdaoportec.net/rh/common/css/css.css");
                    html = html.Replace("/rh/common/js/sw.js", "http://www.qingdaoportec.net/rh/common/js/sw.js");
                    html = html.Replace("/common/js/jquery.js", "http://www.qingdaoportec.net/common/js/jquery.js");
                    html = html.Replace("/jsp/authImg.jsp", "http://www.qingdaoportec.net/jsp/authImg.jsp");
                    dbResult.Data = html;
                }
                else
                {
                    string html = result.Html;
                    // An empty body skips parsing and still yields success with an empty list
                    // after SumBodyList.
                    if (html != "")
                    {
                        int zlen = html.Length;//第一步
                        string str = "船名";
                        // The slice starts 198 characters before the label: with the label at
                        // 1000, indexnoff is 800 and the cut begins at 802. This takes in the
                        // start of the row that holds the label. If the label is missing or lies
                        // within the first 198 characters, the start is negative, Substring
                        // throws, and the catch reports failure.
                        int indexnoff = html.IndexOf(str) - 200;
                        html = html.Substring(indexnoff + str.Length, zlen - indexnoff - str.Length);//第二步 
                        int indexend = html.IndexOf("</table>");
                        // The slice is cut at the first closing table tag. When that tag is absent
                        // (-1) or sits at position 0, the rest of the page is kept.
                        if (indexend != -1 && indexend != 0)
                        {
                            html = html.Substring(0, indexend);
                        }
                        //表明没读到值便不开启循环操作
                        int index = 1;
                        // Rows are stepped through exactly as in the first method, and the heading
                        // row is skipped again.
                        while (html.IndexOf("</tr>") >= 0)
                        {
                            int lenth = html.IndexOf("</tr>");
                            string strData = html.Substring(0, lenth + 5);
                            html = html.Substring(lenth + 5, html.Length - lenth - 5);
                            strData = strData.Remove(0, strData.IndexOf("<tr>") + 4);
                            strData = strData.Remove(strData.IndexOf("</tr>"), 5);
                            int isIn = 1;
                            //标题
                            if (index != 1)
                            {
                                Models.MsOpSeae.MsOpSeaeDetail _mode = new Models.MsOpSeae.MsOpSeaeDetail();
                                _mode.BSNO = bsno;
                                _mode.CTNNUM = 1;
                                while (strData.IndexOf("<td") >= 0)
                                {
                                    int length = strData.IndexOf("</td>");
                                    string value = strData.Substring(0, length + 5);
                                    strData = strData.Substring(length + 5, strData.Length - length - 5);
                                    value = value.Remove(value.IndexOf("</td>"), 5);
                                    value = value.Remove(0, value.IndexOf(">") + 1);
                                    // Non-breaking-space entities are removed, so blank cells
                                    // become empty strings and then convert to 0 below.
                                    value = value.Replace("&nbsp;", "");
                                    // These three text fields are cleared on every cell. Records
                                    // from this page never carry a container number, seal or size;
                                    // each data row contributes only the quantities in columns 4,
                                    // 5 and 6.
                                    _mode.CNTRNO = "";
                                    _mode.SEALNO = "";
                                    _mode.CTNALL = "";
                                    if (isIn == 4)
                                    {
                                        try
                                        {
                                            _mode.PKGS = Convert.ToInt32(value);
                                        }
                                        catch
                                        {
                                            _mode.PKGS = 0;
                                        }
                                    }
                                    if (isIn == 5)
                                    {
                                        try
                                        {
                                            _mode.KGS = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.KGS = 0;
                                        }
                                    }
                                    if (isIn == 6)
                                    {
                                        try
                                        {
                                            _mode.CBM = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.CBM = 0;
                                        }
                                    }
                                    isIn += 1;
                                }
                                bodylist.Add(_mode);
                            }
                            index += 1;
                        }

                    }

                    // Each data row is a separate quantity-only record at this point. Whatever
                    // SumBodyList returns becomes the result.
                    bodylist = SumBodyList(bodylist);
                    dbResult.Data = bodylist.ToList();

                }
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;
        }

        /// <summary>
        /// 提取其他海运
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetKEYUNCTNList(string mblno, string bsno, bool isweb = false)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // Three requests share one HttpHelper and one cookie. First a GET of the login
                // page supplies the hidden form state, then a POST performs the public login, then
                // a POST runs the bill query. The order matters because values from the first
                // response are echoed in both posts, and the cookie ties them to one server
                // session.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();

                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://203.0.113.67:8088/Login.aspx",
                    Encoding = System.Text.Encoding.UTF8,
                    Host = "203.0.113.67:8088",
                    Accept = "text/html, application/xhtml+xml, */*",
                    UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko",
                    ContentType = "text/html; charset=utf-8",
                    Cookie = "ASP.NET_SessionId=oanzqr2c1klvi0iuuykktmbo",
                    Method = "get"
                };
                // The first GET already sends a fixed session cookie, so the form state it returns
                // belongs to that session.
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);

                string str1 = result.Html;
                // The view state is the text from its field name to the next "/>". Quotes are
                // stripped, then the text after a "/" up to "/>" is kept and trimmed.
                str1 = GetDataHtmlList(str1, "__VIEWSTATE", "/>");
                str1 = str1.Replace("\"", "");
                str1 = GetDataHtmlList(str1, "/", "/>").Trim();

                string str2 = result.Html;
                // The event-validation value is extracted the same way, from the same first
                // response.
                str2 = GetDataHtmlList(str2, "__EVENTVALIDATION", "/>");
                str2 = str2.Replace("\"", "");
                str2 = GetDataHtmlList(str2, "/", "/>").Trim();
                // Builds the query form body. "%2F", an encoded slash, is placed in front of each
                // extracted value, and the bill number is inserted as-is into the bill-number
                // field.
                str1 = "ctl00_TreeView1_ExpandState=enn&ctl00_TreeView1_SelectedNode=&__EVENTTARGET=&__EVENTARGUMENT=&ctl00_TreeView1_PopulateLog=&__VIEWSTATE=%2F" + str1 + "&ctl00%24ContentPlaceHolder1%24txtTDH=" + mblno + "&ctl00%24ContentPlaceHolder1%24BtnTDH=%E6%9F%A5%E8%AF%A2&__EVENTVALIDATION=%2F" + str2;
                // '+' and '/' are percent-encoded across the whole body so the server does not
                // read '+' as a space. The "%2F" prefixes contain no raw slash, so they are not
                // encoded twice.
                str1 = str1.Replace("+", "%2B");
                str1 = str1.Replace("/", "%2F");

                // The cookie from the response is preferred. When none comes back, the fixed
                // cookie sent on the first request is reused, so both POSTs still carry a session
                // id.
                string cookie = result.Cookie;
                if (result.Cookie == null)
                {
                    cookie = "ASP.NET_SessionId=oanzqr2c1klvi0iuuykktmbo";
                }
                // The login body names the public-login control as the event target and leaves
                // username and password empty. Its view-state slot is filled with str1, which by
                // now is the whole encoded query body rather than the bare extracted state.
                string str3 = "__EVENTTARGET=LBUserPublicLogin&__EVENTARGUMENT=&__VIEWSTATE=%2F" + str1 + "&Login1%24UserName=&Login1%24Password=&__EVENTVALIDATION=%2F" + str2;
                str3 = str3.Replace("+", "%2B");
                str3 = str3.Replace("/", "%2F");

                item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://203.0.113.67:8088/Login.aspx",
                    Referer = "http://203.0.113.67:8088/Login.aspx",
                    Encoding = System.Text.Encoding.UTF8,
                    Cookie = cookie,
                    Host = "203.0.113.67:8088",
                    UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = str3,
                    Method = "POST"
                };
                // The login response replaces result but is not inspected; only its effect on the
                // server-side session is relied on.
                result = http.GetHtml(item);

                string str4 = "ctl00_TreeView1_ExpandState=enn&ctl00_TreeView1_SelectedNode=&__EVENTTARGET=&__EVENTARGUMENT=&ctl00_TreeView1_PopulateLog=&__VIEWSTATE=%2F" + str1 + "&ctl00%24ContentPlaceHolder1%24txtTDH=" + mblno + "&ctl00%24ContentPlaceHolder1%24BtnTDH=%E6%9F%A5%E8%AF%A2&__EVENTVALIDATION=%2F" + str2;
                // Each assignment to str4 starts again from str1, which is already encoded, so the
                // body posted below equals str1.
                str4 = str1.Replace("+", "%2B");
                str4 = str1.Replace("/", "%2F");
                // The query POST reuses the same cookie so it runs inside the logged-in session.
                // Encoding is null, leaving decoding to the helper.
                item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://203.0.113.67:8088/QD_CfsExportUsualTDHInfo.aspx?DbName=",
                    Referer = "http://203.0.113.67:8088/QD_CfsExportUsualTDHInfo.aspx?DbName=",
                    Encoding = null,
                    Cookie = cookie,
                    Host = "203.0.113.67:8088",
                    UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = str4,
                    Method = "POST"
                };
                result = http.GetHtml(item);

                // Same display path as the other methods; only the main stylesheet reference is
                // rewritten.
                if (isweb == true)
                {
                    string html = result.Html;
                    html = html.Replace("/App_Themes/Default/css/main.css", "http://203.0.113.67:8088/App_Themes/Default/css/main.css");
                    dbResult.Data = html;
                }
                else
                {
                    //第一段数据
                    string strDataOne = GetDataHtmlList(result.Html, "ctl00_ContentPlaceHolder1_GridView4", "</table>");
                    string strTmp = GetDataHtmlList(result.Html, "装箱信息", "</table>");

                    // Only the grid slice is walked. The heading row (index 1) is skipped as
                    // before.
                    if (strDataOne != "")
                    {
                        //表明没读到值便不开启循环操作
                        int index = 1;
                        while (strDataOne.IndexOf("</tr>") >= 0)
                        {
                            int lenth = strDataOne.IndexOf("</tr>");
                            string strData = strDataOne.Substring(0, lenth + 5);
                            strDataOne = strDataOne.Substring(lenth + 5, strDataOne.Length - lenth - 5);
                            // Unlike the other methods, the row start is matched as "<tr" plus one
                            // more character. "<tr class=r>" leaves "class=r><td>…", those
                            // leftover attributes travel into the first cell, and the extra cut
                            // there removes the remaining "<td>". A bare "<tr>" works too, because
                            // the extra cut then finds no ">" and removes nothing.
                            strData = strData.Remove(0, strData.IndexOf("<tr") + 4);
                            strData = strData.Remove(strData.IndexOf("</tr>"), 5);
                            int isIn = 1;
                            bool isOut = false;
                            if (index != 1)
                            {
                                Models.MsOpSeae.MsOpSeaeDetail _mode = new Models.MsOpSeae.MsOpSeaeDetail();
                                _mode.BSNO = bsno;
                                _mode.CTNNUM = 1;
                                while (strData.IndexOf("<td") >= 0)
                                {
                                    int length = strData.IndexOf("</td>");
                                    string value = strData.Substring(0, length + 5);
                                    strData = strData.Substring(length + 5, strData.Length - length - 5);
                                    value = value.Remove(value.IndexOf("</td>"), 5);
                                    value = value.Remove(0, value.IndexOf(">") + 1);
                                    // Column 1 decides whether the row is kept. A
                                    // non-breaking-space entity marks a blank row, and every later
                                    // column is ignored for it.
                                    if (isIn == 1)
                                    {
                                        value = value.Remove(0, value.IndexOf(">") + 1);
                                        if (value == "&nbsp;")
                                        {
                                            isOut = false;
                                        }
                                        else
                                        {
                                            isOut = true;
                                        }
                                    }
                                    // Columns 3 to 8 map, in order, to container number, seal,
                                    // size text, packages, weight and volume, and only for kept
                                    // rows.
                                    if (isIn == 3 && isOut)
                                    {
                                        //返回的这个值可能为空，如果为空则返回的value为“”，此环节不可用
                                        _mode.CNTRNO = value;
                                    }
                                    if (isIn == 4 && isOut)
                                    {
                                        _mode.SEALNO = value;
                                    }
                                    if (isIn == 5 && isOut)
                                    {
                                        // Apostrophes are stripped from the size text before it is
                                        // stored.
                                        _mode.CTNALL = value.Replace("'", "");
                                    }

                                    if (isIn == 6 && isOut)
                                    {
                                        try
                                        {
                                            _mode.PKGS = Convert.ToInt32(value);
                                        }
                                        catch
                                        {
                                            _mode.PKGS = 0;
                                        }
                                    }
                                    if (isIn == 7 && isOut)
                                    {
                                        try
                                        {
                                            _mode.KGS = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                            _mode.KGS = 0;
                                        }
                                    }
                                    if (isIn == 8 && isOut)
                                    {
                                        try
                                        {
                                            // A failed volume parse leaves CBM as the model's
                                            // default instead of setting 0, unlike the other
                                            // numeric columns.
                                            _mode.CBM = Convert.ToDecimal(value);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    isIn += 1;
                                }
                                // Rows whose first cell was blank produce no record, even though a
                                // record object was built for them.
                                if (isOut) bodylist.Add(_mode);
                            }
                            index += 1;
                        }

                    }

                    bodylist = SumBodyList(bodylist);
                    dbResult.Data = bodylist.ToList();
                }
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;
        }

        /*海关提前报备数据提取 end*/
        

        /// <summary>
        /// TCP(青岛) 提前报备查询运单-BILL（专项）港区内集装箱
        /// </summary>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetQQCTBILL(string mblno, string bsno)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // The bill number is sent as tdh, and relative asset paths are made absolute. The
                // method returns trimmed page HTML rather than a detail list.
                string html = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/qqct/dpcx/qqctDp.jsp", "tdh=" + mblno, "2");
                html = html.Replace("/common/css/style2009.css", "http://www.qingdaoport.net/common/css/style2009.css");
                html = html.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                html = html.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                html = html.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                html = html.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");
                // Removes from the first "<table" through the tbody/table closing marker. The
                // marker is 18 characters long, so the +20 also drops the two characters after it.
                // If either marker is missing, IndexOf gives -1, Remove throws, and the call
                // reports failure.
                int ifrom = html.IndexOf("<table");
                int ito = html.IndexOf("</TBODY>\r\n</TABLE>");
                html = html.Remove(ifrom, ito + 20 - ifrom);

                // Then removes the first form through "</form>", whose 7 characters set the +7, so
                // only the result portion of the page is returned.
                ifrom = html.IndexOf("<form");
                ito = html.IndexOf("</form>");
                html = html.Remove(ifrom, ito + 7 - ifrom);
                dbResult.Data = html;
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;
        }


        /// <summary>
        /// 提前报备查询运单-BILL（q企港区）港区内集装箱
        /// </summary>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetQQCTUBILL(string mblno, string bsno)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // Same fetch and the same two cuts as the method above, against a different query
                // page.
                string html = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/qqctu/qqctuDp.jsp", "tdh=" + mblno, "1");
                html = html.Replace("/common/css/style2009.css", "http://www.qingdaoport.net/common/css/style2009.css");
                html = html.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                html = html.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                html = html.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                html = html.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");
                int ifrom = html.IndexOf("<table");
                int ito = html.IndexOf("</TBODY>\r\n</TABLE>");
                html = html.Remove(ifrom, ito + 20 - ifrom);

                ifrom = html.IndexOf("<form");
                ito = html.IndexOf("</form>");
                html = html.Remove(ifrom, ito + 7 - ifrom);
                dbResult.Data = html;
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;

        }

        /// <summary>
        /// 提前报备查询运单-BILL（Q企通关单认定）港区内集装箱
        /// </summary>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetQQCTQQCTUBILL(string mblno, string bsno)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // This page takes the bill number in the val field along with s_type=0. The table
                // cut is the same as above.
                string html = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/qqct/dpcx/hgfx.jsp", "val=" + mblno + "&s_type=0", "1");
                html = html.Replace("/common/css/style2009.css", "http://www.qingdaoport.net/common/css/style2009.css");
                html = html.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                html = html.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                html = html.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                html = html.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");

                int ifrom = html.IndexOf("<table");
                int ito = html.IndexOf("</TBODY>\r\n</TABLE>");
                html = html.Remove(ifrom, ito + 20 - ifrom);

                ifrom = html.IndexOf("<form");
                // The form tags may be written in lower or upper case, so each case is tried. If
                // neither is found, Remove throws and the call reports failure.
                if (ifrom < 0)
                {
                    ifrom = html.IndexOf("<FORM");
                }
                ito = html.IndexOf("</form>");
                if (ito < 0) ito = html.IndexOf("</FORM>");
                html = html.Remove(ifrom, ito + 7 - ifrom);
                dbResult.Data = html;
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;

        }

        /// <summary>
        /// 通过船名航次提取全部箱船名航次信息
        /// 主要用于场站提柜派柜后，对所有柜量的查询
        /// </summary>
        public static HcUtility.Comm.DBResult GetQDVESSEL(string vessel, string voyno)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            dbResult.Success = true;
            List<Models.MsOpSeae.MsOpSeaeDetail> bodylist = new List<Models.MsOpSeae.MsOpSeaeDetail>();
            try
            {
                // Queries by vessel name and voyage number instead of bill number. The values are
                // inserted into the body without escaping.
                string html = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/ship/shipcx.jsp", "vessel_name=" + vessel + "&voyage_number=" + voyno, "1");
                html = html.Replace("/common/js/jQuery/jquery-1.2.1.pack.js", "http://www.qingdaoport.net/common/js/jQuery/jquery-1.2.1.pack.js");
                html = html.Replace("/common/js/jQuery/jquery.autocomplete.js", "http://www.qingdaoport.net/common/js/jQuery/jquery.autocomplete.js");
                html = html.Replace("/common/js/jQuery/jquery.autocomplete.css", "http://www.qingdaoport.net/common/js/jQuery/jquery.autocomplete.css");
                html = html.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                html = html.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                html = html.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                html = html.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");

                // Same table and form cuts as the bill pages, so this page must contain both
                // markers or the call fails.
                int ifrom = html.IndexOf("<table");
                int ito = html.IndexOf("</TBODY>\r\n</TABLE>");
                html = html.Remove(ifrom, ito + 20 - ifrom);

                ifrom = html.IndexOf("<form");
                ito = html.IndexOf("</form>");
                html = html.Remove(ifrom, ito + 7 - ifrom);

                dbResult.Data = html;
            }
            catch
            {
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return dbResult;

        }


        #region 接单状态
        /// <summary>
        /// 当多联运单时，需显式最新一条记录
        /// </summary>
        /// <returns></returns>
        public static Models.MsOpSeaeBill.MsOpSeaeCustomStatus GetNewCustStatus(List<Models.MsOpSeaeBill.MsOpSeaeCustomStatus> bodylist)
        {
            // A single entry is returned as it is. An empty list skips the loop and returns a new
            // empty status. A null list throws before anything runs.
            if (bodylist.Count == 1) return bodylist[0];
            //声明对象
            Models.MsOpSeaeBill.MsOpSeaeCustomStatus objNew = new Models.MsOpSeaeBill.MsOpSeaeCustomStatus();
            //声明集合
            List<Models.MsOpSeaeBill.MsOpSeaeCustomStatus> listCustom = bodylist;
            // 标题
            int ind = 1;
            bool IsOut = false;
            // The first entry seeds the candidate. A later entry replaces it when it shows a load,
            // bill or customs clearance the candidate lacks, or otherwise when its LOADCLEARSTR is
            // not empty.
            foreach (Models.MsOpSeaeBill.MsOpSeaeCustomStatus item in bodylist)
            {
                // IsOut is reset for each entry, so one entry's decision never carries over to the
                // next.
                IsOut = false;
                if (ind == 1) objNew = item;
                else
                {
                    // 提货单
                    if (item.ISLOADCLEAR && !objNew.ISLOADCLEAR) IsOut = true;

                    //海关
                    if (item.ISBILLCLEAR && !objNew.ISBILLCLEAR) IsOut = true;

                    if (item.ISCUSTOMCLEAR && !objNew.ISCUSTOMCLEAR) IsOut = true;

                    // The LOADCLEARSTR fallback applies even to an entry with fewer clearances,
                    // and a null value also counts because null differs from "".
                    if (!IsOut)
                        if (item.LOADCLEARSTR != "") IsOut = true;
                    // Trace: A has no flags and an empty LOADCLEARSTR; B has ISBILLCLEAR and
                    // replaces A; C has no flags but LOADCLEARSTR "x" and replaces B. The result
                    // is C.
                    if (IsOut) objNew = item;
                }
                ind += 1;
            }

            // The returned object is one of the list's own entries whenever the list has at least
            // one item.
            return objNew;
        }
        #endregion


    }
}
