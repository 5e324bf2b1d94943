/*
 * Fetches a bill of lading's container rows from three terminals and maps them onto MsOpSeaeDetail
 * records. For each terminal there are two routes: a web-service call whose XML reply is
 * deserialized into a per-terminal type, and a scrape of the terminal's HTML query page. Every
 * method starts a DBResult with Success true and builds a local list. Any exception in the try
 * block sets Success false with a fixed message. The list passes through SumBodyList before a copy
 * is stored in Data. With isweb true, the scraping methods return the page HTML with its
 * stylesheet path made absolute instead of parsed rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HcUtility.Comm;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using DotNet4.Utilities;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 杰丰箱单信息-接口获取
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult GetJIEFENGCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Success is cleared only by the catch, so a reply that yields no rows still reports
            // success and carries an empty list.
            DBResult rest = new DBResult();
            rest.Success = true;
            #region
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();
            try
            {
                #region 获取杰丰码头箱单信息
                string webserviceurl = "http://ws.jetty-a.example/PortWS/Service.asmx";        //杰丰码头数据接口   
                string functionname = "GetBLNoInfo";
                // The service takes a single argument, the bill number.
                object[] methodparms = new object[1];
                methodparms[0] = mblno;
                // The method is invoked by name at run time and its return value is read through
                // ToString, so a null return throws into the catch below.
                object obj = InvokeWebService.WebServiceHelper.InvokeWebService(webserviceurl, functionname, methodparms);
                StringReader sr = new StringReader(obj.ToString());
                // The XML must match the shape of the JIEFENG class. If the root or element names
                // differ, Deserialize throws and the whole call reports failure.
                XmlSerializer serizer = new XmlSerializer(typeof(CalbeRo.MvcShipping.DAL.YARDCTNXML.JIEFENG));
                var ds = (CalbeRo.MvcShipping.DAL.YARDCTNXML.JIEFENG)serizer.Deserialize(sr);
                if (ds != null)
                {
                    // ds.ds holds one entry per container record. If it is null, the foreach
                    // throws into the catch.
                    foreach (var m in ds.ds)
                    {
                        MsOpSeaeDetail bdo = new MsOpSeaeDetail();
                        bdo.CNTRNO = m.CNTRNO;
                        bdo.SEALNO = m.SEALNO;
                        // CTNALL joins the size and type strings, so "20" and "GP" give "20GP". A
                        // null part counts as empty in string concatenation.
                        bdo.CTNALL = m.CNTRSIZE + m.CNTRTYPE;
                        // An empty quantity is skipped and PKGS keeps its default. A null string
                        // converts to 0. Non-numeric text, or a number above 32767 for Int16,
                        // throws and is swallowed, leaving the field unset.
                        try { if (m.CARGOQTY != "") bdo.PKGS = Convert.ToInt16(m.CARGOQTY); }
                        catch { }
                        // Weight and volume follow the same rule and are parsed with
                        // Convert.ToDecimal under the current culture.
                        try { if (m.CARGOWEIGHT != "") bdo.KGS = Convert.ToDecimal(m.CARGOWEIGHT); }
                        catch { }
                        try { if (m.CARGOVOLUME != "") bdo.CBM = Convert.ToDecimal(m.CARGOVOLUME); }
                        catch { }
                        ctnlist.Add(bdo);
                    }
                }
                #endregion
            }
            catch
            {
                // The exception detail is discarded. Rows added before the failure stay in ctnlist
                // and are still summed and returned, alongside Success false.
                rest.Success = false;
                rest.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            #endregion
            // SumBodyList runs on both success and failure. ToList hands Data a new list, so later
            // changes to ctnlist do not reach it.
            ctnlist = SumBodyList(ctnlist);
            rest.Data = ctnlist.ToList();
            return rest;
        }
        
        /// <summary>
        /// 杰丰箱单信息-网站爬取数据
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb">是否返回网站原html内容</param>
        /// <returns></returns>
        public static DBResult GetJIEFENGWEBCTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult rest = new DBResult();
            rest.Success = true;
            #region
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();
            try
            {
                #region 获取杰丰码头箱单信息
                // This page is fetched with a plain GET and no session cookie. The bill number is
                // appended to the query string as it is.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.jetty-b.example/Search/YD_BLQueryGrid.aspx?blno=" + mblno,
                    Encoding = null,
                    Host = "www.jetty-b.example",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get"
                };
                // In web mode this first response is the one returned.
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                #region
                string souhtml = "";
                // Web mode rewrites the relative stylesheet path to an absolute one so the page
                // renders outside the site. Data then holds a string, not a list.
                if (isweb)
                {
                    souhtml = result.Html;
                    souhtml = souhtml.Replace("../css/sheet.css", "http://www.jetty-b.example/css/sheet.css");
                    rest.Data = souhtml;
                }
                else
                {
                    // The list branch fetches the same page a second time and parses only this
                    // second response.
                    result = http.GetHtml(item);
                    string kindpkgs = "";
                    // GetDataHtmlList is given the grid's id attribute as the start marker and
                    // "</table>" as the end marker. An empty result skips parsing and yields an
                    // empty list.
                    souhtml = GetDataHtmlList(result.Html, "id=\"Grid3\"", "</table>");
                    if (souhtml != "")
                    {
                        int j = 1;
                        // Each pass cuts off the text up to and including the next "</tr>" as one
                        // row and shortens souhtml by it. For "<tr><td>a</td></tr>tail", lindex is
                        // 14, the row is the first 19 characters and "tail" remains. The loop
                        // stops once no "</tr>" is left.
                        while (!(souhtml.IndexOf("</tr>") < 0))
                        {
                            int lindex = souhtml.IndexOf("</tr>");
                            string lcontent = souhtml.Substring(0, lindex + 5);
                            souhtml = souhtml.Substring(lindex + 5, souhtml.Length - lindex - 5);
                            // This page expects a bare "<tr>" opening tag. After these two
                            // removals, lcontent holds only the row's cell markup.
                            lcontent = lcontent.Remove(0, lcontent.IndexOf("<tr>") + 4);
                            lcontent = lcontent.Remove(lcontent.IndexOf("</tr>"), 5);
                            int i = 1;
                            // j counts rows from 1, so the first row, the grid header, produces no
                            // record.
                            if (j != 1)
                            {
                                #region
                                MsOpSeaeDetail ctn = new MsOpSeaeDetail();
                                ctn.BSNO = bsno;
                                ctn.CTNNUM = 1;
                                bool goon = false;
                                // Cells are consumed left to right and i is the 1-based column
                                // number, so the field mapping depends entirely on column order.
                                while (!(lcontent.IndexOf("<td") < 0))
                                {
                                    int aindex = lcontent.IndexOf("</td>");
                                    string acontent = lcontent.Substring(0, aindex + 5);
                                    lcontent = lcontent.Substring(aindex + 5, lcontent.Length - aindex - 5);
                                    acontent = acontent.Remove(acontent.IndexOf("</td>"), 5);
                                    // The cell text is what lies between the first ">" and
                                    // "</td>". For example, "<td class=x>ABCU1234567</td>" gives
                                    // "ABCU1234567".
                                    acontent = acontent.Remove(0, acontent.IndexOf(">") + 1);
                                    #region
                                    if (i == 1)
                                    {
                                        // Column 1 is stripped through one more ">" before the
                                        // comparison. A row whose first cell reads as the totals
                                        // link sets goon false and is dropped.
                                        acontent = acontent.Remove(0, acontent.IndexOf(">") + 1);
                                        if (acontent == "<a>合计</a>")
                                            goon = false;
                                        else
                                            goon = true;
                                    }
                                    if (i == 2)
                                    {
                                        ctn.CNTRNO = acontent;
                                    }
                                    // Cell 3 is read before cell 4 and held in kindpkgs. An
                                    // "&nbsp;" here marks a row without a container and cancels
                                    // the goon flag set by cell 1, so cell 1 must keep being
                                    // checked first.
                                    if (i == 3)
                                    {
                                        kindpkgs = acontent;
                                        if (kindpkgs == "&nbsp;")
                                            goon = false;
                                    }
                                    if (i == 4)
                                    {
                                        // Column 4 comes first and the column 3 text held in
                                        // kindpkgs is appended. A "20" in column 4 with "GP" in
                                        // column 3 gives "20GP".
                                        ctn.CTNALL = acontent + kindpkgs;
                                    }
                                    if (i == 5)
                                    {
                                        ctn.SEALNO = acontent;
                                    }
                                    if (i == 6)
                                    {
                                        // Column 6 is parsed as Int32. On failure PKGS is set to
                                        // 0.
                                        try { ctn.PKGS = Convert.ToInt32(acontent); }
                                        catch { ctn.PKGS = 0; }
                                    }
                                    if (i == 7)
                                    {
                                        // Column 7 is copied to KINDPKGS unchanged, so a blank
                                        // cell keeps its entity text.
                                        ctn.KINDPKGS = acontent;
                                    }
                                    if (i == 8)
                                    {
                                        try { ctn.KGS = Convert.ToDecimal(acontent); }
                                        catch { ctn.KGS = 0; }
                                    }
                                    if (i == 9)
                                    {
                                        // A volume that fails to parse leaves CBM at its default
                                        // rather than setting it to 0 explicitly, as KGS does.
                                        try { ctn.CBM = Convert.ToDecimal(acontent); }
                                        catch { }
                                    }
                                    #endregion
                                    i++;
                                }
                                // Only rows still flagged after every cell is read are kept, which
                                // drops the totals row and rows without a container.
                                if (goon)
                                    ctnlist.Add(ctn);
                                #endregion
                            }
                            j++;
                        }
                    }
                    // Summing happens only in the list branch. Web mode returns the HTML
                    // untouched.
                    ctnlist = SumBodyList(ctnlist);
                    rest.Data = ctnlist.ToList();
                }
                #endregion
                
                #endregion
            }
            catch
            {
                // If web mode fails, Data is never assigned and only the message is returned.
                rest.Success = false;
                rest.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            #endregion
            return rest;
        }
        
        /// <summary>
        /// 路海箱单信息-接口获取
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult GetLUHAICTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult rest = new DBResult();
            rest.Success = true;
            #region
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();
            try
            {
                #region 获取路海码头箱单信息
                // The second terminal's service is called the same way, with the bill number as
                // its single argument.
                string webserviceurl = "http://ws.jetty-c.example:8190/WebServiceTest/services/myService";        //路海码头数据接口   
                string functionname = "CntrMess";
                object[] methodparms = new object[1];
                methodparms[0] = mblno;
                object obj = InvokeWebService.WebServiceHelper.InvokeWebService(webserviceurl, functionname, methodparms);
                StringReader sr = new StringReader(obj.ToString());
                // The DAYA reply uses its own field names: CTNNO, CTNSZ and CTNTP, ALKWGT for
                // weight, ALCUBAGE for volume and ECTNWT for tare.
                XmlSerializer serizer = new XmlSerializer(typeof(CalbeRo.MvcShipping.DAL.YARDCTNXML.DAYA));
                var ds = (CalbeRo.MvcShipping.DAL.YARDCTNXML.DAYA)serizer.Deserialize(sr);
                if (ds != null)
                {
                    foreach (var m in ds.ds)
                    {
                        MsOpSeaeDetail bdo = new MsOpSeaeDetail();
                        bdo.CNTRNO = m.CTNNO;
                        bdo.SEALNO = m.SEALNO;
                        bdo.CTNALL = m.CTNSZ + m.CTNTP;
                        try { if (m.PKGS != "") bdo.PKGS = Convert.ToInt16(m.PKGS); }
                        catch { }
                        try { if (m.ALKWGT != "") bdo.KGS = Convert.ToDecimal(m.ALKWGT); }
                        catch { }
                        try { if (m.ALCUBAGE != "") bdo.CBM = Convert.ToDecimal(m.ALCUBAGE); }
                        catch { }
                        // This service also supplies the tare weight, under the same empty-skip
                        // and swallow-on-failure rule as the other numbers.
                        try { if (m.ECTNWT != "") bdo.TAREWEIGHT = Convert.ToDecimal(m.ECTNWT); }
                        catch { }
                        ctnlist.Add(bdo);
                    }
                }
                #endregion
            }
            catch
            {
                rest.Success = false;
                rest.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            #endregion
            // As with the first service, partial rows survive a failure and are summed and
            // returned.
            ctnlist = SumBodyList(ctnlist);
            rest.Data = ctnlist.ToList();
            return rest;
        }

        /// <summary>
        /// 路海箱单信息-网站爬取数据
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb">是否返回网站原始内容</param>
        /// <returns></returns>
        public static DBResult GetLUHAIWEBCTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult rest = new DBResult();
            rest.Success = true;
            #region
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> tarlist = new List<MsOpSeaeDetail>();
            try
            {
                #region 获取路海码头箱单信息
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                // The login request is sent with an empty cookie string. The cookie it returns is
                // what the query request sends.
                string cookiestr = "";
                // The first POST logs in with fixed form fields. The button value is sent already
                // percent-encoded.
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://203.0.113.15:8086/root/jsp/mainframe.jsp",
                    Referer = "http://203.0.113.15:8086/root/jsp/",
                    Encoding = null,
                    Cookie = cookiestr,
                    Host = "203.0.113.15:8086",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "strlogname=guest&strpwd=guest&submit1=+%B5%C7%C2%BC+",
                    Method = "POST"
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                // The query below reuses the login's cookie, so these two requests must run in
                // this order on the same HttpHelper.
                cookiestr = result.Cookie;
                item = new HttpItem()
                {
                    URL = "http://203.0.113.15:8086/root/jsp/search/search0402.jsp",
                    Referer = "http://203.0.113.15:8086/root/jsp/search/search0402.jsp",
                    Encoding = null,
                    Cookie = cookiestr,
                    Host = "203.0.113.15:8086",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "BillNo=" + mblno + "&submit1=+%B2%E9%D5%D2+",
                    Method = "POST"
                };
                // The bill number travels in the BillNo form field of the query POST.
                result = http.GetHtml(item);
                #region
                string souhtml = "";
                if (isweb)
                {
                    souhtml = result.Html;
                    // Only the relative stylesheet path is rewritten for display outside the site.
                    souhtml = souhtml.Replace("../css/sheet.css", "http://203.0.113.15:8086/css/sheet.css");
                    rest.Data = souhtml;
                }
                else
                {
                    // After the "table5" marker, the first "</tr>" is removed and the text is cut
                    // through the first two ">", so the header does not end as a row of its own.
                    // If the table is not found, IndexOf returns -1 and Remove throws, so the call
                    // ends in the catch rather than returning an empty list.
                    souhtml = GetDataHtmlList(result.Html, "table5", "</table>");
                    souhtml = souhtml.Remove(souhtml.IndexOf("</tr>"), 5);
                    souhtml = souhtml.Remove(0, souhtml.IndexOf(">") + 1);
                    souhtml = souhtml.Remove(0, souhtml.IndexOf(">") + 1);
                    string sizestr = "";
                    if (souhtml != "")
                    {
                        int j = 1;
                        while (!(souhtml.IndexOf("</tr>") < 0))
                        {
                            int lindex = souhtml.IndexOf("</tr>");
                            string lcontent = souhtml.Substring(0, lindex + 5);
                            souhtml = souhtml.Substring(lindex + 5, souhtml.Length - lindex - 5);
                            // Searching for "<tr" rather than "<tr>" accepts row tags that carry
                            // attributes. The rest of such a tag is left before the cells.
                            lcontent = lcontent.Remove(0, lcontent.IndexOf("<tr") + 3);
                            lcontent = lcontent.Remove(lcontent.IndexOf("</tr>"), 5);
                            int i = 1;
                            // goon is reset for each row, so a row is kept only by what its own
                            // first two cells contain.
                            bool goon = false;
                            // j starts at 1, so this test passes for every row. Header and blank
                            // rows are filtered by the "&nbsp;" checks instead.
                            if (j != 0)
                            {
                                #region
                                MsOpSeaeDetail ctn = new MsOpSeaeDetail();
                                ctn.BSNO = bsno;
                                ctn.CTNNUM = 1;
                                while (!(lcontent.IndexOf("<td") < 0))
                                {
                                    int aindex = lcontent.IndexOf("</td>");
                                    string acontent = lcontent.Substring(0, aindex + 5);
                                    lcontent = lcontent.Substring(aindex + 5, lcontent.Length - aindex - 5);
                                    acontent = acontent.Remove(acontent.IndexOf("</td>"), 5);
                                    acontent = acontent.Remove(0, acontent.IndexOf(">") + 1);
                                    acontent = acontent.Remove(0, acontent.IndexOf(">") + 1);
                                    // Text is taken after the second ">" and up to the next "<".
                                    // "<td><span>ABC</span></td>" becomes "<span>ABC</span>", then
                                    // "ABC</span>", then "ABC". A cell with no "<" after its text
                                    // makes this Remove throw, ending the whole call in the catch.
                                    acontent = acontent.Remove(acontent.IndexOf("<"), acontent.Length - acontent.IndexOf("<"));
                                    #region
                                    if (i == 1)
                                    {
                                        // Column 2 sets goon again after this, so the
                                        // container-number cell decides whether the row is kept.
                                        if (acontent == "&nbsp;")
                                            goon = false;
                                        else
                                            goon = true;
                                    }
                                    else if (i == 2)
                                    {
                                        ctn.CNTRNO = acontent;
                                        if (acontent == "&nbsp;")
                                            goon = false;
                                        else
                                            goon = true;
                                    }
                                    else if (i == 4)
                                    {
                                        // Column 4 is held in sizestr and prefixed to column 5,
                                        // giving CTNALL such as "40" plus "HC" as "40HC".
                                        sizestr = acontent;
                                    }
                                    else if (i == 5)
                                    {
                                        ctn.CTNALL = sizestr + acontent;
                                    }
                                    else if (i == 6)
                                    {
                                        ctn.SEALNO = acontent;
                                    }
                                    else if (i == 7)
                                    {
                                        try
                                        {
                                            // Tare comes from column 7. Unparseable text leaves
                                            // TAREWEIGHT at its default.
                                            ctn.TAREWEIGHT = Convert.ToDecimal(acontent);
                                        }
                                        catch { }
                                    }
                                    else if (i == 10)
                                    {
                                        // Columns 10, 11 and 12 give packages, weight and volume.
                                        // Packages and weight fall back to 0, while volume keeps
                                        // its default.
                                        try { ctn.PKGS = Convert.ToInt32(acontent); }
                                        catch { ctn.PKGS = 0; }
                                    }
                                    else if (i == 11)
                                    {
                                        try { ctn.KGS = Convert.ToDecimal(acontent); }
                                        catch { ctn.KGS = 0; }
                                    }
                                    else if (i == 12)
                                    {
                                        try { ctn.CBM = Convert.ToDecimal(acontent); }
                                        catch { }
                                    }
                                    #endregion
                                    i++;
                                }
                                // Header and blank rows fail the "&nbsp;" tests on columns 1 and 2
                                // and are skipped.
                                if (goon)
                                    ctnlist.Add(ctn);
                                #endregion
                            }
                            j++;
                        }
                    }
                    // As on the first page, summing is done only in the list branch.
                    ctnlist = SumBodyList(ctnlist);
                    rest.Data = ctnlist.ToList();
                }
                #endregion
                #endregion
            }
            catch
            {
                rest.Success = false;
                rest.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            #endregion
            return rest;
        }

        /// <summary>
        /// 中创箱单信息-接口获取
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult GetZHONGCHUANGCTNList(string mblno, string bsno, string password, bool isweb = false)
        {
            DBResult rest = new DBResult();
            rest.Success = true;
            #region
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();
            try
            {
                #region 获取中创码头箱单信息
                string webserviceurl = "http://www.jetty-e.example:8003/webservice/CargoQuery_Client.asmx";        //中创码头数据接口   
                string functionname = "GetInfo";
                // This service takes two arguments in order: the bill number and the
                // caller-supplied password.
                object[] methodparms = new object[2];
                methodparms[0] = mblno;
                methodparms[1] = password;
                object obj = InvokeWebService.WebServiceHelper.InvokeWebService(webserviceurl, functionname, methodparms);
                StringReader sr = new StringReader(obj.ToString());
                // The ZHONGCHUANG reply's field names match the record's own, apart from the size
                // and type pair joined into CTNALL.
                XmlSerializer serizer = new XmlSerializer(typeof(CalbeRo.MvcShipping.DAL.YARDCTNXML.ZHONGCHUANG));
                var ds = (CalbeRo.MvcShipping.DAL.YARDCTNXML.ZHONGCHUANG)serizer.Deserialize(sr);
                if (ds != null)
                {
                    foreach (var m in ds.ds)
                    {
                        MsOpSeaeDetail bdo = new MsOpSeaeDetail();
                        bdo.CNTRNO = m.CNTRNO;
                        bdo.SEALNO = m.SEALNO;
                        bdo.CTNALL = m.CTNSIZE + m.CTNTYPE;
                        try { if (m.PKGS != "") bdo.PKGS = Convert.ToInt16(m.PKGS); }
                        catch { }
                        try { if (m.KGS != "") bdo.KGS = Convert.ToDecimal(m.KGS); }
                        catch { }
                        try { if (m.CBM != "") bdo.CBM = Convert.ToDecimal(m.CBM); }
                        catch { }
                        // Tare is read like the other numbers: empty skipped, and a failed parse
                        // leaves the field unset.
                        try { if (m.TAREWEIGHT != "") bdo.TAREWEIGHT = Convert.ToDecimal(m.TAREWEIGHT); }
                        catch { }
                        ctnlist.Add(bdo);
                    }
                }
                #endregion
            }
            catch
            {
                rest.Success = false;
                rest.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            #endregion
            // Rows read before a failure are still summed and returned with Success false.
            ctnlist = SumBodyList(ctnlist);
            rest.Data = ctnlist.ToList();
            return rest;
        }
        
        /// <summary>
        /// 中创箱单信息-网站爬取数据
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb">是否返回网站原始数据</param>
        /// <returns></returns>
        public static DBResult GetZHONGCHUANGWEBCTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult rest = new DBResult();
            rest.Success = true;
            #region
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> tarlist = new List<MsOpSeaeDetail>();
            try
            {
                #region 获取中创码头箱单信息
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                // The first request is a plain GET of the login page. No credentials are sent, and
                // it only provides the session cookie used next.
                HttpItem item = new HttpItem()
                {
                    URL = "http://www.jetty-e.example/WebApp/LoginNew.aspx",
                    Encoding = null,
                    Host = "www.jetty-e.example",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "GET"
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                string cookiestr = result.Cookie;
                // The query POST replays a fixed page state and form fields, with the bill number
                // inserted as the TextBox1 value. The page state must still be accepted by the
                // site for the query to return the grids.
                item = new HttpItem()
                {
                    URL = "http://www.jetty-e.example/zcxt/query/ExportUsual.aspx",
                    Referer = "http://www.jetty-e.example/zcxt/query/ExportUsual.aspx",
                    Encoding = null,
                    Cookie = cookiestr,
                    Host = "www.jetty-e.example",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwUKMTM1NzMyNzMwMQ9kFgJmD2QWAgIDD2QWAgIJD2QWBAIDDw9kFgIeB29uY2xpY2sFDlNob3dXYWl0aW5nKCk7ZAIHDxYCHgdWaXNpYmxlaBYQAgEPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAgMPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAgUPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAgcPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAgkPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAgsPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAg0PZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkAhAPZBYCZg9kFgICAQ88KwARAgEQFgAWABYADBQrAABkGAgFJV9jdGwwOkNvbnRlbnRQbGFjZUhvbGRlcjE6Z3ZTaGlaaHVhbmcPPCsADAIGFQEGY3RucmVmCAL%2F%2F%2F%2F%2FD2QFIl9jdGwwOkNvbnRlbnRQbGFjZUhvbGRlcjE6Z3ZWZXN2b3kPPCsADAIGFQEFWkNZV1kIAv%2F%2F%2F%2F8PZAUkX2N0bDA6Q29udGVudFBsYWNlSG9sZGVyMTpndkV4cHJlc3R1DzwrAAwCBhUFCGN0bmFwcGxiBXR4ZWR0BWVpcm5vB2VtZnVlZHQFY3Rubm8IAv%2F%2F%2F%2F8PZAUiX2N0bDA6Q29udGVudFBsYWNlSG9sZGVyMTpndkN1c3RvbQ9nZAUgX2N0bDA6Q29udGVudFBsYWNlSG9sZGVyMTpndkJpbGwPPCsADAIGFQMGYmlsbG5vB21iaWxsbm8IZXhiaWxyZWYIAv%2F%2F%2F%2F8PZAUiX2N0bDA6Q29udGVudFBsYWNlSG9sZGVyMTpncmRUcmt0Yg9nZAUhX2N0bDA6Q29udGVudFBsYWNlSG9sZGVyMTpndkVveXBsD2dkBSNfY3RsMDpDb250ZW50UGxhY2VIb2xkZXIxOmd2RGluZ2hhbw9nZARs6KixGgothlJmR1AamlTcf3CpJUshPcV7EUDPv%2BoC&_ctl0%3AContentPlaceHolder1%3ATextBox1=" + mblno +
                        "&_ctl0%3AContentPlaceHolder1%3AbtnQuery=%E6%9F%A5+%E8%AF%A2&_ctl0%3AContentPlaceHolder1%3AhidAtddt=&_ctl0%3AContentPlaceHolder1%3AhidCMAFX=&_ctl0%3AContentPlaceHolder1%3AhidLocklb=&_ctl0%3AContentPlaceHolder1%3AhidCorplb=UDBmJpbGxubwdtYmlsbG5vCGV4YmlscmVmCAL%2F%2F%2F%2F%2FD2QFIl9jdGwwOkNvbnRlbnRQbGFjZUhvbGRlcjE6Z3JkVHJrdGIPZ2QFI",
                    Method = "POST"
                };
                result = http.GetHtml(item);
                #region
                string souhtml = "";
                if (isweb)
                {
                    souhtml = result.Html;
                    // Web mode rewrites this page's stylesheet path to an absolute one.
                    souhtml = souhtml.Replace("../Css/admincenter.css", "http://www.jetty-e.example/zcxt/Css/admincenter.css");
                    rest.Data = souhtml;
                }
                else
                {
                    // One response yields two tables. This first grid fills tarlist, a lookup of
                    // seal, size/type and tare per container number. The second grid below
                    // produces the returned rows and draws on that lookup.
                    string resulthtml = GetDataHtmlList(result.Html, "_ctl0_ContentPlaceHolder1_gvExprestu", "</table>");
                    if (resulthtml != "")
                    {
                        int j = 1;
                        while (!(resulthtml.IndexOf("</tr>") < 0))
                        {
                            int lindex = resulthtml.IndexOf("</tr>");
                            string lcontent = resulthtml.Substring(0, lindex + 5);
                            resulthtml = resulthtml.Substring(lindex + 5, resulthtml.Length - lindex - 5);
                            lcontent = lcontent.Remove(0, lcontent.IndexOf("<tr") + 3);
                            lcontent = lcontent.Remove(lcontent.IndexOf("</tr>"), 5);
                            int i = 1;
                            // The header row of this grid is skipped by starting j at 1.
                            if (j != 1)
                            {
                                #region
                                MsOpSeaeDetail ctn = new MsOpSeaeDetail();
                                ctn.BSNO = bsno;
                                ctn.CTNNUM = 1;
                                while (!(lcontent.IndexOf("<td") < 0))
                                {
                                    int aindex = lcontent.IndexOf("</td>");
                                    string acontent = lcontent.Substring(0, aindex + 5);
                                    lcontent = lcontent.Substring(aindex + 5, lcontent.Length - aindex - 5);
                                    acontent = acontent.Remove(acontent.IndexOf("</td>"), 5);
                                    acontent = acontent.Remove(0, acontent.IndexOf(">") + 1);
                                    #region
                                    if (i == 2)
                                    {
                                        // The number is trimmed so it matches the trimmed numbers
                                        // compared in the second grid.
                                        ctn.CNTRNO = acontent.Trim();
                                    }
                                    if (i == 4)
                                    {
                                        // Column 4 is already the combined size and type text and
                                        // is stored whole.
                                        ctn.CTNALL = acontent;
                                    }
                                    if (i == 5)
                                    {
                                        // Tare is read from column 5, and a parse failure stores
                                        // 0.
                                        try { ctn.TAREWEIGHT = Convert.ToDecimal(acontent); }
                                        catch { ctn.TAREWEIGHT = 0; }
                                    }
                                    if (i == 6)
                                    {
                                        ctn.SEALNO = acontent;
                                    }
                                    #endregion
                                    i++;
                                }
                                // Every non-header row is added to the lookup without a blank
                                // check.
                                tarlist.Add(ctn);
                                #endregion
                            }
                            j++;
                        }
                    }
                    // The second grid's start marker is the container-detail table id taken from
                    // the same response.
                    souhtml = GetDataHtmlList(result.Html, "_ctl0_ContentPlaceHolder1_gvShiZhuang", "</table>");
                    // As on the second terminal's page, the first "</tr>" is removed and the first
                    // opening tag stripped. The first chunk therefore spans the header and the
                    // next row, and blank rows are filtered by "&nbsp;".
                    souhtml = souhtml.Remove(souhtml.IndexOf("</tr>"), 5);
                    souhtml = souhtml.Remove(0, souhtml.IndexOf(">") + 1);
                    if (souhtml != "")
                    {
                        int j = 1;
                        while (!(souhtml.IndexOf("</tr>") < 0))
                        {
                            int lindex = souhtml.IndexOf("</tr>");
                            string lcontent = souhtml.Substring(0, lindex + 5);
                            souhtml = souhtml.Substring(lindex + 5, souhtml.Length - lindex - 5);
                            lcontent = lcontent.Remove(0, lcontent.IndexOf("<tr") + 3);
                            lcontent = lcontent.Remove(lcontent.IndexOf("</tr>"), 5);
                            int i = 1;
                            bool goon = false;
                            if (j != 0)
                            {
                                #region
                                MsOpSeaeDetail ctn = new MsOpSeaeDetail();
                                ctn.BSNO = bsno;
                                ctn.CTNNUM = 1;
                                while (!(lcontent.IndexOf("<td") < 0))
                                {
                                    int aindex = lcontent.IndexOf("</td>");
                                    string acontent = lcontent.Substring(0, aindex + 5);
                                    lcontent = lcontent.Substring(aindex + 5, lcontent.Length - aindex - 5);
                                    acontent = acontent.Remove(acontent.IndexOf("</td>"), 5);
                                    acontent = acontent.Remove(0, acontent.IndexOf(">") + 1);
                                    #region
                                    // Column 2 sets goon again after column 1, so the container
                                    // cell decides whether the row is kept.
                                    if (i == 1)
                                    {
                                        if (acontent == "&nbsp;")
                                            goon = false;
                                        else
                                            goon = true;
                                    }
                                    // The number is trimmed before being stored and before
                                    // matching, because the lookup table's numbers are compared
                                    // trimmed. The "&nbsp;" test uses the untrimmed text.
                                    if (i == 2)
                                    {
                                        ctn.CNTRNO = acontent.Trim();
                                        if (acontent == "&nbsp;")
                                            goon = false;
                                        else
                                            goon = true;
                                        // The lookup is scanned to the end without stopping, so
                                        // when a number appears twice in tarlist the last match
                                        // supplies the values.
                                        foreach (var m in tarlist)
                                        {
                                            if (m.CNTRNO == acontent.Trim())
                                            {
                                                ctn.SEALNO = m.SEALNO;
                                                ctn.CTNALL = m.CTNALL;
                                                ctn.TAREWEIGHT = m.TAREWEIGHT;
                                            }
                                        }
                                    }
                                    // Column 4 overwrites the looked-up seal whatever it contains.
                                    // CTNALL keeps the lookup value, since this grid sets it
                                    // nowhere else.
                                    if (i == 4)
                                    {
                                        ctn.SEALNO = acontent;
                                    }
                                    if (i == 6)
                                    {
                                        // A column 6 that fails to parse leaves the tare copied
                                        // from the lookup in place.
                                        try { ctn.TAREWEIGHT = Convert.ToDecimal(acontent); }
                                        catch { }
                                    }
                                    if (i == 10)
                                    {
                                        // Columns 10 to 12 give packages, weight and volume. Each
                                        // one falls back to 0 on a parse failure.
                                        try { ctn.PKGS = Convert.ToInt32(acontent); }
                                        catch { ctn.PKGS = 0; }
                                    }
                                    if (i == 11)
                                    {
                                        try { ctn.KGS = Convert.ToDecimal(acontent); }
                                        catch { ctn.KGS = 0; }
                                    }
                                    if (i == 12)
                                    {
                                        try { ctn.CBM = Convert.ToDecimal(acontent); }
                                        catch { ctn.CBM = 0; }
                                    }
                                    #endregion
                                    i++;
                                }
                                // Rows whose first two cells are "&nbsp;" are dropped. The others
                                // join the result with the lookup values merged in.
                                if (goon)
                                    ctnlist.Add(ctn);
                                #endregion
                            }
                            j++;
                        }
                    }
                    // Only the second grid's rows are summed and returned. tarlist serves purely
                    // as a lookup.
                    ctnlist = SumBodyList(ctnlist);
                    rest.Data = ctnlist.ToList();
                }
                #endregion
                #endregion
            }
            catch
            {
                // As with the other scrapers, a failure in web mode leaves Data unassigned.
                rest.Success = false;
                rest.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            #endregion
            return rest;
        }
    }
}
