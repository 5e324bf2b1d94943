/*
 * Serves AJAX requests for a grid of stock detail rows read from VW_WMS_DETAIL. Page_Load copies
 * session and query-string values into fields, then picks one action from the handle parameter and
 * writes a plain-text result to the response. The list, page and excel actions each rebuild the
 * same filter from hid_sel and the session company, then run a paged query, count the matching
 * rows, or write out a query text that carries a totals row. The setting and rename actions load
 * the user's grid layout XML for setting type 51. They either turn it into JSON or change one
 * column caption and save it back, with GetSettingXml and GetUserSettingXml as a matching reader
 * and writer. Every action reads the fields Page_Load fills, so they only work after that copying
 * step.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;

namespace CalbeRo.WMS
{
    /// <summary>
    /// A new instance serves each request, so the fields below hold only the current request's
    /// session and query values.
    /// </summary>
    public class VwWmsDetailListGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Setting-type key passed to both the settings lookup and the later update, so the layout
        /// that is read and the layout that is written are the same stored record.
        /// </summary>
        private string strType = "51";
        public string strgids = "";
        /// <summary>
        /// One-based page number. It stays 0 when cur_page is absent, and GetLogContent then
        /// returns no rows.
        /// </summary>
        private int iCurrentPage;//当前页
        /// <summary>
        /// Rows per page. It stays 0 when show_page is absent, which also makes GetLogContent
        /// return no rows.
        /// </summary>
        private int iShowPage;//显示行数
        private string strHandle;//操作标识
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Raw filter text from hid_sel. Null (parameter absent) means no filter; blank or
        /// whitespace means match nothing.
        /// </summary>
        public string strSearch;
        /// <summary>
        /// Reads every input first, then runs at most one action chosen by handle. Each action
        /// writes its own result: JSON text, a number, a code such as -1 or -3, or a query string.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            //显示姓名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            //公司
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            //部门
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Trimmed and lower-cased here, so handle=LIST and handle=list select the same action.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            //当前页
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on an empty or non-numeric cur_page, so such a request fails
                // before any action runs. The same holds for show_page below.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            //显示行数
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (Request.QueryString["hid_sel"] != null)
            {
                strSearch = Request.QueryString["hid_sel"].ToString();
            }
            string tempResult = "";

            // The branches are separate ifs, but handle holds one value, so at most one of them
            // writes output. An unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        tempResult = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the total number of matching rows, not a page count. With show_page
                    // 20 and a count of 45, the caller would need 3 pages.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // GetLogContent decides on paging from the iCurrentPage and iShowPage fields
                    // rather than from its parameters; both carry the same values here.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding uniCode = new UnicodeEncoding();
                        strOldHeader = uniCode.GetString(uniCode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = uniCode.GetString(uniCode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the number returned by UpdateColumnHeader: the update result, or
                        // -3 when the user has no stored layout.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 tells the caller that old_header or new_header was missing.
                        Response.Write("-1");
                    }
                }
                // Builds the same filter as the list action plus a totals row, and writes the
                // resulting SELECT statement itself as the response text.
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    //取得仓储
                    SeaExportInfoDA seaExportInfoDA = new SeaExportInfoDA();
                    // Collects condition fragments that each begin with AND, so they can be
                    // appended after "where 1>0" in any combination.
                    string tempQrySql = "";
                    //加载过滤信息
                    if (strSearch != null)
                    {
                        if (!strSearch.Trim().Equals(""))
                        {
                            // Example: hid_sel {"cus":"abc","storagename":"A1"} loses its braces,
                            // splits on commas into "cus":"abc" and "storagename":"A1", then each
                            // item splits on the colon into a key and a value with their quotes
                            // removed.
                            string strSearch1 = strSearch;
                            strSearch1 = strSearch1.Replace("{", "");
                            strSearch1 = strSearch1.Replace("}", "");
                            strSearch1 = strSearch1.Replace("[", "");
                            strSearch1 = strSearch1.Replace("]", "");
                            string[] arrSearch = strSearch1.Split(',');
                            for (int s = 0; s < arrSearch.Length; s++)
                            {
                                // Only the text between the first and second colon is used as the
                                // value, so a value such as a time with a colon is cut short. A
                                // value containing a comma is split into separate items before
                                // this point.
                                string[] arrItem = arrSearch[s].Split(':');
                                // Items with an empty value are skipped, so an unset filter field
                                // adds no condition.
                                if (arrItem.Length > 1 && !arrItem[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    // Keys not listed below are silently ignored.
                                    switch (arrItem[0].Replace("\"", ""))
                                    {
                                        //进仓日期
                                        case "btime":
                                            // The date arrives as quoted text and is compared as a
                                            // literal, so its format must be one the database can
                                            // convert to the column's date type.
                                            tempQrySql += string.Format(" AND WMSDATE >= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        case "etime":
                                            tempQrySql += string.Format(" AND WMSDATE <= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        //出仓日期
                                        case "btime2":
                                            tempQrySql += string.Format(" AND DODATE_OUT >= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        case "etime2":
                                            tempQrySql += string.Format(" AND DODATE_OUT <= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        case "cus":
                                            // Matches the customer on either the inbound or the
                                            // outbound name by substring, for example %abc%.
                                            tempQrySql += string.Format(" AND (CUSTOMERNAME LIKE  '%{0}%' or CUSTOMERNAME_OUT LIKE  '%{0}%')", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        case "goodsname":
                                            // Goods name and storage name use exact equality,
                                            // unlike the substring matches for customer and
                                            // number.
                                            tempQrySql += string.Format(" AND GOODSNAME='{0}'", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        case "storagename":
                                            tempQrySql += string.Format(" AND STORAGENAME='{0}'", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                        case "no":
                                            // One search box value is matched by substring against
                                            // nine reference-number columns at once, so any hit in
                                            // any of them keeps the row.
                                            tempQrySql += string.Format(" AND (BLNO LIKE '%{0}%' OR BSNO_OUT LIKE '%{0}%' OR CONTRACTNO LIKE '%{0}%' OR GOODSMODEL LIKE '%{0}%' OR TRUCKNO_OUT LIKE '%{0}%' OR WMSNO LIKE '%{0}%' OR OUTBSNO_OUT LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTNO LIKE '%{0}%')", SqlQuote(arrItem[1].Replace("\"", "")));
                                            break;
                                    }
                                }
                            }
                        }
                        else {
                            // A blank hid_sel yields an always-false condition. No detail rows
                            // match, but the aggregate half of the union still yields its single
                            // totals row, with NULL sums.
                            tempQrySql = " and 1<0";
                        }
                    }
                    // The company condition is appended in every case. If the session has no
                    // COMPANYID, the null joins as empty text and the condition becomes CORPID=''.
                    tempQrySql = tempQrySql + " and CORPID='" + SqlQuote(strCompanyID) + "'";
                    // Sorts by customer, storage, goods and reference numbers. DODATE_OUT is
                    // ascending here but descending in the list query.
                    string strOrderBy = string.Format(" ORDER BY {0}{1}{2}{3}{4}{5}{6}{7}", "CUSTOMERNAME"
                                                                                       , ",STORAGENAME"
                                                                                       , ",GOODSNAME"
                                                                                       , ",GOODSMODEL"
                                                                                       , ",BLNO"
                                                                                       , ",DODATE_OUT"
                                                                                       , ",OUTBSNO_OUT"
                                                                                       , ",BSNO_OUT");
                    string tempOrderSql = strOrderBy;
                    #region
                    tempOrderSql = strOrderBy;
                    #endregion
                   
                    // Both halves of the UNION list 32 columns in the same order, so each sum
                    // lines up under its detail column and 总计 lands in CUSTOMERNAME. UNION drops
                    // duplicate rows, and the trailing ORDER BY sorts the combined result, so the
                    // totals row sorts by its CUSTOMERNAME value.
                    string strSqlCount = "SELECT BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,CHARGEUNIT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL where 1>0 " + tempQrySql + " union SELECT '','','总计','','','','','','','','','',sum(GOODSRKSL) as GOODSRKSL,sum(GOODSRKSLACTUAL) as GOODSRKSLACTUAL,sum(GOODSPFSL_OUT) as GOODSPFSL_OUT,sum(GOODSSTOCK) as GOODSSTOCK,sum(GOODSOUTFEE_OUT) as GOODSOUTFEE_OUT, sum(GOODSOUTFEEAP_OUT) as GOODSOUTFEEAP_OUT,'',sum(ARFEE) as ARFEE, sum(APFEE) as APFEE,sum(ARFEE_OUT) as ARFEE_OUT,sum(APFEE_OUT) as APFEE_OUT,0,'',sum(GOODSPACK) as GOODSPACK,'','','',null,'',null FROM VW_WMS_DETAIL where 1>0 " + tempQrySql + tempOrderSql;

                    // The response is the statement text, not the query result.
                    Response.Write(strSqlCount);
                }
            }
            else
            {
                tempResult = "-1";
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, for example
            // a'b becomes a''b. Null is returned as null.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
		/// 更新列名
		/// </summary>
		/// <returns></returns>
		private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Renames the first column whose caption exactly matches the old header, then writes
            // the whole layout back. It returns the update result, or -3 when there is no stored
            // layout.
            int tempResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                // A record with a null GID is treated the same as no record at all.
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // The comparison is exact and case-sensitive. If nothing matches, the layout
                    // is still saved back with no change.
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The writer emits the same element order that GetSettingXml reads by
                    // position, so the saved XML can be read again.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    tempResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    tempResult = -3;//当前用户尚未设置
                }
            }
            else
            {
                tempResult = -3;//当前用户尚未设置
            }
            return tempResult;
        }

        /// <summary>
        /// 获取用户的设置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds the setting response: the per-page count as "show" plus the columns as an
            // array sorted by their Index. It returns -3 when the user has no stored layout.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    sb.Append("{");
                    // PagePreCount, not DefaultPrePageCount, is the value sent as the
                    // rows-per-page setting.
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");
                    int tempIterator = 0;
                    StringBuilder sbTemp = new StringBuilder();
                    // For each position 0 to Count-1, emits the first column whose Index equals
                    // it. Columns stored in the order Index 2,0,1 come out as 0,1,2. A column
                    // whose Index is at or beyond Count, or that shares an Index with an earlier
                    // column, is never emitted.
                    while (gridEntity.Columns.Count > tempIterator)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == tempIterator)
                            {
                                StringBuilder sb1 = new StringBuilder();
                                sb1.Append("{\"name\":\"" + gridColumnEntity.Name + "\",");
                                // Only the caption is JavaScript-encoded, because users can rename
                                // it. The name is inserted as stored.
                                sb1.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                sb1.Append("\"index\":" + gridColumnEntity.Index + ",");
                                sb1.Append("\"width\":" + gridColumnEntity.Width + ",");
                                sb1.Append("\"visible\":" + gridColumnEntity.VisibleState);
                                sbTemp.Append(sb1.ToString() + "},");
                                break;
                            }
                        }
                        tempIterator += 1;
                    }
                    string strTemp = sbTemp.ToString().Trim();
                    // Removes the trailing comma left by the loop. With no emitted columns the
                    // result is an empty array.
                    if (strTemp.EndsWith(","))
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    strTemp = "[" + strTemp + "]";
                    sb.Append(strTemp);
                    sb.Append("}");
                }
                else
                {
                    // -3 marks a user with no saved layout, the same code UpdateColumnHeader uses.
                    sb.Append("-3");
                }
            }
            else
            {
                sb.Append("-3");
            }
            return sb.ToString();

        }

        /// <summary>
        /// Reads the layout purely by child position. The root element must be the document's first
        /// child, with GID, userid, create-time, columns, group-by and page in that order. Each
        /// column holds name, description, index and width, plus an optional visible node. Page
        /// holds page-default and then page-pre.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, as does the ToString that writes this
                // value, so the round trip holds while the server culture stays the same.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> tempGridColumnEntities = new List<GridColumnEntity>();
                int countClolumns = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < countClolumns; i++)
                {
                    GridColumnEntity tempGridColumnEntity = new GridColumnEntity();
                    tempGridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempGridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempGridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempGridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column node with only four children leaves VisibleState at the entity's
                    // default.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        tempGridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    tempGridColumnEntities.Add(tempGridColumnEntity);
                }
                gridEntity.Columns = tempGridColumnEntities;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // A missing node, a non-numeric index or width, or an unparsable date ends up here
                // and is thrown on to the caller. Page_Load does not catch it, so the request
                // fails.
                throw ex;
            }
            return gridEntity;
        }
        /// <summary>
        /// 获取总记录数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            //取得仓储
            SeaExportInfoDA seaExportInfoDA = new SeaExportInfoDA();
            // Counts rows rather than pages. The company condition is placed first and the filter
            // fragments follow, each starting with AND.
            string tempQrySql = "SELECT COUNT(*) FROM VW_WMS_DETAIL WHERE 1 > 0 and CORPID='" + SqlQuote(strCompanyID) + "'";
            string tempFilterSql = "";
            //加载过滤信息
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strSearch1 = strSearch;
                    strSearch1 = strSearch1.Replace("{", "");
                    strSearch1 = strSearch1.Replace("}", "");
                    strSearch1 = strSearch1.Replace("[", "");
                    strSearch1 = strSearch1.Replace("]", "");
                    string[] arrSearch = strSearch1.Split(',');
                    for (int s = 0; s < arrSearch.Length; s++)
                    {
                        string[] arrItem = arrSearch[s].Split(':');
                        if (arrItem.Length > 1 && !arrItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrItem[0].Replace("\"", ""))
                            {
                                //进仓日期
                                case "btime":
                                    tempFilterSql += string.Format(" AND WMSDATE >= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    tempFilterSql += string.Format(" AND WMSDATE <= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                //出仓日期
                                case "btime2":
                                    tempFilterSql += string.Format(" AND DODATE_OUT >= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "etime2":
                                    tempFilterSql += string.Format(" AND DODATE_OUT <= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    tempFilterSql += string.Format(" AND (CUSTOMERNAME LIKE  '%{0}%' or CUSTOMERNAME_OUT LIKE  '%{0}%')", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "goodsname":
                                    tempFilterSql += string.Format(" AND GOODSNAME='{0}'", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "storagename":
                                    tempFilterSql += string.Format(" AND STORAGENAME='{0}'", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    tempFilterSql += string.Format(" AND (BLNO LIKE '%{0}%' OR BSNO_OUT LIKE '%{0}%' OR CONTRACTNO LIKE '%{0}%' OR GOODSMODEL LIKE '%{0}%' OR TRUCKNO_OUT LIKE '%{0}%' OR WMSNO LIKE '%{0}%' OR OUTBSNO_OUT LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTNO LIKE '%{0}%')", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A blank hid_sel adds an always-false condition, so the count is 0.
                    tempFilterSql = " and 1<0";
                }
               
            }
            tempQrySql += tempFilterSql;
            // Takes the first cell of the first returned table as the count. int.Parse throws if
            // it is not an integer.
            int tempPages = int.Parse(seaExportInfoDA.GetExcuteSql(tempQrySql).Tables[0].Rows[0][0].ToString());
            return tempPages;
        }

        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            //取得仓储
            SeaExportInfoDA seaExportInfoDA = new SeaExportInfoDA();
            // Runs one page of the filtered, sorted query and turns the rows into the grid's
            // JSON-like row format. When either paging value is not positive, it returns an empty
            // row list.
            DataTable tempDataTable;
            string tempQrySql = "";
            string tempQrySqlPage = "";
            string tempQrySqlPage1 = "";
            //加载过滤信息
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strSearch1 = strSearch;
                    strSearch1 = strSearch1.Replace("{", "");
                    strSearch1 = strSearch1.Replace("}", "");
                    strSearch1 = strSearch1.Replace("[", "");
                    strSearch1 = strSearch1.Replace("]", "");
                    string[] arrSearch = strSearch1.Split(',');
                    for (int s = 0; s < arrSearch.Length; s++)
                    {
                        string[] arrItem = arrSearch[s].Split(':');
                        if (arrItem.Length > 1 && !arrItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrItem[0].Replace("\"", ""))
                            {
                                //进仓日期
                                case "btime":
                                    tempQrySql += string.Format(" AND WMSDATE >= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    tempQrySql += string.Format(" AND WMSDATE <= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                //出仓日期
                                case "btime2":
                                    tempQrySql += string.Format(" AND DODATE_OUT >= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "etime2":
                                    tempQrySql += string.Format(" AND DODATE_OUT <= '{0}' ", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    tempQrySql += string.Format(" AND (CUSTOMERNAME LIKE  '%{0}%' or CUSTOMERNAME_OUT LIKE  '%{0}%')", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "goodsname":
                                    tempQrySql += string.Format(" AND GOODSNAME='{0}'", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "storagename":
                                    tempQrySql += string.Format(" AND STORAGENAME='{0}'", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    tempQrySql += string.Format(" AND (BLNO LIKE '%{0}%' OR BSNO_OUT LIKE '%{0}%' OR CONTRACTNO LIKE '%{0}%' OR GOODSMODEL LIKE '%{0}%' OR TRUCKNO_OUT LIKE '%{0}%' OR WMSNO LIKE '%{0}%' OR OUTBSNO_OUT LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTNO LIKE '%{0}%')", SqlQuote(arrItem[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A blank hid_sel yields an always-false condition, so the page is empty.
                    tempQrySql = " and 1<0";
                }
            }
            // The company condition is appended last, so the fragment can be repeated inside the
            // paging subquery below.
            tempQrySql = tempQrySql + " and CORPID='" + SqlQuote(strCompanyID) + "'";
            // DODATE_OUT is descending here, so within the same customer, storage, goods, model
            // and bill number the latest outbound date comes first.
            string strOrderBy = string.Format(" ORDER BY {0}{1}{2}{3}{4}{5}{6}{7}", "CUSTOMERNAME"
                                                                                       , ",STORAGENAME"
                                                                                       , ",GOODSNAME"
                                                                                       , ",GOODSMODEL"
                                                                                       , ",BLNO"
                                                                                       , ",DODATE_OUT DESC"
                                                                                       , ",OUTBSNO_OUT"
                                                                                       , ",BSNO_OUT");
            string tempOrderSql = strOrderBy;
            #region
            tempOrderSql = strOrderBy;
            #endregion
            string strPageSql = "";
            // Uses the fields, which Page_Load filled from cur_page and show_page. Zero or
            // negative values fall to the empty query.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // The first page needs no offset: TOP n of the sorted rows.
                    strPageSql = string.Format("SELECT {0} NID,BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,CHARGEUNIT,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL where 1>0 " + tempQrySql + tempOrderSql, "top " + iShowPage);
                }
                else
                {
                    // Example: show_page 20 and cur_page 3 skip the first 20*(3-1)=40 rows and
                    // then take the next 20, giving rows 41 to 60.
                    tempQrySqlPage = "top " + iShowPage * (iCurrentPage - 1);
                    tempQrySqlPage1 = "top " + iShowPage;
                    // Skips earlier pages by excluding the NIDs of the first TOP k rows under the
                    // same filter and ordering, then takes TOP n of the rest. This relies on NID
                    // being unique per row. The outer WHERE continues directly with the filter
                    // because each fragment starts with AND.
                    strPageSql = string.Format("SELECT {0} NID,BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,CHARGEUNIT,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTOR" +
                    "AGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL WHERE NID NOT IN (SELECT {1} NID FROM VW_WMS_DETAIL WHERE 1>0 " + tempQrySql + tempOrderSql + ") " + tempQrySql + tempOrderSql, tempQrySqlPage1, tempQrySqlPage);
                }
            }
            else
            {
                // An always-false query returns the column layout with no rows, giving
                // "{rows:[]}".
                strPageSql = "SELECT NID,BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,CHARGEUNIT,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL where 1<0 ";
            }
            // Uses the first table of the returned set.
            tempDataTable = seaExportInfoDA.GetExcuteSql(strPageSql).Tables[0];
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                // Column 0 is NID and becomes the row id. It is inserted without escaping.
                sb.Append("{id:\"" + tempDataTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                // A fixed "0" fills the first data cell, in the position of the id column, so data
                // keeps one entry for each selected column.
                sb.Append("\"0\",");
                for (int j = 1; j < tempDataTable.Columns.Count; j++)
                {
                    string tempCell = tempDataTable.Rows[i][j].ToString();
                    // Backslashes are doubled before quotes are escaped. In the other order, the
                    // backslashes added for quotes would be doubled again and the quotes would end
                    // the string.
                    tempCell = tempCell.Replace("\\", "\\\\");
                    tempCell = tempCell.Replace("\"", "\\\"");
                    // Spaces become full-width commas and CRLF pairs become full-width full stops,
                    // so no raw line break from CRLF reaches the output. A lone \n is not
                    // replaced.
                    tempCell = tempCell.Replace(" ", "，");
                    tempCell = tempCell.Replace("\r\n", "。");
                    // The last cell gets no trailing comma, so the array closes cleanly.
                    if (j == tempDataTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + tempCell + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + tempCell + "\",");
                    }
                }
                // Every row object except the last is followed by a comma.
                if (i == tempDataTable.Rows.Count - 1)
                    sb.Append("]}");
                else
                    sb.Append("]},");
            }
            // The keys rows, id and data are written unquoted, so the caller must parse this as
            // JavaScript rather than strict JSON.
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 获取设置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Serializes the layout into the element order GetSettingXml reads by position. The
            // root gets no XML declaration, so it is the document's first child when the text is
            // read again.
            XmlDocument userSettingXmlDocument = new XmlDocument();
            XmlElement rootElement = userSettingXmlDocument.CreateElement("user-settings");

            //GID
            XmlElement GIDEle = userSettingXmlDocument.CreateElement("GID");
            GIDEle.InnerText = gridEntity.GID;
            rootElement.AppendChild(GIDEle);

            //UserID
            XmlElement userIDEle = userSettingXmlDocument.CreateElement("userid");
            userIDEle.InnerText = gridEntity.UserID;
            rootElement.AppendChild(userIDEle);

            //Create-time
            XmlElement createTimeEle = userSettingXmlDocument.CreateElement("create-time");
            // Written with the current culture's default format, the same culture DateTime.Parse
            // uses when reading it back.
            createTimeEle.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(createTimeEle);

            //Columns
            XmlElement columnsEle = userSettingXmlDocument.CreateElement("columns");
            // Columns are written in list order, not sorted by Index. Their positions are kept
            // through the index element.
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement columnEle = userSettingXmlDocument.CreateElement("column");
                XmlElement columnNameEle = userSettingXmlDocument.CreateElement("name");
                columnNameEle.InnerText = column.Name;
                columnEle.AppendChild(columnNameEle);

                XmlElement columnDescriptionEle = userSettingXmlDocument.CreateElement("description");
                columnDescriptionEle.InnerText = column.Description;
                columnEle.AppendChild(columnDescriptionEle);

                XmlElement columnIndexEle = userSettingXmlDocument.CreateElement("index");
                columnIndexEle.InnerText = column.Index.ToString();
                columnEle.AppendChild(columnIndexEle);

                XmlElement columnWidthEle = userSettingXmlDocument.CreateElement("width");
                columnWidthEle.InnerText = column.Width.ToString();
                columnEle.AppendChild(columnWidthEle);


                // The visible node is always written, so a layout saved here always has five
                // children per column.
                XmlElement columnShowEle = userSettingXmlDocument.CreateElement("visible");
                columnShowEle.InnerText = column.VisibleState.ToString();
                columnEle.AppendChild(columnShowEle);



                columnsEle.AppendChild(columnEle);
            }
            rootElement.AppendChild(columnsEle);

            //Group-by
            XmlElement groupByEle = userSettingXmlDocument.CreateElement("group-by");
            groupByEle.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(groupByEle);

            //Page:Default,Pre
            XmlElement pageEle = userSettingXmlDocument.CreateElement("page");
            XmlElement pageDefaultEle = userSettingXmlDocument.CreateElement("page-default");
            pageDefaultEle.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageEle.AppendChild(pageDefaultEle);
            XmlElement pagePreEle = userSettingXmlDocument.CreateElement("page-pre");
            pagePreEle.InnerText = gridEntity.PagePreCount.ToString();
            pageEle.AppendChild(pagePreEle);
            rootElement.AppendChild(pageEle);

            // The root is attached only after all of its children are built, and becomes the
            // document's only top-level node.
            userSettingXmlDocument.AppendChild(rootElement);
            return userSettingXmlDocument;
        }

        /// <summary>
        /// 逻辑运算符
        /// </summary>
        /// <param name="tempOption"></param>
        /// <param name="tempList"></param>
        /// <param name="tempCondition"></param>
        /// <returns></returns>
        private string GetOption(string tempOption, ArrayList tempList, string tempCondition)
        {
            // Returns the condition joined to what follows by AND (option 1) or OR (option 2). It
            // adds brackets when the last entry in tempList is a different option, and returns an
            // empty string for any other option.
            string returnResult = "";
            switch (tempOption)
            {
                case "1":
                    if (tempList.Count > 0)
                    {
                        // Example: option "1" with a last entry of "2" and condition A=1 gives "
                        // (A=1) AND ". With a last entry of "1" it gives "A=1 AND ".
                        if (tempList[tempList.Count - 1].ToString().Trim() != "1")
                        {
                            returnResult = " (" + tempCondition + ") AND ";
                        }
                        else
                        {
                            returnResult = tempCondition + " AND ";
                        }
                    }
                    else
                    {
                        returnResult = tempCondition + " AND ";
                    }
                    break;
                case "2":
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "2")
                        {
                            returnResult = " (" + tempCondition + ") OR ";
                        }
                        else
                        {
                            returnResult = tempCondition + " OR ";
                        }
                    }
                    else
                    {
                        returnResult = tempCondition + " OR ";
                    }
                    break;
            }
            return returnResult;
        }

        /// <summary>
        /// 判断符
        /// </summary>
        /// <param name="tempEqual"></param>
        /// <returns></returns>
        private string GetEqual(string tempEqual)
        {
            // Maps an operator token to a format string that expects the operand at {0}. An
            // unknown token gives an empty string.
            string returnResult = "";
            switch (tempEqual)
            {
                case "=":
                    returnResult = " = {0} ";
                    break;
                // The tokens are entity-like spellings without a semicolon, such as &lt and &gt=,
                // and must match exactly.
                case "&lt":
                    returnResult = " < {0} ";
                    break;
                case "&gt":
                    returnResult = " > {0} ";
                    break;
                // "in" and "notin" map to LIKE and NOT LIKE, so any wildcards must already be part
                // of the value placed at {0}.
                case "in":
                    returnResult = " LIKE {0} ";
                    break;
                case "notin":
                    returnResult = " NOT LIKE {0} ";
                    break;
                // Null checks take no operand, so these strings have no {0} placeholder.
                case "null":
                    returnResult = " IS NULL ";
                    break;
                case "notnull":
                    returnResult = " IS NOT NULL ";
                    break;
                case "&gt=":
                    returnResult = " >= {0} ";
                    break;
                case "&lt=":
                    returnResult = " <= {0} ";
                    break;
            }
            return returnResult;
        }

    }
}
