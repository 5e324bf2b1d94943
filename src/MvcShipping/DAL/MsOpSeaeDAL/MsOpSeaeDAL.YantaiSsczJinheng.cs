/*
 * Queries public container-tracking web pages for one bill number and turns the returned HTML into
 * MsOpSeaeDetail container rows, one method per terminal or service site. Each method returns a
 * DBResult: when isweb is true, Data holds the fetched page HTML itself, and otherwise it holds a
 * List<MsOpSeaeDetail> built by cutting table rows and cells out of the HTML by string search and
 * picking fields by column position. GetYANTAIYARDList makes three bill-level queries and one more
 * query per container found, folding each batch into the running list with AddBodyList. The other
 * two methods parse one page or two tables and pass their lists through SumBodyList. Any exception
 * in a method is caught, sets Success to false and returns a fixed error message with no data.
 */
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.Data.SqlClient;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Linq;
using System.Linq;
using DotNet4.Utilities;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Builds the yard container list from four queries to the same terminal site, in a fixed
        /// order: gate-in rows, gate-out rows, rows of containers not yet loaded, then a
        /// per-container ship query. Each of the first three query results is merged into lstctn
        /// before the next step. The ship query loops over that merged list, so it must run last to
        /// see every container found so far. With isweb set, only the first page is fetched and
        /// returned.
        /// </summary>
        public static DBResult GetYANTAIYARDList(string mblno, string bsno, bool isweb = false)
        {
            // Success starts true and is cleared only in the catch block, so a run that finds no
            // tables still succeeds with an empty list.
            DBResult result = new DBResult();
            result.Success = true;

            // lstctn collects the gate-in rows and later receives each merge; lstctn1, lstctn2 and
            // lstctn3 hold the gate-out, not-loaded and ship-query rows before they are merged in.
            List<MsOpSeaeDetail> lstctn = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> lstctn1 = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> lstctn2 = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> lstctn3 = new List<MsOpSeaeDetail>();
            try
            {

                DotNet4.Utilities.HttpHelperX2 _HttpHelperX2 = new DotNet4.Utilities.HttpHelperX2();
                string Url = "http://www.ictsiyantai.com/search/index_common_ingate.asp";
                string Referer = "http://www.ictsiyantai.com/search/index_common_ingate.asp";
                string postData = "search=true&companyname=&companycode=&bill_no=" + mblno+"&btn3.x=54&btn3.y=13";
                // The page is posted and decoded as GB2312, which the Chinese cell labels compared
                // below depend on.
                string html = _HttpHelperX2.PostAndGetHtml(Url, postData, "application/x-www-form-urlencoded", Referer, true, Encoding.GetEncoding("gb2312"));
                // Web mode returns the raw gate-in page and skips every later query and all
                // parsing.
                if (isweb)
                {
                    result.Data = html;
                    return result;
                }
                //进港
                string str = GetDataHtmlList(html, "dgdList6", "</table>");
                // An empty string from GetDataHtmlList is treated as no result table, and the
                // whole gate-in block is skipped.
                if (str != "")
                {
                    // i counts rows from 1 so the first row, the header, can be skipped at the
                    // check below.
                    int i = 1;
                    while (str.IndexOf("</tr>") >= 0)
                    {
                        // Each pass cuts the text up to and including the next "</tr>" off the
                        // front of str, so the loop ends once no closing row tag is left.
                        int spos = str.IndexOf("</tr>");
                        string tr = str.Substring(0, spos + 5);
                        str = str.Substring(spos + 5, str.Length - spos - 5);
                        // Strips everything up to and including "<tr>" and then the closing
                        // "</tr>", leaving only the row's cells.
                        tr = tr.Remove(0, tr.IndexOf("<tr>") + 4);
                        tr = tr.Remove(tr.IndexOf("</tr>"), 5);
                        int j = 1;
                        string size = "";
                        // Row 1 is the header and yields no record, though i still advances for
                        // it.
                        if (i != 1)
                        {
                            MsOpSeaeDetail m = new MsOpSeaeDetail();
                            m.BSNO = bsno;
                            m.CTNNUM = 1;
                            m.MBLNO = mblno;
                            // Cells are consumed left to right in the same cut-off manner. j is
                            // the 1-based column number, and only the column numbers tested below
                            // are read; all other cells are dropped.
                            while (tr.IndexOf("<td") >= 0)
                            {
                                int sstd = tr.IndexOf("</td>");
                                string td = tr.Substring(0, sstd + 5);
                                tr = tr.Substring(sstd + 5, tr.Length - sstd - 5);
                                td = td.Remove(td.IndexOf("</td>"), 5);
                                // Removing through the first ">" drops the opening td tag together
                                // with any attributes. For "<td align=center>ABCU1234567</td>"
                                // this leaves "ABCU1234567".
                                td = td.Remove(0, td.IndexOf(">") + 1);
                                if (j == 2)
                                {
                                    m.CNTRNO = td;
                                }
                                if (j == 3)
                                {
                                    m.SIZE = td;
                                    size = td;
                                }
                                if (j == 4)
                                {
                                    m.CTN = td;
                                    // Chinese box types are mapped to ISO-style suffixes, for
                                    // example size "40" with "超高箱" gives "40HC". The freezer
                                    // tests match "超高冻" or "冻" anywhere in the label, including
                                    // at its start.
                                    if (td == "普通箱")
                                        m.CTNALL = size + "GP";
                                    else if (td == "超高箱")
                                        m.CTNALL = size + "HC";
                                    else if (td.IndexOf("超高冻") >= 0)
                                        m.CTNALL = size + "RH";
                                    else if (td.IndexOf("冻") >= 0)
                                        m.CTNALL = size + "RF";
                                }
                                if (j == 6)
                                {
                                    m.ENTERDOOR = td;
                                }
                                if (j == 8)
                                {
                                    m.VESSEL = td;
                                }
                                if (j == 9)
                                {
                                    m.VOYNO = td;
                                }
                                if (j == 14)
                                {
                                    m.TRUCKNO = td;
                                }
                                if (j == 15)
                                {
                                    m.TRUCKTYPE = td;
                                }
                                j++;
                            }
                            // Rows whose container-number cell is empty are not kept.
                            if (m.CNTRNO != "") lstctn.Add(m);
                        }
                        i++;
                    }
                }
                //出港
                _HttpHelperX2 = new DotNet4.Utilities.HttpHelperX2();
                // Gate-out query: the same row and cell cutting as the gate-in block, except that
                // column 6 fills EXITDOOR instead of ENTERDOOR.
                Url = "http://www.ictsiyantai.com/search/index_me_gate.asp";
                Referer = "http://www.ictsiyantai.com/search/index_me_gate.asp";
                postData = "search=true&companyname=&companycode=&bill_no=" + mblno + "&btn3.x=52&btn3.y=11"; ;
                html = _HttpHelperX2.PostAndGetHtml(Url, postData, "application/x-www-form-urlencoded", Referer, true, Encoding.GetEncoding("gb2312"));
                str = GetDataHtmlList(html, "dgdList6", "</table>");
                if (str != "")
                {
                    int i = 1;
                    while (str.IndexOf("</tr>") >= 0)
                    {
                        int spos = str.IndexOf("</tr>");
                        string tr = str.Substring(0, spos + 5);
                        str = str.Substring(spos + 5, str.Length - spos - 5);
                        tr = tr.Remove(0, tr.IndexOf("<tr>") + 4);
                        tr = tr.Remove(tr.IndexOf("</tr>"), 5);
                        int j = 1;
                        string size = "";
                        if (i != 1)
                        {
                            MsOpSeaeDetail m = new MsOpSeaeDetail();
                            m.BSNO = bsno;
                            m.CTNNUM = 1;
                            m.MBLNO = mblno;
                            while (tr.IndexOf("<td") >= 0)
                            {
                                int sstd = tr.IndexOf("</td>");
                                string td = tr.Substring(0, sstd + 5);
                                tr = tr.Substring(sstd + 5, tr.Length - sstd - 5);
                                td = td.Remove(td.IndexOf("</td>"), 5);
                                td = td.Remove(0, td.IndexOf(">") + 1);
                                if (j == 2)
                                {
                                    m.CNTRNO = td;
                                }
                                if (j == 3)
                                {
                                    m.SIZE = td;
                                    size = td;
                                }
                                if (j == 4)
                                {
                                    m.CTN = td;
                                    if (td == "普通箱")
                                        m.CTNALL = size + "GP";
                                    else if (td == "超高箱")
                                        m.CTNALL = size + "HC";
                                    else if (td.IndexOf("超高冻") >= 0)
                                        m.CTNALL = size + "RH";
                                    else if (td.IndexOf("冻") >= 0)
                                        m.CTNALL = size + "RF";
                                }
                                if (j == 6)
                                {
                                    m.EXITDOOR = td;
                                }
                                if (j == 8)
                                {
                                    m.VESSEL = td;
                                }
                                if (j == 9)
                                {
                                    m.VOYNO = td;
                                }
                                if (j == 14)
                                {
                                    m.TRUCKNO = td;
                                }
                                if (j == 15)
                                {
                                    m.TRUCKTYPE = td;
                                }
                                j++;
                            }
                            if (m.CNTRNO != "") lstctn1.Add(m);
                        }
                        i++;
                    }
                }
                // The gate-out rows are merged into the gate-in list. The ship-query step later
                // loops over whatever this merge and the next one return.
                lstctn = AddBodyList(lstctn, lstctn1);

                //未装船
                _HttpHelperX2 = new DotNet4.Utilities.HttpHelperX2();
                // Not-loaded query: columns 2 to 4 are read as in the gate blocks, and column 12
                // gives the container status and column 19 the seal.
                Url = "http://www.ictsiyantai.com/search/index_gi_container.asp";
                Referer = "http://www.ictsiyantai.com/search/index_gi_container.asp";
                // Unlike the gate queries, this form also sends an empty container_no field next
                // to bill_no.
                postData = "search=true&companyname=&companycode=&container_no=&bill_no=" + mblno + "&btn3.x=33&btn3.y=10"; ;
                html = _HttpHelperX2.PostAndGetHtml(Url, postData, "application/x-www-form-urlencoded", Referer, true, Encoding.GetEncoding("gb2312"));
                str = GetDataHtmlList(html, "dgdList6", "</table>");
                if (str != "")
                {
                    int i = 1;
                    while (str.IndexOf("</tr>") >= 0)
                    {
                        int spos = str.IndexOf("</tr>");
                        string tr = str.Substring(0, spos + 5);
                        str = str.Substring(spos + 5, str.Length - spos - 5);
                        tr = tr.Remove(0, tr.IndexOf("<tr>") + 4);
                        tr = tr.Remove(tr.IndexOf("</tr>"), 5);
                        int j = 1;
                        string size = "";
                        if (i != 1)
                        {
                            MsOpSeaeDetail m = new MsOpSeaeDetail();
                            m.BSNO = bsno;
                            m.CTNNUM = 1;
                            m.MBLNO = mblno;
                            while (tr.IndexOf("<td") >= 0)
                            {
                                int sstd = tr.IndexOf("</td>");
                                string td = tr.Substring(0, sstd + 5);
                                tr = tr.Substring(sstd + 5, tr.Length - sstd - 5);
                                td = td.Remove(td.IndexOf("</td>"), 5);
                                td = td.Remove(0, td.IndexOf(">") + 1);
                                if (j == 2)
                                {
                                    m.CNTRNO = td;
                                }
                                if (j == 3)
                                {
                                    m.SIZE = td;
                                    size = td;
                                }
                                if (j == 4)
                                {
                                    m.CTN = td;
                                    if (td == "普通箱")
                                        m.CTNALL = size + "GP";
                                    else if (td == "超高箱")
                                        m.CTNALL = size + "HC";
                                    else if (td.IndexOf("超高冻") >= 0)
                                        m.CTNALL = size + "RH";
                                    else if (td.IndexOf("冻") >= 0)
                                        m.CTNALL = size + "RF";
                                }
                                if (j == 12)
                                {
                                    m.CTNSTATUS = td;
                                }
                                if (j == 19)
                                {
                                    // A seal cell of four characters or fewer is ignored. For
                                    // example, "1234" leaves SEALNO unset, while "AB12345" is
                                    // stored.
                                    if(td.Length>4)m.SEALNO = td;
                                }
                                j++;
                            }
                            if (m.CNTRNO != "") lstctn2.Add(m);
                        }
                        i++;
                    }
                }
                // After this merge, lstctn holds every container the three bill-level queries
                // found.
                lstctn = AddBodyList(lstctn, lstctn2);
                //再到在线提取
                foreach (MsOpSeaeDetail ms in lstctn)
                {
                    _HttpHelperX2 = new DotNet4.Utilities.HttpHelperX2();
                    Url = "http://www.ictsiyantai.com/search/index_common_ship.asp";
                    Referer = "http://www.ictsiyantai.com/search/index_common_ship.asp";
                    // The ship page is queried by container number, one request per container in
                    // lstctn. Its rows can belong to other bills, so they are filtered by the bill
                    // number in column 3.
                    postData = "search=true&companyname=&companycode=&container_no=" + ms.CNTRNO + "&btn3.x=28&btn3.y=9"; ;
                    html = _HttpHelperX2.PostAndGetHtml(Url, postData, "application/x-www-form-urlencoded", Referer, true, Encoding.GetEncoding("gb2312"));
                    str = GetDataHtmlList(html, "dgdList6", "</table>");
                    if (str != "")
                    {
                        int i = 1;
                        while (str.IndexOf("</tr>") >= 0)
                        {
                            int spos = str.IndexOf("</tr>");
                            string tr = str.Substring(0, spos + 5);
                            str = str.Substring(spos + 5, str.Length - spos - 5);
                            // Ship rows may open with "<tr" plus attributes. This cut drops "<tr"
                            // and the character after it, and the next line removes the rest of
                            // the tag up to its ">".
                            tr = tr.Remove(0, tr.IndexOf("<tr")+4);
                            tr = tr.Remove(0, tr.IndexOf(">") + 1);
                            tr = tr.Remove(tr.IndexOf("</tr>"), 5);
                            int j = 1;
                            // mbl is reset for every row, so a row whose column 3 is never reached
                            // is not kept.
                            bool mbl = false;
                            if (i != 1)
                            {
                                MsOpSeaeDetail m = new MsOpSeaeDetail();
                                m.BSNO = bsno;
                                m.CTNNUM = 1;
                                while (tr.IndexOf("<td") >= 0)
                                {
                                    int sstd = tr.IndexOf("</td>");
                                    string td = tr.Substring(0, sstd + 5);
                                    tr = tr.Substring(sstd + 5, tr.Length - sstd - 5);
                                    td = td.Remove(td.IndexOf("</td>"), 5);
                                    td = td.Remove(0, td.IndexOf(">") + 1);
                                    // Column 3 holds the row's bill number. Only rows whose bill
                                    // number exactly equals the container's MBLNO, which is the
                                    // mblno argument set in the earlier blocks, are collected.
                                    if (j == 3)
                                    {
                                        m.MBLNO = td;
                                        if (m.MBLNO == ms.MBLNO)
                                            mbl = true;
                                        else
                                            mbl = false;
                                    }
                                    if (j == 4)
                                    {
                                        m.CNTRNO = td;
                                    }
                                    if (j == 8)
                                    {
                                        m.ONBORD = td;
                                    }
                                    if (j == 9)
                                    {
                                        m.ETD = td;
                                    }
                                    j++;
                                }
                                // Matching ship rows carry MBLNO, CNTRNO, ONBORD and ETD. They are
                                // gathered in lstctn3 across every container and merged once after
                                // the loop.
                                if (mbl) lstctn3.Add(m);
                            }
                            i++;
                        }
                    }
                }
                // The final merge adds the on-board and departure data, and a copy of the
                // resulting list becomes the result data.
                lstctn = AddBodyList(lstctn, lstctn3);
                result.Data = lstctn.ToList();
            }
            catch
            {
                // Any failure in any of the four queries, including a string cut on unexpected
                // HTML, discards the partial lists and returns only this message.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
                return result;
            }
            return result;
        }
        /// <summary>
        /// Fetches container rows from a single service site for a bill number. Web mode makes two
        /// form posts and returns the second result page. Otherwise one GET returns a table of
        /// tagged label rows, which is read into one record per container and passed through
        /// SumBodyList.
        /// </summary>
        public static DBResult GetSSCZCTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult result = new DBResult();
            result.Success = true;

            List<MsOpSeaeDetail> lstctn = new List<MsOpSeaeDetail>();
            try
            {
                // Web mode posts the search form once with a fixed view-state field, takes the
                // view state from the reply, and posts the form again with it.
                if (isweb)
                {
                    DotNet4.Utilities.HttpHelper _httpHelper = new DotNet4.Utilities.HttpHelper();
                    DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                    {
                        URL = "http://www.ssqd.cn/Scfs.aspx",//URL     必需项  
                        Referer = "http://www.ssqd.cn/Scfs.aspx",//来源URL     可选项  
                        Encoding = null,//编码     可选项 默认类会自动识别   
                        Host = "www.ssqd.cn",//主机头     可选项  
                        UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//用户的浏览器类型，版本，操作系统     可选项  
                        Accept = "text/html, application/xhtml+xml, */*",//    客户端支持的MIME类型     可选项  
                        ContentType = "application/x-www-form-urlencoded",//返回类型    可选项  
                        Postdata = "__LASTFOCUS=&__EVENTTARGET=&__EVENTARGUMENT=&__VIEWSTATE=%2FwEPDwULLTEwMTA3ODM3MzEPZBYCAgMPZBYKAgsPD2QWAh4Fc3R5bGUFDGRpc3BsYXk6bm9uZWQCEw88KwARAQEQFgAWABYAZAIVDw9kFgIfAAUMZGlzcGxheTpub25lZAIXDzwrABEAZAIbD2QWBAIBDw9kFgIfAAUMZGlzcGxheTpub25lZAIDDw9kFgIfAAUMZGlzcGxheTpub25lZBgCBQlHcmlkVmlldzIPZ2QFCUdyaWRWaWV3MQ9nZNmmDFDfxTd%2FuZdDk8fTvUEhK3v5vIsxkxJW8a5LNuUF&__VIEWSTATEGENERATOR=4FCC0923&TextBox1="+mblno+"&Button1=%E6%9F%A5%E8%AF%A2",
                        Method = "POST"
                    };
                    // Only the Html of the first reply is used, as the source of the new view
                    // state.
                    DotNet4.Utilities.HttpResult hresult = _httpHelper.GetHtml(item);
                    string html = hresult.Html;
                    // Takes the text after "__VIEWSTATE" up to the next "/>", and the next line
                    // removes the quote characters from it.
                    html = GetDataHtmlList(html, "__VIEWSTATE", "/>");
                    html = html.Replace("\"", "");
                    // Keeps the text between the first "/" and "/>". The new form body below puts
                    // that leading slash back in its encoded form, "%2F".
                    html = GetDataHtmlList(html, "/", "/>").Trim();
                    // The form body is rebuilt with the same field names as the first post, but
                    // with the extracted view state and the bill number.
                    html = "__LASTFOCUS=&__EVENTTARGET=&__EVENTARGUMENT=&__VIEWSTATE=%2F" + html + "&__VIEWSTATEGENERATOR=4FCC0923&TextBox1=" + mblno+"&Button1=%E6%9F%A5%E8%AF%A2";
                    // The escaping runs after the whole body is built, so each "+" and "/"
                    // anywhere in it, including in the view state and the bill number, is sent
                    // encoded rather than read as a space or a raw slash.
                    html = html.Replace("+", "%2B");
                    html = html.Replace("/", "%2F");
                    DotNet4.Utilities.HttpItem item1 = new DotNet4.Utilities.HttpItem()
                    {
                        URL = "http://www.ssqd.cn/Scfs.aspx",//URL     必需项  
                        Referer = "http://www.ssqd.cn/Scfs.aspx",//来源URL     可选项  
                        Encoding = null,//编码     可选项 默认类会自动识别   
                        Host = "www.ssqd.cn",//主机头     可选项  
                        UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//用户的浏览器类型，版本，操作系统     可选项  
                        Accept = "text/html, application/xhtml+xml, */*",//    客户端支持的MIME类型     可选项  
                        ContentType = "application/x-www-form-urlencoded",//返回类型    可选项  
                        Postdata = html,
                        Method = "POST"
                    };
                    DotNet4.Utilities.HttpResult hresult1 = _httpHelper.GetHtml(item1);
                    string html1 = hresult1.Html;
                    // Relative "images/" paths are made absolute on the service host so the
                    // returned page can show its images outside that site.
                    html1 = html1.Replace("images/", "http://www.ssqd.cn/images/");
                    result.Data = html1;
                    return result;
                }
                // The non-web path reads a per-bill page, passing the bill number in the query
                // string of a GET request.
                DotNet4.Utilities.HttpHelper _httpHelper1 = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item2 = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.ssqd.cn/agentui.aspx?bl=" + mblno,//URL     必需项  
                    Encoding = null,//编码     可选项 默认类会自动识别   
                    Host = "www.ssqd.cn",//主机头     可选项  
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//用户的浏览器类型，版本，操作系统     可选项  
                    Accept = "text/html, application/xhtml+xml, */*",//    客户端支持的MIME类型     可选项  
                    ContentType = "text/html",//返回类型    可选项    
                    Method = "get"
                };
                DotNet4.Utilities.HttpResult hresult2 = _httpHelper1.GetHtml(item2);
                // The same request is sent a second time, and only this second response is parsed.
                hresult2 = _httpHelper1.GetHtml(item2);
                // size is declared outside the row loop, so a container record without its own
                // "尺寸" row takes the size from the previous container.
                string size = "";
                // Only the first "<table>" block is parsed, and an empty result leaves the list
                // empty.
                string html2 = GetDataHtmlList(hresult2.Html, "<table>", "</table>");
                if (html2 != "")
                {
                    MsOpSeaeDetail m = new MsOpSeaeDetail();
                    // Each row ends in "</td></tr>" and holds one cell, and the loop ends when no
                    // such ending remains.
                    while (html2.IndexOf("</td></tr>") >= 0)
                    {
                        int spos = html2.IndexOf("</td></tr>");
                        string td = html2.Substring(0, spos + 10);
                        html2 = html2.Substring(spos + 10, html2.Length - spos - 10);
                        // Strips through "<tr><td>" and the row ending, so td is the single cell's
                        // content, for example "<箱号>ABCU1234567</箱号>".
                        td = td.Remove(0, td.IndexOf("<tr><td>") + 8);
                        td = td.Remove(td.IndexOf("</td></tr>"), 10);

                        // tdc is the name of the cell's leading tag, from index 1 up to the first
                        // ">". For "<箱号>ABCU1234567</箱号>" it gives "箱号", and that name decides
                        // which field the value fills.
                        string tdc = td.Substring(1, td.IndexOf(">") - 1);
                        if (tdc == "箱号")
                        {
                            // A "箱号" row starts a fresh record. Rows that come before the first
                            // such row fill the placeholder object created above, which is added
                            // only if a "集港时间" row follows.
                            m = new MsOpSeaeDetail();
                            m.BSNO = bsno;
                            m.CTNNUM = 1;
                            m.CNTRNO = GetDataHtmlList(td, "<箱号>", "</箱号>");
                        }
                        if (tdc == "尺寸")
                        {
                            size = GetDataHtmlList(td, "<尺寸>", "</尺寸>");
                        }
                        if (tdc == "箱型")
                        {
                            // The type code is joined to the last size seen, for example size "40"
                            // and type "HC" give "40HC".
                            m.CTNALL = size + GetDataHtmlList(td, "<箱型>", "</箱型>");
                        }
                        if (tdc == "皮重")
                        {
                            // Each numeric field falls back to 0 when its text does not convert,
                            // as for an empty value.
                            try
                            {
                                m.TAREWEIGHT = Convert.ToDecimal(GetDataHtmlList(td, "<皮重>", "</皮重>"));
                            }
                            catch
                            {
                                m.TAREWEIGHT = 0;
                            }
                        }
                        if (tdc == "总件数")
                        {
                            try
                            {
                                // PKGS is read as Int16, so a package count above 32767 overflows
                                // and is stored as 0.
                                m.PKGS = Convert.ToInt16(GetDataHtmlList(td, "<总件数>", "</总件数>"));
                            }
                            catch
                            {
                                m.PKGS = 0;
                            }
                        }
                        if (tdc == "重量")
                        {
                            try
                            {
                                m.KGS = Convert.ToDecimal(GetDataHtmlList(td, "<重量>", "</重量>"));
                            }
                            catch
                            {
                                m.KGS = 0;
                            }
                        }
                        if (tdc == "总尺码")
                        {
                            try
                            {
                                m.CBM = Convert.ToDecimal(GetDataHtmlList(td, "<总尺码>", "</总尺码>"));
                            }
                            catch
                            {
                                m.CBM = 0;
                            }
                        }
                        if (tdc == "铅封号")
                        {
                            try
                            {
                                m.SEALNO = GetDataHtmlList(td, "<铅封号>", "</铅封号>");
                            }
                            catch
                            {
                            }
                        }
                        // A record is added to the list only when its "集港时间" row is met, so a
                        // container whose rows stop before that label is never returned.
                        if (tdc == "集港时间")
                        {
                            lstctn.Add(m);
                        }
                    }
                }
                // The list collected in page order is passed through SumBodyList before being
                // returned.
                lstctn = SumBodyList(lstctn);
                result.Data = lstctn.ToList();
            }
            catch
            {
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
                return result;
            }
            return result;
        }
        /// <summary>
        /// Reads a bill page with two tables after the container-info heading. The first table
        /// gives arrival rows with seal, type and tare weight, and the second gives entered rows
        /// with packages, weight and volume. The entered list is returned when it has any rows, and
        /// the arrival list otherwise.
        /// </summary>
        public static DBResult GetJINHENGCTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult result = new DBResult();
            result.Success = true;

            List<MsOpSeaeDetail> lstctn = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> lstctn1 = new List<MsOpSeaeDetail>();
            try
            {
                // The same helper instance makes both the GET below and the following POST. The
                // GET's response is overwritten by the POST's response before it is used.
                DotNet4.Utilities.HttpHelperX2 _HttpHelperX2 = new DotNet4.Utilities.HttpHelperX2();
                string Url = "http://www.sjhlco.com/InfoService/blinfo";
                string Referer = "http://www.sjhlco.com/InfoService";
                string postData = "BL_NO=" + mblno + "&x=35&y=10";
                string html = _HttpHelperX2.GetAndGetHtml(Referer, "application/x-www-form-urlencoded", Url, true, Encoding.UTF8);
                html = _HttpHelperX2.PostAndGetHtml(Url, postData, "application/x-www-form-urlencoded", Url, true, Encoding.UTF8);
                // Web mode returns the result page with its resource paths made absolute on the
                // service host.
                if (isweb)
                {
                    html = html.Replace("/InfoService/resources/", "http://www.sjhlco.com/InfoService/resources/");
                    result.Data = html;
                    return result;
                }
                // Cuts the page from the "集装箱信息" heading on. If the heading is absent, IndexOf
                // gives -1, Substring throws, and the catch reports failure.
                html = html.Substring(html.IndexOf("集装箱信息"));
                // ss takes the first table after the heading, through its "</table>". That table
                // is then cut away so that ss1 takes the next one.
                string ss = html.Substring(0, html.IndexOf("</table>") + 8);
                html = html.Remove(0, html.IndexOf("</table>") + 8);
                string ss1 = html.Substring(0, html.IndexOf("</table>") + 8);


                //ss是到货箱区
                ss = ss.Remove(0, ss.IndexOf("</tr>") + 5);
                // The header row was removed on the line above, so every remaining row here is
                // data.
                if (ss != "")
                {
                    int i = 1;
                    while (ss.IndexOf("</tr>") >= 0)
                    {
                        int spos = ss.IndexOf("</tr>");
                        string tr = ss.Substring(0, spos + 5);
                        ss = ss.Substring(spos + 5, ss.Length - spos - 5);
                        // Drops "<tr" but not the rest of an attributed tag. Any leftover text
                        // before the first cell is not a "<td" and is skipped when that cell is
                        // cut.
                        tr = tr.Remove(0, tr.IndexOf("<tr") + 3);
                        tr = tr.Remove(tr.IndexOf("</tr>"), 5);
                        //    <td>标记</td><td>箱号</td><td>类型</td><td>超限状态</td><td>超限包装类型</td><td>封条种类</td><td>封条号</td>
                        //<td>内尺寸</td><td>框架种类</td><td>框架型号</td><td>框架号</td><td>自重</td><td>最大总重</td><td>功能码</td><td>进口港</td><td>箱内危品列表</td></tr>
                        string size = "";
                        int j = 1;
                        if (i != 0)
                        {
                            MsOpSeaeDetail m = new MsOpSeaeDetail();
                            m.BSNO = bsno;
                            m.CTNNUM = 1;
                            while (tr.IndexOf("<td") >= 0)
                            {
                                int sstd = tr.IndexOf("</td>");
                                string td = tr.Substring(0, sstd + 5);
                                tr = tr.Substring(sstd + 5, tr.Length - sstd - 5);
                                td = td.Remove(td.IndexOf("</td>"), 5);
                                // Stripping through the first "<td>" expects cells that open with
                                // a plain "<td>" tag.
                                td = td.Remove(0, td.IndexOf("<td>") + 4);
                                if (j == 2)
                                {
                                    m.CNTRNO = td;
                                }
                                if (j == 3)
                                {
                                    size = td;
                                }
                                if (j == 4)
                                {
                                    // Column 3 is read as the size and column 4 as the type code,
                                    // and the two are joined. For example "20" and "GP" give
                                    // "20GP".
                                    m.CTNALL = size + td;
                                }
                                if (j == 7)
                                {
                                    m.SEALNO = td;
                                }
                                if (j == 12)
                                {
                                    // A tare cell that does not convert leaves TAREWEIGHT at its
                                    // default instead of stopping the row.
                                    try
                                    {
                                        m.TAREWEIGHT = Convert.ToDecimal(td);
                                    }
                                    catch
                                    {
                                    }
                                }
                                j++;
                            }
                            // Every arrival row is added, with no check for an empty container
                            // number.
                            lstctn.Add(m);
                        }
                        i++;
                    }
                }
                //进场箱 有无分提单号操作不一样
                if (ss1 != "")
                {
                    int i = 1;
                    bool isfts = false;
                    // When the table has a "分提单号" column, every later column moves right by one.
                    // The container number is then column 3 instead of 2, and so on through tare
                    // weight at 11 instead of 10.
                    if (ss1.IndexOf("分提单号") > 1)
                    {
                        isfts = true;
                    }
                    // Drops the header row before the loop, so every pass reads a data row.
                    int spos = ss1.IndexOf("</tr>");
                    ss1 = ss1.Substring(spos + 5, ss1.Length - spos - 5);
                    while (ss1.IndexOf("</tr>") >= 0)
                    {
                        spos = ss1.IndexOf("</tr>");
                        string tr = ss1.Substring(0, spos + 5);
                        ss1 = ss1.Substring(spos + 5, ss1.Length - spos - 5);
                        tr = tr.Remove(0, tr.IndexOf("<tr") + 3);
                        tr = tr.Remove(tr.IndexOf("</tr>"), 5);
                        string size = "";
                        int j = 1;
                        if (i != 0)
                        {
                            MsOpSeaeDetail m = new MsOpSeaeDetail();
                            m.BSNO = bsno;
                            m.CTNNUM = 1;
                            while (tr.IndexOf("<td") >= 0)
                            {
                                int sstd = tr.IndexOf("</td>");
                                string td = tr.Substring(0, sstd + 5);
                                tr = tr.Substring(sstd + 5, tr.Length - sstd - 5);
                                td = td.Remove(td.IndexOf("</td>"), 5);
                                td = td.Remove(0, td.IndexOf("<td>") + 4);
                                // Copies seal, type and tare weight from a matching arrival row,
                                // and a later match in the arrival list overwrites an earlier one.
                                // The type and seal cells of this table replace the copied values
                                // when present. Tare weight is replaced only when its cell
                                // converts.
                                if ((!isfts && j == 2) || (isfts && j == 3))
                                {
                                    m.CNTRNO = td;
                                    foreach ( MsOpSeaeDetail s in lstctn)
                                    {
                                        if (s.CNTRNO == td)
                                        {
                                            m.SEALNO = s.SEALNO;
                                            m.CTNALL = s.CTNALL;
                                            m.TAREWEIGHT = s.TAREWEIGHT;
                                        }
                                    }
                                }
                                if ((!isfts && j == 3) || (isfts && j == 4))
                                {
                                    size = td;
                                }
                                // The size from the previous column is joined with this type cell,
                                // as in the arrival table.
                                if ((!isfts && j == 4) || (isfts && j == 5))
                                {
                                    m.CTNALL = size + td;
                                }
                                if ((!isfts && j == 5) || (isfts && j == 6))
                                {
                                    m.SEALNO = td;
                                }
                                if ((!isfts && j == 6) || (isfts && j == 7))
                                {
                                    try
                                    {
                                        // Thousands separators are removed first, so "1,200"
                                        // becomes 1200. Counts above 32767 still overflow Int16
                                        // and leave PKGS unchanged.
                                        m.PKGS = Convert.ToInt16(td.Replace(",",""));
                                    }
                                    catch
                                    {
                                    }
                                }
                                if ((!isfts && j == 7) || (isfts && j == 8))
                                {
                                    try
                                    {
                                        m.KGS = Convert.ToDecimal(td);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if ((!isfts && j == 8) || (isfts && j == 9))
                                {
                                    try
                                    {
                                        m.CBM = Convert.ToDecimal(td);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if ((!isfts && j == 10) || (isfts && j == 11))
                                {
                                    try
                                    {
                                        m.TAREWEIGHT = Convert.ToDecimal(td);
                                    }
                                    catch
                                    {
                                    }
                                }
                                j++;
                            }
                            lstctn1.Add(m);
                        }
                        i++;
                    }
                }
                // Both lists are passed through SumBodyList before the choice below.
                lstctn = SumBodyList(lstctn);
                lstctn1 = SumBodyList(lstctn1);
                // If the entered list is empty after SumBodyList, the arrival rows are returned
                // instead, so a bill with no entered containers still yields its arrival data.
                if(lstctn1.Count == 0)
                    result.Data = lstctn.ToList();
                else
                    result.Data = lstctn1.ToList(); 
            }
            catch
            {
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
                return result;
            }
            return result;
        }
    }
}
