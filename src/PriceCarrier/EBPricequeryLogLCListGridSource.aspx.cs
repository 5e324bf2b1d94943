/*
 * Serves a carrier price-query log grid to a client page over plain HTTP responses, limited to log
 * rows whose TYPE is LC. Page_Load reads the user from session and turns the user's visible-range
 * code into a SQL fragment (strRange). It then collects the query-string filters into
 * ViewState["hid_sel"] and dispatches on the handle parameter to return a column-layout JSON, a
 * count, one page of rows, a renamed column caption or the export SQL text. Every query method
 * reads strRange and hid_sel, so both must be built before dispatch. The user's grid layout is
 * stored as XML: GetSettingXml reads it by element position, GetUserSettingXml writes it back in
 * that same order, and GetSqlDataIndex uses it to reorder result columns.
 */
using System;
using System.Text;
using System.Xml;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryLogLCListGridSource : System.Web.UI.Page
    {
        #region 全局变量

        /// <summary>
        /// Setting-type key passed with the user ID to every UserSettingDA lookup, so setting,
        /// rename and list all read and write the same stored layout.
        /// </summary>
        private string strType = "34";
        /// <summary>
        /// Holds the range code from GetVISIBLERANGE until Page_Load replaces it with a SQL
        /// fragment that starts with " and", appended after "where 1=1" in every query.
        /// </summary>
        private string strRange = string.Empty;
        /// <summary>
        /// Decoded strsel parameter; later code only tests whether it is blank, which decides
        /// whether list and excel produce anything.
        /// </summary>
        public string strSel = "";
        private EntityDA.RangeDA RangeDA = new EntityDA.RangeDA();
        /// <summary>
        /// Paging values from cur_page and show_page; they stay 0 when a parameter is absent, and
        /// GetLogContent treats any non-positive value as "no rows".
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        /// <summary>
        /// Trimmed and lowercased, so handle matching is case-insensitive.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Used in the GetBytes/GetString round trip applied after Regex.Unescape to every text
        /// parameter.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();

        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Set only by the rename handle and passed straight to UpdateColumnHeader.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;

        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Each session key is optional; a missing key leaves its field null, and only a null
            // user ID stops the request.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            #region 权限

            // Without a user ID none of the filters or handles run; the response is just "-1".
            if (strUserID == null)
            {
                Response.Write("-1");
                return;
            }
            // The range code picks the row restriction: "0" adds none, "1" to "3" limit p.GID to
            // the list returned by the company, department or person lookup, and any other value
            // adds " and 1<0", which is never true, so every query returns no rows. For example,
            // code "2" with a lookup result of "5,7" gives " and p.GID in(5,7)".
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modEBPricequeryLogList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The lookup result is pasted into in(...) unchanged, so it must already be SQL
                // list text.
                strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // Code "4" and unknown codes end up with the same always-false condition.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            #endregion

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a non-numeric value, so a bad cur_page or
                // show_page fails the whole request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // hid_sel is reset on every request and used as a string accumulator; each filter
            // below adds its own clause starting with " and ".
            this.ViewState["hid_sel"] = "";

            #region 区间查询字段
            #region 客户简称
            if ((Request.QueryString["customername"] != null) && (Request.QueryString["customername"].ToString().Trim() != ""))
            {
                string tempcustomername = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["customername"].ToString().Trim())));

                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and b.SHORTNAME='" + tempcustomername.Replace("'", "''") + "'";
            }
            #endregion
            #region 运输方式
            if ((Request.QueryString["carrie"] != null) && (Request.QueryString["carrie"].ToString().Trim() != ""))
            {
                string tempcarrie = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrie"].ToString().Trim())));

                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and p.CARRIER='" + tempcarrie.Replace("'", "''") + "'";
            }
            #endregion
            #region 装运港
            if ((Request.QueryString["podload"] != null) && (Request.QueryString["podload"].ToString().Trim() != ""))
            {
                string temppodload = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));

                // podload and portdischarge are not table-qualified, so SQL Server resolves them
                // to whichever joined table has those columns.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and podload='" + temppodload.Replace("'", "''") + "'";
            }
            #endregion
            #region 目的港
            if ((Request.QueryString["portdischarge"] != null) && (Request.QueryString["portdischarge"].ToString().Trim() != ""))
            {
                string tempportdischarge = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["portdischarge"].ToString().Trim())));

                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and portdischarge='" + tempportdischarge.Replace("'", "''") + "'";
            }
            #endregion
            #region 操作时间
            if ((Request.QueryString["logtime"] != null) && (Request.QueryString["logtime"].ToString().Trim() != ""))
            {
                string templogtime = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["logtime"].ToString().Trim())));

                // convert(char(10),LOGTIME,20) gives the yyyy-mm-dd date part, so the comparison
                // is between strings. Both bounds are inclusive and must be in that same form to
                // compare correctly.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and convert(char(10),LOGTIME,20)>='" + templogtime.Replace("'", "''") + "'";
            }
            if ((Request.QueryString["logtime2"] != null) && (Request.QueryString["logtime2"].ToString().Trim() != ""))
            {
                string templogtime2 = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["logtime2"].ToString().Trim())));

                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and convert(char(10),LOGTIME,20)<='" + templogtime2.Replace("'", "''") + "'";
            }
            #endregion
            #region 区分海运订舱与陆运订舱
            // Added unconditionally, so count, list and excel all see only LC rows, whatever other
            // filters are sent.
            this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and TYPE='LC'";
            #endregion
            #endregion

            #region 查询内容

            if ((Request.QueryString["strsel"] != null) && (Request.QueryString["strsel"].ToString().Trim() != ""))
            {
                strSel = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["strsel"].ToString().Trim())));

            }
            #endregion

            string strTableData = "";

            // The handles are tested one after another rather than with else-if; because the
            // values differ, a request still runs at most one of them.
            if (strHandle != null)
            {
                #region handle=list并且（当前页=0&每页数量=0）返回-2

                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strTableData = "-2";
                    }
                }

                #endregion

                #region handle=setting 返回个人设置

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or "-3" when the user has no stored setting.
                    Response.Write(GetUserSettingJson());
                }

                #endregion


                #region handle=page 返回总页数

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes whatever GetPageTotal returns for a COUNT query that uses the same
                    // range and filters as list, but without the strsel check.
                    Response.Write(GetPageInfo().ToString());
                }

                #endregion
                #region handle=list 返回日志信息

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // show_page is the page size and cur_page is 1-based; see GetLogContent for
                    // how they become TOP clauses.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                #endregion

                #region handle=rename 修改对应列标题

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both captions are required, otherwise "-1" is written. Unlike the filter
                    // values, they are not trimmed, so they must match the stored description
                    // exactly.
                    if ((Request.QueryString["old_header"] != null) && (Request.QueryString["new_header"] != null))
                    {
                        // This local shadows the field but does the same decoding.
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                #endregion

                #region handle=excel 返回导出语句
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    // Returns the SQL text itself, not data, and only when strsel is non-blank;
                    // otherwise nothing is written. Its column list adds PODLOAD and PORTDISCHARGE
                    // and leaves out GID, unlike the list query.
                    if (strSel.Trim() != "")
                    {

                        string strsql = "";
                        strsql = "SELECT p.PODLOAD,p.PORTDISCHARGE,p.CARRIER,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER";

                        Response.Write(strsql);
                    }
                }
                #endregion

            }
            else
            {
                strTableData = "-1";

            }
        }

        /// <summary>
        /// Renames the first column whose Description equals the old caption (ordinal,
        /// case-sensitive), re-serialises the whole layout and saves it. The result is the value
        /// UpdateUserSetting returns, or -3 when no setting exists. If no caption matches, the
        /// unchanged layout is saved anyway.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;

            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            CalbeRo.Models.GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    // break stops after the first match, so a duplicated caption is renamed only
                    // once.
                    foreach (CalbeRo.Models.GridColumnEntity object_gridColumnEntity in gridEntity.Columns)
                    {
                        if (object_gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            object_gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The rewrite must keep the element order GetSettingXml reads by position, or
                    // the next load picks the wrong values.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);


                }
                else
                {
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }

            return iResult;
        }

        /// <summary>
        /// 返回个人设置
        /// </summary>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]} from the stored layout, or returns "-3"
            // when the user has no setting or its GID is null.
            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity gridEntity = null;

            StringBuilder strJson = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    strJson.Append("{");
                    strJson.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    strJson.Append("\"columns\":");
                    int iSelectIndex = 0;

                    StringBuilder strJsonColumn = new StringBuilder();
                    // Emits columns in Index order 0, 1, 2 up to Count-1 by scanning the list once
                    // per index. A column whose Index is at least Count, or that repeats an
                    // earlier Index, is never emitted. For example, indexes {0,2,3} with three
                    // columns output only 0 and 2.
                    while (gridEntity.Columns.Count > iSelectIndex)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity object_gridColumnEntity in gridEntity.Columns)
                        {
                            if (object_gridColumnEntity.Index == iSelectIndex)
                            {
                                StringBuilder strJsonColumnItem = new StringBuilder();
                                strJsonColumnItem.Append("{\"name\":\"" + object_gridColumnEntity.Name + "\",");
                                strJsonColumnItem.Append("\"description\":\"" + object_gridColumnEntity.Description + "\",");
                                strJsonColumnItem.Append("\"index\":" + object_gridColumnEntity.Index.ToString() + ",");
                                strJsonColumnItem.Append("\"width\":" + object_gridColumnEntity.Width.ToString() + ",");
                                strJsonColumnItem.Append("\"visible\":" + object_gridColumnEntity.VisibleState.ToString());
                                strJsonColumn.Append(strJsonColumnItem.ToString() + "},");

                                break;
                            }
                        }
                        iSelectIndex++;
                    }

                    string strColumnJson = strJsonColumn.ToString().Trim();
                    // Removes the comma after the last item; with no matching columns the array is
                    // "[]".
                    if (strColumnJson.EndsWith(","))
                    {
                        strColumnJson = strColumnJson.Substring(0, strColumnJson.Length - 1);
                    }

                    strColumnJson = "[" + strColumnJson + "]";

                    strJson.Append(strColumnJson);
                    strJson.Append("}");
                }
                else
                {
                    strJson.Append("-3");
                }
            }
            else
            {
                strJson.Append("-3");
            }

            return strJson.ToString();
        }

        /// <summary>
        /// Reads the layout by position, not by element name. The root's children are gid, userid,
        /// create-time, columns, group-by and page, in that order; each column holds name,
        /// description, index, width and visible, and page holds page-default then page-pre. A
        /// missing node or non-numeric number throws, and the catch rethrows.
        /// </summary>
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities in the stored XML are not fetched.
            xmlDocument.XmlResolver = null;
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();

            try
            {
                xmlDocument.LoadXml(strXml);

                // ChildNodes[0] must be the root element, which holds for what GetUserSettingXml
                // writes because it adds no XML declaration.
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the culture-dependent
                // CreateTime.ToString() used when writing.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<CalbeRo.Models.GridColumnEntity> gridColumnList = new List<CalbeRo.Models.GridColumnEntity>();
                int iColumnCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int iColumnIndex = 0; iColumnIndex < iColumnCount; iColumnIndex++)
                {
                    CalbeRo.Models.GridColumnEntity gridColumnEntity = new CalbeRo.Models.GridColumnEntity();

                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[4].InnerText.Trim());

                    gridColumnList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnList;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// 返回总页数
        /// </summary>
        private int GetPageInfo()
        {

            #region sql
            CalbeRo.EntityDA.LogDA logDA = new CalbeRo.EntityDA.LogDA();

            StringBuilder strSQL = new StringBuilder();

            // Same FROM and WHERE as the list query. string.Format with no arguments still treats
            // braces as format items, so a filter value containing { or } makes this throw
            // FormatException.
            string strCountSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim(), new object[] { });

            int iPageCount = logDA.GetPageTotal(strCountSql);

            #endregion

            return iPageCount;

        }

        /// <summary>
        /// 返回日志信息
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // With a blank strsel, an always-false clause is appended to hid_sel, so the list has
            // no rows; the change also stays in ViewState for the rest of this request.
            if (strSel.Trim() == "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 1<0 ";
            }

            #region sql

            CalbeRo.EntityDA.LogDA logDA = new CalbeRo.EntityDA.LogDA();

            StringBuilder strJson = new StringBuilder();

            string strSQL = "", strTop = "", strNotTop = "";

            // Pages are taken with TOP and NOT IN, both ordered by p.CREATEUSER. Page 1 is TOP
            // size; page n excludes the first size*(n-1) GIDs and takes TOP size of the rest. For
            // example, size 20 on page 3 excludes the top 40 and returns rows 41 to 60.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSQL = string.Format("SELECT {0} p.GID,p.CARRIER,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER", "top " + tempShowPage);
                }
                else
                {
                    strNotTop = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    // The outer WHERE starts with NOT IN, and strRange and hid_sel follow directly
                    // because each fragment begins with " and". Placeholder {0} is the skip count
                    // and {1} the page size.
                    strSQL = string.Format("SELECT GID,CARRIER,SHORTNAME,SALE,LOGTIME,CORPID FROM (SELECT {1} p.GID,p.CARRIER,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID WHERE p.GID NOT IN (SELECT {0} p.GID FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER) " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER) AS A ", strNotTop, strTop);
                }
            }
            else
            {
                // A non-positive size or page runs an always-false query with the same columns, so
                // the output is {rows:[]}.
                strSQL = "SELECT p.GID,p.CARRIER,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p where 1>2 ";
            }

            // GetSqlDataIndex reorders the columns to match the user's layout before they are
            // serialised.
            DataTable dataTable = GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);

            strJson.Append("{");
            strJson.Append("rows:[");

            for (int iRowsIndex = 0; iRowsIndex < dataTable.Rows.Count; iRowsIndex++)
            {

                // Column 0 (GID) becomes the row id and the remaining columns become the data
                // array in table order, e.g. {id:"15",data:["X","Y",...]}. The keys rows, id and
                // data are written without quotes, so the output is a JavaScript object literal
                // rather than strict JSON.
                strJson.Append("{id:\"" + dataTable.Rows[iRowsIndex][0].ToString() + "\",");

                strJson.Append("data:[");

                for (int iColumnsIndex = 1; iColumnsIndex < dataTable.Columns.Count; iColumnsIndex++)
                {
                    if (iColumnsIndex == dataTable.Columns.Count - 1)
                    {
                        strJson.Append("\"" + dataTable.Rows[iRowsIndex][iColumnsIndex].ToString() + "\"");
                    }
                    else
                    {
                        strJson.Append("\"" + dataTable.Rows[iRowsIndex][iColumnsIndex].ToString() + "\",");
                    }
                }

                // A comma is written only between rows, so no trailing comma follows the last one.
                if (iRowsIndex == dataTable.Rows.Count - 1)
                {
                    strJson.Append("]}");
                }
                else
                {
                    strJson.Append("]},");
                }
            }

            strJson.Append("]");

            strJson.Append("}");

            #endregion

            return strJson.ToString();
        }

        /// <summary>
        /// For each row, column 0 becomes id and every later column goes both into a userdata
        /// object keyed by column name and into a data array by position. Here the query is a
        /// COUNT, so the table has one unnamed column and one row, giving that count as id with
        /// empty userdata and data.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            #region 设置查询条件
            // Applies the same blank-strsel rule as GetLogContent.
            if (strSel.Trim() == "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 1<0 ";
            }
            #endregion

            #region sql

            CalbeRo.EntityDA.LogDA logDA = new CalbeRo.EntityDA.LogDA();
            StringBuilder strJson = new StringBuilder();
            StringBuilder strJsonUserData = new StringBuilder();
            StringBuilder strJsonData = new StringBuilder();

            string strSQL = "";

            strSQL = string.Format("SELECT COUNT(*) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where  1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + "", new object[] { });

            DataTable dataTable = logDA.GetExcuteSql(strSQL).Tables[0];

            strJson.Append("{");
            strJson.Append("rows:[");
            for (int iRowsIndex = 0; iRowsIndex < dataTable.Rows.Count; iRowsIndex++)
            {
                strJson.Append("{id:\"" + dataTable.Rows[iRowsIndex][0].ToString() + "\",");

                strJsonUserData.Append("userdata:{");
                strJsonData.Append("data:[");

                for (int iColumnsIndex = 1; iColumnsIndex < dataTable.Columns.Count; iColumnsIndex++)
                {
                    if (iColumnsIndex == dataTable.Columns.Count - 1)
                    {
                        strJsonUserData.Append("\"" + dataTable.Columns[iColumnsIndex].ColumnName + "\":\"" + dataTable.Rows[iRowsIndex][iColumnsIndex].ToString() + "\"");
                        strJsonData.Append("\"" + dataTable.Rows[iRowsIndex][iColumnsIndex].ToString() + "\"");
                    }
                    else
                    {
                        strJsonUserData.Append("\"" + dataTable.Columns[iColumnsIndex].ColumnName + "\":\"" + dataTable.Rows[iRowsIndex][iColumnsIndex].ToString() + "\",");
                        strJsonData.Append("\"" + dataTable.Rows[iRowsIndex][iColumnsIndex].ToString() + "\",");
                    }
                }

                strJsonUserData.Append("}");
                strJsonData.Append("]");

                // userdata is written before data, with a comma between them, inside the row
                // object.
                strJson.Append(strJsonUserData.ToString() + ",");
                strJson.Append(strJsonData);

                if (iRowsIndex == dataTable.Rows.Count - 1)
                {
                    strJson.Append("}");
                }
                else
                {
                    strJson.Append("},");
                }
            }

            strJson.Append("]");

            strJson.Append("}");

            #endregion

            return strJson.ToString();
        }

        /// <summary>
        /// 按个人设置重排列
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // With no stored setting, or one whose GID is null, the input table is returned
            // unchanged. Otherwise a new table is built that keeps column 0 first, then only the
            // result columns whose name matches a layout column, in layout Index order. Columns
            // absent from the layout are dropped, and visibility is not checked. For example, a
            // layout of CARRIER=0, LOGTIME=1, SALE=2 gives GID, CARRIER, LOGTIME, SALE.
            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity gridEntity = null;

            StringBuilder strJson = new StringBuilder();

            DataTable tempNewTable = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int iSelectIndex = 0;

                    StringBuilder strJsonColumn = new StringBuilder();

                    // The id column and one row per source row are created first, so later columns
                    // can fill cells by row position.
                    tempNewTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int iRowsIndex = 0; iRowsIndex < tempTable.Rows.Count; iRowsIndex++)
                    {
                        DataRow dataRow = tempNewTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[iRowsIndex][tempTable.Columns[0].ColumnName].ToString();
                        tempNewTable.Rows.Add(dataRow);
                    }

                    // Uses the same index-by-index scan as GetUserSettingJson, so out-of-range or
                    // repeated indexes are skipped the same way.
                    while (gridEntity.Columns.Count > iSelectIndex)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity object_gridColumnEntity in gridEntity.Columns)
                        {
                            if (object_gridColumnEntity.Index == iSelectIndex)
                            {
                                for (int iColumnsIndex = 1; iColumnsIndex < tempTable.Columns.Count; iColumnsIndex++)
                                {
                                    if (tempTable.Columns[iColumnsIndex].ColumnName.Equals(object_gridColumnEntity.Name))
                                    {
                                        tempNewTable.Columns.Add(tempTable.Columns[iColumnsIndex].ColumnName, tempTable.Columns[iColumnsIndex].DataType);

                                        for (int iRowsIndex = 0; iRowsIndex < tempTable.Rows.Count; iRowsIndex++)
                                        {
                                            // An empty DateTime cell is skipped and stays DBNull,
                                            // because an empty string cannot be stored in a
                                            // DateTime column. Other values are copied as strings
                                            // and converted back to the column's type.
                                            if (tempTable.Columns[iColumnsIndex].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[iRowsIndex][tempTable.Columns[iColumnsIndex].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                tempNewTable.Rows[iRowsIndex][tempTable.Columns[iColumnsIndex].ColumnName] = tempTable.Rows[iRowsIndex][tempTable.Columns[iColumnsIndex].ColumnName].ToString();
                                            }
                                        }

                                        break;
                                    }
                                }

                                break;
                            }
                        }
                        iSelectIndex++;
                    }
                }
                else
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return tempNewTable;
        }

        /// <summary>
        /// Writes the layout in exactly the element order GetSettingXml reads by position. No XML
        /// declaration is added, so the root element is the document's first child when read back.
        /// </summary>
        private XmlDocument GetUserSettingXml(CalbeRo.Models.GridEntity gridEntity)
        {
            XmlDocument xmlDocument = new XmlDocument();

            XmlElement xmlUserSettingElement = xmlDocument.CreateElement("user-settings");

            #region 用戶Gid
            XmlElement xmlGidElement = xmlDocument.CreateElement("gid");
            xmlGidElement.InnerText = gridEntity.GID;
            xmlUserSettingElement.AppendChild(xmlGidElement);
            #endregion

            #region 用戶ID
            XmlElement xmlUserIdElement = xmlDocument.CreateElement("userid");
            xmlUserIdElement.InnerText = gridEntity.UserID;
            xmlUserSettingElement.AppendChild(xmlUserIdElement);
            #endregion

            #region 創建時間
            XmlElement xmlCreateTimeElement = xmlDocument.CreateElement("create-time");
            // The culture-dependent format here must be one DateTime.Parse in GetSettingXml can
            // read under the same culture.
            xmlCreateTimeElement.InnerText = gridEntity.CreateTime.ToString();
            xmlUserSettingElement.AppendChild(xmlCreateTimeElement);
            #endregion

            #region 列
            XmlElement xmlColumnElement = xmlDocument.CreateElement("columns");
            // Columns are written in list order, not Index order; Index is stored as its own
            // element and is what readers sort by.
            foreach (CalbeRo.Models.GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement xmlColumn = xmlDocument.CreateElement("column");
                XmlElement xmlElementName = xmlDocument.CreateElement("name");
                xmlElementName.InnerText = gridColumnEntity.Name;
                xmlColumn.AppendChild(xmlElementName);

                XmlElement xmlElementDescription = xmlDocument.CreateElement("description");
                xmlElementDescription.InnerText = gridColumnEntity.Description;
                xmlColumn.AppendChild(xmlElementDescription);

                XmlElement xmlElementIndex = xmlDocument.CreateElement("index");
                xmlElementIndex.InnerText = gridColumnEntity.Index.ToString();
                xmlColumn.AppendChild(xmlElementIndex);

                XmlElement xmlElementWidth = xmlDocument.CreateElement("width");
                xmlElementWidth.InnerText = gridColumnEntity.Width.ToString();
                xmlColumn.AppendChild(xmlElementWidth);


                XmlElement xmlElementVisibleState = xmlDocument.CreateElement("visible");
                xmlElementVisibleState.InnerText = gridColumnEntity.VisibleState.ToString();
                xmlColumn.AppendChild(xmlElementVisibleState);

                xmlColumnElement.AppendChild(xmlColumn);
            }
            xmlUserSettingElement.AppendChild(xmlColumnElement);
            #endregion

            #region 排序
            XmlElement xmlGroupByElement = xmlDocument.CreateElement("group-by");
            xmlGroupByElement.InnerText = gridEntity.GroupBy;
            xmlUserSettingElement.AppendChild(xmlGroupByElement);
            #endregion

            #region 頁数
            // page-default must come before page-pre, because GetSettingXml reads them as children
            // 0 and 1.
            XmlElement xmlPageElement = xmlDocument.CreateElement("page");

            XmlElement xmlPageDefault = xmlDocument.CreateElement("page-default");
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPageElement.AppendChild(xmlPageDefault);

            XmlElement xmlPagePre = xmlDocument.CreateElement("page-pre");
            xmlPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPageElement.AppendChild(xmlPagePre);

            xmlUserSettingElement.AppendChild(xmlPageElement);
            #endregion

            xmlDocument.AppendChild(xmlUserSettingElement);

            return xmlDocument;
        }
 



    }
}
