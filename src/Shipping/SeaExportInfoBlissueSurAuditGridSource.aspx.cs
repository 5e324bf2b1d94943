/*
 * Serves the data requests of an audit grid that lists bill-of-lading issue records joined to
 * their sea export bookings. Page_Load reads the session user and the query string, builds SQL
 * filter fragments for status and company into fields, and then dispatches on "handle": "setting"
 * writes the user's grid layout as JSON, "page" writes a row count, "list" writes one page of
 * rows, and "rename" changes a column caption in the stored layout. The layout is kept per user
 * and setting type as XML; GetSettingXml reads it by child position and GetUserSettingXml writes
 * it back in that same order. The filter fields must be set before GetPageInfo or GetLogContent
 * run, because both concatenate them into their SQL.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.Services;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public class SeaExportInfoBlissueSurAuditGridSource : System.Web.UI.Page
    {
        #region 全局参数
        /// <summary>
        /// Setting type key used together with the user id to find the stored grid layout; reading,
        /// reordering and renaming all use this same key.
        /// </summary>
        private string strType = "24";
        /// <summary>
        /// Page number and rows per page from the query string; both stay 0 when absent, which
        /// makes GetLogContent run its query that returns no rows.
        /// </summary>
        private int iCurrentPage = 0;
        private int iShowPage = 0;
        /// <summary>
        /// Lower-cased in Page_Load, so the handle names match regardless of the case the client
        /// sends.
        /// </summary>
        private string strHandle = null;
        private string strOldHeader = null;
        private string strNewHeader = null;

        private RangeDA RangeDA = new RangeDA();
        public string strUserID = null;
        /// <summary>
        /// Status filter fragment; stays null when BLSTATUS is missing or not 0 to 4, and a null
        /// string concatenates as nothing, so no status filter is then applied.
        /// </summary>
        public string strBLSTATUS = null;
        /// <summary>
        /// Appended last to every WHERE clause; nothing on this page assigns it, so it stays empty
        /// here.
        /// </summary>
        private string strRange = string.Empty;
        /// <summary>
        /// Company filter fragment on b.CORPID, or empty for the one user id that sees every
        /// company.
        /// </summary>
        public string strCORPID = null;

        #endregion

        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page and nothing else
            // runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws a FormatException for a non-numeric value, so a bad cur_page or
                // show_page fails the whole request.
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            #region 控制查询的状态
            // Maps codes 0 to 4 to SQL conditions on BLSTATUS; codes 0 and 2 list applications
            // still waiting, codes 1 and 3 list approved rows, and code 4 lists all four statuses
            // together.
            if (Request.QueryString["BLSTATUS"] != null)
            {
                if (Request.QueryString["BLSTATUS"].ToString().Trim().Equals("0"))//提单待审核
                {
                    // Keeps '申请电放' rows only for bookings that have no '批准电放' or '提单电放' row yet,
                    // so a booking drops out of the waiting list once any approval row exists.
                    strBLSTATUS = " and BLSTATUS='申请电放' and a.bsno not in (select bsno from op_blissue where (BLSTATUS='批准电放' or BLSTATUS='提单电放'))";
                }
                else if (Request.QueryString["BLSTATUS"].ToString().Trim().Equals("1"))//提单已审核
                {
                    strBLSTATUS = " and BLSTATUS='批准电放'";

                }
                else if (Request.QueryString["BLSTATUS"].ToString().Trim().Equals("2"))//放单待审核
                {
                    // Same rule for release: a '放单申请' row is listed only while its booking has no
                    // '批准放单' row.
                    strBLSTATUS = " and BLSTATUS='放单申请' and a.bsno not in (select bsno from op_blissue where (BLSTATUS='批准放单'))";

                }
                else if (Request.QueryString["BLSTATUS"].ToString().Trim().Equals("3"))//放单已审核
                {
                    strBLSTATUS = " and BLSTATUS='批准放单'";

                }
                else if (Request.QueryString["BLSTATUS"].ToString().Trim().Equals("4"))//全部审核状态
                {
                    strBLSTATUS = " and (BLSTATUS='批准电放' or BLSTATUS='申请电放' or BLSTATUS='放单申请' or BLSTATUS='批准放单')";

                }
            }
            #endregion
            #region 控制公司
            T_ALL_DA TAD = new T_ALL_DA();
            strCORPID = "";
            // One fixed user id skips the company filter and sees rows of every company; every
            // other user is limited to the company returned by GetCORPID.
            if (strUserID.Trim() != "1BEC90E1-9780-472F-90C2-0C6390C044A4")
            {
                strCORPID = TAD.GetCORPID(strUserID);
                // Single quotes are doubled so the value stays inside the SQL literal; a null
                // company becomes an empty string, which only matches rows whose CORPID is empty.
                strCORPID = " and b.CORPID='" + (strCORPID ?? string.Empty).Replace("'", "''") + "' ";
            }
            #endregion
            string tempStatus = string.Empty;

            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("list"))
                {
                    if (this.iCurrentPage <= 0 && this.iShowPage < 0)
                    {
                        tempStatus = "-2";
                    }
                }

                // The handle checks are independent ifs, but since the handle is one lower-cased
                // value at most one of them matches.
                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }

                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }

                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(this.iShowPage, this.iCurrentPage));
                }

                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Rename needs both headers; if either is missing the response is "-1".
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding tempUnicode = new UnicodeEncoding();

                        this.strOldHeader = tempUnicode.GetString(tempUnicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = tempUnicode.GetString(tempUnicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes the integer from UpdateColumnHeader: the result of
                        // UpdateUserSetting, or -3 when the user has no stored layout.
                        Response.Write(this.UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                tempStatus = "-1";
            }
        }
        #endregion

        #region 业务处理
        /// <summary>
        /// Loads the user's layout, renames the first column whose Description equals the old
        /// header exactly, turns the layout back into XML and saves it. If no column matches, the
        /// unchanged layout is still written back. Returns -3 when there is no setting or its GID
        /// is null.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int flag = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity gridEntity = null;

            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    //解析XML
                    gridEntity = this.GetSettingXml(userSetting.Xml);

                    foreach (GridColumnEntity tempColumn in gridEntity.Columns)
                    {
                        if (tempColumn.Description.Equals(tempOldHeader))
                        {
                            tempColumn.Description = tempNewHeader;

                            // Stops at the first match, so if two columns share a caption only the
                            // first is renamed.
                            break;
                        }
                    }

                    //生成XML
                    userSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    flag = userSettingDA.UpdateUserSetting(userSetting);
                }
                else
                {
                    flag = -3;
                }
            }
            else
            {
                flag = -3;
            }

            return flag;
        }

        /// <summary>
        /// Builds {"show":PagePreCount,"columns":[...]} with the columns sorted by their Index
        /// value, or the bare text -3 when the user has no stored layout, so the client must check
        /// for -3 before parsing.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity gridEntity = null;
            StringBuilder strXml = new StringBuilder();

            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSetting.Xml);

                    strXml.Append("{");

                    strXml.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    StringBuilder strColumn = new StringBuilder();

                    strXml.Append("\"columns\":");

                    // For each position m from 0 to Count-1, the first column whose Index equals m
                    // is written. For example, indexes 2,0,1 come out in the order 0,1,2; a column
                    // whose Index is outside that range, or repeats an earlier one, is left out.
                    for (int m = 0; gridEntity.Columns.Count > m; m++)
                    {
                        foreach (GridColumnEntity tempColumn in gridEntity.Columns)
                        {
                            if (tempColumn.Index == m)
                            {
                                StringBuilder sbCell = new StringBuilder();

                                sbCell.Append("{\"name\":\"" + tempColumn.Name + "\",");
                                sbCell.Append("\"description\":\"" + tempColumn.Description + "\",");
                                sbCell.Append("\"index\":" + tempColumn.Index.ToString() + ",");
                                sbCell.Append("\"width\":" + tempColumn.Width.ToString() + ",");
                                // VisibleState is written as a bare integer, not a JSON boolean.
                                sbCell.Append("\"visible\":" + tempColumn.VisibleState.ToString());

                                strColumn.Append(sbCell.ToString() + "},");

                                break;
                            }
                        }
                    }

                    string tempColumn2 = strColumn.ToString().Trim();
                    // Drops the comma after the last column; with no columns the array is "[]".
                    if (tempColumn2.EndsWith(","))
                    {
                        tempColumn2 = tempColumn2.Substring(0, tempColumn2.Length - 1);
                    }

                    tempColumn2 = "[" + tempColumn2 + "]";

                    strXml.Append(tempColumn2);

                    strXml.Append("}");
                }
                else
                {
                    strXml.Append("-3");
                }
            }
            else
            {
                strXml.Append("-3");
            }

            return strXml.ToString();
        }

        /// <summary>
        /// Reads the layout XML purely by child position under the root: 0 gid, 1 userid, 2
        /// create-time, 3 columns, 4 group-by, 5 page (page-default, page-pre). Each column holds
        /// name, description, index, width and visible in that order. Element names are never
        /// checked, so stored XML must keep exactly the order GetUserSettingXml writes. Any parse
        /// error is rethrown to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the stored XML are not fetched while
            // loading.
            doc.XmlResolver = null;
            GridEntity tempResult_SettingEntity = new GridEntity();

            try
            {
                doc.LoadXml(strXml);

                //用户自定义表格GID
                tempResult_SettingEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();

                //用户编号
                tempResult_SettingEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();

                //创建时间
                tempResult_SettingEntity.CreateTime = Convert.ToDateTime(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //保存列属性
                IList<GridColumnEntity> tempColumnEntity = new List<GridColumnEntity>();
                // Count of column elements; each one must have at least five children or the
                // indexing below throws.
                int iColumnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int m = 0; m < iColumnCount; m++)
                {
                    GridColumnEntity tempColumn = new GridColumnEntity();

                    tempColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[m].ChildNodes[0].InnerText.Trim();
                    tempColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[m].ChildNodes[1].InnerText.Trim();
                    // Index, width and visible must be integers; int.Parse throws otherwise, and
                    // the exception propagates out of the request.
                    tempColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[m].ChildNodes[2].InnerText.Trim());
                    tempColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[m].ChildNodes[3].InnerText.Trim());
                    tempColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[m].ChildNodes[4].InnerText.Trim());

                    tempColumnEntity.Add(tempColumn);
                }
                tempResult_SettingEntity.Columns = tempColumnEntity;

                //是否分组
                tempResult_SettingEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //翻页设置
                tempResult_SettingEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // PagePreCount is the rows-per-page value that GetUserSettingJson reports as
                // "show".
                tempResult_SettingEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return tempResult_SettingEntity;
        }

        /// <summary>
        /// Returns the total number of matching rows (not a page count), using the same WHERE
        /// fragments as GetLogContent so the count agrees with the listed rows. The count query
        /// goes to LogDA.GetPageTotal, and its result is returned as is.
        /// </summary>
        private int GetPageInfo()
        {
            string strSql = string.Empty;
            LogDA logDA = new LogDA();

            StringBuilder strLogResult = new StringBuilder();

            // DElFLAG=0 keeps only rows not marked deleted.
            strSql = string.Format("SELECT count(*) "
                    + "FROM op_blissue a inner join op_seae b on a.bsno=b.bsno"
                    + " where DElFLAG=0 "
                    + strCORPID
                    + strBLSTATUS
                    + this.strRange);

            int iTotalPage = logDA.GetPageTotal(strSql);

            return iTotalPage;
        }

        /// <summary>
        /// Returns one page of rows as a JavaScript object literal:
        /// {rows:[{id:"…",data:["0",…]},…]}. Page 1 takes the TOP n newest by OPTIME. Later pages
        /// take the TOP n whose id is NOT IN the first n*(page-1) ids in that same order. If either
        /// argument is 0 or less, a query that matches nothing returns the columns with no rows,
        /// giving {rows:[]}. Columns are reordered by GetSqlDataIndex before output.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();

            StringBuilder strLogResult = new StringBuilder();

            #region 读取业务数据
            string strSql = string.Empty;
            string strSql1 = string.Empty;
            string strTopId2 = string.Empty;
            string strTopId3 = string.Empty;


            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // {0} is replaced by "top n", so the first page is simply the newest n rows.
                    strSql = string.Format(("SELECT {0} id,BLSTATUS"
                                            + ",MBLNO"
                                            + ",CUSTOMERNAME"
                                            + ",OPNAME"
                                            + ",OPTIME"
                                            + ",a.REMARK"
                                            + ",b.BSNO"
                                            + " FROM op_blissue a inner join op_seae b on a.bsno=b.bsno"
                                            + " where DElFLAG=0 "
                                            + strCORPID
                                            + strBLSTATUS
                                            + this.strRange
                                            + " ORDER BY OPTIME DESC"), "top " + tempShowPage.ToString());
                }
                else
                {
                    // Example: 20 rows per page on page 3 gives "top 40" ids to skip and "top 20"
                    // rows to return.
                    strTopId2 = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
                    strTopId3 = "top " + tempShowPage.ToString();

                    // The skip subquery and the page subquery both use the same DElFLAG, company,
                    // status and range filters, so the skipped ids come from the same ordered list
                    // as the page. The outer join to op_seae brings back the b columns (BSNO and
                    // the booking fields) for the selected rows.
                    strSql1 = ("SELECT id,BLSTATUS"
                                + ",MBLNO"
                                + ",CUSTOMERNAME"
                                + ",OPNAME"
                                + ",OPTIME"
                                + ",a.REMARK"
                                + ",b.BSNO"
                                + " FROM (SELECT {1} a.* FROM op_blissue a inner join op_seae b on a.bsno=b.bsno WHERE a.id NOT IN (SELECT {0} a.id FROM op_blissue a inner join op_seae b on a.bsno=b.bsno")
                                + " where DElFLAG=0 " + strCORPID + strBLSTATUS + this.strRange + " ORDER BY OPTIME DESC ) "
                                + strBLSTATUS
                                + " and DElFLAG=0 "
                                + strCORPID
                                + this.strRange
                                + " ORDER BY OPTIME DESC) AS A inner join op_seae b on a.bsno=b.bsno where a.DElFLAG=0 "
                                + strCORPID
                                + strBLSTATUS
                                + this.strRange;

                    strSql = string.Format(strSql1, strTopId2, strTopId3);
                }
            }
            else
            {
                // The condition 1>2 is never true, so this returns the normal columns with zero
                // rows.
                strSql = "SELECT id,BLSTATUS"
                            + ",MBLNO"
                            + ",CUSTOMERNAME"
                            + ",OPNAME"
                            + ",OPTIME"
                            + ",a.REMARK"
                            + ",b.BSNO"
                            + " FROM op_blissue a inner join op_seae b on a.bsno=b.bsno where 1>2";

            }

            // GetSqlDataIndex keeps the id column first, then orders and filters the others by the
            // user's layout.
            DataTable dtbTemp = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            #endregion

            #region 转换成Json语法
            strLogResult.Append("{");//Message开始

            strLogResult.Append("rows:[");//表格数据开始

            for (int m = 0; m < dtbTemp.Rows.Count; m++)
            {
                // Column 0 is always the id after GetSqlDataIndex. Keys such as rows, id and data
                // are unquoted, so the output is a JavaScript object literal rather than strict
                // JSON.
                strLogResult.Append("{id:\"" + dtbTemp.Rows[m][0].ToString() + "\",");//数据区域开始

                strLogResult.Append("data:[");

                // Each data array starts with a constant "0", so the value from column n ends up
                // at data position n.
                strLogResult.Append("\"0\",");

                for (int n = 1; n < dtbTemp.Columns.Count; n++)
                {
                    string tempValue = dtbTemp.Rows[m][n].ToString();
                    // Backslashes are doubled before quotes are escaped, so the backslash added
                    // for a quote is not doubled again; for example a"b becomes a\"b.
                    tempValue = tempValue.Replace("\\", "\\\\");
                    tempValue = tempValue.Replace("\"", "\\\"");
                    // CRLF is replaced before lone LF; the other order would leave a stray CR
                    // behind.
                    tempValue = tempValue.Replace("\r\n", "  ");
                    tempValue = tempValue.Replace("\n", "  ");

                    // Values are separated by commas with none after the last; rows are joined the
                    // same way below.
                    if (n == dtbTemp.Columns.Count - 1)
                    {
                        strLogResult.Append("\"" + tempValue + "\"");
                    }
                    else
                    {
                        strLogResult.Append("\"" + tempValue + "\",");
                    }
                }

                if (m == dtbTemp.Rows.Count - 1)
                {
                    strLogResult.Append("]}"); //数据区域结束
                }
                else
                {
                    strLogResult.Append("]},");
                }
            }

            strLogResult.Append("]");

            strLogResult.Append("}"); //Message结束
            #endregion

            return strLogResult.ToString();
        }

        /// <summary>
        /// Runs the count query and formats its result as grid rows with userdata and data parts.
        /// Because the only column is count(*) at position 0, the inner loop never runs. For
        /// example, a count of 57 yields {rows:[{id:"57",userdata:{},data:[]}]}.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            #region 读取业务数据
            LogDA logDA = new LogDA();
            StringBuilder buildColumnValue = new StringBuilder();
            StringBuilder buildCells = new StringBuilder();
            StringBuilder strLogResult = new StringBuilder();

            string strSql = string.Format("SELECT count(*) "
                    + "FROM op_blissue a inner join op_seae b on a.bsno=b.bsno"
                    + " where DElFLAG=0 "
                    + strCORPID
                    + strBLSTATUS
                    + this.strRange);

            DataTable dtbTemp = logDA.GetExcuteSql(strSql).Tables[0];
            #endregion

            #region 转换成Json语法
            strLogResult.Append("{");//Message开始

            strLogResult.Append("rows:[");//表格数据开始

            for (int m = 0; m < dtbTemp.Rows.Count; m++)
            {
                strLogResult.Append("{id:\"" + dtbTemp.Rows[m][0].ToString() + "\",");//数据区域开始

                buildColumnValue.Append("userdata:{");
                buildCells.Append("data:[");

                for (int n = 1; n < dtbTemp.Columns.Count; n++)
                {
                    if (n == dtbTemp.Columns.Count - 1)
                    {
                        // userdata maps each column name to its value, while data lists the values
                        // alone in the same order.
                        buildColumnValue.Append("\"" + dtbTemp.Columns[n].ColumnName + "\":\"" + dtbTemp.Rows[m][n].ToString() + "\"");
                        buildCells.Append("\"" + dtbTemp.Rows[m][n].ToString() + "\"");
                    }
                    else
                    {
                        buildColumnValue.Append("\"" + dtbTemp.Columns[n].ColumnName + "\":\"" + dtbTemp.Rows[m][n].ToString() + "\",");
                        buildCells.Append("\"" + dtbTemp.Rows[m][n].ToString() + "\",");
                    }
                }

                buildColumnValue.Append("}");
                buildCells.Append("]"); //数据区域结束

                strLogResult.Append(buildColumnValue.ToString() + ",");
                strLogResult.Append(buildCells);

                if (m == dtbTemp.Rows.Count - 1)
                {
                    strLogResult.Append("}");
                }
                else
                {
                    strLogResult.Append("},");
                }
            }

            strLogResult.Append("]");

            strLogResult.Append("}"); //Message结束
            #endregion

            return strLogResult.ToString();
        }

        /// <summary>
        /// Builds a new table that holds the id column first, then only the query columns named in
        /// the user's layout, ordered by their layout Index. Query columns absent from the layout
        /// are dropped, and layout columns absent from the query are skipped. Example: layout index
        /// 0 MBLNO and 1 BLSTATUS with query columns id,BLSTATUS,MBLNO gives id,MBLNO,BLSTATUS.
        /// Without a setting or GID, the original table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity gridEntity = null;
            StringBuilder strNoteContent = new StringBuilder();
            DataTable dataTable0 = new DataTable();

            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    //解析XML
                    gridEntity = this.GetSettingXml(userSetting.Xml);

                    //循环GridEntity
                    int iIndex = 0;
                    StringBuilder strLogContent = new StringBuilder();

                    // The id column goes first so GetLogContent can read each row id at position
                    // 0.
                    dataTable0.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int n = 0; n < tempTable.Rows.Count; n++)
                    {
                        DataRow dataRow = dataTable0.NewRow();
                        // All rows are created up front so each later column can be filled by row
                        // position n.
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[n][tempTable.Columns[0].ColumnName].ToString();
                        dataTable0.Rows.Add(dataRow);
                    }

                    for (; gridEntity.Columns.Count > iIndex; iIndex++)
                    {
                        foreach (GridColumnEntity tempColumn in gridEntity.Columns)
                        {
                            if (tempColumn.Index == iIndex)
                            {
                                // Searching starts at 1 so the id column is not added twice. If
                                // two layout columns share a Name, the second Columns.Add throws a
                                // DuplicateNameException.
                                for (int m = 1; m < tempTable.Columns.Count; m++)
                                {
                                    if (tempTable.Columns[m].ColumnName.Equals(tempColumn.Name))
                                    {
                                        dataTable0.Columns.Add(tempTable.Columns[m].ColumnName, tempTable.Columns[m].DataType);

                                        for (int n = 0; n < tempTable.Rows.Count; n++)
                                        {
                                            dataTable0.Rows[n][tempTable.Columns[m].ColumnName] = tempTable.Rows[n][tempTable.Columns[m].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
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

            return dataTable0;
        }

        /// <summary>
        /// Writes the layout back as a user-settings root whose children are in exactly the order
        /// GetSettingXml reads them by position.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();

            //settings标签
            XmlElement root = doc.CreateElement("user-settings");

            //gid标签
            XmlElement element_1 = doc.CreateElement("gid");
            element_1.InnerText = gridEntity.GID;
            root.AppendChild(element_1);

            //userid标签
            XmlElement element_2 = doc.CreateElement("userid");
            element_2.InnerText = gridEntity.UserID;
            root.AppendChild(element_2);

            //create-time标签
            XmlElement element_3 = doc.CreateElement("create-time");
            // CreateTime is written with the current culture's date format and read back with
            // Convert.ToDateTime, so both must run under the same culture.
            element_3.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(element_3);

            //columns标签
            XmlElement element_4 = doc.CreateElement("columns");
            foreach (GridColumnEntity tempColumn in gridEntity.Columns)
            {
                XmlElement element_4_1 = doc.CreateElement("column");

                //name标签
                XmlElement element_4_1_name = doc.CreateElement("name");
                element_4_1_name.InnerText = tempColumn.Name;
                element_4_1.AppendChild(element_4_1_name);

                //description标签
                XmlElement element_4_2_description = doc.CreateElement("description");
                element_4_2_description.InnerText = tempColumn.Description;
                element_4_1.AppendChild(element_4_2_description);

                //index标签
                XmlElement element_4_3_index = doc.CreateElement("index");
                element_4_3_index.InnerText = tempColumn.Index.ToString();
                element_4_1.AppendChild(element_4_3_index);

                //width标签
                XmlElement element_4_4_width = doc.CreateElement("width");
                element_4_4_width.InnerText = tempColumn.Width.ToString();
                element_4_1.AppendChild(element_4_4_width);

                //visible标签
                XmlElement element_4_5_visibile = doc.CreateElement("visible");
                element_4_5_visibile.InnerText = tempColumn.VisibleState.ToString();
                element_4_1.AppendChild(element_4_5_visibile);

                element_4.AppendChild(element_4_1);
            }
            root.AppendChild(element_4);


            //是否分组
            XmlElement element_5 = doc.CreateElement("group-by");
            element_5.InnerText = gridEntity.GroupBy;
            root.AppendChild(element_5);

            //page标签
            XmlElement element_6 = doc.CreateElement("page");
            //page-default标签
            XmlElement element_6_1 = doc.CreateElement("page-default");
            element_6_1.InnerText = gridEntity.DefaultPrePageCount.ToString();
            element_6.AppendChild(element_6_1);
            //page-pre标签
            XmlElement element_6_2 = doc.CreateElement("page-pre");
            element_6_2.InnerText = gridEntity.PagePreCount.ToString();
            element_6.AppendChild(element_6_2);
            root.AppendChild(element_6);

            // No XML declaration is added, so the root is the document's first child, which is
            // where GetSettingXml looks.
            doc.AppendChild(root);

            return doc;
        }
        #endregion
    }
}
