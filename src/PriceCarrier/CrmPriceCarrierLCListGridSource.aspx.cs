/*
 * Serves the data behind a carrier price grid for rows of type LC, answering one query-string
 * "handle" per request. Page_Load reads the user from session, builds a SQL visibility fragment
 * (strRange) and a filter fragment (ViewState "hid_sel"), then runs the matching branch. Column
 * layout comes from a per-user XML setting that GetSettingXml and GetUserSettingXml read and write
 * in the same fixed element order. GetUserSettingJson returns that layout. GetLogContent pages
 * rows with TOP/NOT IN and hands them to GetSqlDataIndex, which reorders the columns to the user's
 * layout before they are serialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;
using System.Data.SqlClient;

namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// Every response is written straight to Response, so the output is the bare JSON, number or
    /// text a branch writes, with nothing else added by this class.
    /// </summary>
    public class CrmPriceCarrierLCListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Setting type key passed to every GetUserSettingByUserIDType call, so all three lookups
        /// read the same stored grid layout for the current user.
        /// </summary>
        String strType = "31";
        /// <summary>
        /// Both paging values stay 0 when the query string omits them, and GetLogContent treats 0
        /// as "return no rows".
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        /// <summary>
        /// Stored trimmed and lower-cased, so "List" and "list" select the same branch.
        /// </summary>
        private String strHandle;
        public String strUserID;
        public String strCompanyID;
        public String strShowName;
        public string strDeptName;
        /// <summary>
        /// Holds a SQL fragment that always starts with " and ", so it can be appended directly
        /// after the TYPE='LC' condition in every query.
        /// </summary>
        private string strRange = String.Empty;
        RangeDA RangeDA = new RangeDA();
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// UTF-16 encoder used to round-trip unescaped query values; a well-formed string comes
        /// back unchanged.
        /// </summary>
        UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
        /// <summary>
        /// All queries depend on strRange and hid_sel, so both are built here before any handle
        /// branch runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user ID no setting or range can be resolved, so the request goes to the
            // error page, and the return keeps the rest of the method from running if control
            // comes back.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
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
            // The visibility code decides the range filter: "0" adds no filter, "1" to "3" limit
            // GID to the list that the matching RangeDA call returns, and "4" or any other value
            // adds " and 1<0", which matches no row.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The RangeDA result is placed inside "in( )" as it is, so it must already be a
                // comma-separated list that SQL accepts.
                strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // 1<0 is never true, so a count query returns 0 and a list query returns an empty
                // row set.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            // Int32.Parse throws on a non-numeric value, so a malformed cur_page or show_page
            // fails the request rather than falling back to 0.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // hid_sel is reset on every request and then grows one " and ..." clause per non-empty
            // filter, e.g. carrier=X and lane=Y give " and carrier='X' and lane='Y'".
            ViewState["hid_sel"] = "";
            if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")
            {
                String strcarrier = this.unicode.GetString(this.unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString() + " and carrier='" + strcarrier.Replace("'", "''") + "'";
            }
            if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
            {
                String lane = this.unicode.GetString(this.unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString() + " and lane='" + lane.Replace("'", "''") + "'";
            }
            if (Request.QueryString["lockflag"] != null && Request.QueryString["lockflag"].ToString().Trim() != "")
            {
                String tempType = this.unicode.GetString(this.unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lockflag"].ToString().Trim())));
                // A lockflag of "9" adds no lockflag clause, so rows with either value are listed.
                if (tempType.Trim().Equals("9"))
                {
                }
                else
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"].ToString() + " and lockflag='" + tempType.Replace("'", "''") + "'";
                }

            }

            #region 根据页面查询返回数据
            string strGridData = "";
            // The handle checks are separate ifs, not else-ifs, but each compares against a
            // different word, so at most one branch writes output.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                        strGridData = "-2";
                }

                // The client fetches this layout first; "show" gives the rows per page that it
                // later sends back as show_page.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {//加载列表表头列信息及每页预设显示行数
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                { //预算出显示的总页数
                    Response.Write(GetPageInfo().ToString());
                }
                //加载table
                if (strHandle.Trim().ToLower().Equals("list"))
                {//加载列表信息
                    // Show size comes first and current page second, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                //修改表头
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present; otherwise "-1" is written without touching the
                    // stored setting.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        //进行修改
                        UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        //修改正确返回1，修改错误返回-1
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the integer from UpdateColumnHeader, which is -3 when no setting
                        // exists and otherwise whatever UpdateUserSetting returns.
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                //导出文件
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    // This branch writes the SQL text itself rather than rows; it has the same
                    // columns, filters and ETD DESC order as the list query, but no GID column and
                    // no paging.
                    string SqlComm = @"SELECT LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LC' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";
                    Response.Write(SqlComm);
                }
            }
            else
            {
                strGridData = "-1";
            }
            #endregion
        }

        /// <summary>
        /// Renames one column description in the user's stored layout and saves the whole setting
        /// again.
        /// </summary>
        private int UpdateColumnHeader(String tempOldHeader, String tempNewHeader)
        {
            //修改正确返回1，修改错误返回-1
            int iResult = 0;
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSetting = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            if (UserSetting != null)
            {
                // A setting row without a GID is treated the same as no setting and yields -3.
                if (UserSetting.GID != null)
                {
                    GridEntity = GetSettingXml(UserSetting.Xml);

                    // Only the first column whose description matches is renamed; if none matches,
                    // the layout is saved back unchanged.
                    foreach (GridColumnEntity gridColumnEntity in GridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The XML is rebuilt in full from the entity, so every other field read by
                    // GetSettingXml is written back as it was read.
                    UserSetting.Xml = this.GetUserSettingXml(GridEntity).OuterXml;

                    iResult = UserSettingDA.UpdateUserSetting(UserSetting);
                }
                else
                {//未查出对应的xml，返回-3
                    iResult = -3;
                }
            }
            else
            {//未查出对应的xml，返回-3
                iResult = -3;
            }
            return iResult;
        }

        /// <summary>
        /// Returns {"show":n,"columns":[...]} with columns sorted by their Index, or the bare text
        /// -3 when the user has no setting.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSetting = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder strColumns = new StringBuilder();
            if (UserSetting != null)
            {
                if (UserSetting.GID != null)
                {
                    GridEntity = GetSettingXml(UserSetting.Xml);


                    strColumns.Append("{");
                    strColumns.Append("\"show\":" + GridEntity.PagePreCount + ",");
                    strColumns.Append("\"columns\":");

                    // Walks positions 0 to Count-1 and, for each, emits the first column whose
                    // Index equals it. With indexes 0, 2 and 5 over three columns, i=0 emits index
                    // 0, i=1 emits nothing, i=2 emits index 2, and index 5 is never reached.
                    int i = 0;
                    StringBuilder stb = new StringBuilder();
                    while (GridEntity.Columns.Count > i)
                    {

                        foreach (GridColumnEntity column in GridEntity.Columns)
                        {
                            // If two columns share an Index, the break means only the first one in
                            // list order is emitted.
                            if (column.Index == i)
                            {
                                StringBuilder stbColumn = new StringBuilder();

                                stbColumn.Append("{\"name\":\"" + EscapeJsonString(column.Name) + "\",");
                                stbColumn.Append("\"description\":\"" + EscapeJsonString(column.Description) + "\",");
                                stbColumn.Append("\"index\":" + column.Index.ToString() + ",");
                                stbColumn.Append("\"width\":" + column.Width.ToString() + ",");
                                stbColumn.Append("\"visible\":" + column.VisibleState.ToString());

                                stb.Append(stbColumn.ToString() + "},");
                                break;
                            }

                        }

                        i++;

                    }

                    // Each entry was written with a trailing comma, so the last comma is cut
                    // before wrapping in brackets; with no matches the result is [].
                    string tempStr = stb.ToString().Trim();
                    if (tempStr.EndsWith(","))
                    {
                        tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    }

                    tempStr = "[" + tempStr + "]";

                    strColumns.Append(tempStr);//结果
                    strColumns.Append("}");
                }
                else
                {//未查出对应的xml，返回-3
                    strColumns.Append("-3");
                }
            }
            else
            {//未查出对应的xml，返回-3
                strColumns.Append("-3");
            }
            return strColumns.ToString();
        }

        /// <summary>
        /// Escapes a value for use inside a double-quoted JSON or JavaScript string; null becomes
        /// an empty string.
        /// </summary>
        private static string EscapeJsonString(string value)
        {
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    // Backslash and double quote must be escaped or they would end or corrupt the
                    // enclosing string literal.
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\'': sb.Append("\\u0027"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '<': sb.Append("\\u003c"); break;
                    case '>': sb.Append("\\u003e"); break;
                    case '&': sb.Append("\\u0026"); break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u" + ((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses the stored layout by position, not by element name, so it depends on the exact
        /// child order that GetUserSettingXml writes.
        /// </summary>
        private GridEntity GetSettingXml(String strXml)
        {
            XmlDocument stb = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // The root is ChildNodes[0] of the document, which holds because GetUserSettingXml
                // writes no XML declaration ahead of it.
                stb.LoadXml(strXml);

                gridEntity.GID = stb.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = stb.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(stb.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int count = stb.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    // Each column node holds name, description, index, width and an optional
                    // visible, in that order.
                    column.Name = stb.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = stb.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = Int32.Parse(stb.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = Int32.Parse(stb.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // An older column node with only four children leaves VisibleState at its
                    // default value.
                    if (stb.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        column.VisibleState = Int32.Parse(stb.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(column);
                }

                gridEntity.Columns = columns;

                gridEntity.GroupBy = stb.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                // The sixth child of the root is the page element: page-default first, then
                // page-pre.
                gridEntity.DefaultPrePageCount = Int32.Parse(stb.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(stb.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse failure, such as a missing node or a non-numeric index, reaches the
                // caller, so the handle branch fails instead of falling back to defaults.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// Returns the number of rows that match the same type, range and filter conditions as the
        /// list, for the client to work out page counts.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA LogDA = new LogDA();
            StringBuilder stbJSON = new StringBuilder();
            // The string has no format placeholders, so String.Format returns it as it stands.
            string SQLString = String.Format(@"SELECT COUNT(*) FROM crm_price_carrier where TYPE='LC' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + "", "");
            int iCount = LogDA.GetPageTotal(SQLString);
            return iCount;
        }

        /// <summary>
        /// Returns one page as {rows:[{id:"GID",data:[...]}]}, with unquoted keys, in the column
        /// order of the user's layout.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA LogDA = new LogDA();
            StringBuilder stbJSON = new StringBuilder();
            string SQLString = "";
            string tempShowTop = "";
            string tempCur = "";
            // Both the page size and the page number must be positive; otherwise a query with
            // "where 1<0" returns the column set with no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs no skipping, so a single TOP n over the ETD DESC order is enough.
                if (tempCurPage == 1)
                {
                    SQLString = String.Format(@"SELECT {0} GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LC' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC", "top " + tempShowPage + "");
                }
                else
                {
                    // Pages after the first skip the first size*(page-1) GIDs in ETD DESC order,
                    // then take TOP size of what is left. With size 20 and page 3, the first 40
                    // GIDs are excluded and rows 41 to 60 are returned.
                    tempCur = "top " + tempShowPage * (tempCurPage - 1);
                    tempShowTop = "top " + tempShowPage;
                    SQLString = String.Format(@"SELECT GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM (SELECT {1} * FROM crm_price_carrier WHERE GID NOT IN (SELECT {0} GID FROM crm_price_carrier where TYPE='LC' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='LC' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ", tempCur, tempShowTop);
                }
            }
            else
            {
                // Keeps the same column list as the paged queries, so GetSqlDataIndex still finds
                // the columns even when no row comes back.
                SQLString = "SELECT GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where 1<0";
            }
            // Column 0 stays GID after reordering, which is why it becomes the row id and the data
            // loop starts at 1.
            DataTable outTable = GetSqlDataIndex(LogDA.GetExcuteSql(SQLString).Tables[0]);

            stbJSON.Append("{");
            // Keys are unquoted, so the output is a JavaScript object literal that strict JSON
            // parsers reject.
            stbJSON.Append("rows:[");
            for (int i = 0; i < outTable.Rows.Count; i++)
            {
                stbJSON.Append("{id:\"" + EscapeJsonString(outTable.Rows[i][0].ToString()) + "\",");


                stbJSON.Append("data:[");
                // A constant "0" leads every data array, so data holds one more entry than the
                // table has non-id columns.
                stbJSON.Append("\"0\",");
                for (int j = 1; j < outTable.Columns.Count; j++)
                {
                    string strValue = outTable.Rows[i][j].ToString();
                    // Line breaks are flattened to two spaces before escaping so a cell stays on
                    // one grid line; a lone \r is later escaped instead.
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    strValue = EscapeJsonString(strValue);
                    if (j == outTable.Columns.Count - 1)
                    {
                        stbJSON.Append("\"" + strValue + "\"");
                    }
                    else
                    {
                        stbJSON.Append("\"" + strValue + "\",");
                    }
                }
                // The closing comma is left off the last row so the rows array is well-formed;
                // with no rows the result is {rows:[]}.
                if (i == outTable.Rows.Count - 1)
                {
                    stbJSON.Append("]}");
                }
                else
                {
                    stbJSON.Append("]},");
                }
            }
            stbJSON.Append("]");
            stbJSON.Append("}");


            return stbJSON.ToString();
        }

        /// <summary>
        /// Serializes a table into rows that carry both a userdata object keyed by column name and
        /// a data array, taking each id from column 0.
        /// </summary>
        private String GetSeaExportInfoBusinessListGridSource()
        {
            LogDA LogDA = new LogDA();
            StringBuilder stbJSON = new StringBuilder();
            StringBuilder stbUserdata = new StringBuilder();
            StringBuilder stbData = new StringBuilder();
            // This query returns a single count column, so the column loop starting at 1 finds
            // nothing and each row gets only its id.
            string SQLString = String.Format(@"SELECT COUNT(*) FROM crm_price_carrier where TYPE='LC' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + "", "");

            DataTable tempTable;
            tempTable = LogDA.GetExcuteSql(SQLString).Tables[0];

            stbJSON.Append("{");
            stbJSON.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                // The id is the text of the first column of the row.
                stbJSON.Append("{id:\"" + EscapeJsonString(tempTable.Rows[i][0].ToString()) + "\",");

                stbUserdata.Append("userdata:{");
                stbData.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                    {
                        stbUserdata.Append("\"" + EscapeJsonString(tempTable.Columns[j].ColumnName) + "\":\"" + EscapeJsonString(tempTable.Rows[i][j].ToString()) + "\"");
                        stbData.Append("\"" + EscapeJsonString(tempTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        stbUserdata.Append("\"" + EscapeJsonString(tempTable.Columns[j].ColumnName) + "\":\"" + EscapeJsonString(tempTable.Rows[i][j].ToString()) + "\",");
                        stbData.Append("\"" + EscapeJsonString(tempTable.Rows[i][j].ToString()) + "\",");
                    }
                }
                stbUserdata.Append("}");
                stbData.Append("]");

                stbJSON.Append(stbUserdata.ToString() + ",");
                stbJSON.Append(stbData);

                if (i == tempTable.Rows.Count - 1)
                {
                    stbJSON.Append("}");
                }
                else
                {
                    stbJSON.Append("},");
                }
            }
            stbJSON.Append("]");
            stbJSON.Append("}");


            return stbJSON.ToString();
        }


        /// <summary>
        /// Builds a table with GID first, followed by the source columns in the order of the user's
        /// layout Index; when no setting exists, the source table is returned unchanged with all
        /// columns in query order.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSetting = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder stbIndex = new StringBuilder();
            DataTable outTable = new DataTable();
            if (UserSetting != null)
            {
                if (UserSetting.GID != null)
                {
                    GridEntity = GetSettingXml(UserSetting.Xml);

                    int i = 0;
                    StringBuilder stb = new StringBuilder();

                    // The first source column, GID, is always copied and sets the row count that
                    // the later columns fill in by position k.
                    outTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow dataRow = outTable.NewRow();
                        // Values are assigned as text and converted back to the column's type when
                        // stored in the row.
                        dataRow[tempTable.Columns[0].ColumnName] = (tempTable.Rows[j][tempTable.Columns[0].ColumnName]).ToString();
                        outTable.Rows.Add(dataRow);
                    }


                    // Uses the same Index walk as GetUserSettingJson, so grid headers and data
                    // columns line up. Layout columns with no matching source name add nothing,
                    // and source columns missing from the layout are dropped.
                    while (GridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity column in GridEntity.Columns)
                        {
                            if (column.Index == i)
                            {

                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // Matching is by exact column name against the layout's Name,
                                    // starting at 1 so GID is never added twice.
                                    if (tempTable.Columns[j].ColumnName.Equals(column.Name))
                                    {
                                        outTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // An empty DateTime cell is skipped and left as
                                            // DBNull, because assigning "" to a DateTime column
                                            // would throw.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                outTable.Rows[k][tempTable.Columns[j].ColumnName] = (tempTable.Rows[k][tempTable.Columns[j].ColumnName]).ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }

                        }
                        i++;
                    }
                }
                else
                {//未查出对应的xml
                    // Without a usable setting the rows still go out, but in the query's own
                    // column order.
                    return tempTable;
                }
            }
            else
            {//未查出对应的xml
                return tempTable;
            }
            return outTable;
        }

        /// <summary>
        /// Writes the layout in the fixed order GetSettingXml reads: gid, userid, create-time,
        /// columns, group-by, page.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement root = xmlDoc.CreateElement("user-settings");

            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userId = xmlDoc.CreateElement("userid");
            userId.InnerText = gridEntity.UserID;
            root.AppendChild(userId);

            XmlElement createTime = xmlDoc.CreateElement("create-time");
            // CreateTime is written in the current culture's default format, which DateTime.Parse
            // in GetSettingXml reads back under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement column = xmlDoc.CreateElement("column");

                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = columnEntity.Name;
                column.AppendChild(name);

                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);

                XmlElement index = xmlDoc.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);

                // visible is always written, so a layout saved here always has five children per
                // column when it is read again.
                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = xmlDoc.CreateElement("page");

            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            root.AppendChild(page);


            // The root is the document's only and first child, which GetSettingXml relies on when
            // it reads ChildNodes[0].
            xmlDoc.AppendChild(root);
            return xmlDoc;
        }
    }
}
