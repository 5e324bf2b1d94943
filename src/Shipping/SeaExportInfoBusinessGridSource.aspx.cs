/*
 * Serves the data behind a grid of letter records from op_letter for one business number,
 * answering each request with plain text or JSON chosen by the handle query parameter. Page_Load
 * reads the session user and the query values, turns the user's visible-range code into a SQL
 * filter held in strRange, then dispatches to the settings, count, list or header-rename handler
 * and writes its result to the response. The user's grid layout is stored as XML in a user-setting
 * record of type strType. GetSettingXml parses that XML by position and GetUserSettingXml writes
 * it back in the same element order, so the two must change together. List output is reordered
 * column by column to match the layout.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Xml;
using System.Text;

namespace CalbeRo.Shipping
{
    public class SeaExportInfoBusinessGridSource : System.Web.UI.Page
    {

        #region 定义变量
        /// <summary>
        /// Setting type key shared by every lookup and update of the user's grid layout, so all
        /// handlers read and write the same record.
        /// </summary>
        private string strType = "3";
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;
        public string strUserID;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// SQL fragment appended after every WHERE clause built here; it is either empty or begins
        /// with " and", so each query stays valid in both cases.
        /// </summary>
        string strRange = string.Empty;//数据权限范围

        RangeDA RangeDA = new RangeDA();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                // The session user id drives both the data range and the grid-setting lookup.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user nothing is served: the request goes to the error page and
                // the method returns before any query value is read.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            //接收请求参数
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric page value; an absent value leaves the field
                // at 0, which the list handler turns into an empty result.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["strBSNO"] != null)
            {
                // Single quotes are doubled because this value is pasted between quotes into the
                // SQL text of the count and list queries.
                ViewState["strBSNO"] = Request.QueryString["strBSNO"].ToString().Trim().Replace("'", "''");
                
            }
            //获取数据权限
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            // Range codes from the visibility lookup: 0 adds no filter; 1, 2 and 3 restrict BSNO
            // to the list returned for the user's company, department or own records; 4 and any
            // other value add " and 1<0", which no row satisfies, so the grid shows nothing.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The returned list is inserted as it is inside IN(...), so it must already be a
                // comma-separated list of SQL values.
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
                strRange = " and 1<0";//自定义
            }
            else
            {//没有权限
                strRange = " and 1<0";
                
            }

            //输出相应数据
            string strErrorCode = "";

            // The handle was already trimmed and lower-cased above; each branch is a separate if,
            // and only the one matching the handle writes output.
            if (strHandle != null)
            {
                //输出JSON格式错误代码
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strErrorCode = "-2";
                    }
                }

                //获取grid设置格式
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or -3 when the user has no saved layout.
                    Response.Write(GetUserSettingJson());
                }
                //获取页面总数量
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the bare row count, from which the client works out the number of
                    // pages.
                    Response.Write(GetPageInfo().ToString());
                }
                //输出列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The page size is passed first, then the page number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //重命名列表列头
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding ue = new UnicodeEncoding();
                        strOldHeader = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 tells the client that one of the two header parameters is missing.
                        Response.Write("-1");
                    }
                }
            }
            else
            {//输出：错误请求
                strErrorCode = "-1";
            }
        }

        /// <summary>
        /// 重命名列头
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns the data layer's update result, or -3 when the user has no saved layout or
            // it has no GID, the same code GetUserSettingJson writes for that case.
            int intResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity _Grid = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    _Grid = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description equals the old header is renamed; if
                    // none matches, the layout is still rewritten and saved unchanged.
                    foreach (GridColumnEntity _column in _Grid.Columns)
                    {
                        if (_column.Description.Equals(tempOldHeader))
                        {
                            _column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is serialized again and stored, so every other setting
                    // makes a round trip through GetSettingXml and GetUserSettingXml.
                    userSettingEntity.Xml = GetUserSettingXml(_Grid).OuterXml;
                    intResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    intResult = -3;
                }
            }
            else
            {
                intResult = -3;
            }
            return intResult;
        }

        /// <summary>
        /// 获取用户自定义Grid设置Json格式字符串
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":n,"columns":[...]}, where show is the saved page size and the columns
            // are listed in ascending Index order.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity _Grid = null;
            StringBuilder jsonBuilder = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    _Grid = GetSettingXml(userSettingEntity.Xml);
                    jsonBuilder.Append("{");
                    jsonBuilder.Append("\"show\":" + _Grid.PagePreCount + ",");
                    jsonBuilder.Append("\"columns\":");
                    int i = 0;
                    StringBuilder jsonColumns = new StringBuilder();
                    // For each i from 0 to Count-1 the first column with Index i is emitted;
                    // repeated indexes or ones outside that range are skipped. For example, three
                    // columns with indexes 2, 0, 1 come out in the order 0, 1, 2, while indexes 0,
                    // 1, 5 yield only the first two.
                    while (_Grid.Columns.Count > i)
                    {
                        foreach (GridColumnEntity _column in _Grid.Columns)
                        {
                            if (_column.Index == i)
                            {
                                StringBuilder jsoncolumn = new StringBuilder();
                                jsoncolumn.Append("{\"name\":\"" + _column.Name + "\",");
                                jsoncolumn.Append("\"description\":\"" + _column.Description + "\",");
                                jsoncolumn.Append("\"index\":" + _column.Index.ToString() + ",");
                                jsoncolumn.Append("\"width\":" + _column.Width.ToString() + ",");
                                // VisibleState is written as a number, not as a JSON boolean.
                                jsoncolumn.Append("\"visible\":" + _column.VisibleState.ToString());
                                jsonColumns.Append(jsoncolumn.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string temp = jsonColumns.ToString().Trim();
                    // Drops the comma left after the last column; with no columns the array is [].
                    if (temp.EndsWith(","))
                    {
                        temp = temp.Substring(0, temp.Length - 1);
                    }
                    temp = "[" + temp + "]";
                    jsonBuilder.Append(temp);
                    jsonBuilder.Append("}");
                }
                else
                {
                    // -3 marks a missing layout for the client.
                    jsonBuilder.Append("-3");
                }
            }
            else
            {
                jsonBuilder.Append("-3");
            }
            return jsonBuilder.ToString();
        }

        /// <summary>
        /// 格式化Xml文件
        /// </summary>
        /// <param name="tempXmlPath"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout purely by child position, so the stored XML must keep the order
            // written by GetUserSettingXml: gid, userid, create-time, columns, group-by, page.
            // ChildNodes[0] must be the root element, so a leading XML declaration or comment
            // would shift every index.
            XmlDocument _XmlDocument = new System.Xml.XmlDocument();
            GridEntity _Grid = new GridEntity();
            try
            {
                // LoadXml throws on malformed text, and the catch passes the exception on, so a
                // broken stored layout fails the whole request.
                _XmlDocument.LoadXml(strXml);


                //格式化用户设置Grid实体
                _Grid.GID = _XmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                _Grid.UserID = _XmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, matching the DateTime.ToString that wrote the
                // value.
                _Grid.CreateTime = DateTime.Parse(_XmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> _Columns = new List<GridColumnEntity>();
                int iCol = _XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCol; i++)
                {
                    GridColumnEntity _column = new GridColumnEntity();
                    // Each column must hold name, description, index, width and visible in that
                    // order; index, width and visible must parse as integers.
                    _column.Name = _XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    _column.Description = _XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    _column.Index = int.Parse(_XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    _column.Width = int.Parse(_XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    _column.VisibleState = int.Parse(_XmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    _Columns.Add(_column);
                }

                _Grid.Columns = _Columns;
                _Grid.GroupBy = _XmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default and then page-pre; page-pre is the value
                // sent to the client as "show".
                _Grid.DefaultPrePageCount = int.Parse(_XmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                _Grid.PagePreCount = int.Parse(_XmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _Grid;
        }

        /// <summary>
        /// 获取页面数据总数量
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Counts the letters visible to the user, limited to the business number when one was
            // given; otherwise the count covers every row that passes the range filter.
            LogDA logDA = new LogDA();
            StringBuilder jsonBuilder = new StringBuilder();

            string sqlCount = "";
            if (ViewState["strBSNO"] != null && ViewState["strBSNO"].ToString().Trim() != "")
            {
                sqlCount = string.Format("SELECT COUNT(*) FROM op_letter where BSNO='" + ViewState["strBSNO"].ToString().Trim() + "' "+strRange);
            }
            else
            {
                // "where 1=1" lets strRange, which starts with " and", be appended without a
                // special case.
                sqlCount = string.Format("SELECT COUNT(*) FROM op_letter where 1=1 " + strRange);
            }

            int iTotal = logDA.GetPageTotal(sqlCount);
            return iTotal;
        }

        /// <summary>
        /// 输出日志内容
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns one page of letters, newest first by INPUTTIME, as
            // {rows:[{id:"...",data:[...]}]}, with the keys written without quotes.
            LogDA logDA = new LogDA();
            StringBuilder jsonBuilder = new StringBuilder();

            string sqlLog = "";
            string strTop = "";
            string strTop1 = "";
            // A page size or page number of zero or less selects the "1>2" query, which returns
            // the columns but no rows, giving {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 just takes the top N rows.
                if (tempCurPage == 1)
                {
                    if (ViewState["strBSNO"] != null && ViewState["strBSNO"].ToString().Trim() != "")
                    {
                        sqlLog = string.Format("SELECT {0} "
                                    + "LE_ID,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime "
                                    + "FROM op_letter where BSNO='" + ViewState["strBSNO"].ToString().Trim() + "' " + strRange + " ORDER BY INPUTTIME DESC", "top " + tempShowPage.ToString());
                    }
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN. With page size 20 and page 3, the
                    // inner query takes the top 40 LE_IDs and the outer one takes the top 20 of
                    // the rows that remain.
                    strTop1 = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
                    strTop = "top " + tempShowPage.ToString();
                    if (ViewState["strBSNO"] != null && ViewState["strBSNO"].ToString().Trim() != "")
                    {
                        sqlLog = string.Format(
                                "SELECT LE_ID,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime FROM "
                                + "(SELECT {1} * FROM op_letter "
                                + "WHERE LE_ID NOT IN "
                                + "(SELECT {0} LE_ID FROM op_letter where BSNO='" + ViewState["strBSNO"].ToString().Trim() + "' " + strRange + " ORDER BY INPUTTIME DESC ) AND BSNO='" + ViewState["strBSNO"].ToString().Trim() + "' " + strRange + " ORDER BY INPUTTIME DESC) AS A  where BSNO='" + ViewState["strBSNO"].ToString().Trim() + "' " + strRange, strTop1, strTop);
                    }
                }
            }
            else
            {
                sqlLog = "SELECT "
                            + "LE_ID,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime "
                            + "FROM op_letter where 1>2 ";
            }
            //添加排健列
            DataTable dtLogs = GetSqlDataIndex(logDA.GetExcuteSql(sqlLog).Tables[0]);
            //输出Json格式
            //输出Json格式
            jsonBuilder.Append("{");
            jsonBuilder.Append("rows:[");
            // The first column, LE_ID, becomes the row id; the remaining columns, already
            // reordered by GetSqlDataIndex to the user's layout, become the data array in that
            // order.
            for (int i = 0; i < dtLogs.Rows.Count; i++)
            {
                jsonBuilder.Append("{id:\"" + dtLogs.Rows[i][0].ToString() + "\",");
                jsonBuilder.Append("data:[");
                for (int j = 1; j < dtLogs.Columns.Count; j++)
                {
                    // The last value of a row and the last row are written without a trailing
                    // comma.
                    if (j == dtLogs.Columns.Count - 1)
                    {
                        jsonBuilder.Append("\"" + dtLogs.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        jsonBuilder.Append("\"" + dtLogs.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dtLogs.Rows.Count - 1)
                {
                    jsonBuilder.Append("]}");
                }
                else
                {
                    jsonBuilder.Append("]},");
                }
            }
            jsonBuilder.Append("]");
            jsonBuilder.Append("}");

            return jsonBuilder.ToString();
        }

        /// <summary>
        /// 获取第一次加载数据源
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder jsonBuilder = new StringBuilder();
            StringBuilder userDataBuilder = new StringBuilder();
            StringBuilder dataBuilder = new StringBuilder();
            string sqlLog = "";

            if (ViewState["strBSNO"] != null && ViewState["strBSNO"].ToString().Trim() != "")
            {
                sqlLog = string.Format("SELECT COUNT(*) FROM op_letter where BSNO='" + ViewState["strBSNO"].ToString().Trim() + "' "+strRange);
            }
            
            DataTable dtLogs = logDA.GetExcuteSql(sqlLog).Tables[0];

            jsonBuilder.Append("{");
            jsonBuilder.Append("rows:[");
            for (int i = 0; i < dtLogs.Rows.Count; i++)
            {
                // The first column becomes the row id, and the others are written twice: as
                // name/value pairs under userdata and as a positional data array.
                jsonBuilder.Append("{id:\"" + dtLogs.Rows[i][0].ToString() + "\",");
                userDataBuilder.Append("userdata:{");
                dataBuilder.Append("data:[");
                for (int j = 1; j < dtLogs.Columns.Count; j++)
                {
                    if (j == dtLogs.Columns.Count - 1)
                    {
                        userDataBuilder.Append("\"" + dtLogs.Columns[j].ColumnName + "\":\"" + dtLogs.Rows[i][j].ToString() + "\"");
                        //输出Json格式
                        dataBuilder.Append("\"" + dtLogs.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userDataBuilder.Append("\"" + dtLogs.Columns[j].ColumnName + "\":\"" + dtLogs.Rows[i][j].ToString() + "\",");
                        //输出Json格式
                        dataBuilder.Append("\"" + dtLogs.Rows[i][j].ToString() + "\",");
                    }
                }
                userDataBuilder.Append("}");
                dataBuilder.Append("]");

                jsonBuilder.Append(userDataBuilder.ToString() + ",");
                jsonBuilder.Append(dataBuilder);
                if (i == dtLogs.Rows.Count - 1)
                {
                    jsonBuilder.Append("}");
                }
                else
                {
                    jsonBuilder.Append("},");
                }
            }
            jsonBuilder.Append("]");
            jsonBuilder.Append("}");

            return jsonBuilder.ToString();
        }

        /// <summary>
        /// 数据表添加排序列（根据自定义Grid设置）
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Rebuilds the query result so its columns follow the user's layout: the key column
            // stays first, then each layout column in ascending Index order, found by name in the
            // result. Result columns the layout does not name are dropped, and layout columns
            // missing from the result are skipped. Without a saved layout the table is returned
            // unchanged.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity _Grid = null;
            StringBuilder jsonBuilder = new StringBuilder();
            DataTable dtTable = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    _Grid = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder jsonColumns = new StringBuilder();
                    //添加第一列键值列
                    dtTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow dr = dtTable.NewRow();
                        // The key value is copied as text, and the DataTable converts it back to
                        // the column's type.
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        dtTable.Rows.Add(dr);
                    }

                    // Example: with layout indexes 0 for INPUTBY and 1 for LETTERNAME, a result of
                    // LE_ID, LETTERNAME, INPUTBY, INPUTTIME, UpdateTime becomes LE_ID, INPUTBY,
                    // LETTERNAME.
                    while (_Grid.Columns.Count > i)
                    {
                        foreach (GridColumnEntity _column in _Grid.Columns)
                        {
                            if (_column.Index == i)
                            {
                                // The search starts at 1, so the key column is never added twice.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(_column.Name))
                                    {
                                        // A layout that names the same column twice would add a
                                        // duplicate column, which DataTable rejects with an
                                        // exception.
                                        dtTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            dtTable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName];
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
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            return dtTable;
        }

        /// <summary>
        /// 格式化Xml文件
        /// </summary>
        /// <param name="tempXmlPath"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {

            // Writes the layout in the exact element order that GetSettingXml reads back by
            // position, with no XML declaration, so the root stays ChildNodes[0]; reordering or
            // inserting elements here would break parsing of every saved layout.
            XmlDocument _XmlDocument = new XmlDocument();
            XmlElement root = _XmlDocument.CreateElement("user-settings");

            XmlElement gid = _XmlDocument.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);
            XmlElement userid = _XmlDocument.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createtime = _XmlDocument.CreateElement("create-time");
            // Written with the current culture, matching the DateTime.Parse that reads it back.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);

            XmlElement columns = _XmlDocument.CreateElement("columns");
            foreach (GridColumnEntity _column in gridEntity.Columns)
            {
                XmlElement column = _XmlDocument.CreateElement("column");
                XmlElement name = _XmlDocument.CreateElement("name");
                name.InnerText = _column.Name;
                column.AppendChild(name);
                XmlElement description = _XmlDocument.CreateElement("description");
                description.InnerText = _column.Description;
                column.AppendChild(description);
                XmlElement index = _XmlDocument.CreateElement("index");
                index.InnerText = _column.Index.ToString();
                column.AppendChild(index);
                XmlElement width = _XmlDocument.CreateElement("width");
                width.InnerText = _column.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = _XmlDocument.CreateElement("visible");
                visible.InnerText = _column.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupby = _XmlDocument.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            XmlElement page = _XmlDocument.CreateElement("page");
            // page-default must come before page-pre, since the reader takes them as children 0
            // and 1.
            XmlElement defautpage = _XmlDocument.CreateElement("page-default");
            defautpage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defautpage);
            XmlElement prepage = _XmlDocument.CreateElement("page-pre");
            prepage.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(prepage);

            root.AppendChild(page);

            _XmlDocument.AppendChild(root);
            return _XmlDocument;
        }

    }
}
