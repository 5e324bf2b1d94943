/*
 * Serves the data behind a paged grid of code_loadport rows as text responses. The handle query
 * value picks the response: the grid's column settings, a figure from a filtered count, one page
 * of rows, or a column header rename. Each request first rebuilds an optional CNAME/PORT LIKE
 * filter in ViewState["hid_sel"]. The count query and the row queries both append that filter
 * after WHERE 1=1, so it must be built before the handle is dispatched. Per-user column settings
 * are stored as XML that GetSettingXml parses by node position and GetUserSettingXml writes back
 * in the same layout, and GetSqlDataIndex uses them to reorder query columns to match the grid.
 */
using System;
using System.Collections.Generic;
//xml
using System.Xml;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Text.RegularExpressions;//解码
using System.Web;

namespace CalbeRo.ParameterSet
{
    public partial class CodeLoadportSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Session user ID. Together with strType it selects the settings row read by
        /// UpdateColumnHeader, GetUserSettingJson and GetSqlDataIndex.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Page number (1-based) from cur_page, and below it rows per page from show_page. Both
        /// stay 0 when their query value is absent.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        /// <summary>
        /// Trimmed, lower-cased handle value. It stays null when the query has no handle, and the
        /// request then ends with no output.
        /// </summary>
        private string strHandle;
        private string strType = "36";//根据所在文件进行区分，两张相关联页面中所写type必须一致
        /// <summary>
        /// Old and new column descriptions taken from a rename request, unescaped before use.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;
        //用于解码
        private UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// Order matters here: the session check runs first, then the paging values and the filter
        /// are read, and only then is the handle dispatched, because the page and list handlers
        /// read the filter from ViewState.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                //获取会话ID
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user the request goes to the error page, and nothing below
                // runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //获取请求操作
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            //获取页面信息
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page
                // fails the whole request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // Reset on every request so a filter never carries over. The search clause below is
            // appended to it.
            ViewState["hid_sel"] = "";
            //进行查询条件组合处理
            if (Request.QueryString["CNAME"] != null && Request.QueryString["CNAME"].ToString().Trim() != "")
            {
                string str = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["CNAME"].ToString().Trim())));
                // Doubling single quotes keeps the term inside the SQL string literal. For
                // example, a'b becomes a''b and the clause reads CNAME like '%a''b%'.
                str = str.Replace("'", "''");
                // The term matches either CNAME or PORT as a substring, so the search finds a row
                // by its name or by its port code.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and ([CNAME] like '%" + str + "%' or PORT like '%" + str + "%')";
            }
            //初始化操作标志，若为-1则为非法操作
            string strOperationFlag = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    //为列表时判断页面信息
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strOperationFlag = "-2";
                    }
                }
                //获取用户设置表格数据（列名、是否可视化等）
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the settings JSON, or the text -3 when the user has no usable
                    // settings row.
                    Response.Write(GetUserSettingJson());
                }
                //获取页面控制信息
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the integer returned by GetPageInfo as plain text.
                    Response.Write(GetPageInfo().ToString());
                }
                //获取列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments are passed as page size first, then page number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both header values are required. If either is missing, the response is -1
                    // instead of a row count.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        //进行字节解码操作
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        //获取表头处理
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the updated row count, or -3 when no settings exist.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        //传入参数不完整不予处理
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                strOperationFlag = "-1";
                return;
            }
        }
        /// <summary>
        /// Renames the first column whose description equals tempOldHeader, serialises the whole
        /// grid back to XML and saves it. It returns the row count from UpdateUserSetting, or -3
        /// when there is no settings row or its GID is null. When no description matches, the
        /// unchanged XML is still saved and its row count returned.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int rowCount = 0;
            UserSettingDA dal = new UserSettingDA();
            UserSettingEntity userSettingModel = dal.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntityModel = null;
            if (userSettingModel != null)
            {
                if (userSettingModel.GID != null)
                {
                    gridEntityModel = this.GetSettingXml(userSettingModel.Xml);
                    foreach (GridColumnEntity item in gridEntityModel.Columns)
                    {
                        // Only the first match is renamed. Later columns with the same description
                        // keep it.
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The XML is rebuilt from the entity in the same node order that GetSettingXml
                    // reads, so the two methods must change together.
                    userSettingModel.Xml = GetUserSettingXml(gridEntityModel).OuterXml;
                    rowCount = dal.UpdateUserSetting(userSettingModel);
                }
                else
                {
                    rowCount = -3;
                }
            }
            else
            {
                //此时数据库中没有层次数据
                rowCount = -3;
            }

            return rowCount;
        }
        /// <summary>
        /// Builds {"show":n,"columns":[...]}, where show is PagePreCount and each column carries
        /// name, description, index, width and visible. Text values pass through
        /// JavaScriptStringEncode. It returns the bare text -3 when there is no settings row or its
        /// GID is null.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA dal = new UserSettingDA();
            UserSettingEntity userSettingModel = dal.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntityModel = null;
            StringBuilder results = new StringBuilder();
            if (userSettingModel != null)
            {
                if (userSettingModel.GID != null)
                {
                    gridEntityModel = this.GetSettingXml(userSettingModel.Xml);
                    results.Append("{");
                    results.Append("\"show\":" + gridEntityModel.PagePreCount + ",");
                    results.Append("\"columns\":");
                    int iIndex = 0;
                    StringBuilder sbColumns = new StringBuilder();
                    // Columns are emitted in ascending Index order: for each position from 0 to
                    // Count-1, the first column with that Index is written. For example, three
                    // columns with Index 2, 0 and 1 come out in the order 0, 1, 2. An Index
                    // outside 0..Count-1 is never reached, so that column is left out.
                    while (gridEntityModel.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity item in gridEntityModel.Columns)
                        {
                            if (item.Index == iIndex)
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                sb.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                sb.Append("\"index\":" + item.Index.ToString() + ",");
                                sb.Append("\"width\":" + item.Width.ToString() + ",");
                                sb.Append("\"visible\":" + item.VisibleState.ToString());
                                sbColumns.Append(sb.ToString() + "},");
                                break;
                            }
                        }

                        iIndex++;
                    }
                    // Every column entry ends with a comma, so the last comma is cut before the
                    // list is wrapped in brackets. With no columns the result is [].
                    string strColumns = sbColumns.ToString().Trim();
                    if (strColumns.EndsWith(","))
                    {
                        strColumns = strColumns.Substring(0, strColumns.Length - 1);
                    }
                    strColumns = "[" + strColumns + "]";
                    results.Append(strColumns);
                    results.Append("}");
                }
                else
                {
                    results.Append("-3");
                }
            }
            else
            {
                //此时数据库中没有层次数据
                results.Append("-3");
            }
            return results.ToString();
        }
        /// <summary>
        /// 分解Xml数据
        /// 注：进行改动时获取相应的节点（childNodes[0].childNodes[?]）时务必注意
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmld = new XmlDocument();
            GridEntity gridEntityModel = new GridEntity();
            try
            {
                //加载Xml数据
                xmld.LoadXml(strXml);
                // Values are read by position under the root: 0 GID, 1 userid, 2 create-time, 3
                // columns, 4 group-by, 5 page. The root must be the document's first node, which
                // holds for XML from GetUserSettingXml because it writes no declaration.
                gridEntityModel.GID = xmld.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntityModel.UserID = xmld.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse reads the text that GetUserSettingXml wrote with
                // CreateTime.ToString(), so both sides depend on the current culture's date
                // format.
                gridEntityModel.CreateTime = DateTime.Parse(xmld.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> ilistColumns = new List<GridColumnEntity>();
                //循环添加columns
                int iCount = xmld.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumnEntityModel = new GridColumnEntity();
                    // Inside each column node the children are name, description, index, width and
                    // visible, in that order. The index, width and visible values must be integers
                    // or int.Parse throws.
                    gridColumnEntityModel.Name = xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntityModel.Description = xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntityModel.Index = int.Parse(xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntityModel.Width = int.Parse(xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntityModel.VisibleState = int.Parse(xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    ilistColumns.Add(gridColumnEntityModel);
                }
                gridEntityModel.Columns = ilistColumns;
                gridEntityModel.GroupBy = xmld.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page node holds page-default, then page-pre. Only PagePreCount reaches the
                // client, as the show value in GetUserSettingJson.
                gridEntityModel.DefaultPrePageCount = int.Parse(xmld.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntityModel.PagePreCount = int.Parse(xmld.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or index failure propagates to the caller, so a malformed settings row
                // fails the request.
                throw ex;
            }
            return gridEntityModel;
        }
        /// <summary>
        /// 获取表格页面控制信息
        /// 注：已添加查询条件语句
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Counts the code_loadport rows that match the current filter and returns whatever
            // LogDA.GetPageTotal yields for that COUNT(*) query.
            LogDA adall = new LogDA();
            StringBuilder stb = new StringBuilder();
            string sql = "";
            // string.Format receives an already concatenated string with no placeholders, so the
            // filter text goes into the SQL unchanged. A brace in the search term makes Format
            // throw a FormatException.
            sql += string.Format("SELECT COUNT(*) FROM code_loadport WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + ""); //返回行数
            int totalPageNum = adall.GetPageTotal(sql);
            return totalPageNum;
        }
        /// <summary>
        /// 获取列表内容
        /// 注：已添加查询条件语句
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {//从数据库捞出数据保存到页面（数据较多时性能堪忧）
            // Selects PORTID, PORT, CNAME and EDICODE for the filtered rows ordered by PORT, then
            // reorders the non-ID columns with GetSqlDataIndex. It writes
            // {rows:[{id:"...",data:["...",...]},...]}, and with no rows the result is {rows:[]}.
            LogDA adall = new LogDA();
            StringBuilder stb = new StringBuilder();
            string sql = "";
            string t_sql1 = "";
            string t_sql2 = "";
            // Paging applies only when both page size and page number are positive. Otherwise
            // every matching row is returned.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    sql = string.Format("SELECT " + "top " + tempShowPage + "" + " PORTID,PORT,CNAME,EDICODE FROM code_loadport WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY PORT ");
                }
                else
                {
                    // Later pages skip the first size*(page-1) PORTIDs in PORT order and take the
                    // next size rows. For example, size 20 and page 3 give top 40 for the skipped
                    // IDs and top 20 for the result, which is rows 41–60.
                    t_sql1 = " top " + (tempShowPage * (tempCurPage - 1)) + "";
                    t_sql2 = "top " + tempShowPage + "";
                    // The filter is applied both in the skip subquery and in the outer selection,
                    // so both work over the same set of rows.
                    sql = string.Format("SELECT PORTID,PORT,CNAME,EDICODE FROM (SELECT " + t_sql2 + "" + " * FROM code_loadport WHERE PORTID NOT IN (SELECT " + t_sql1 + "" + " PORTID FROM code_loadport where 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY PORT) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY PORT) AS A");
                }
            }
            else
            {
                sql = " SELECT PORTID,PORT,CNAME,EDICODE FROM code_loadport WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY PORT";
            }
            // The first column of the reordered table is PORTID and becomes id. The remaining
            // columns go into data in the grid's column order.
            DataTable ta = GetSqlDataIndex(adall.GetExcuteSql(sql).Tables[0]);
            stb.Append("{");
            stb.Append("rows:[");
            for (int i = 0; i < ta.Rows.Count; i++)
            {
                stb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][0].ToString()) + "\",");
                stb.Append("data:[");
                for (int j = 1; j < ta.Columns.Count; j++)
                {
                    // The last cell of a row and the last row of the list are written without a
                    // trailing comma.
                    if (j == ta.Columns.Count - 1)
                    {
                        stb.Append("\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        stb.Append("\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == ta.Rows.Count - 1)
                {
                    stb.Append("]}");
                }
                else
                {
                    stb.Append("]},");
                }
            }
            stb.Append("]");
            stb.Append("}");
            return stb.ToString();
        }
        /// <summary>
        /// 第二种json实现方法
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            // Runs the filtered COUNT(*) query and renders each result row as
            // {id:...,userdata:{column:value,...},data:[...]}, pairing every column after the
            // first with its name in userdata.
            LogDA adall = new LogDA();
            StringBuilder stb = new StringBuilder();
            StringBuilder sbUserData = new StringBuilder();
            StringBuilder sbData = new StringBuilder();
            string sql = string.Format("SELECT COUNT(*) FROM code_loadport WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + ""); //返回行数
            DataTable ta = adall.GetExcuteSql(sql).Tables[0];
            stb.Append("{");
            stb.Append("rows:[");

            for (int i = 0; i < ta.Rows.Count; i++)
            {
                stb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][0].ToString()) + "\",");
                sbUserData.Append("userdata:{");
                sbData.Append("data:[");
                for (int j = 1; j < ta.Columns.Count; j++)
                {
                    if (j == ta.Columns.Count - 1)
                    {
                        sbUserData.Append("\"" + HttpUtility.JavaScriptStringEncode(ta.Columns[j].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][j].ToString()) + "\"");
                        sbData.Append("\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sbUserData.Append("\"" + HttpUtility.JavaScriptStringEncode(ta.Columns[j].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][j].ToString()) + "\",");
                        sbData.Append("\"" + HttpUtility.JavaScriptStringEncode(ta.Rows[i][j].ToString()) + "\",");
                    }
                }
                sbUserData.Append("}");
                sbData.Append("]");
                stb.Append(sbUserData.ToString() + ",");
                stb.Append(sbData);
                if (i == ta.Rows.Count - 1)
                {
                    stb.Append("}");
                }
                else
                {
                    stb.Append("},");
                }
            }
            stb.Append("]");
            stb.Append("}");
            return stb.ToString();
        }
        /// <summary>
        /// 对DataTable进行数据分析
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a copy of the query result whose first column is the original first column
            // and whose other columns follow the settings' Index order. Only query columns whose
            // name matches a settings Name are kept. The input table is returned untouched when
            // there is no settings row or its GID is null.
            UserSettingDA dal = new UserSettingDA();
            UserSettingEntity userSettingModel = dal.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntityModel = null;
            StringBuilder results = new StringBuilder();
            DataTable tempSaveTable = new DataTable();
            if (userSettingModel != null)
            {
                if (userSettingModel.GID != null)
                {
                    gridEntityModel = this.GetSettingXml(userSettingModel.Xml);
                    int iIndex = 0;
                    StringBuilder sbColumns = new StringBuilder();
                    //进行第一列的赋值操作
                    tempSaveTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow tempData = tempSaveTable.NewRow();
                        tempData[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        tempSaveTable.Rows.Add(tempData);
                    }
                    while (gridEntityModel.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity item in gridEntityModel.Columns)
                        {
                            if (item.Index == iIndex)
                            {
                                // The search starts at 1 so the ID column is never added twice,
                                // and a settings column with no matching query column adds
                                // nothing. For example, Index 0 = CNAME, 1 = PORT and 2 = EDICODE
                                // turn PORTID, PORT, CNAME, EDICODE into PORTID, CNAME, PORT,
                                // EDICODE.
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(item.Name))
                                    {
                                        tempSaveTable.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // Values are copied as their string form into a column
                                            // of the source column's data type.
                                            tempSaveTable.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        iIndex++;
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
            return tempSaveTable;
        }
        /// <summary>
        /// Writes a user-settings root with GID, userid, create-time, columns, group-by and page
        /// children, in exactly the positions GetSettingXml reads. Adding or reordering elements
        /// here must be matched there.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmld = new XmlDocument();
            XmlElement root = xmld.CreateElement("user-settings");
            XmlElement GID = xmld.CreateElement("GID");
            GID.InnerText = gridEntity.GID;
            root.AppendChild(GID);
            XmlElement userid = xmld.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement daTime = xmld.CreateElement("create-time");
            daTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(daTime);
            XmlElement columns = xmld.CreateElement("columns");
            // Columns are written in list order, not Index order. The index element keeps each
            // column's display position.
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement column = xmld.CreateElement("column");
                XmlElement name = xmld.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);
                XmlElement description = xmld.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);
                XmlElement index = xmld.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);
                XmlElement width = xmld.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = xmld.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            XmlElement groupby = xmld.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);
            XmlElement page = xmld.CreateElement("page");
            XmlElement page_default = xmld.CreateElement("page-default");
            page_default.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(page_default);
            XmlElement page_pre = xmld.CreateElement("page-pre");
            page_pre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(page_pre);
            root.AppendChild(page);
            xmld.AppendChild(root);
            return xmld;
        }
    }
}
