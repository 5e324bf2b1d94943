/*
 * Serves a grid's requests for the bill-of-lading rows of one sea-export booking, choosing the
 * work by the "handle" query value: the saved grid setting as JSON, the row count, one page of
 * rows, or a column header rename. Page_Load reads the session user, the paging values and BSNO,
 * and turns the user's visible-range code into a SQL fragment kept in strRange. It then calls one
 * handler and writes that handler's result straight to the response. The per-user grid setting is
 * stored as XML. GetSettingXml parses it into a GridEntity and GetUserSettingXml writes it back,
 * and the setting orders both the JSON columns and the data table columns. Every query reads
 * strRange and the BSNO held in ViewState, so Page_Load must set both before any handler runs.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Xml;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// 获取海运出口提单金电高栏数据表明细的GridSource数据
    /// </summary>
    public partial class SeaExportInfoBillOfLadingGridSource : System.Web.UI.Page
    {
        #region 私有变量
        /// <summary>
        /// Taken from the session in Page_Load; it keys the range lookup and every user-setting
        /// read and write.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type passed with the user ID in every GetUserSettingByUserIDType call, so the
        /// rename, the settings JSON and the column reordering all work on the same stored record.
        /// </summary>
        private string strType = "2";
        /// <summary>
        /// One-based page number from cur_page; it stays 0 when the query string omits it, and
        /// GetLogContent then runs its no-rows query.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; like iCurrentPage, a value of 0 or below gives an empty
        /// list.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Lower-cased on read, so the handle comparisons in Page_Load ignore the case the client
        /// sent.
        /// </summary>
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Either empty or a SQL condition starting with " and ", so it can be appended directly
        /// after an existing WHERE clause.
        /// </summary>
        private string strRange = string.Empty;//角色数据范围

        /// <summary>
        /// 角色范围调用方法
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        #endregion

        #region 事件方法
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user ID in the session the request goes to the error page, before any
            // range or setting lookup runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                // Stops Page_Load so nothing below runs with an empty user ID.
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page, so such a request fails before any
                // output is written.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (Request.QueryString["strBSNO"] != null)
            {
                // Every count and list query reads BSNO from ViewState, and those queries are
                // built only when the value is non-blank after trimming.
                ViewState["strBSNO"] = Request.QueryString["strBSNO"].ToString().Trim();
            }

            //获取角色数据范围
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            // Maps the range code to a condition: "0" adds none, "1", "2" and "3" restrict BSNO to
            // the list returned by the matching RangeDA method, and anything else adds a condition
            // that matches no row.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The RangeDA result is placed inside "in(...)" as it is, so it must already be a
                // SQL value list. For example, a result of 'A','B' gives " and BSNO in('A','B')".
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // "1<0" is false for every row, so with code "4" the count is 0 and every list is
                // empty.
                strRange = " and 1<0";
            }
            else
            {
                // Any unknown range code, including an empty one, gets the same no-rows condition
                // as "4".
                strRange = " and 1<0";
            }

            string strfinalReturn = "";
            // Each handle value is tested on its own, so a known handle writes the output of
            // exactly one handler, while an unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strfinalReturn = "-2";
                    }
                }

                /*************************处理表设置数据*****************************/

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    //获取Json数据　
                    Response.Write(this.GetUserSettingJson());
                }

                //获取数据记录数量
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the row count as plain digits.
                    Response.Write(this.GetPageInfo().ToString());
                }

                //获取数据
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Passes the page size first and the page number second, which is the
                    // parameter order GetLogContent expects.
                    Response.Write(this.GetLogContent(iShowPage, iCurrentPage));
                }

                /*************************处理表头重命名数据*****************************/

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // A rename needs both headers; if either one is missing, "-1" is written and
                    // no setting is touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding enc = new UnicodeEncoding(); //UnicodeEncoding类实例化对象 
                        strOldHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString()))); //Unicode转换为string
                        strNewHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString()))); //Unicode转换为string

                        // Writes the integer result code from UpdateColumnHeader as text.
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                strfinalReturn = "-1";
            }
        }
        #endregion

        #region 私有方法

        #region 修改列名
        /// <summary>
        /// 修改列名
        /// </summary>
        /// <param name="tempOldHeader">原列名</param>
        /// <param name="tempNewHeader">新列名</param>
        /// <returns>-3:"该用户没有设置，该用户以前是默认值，修改列头无效",-1:"系统错误",0:"操作失败",1:"操作成功"</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Left at 0 only if neither branch below assigns it. Every path does assign it, so the
            // result is either -3 or the value UpdateUserSetting returns.
            int i = 0;
            UserSettingDA UserSettingDA = new UserSettingDA();
            // A missing record and a record with a null GID are treated alike: the method returns
            // -3 and nothing is saved.
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    // Only the first column whose Description matches the old header exactly is
                    // renamed. If no column matches, the setting is still saved again with its
                    // content unchanged.
                    foreach (GridColumnEntity item in GridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serialising through GetUserSettingXml always writes the visible element, so
                    // a setting saved here always has five children per column.
                    UserSettingEntity.Xml = GetUserSettingXml(GridEntity).OuterXml;
                    // The data layer's return value is passed back unchanged as the result code.
                    i = UserSettingDA.UpdateUserSetting(UserSettingEntity);
                }
                else
                {
                    i = -3;
                }
            }
            else
            {
                i = -3;
            }
            return i;
        }
        #endregion

        #region 获取表设置
        /// <summary>
        /// 获取表设置
        /// </summary>
        /// <returns>-3:"该用户没有设置，该用户以前是默认值，无法获取保存记录",Json对象</returns>
        private string GetUserSettingJson()
        {
            // Reads the same user and type record as UpdateColumnHeader and GetSqlDataIndex.
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder strfinalReturn = new StringBuilder();

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = this.GetSettingXml(UserSettingEntity.Xml);
                    strfinalReturn.Append("{");
                    // "show" carries PagePreCount, the page size stored in the setting.
                    strfinalReturn.Append("\"show\":" + GridEntity.PagePreCount + ",");
                    strfinalReturn.Append("\"columns\":");

                    // The outer loop walks the indexes 0 to Count-1, and the inner loop takes the
                    // first column holding each index, so columns are emitted in Index order. For
                    // example, stored indexes 2, 0, 1 come out as 0, 1, 2; with indexes 0, 1, 5
                    // the column at index 5 is never emitted, and a repeated index is emitted
                    // once.
                    int iColIndex = 0;
                    StringBuilder strCols = new StringBuilder();
                    while (GridEntity.Columns.Count > iColIndex)
                    {
                        foreach (GridColumnEntity item in GridEntity.Columns)
                        {
                            StringBuilder strRow;
                            if (item.Index == iColIndex)
                            {
                                strRow = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes and backslashes, so names
                                // and descriptions stay valid inside the double-quoted JSON
                                // strings.
                                strRow.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                strRow.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                strRow.Append("\"index\":" + item.Index.ToString() + ",");
                                strRow.Append("\"width\":" + item.Width.ToString() + ",");
                                // width, index and visible are written as bare numbers without
                                // quotes.
                                strRow.Append("\"visible\":" + item.VisibleState.ToString() + "");
                                strCols.Append(strRow.ToString() + "},");
                                break;
                            }
                        }
                        iColIndex++;
                    }
                    string strTemp = strCols.ToString().Trim();

                    // Removes the comma left by the last column; when no column was emitted, the
                    // result is "[]".
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    }

                    strTemp = "[" + strTemp + "]";
                    strfinalReturn.Append(strTemp);

                    strfinalReturn.Append("}");
                }
                else
                {
                    // Without a saved setting the response is the bare text "-3" instead of a JSON
                    // object.
                    strfinalReturn.Append("-3");
                }
            }
            else
            {
                strfinalReturn.Append("-3");
            }
            return strfinalReturn.ToString();
        }
        #endregion

        #region XmlDocument转GridEntity类
        /// <summary>
        /// XmlDocument转GridEntity类
        /// </summary>
        /// <param name="strXml">XML字符串</param>
        /// <returns>GridEntity实体</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument XmlDocument = new XmlDocument();
            // A null resolver means LoadXml does not fetch external DTDs or entities while
            // parsing.
            XmlDocument.XmlResolver = null;
            GridEntity GridEntity = new GridEntity();
            try
            {
                //加载XML文档
                XmlDocument.LoadXml(strXml);
                // Parsing is by position. ChildNodes[0] must be the root, and its children must
                // come in the order gid, userid, create-time, columns, group-by, page. That is the
                // order GetUserSettingXml writes, and it adds no XML declaration before the root.
                GridEntity.GID = XmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                GridEntity.UserID = XmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse reads the text with the current culture, which matches the
                // culture-dependent DateTime.ToString used when the setting is written.
                GridEntity.CreateTime = DateTime.Parse(XmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> Cols = new List<GridColumnEntity>();
                // Each child of the fourth element is one column, with name, description, index
                // and width in that order and an optional visible value fifth.
                int iCol = XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCol; i++)
                {
                    GridColumnEntity GridColumnEntity = new GridColumnEntity();
                    GridColumnEntity.Name = XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    GridColumnEntity.Description = XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // A non-numeric index or width makes int.Parse throw, and the catch below
                    // passes that exception on to the caller.
                    GridColumnEntity.Index = int.Parse(XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    GridColumnEntity.Width = int.Parse(XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Older settings may lack the fifth child, in which case VisibleState keeps
                    // whatever value GridColumnEntity starts with.
                    if (XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        GridColumnEntity.VisibleState = int.Parse(XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    Cols.Add(GridColumnEntity);
                }
                GridEntity.Columns = Cols;

                GridEntity.GroupBy = XmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first and page-pre second, read here by
                // position.
                GridEntity.DefaultPrePageCount = int.Parse(XmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                GridEntity.PagePreCount = int.Parse(XmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception Exception)
            {
                // Any parse failure reaches the handler that called this method, so the request
                // fails instead of returning partial data.
                throw Exception;
            }
            return GridEntity;
        }
        #endregion

        #region 获取数据记录数量
        /// <summary>
        /// 获取数据记录数量
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA dbLog = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            string strWhere = "";

            if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
            {
                // Counts the booking's rows whose BILLTYPE is '主单' or '分单', filtered by strRange.
                // Single quotes in BSNO are doubled so the value stays inside its SQL literal.
                strWhere = string.Format(@"SELECT COUNT(*) FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' and (BILLTYPE='主单' or BILLTYPE='分单') " + strRange + @"");
            }

            // When BSNO is blank, strWhere stays empty and that empty string is what GetPageTotal
            // receives.
            int iTotal = dbLog.GetPageTotal(strWhere);
            return iTotal;
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA dbLog = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            string strSql = "";
            string strSelect = "";
            string strNotIn = "";

            // A page size or page number of 0 or less gives the "1<0" query, which returns the
            // five columns with no rows, so the output is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
                    {
                        // The first page is just the TOP page-size rows ordered by BILLTYPE
                        // descending, with the same BSNO, type and range filters used by the
                        // count.
                        strSql = string.Format(@"SELECT {0} AS_ID,BILLTYPE,TEMPLATE,MBLNO,HBLNO FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange + " and (BILLTYPE='主单' or BILLTYPE='分单') ORDER BY BILLTYPE DESC", new StringBuilder().Append(@"top ").Append(tempShowPage));
                    }
                }
                else
                {
                    // For later pages, for example 20 rows per page on page 3, strNotIn is "top
                    // 40" and strSelect is "top 20". The inner query skips the first 40 AS_IDs in
                    // BILLTYPE-descending order and takes the next 20. The outer TOP 40 applies to
                    // those 20 rows, so it does not cut them further.
                    strNotIn = new StringBuilder().Append(@"top ").Append(tempShowPage * (tempCurPage - 1)).ToString();
                    strSelect = new StringBuilder().Append(@"top ").Append(tempShowPage).ToString();

                    if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
                    {
                        // Format places {0} (strNotIn) in the outer SELECT and the NOT IN
                        // subquery, and {1} (strSelect) in the derived table. The outer WHERE
                        // applies strRange again to the selected page.
                        strSql = string.Format(@"SELECT {0} AS_ID,BILLTYPE,TEMPLATE,MBLNO,HBLNO FROM (SELECT {1} * FROM op_seae_billmanage WHERE AS_ID NOT IN (SELECT {0} AS_ID FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange + " and (BILLTYPE='主单' or BILLTYPE='分单') ORDER BY BILLTYPE DESC ) and BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' and (BILLTYPE='主单' or BILLTYPE='分单') ORDER BY BILLTYPE DESC) AS A  where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange + " and (BILLTYPE='主单' or BILLTYPE='分单') ", strNotIn, strSelect);
                    }
                }
            }
            else
            {
                strSql = @"SELECT AS_ID,BILLTYPE,TEMPLATE,MBLNO,HBLNO FROM op_seae_billmanage where 1<0";
            }

            // The raw result is reordered and reduced by the user's grid setting before it is
            // serialised, so the data cells line up with the columns from the "setting" handle.
            DataTable dt = GetSqlDataIndex(dbLog.GetExcuteSql(strSql).Tables[0]);//获取表设置
            //拼接json
            sbSql.Append("{");
            // The keys rows, id and data are written without quotes, so the text is a JavaScript
            // object literal rather than strict JSON.
            sbSql.Append(@"rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0, which GetSqlDataIndex always keeps first as AS_ID, becomes the row id,
                // and the remaining columns become the data array in table order.
                sbSql.Append(@"{id:""" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + @""",");
                sbSql.Append(@"data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // The last cell gets no trailing comma, which keeps the array well formed.
                    if (j == dt.Columns.Count - 1)
                    {
                        sbSql.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sbSql.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Only the last row closes without a comma, so zero rows gives an empty rows
                // array.
                if (i == dt.Rows.Count - 1)
                {
                    sbSql.Append(@"]}");
                }
                else
                {
                    sbSql.Append(@"]},");
                }
            }
            sbSql.Append(@"]");
            sbSql.Append(@"}");
            return sbSql.ToString();
        }

        #endregion

        #region 海运出口订舱信息-业务信息高拦
        /// <summary>
        /// Builds a rows literal like GetLogContent, except that each row also carries a userdata
        /// object mapping column names to values, and it runs its query without the user-setting
        /// reordering.
        /// </summary>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA dbLog = new LogDA();

            StringBuilder sbSql = new StringBuilder();
            StringBuilder sbrows = new StringBuilder();
            StringBuilder sbJson = new StringBuilder();
            string strSql = "";

            if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
            {
                strSql = string.Format(@"SELECT COUNT(*) FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' and (BILLTYPE='主单' or BILLTYPE='分单') " + strRange + @"");
            }

            DataTable dt = dbLog.GetExcuteSql(strSql).Tables[0];  //结果数据表
            #region 拼接json
            sbSql.Append("{");
            sbSql.Append(@"rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbSql.Append(@"{id:""" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + @""",");
                sbrows.Append(@"userdata:{");
                sbJson.Append(@"data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        // Both the column name and the value are JavaScript-escaped, because each
                        // one sits inside double quotes.
                        sbrows.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[j].ColumnName) + "\"" + ":" + "\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                        sbJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sbrows.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[j].ColumnName) + "\"" + ":" + "\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"" + ",");
                        sbJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"" + ",");
                    }
                }
                sbrows.Append("}");
                sbJson.Append("]");

                sbSql.Append(sbrows.ToString() + ",");
                sbSql.Append(sbJson);
                if (i == dt.Rows.Count - 1)
                {
                    sbSql.Append(@"}");
                }
                else
                {
                    sbSql.Append(@"},");
                }
            }
            sbSql.Append(@"]");
            sbSql.Append(@"}");
            #endregion

            return sbSql.ToString();
        }
        #endregion 海运出口订舱信息-业务信息高拦

        #region 获取表设置后的数据表
        /// <summary>
        /// 获取表设置后的数据表
        /// </summary>
        /// <param name="tempTable">未排序的数据表</param>
        /// <returns>排序后的数据表</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Looks up the same setting used for the header JSON. Without a record, or with a null
            // GID, the query table is returned as it is.
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder sbSql = new StringBuilder();
            DataTable rtnTable = new DataTable();

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    int iCol = 0;
                    StringBuilder Cols = new StringBuilder();
                    // The first query column, AS_ID, is always copied first, so GetLogContent can
                    // still take the row id from column 0.
                    rtnTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow DataRow = rtnTable.NewRow();
                        DataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        rtnTable.Rows.Add(DataRow);
                    }
                    // Uses the same index walk as GetUserSettingJson, so the data columns follow
                    // the header order sent to the client. For example, a setting with MBLNO at
                    // index 0 and BILLTYPE at index 1 yields AS_ID, MBLNO, BILLTYPE.
                    while (GridEntity.Columns.Count > iCol)
                    {
                        foreach (GridColumnEntity item in GridEntity.Columns)
                        {
                            if (item.Index == iCol)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // Names are compared exactly and case-sensitively. A setting
                                    // column with no matching query column is skipped, and a query
                                    // column the setting does not name is dropped.
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        // If one name appears at two indexes in the setting, the
                                        // second Columns.Add throws because a DataTable rejects
                                        // duplicate column names.
                                        rtnTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // Rows were created in the same order as tempTable's
                                            // rows above, so row i here always matches row i of
                                            // the source.
                                            rtnTable.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        iCol++;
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
            return rtnTable;
        }
        #endregion

        #region GridEntity类转XmlDocument
        /// <summary>
        /// GridEntity类转XmlDocument
        /// </summary>
        /// <param name="gridEntity">GridEntity实体</param>
        /// <returns>XmlDocument</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // The elements are appended in exactly the order GetSettingXml reads by position, so
            // inserting or reordering first-level elements would break that parser.
            XmlDocument xmlDocument = new XmlDocument();
            //创建根文档节点
            XmlElement rootElmt = xmlDocument.CreateElement("user-settings");

            //创建一级节点gid
            XmlElement gidElmt = xmlDocument.CreateElement("gid");
            gidElmt.InnerText = gridEntity.GID;
            rootElmt.AppendChild(gidElmt);

            //创建一级节点userid
            XmlElement useridElmt = xmlDocument.CreateElement("userid");
            useridElmt.InnerText = gridEntity.UserID;
            rootElmt.AppendChild(useridElmt);

            //创建一级节点create-time
            XmlElement createTimeElmt = xmlDocument.CreateElement("create-time");
            // Written in the current culture's default format, which is what DateTime.Parse reads
            // back in GetSettingXml.
            createTimeElmt.InnerText = gridEntity.CreateTime.ToString();
            rootElmt.AppendChild(createTimeElmt);

            //创建一级节点columns
            XmlElement columnsElmt = xmlDocument.CreateElement("columns");

            //创建二级节点column
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement columnElmt = xmlDocument.CreateElement("column");
                XmlElement nameChildElmt = xmlDocument.CreateElement("name");
                nameChildElmt.InnerText = item.Name;
                columnElmt.AppendChild(nameChildElmt);
                XmlElement descriptionChildElmt = xmlDocument.CreateElement("description");
                descriptionChildElmt.InnerText = item.Description;
                columnElmt.AppendChild(descriptionChildElmt);
                XmlElement indexChildElmt = xmlDocument.CreateElement("index");
                indexChildElmt.InnerText = item.Index.ToString();
                columnElmt.AppendChild(indexChildElmt);
                XmlElement widthChildElmt = xmlDocument.CreateElement("width");
                widthChildElmt.InnerText = item.Width.ToString();
                columnElmt.AppendChild(widthChildElmt);
                // Always written, so a reloaded column has five children and GetSettingXml reads
                // its VisibleState.
                XmlElement visibleChildElmt = xmlDocument.CreateElement("visible");
                visibleChildElmt.InnerText = item.VisibleState.ToString();
                columnElmt.AppendChild(visibleChildElmt);
                columnsElmt.AppendChild(columnElmt);
            }

            rootElmt.AppendChild(columnsElmt);

            //创建一级节点group-by
            XmlElement groupByElmt = xmlDocument.CreateElement("group-by");
            groupByElmt.InnerText = gridEntity.GroupBy;
            rootElmt.AppendChild(groupByElmt);

            //创建一级节点page
            XmlElement pageElmt = xmlDocument.CreateElement("page");

            //创建二级节点page-default
            XmlElement pageDefaultChildElmt = xmlDocument.CreateElement("page-default");
            pageDefaultChildElmt.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElmt.AppendChild(pageDefaultChildElmt);

            //创建二级节点page-pre
            XmlElement pagePreChildElmt = xmlDocument.CreateElement("page-pre");
            pagePreChildElmt.InnerText = gridEntity.PagePreCount.ToString();
            pageElmt.AppendChild(pagePreChildElmt);

            rootElmt.AppendChild(pageElmt);

            // No XML declaration is added, so the root stays ChildNodes[0] when OuterXml is loaded
            // again.
            xmlDocument.AppendChild(rootElmt);

            return xmlDocument;
        }
        #endregion

        #endregion
    }
}
