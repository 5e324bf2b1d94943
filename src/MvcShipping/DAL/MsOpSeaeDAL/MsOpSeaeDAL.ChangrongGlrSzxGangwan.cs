/*
 * Reads container details for a bill number from four external port and terminal pages. With isweb
 * true a method returns the fetched page with its relative style and script links made absolute.
 * Otherwise it slices a table section into MsOpSeaeDetail records, one per container row with
 * CTNNUM 1 and the given bsno, and passes them through SumBodyList. Slicing is plain string work:
 * a section is isolated, rows are peeled off at "</tr>" and cells at "</td>", and fields are
 * picked by 1-based cell position. Data in the returned DBResult is either a page string or a
 * List<MsOpSeaeDetail>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.Data.SqlClient;
using System.Web.Mvc;
using System.Text;
using DotNet4.Utilities;
using HttpHelper = DotNet4.Utilities.HttpHelper;
using CalbeRo.MvcShipping.DAL.GetQingdaoPort;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 长荣箱信息
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb"></param>
        /// <returns></returns>
        public static DBResult GetCHANGRONGCTNList(string mblno, string bsno,bool isweb = false)
        {
            // Success starts true and only a caught exception changes it. An empty list with
            // Success true therefore means the page gave no usable rows, not that the request
            // failed.
            DBResult result = new DBResult();
            result.Success = true;
            // Records are gathered here and then replaced by whatever SumBodyList returns before
            // they are stored in Data.
            List<MsOpSeaeDetail> ListEtails = new List<MsOpSeaeDetail>();
            try
            {
                // Each call sets isweb to choose its output. True returns the raw page with its
                // style and script links made absolute. False returns a list of MsOpSeaeDetail
                // records parsed from the container table.
                String rowStr = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/qqct/dpcx/crpcx.jsp", "tdh=" + mblno, "1");
                // The page is fetched before isweb is checked, so both modes make the same single
                // request with the bill number in the tdh field.
                if (isweb)
                {
                    // Replace rewrites every occurrence of each relative path. When the page is
                    // shown from this application's host, its style and script requests still go
                    // to the port site instead of to the local server.
                    rowStr = rowStr.Replace("/common/css/style2009.css", "http://www.qingdaoport.net/common/css/style2009.css");
                    rowStr = rowStr.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                    rowStr = rowStr.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                    rowStr = rowStr.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                    rowStr = rowStr.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");
                    // In this mode Data is the page string. Nothing is parsed, and SumBodyList is
                    // not called.
                    result.Data = rowStr;
                }
                else
                {
                    // The start marker includes the heading's closing tags, so it must match the
                    // page text exactly, tags included. An empty return is taken to mean the
                    // section is absent.
                    string listHtml = GetDataHtmlList(rowStr, "装箱单信息</b></td>", "</table>");
                    // A section containing "暂无" is treated as holding no rows.
                    if (listHtml != "" && listHtml.ToString().IndexOf("暂无") < 0)
                    {
                        // i numbers every row of the section from 1, header rows included, and is
                        // advanced even for rows that make no record.
                        int i = 1;
                        // Declared outside the row loop, so all rows share it. A row that never
                        // reaches column 5 would pair its column 6 with the size kept from the
                        // previous row.
                        string CTNMaxCBM = "";
                        while (listHtml.IndexOf("</tr>") >= 0)
                        {
                            // For example, with listHtml "<tr><td>a</td></tr><tr>..." the first
                            // "</tr>" is at index 14. str becomes the 19 characters
                            // "<tr><td>a</td></tr>", and listHtml restarts at the next "<tr>".
                            int index = listHtml.IndexOf("</tr>");
                            // Cut the next row off the front of the remaining HTML, up to and
                            // including its "</tr>". The rest of listHtml moves on, so the loop
                            // ends once no "</tr>" is left.
                            string str = listHtml.Substring(0, index + 5);
                            listHtml = listHtml.Substring(index + 5, listHtml.Length - index - 5);
                            // Drops everything up to and including "<tr>", so the row chunk must
                            // contain a bare "<tr>" tag.
                            str = str.Remove(0, str.IndexOf("<tr>") + 4);
                            // Removes the row's own closing tag. For the example, str is now
                            // "<td>a</td>" and holds only the cells.
                            str = str.Remove(str.IndexOf("</tr>"), 5);
                            // j restarts at 1 for each row and numbers that row's cells.
                            int j = 1;
                            // The first two rows of this section are headers and produce no
                            // record.
                            if (i != 1 && i != 2)
                            {
                                // Each data row becomes one record with CTNNUM 1. Cells are
                                // matched by their 1-based position j, so a change in the site's
                                // column order shifts every field.
                                MsOpSeaeDetail item = new MsOpSeaeDetail();
                                item.BSNO = bsno;
                                item.CTNNUM = 1;
                                // Only bare "<td>" tags are counted. Once none remains, any text
                                // left in str is ignored.
                                while (str.IndexOf("<td>") >= 0)
                                {
                                    // Cells are consumed from the left. For
                                    // "<td>a</td><td>b</td>", tdindex is 5, tdstr is "<td>a</td>"
                                    // and str keeps "<td>b</td>".
                                    int tdindex = str.IndexOf("</td>");
                                    string tdstr = str.Substring(0, tdindex + 5);
                                    str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                    tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                    // Strips the opening td tag up to its first ">", leaving only
                                    // the cell contents.
                                    tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                    // Each test below is for one exact j, so a cell fills at most
                                    // one field. Columns 2, 3, 4, 7 and 9 are read but stored
                                    // nowhere.
                                    if (j == 1)
                                    {
                                        // The container number cell wraps the text in two more
                                        // tags, so two more opening tags are stripped and the
                                        // closing "</a>" is then removed.
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        tdstr = tdstr.Remove(tdstr.IndexOf("</a>"), 4);
                                        // The text left between the tags is stored as it is,
                                        // without trimming spaces.
                                        item.CNTRNO = tdstr;
                                    }
                                    // Column 5 is held until column 6 is read, so this check must
                                    // stay before the j == 6 check. For example, cells "20" and
                                    // "GP" give CTNALL "20GP".
                                    if (j == 5)
                                    {
                                        CTNMaxCBM = tdstr;
                                    }
                                    if (j == 6)
                                    {
                                        item.CTNALL = CTNMaxCBM + tdstr;
                                    }
                                    // Column 8 holds the tare weight.
                                    if (j == 8)
                                    {
                                        // An unparsable tare weight leaves TAREWEIGHT at whatever
                                        // MsOpSeaeDetail starts with.
                                        try
                                        {
                                            // Convert.ToDecimal parses with the current culture.
                                            // It throws on empty text or text such as "-", and the
                                            // empty catch swallows that.
                                            item.TAREWEIGHT = Convert.ToDecimal(tdstr);
                                        }
                                        catch { }
                                       
                                    }
                                    // Column 11 holds the gross weight. Text that does not parse
                                    // sets KGS to 0.
                                    if (j == 11)
                                    {
                                        try
                                        {
                                            item.KGS = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                            item.KGS = 0;
                                        } 
                                    }
                                    // Column 13 holds the seal number, the highest column read.
                                    if (j == 13)
                                    {
                                        item.SEALNO = tdstr;
                                    }
                                    // Column 10 holds the package count. A decimal such as "12.5"
                                    // makes Convert.ToInt32 throw, so PKGS becomes 0 rather than
                                    // 12.
                                    if (j == 10)
                                    {
                                        try
                                        {
                                            item.PKGS = Convert.ToInt32(tdstr);
                                        }
                                        catch
                                        {
                                            item.PKGS = 0;
                                        }
                                        
                                    }
                                    if (j == 12)
                                    {
                                        // An unparsable volume leaves CBM untouched, unlike KGS
                                        // and PKGS, which fall back to 0.
                                        try
                                        {
                                            item.CBM = Convert.ToDecimal(tdstr);
                                        }
                                        catch
                                        {
                                        }
                                       
                                    }
                                    // j advances after every cell, stored or not, so positions
                                    // count all of the row's bare cells.
                                    j++;
                                }
                                // A record is added for every data row even if no cell matched. In
                                // that case only BSNO and CTNNUM are set.
                                ListEtails.Add(item);
                            }
                            i++;
                        }
                    }
                    // Rows pass through SumBodyList before being returned. When the section is
                    // missing or says "暂无", an empty list is returned with Success still true.
                    ListEtails = SumBodyList(ListEtails);
                    // ToList gives Data a new list built from what SumBodyList returned.
                    result.Data = ListEtails.ToList();
                }
                
            }
            catch (Exception ex)
            {
                // Message and Success are set, but the exception is rethrown, so a caller never
                // receives this result on failure.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
                throw ex;
            }
            // Reached only when nothing was thrown, because the catch rethrows. The result
            // returned here therefore always has Success true.
            return result;
        }

        #region 海港2013-10-31

        /// <summary>
        /// 港集箱信息
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb"></param>
        /// <returns></returns>
        public static DBResult GetGLRCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Follows the same result pattern as GetCHANGRONGCTNList, except that failures are
            // reported through the result instead of thrown.
            DBResult result = new DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> ListEtails = new List<MsOpSeaeDetail>();
            try
            {
                // The bill number goes in the same tdh field as in GetCHANGRONGCTNList; only the
                // page differs.
                String rowStr = MsGetQingdaoPortDAL.GetHtmlData("http://www.qingdaoport.net/ywzx/qqct/dpcx/cargoDyaGlr.jsp", "tdh=" + mblno, "1");
                // This page uses the same relative style and script paths, so the rewrite is
                // identical to GetCHANGRONGCTNList.
                if (isweb)
                {
                    rowStr = rowStr.Replace("/common/css/style2009.css", "http://www.qingdaoport.net/common/css/style2009.css");
                    rowStr = rowStr.Replace("/common/css/table.css", "http://www.qingdaoport.net/common/css/table.css");
                    rowStr = rowStr.Replace("/common/js/common.js", "http://www.qingdaoport.net/common/js/common.js");
                    rowStr = rowStr.Replace("/common/js/validation.js", "http://www.qingdaoport.net/common/js/validation.js");
                    rowStr = rowStr.Replace("/common/js/date.js", "http://www.qingdaoport.net/common/js/date.js");
                    result.Data = rowStr;
                }
                else
                {
                    // This section is tried first. The terminal and customs sections below are
                    // read only when it is absent or contains "暂无".
                    string listHtml = GetDataHtmlList(rowStr, "实际装货信息", "</table>");
                    // A usable section here gives full records: container, size and type, seal,
                    // packages, package kind, weight and volume.
                    if (listHtml != "" && listHtml.ToString().IndexOf("暂无") < 0)
                    {
                        int i = 1;
                        // Declared outside the row loop, so column 4 of one row stays held until
                        // column 5 of the same row replaces the join.
                        string CTNMaxCBM = "";
                        while (listHtml.IndexOf("</tr>") >= 0)
                        {
                            int index = listHtml.IndexOf("</tr>");
                            // Rows are sliced as in GetCHANGRONGCTNList, and they must open with a
                            // bare "<tr>".
                            string str = listHtml.Substring(0, index + 5);
                            listHtml = listHtml.Substring(index + 5, listHtml.Length - index - 5);
                            str = str.Remove(0, str.IndexOf("<tr>") + 4);
                            str = str.Remove(str.IndexOf("</tr>"), 5);
                            int j = 1;
                            // Rows 1 and 2 are headers and are skipped.
                            if (i != 1)
                            {
                                // The two nested checks skip rows 1 and 2, like the combined test
                                // in GetCHANGRONGCTNList.
                                if (i != 2)
                                {
                                    MsOpSeaeDetail item = new MsOpSeaeDetail();
                                    item.BSNO = bsno;
                                    item.CTNNUM = 1;
                                    // Cells must also be bare "<td>" tags here. A cell with
                                    // attributes would end the loop for that row.
                                    while (str.IndexOf("<td>") >= 0)
                                    {
                                        int tdindex = str.IndexOf("</td>");
                                        string tdstr = str.Substring(0, tdindex + 5);
                                        str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                        tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                        // Removes the opening tag up to its first ">". No cell in
                                        // this section needs any further stripping.
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        // This page puts the container number in column 3, as
                                        // plain text without a link.
                                        if (j == 3)
                                        {
                                            item.CNTRNO = tdstr;
                                        }
                                        // Column 4 is held until column 5 arrives in the same row.
                                        if (j == 4)
                                        {
                                            CTNMaxCBM = tdstr;
                                        }
                                        if (j == 5)
                                        {
                                            // The order is reversed compared with the other pages:
                                            // column 5 comes before column 4. For example, "GP"
                                            // and "20" give "GPGP"-style joins only if both cells
                                            // hold the same text; normally the result is "GP20".
                                            item.CTNALL = tdstr + CTNMaxCBM;
                                        }
                                        // Column 6 holds the seal number.
                                        if (j == 6)
                                        {
                                            item.SEALNO = tdstr;
                                        }
                                        // Column 7 holds the package count. Text that is not a
                                        // whole number gives 0.
                                        if (j == 7)
                                        {
                                            try
                                            {
                                                item.PKGS = Convert.ToInt32(tdstr);
                                            }
                                            catch
                                            {
                                                item.PKGS = 0;
                                            }
                                           
                                        }
                                        // Column 8 is the package kind, stored as text. Only this
                                        // section sets KINDPKGS, so records from the other
                                        // sections leave it unset.
                                        if (j == 8)
                                        {
                                            item.KINDPKGS = tdstr;
                                        }
                                        // Column 9 holds the gross weight, with 0 when it does not
                                        // parse.
                                        if (j == 9)
                                        {
                                            try
                                            {
                                                item.KGS = Convert.ToDecimal(tdstr);
                                            }
                                            catch
                                            {
                                                item.KGS = 0;
                                            }
                                          
                                        }
                                        // Column 10 holds the volume, the last column read.
                                        // Unparsable text leaves CBM unchanged.
                                        if (j == 10)
                                        {
                                            try
                                            {
                                                item.CBM = Convert.ToDecimal(tdstr);
                                            }
                                            catch
                                            {
                                            }

                                        }

                                        j++;
                                    }
                                    // Every row after the two headers becomes a record, even one
                                    // whose cells matched no column.
                                    ListEtails.Add(item);
                                }
                            }
                            i++;
                        }
                    }
                    else
                    {
                        // The section between "码头信息" and "合计" gives container, size, type, seal
                        // and tare weight. It gives no package or weight figures.
                        listHtml = GetDataHtmlList(rowStr, "码头信息", "合计");
                        // An empty or "暂无" terminal section adds no rows. The customs section
                        // below is read either way.
                        if (listHtml != "" && listHtml.ToString().IndexOf("暂无") < 0)
                        {
                            int i = 1;
                            // Column 6 text is held here until column 7 of the same row.
                            string CTNMaxCBM = "";
                            while (listHtml.IndexOf("</tr>") >= 0)
                            {
                                int index = listHtml.IndexOf("</tr>");
                                string str = listHtml.Substring(0, index + 5);
                                listHtml = listHtml.Substring(index + 5, listHtml.Length - index - 5);
                                str = str.Remove(0, str.IndexOf("<tr>") + 4);
                                str = str.Remove(str.IndexOf("</tr>"), 5);
                                int j = 1;
                                if (i != 1)
                                {
                                    if (i != 2)
                                    {
                                        MsOpSeaeDetail item = new MsOpSeaeDetail();
                                        item.BSNO = bsno;
                                        item.CTNNUM = 1;
                                        while (str.IndexOf("<td>") >= 0)
                                        {
                                            int tdindex = str.IndexOf("</td>");
                                            string tdstr = str.Substring(0, tdindex + 5);
                                            // The last cell of a section cut at "合计" may have no
                                            // "</td>", which makes tdindex -1. tdstr then takes
                                            // the first four characters, and str restarts at index
                                            // 4.
                                            str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                            // The "</td>" check guards the final cell of a section
                                            // cut at "合计", which may lack its closing tag.
                                            if (tdstr.IndexOf("</td>") > -1)
                                            {
                                                tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                            }
                                            // Removes the opening tag up to its first ">".
                                            tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                            // Column 5 holds the container number, wrapped in two
                                            // more tags like the container cell in
                                            // GetCHANGRONGCTNList. The "</a>" removal is skipped
                                            // when the link has no closing tag.
                                            if (j == 5)
                                            {
                                                tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                                tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                                if (tdstr.IndexOf("</a>") > -1)
                                                {
                                                    tdstr = tdstr.Remove(tdstr.IndexOf("</a>"), 4);
                                                }
                                                item.CNTRNO = tdstr;
                                            }
                                            else if (j == 6)
                                            {
                                                // Column 6 holds the size.
                                                CTNMaxCBM = tdstr;
                                            }
                                            else if (j == 7)
                                            {
                                                // For example, "40" from column 6 and "HC" from
                                                // column 7 give CTNALL "40HC".
                                                item.CTNALL = CTNMaxCBM + tdstr;
                                            }
                                            else if (j == 9)
                                            {
                                                // Column 9 holds the seal number. Columns 1 to 4 and
                                                // 8 are read but not stored.
                                                item.SEALNO = tdstr;
                                            }
                                            else if (j == 10)
                                            {
                                                try
                                                {
                                                    // Column 10 holds the tare weight. Unlike
                                                    // GetCHANGRONGCTNList, text that does not parse sets
                                                    // it to 0.
                                                    item.TAREWEIGHT = Convert.ToDecimal(tdstr);
                                                }
                                                catch
                                                {
                                                    item.TAREWEIGHT = 0;
                                                } 
                                            }
                                            // KGS and PKGS are reset to 0 after every cell, so
                                            // terminal rows always carry zero packages and weight.
                                            // Those figures come from the customs section instead.
                                            item.KGS = 0;
                                            item.PKGS = 0;
                                            // j still advances for every cell, including those the
                                            // else-if chain skips.
                                            j++;
                                        }
                                        // Each terminal row is added as its own record, and CBM is
                                        // never set in this section.
                                        ListEtails.Add(item);
                                    }
                                }
                                i++;
                            }
                        }
                        // Customs release rows are added to the same list as the terminal rows.
                        // Each gives only a container number, packages and weight, so the two sets
                        // of rows for one container are separate records until SumBodyList runs.
                        listHtml = GetDataHtmlList(rowStr, "出口-海关报关单放行", "</table>");
                        // Both this section and the terminal section can add to the list, so one
                        // container may appear in two records here.
                        if (listHtml != "" && listHtml.ToString().IndexOf("暂无") < 0)
                        {
                            // No size holder is declared, because this section sets no size or
                            // type.
                            int i = 1;
                            while (listHtml.IndexOf("</tr>") >= 0)
                            {
                                int index = listHtml.IndexOf("</tr>");
                                string str = listHtml.Substring(0, index + 5);
                                listHtml = listHtml.Substring(index + 5, listHtml.Length - index - 5);
                                str = str.Remove(0, str.IndexOf("<tr>") + 4);
                                str = str.Remove(str.IndexOf("</tr>"), 5);
                                int j = 1;
                                // Rows 1 and 2 are headers in this section too.
                                if (i != 1)
                                {
                                    if (i != 2)
                                    {
                                        MsOpSeaeDetail item = new MsOpSeaeDetail();
                                        item.BSNO = bsno;
                                        item.CTNNUM = 1;
                                        // Cells must be bare "<td>" tags, as in the other sections
                                        // of this page.
                                        while (str.IndexOf("<td>") >= 0)
                                        {
                                            int tdindex = str.IndexOf("</td>");
                                            string tdstr = str.Substring(0, tdindex + 5);
                                            str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                            // This check works like the one in the terminal
                                            // section, so a last cell that lacks "</td>" is still
                                            // read.
                                            if (tdstr.IndexOf("</td>") > -1)
                                            {
                                                tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                            }

                                            tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                            // Here the linked container number sits in column 8.
                                            // The else-if chain checks it before columns 4 and 10.
                                            if (j == 8)
                                            {
                                                tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                                tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                                if (tdstr.IndexOf("</a>") > -1)
                                                {
                                                    tdstr = tdstr.Remove(tdstr.IndexOf("</a>"), 4);
                                                }
                                                item.CNTRNO = tdstr;
                                            }
                                            else if (j == 4)
                                            {
                                                try
                                                {
                                                    item.PKGS = Convert.ToInt32(tdstr);
                                                }
                                                catch
                                                {
                                                    item.PKGS = 0;
                                                } 
                                            }
                                            else if (j == 10)
                                            {
                                                try
                                                {
                                                    item.KGS = Convert.ToDecimal(tdstr);
                                                }
                                                catch
                                                {
                                                    item.KGS = 0;
                                                } 
                                            }
                                            j++;
                                        }
                                        // These records carry only the container number, packages
                                        // and weight. CTNALL, SEALNO, TAREWEIGHT and CBM stay
                                        // unset.
                                        ListEtails.Add(item);
                                    }
                                }
                                i++;
                            }
                        }
                    }
                    // Runs on whichever path filled the list: either the full section alone, or
                    // the terminal rows followed by the customs rows.
                    ListEtails = SumBodyList(ListEtails);
                    // ToList gives Data a new list built from the merged rows.
                    result.Data = ListEtails.ToList();
                }

            }
            catch
            {
                // Unlike GetCHANGRONGCTNList, this catch does not rethrow. The caller gets Success
                // false and the message.
                result.Success = false;
                // Data is set only after all parsing finishes, so rows parsed before the failure
                // are not returned.
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            // With isweb true, Data here is the page string. Otherwise it is the record list,
            // which may be empty.
            return result;
        }

        /// <summary>
        /// 上装箱信息
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb"></param>
        /// <returns></returns>
        public static DBResult GetSZXCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Follows the same result pattern as GetGLRCTNList, so failures come back as Success
            // false rather than thrown.
            DBResult result = new DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> ListEtails = new List<MsOpSeaeDetail>();
            try
            {
                // This page is read by posting its search form: the fixed form state plus the bill
                // number in txtBillNo.
                HttpHelper http = new HttpHelper(); //创建Httphelper对象
                // The request copies a browser form submission. Referer and Host name the same
                // page, the content type is urlencoded, and the body carries a fixed __VIEWSTATE
                // value, the bill number in txtBillNo and the search button's value.
                HttpItem item = new HttpItem()
                {
                    URL = "http://www.szx.net.cn/Default.aspx",
                    Referer = "http://www.szx.net.cn/Default.aspx",
                    Encoding = null,
                    Host = "www.szx.net.cn",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwULLTE3MzY3NTYxNTEPZBYCZg9kFgICAw9kFgICAQ9kFgICAQ8WAh4LXyFJdGVtQ291bnQCBhYMZg9kFgQCAQ8WAh4EVGV4dAU1PGEgIGhyZWY9Ii4uLy4uL0luZGV4LmFzcHgiIHRpdGxlPSLpppbpobUiPummlumhtTwvYT5kAgMPFgIfAGZkAgEPZBYEAgEPFgIfAQViPGEgIGhyZWY9Ii4uLy4uL25ld3MvbWFpbml0ZW0uYXNweD9zaWQ9MjAxMzExMTgwODA2MDU5NjgyNTMiIHRpdGxlPSLlhazlj7jmpoLlhrUiPuWFrOWPuOamguWGtTwvYT5kAgMPFgIfAAIFFgpmD2QWAgIBDxYCHwEFXzxhICBocmVmPSIuLi9OZXdzL21haW5pdGVtLmFzcHg%2Fc2lkPTIwMTMxMTE4MDgwNjA1OTY4MjUzIiB0aXRsZT0i5YWs5Y%2B4566A5LuLIj7lhazlj7jnroDku4s8L2E%2BZAIBD2QWAgIBDxYCHwEFXzxhICBocmVmPSIuLi9OZXdzL21haW5pdGVtLmFzcHg%2Fc2lkPTIwMTMxMTE4MDgyMTM5ODEyOTk4IiB0aXRsZT0i5LyB5Lia5paH5YyWIj7kvIHkuJrmlofljJY8L2E%2BZAICD2QWAgIBDxYCHwEFXjxhICBocmVmPSIuLi9OZXdzL21haW5pdGVtLmFzcHg%2Fc2lkPTIwMTMxMTE4MDgyNzQ2MzQzNzEiIHRpdGxlPSLnu4Tnu4fmnLrmnoQiPue7hOe7h%2BacuuaehDwvYT5kAgMPZBYCAgEPFgIfAQVfPGEgIGhyZWY9Ii4uL05ld3MvbWFpbml0ZW0uYXNweD9zaWQ9MjAxMzExMTgwODMwNTU0Njg3NTkiIHRpdGxlPSLlhazlj7jljobnqIsiPuWFrOWPuOWOhueoizwvYT5kAgQPZBYCAgEPFgIfAQVfPGEgIGhyZWY9Ii4uL05ld3MvSXRlbUxpc3QuYXNweD9zaWQ9MjAxMzExMTgwODMyMjgwNDY4NDkiIHRpdGxlPSLkuqTpgJrmjIfljZciPuS6pOmAmuaMh%2BWNlzwvYT5kAgIPZBYEAgEPFgIfAQViPGEgIGhyZWY9Ii4uLy4uL25ld3MvbWFpbml0ZW0uYXNweD9zaWQ9MjAxMzExMTgwODMzNTIwNDY1NzYiIHRpdGxlPSLlhazlj7jkuJrliqEiPuWFrOWPuOS4muWKoTwvYT5kAgMPFgIfAGZkAgMPZBYEAgEPFgIfAQVgPGEgIGhyZWY9Ii4uLy4uL25ld3MvSXRlbUxpc3QuYXNweD9zaWQ9MjAxMzExMTgwODM5MjA4OTA2IiB0aXRsZT0i6YeH6LSt5oub5qCHIj7ph4fotK3mi5vmoIc8L2E%2BZAIDDxYCHwBmZAIED2QWBAIBDxYCHwEFSzxhICBocmVmPSIuLi8uLi9xdWVyeWRhdGEvSW5kZXguYXNweCIgdGl0bGU9IuWcqOe6v%2BafpeivoiI%2B5Zyo57q%2F5p%2Bl6K%2BiPC9hPmQCAw8WAh8AAgYWDGYPZBYCAgEPFgIfAQVYPGEgIGhyZWY9Ii4uL3F1ZXJ5ZGF0YS9iaWxscXVlcnlzZWFyY2guYXNweCIgdGl0bGU9IuaPkOWNleWPt%2BafpeivoiI%2B5o%2BQ5Y2V5Y%2B35p%2Bl6K%2BiPC9hPmQCAQ9kFgICAQ8WAh8BBUs8YSAgaHJlZj0iLi4vcXVlcnlkYXRhL251bXF1ZXJ5LmFzcHgiIHRpdGxlPSLnkIbotKfmn6Xor6IiPueQhui0p%2BafpeivojwvYT5kAgIPZBYCAgEPFgIfAQVMPGEgIGhyZWY9Ii4uL2h0dHA6Ly8yMjIuMTczLjk1LjE3MDo4MTgwL1ZHTSIgdGl0bGU9IlZHTeaVsOaNriI%2BVkdN5pWw5o2uPC9hPmQCAw9kFgICAQ8WAh8BBV08YSAgaHJlZj0iLi4vcXVlcnlkYXRhL1NlYWNoQ2FyLmFzcHgiIHRpdGxlPSLpnZ7ljY%2Forq7ovabovobmn6Xor6IiPumdnuWNj%2Biurui9pui%2BhuafpeivojwvYT5kAgQPZBYCAgEPFgIfAQVqPGEgIGhyZWY9Ii4uL3F1ZXJ5ZGF0YS9Cb3hOT1NlY2guYXNweCIgdGl0bGU9IuiIueWFrOWPuOWujOiIueaVsOaNruafpeivoiI%2B6Ii55YWs5Y%2B45a6M6Ii55pWw5o2u5p%2Bl6K%2BiPC9hPmQCBQ9kFgICAQ8WAh8BBWE8YSAgaHJlZj0iLi4vcXVlcnlkYXRhL1NlYUludmVudG9yeVNlYXJjaC5hc3B4IiB0aXRsZT0i5Lit5rW36KOF566x5riF5Y2VIj7kuK3mtbfoo4XnrrHmuIXljZU8L2E%2BZAIFD2QWBAIBDxYCHwEFYjxhICBocmVmPSIuLi8uLi9uZXdzL21haW5pdGVtLmFzcHg%2Fc2lkPTIwMTMxMTE4MDg1MDAyNDM3Mzk5IiB0aXRsZT0i6IGU57O75oiR5LusIj7ogZTns7vmiJHku6w8L2E%2BZAIDDxYCHwACARYCZg9kFgICAQ8WAh8BBV88YSAgaHJlZj0iLi4vTmV3cy9tYWluaXRlbS5hc3B4P3NpZD0yMDEzMTExODA4NTAwMjQzNzM5OSIgdGl0bGU9IuiBlOezu%2BaWueW8jyI%2B6IGU57O75pa55byPPC9hPmRkhnNFP7X7ajhzFqLcS7GP6s%2BIka7wNhFvkeICu%2FQbiNk%3D&ctl00%24Maincontent%24txtBillNo=" + mblno + "&ctl00%24Maincontent%24btnSearch=%E6%9F%A5%E8%AF%A2",
                    Method = "POST"
                };
                // GetHtml sends the POST. Both modes then work only on result1.Html.
                HttpResult result1 = http.GetHtml(item);
                // This site uses different relative paths, so three other links are rewritten to
                // absolute ones.
                if (isweb)
                {
                    string rowStr = result1.Html;
                    rowStr = rowStr.Replace("App_Themes/GridView/StyleSheet.css", "http://www.szx.net.cn/App_Themes/GridView/StyleSheet.css");
                    rowStr = rowStr.Replace("images/main.css", "http://www.szx.net.cn/images/main.css");
                    rowStr = rowStr.Replace("images/GridView.css", "http://www.szx.net.cn/images/GridView.css");
                    result.Data = rowStr;
                }
                else
                {
                    // Uses the same section marker as the first section of GetGLRCTNList.
                    string listHtml = GetDataHtmlList(result1.Html, "实际装货信息", "</table>");
                    // There is no "暂无" check here, so an empty result relies on the section
                    // holding no data rows.
                    if (listHtml != "")
                    {
                        // i numbers rows from 1, and only row 1 is skipped as a header.
                        int i = 1;
                        while (listHtml.IndexOf("</tr>") >= 0)
                        {
                            int index = listHtml.IndexOf("</tr>");
                            string str = listHtml.Substring(0, index + 5);
                            listHtml = listHtml.Substring(index + 5, listHtml.Length - index - 5);
                            // Rows here carry attributes, so the match is on "<tr". The +4 also
                            // removes one character after it.
                            str = str.Remove(0, str.IndexOf("<tr") + 4);
                            // For a row opening like "<tr class=a>", the removal above leaves
                            // "class=a>" in front of the first cell. This is why column 1 has to
                            // strip up to two ">" characters before its text.
                            str = str.Remove(str.IndexOf("</tr>"), 5);
                            int j = 1;
                            // IsStatus and CTNMaxCBM are reset for every row, so a size cell never
                            // carries over into the next row.
                            bool IsStatus = false;
                            string CTNMaxCBM = "";
                            // Only the first row is a header on this page.
                            if (i != 1)
                            {
                                MsOpSeaeDetail item1 = new MsOpSeaeDetail();
                                item1.BSNO = bsno;
                                item1.CTNNUM = 1;
                                // Cells carry attributes too, so "<td" is matched without ">".
                                while (str.IndexOf("<td") >= 0)
                                {
                                    // Cells are sliced left to right as in the other methods. The
                                    // loop test matches "<td", so cells with attributes are
                                    // counted.
                                    int tdindex = str.IndexOf("</td>");
                                    string tdstr = str.Substring(0, tdindex + 5);
                                    str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                    tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                    // Removes everything up to the first ">". Only column 1 then
                                    // strips once more.
                                    tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                    if (j == 1)
                                    {
                                        // The first cell has one more tag to strip. A first cell
                                        // reading "合计:" marks the totals row, and IsStatus false
                                        // keeps every later column of that row from being stored.
                                        tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                        if (tdstr == "合计:")
                                        {
                                            IsStatus = false;
                                        }
                                        else
                                        {
                                            IsStatus = true;
                                        }
                                    }
                                    // Column 2 holds the container number. Like every later
                                    // column, it is stored only when IsStatus marks a non-totals
                                    // row.
                                    if (j == 2)
                                    {
                                        if (IsStatus == true)
                                        {
                                            item1.CNTRNO = tdstr;
                                        }
                                    }
                                    // Column 3 holds the size, joined to column 4's type. For
                                    // example, "20" and "GP" give CTNALL "20GP".
                                    if (j == 3)
                                    {
                                        if (IsStatus == true)
                                        {
                                            CTNMaxCBM = tdstr;
                                        }
                                    }
                                    if (j == 4)
                                    {
                                        if (IsStatus == true)
                                        {
                                            item1.CTNALL = CTNMaxCBM + tdstr;
                                        }
                                    }
                                    // Column 5 holds the seal number.
                                    if (j == 5)
                                    {
                                        if (IsStatus == true)
                                        {
                                            item1.SEALNO = tdstr;
                                        }
                                    }
                                    // Column 6 holds the package count, with 0 for text that is
                                    // not a whole number.
                                    if (j == 6)
                                    {
                                        if (IsStatus == true)
                                        {
                                            try
                                            {
                                                item1.PKGS = Convert.ToInt32(tdstr);
                                            }
                                            catch
                                            {
                                                item1.PKGS = 0;
                                            }
                                        }
                                    }
                                    // Column 8 holds the weight. Column 7 is read but not stored.
                                    if (j == 8)
                                    {
                                        if (IsStatus == true)
                                        {
                                            try
                                            {
                                                item1.KGS = Convert.ToDecimal(tdstr);
                                            }
                                            catch
                                            {
                                                item1.KGS = 0;
                                            } 
                                        }
                                    }
                                    // Column 9 holds the volume. Text that does not parse leaves
                                    // CBM unchanged.
                                    if (j == 9)
                                    {
                                        if (IsStatus == true)
                                        {
                                            try
                                            {
                                                item1.CBM = Convert.ToDecimal(tdstr);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    j++;
                                }
                                // The totals row is built but not added.
                                if (IsStatus == true)
                                    ListEtails.Add(item1);
                            }
                            // Every row is counted, so only the first is treated as a header.
                            i++;
                        }
                    }
                    // SumBodyList receives only the non-totals rows.
                    ListEtails = SumBodyList(ListEtails);
                    result.Data = ListEtails.ToList();
                }
            }
            catch
            {
                // Data stays unset, so rows parsed before the failure are not returned.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return result;
        }

        /// <summary>
        /// 上港网信息
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <param name="isweb"></param>
        /// <returns></returns>
        public static DBResult GetGANGWANCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Follows the same result pattern as GetSZXCTNList, so failures come back as Success
            // false.
            DBResult result = new DBResult();
            result.Success = true;
            List<MsOpSeaeDetail> ListEtails = new List<MsOpSeaeDetail>();
            try
            {
                HttpHelper http = new HttpHelper(); //创建Httphelper对象
                // This query goes out as a GET with the bill number in the query string.
                HttpItem item = new HttpItem()
                {
                    URL = "http://www.penavicogw.com/%E6%8F%90%E5%8D%95%E6%9F%A5%E8%AF%A2-2/?billno=" + mblno + "&queryflag=%E6%9F%A5%E8%AF%A2",
                    Encoding = null,
                    Host = "www.penavicogw.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get"
                };
                // GetHtml performs the GET. Both modes read only result1.Html.
                HttpResult result1 = http.GetHtml(item);
                // The rewritten style links point to a different host from the one queried.
                if (isweb)
                {
                    string rowStr = result1.Html;
                    rowStr = rowStr.Replace("css/StyleSheet.css", "http://www.sd.sinotrans.com/sdweb/HomePage/CntrYardQuery/css/StyleSheet.css");
                    rowStr = rowStr.Replace("../../App_Themes/HomePage/HomePage.css", "http://www.sd.sinotrans.com/sdweb/App_Themes/HomePage/HomePage.css");
                    result.Data = rowStr;
                }
                else
                {
                    string rowStr = result1.Html;
                    // The page is parsed only when it echoes the bill number. Otherwise the list
                    // stays empty and Success stays true.
                    if (rowStr.IndexOf(mblno) > -1)
                    {
                        // lens is the full page length, taken before the cut below uses it.
                        int lens = rowStr.Length;
                        string findchar = "备注：";
                        // If the marker is missing, strindex is -1. The Substring below then
                        // starts at index 2 and keeps all but the first two characters, rather
                        // than throwing.
                        int strindex = rowStr.IndexOf(findchar);
                        // Keeps only the text after the "备注：" marker, since the container tables
                        // follow it.
                        rowStr = rowStr.Substring(strindex + findchar.Length, lens - strindex - findchar.Length);
                        // Looks for the first form tag in the text kept after the marker.
                        int formindex = rowStr.IndexOf("<form");
                        // Trailing content from the first "<form" onward is cut only when a form
                        // appears after the start. A form at position 0 leaves the text whole.
                        if (formindex != -1 && formindex != 0)
                        {
                            // For example, a formindex of 500 keeps characters 0 to 499.
                            rowStr = rowStr.Substring(0, formindex);
                        }
                        // Splitting on "</table>" gives one piece per table. The last piece holds
                        // whatever follows the final table and is never parsed.
                        string[] htmlstrs = rowStr.Trim().Split(new string[] { "</table>" }, StringSplitOptions.RemoveEmptyEntries);
                        // The loop stops one piece short of the end. The C table at piece 1 is
                        // read only when there are at least three pieces, and the E table at piece
                        // 2 only when there are at least four. Empty pieces dropped by
                        // RemoveEmptyEntries shift these numbers.
                        for (int index = 0; index < htmlstrs.Length - 1; index++)
                        {
                            // Piece 1 is the C table (container, size, type, tare, seal). Piece 2
                            // is the E table (container, packages, weight, volume). Piece 0 is
                            // ignored.
                            if (index == 1)
                            {
                                #region C表
                                // i numbers rows within this table, and row 1 is its header.
                                int i = 1;
                                // Trim removes whitespace around the piece before it is sliced.
                                string listHtml = htmlstrs[index].ToString().Trim();
                                while (listHtml.IndexOf("</tr>") >= 0)
                                {
                                    int firstindex = listHtml.IndexOf("</tr>");
                                    string str = listHtml.Substring(0, firstindex + 5);
                                    listHtml = listHtml.Substring(firstindex + 5, listHtml.Length - firstindex - 5);
                                    // Rows in both tables must open with a bare "<tr>", while
                                    // cells are matched as "<td" with or without attributes.
                                    str = str.Remove(0, str.IndexOf("<tr>") + 4);
                                    str = str.Remove(str.IndexOf("</tr>"), 5);
                                    int j = 1;
                                    // MaxCBM is reset for every row, so column 3 must be read
                                    // before column 4 within the same row.
                                    string MaxCBM = "";
                                    if (i != 1)
                                    {
                                        MsOpSeaeDetail item2 = new MsOpSeaeDetail();
                                        item2.BSNO = bsno;
                                        item2.CTNNUM = 1;
                                        while (str.IndexOf("<td") >= 0)
                                        {
                                            int tdindex = str.IndexOf("</td>");
                                            string tdstr = str.Substring(0, tdindex + 5);
                                            str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                            tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                            // Removes the cell's opening tag. Cells in this table
                                            // need no further stripping.
                                            tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                            // Column 2 holds the container number. Column 1 is
                                            // read but not stored.
                                            if (j == 2)
                                            {
                                                item2.CNTRNO = tdstr;
                                            }
                                            else if (j == 3)
                                            {
                                                MaxCBM = tdstr;
                                            }
                                            else if (j == 4)
                                            {
                                                // For example, "40" from column 3 and "HC" from
                                                // column 4 give CTNALL "40HC".
                                                item2.CTNALL = MaxCBM + tdstr;
                                            }
                                            else if (j == 5)
                                            {
                                                try
                                                {
                                                    // Column 5 holds the tare weight, set to 0 when it
                                                    // does not parse.
                                                    item2.TAREWEIGHT = Convert.ToDecimal(tdstr);
                                                }
                                                catch
                                                {
                                                    item2.TAREWEIGHT = 0;
                                                }                                             
                                            }
                                            else if (j == 6)
                                            {
                                                // Column 6 holds the seal number, the last field
                                                // read from this table.
                                                item2.SEALNO = tdstr;
                                            }
                                            // The C table gives no packages or weight, so both are
                                            // reset to 0 after every cell.
                                            item2.KGS = 0;
                                            item2.PKGS = 0;
                                            j++;
                                        }
                                        // Every row after the header becomes one record. CBM is
                                        // never set from this table.
                                        ListEtails.Add(item2);
                                    }
                                    i++;
                                }
                                #endregion
                            }
                            else if (index == 2)
                            {
                                #region E表
                                // E table rows also start with one header row, counted by their
                                // own i.
                                int i = 1;
                                string listHtml = htmlstrs[index].ToString().Trim();
                                while (listHtml.IndexOf("</tr>") >= 0)
                                {
                                    int firstindex = listHtml.IndexOf("</tr>");
                                    string str = listHtml.Substring(0, firstindex + 5);
                                    listHtml = listHtml.Substring(firstindex + 5, listHtml.Length - firstindex - 5);
                                    str = str.Remove(0, str.IndexOf("<tr>") + 4);
                                    str = str.Remove(str.IndexOf("</tr>"), 5);
                                    int j = 1;
                                    if (i != 1)
                                    {
                                        MsOpSeaeDetail item2 = new MsOpSeaeDetail();
                                        item2.BSNO = bsno;
                                        item2.CTNNUM = 1;
                                        while (str.IndexOf("<td") >= 0)
                                        {
                                            int tdindex = str.IndexOf("</td>");
                                            string tdstr = str.Substring(0, tdindex + 5);
                                            str = str.Substring(tdindex + 5, str.Length - tdindex - 5);
                                            tdstr = tdstr.Remove(tdstr.IndexOf("</td>"), 5);
                                            tdstr = tdstr.Remove(0, tdstr.IndexOf(">") + 1);
                                            // Unlike the C table, this table puts the container
                                            // number in column 1.
                                            if (j == 1)
                                            {
                                                item2.CNTRNO = tdstr;
                                            }
                                            else if (j == 3)
                                            {
                                                try
                                                {
                                                    // Drops any decimal part before the integer parse.
                                                    // For example, "12.00" becomes "12", whereas
                                                    // Convert.ToInt32("12.00") would throw and PKGS
                                                    // would become 0.
                                                    if (tdstr.IndexOf(".") > 0)
                                                    {
                                                        // The check is > 0, so a cell that starts with ".",
                                                        // such as ".5", keeps its text, fails to parse and
                                                        // gives PKGS 0.
                                                        tdstr = tdstr.Remove(tdstr.IndexOf("."), tdstr.Length - tdstr.IndexOf("."));
                                                    }
                                                    item2.PKGS = Convert.ToInt32(tdstr);
                                                }
                                                catch
                                                {
                                                    item2.PKGS = 0;
                                                } 
                                            }
                                            else if (j == 4)
                                            {
                                                try
                                                {
                                                    // Column 4 holds the weight, with 0 when it does not
                                                    // parse.
                                                    item2.KGS = Convert.ToDecimal(tdstr);
                                                }
                                                catch
                                                {
                                                    item2.KGS = 0;
                                                } 
                                            }
                                            else if (j == 5)
                                            {
                                                try
                                                {
                                                    // Column 5 holds the volume. Text that does not
                                                    // parse leaves CBM unchanged.
                                                    item2.CBM = Convert.ToDecimal(tdstr);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            j++;
                                        }
                                        // These records carry no size, type, seal or tare weight.
                                        ListEtails.Add(item2);
                                    }
                                    i++;
                                }
                                #endregion
                            }
                        }
                    }
                    // C table and E table rows for the same container are separate records until
                    // SumBodyList runs.
                    ListEtails = SumBodyList(ListEtails);
                    // SumBodyList receives the C table rows first, then the E table rows.
                    result.Data = ListEtails.ToList();
                }

            }
            catch
            {
                // Any failure in fetching or parsing, such as a missing marker that makes
                // Substring throw, ends here with Success false.
                result.Success = false;
                // Data stays unset, so rows parsed before the failure are not returned.
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            // An empty list with Success true also covers a page that did not echo the bill
            // number.
            return result;
        }

        #endregion
    }
}
