/*
 * Answers the grid page's background requests for the goods code list: the lowercased "handle"
 * query value chooses the reply, which is written straight to the response as the settings JSON,
 * the filtered row count, one page of rows, or a column rename result. Page_Load runs first and
 * sets strUserID and the ViewState["hid_sel"] filter, which the count and list queries both
 * append. Each user's grid layout is kept as XML in a user setting record looked up by strUserID
 * and strType. GetSettingXml reads that XML into a GridEntity and GetUserSettingXml writes it
 * back. GetSqlDataIndex reorders query columns by the saved column Index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Xml;
using System.Text;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// 和Common.cs里的CurrentUser的UserID一样，主要用于其他类里
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Every settings lookup here passes this value with strUserID to
        /// GetUserSettingByUserIDType, so reads and the rename write all use the same record.
        /// </summary>
        private string strType = "50";
        /// <summary>
        /// One-based page number from cur_page. It stays 0 when the parameter is absent, and
        /// GetLogContent then returns an empty row list.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page. As with iCurrentPage, 0 or less selects the empty query in
        /// GetLogContent.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Holds the trimmed, lowercased handle value, or null when the query string has none, in
        /// which case nothing is written.
        /// </summary>
        private string strHandle;//参数标识
        /// <summary>
        /// 表列头名称
        /// </summary>
        private string strOldHeader;

        /// <summary>
        /// 表列头名称
        /// </summary>
        private string strNewHeader;

        /// <summary>
        /// 解码
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();

        #region protected void Page_Load(object sender, EventArgs e) 页面加载
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check comes before anything else, so no request type is served without a
            // logged-in user.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // With no user the request moves to the error page, and the return keeps the rest
                // of the method from running.
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws a FormatException when cur_page is not an integer, so a bad
                // value fails the request instead of falling back to a default.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter is reset on every request and then only added to, so the count and the
            // list built in the same request always use identical conditions.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["GOODNAME"] != null && Request.QueryString["GOODNAME"].ToString().Trim() != "")
            {
                string strGOODNAME = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["GOODNAME"].ToString().Trim())));
                // Doubling single quotes keeps the name inside the SQL literal: A'B becomes A''B,
                // giving " and ([GOODNAME] like '%A''B%')".
                strGOODNAME = strGOODNAME.Replace("'", "''");
                ViewState["hid_sel"] += " and ([GOODNAME] like '%" + strGOODNAME + "%')";
            }
            // Each handle is tested with its own if. Since strHandle holds one value, at most one
            // branch writes, and an unknown handle produces an empty response.
            if (strHandle != null)
            {
                #region 返回设置页面
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                #endregion

                #region 返回页码信息
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The total count is written as plain decimal text, for example "57", so the
                    // client can work out the page count itself.
                    Response.Write(GetPageInfo().ToString());
                }
                #endregion

                #region 返回表格信息
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                #endregion

                #region 重命名列头名称
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present. Otherwise "-1" is written and no setting is
                    // read.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        // This local encoder hides the field of the same name and applies the same
                        // unescape and UTF-16 conversion to both header values.
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the integer result of UpdateColumnHeader: -3 when no setting
                        // record exists, otherwise whatever UpdateUserSetting returns.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else//不存在
                    {
                        Response.Write("-1");
                    }
                }
                #endregion
            }
        }
        #endregion

        #region private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader) 表格列头名称
        /// <summary>
        /// 表格列头名称
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Result codes: -3 means the user has no saved layout, and any other value comes from
            // UpdateUserSetting.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)//存在 更新
            {
                // A record whose GID is null counts the same as no record.
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose Description matches exactly is renamed.
                    // Descriptions are trimmed when parsed but the old header is not, so
                    // surrounding spaces in the request prevent a match. When nothing matches, the
                    // unchanged layout is still saved.
                    foreach (GridColumnEntity temp in gridEntity.Columns)
                    {
                        if (temp.Description.Equals(tempOldHeader))
                        {
                            temp.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is rebuilt as XML and replaces the stored XML in one
                    // update, so every other column keeps its values.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else//不存在
                {
                    iResult = -3;
                }
            }
            else//不存在
            {
                iResult = -3;
            }
            return iResult;
        }
        #endregion

        #region private string GetUserSettingJson() 得到设置值Json
        /// <summary>
        /// 得到设置值Json
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]} with the columns ordered by Index, or
            // the bare text -3 when the user has no layout.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbUserSetting = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    sbUserSetting.Append("{");
                    sbUserSetting.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sbUserSetting.Append("\"columns\":");

                    int iColumns = 0;
                    StringBuilder sbUserSettingTemp = new StringBuilder();
                    // Walks index values 0 to Count-1 and emits the first column holding each one.
                    // Columns with Index 2, 0, 1 come out in the order 0, 1, 2. A duplicate index
                    // emits only its first column, and an Index of Count or more is never emitted.
                    while (gridEntity.Columns.Count > iColumns)
                    {
                        foreach (GridColumnEntity temp in gridEntity.Columns)
                        {
                            if (temp.Index == iColumns)
                            {
                                StringBuilder sbColumn = new StringBuilder();
                                // Name and description are escaped with JavaScriptStringEncode
                                // because the user can set descriptions through rename.
                                sbColumn.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(temp.Name) + "\",");
                                sbColumn.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(temp.Description) + "\",");
                                sbColumn.Append("\"index\":" + temp.Index.ToString() + ",");
                                sbColumn.Append("\"width\":" + temp.Width.ToString() + ",");
                                // VisibleState is written as the stored integer, not as a JSON
                                // boolean.
                                sbColumn.Append("\"visible\":" + temp.VisibleState.ToString());
                                sbUserSettingTemp.Append(sbColumn.ToString()+"},");
                                break;
                            }
                        }
                        iColumns++;
                    }
                    string strTemp = sbUserSettingTemp.ToString().Trim();
                    // Every column object ends with a comma, so the last one is trimmed. With no
                    // columns this gives "columns":[].
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    }
                    strTemp = "[" + strTemp + "]";
                    sbUserSetting.Append(strTemp);
                    sbUserSetting.Append("}");
                }
                else//不存在
                {
                    // The -3 marker is sent in place of JSON, so the client has to check for it
                    // before parsing.
                    sbUserSetting.Append("-3");
                }
            }
            else//不存在
            {
                sbUserSetting.Append("-3");
            }
            return sbUserSetting.ToString();
        }
        #endregion

        #region private GridEntity GetSettingXml(string strXml) 得到XML解析
        /// <summary>
        /// 得到XML解析
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Parsing goes by position, not element name: under the root come GID, userid,
            // create-time, columns, group-by and page (page-default, page-pre), and each column
            // holds name, description, index, width, visible. This order must match
            // GetUserSettingXml. A missing node or a bad number or date raises an exception.
            XmlDocument xmld = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmld.LoadXml(strXml);
                gridEntity.GID = xmld.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmld.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // The date is parsed in the current culture, matching the DateTime.ToString used
                // when it is written back.
                gridEntity.CreateTime = DateTime.Parse(xmld.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> listColumn = new List<GridColumnEntity>();
                int iCount = xmld.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmld.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    listColumn.Add(gridColumnEntity);
                }
                gridEntity.Columns = listColumn;
                // PagePreCount, read from the second page child, is the value GetUserSettingJson
                // sends as "show".
                gridEntity.GroupBy = xmld.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmld.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmld.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion

        #region private int GetPageInfo() 得到页码信息
        /// <summary>
        /// 得到页码信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder gridView = new StringBuilder();
            // This count uses the same filter as the list query, so the reported total matches the
            // rows that can be paged through.
            string tempSql = string.Format("SELECT COUNT(*) FROM code_goods WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            int iALLCount = logDA.GetPageTotal(tempSql);
            return iALLCount;
        }
        #endregion

        #region private string GetLogContent(int tempShowPage, int tempCurPage) 得到表格信息
        /// <summary>
        /// 得到表格信息
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder gridView = new StringBuilder();
            string tempSql = "";
            string tempTop = "";
            string tempAllTop = "";
            // Paging works by exclusion. Page 1 takes TOP n by GOODNAME. Page p skips the GIDs of
            // the first n*(p-1) filtered rows and takes the next TOP n. With n=20 and p=3, the top
            // 40 are skipped and rows 41 to 60 are returned.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // ISSTOP is shown as '是' when it equals 'True' and empty otherwise. The
                    // GoodsTypeGID column holds the type name looked up from code_goodsType, not
                    // the GID.
                    tempSql = string.Format("SELECT {0} GID,(case ISSTOP when 'True' then '是' else '' end) as ISSTOP,GoodsTypeGID=(select top 1 GoodsTypeName from code_goodsType where gid=code_goods.GoodsTypeGID),GOODCODE,GOODNAME,ARRATE,APRATE,AROUTRATE,APOUTRATE FROM code_goods WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY GOODNAME ", "top " + tempShowPage);
                }
                else
                {
                    tempAllTop = "top " + (tempShowPage * (tempCurPage - 1));
                    tempTop = "top " + tempShowPage;
                    // The filter is applied both inside the NOT IN subquery and to the outer rows,
                    // so the skipped set and the rows taken come from the same filtered,
                    // GOODNAME-ordered list.
                    tempSql = string.Format("SELECT GID,(case ISSTOP when 'True' then '是' else '' end) as ISSTOP,GoodsTypeGID=(select top 1 GoodsTypeName from code_goodsType where gid=A.GoodsTypeGID),GOODCODE,GOODNAME,ARRATE,APRATE,AROUTRATE,APOUTRATE FROM (SELECT {1} * FROM code_goods WHERE GID NOT IN (SELECT {0} GID FROM code_goods where 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY GOODNAME) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY GOODNAME) AS A", tempAllTop, tempTop);
                }
            }
            else
            {
                // WHERE 1<0 returns no rows but the same columns, so a missing page size or page
                // number still produces valid output.
                tempSql = " SELECT GID,(case ISSTOP when 'True' then '是' else '' end) as ISSTOP,GoodsTypeGID=(select top 1 GoodsTypeName from code_goodsType where gid=code_goods.GoodsTypeGID),GOODCODE,GOODNAME,ARRATE,APRATE,AROUTRATE,APOUTRATE FROM code_goods WHERE 1<0";
            }

            // The result is reordered to the user's saved column order before being written.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(tempSql).Tables[0]);
            // Output shape is {rows:[{id:"GID",data:["v1","v2",...]},...]} with unquoted keys.
            // Column 0 supplies the id and the remaining columns fill data.
            gridView.Append("{");
            gridView.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                gridView.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                gridView.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // Only the last value in a row has no trailing comma, which keeps the array
                    // well formed.
                    if (j == dt.Columns.Count - 1)
                    {
                        gridView.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        gridView.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // Row objects are joined by commas, none after the last. An empty table gives
                // {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    gridView.Append("]}");
                }
                else
                {
                    gridView.Append("]},");
                }
            }
            gridView.Append("]");
            gridView.Append("}");
            return gridView.ToString();
        }
        #endregion

        #region private string GetSeaExGOODCODEInfoBusinessListGridSource() 得到搜索框里的列表
        /// <summary>
        /// Builds rows that carry a userdata object keyed by column name next to the data array. On
        /// this COUNT(*) query the table has one row and one column, so the j loop never runs and
        /// the result is {rows:[{id:"N",userdata:{},data:[]}]}.
        /// </summary>
        private string GetSeaExGOODCODEInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder gridView = new StringBuilder();
            StringBuilder userData = new StringBuilder();
            StringBuilder data = new StringBuilder();
            string tempSql = string.Format("SELECT COUNT(*) FROM code_goods WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            DataTable dt = logDA.GetExcuteSql(tempSql).Tables[0];
            gridView.Append("{");
            gridView.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                gridView.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                userData.Append("userdata:{");
                data.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        userData.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        data.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userData.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        data.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }

                }
                userData.Append("}");
                data.Append("]");
                gridView.Append(userData.ToString() + ",");
                gridView.Append(data);
                if (i == dt.Rows.Count - 1)
                {
                    gridView.Append("}");
                }
                else
                {
                    gridView.Append("},");
                }
            }
            gridView.Append("]");
            gridView.Append("}");
            return gridView.ToString();
        }
        #endregion

        #region private DataTable GetSqlDataIndex(DataTable tempTable) 依据用户设置排序显示
        /// <summary>
        /// 依据用户设置排序显示
        /// </summary>
        /// <param name="tempTable">查询对应的表格</param>
        /// <returns>依据用户设置返回排序后的</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a new table that starts with the key column, then adds query columns in saved
            // Index order, matched by Name to query column names. Query columns not named in the
            // layout are left out. With no layout the input table is returned unchanged.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder userSettingJson = new StringBuilder();
            DataTable resultTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int iColumns = 0;
                    StringBuilder sbUserSettingTemp = new StringBuilder();
                    // The key column always comes first, because GetLogContent reads column 0 as
                    // the row id.
                    resultTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    int k = 0;
                    // One empty row is created for each source row first, so later columns can be
                    // filled by row position k.
                    for (; k < tempTable.Rows.Count; k++)
                    {
                        DataRow row = resultTable.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        resultTable.Rows.Add(row);
                    }

                    while (gridEntity.Columns.Count > iColumns)
                    {
                        foreach (GridColumnEntity temp in gridEntity.Columns)
                        {
                            if (temp.Index == iColumns)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(temp.Name))//相等
                                    {
                                        resultTable.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        // k is reset for each added column, so values are copied
                                        // row by row in the same order.
                                        k = 0;
                                        for (; k < tempTable.Rows.Count; k++)
                                        {
                                            resultTable.Rows[k][tempTable.Columns[i].ColumnName] = tempTable.Rows[k][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column with the current index is used. If
                                // its Name matches no query column, that index adds nothing. Two
                                // layout columns with the same Name make Columns.Add throw.
                                break;
                            }
                        }
                        iColumns++;
                    }
                }
                else//不存在
                {
                    return tempTable;
                }
            }
            else//不存在
            {
                return tempTable;
            }
            return resultTable;
        }
        #endregion

        #region private XmlDocument GetUserSettingXml(GridEntity gridEntity) 得到用户设置XML
        /// <summary>
        /// 得到用户设置XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in exactly the order GetSettingXml reads them by position. No XML
            // declaration is added, so the root stays at ChildNodes[0].
            XmlDocument xmld = new XmlDocument();

            //建立元素
            XmlElement user_settings = xmld.CreateElement("user-settings");
            XmlElement gid = xmld.CreateElement("GID");
            gid.InnerText = gridEntity.GID;
            user_settings.AppendChild(gid);
            XmlElement userid = xmld.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            user_settings.AppendChild(userid);
            XmlElement create_time = xmld.CreateElement("create-time");
            // CreateTime is written with the current culture's format, which DateTime.Parse in
            // GetSettingXml reads back.
            create_time.InnerText = gridEntity.CreateTime.ToString();
            user_settings.AppendChild(create_time);
            XmlElement columns = xmld.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                //建立元素
                XmlElement column = xmld.CreateElement("column");
                XmlElement name = xmld.CreateElement("name");
                name.InnerText = gridColumnEntity.Name;
                column.AppendChild(name);
                XmlElement description = xmld.CreateElement("description");
                description.InnerText = gridColumnEntity.Description;
                column.AppendChild(description);
                XmlElement index = xmld.CreateElement("index");
                index.InnerText = gridColumnEntity.Index.ToString();
                column.AppendChild(index);
                XmlElement width = xmld.CreateElement("width");
                width.InnerText = gridColumnEntity.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = xmld.CreateElement("visible");
                visible.InnerText = gridColumnEntity.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            user_settings.AppendChild(columns);
            XmlElement group_by = xmld.CreateElement("group-by");
            group_by.InnerText = gridEntity.GroupBy;
            user_settings.AppendChild(group_by);
            XmlElement page = xmld.CreateElement("page");
            XmlElement page_default = xmld.CreateElement("page-default");
            page_default.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(page_default);
            XmlElement page_pre = xmld.CreateElement("page-pre");
            page_pre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(page_pre);
            user_settings.AppendChild(page);
            //添加元素
            xmld.AppendChild(user_settings);
            return xmld;
        }
        #endregion
    }
}
