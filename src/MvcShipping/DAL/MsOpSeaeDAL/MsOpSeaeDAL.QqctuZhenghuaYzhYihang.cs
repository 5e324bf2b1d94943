/*
 * Fetches the container list for one bill of lading from four outside sources and turns it into
 * MsOpSeaeDetail rows. Three methods scrape a query web page: a GET obtains a session cookie (and,
 * in one case, the page's view state), then a POST submits the bill number with that cookie. When
 * isweb is true the answer page comes back whole, with its resource paths made absolute; otherwise
 * it is cut into rows and cells by plain string searches. The fourth method calls a SOAP web
 * service and deserializes its XML reply instead. Parsed rows go through SumBodyList and are
 * wrapped in a DBResult whose Success turns false, with a fixed message, when an exception escapes
 * the fetch and parse steps.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility.Comm;
using System.IO;
using DotNet4.Utilities;
using System.Xml.Serialization;
using CalbeRo.MvcShipping.DAL.YARDCTNXML;
using System.Linq;
using System.Web;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
      

        /// <summary>
        /// 强强物流自动提取箱货
        /// </summary>
        /// <param name="mblno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetQQCTUCTNList(string mblno, string bsno, bool isweb=false)
        {
            // Result starts as a success and is only flipped inside the catch. In row mode Data
            // ends as a List<MsOpSeaeDetail>, in web mode as an HTML string, and after a failure
            // it is left unset.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();//装箱单集合（没有集货动态）
            // Filled from the second marked table first, so its seal, size-type and tare values
            // are ready to be copied onto matching rows of the first table.
            List<MsOpSeaeDetail> ctnzhuanghuolist = new List<MsOpSeaeDetail>();//装箱单集合（有集货动态）
            try
            {
                // One HttpHelper serves both requests; the session is carried over only because
                // the first response's Cookie is copied into the second request.
                HttpHelper http = new HttpHelper();
                //1.获取请求cookie
                HttpItem item = new HttpItem()
                {

                    URL = "http://www.qqctu.cc/findTdh.action",//URL     必需项   
                    Encoding = null,
                    Host = "www.qqctu.cc",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",//URL     可选项 默认为Get   


                };
                //得到HTML代码
                HttpResult rscookie = http.GetHtml(item);
                string cookie = rscookie.Cookie;

                // The POST repeats the page URL as Referer. mblno is inserted into the form body
                // without encoding, while the fixed btnQueryBill value is sent already
                // percent-encoded.
                item = new HttpItem()
                {

                    URL = "http://www.qqctu.cc/findTdh.action",//URL     必需项 
                    Referer = "http://www.qqctu.cc/findTdh.action",
                    Encoding = null,//编码格式（utf-8,gb2312,gbk）     可选项 默认类会自动识别
                    Cookie = cookie,
                    Host = "www.qqctu.cc",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "billNo=" + mblno + "&btnQueryBill=+%B2%E9%D1%AF+",
                    Method = "POST",//URL     可选项 默认为Get   


                };
                //得到HTML代码
                HttpResult rs = http.GetHtml(item);
                // Web mode returns the whole answer page for display, with relative asset paths
                // pointed at the remote host so they resolve when the page is served from this
                // application; no rows are parsed and SumBodyList is not called.
                if (isweb)
                {
                    string webhtml = rs.Html;
                    webhtml = webhtml.Replace("../cssjs/", "http://www.qqctu.cc/cssjs/css.css");
                    webhtml = webhtml.Replace("../iframe/", "http://www.qqctu.cc/iframe/");
                    webhtml = webhtml.Replace("../common/css/", "http://www.qqctu.cc/common/css/");
                    result.Data = webhtml;
                }
                else
                {
                    // Both slices come from the same page with the same end marker; an empty slice
                    // simply skips its parsing loop below.
                    string bodytab = GetDataHtmlList(rs.Html, "实际装货信息", "</table>");
                    string bodytabzhen = GetDataHtmlList(rs.Html, "集货动态", "</table>");


                    // This table is parsed before the first one because its rows are looked up by
                    // container number while the first table is read.
                    if (bodytabzhen != "")
                    {
                        int rownumzhengh = 1;
                        // Each pass cuts everything up to and including the next closing row tag
                        // off the front of bodytabzhen, so the loop ends once no closing row tag
                        // is left and any text after the last one is ignored.
                        while (bodytabzhen.IndexOf("</tr>") >= 0)
                        {
                            int l = bodytabzhen.IndexOf("</tr>");
                            string rowzhenghua = bodytabzhen.Substring(0, l + 5);
                            bodytabzhen = bodytabzhen.Substring(l + 5, bodytabzhen.Length - l - 5);
                            // Keeps only what follows the first '<tr', then drops the closing row
                            // tag, so the chunk starts with the tail of the opening row tag (at
                            // least its '>') followed by the cells.
                            rowzhenghua = rowzhenghua.Remove(0, rowzhenghua.IndexOf("<tr") + 3);
                            rowzhenghua = rowzhenghua.Remove(rowzhenghua.IndexOf("</tr>"), 5);

                            string ctnalllx = "";
                            int tdnumzhenghua = 1;
                            // The first chunk is treated as the header and skipped; with the
                            // counter starting at 1, only that chunk is dropped.
                            if (rownumzhengh != 1)
                            {
                                // Every container row counts as one box (CTNNUM 1) and is tied to
                                // the caller's booking through BSNO.
                                MsOpSeaeDetail ctnentity = new MsOpSeaeDetail();
                                ctnentity.BSNO = bsno;
                                ctnentity.CTNNUM = 1;


                                // Cells are consumed front to back and numbered from 1; the loop
                                // stops when no opening cell tag remains in the rest of the row.
                                while (rowzhenghua.IndexOf("<td") >= 0)
                                {
                                    int t = rowzhenghua.IndexOf("</td>");
                                    string tdstr = rowzhenghua.Substring(0, t + 5);
                                    rowzhenghua = rowzhenghua.Substring(t + 5, rowzhenghua.Length - t - 5);
                                    // Each cell is assumed to end in "&nbsp;</td>". A cell without
                                    // that ending makes IndexOf return -1, Remove throws, and the
                                    // whole lookup reports failure.
                                    tdstr = tdstr.Remove(tdstr.IndexOf("&nbsp;</td>"), 11);
                                    // Strips up to the first '>'. For later cells this removes the
                                    // opening cell tag, because the chunk starts with whitespace
                                    // and then the cell tag.
                                    tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);

                                    if (tdnumzhenghua == 1)
                                    {
                                        // The first cell needs a second strip because its chunk
                                        // still carries the tail of the opening row tag. For
                                        // example, "><td>X1&nbsp;</td>" becomes "><td>X1" after
                                        // the ending is removed, "<td>X1" after the first strip,
                                        // and "X1" here.
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        ctnentity.CNTRNO = tdstr;
                                    }
                                    if (tdnumzhenghua == 2)
                                    {
                                        ctnalllx = tdstr;
                                    }
                                    // Cells 2 and 3 are joined without a separator, so "40"
                                    // followed by "HC" gives CTNALL "40HC". ctnalllx is reset for
                                    // each row, so a row lacking cell 2 gets cell 3 alone.
                                    if (tdnumzhenghua == 3)
                                    {
                                        ctnentity.CTNALL = ctnalllx + tdstr;
                                    }
                                    if (tdnumzhenghua == 4)
                                    {
                                        // An empty or non-numeric tare cell throws in
                                        // Convert.ToDecimal and is swallowed, leaving TAREWEIGHT
                                        // at the entity's initial value rather than aborting the
                                        // row.
                                        try
                                        {
                                            ctnentity.TAREWEIGHT = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {

                                        }

                                    }
                                    if (tdnumzhenghua == 5)
                                    {
                                        ctnentity.SEALNO = tdstr;
                                    }
                                    tdnumzhenghua++;

                                }
                                // The entity is added even if the row had fewer than five cells,
                                // so a short row yields a partly filled entry.
                                ctnzhuanghuolist.Add(ctnentity);
                            }

                            rownumzhengh++;

                        }
                    }

                    // The first table is cut into rows and cells exactly as above, including the
                    // second strip for the first cell.
                    if (bodytab != "")
                    {
                        int rownum = 1;

                        while (bodytab.IndexOf("</tr>") >= 0)
                        {
                            int l = bodytab.IndexOf("</tr>");
                            string row = bodytab.Substring(0, l + 5);
                            bodytab = bodytab.Substring(l + 5, bodytab.Length - l - 5);
                            row = row.Remove(0, row.IndexOf("<tr") + 3);
                            row = row.Remove(row.IndexOf("</tr>"), 5);


                            int tdnum = 1;
                            if (rownum != 1)
                            {
                                MsOpSeaeDetail ctnentity = new MsOpSeaeDetail();
                                ctnentity.BSNO = bsno;
                                ctnentity.CTNNUM = 1;

                                while (row.IndexOf("<td") >= 0)
                                {
                                    int t = row.IndexOf("</td>");
                                    string tdstr = row.Substring(0, t + 5);
                                    row = row.Substring(t + 5, row.Length - t - 5);
                                    tdstr = tdstr.Remove(tdstr.IndexOf("&nbsp;</td>"), 11);
                                    tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);

                                    if (tdnum == 1)
                                    {
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        ctnentity.CNTRNO = tdstr;
                                        // Copies seal, size-type and tare from the collection row
                                        // with the same container number. There is no break, so
                                        // with duplicate numbers the last match wins; an unmatched
                                        // container keeps these fields at their initial values.
                                        foreach (var it in ctnzhuanghuolist)
                                        {
                                            if (it.CNTRNO == tdstr)
                                            {
                                                ctnentity.SEALNO = it.SEALNO;
                                                ctnentity.CTNALL = it.CTNALL;
                                                ctnentity.TAREWEIGHT = it.TAREWEIGHT;
                                            }
                                        }
                                    }
                                    if (tdnum == 2)
                                    {
                                        // A blank seal cell keeps the seal copied from the
                                        // matching collection row instead of clearing it; a
                                        // non-blank one overrides it.
                                        if (tdstr != "")
                                            ctnentity.SEALNO = tdstr;
                                    }
                                    if (tdnum == 3)
                                    {
                                        try
                                        {
                                            // An empty or non-numeric package cell makes ToInt32
                                            // throw, and PKGS is set to 0; for example, "" gives 0
                                            // and "12" gives 12.
                                            ctnentity.PKGS = Convert.ToInt32(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.PKGS = 0;
                                        }
                                    }
                                    if (tdnum == 4)
                                    {
                                        try
                                        {
                                            // Weight falls back to 0 in the same way when the cell
                                            // does not parse as a decimal.
                                            ctnentity.KGS = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.KGS = 0;
                                        }

                                    }
                                    if (tdnum == 5)
                                    {
                                        try
                                        {
                                            // Unlike PKGS and KGS, a CBM cell that fails to parse
                                            // leaves the field at its initial value instead of
                                            // forcing 0.
                                            ctnentity.CBM = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {

                                        }
                                    }

                                    tdnum++;

                                }


                                ctnlist.Add(ctnentity);
                            }

                            rownum++;

                        }
                    }
                    //箱货汇总（货量相同合并）
                    ctnlist = SumBodyList(ctnlist);
                    // When the first table produced no rows after summing, the collection rows are
                    // returned instead. These have not been through SumBodyList and never had
                    // PKGS, KGS or CBM set.
                    if (ctnlist.Count == 0)
                        result.Data = ctnzhuanghuolist.ToList();
                    else
                        result.Data = ctnlist.ToList();
                }
            }
            catch (Exception)
            {
                // Any exception from the requests or the string cutting, such as a negative index
                // reaching Remove or Substring, ends here. Data stays unset and only the fixed
                // message reports the failure.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return result;
        }

        /// <summary>
        /// 正华物流自动提取箱货
        /// </summary>
        /// <param name="mblno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetZHENGHUACTNList(string mblno, string bsno, bool isweb = false)
        {
            // Same GET-then-POST flow as the previous method, against a different site and form
            // field. Here one table carries all container and cargo values per row, so no lookup
            // between tables is needed.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();//装箱单集合（没有集货动态）
            List<MsOpSeaeDetail> ctnzhuanghuolist = new List<MsOpSeaeDetail>();//装箱单集合（有集货动态）
            try
            {
                HttpHelper http = new HttpHelper();
                //1.获取请求cookie
                HttpItem item = new HttpItem()
                {

                    URL = "http://www.qdzh-logistics.com/search/searchBillCase!findByBillNo",//URL     必需项   
                    Encoding = null,
                    Host = "www.qdzh-logistics.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",//URL     可选项 默认为Get   


                };
                //得到HTML代码
                HttpResult rscookie = http.GetHtml(item);
                string cookie = rscookie.Cookie;

                // The bill number goes into the tidan field unencoded; the fixed search1 value is
                // sent already percent-encoded.
                item = new HttpItem()
                {

                    URL = "http://www.qdzh-logistics.com/search/searchBillCase!findByBillNo",//URL     必需项 
                    Referer = "http://www.qdzh-logistics.com/search/searchBillCase!findByBillNo",
                    Encoding = null,//编码格式（utf-8,gb2312,gbk）     可选项 默认类会自动识别
                    Cookie = cookie,
                    Host = "www.qdzh-logistics.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "tidan=" + mblno + "&search1=%E6%9F%A5+%E8%AF%A2",
                    Method = "POST",//URL     可选项 默认为Get   


                };
                //得到HTML代码
                HttpResult rs = http.GetHtml(item);
                // Web mode rewrites two stylesheet paths and the images folder to absolute
                // addresses on the remote host and returns the page unparsed.
                if (isweb)
                {
                    string webhtml = rs.Html;
                    webhtml = webhtml.Replace("/css/catelogue.css", "http://www.qdzh-logistics.com/css/catelogue.css");
                    webhtml = webhtml.Replace("/css/public_head_footer.css", "http://www.qdzh-logistics.com/css/public_head_footer.css");
                    webhtml = webhtml.Replace("/images/", "http://www.qdzh-logistics.com/images/");
                    result.Data = webhtml;
                }
                else
                {
                    // Removes the first closing row tag and then everything up to the first '>',
                    // so the first chunk the loop cuts runs on to the second closing row tag. If
                    // the slice holds no closing row tag, IndexOf gives -1, Remove throws, and the
                    // call ends in the failure branch.
                    string bodytab = GetDataHtmlList(rs.Html, "特殊用箱要求", "</table>");
                    bodytab = bodytab.Remove(bodytab.IndexOf("</tr>"), 5);
                    bodytab = bodytab.Remove(0, bodytab.IndexOf(">") + 1);


                    if (bodytab != "")
                    {
                        int rownum = 1;

                        while (bodytab.IndexOf("</tr>") >= 0)
                        {
                            int l = bodytab.IndexOf("</tr>");
                            string row = bodytab.Substring(0, l + 5);
                            bodytab = bodytab.Substring(l + 5, bodytab.Length - l - 5);
                            row = row.Remove(0, row.IndexOf("<tr") + 3);
                            row = row.Remove(row.IndexOf("</tr>"), 5);

                            string ctnalllx = "";
                            int tdnum = 1;
                            bool isct = false;
                            // rownum starts at 1 and only grows, so every chunk reaches the cell
                            // loop; which rows are kept is decided by isct instead.
                            if (rownum != 0)
                            {
                                MsOpSeaeDetail ctnentity = new MsOpSeaeDetail();
                                ctnentity.BSNO = bsno;
                                ctnentity.CTNNUM = 1;

                                while (row.IndexOf("<td") >= 0)
                                {
                                    int t = row.IndexOf("</td>");
                                    string tdstr = row.Substring(0, t + 5);
                                    row = row.Substring(t + 5, row.Length - t - 5);
                                    // Cells on this site end with a plain "</td>", not
                                    // "&nbsp;</td>".
                                    tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                    // The first cell is never read in this layout, so the row-tag
                                    // tail it carries needs no second strip.
                                    tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                    // Cell 2 decides whether the row is kept. A second cell equal
                                    // to the fixed marker string drops the row and any other value
                                    // keeps it; a row with fewer than two cells leaves isct false
                                    // and is dropped.
                                    if (tdnum == 2)
                                    {
                                        if (tdstr == "总计：")
                                            isct = false;
                                        else
                                            isct = true;
                                    }
                                    // Cells 3 and 4 are joined into CTNALL the same way as before,
                                    // type code after size with no separator.
                                    if (tdnum == 3)
                                    {
                                        ctnalllx = tdstr;
                                    }
                                    if (tdnum == 4)
                                    {
                                        ctnentity.CTNALL = ctnalllx + tdstr;
                                    }
                                    if (tdnum == 5)
                                    {
                                        ctnentity.CNTRNO = tdstr;
                                    }
                                    if (tdnum == 6)
                                    {
                                        ctnentity.SEALNO = tdstr;
                                    }
                                    if (tdnum == 7)
                                    {
                                        // Here a bad tare value is forced to 0, whereas the first
                                        // method leaves it untouched.
                                        try
                                        {
                                            ctnentity.TAREWEIGHT = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.TAREWEIGHT = 0;
                                        }

                                    }


                                    if (tdnum == 8)
                                    {
                                        try
                                        {
                                            // Cells 8 to 10 follow the usual pattern: any value
                                            // that fails to parse, including an empty cell,
                                            // becomes 0.
                                            ctnentity.PKGS = Convert.ToInt32(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.PKGS = 0;
                                        }
                                    }


                                    if (tdnum == 9)
                                    {
                                        try
                                        {
                                            ctnentity.KGS = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.KGS = 0;
                                        }

                                    }
                                    if (tdnum == 10)
                                    {
                                        try
                                        {
                                            ctnentity.CBM = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.CBM = 0;
                                        }
                                    }

                                    tdnum++;

                                }
                                // Only rows approved by the cell 2 test reach the list, however
                                // many cells they had.
                                if (isct)
                                    ctnlist.Add(ctnentity);
                            }

                            rownum++;

                        }
                    }
                    //箱货汇总（货量相同合并）
                    ctnlist = SumBodyList(ctnlist);
                    // There is no fallback list in this method, so a page without usable rows
                    // returns an empty list with Success still true.
                    result.Data = ctnlist.ToList();
                }
            }
            catch (Exception)
            {
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return result;
        }

        /// <summary>
        /// 中创、壹站汇集装自动提取箱货
        /// </summary>
        /// <param name="mblno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetYZHCTNList(string mblno, string bsno, string password, bool isweb = false)
        {
            // Gets the rows from a SOAP service rather than a page, so no HTML is parsed and isweb
            // does not change the outcome.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            result.Success = true;

            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();//装箱单集合（没有集货动态）
            try
            {
                string url = "http://203.0.113.10:78/Service.asmx";
                // The service method P_GETDATA is invoked by name with the bill number and the
                // password as positional arguments, in that order.
                object[] parameters ={ mblno, password };
                object returnJsonStr = InvokeWebService.WebServiceHelper.InvokeWebService(url, "P_GETDATA", parameters);

                // The returned object is read as XML text: ToString feeds a StringReader, and
                // XmlSerializer maps the document onto ZHONGCHUANG. A null reply or a document
                // that does not match that shape throws, and the call ends in the catch.
                System.IO.StringReader str = new StringReader(returnJsonStr.ToString());
                XmlSerializer serializer = new XmlSerializer(typeof(ZHONGCHUANG));//序列化为 XML 文档的对象必须具有无参数的构造函数
                ZHONGCHUANG Settlement = (ZHONGCHUANG)serializer.Deserialize(str); //ds（名称）是对应回写的xml文档根元素
                if (Settlement != null)
                {
                    // A null ds collection would throw here and land in the catch; an empty one
                    // simply yields no rows.
                    foreach (var items in Settlement.ds)
                    {
                        MsOpSeaeDetail ctnentity = new MsOpSeaeDetail();
                        ctnentity.CNTRNO = items.CNTRNO;
                        ctnentity.SEALNO = items.SEALNO;
                        // Size and type come as separate fields and are joined with no separator,
                        // matching the scraped tables.
                        ctnentity.CTNALL = items.CTNSIZE + items.CTNTYPE;
                        try
                        {
                            // An empty string is skipped and leaves the field at its default,
                            // while any other unparsable value sets it to 0. PKGS goes through
                            // ToInt16, so a count such as "40000" overflows and also becomes 0.
                            if (items.PKGS != "")
                                ctnentity.PKGS = Convert.ToInt16(items.PKGS);
                        }
                        catch { ctnentity.PKGS = 0; }

                        try
                        {
                            if (items.KGS != "")
                                ctnentity.KGS = Convert.ToDecimal(items.KGS);
                        }
                        catch { ctnentity.KGS = 0; }
                        try
                        {
                            if (items.CBM != "")
                                ctnentity.CBM = Convert.ToDecimal(items.CBM);
                        }
                        catch { ctnentity.CBM = 0; }
                        try
                        {
                            if (items.TAREWEIGHT != "")
                                ctnentity.TAREWEIGHT = Convert.ToDecimal(items.TAREWEIGHT);
                        }
                        catch { ctnentity.TAREWEIGHT = 0; }
                        ctnlist.Add(ctnentity);

                    }
                }

            }
            catch (Exception)
            {
                // This branch leaves rows already added in ctnlist, because the summing and Data
                // assignment below sit outside the try.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            //箱货汇总（货量相同合并）
            ctnlist = SumBodyList(ctnlist);
            result.Data = ctnlist.ToList();
            return result;
        }

        /// <summary>
        /// 伊航物流自动提取箱货
        /// </summary>
        /// <param name="mblno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult GetYIHANGCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Same GET-then-POST flow, but the target is an ASP.NET Web Forms page. The POST
            // therefore has to echo the __VIEWSTATE value from the first response together with
            // the form's control names.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> ctnlist = new List<MsOpSeaeDetail>();//装箱单集合（没有集货动态）
            List<MsOpSeaeDetail> ctnzhuanghuolist = new List<MsOpSeaeDetail>();//装箱单集合（有集货动态）
            try
            {
                HttpHelper http = new HttpHelper();
                //1.获取请求cookie
                HttpItem item = new HttpItem()
                {

                    URL = "http://www.worldex.com.cn/glj/querydata/billquerysearch.aspx",//URL     必需项   
                    Encoding = null,
                    Host = "www.worldex.com.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",//URL     可选项 默认为Get   


                };
                //得到HTML代码
                HttpResult rscookie = http.GetHtml(item);

                // Narrows the first page down to the view-state text in two GetDataHtmlList calls:
                // first from the __VIEWSTATE marker, then, with quotes removed, from the first
                // '/'. The body built below puts %2F in front of the extracted text.
                string viewstat = rscookie.Html;
                viewstat = GetDataHtmlList(viewstat, "__VIEWSTATE", "/>");

                viewstat = viewstat.Replace("\"", "");
                viewstat = GetDataHtmlList(viewstat, "/", "/>").Trim();
                viewstat = "__VIEWSTATE=%2F" + viewstat + "&ctl00%24Maincontent%24txtBillNo=" + mblno + "&ctl00%24Maincontent%24btnSearch=%E6%9F%A5%E8%AF%A2";
                // These replacements run over the whole assembled body after the bill number has
                // been inserted. '+' becomes %2B so form decoding does not read it as a space, and
                // '/' becomes %2F. The %2F, %24 and %E6 sequences already present contain neither
                // character, so they are not disturbed.
                viewstat = viewstat.Replace("+", "%2B");
                viewstat = viewstat.Replace("/", "%2F");
                string cookie = rscookie.Cookie;

                // The assembled body is posted with the cookie from the first response, so the
                // view state and session belong to the same visit.
                item = new HttpItem()
                {

                    URL = "http://www.worldex.com.cn/glj/querydata/billquerysearch.aspx",//URL     必需项 
                    Referer = "http://www.worldex.com.cn/glj/querydata/billquerysearch.aspx",
                    Encoding = null,//编码格式（utf-8,gb2312,gbk）     可选项 默认类会自动识别
                    Cookie = cookie,
                    Host = "www.worldex.com.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = viewstat,
                    Method = "POST",//URL     可选项 默认为Get   


                };
                //得到HTML代码
                HttpResult rs = http.GetHtml(item);
                // Web mode points relative asset paths at the remote host. '../Scripts/' and
                // '../scripts/' are replaced separately because Replace is case-sensitive.
                if (isweb)
                {
                    string webhtml = rs.Html;
                    webhtml = webhtml.Replace("../style/", "http://www.worldex.com.cn/style/");
                    webhtml = webhtml.Replace("../Scripts/", "http://www.worldex.com.cn/Scripts/");
                    webhtml = webhtml.Replace("../scripts/", "http://www.worldex.com.cn/scripts/");
                    webhtml = webhtml.Replace("../css/style.css", "http://www.worldex.com.cn/css/style.css");
                    webhtml = webhtml.Replace("../News/", "http://www.worldex.com.cn/News/");
                    webhtml = webhtml.Replace("../querydata/", "http://www.worldex.com.cn/querydata/");
                    // Removes four anchor references and turns 'display: none' into
                    // 'display:block', so sections the page would keep hidden are shown in the
                    // returned HTML.
                    webhtml = webhtml.Replace("#tbDcxx", "");
                    webhtml = webhtml.Replace("#tbZHXX", "");
                    webhtml = webhtml.Replace("#tbXhdt", "");
                    webhtml = webhtml.Replace("#tbZDXH", "");
                    webhtml = webhtml.Replace("display: none", "display:block");
                    result.Data = webhtml;
                }
                else
                {
                    // Same trimming as in the previous method: the first two rows are merged into
                    // one chunk. If the slice holds no closing row tag, Remove throws and the call
                    // reports failure.
                    string bodytab = GetDataHtmlList(rs.Html, "实际装货信息", "</table>");
                    bodytab = bodytab.Remove(bodytab.IndexOf("</tr>"), 5);
                    bodytab = bodytab.Remove(0, bodytab.IndexOf(">") + 1);//去标题
                    if (bodytab != "")
                    {
                        int rownum = 1;

                        while (bodytab.IndexOf("</tr>") >= 0)
                        {
                            int l = bodytab.IndexOf("</tr>");
                            string row = bodytab.Substring(0, l + 5);
                            bodytab = bodytab.Substring(l + 5, bodytab.Length - l - 5);
                            row = row.Remove(0, row.IndexOf("<tr") + 3);
                            row = row.Remove(row.IndexOf("</tr>"), 5);

                            string ctnalllx = "";
                            int tdnum = 1;
                            bool isct = false;
                            // The first chunk is skipped here as well, on top of the isct test
                            // below.
                            if (rownum != 1)
                            {
                                MsOpSeaeDetail ctnentity = new MsOpSeaeDetail();
                                ctnentity.BSNO = bsno;
                                ctnentity.CTNNUM = 1;

                                while (row.IndexOf("<td") >= 0)
                                {
                                    int t = row.IndexOf("</td>");
                                    string tdstr = row.Substring(0, t + 5);
                                    row = row.Substring(t + 5, row.Length - t - 5);
                                    tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                    tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                    // Line breaks and every space are removed from each cell, so
                                    // values with inner spaces lose them too. This is also why the
                                    // marker compared below is written without a space inside its
                                    // tag.
                                    tdstr = tdstr.Replace("\r\n", "");
                                    tdstr = tdstr.Replace(" ", "");
                                    if (tdnum == 1)
                                    {
                                        // The first cell gets a second strip for the row-tag tail
                                        // it carries, then decides the row: a match with either of
                                        // the two fixed strings drops it, and anything else keeps
                                        // it.
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        if (tdstr == "合计：" || tdstr == "<bstyle=\"color:Red\">暂无相关数据</b>")
                                            isct = false;
                                        else
                                            isct = true;
                                    }
                                    if (tdnum == 2)
                                    {
                                        // In this layout the container number comes second; cells
                                        // 3 and 4 form the size-type pair.
                                        ctnentity.CNTRNO = tdstr;
                                    }
                                    if (tdnum == 3)
                                    {
                                        ctnalllx = tdstr;
                                    }
                                    if (tdnum == 4)
                                    {
                                        ctnentity.CTNALL = ctnalllx + tdstr;
                                    }
                                    if (tdnum == 5)
                                    {
                                        ctnentity.SEALNO = tdstr;
                                    }
                                    if (tdnum == 6)
                                    {
                                        try
                                        {
                                            ctnentity.PKGS = Convert.ToInt32(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.PKGS = 0;
                                        }
                                    }
                                    if (tdnum == 7)
                                    {
                                        // KINDPKGS is filled only by this method, and the cell
                                        // text is stored as read, minus spaces and line breaks.
                                        ctnentity.KINDPKGS = tdstr;
                                    }
                                    if (tdnum == 8)
                                    {
                                        try
                                        {
                                            ctnentity.KGS = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                            ctnentity.KGS = 0;
                                        }
                                    }
                                    if (tdnum == 9)
                                    {
                                        try
                                        {
                                            // As in the first method, a CBM cell that fails to
                                            // parse leaves the field at its initial value.
                                            ctnentity.CBM = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {

                                        }
                                    }

                                    tdnum++;

                                }


                                // A row is added only if its first cell passed the test, even when
                                // later cells were missing.
                                if (isct)
                                    ctnlist.Add(ctnentity);


                            }

                            rownum++;

                        }

                    }

                    //箱货汇总（货量相同合并）
                    ctnlist = SumBodyList(ctnlist);
                    // An empty table returns an empty list with Success still true; only an
                    // exception marks the call as failed.
                    result.Data = ctnlist.ToList();
                }
            }
            catch (Exception)
            {
                // Any exception in either request, the view-state extraction or the row cutting
                // lands here, leaving Data unset.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return result;
        }
    }
}
