/*
 * Answers grid requests for records in op_blissuelist, picking the action from the "handle" query
 * value and writing a plain text reply to the response. Page_Load requires a session user ID,
 * reads the paging parameters and turns the user's visibility range into a SQL fragment
 * (strRange), which every query then appends. Each user's grid layout is stored as XML in a
 * user-setting record keyed by user ID and strType. GetSettingXml parses that XML into a
 * GridEntity, and GetUserSettingXml writes it back in the same element order. The layout feeds the
 * column JSON, header renames and the column reordering applied by GetSqlDataIndex before
 * GetLogContent serializes rows. Missing settings come back as numeric codes such as "-1" or "-3",
 * while parse errors propagate as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissuelistGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Setting type key passed with the user ID to every user-setting lookup and update, so
        /// reads and writes in this page always address the same layout record.
        /// </summary>
        string strType = "4";
        /// <summary>
        /// Used only in Page_Load to resolve the visibility range and the BSNO lists that go with
        /// it.
        /// </summary>
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// SQL fragment appended after "DElFLAG=0" in every query. It is empty for unrestricted
        /// access, an " and BSNO in(...)" list, or " and 1&lt;0", which matches no row.
        /// </summary>
        string strRange = string.Empty;
        #region 参数声明
        //当前页数据索引
        private int iCurrentPage = 0;
        //每页显示记录数
        private int iShowPage = 0;
        //请求句柄
        private string strHandle = "";

        /// <summary>
        /// Filled only by the rename handler, after decoding the query-string values.
        /// </summary>
        private string strOldHeader = "";
        private string strNewHeader = "";
        /// <summary>
        /// 用户ID
        /// </summary>
        public string strUserID = "";
        #endregion

        /// <summary>
        /// Order matters here: the session check must come first because strUserID feeds the range
        /// lookup and every setting lookup, and strRange must be built before any handler runs
        /// because GetPageInfo and GetLogContent read it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user no query runs; control moves to the error page, and the
                // return keeps the rest of the method from executing.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #region 请求参数初始化
            if (Request.QueryString["handle"] != null)
            {
                // Trimmed and lower-cased, so "LIST" and " list " both select the list action.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value. When the parameter is absent the field
                // stays 0, which GetLogContent treats as "no page" and answers with an empty row
                // set.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                // Same parsing rule as cur_page; an absent show_page stays 0.
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            #endregion
            //固定条件//VISIBLE_RANGE
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaExportInfoBlissuelist");
            // The range codes "0" to "3" map to no filter, company, department and person BSNO
            // lists. Code "4" and any unknown value both yield " and 1<0", so such a user gets no
            // rows and a count of zero.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The returned text is inserted verbatim between the parentheses, so it must
                // already form a valid SQL value list.
                strRange = " and BSNO in(" + RangeDA.GetBlissueListCompany(strUserID.Trim()) + ")";

            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and BSNO in(" + RangeDA.GetBlissueListDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and BSNO in(" + RangeDA.GetBlissueListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            string strResult = "";
            // strHandle starts as an empty string, so a request without a handle falls through
            // every check below and writes an empty response.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResult = "-2";
                    }
                }
                #region 列表设置
                // These checks are separate ifs rather than else-ifs; because the handle values
                // differ, at most one of them writes output.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or "-3" when the user has no setting record or the
                    // record has no GID.
                    Response.Write(GetUserSettingJson());
                }
                #endregion
                #region 分页信息
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The integer from GetPageInfo is written as decimal text.
                    Response.Write(GetPageInfo().ToString());
                }
                #endregion
                #region 列表内容
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The argument order is rows per page first, then the page number, matching
                    // GetLogContent's parameters.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                #endregion
                #region 修改列标头文字
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; if either is missing the reply is "-1" and
                    // nothing is saved.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the value from UpdateColumnHeader: the setting update's result,
                        // or -3 when there is no usable setting.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                #endregion
            }
            else
            {
                strResult = "-1";
            }
        }
        #region 更新列标头文字
        /// <summary>
        /// 更新列标头文字
        /// </summary>
        /// <param name="tempOldHeader">标头旧文字</param>
        /// <param name="tempNewHeader">标头新文字</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA userSettingInstance = new UserSettingDA();
            // Loads the one setting record for this user and strType; the same lookup is repeated
            // in GetUserSettingJson and GetSqlDataIndex.
            UserSettingEntity userSettingEntity = userSettingInstance.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                // A record without a GID is treated like a missing record and yields -3.
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description exactly equals the old header
                    // (case-sensitive, compared with the trimmed parsed text) is renamed. If none
                    // matches, the unchanged layout is still rebuilt and saved.
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole XML is regenerated from the entity rather than patched. This keeps
                    // the element order that GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    // Whatever UpdateUserSetting returns is passed straight through as the
                    // response.
                    iResult = userSettingInstance.UpdateUserSetting(userSettingEntity);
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
        #endregion
        #region 加载JSON格式显示方式设置
        /// <summary>
        /// 方法：加载当前JSON格式的显示设置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingInstance = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingInstance.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strResult = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    strResult.Append("{");
                    // "show" takes PagePreCount, not DefaultPrePageCount.
                    strResult.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strResult.Append("\"columns\":");
                    int index = 0;
                    StringBuilder strColumn = new StringBuilder();
                    // The outer loop walks positions 0 to Count-1, and the inner loop emits the
                    // first column whose Index equals that position, so columns come out sorted by
                    // Index. For example, stored Index values 2, 0, 1 are emitted as 0, 1, 2. A
                    // column with a duplicate Index, or one at or beyond Count, is never emitted.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            //index一対一
                            if (item.Index == index)
                            {
                                StringBuilder strItem = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes, backslashes and control
                                // characters, so header text cannot break the hand-built JSON
                                // string.
                                strItem.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                strItem.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                strItem.Append("\"index\":" + item.Index.ToString() + ",");
                                strItem.Append("\"width\":"+item.Width.ToString()+",");
                                // VisibleState is written as a bare integer, not a JSON boolean.
                                strItem.Append("\"visible\":" + item.VisibleState.ToString());
                                strColumn.Append(strItem.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }
                    string tempSubString = strColumn.ToString().Trim();
                    // Drops the comma after the last column object; if no column matched any
                    // position the array becomes "[]".
                    if (tempSubString.EndsWith(","))
                    {
                        tempSubString = tempSubString.Substring(0, tempSubString.Length - 1);
                    }
                    tempSubString = "[" + tempSubString + "]";
                    strResult.Append(tempSubString);
                    strResult.Append("}");
                }
                else
                {
                    strResult.Append("-3");
                }
            }
            else
            {
                strResult.Append("-3");
            }
            return strResult.ToString();
        }
        #endregion
        #region 解析XML
        /// <summary>
        /// 方法：解析用户自定义显示设置XML
        /// </summary>
        /// <param name="strXml">XML字符串</param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument tempXml = new XmlDocument();
            // With the resolver set to null, external DTDs and entities referenced by the stored
            // XML are not fetched.
            tempXml.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                tempXml.LoadXml(strXml);
                // Reading is purely positional: the root must be the document's first node, and
                // its children must be gid, userid, create-time, columns, group-by and page in
                // that order, as GetUserSettingXml writes them. An XML declaration or comment
                // before the root would shift every index.
                gridEntity.GID = tempXml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = tempXml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches the culture-dependent
                // ToString in GetUserSettingXml as long as the culture does not change between
                // write and read.
                gridEntity.CreateTime = DateTime.Parse(tempXml.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                int iIndex = tempXml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iIndex; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    // Each column element's children are read by position as name, description,
                    // index, width and visible.
                    gridColumnEntity.Name = tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnList;
                gridEntity.GroupBy = tempXml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first, then page-pre.
                gridEntity.DefaultPrePageCount = int.Parse(tempXml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(tempXml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load, index or parse failure is rethrown, so callers never receive a partly
                // filled entity.
                throw ex;
            }
            return gridEntity;
        }
        #endregion
        #region 获取分页信息
        /// <summary>
        /// 方法：当前选项分页数量
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbLog = new StringBuilder();
            // string.Format has no arguments here, so the string is used as is: a count of
            // non-deleted rows limited by strRange. GetPageTotal's result is returned unchanged.
            string strSQL = string.Format("SELECT COUNT(*) FROM op_blissuelist where DElFLAG=0 " + strRange);
            int iResult = logDA.GetPageTotal(strSQL);
            return iResult;
        }
        #endregion
        #region 获取列表数据内容
        /// <summary>
        /// 方法(私有)：获取列表数据内容
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder sbLog = new StringBuilder();
            string strSQL = "";
            string strNotIn = "";
            string strTemp = "";
            // Both values must be positive. Otherwise the "1>2" query returns the same columns
            // with no rows, and the reply is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 takes "top n" rows ordered by VESSEL+VOYNO descending, with "top n"
                    // filling the {0} placeholder.
                    strSQL = string.Format("SELECT {0} BSNO as BSNOID,BSNO,VESSEL+VOYNO as [VESSEL_VOYNO],OPNAME,OPTIME FROM op_blissuelist where DElFLAG=0 " + strRange + " ORDER BY [VESSEL_VOYNO] DESC", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip the earlier rows with NOT IN. For example, 20 rows per page
                    // and page 3 give an inner "top 40" BSNO list to exclude and an outer "top
                    // 20", which returns rows 41 to 60 of the same ordering.
                    strNotIn = "top " + tempShowPage * (tempCurPage - 1);
                    strTemp = "top " + tempShowPage;
                    strSQL = string.Format("SELECT BSNOID,BSNO,[VESSEL_VOYNO],OPNAME,OPTIME FROM (SELECT {1} BSNO as BSNOID,BSNO,VESSEL+VOYNO as [VESSEL_VOYNO],OPNAME,OPTIME FROM op_blissuelist WHERE BSNO NOT IN (SELECT {0} BSNO FROM op_blissuelist where DElFLAG=0 " + strRange + " ORDER BY VESSEL+VOYNO DESC ) and DElFLAG=0 " + strRange + " ORDER BY [VESSEL_VOYNO] DESC) AS A ORDER BY [VESSEL_VOYNO] DESC", strNotIn, strTemp);
                }
            }
            else
            {
                strSQL = "SELECT BSNO as BSNOID,BSNO,VESSEL+VOYNO as [VESSEL_VOYNO],OPNAME,OPTIME FROM op_blissuelist where 1>2";
            }
            // BSNOID stays as column 0. GetSqlDataIndex reorders and filters the remaining columns
            // to follow the user's layout.
            DataTable data = GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);

            // The output is a JavaScript object literal with unquoted keys rather than strict
            // JSON, shaped like {rows:[{id:"…",data:["…","…"]}]}.
            sbLog.Append("{");//Begin
            sbLog.Append("rows:[");
            for (int i = 0; i < data.Rows.Count; i++)
            {
                // The row id comes from column 0, and the data array holds columns 1 onward in the
                // order GetSqlDataIndex produced.
                sbLog.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(data.Rows[i][0].ToString()) + "\",");
                sbLog.Append("data:[");
                for (int j = 1; j < data.Columns.Count; j++)
                {
                    if (j == data.Columns.Count - 1)
                    {
                        sbLog.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sbLog.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Rows[i][j].ToString()) + "\",");
                    }
                }
                // A comma is written only between row objects, never after the last one.
                if (i == data.Rows.Count - 1)
                {
                    sbLog.Append("]}");
                }
                else
                {
                    sbLog.Append("]},");
                }
            }
            sbLog.Append("]");
            sbLog.Append("}");//End

            return sbLog.ToString();
        }
        #endregion
        #region 获取海退放单列表（详细JSon）
        /// <summary>
        /// 方法(私有)：获取放单列表数据（含userdata）
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbLog = new StringBuilder();
            StringBuilder sbUserData = new StringBuilder();
            StringBuilder sbData = new StringBuilder();
            // With this COUNT(*) query the table has one row and one column, so the result is a
            // single row whose id is the count and whose userdata and data are empty.
            string strSQL = string.Format("SELECT COUNT(*) FROM op_blissuelist where DElFLAG=0 " + strRange);
            DataTable data = logDA.GetExcuteSql(strSQL).Tables[0];

            sbLog.Append("{");//Begin
            sbLog.Append("rows:[");
            for (int i = 0; i < data.Rows.Count; i++)
            {
                // Each row object gets an id, then a userdata object mapping column names to
                // values, then a data array of the same values.
                sbLog.Append("{id:\"" + data.Rows[i][0].ToString() + "\",");
                //userdata
                sbUserData.Append("userdata:{");
                sbData.Append("data:[");
                for (int j = 1; j < data.Columns.Count; j++)
                {
                    if (j == data.Columns.Count - 1)
                    {
                        sbUserData.Append("\"" + data.Columns[j].ColumnName + "\":\"" + data.Rows[i][j].ToString() + "\"");
                        sbData.Append("\"" + data.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbUserData.Append("\"" + data.Columns[j].ColumnName + "\":\"" + data.Rows[i][j].ToString() + "\",");
                        sbData.Append("\"" + data.Rows[i][j].ToString() + "\",");
                    }
                }
                sbUserData.Append("}");
                sbData.Append("]");
                // userdata is written before data inside each row object.
                sbLog.Append(sbUserData.ToString()+",");
                sbLog.Append(sbData);
                if (i == data.Rows.Count - 1)
                {
                    sbLog.Append("}");
                }
                else
                {
                    sbLog.Append("},");
                }
            }
            sbLog.Append("]");
            sbLog.Append("}");//End

            return sbLog.ToString();
        }

        /// <summary>
        /// 方法：根据用户XML设置获取对应Table
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingInstance = new UserSettingDA();
            // The setting is looked up again on every call; without a record, or without a GID,
            // the query table is returned unchanged.
            UserSettingEntity userSettingEntity = userSettingInstance.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strResult = new StringBuilder();
            DataTable dataTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int index = 0;
                    StringBuilder strColumn = new StringBuilder();
                    // The first query column is always copied first as the row key, with its
                    // values converted to strings.
                    dataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow newRow = dataTable.NewRow();
                        newRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        dataTable.Rows.Add(newRow);
                    }
                    // Uses the same position walk as GetUserSettingJson. For each position, the
                    // first layout column with that Index is matched by Name against query columns
                    // 1 onward. Query columns the layout does not name are dropped. For example, a
                    // layout with OPNAME at Index 0 and BSNO at Index 1 yields BSNOID, OPNAME,
                    // BSNO.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            //index一対一
                            if (item.Index == index)
                            {
                                //根据名称调用列数据
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(item.Name))
                                    {
                                        // If two layout entries that are both reached share a
                                        // Name, adding the second column throws
                                        // DuplicateNameException.
                                        dataTable.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // Values are copied row by row as strings into rows
                                            // that were created earlier in the same order, so row
                                            // positions line up with the source table.
                                            dataTable.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Stops at the first layout column for this position, whether or
                                // not a query column matched it.
                                break;
                            }
                        }
                        index++;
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
            return dataTable;
        }
        #endregion
        #region 生成XML
        /// <summary>
        /// 方法(私有)：根据Entity生成XML
        /// </summary>
        /// <param name="gridEntity">GridEntity</param>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Elements are built in exactly the order GetSettingXml reads by position; reordering
            // or inserting elements here would break parsing.
            XmlDocument xmlResult = new XmlDocument();

            XmlElement root = xmlResult.CreateElement("user-settings");
            XmlElement gids = xmlResult.CreateElement("gid");
            gids.InnerText = gridEntity.GID;
            root.AppendChild(gids);
            XmlElement userids = xmlResult.CreateElement("userid");
            userids.InnerText = gridEntity.UserID;
            root.AppendChild(userids);
            XmlElement createtimes = xmlResult.CreateElement("create-time");
            // Written with the current culture's date format, which GetSettingXml parses back with
            // the same culture.
            createtimes.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtimes);
            XmlElement columns = xmlResult.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement column = xmlResult.CreateElement("column");
                XmlElement name = xmlResult.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);
                XmlElement description = xmlResult.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);
                XmlElement indexs = xmlResult.CreateElement("index");
                indexs.InnerText = item.Index.ToString();
                column.AppendChild(indexs);
                XmlElement width = xmlResult.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = xmlResult.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);
                // Columns are written in list order, not sorted; each keeps its Index as a stored
                // value.
                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            XmlElement groupby = xmlResult.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);
            XmlElement page = xmlResult.CreateElement("page");
            XmlElement pageDefault = xmlResult.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = xmlResult.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            root.AppendChild(page);

            // No XML declaration is added, so the root stays the document's first child, as
            // GetSettingXml requires.
            xmlResult.AppendChild(root);

            return xmlResult;
        }
        #endregion
    }
}
