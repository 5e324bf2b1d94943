/*
 * Answers grid requests with plain text. Page_Load checks the session user, turns the xh, xz and
 * xx search terms into a SQL filter fragment kept in ViewState["hid_sel"], reads the paging values
 * and then acts on the handle query value. "setting" returns the saved grid layout as JSON, "page"
 * returns the filtered container count, "list" returns one page of rows reordered by that layout,
 * and "rename" changes a column caption. The layout is XML in a user setting record found by user
 * id and strType; GetSettingXml reads it by position and GetUserSettingXml writes it back in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.box {
    public partial class BoxGridSource : System.Web.UI.Page {
        /// <summary>
        /// 二级缓存(表示当前页)
        /// </summary>
        private int iCurrentPage;

        /// <summary>
        /// 一级缓存区(表示显示的条数)
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// 请求操作类型
        /// </summary>
        private string strHandle;

        /// <summary>
        /// 当前用户
        /// </summary>
        public string strUserID;

        /// <summary>
        /// 表头名称旧值
        /// </summary>
        private string strOldHeader;

        /// <summary>
        /// 表头名称新值
        /// </summary>
        private string strNewHeader;

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e) {
            // Every handle needs the session user id, since the setting lookups key on it; without
            // it the request is handed to the error page and nothing else runs.
            if (Session["USERID"] != null) {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The handle is trimmed and lowercased here, so the later comparisons also match
            // "List" or " list ".
            if (Request.QueryString["handle"] != null) {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // cur_page and show_page stay 0 when absent; a non-numeric value makes int.Parse throw
            // before any handle runs.
            if (Request.QueryString["cur_page"] != null) {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null) {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter is rebuilt from scratch on every request, and each term appends " and
            // ..." so it can follow the "where 1=1" in the count and list queries.
            ViewState["hid_sel"] = "";

            //查询条件
            //集装箱号
            string strXH = Request["xh"];
            //船公司
            string strXZ = Request["xz"];
            //箱型
            string strXX = Request["xx"];

            if (!string.IsNullOrEmpty(strXH)) {
                // Each value is wrapped in a LIKE '%...%' pattern with single quotes doubled so
                // the text stays inside the string literal; only xh is URL-decoded first. Example:
                // xh = "AB'1" gives " and cntrno like '%AB''1%'".
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and cntrno like '%" + Server.UrlDecode(strXH).Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(strXZ)) {
                // Matches the owner by the client short name looked up in info_client rather than
                // by the stored cntrowner code.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (select shortname from info_client where codename=cntrowner) like '%" + strXZ.Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(strXX)) {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and cntype like '%" + strXX.Replace("'", "''") + "%'";
            }

            string strState = "";

            if (strHandle != null) {
                if (strHandle.Equals("list")) {
                    if (iCurrentPage <= 0 && iShowPage < 0) {
                        strState = "-2";
                    }
                }

                // The handles are tested with separate if statements, but strHandle holds a single
                // lowercased value, so at most one branch writes output.
                if (strHandle.Trim().ToLower().Equals("setting")) {
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page")) {
                    // The count is written as a bare integer with nothing around it.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list")) {
                    // Writes an empty body when either paging value is not positive, because
                    // GetLogContent returns "" in that case.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename")) {
                    // Both headers are required; if either is missing the answer is "-1" instead
                    // of the result of UpdateColumnHeader.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null) {
                        UnicodeEncoding converter = new UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else {
                        Response.Write("-1");
                    }
                }
            }
            else {
                strState = "-1";
            }
        }

        /// <summary>
        /// 修改表头名称
        /// </summary>
        /// <param name="tempOldHeader">旧值</param>
        /// <param name="tempNewHeader">新值</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader) {
            // Returns -3 when the user has no setting record or its GID is null, and otherwise
            // whatever UpdateUserSetting returns.
            int intState = 0;
            UserSettingDA userSto = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSto.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            if (userSettingEntity != null) {
                if (userSettingEntity.GID != null) {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose caption equals the old header is renamed; when
                    // none matches, the unchanged layout is still written back.
                    foreach (GridColumnEntity gridColum in gridEntity.Columns) {
                        if (gridColum.Description.Equals(tempOldHeader)) {
                            gridColum.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The layout is serialised again through GetUserSettingXml so the stored XML
                    // keeps the element order that GetSettingXml expects.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    intState = userSto.UpdateUserSetting(userSettingEntity);
                }
                else {
                    intState = -3;
                }
            }
            else {
                intState = -3;
            }

            return intState;
        }

        /// <summary>
        /// 获取Grid控件个性化设置的Json串
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson() {
            // Produces {"show":PagePreCount,"columns":[...]} from the saved layout, or the bare
            // text -3 when there is no usable setting record.
            UserSettingDA userSto = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSto.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            StringBuilder sbJson = new StringBuilder();

            if (userSettingEntity != null) {
                if (userSettingEntity.GID != null) {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    sbJson.Append("{");
                    sbJson.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sbJson.Append("\"columns\":");

                    #region 组织列信息字符串

                    int i = 0;
                    StringBuilder sbTemp = new StringBuilder();
                    StringBuilder sbInnerTemp;
                    // Emits columns in ascending Index order from 0 to Count-1, taking the first
                    // column that has each index. Example: columns with indexes 2, 0, 1 come out
                    // in the order 0, 1, 2. A column whose index is Count or higher, or a second
                    // column sharing an index, is left out.
                    for (; gridEntity.Columns.Count > i; i++) {
                        foreach (GridColumnEntity column in gridEntity.Columns) {
                            if (column.Index == i) {
                                sbInnerTemp = new StringBuilder();
                                sbInnerTemp.Append("{\"name\":\"" + column.Name + "\",");
                                // The caption goes through JavaScriptStringEncode, so quotes and
                                // backslashes in user-edited text do not end the JSON string.
                                sbInnerTemp.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(column.Description) + "\",");
                                sbInnerTemp.Append("\"index\":" + column.Index.ToString() + ",");
                                sbInnerTemp.Append("\"width\":" + column.Width.ToString() + ",");
                                // VisibleState is written as a bare value without quotes.
                                sbInnerTemp.Append("\"visible\":" + column.VisibleState.ToString());
                                sbTemp.Append(sbInnerTemp.ToString() + "},");
                                break;
                            }
                        }
                    }

                    string strData = sbTemp.ToString().Trim();
                    // Every object was appended with a trailing comma, so the last comma is cut
                    // before the array brackets are added; an empty layout gives "columns":[].
                    if (strData.EndsWith(",")) {
                        strData = strData.Substring(0, strData.Length - 1);
                    }
                    strData = "[" + strData + "]";
                    sbJson.Append(strData);

                    #endregion

                    sbJson.Append("}");
                }
                else {
                    sbJson.Append("-3");
                }
            }
            else {
                sbJson.Append("-3");
            }

            return sbJson.ToString();
        }

        /// <summary>
        /// 返回Xml里面的各个对应的值赋给对应的GridEntity实体
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml) {
            // Reads the layout purely by child position. The root's children are gid, userid,
            // create-time, columns, group-by and page. Each column holds name, description, index,
            // width and an optional visible element, and page holds page-default and then
            // page-pre. Element names are never checked, so reordering the XML misreads it or
            // fails.
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, LoadXml does not fetch external resources referenced
            // by the text.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();

            try {
                xmlDoc.LoadXml(strXml);
                // ChildNodes[0] must be the root element; XML written by GetUserSettingXml has no
                // declaration before the root, so this holds for stored layouts.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the culture-dependent ToString
                // used when the layout is written.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> listColumn = new List<GridColumnEntity>();
                int intColumnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < intColumnCount; i++) {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Columns with only four children leave VisibleState at its default, since the
                    // visible element is read only when a fifth child exists.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                        gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    listColumn.Add(gridColumnEntity);
                }
                gridEntity.Columns = listColumn;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex) {
                // Any load, index or parse failure is passed on to the caller, so a malformed
                // layout makes the whole request fail.
                throw ex;
            }
            return gridEntity;
        }
        public string strgids = "";
        private string strType = "10";

        /// <summary>
        /// 获取集装箱的总记录数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo() {
            LogDA logDa = new LogDA();
            StringBuilder sbSql = new StringBuilder();

            // Counts rows in container_info with the current request's filter appended after
            // "where 1=1"; with no search terms the count covers the whole table.
            sbSql.Append(string.Format("SELECT COUNT(*) FROM container_info where 1=1 "+ ViewState["hid_sel"].ToString().Trim()));

            int iCount = logDa.GetPageTotal(sbSql.ToString());

            return iCount;
        }

        /// <summary>
        /// 获取数据源信息
        /// </summary>
        /// <param name="tempShowPage">一级缓存</param>
        /// <param name="tempCurPage">二级缓存</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage) {
            LogDA logDa = new LogDA();
            StringBuilder sbSql = new StringBuilder();

            string topMax = "";
            string topMin = "";
            string strSql = "";

            // Both paging values must be positive; otherwise no query runs and the caller gets an
            // empty string.
            if (tempShowPage > 0 && tempCurPage > 0) {
                if (tempCurPage == 1) {
                    // Page 1 simply takes the first tempShowPage rows. Of the twelve selected
                    // values cntrid comes first, and it becomes the row id below. The CASE turns
                    // status codes 1 to 7 into text labels, and any other status yields NULL and
                    // so an empty cell.
                    strSql = string.Format("SELECT {0} cntrid,cntrno,(select shortname from info_client where codename=cntrowner)as cntrowner2,cntype,cnsource,convert(varchar(10),buytime,120),convert(varchar(10),rent_begintime,120),convert(varchar(10),rent_endtime,120)," +
                        "(case when status=1 then '可用' when status=2 then '已用' when status=3 then '维修' when status=4 then '停用'  when status=5 then '退租'  when status=6 then '灭失'  when status=7 then '卖出' end),Vessel,Voyage,(select cname from code_disport where portid=position) FROM container_info where 1=1 " + ViewState["hid_sel"].ToString().Trim(), "top " + tempShowPage);
                }
                else {
                    // Later pages skip by exclusion: the inner query drops the first
                    // tempShowPage*(tempCurPage-1) matching ids and takes the next tempShowPage
                    // rows. Example: with 20 per page, page 3 gives "top 40" to skip and "top 20"
                    // to take, so rows 41 to 60 are returned. The filter is applied both inside
                    // the NOT IN subquery and on the outer rows, so both work on the same set.
                    topMax = "top " + (tempShowPage * (tempCurPage - 1));
                    topMin = "top " + tempShowPage;
                    strSql = string.Format("SELECT  cntrid,cntrno,(select shortname from info_client where codename=cntrowner)as cntrowner2,cntype,cnsource,convert(varchar(10),buytime,120),convert(varchar(10),rent_begintime,120),convert(varchar(10),rent_endtime,120),(case when status=1 then '可用' when status=2 then '已用' when status=3 then '维修' when status=4 then '停用' when status=5 then '退租'  when status=6 then '灭失'  when status=7 then '卖出' end),Vessel,Voyage,(select cname from code_disport where portid=position) FROM (SELECT {1} * FROM container_info WHERE Cntrid NOT IN (SELECT {0} Cntrid FROM container_info where 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ) " + ViewState["hid_sel"].ToString().Trim() + ") AS A ", topMax, topMin);
                }
            }
            else {
                return "";
            }

            // The raw result is reordered and trimmed to the user's saved columns before output;
            // column 0 stays first either way.
            DataTable tblData = GetSqlDataIndex(logDa.GetExcuteSql(strSql).Tables[0]);

            sbSql.Append("{");
            // The keys rows, id and data are written without quotes, so the output is a JavaScript
            // object literal rather than strict JSON.
            sbSql.Append("rows:[");
            for (int i = 0; i < tblData.Rows.Count; i++) {
                // Column 0 becomes the row id and is not repeated in the data array.
                sbSql.Append("{id:\"" + tblData.Rows[i][0].ToString() + "\",");
                sbSql.Append("data:[");
                // Every data array starts with a constant "0" cell ahead of the real values.
                sbSql.Append("\"0\",");

                for (int j = 1; j < tblData.Columns.Count; j++) {
                    if (j == tblData.Columns.Count - 1) {
                        sbSql.Append("\"" + HttpUtility.JavaScriptStringEncode(tblData.Rows[i][j].ToString()) + "\"");
                    }
                    else {
                        sbSql.Append("\"" + HttpUtility.JavaScriptStringEncode(tblData.Rows[i][j].ToString()) + "\",");
                    }
                }

                // Only the last row omits the trailing comma; with no rows the result is
                // {rows:[]}.
                if (i == tblData.Rows.Count - 1) {
                    sbSql.Append("]}");
                }
                else {
                    sbSql.Append("]},");
                }
            }
            sbSql.Append("]");
            sbSql.Append("}");

            return sbSql.ToString();
        }

        /// <summary>
        /// 输出带userdata的Json格式的信息
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource() {
            // Builds rows that carry both a userdata object mapping column name to value and a
            // data array. The query here is the count query, whose single column leaves the inner
            // loop empty. The output is one row whose id is the count, with userdata:{} and
            // data:[].
            LogDA logDa = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            StringBuilder sbdata = new StringBuilder();
            StringBuilder sbList = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM container_info where 1=1 "+ ViewState["hid_sel"].ToString().Trim());
            DataTable tblData = logDa.GetExcuteSql(strSql).Tables[0];
            sbSql.Append("{");
            sbSql.Append("rows:[");
            for (int i = 0; i < tblData.Rows.Count; i++) {
                sbSql.Append("{id:\"" + tblData.Rows[i][0].ToString() + "\",");
                sbdata.Append("userdata:{");
                sbList.Append("data:[");

                for (int j = 1; j < tblData.Columns.Count; j++) {
                    if (j == tblData.Columns.Count - 1) {
                        sbdata.Append("\"" + tblData.Columns[j].ColumnName + "\":\"" + tblData.Rows[i][j].ToString() + "\"");
                        sbList.Append("\"" + tblData.Rows[i][j].ToString() + "\"");
                    }
                    else {
                        sbdata.Append("\"" + tblData.Columns[j].ColumnName + "\":\"" + tblData.Rows[i][j].ToString() + "\",");
                        sbList.Append("\"" + tblData.Rows[i][j].ToString() + "\",");
                    }
                }
                sbdata.Append("}");
                sbList.Append("]");
                sbSql.Append(sbdata.ToString() + ",");
                sbSql.Append(sbList);

                if (i == tblData.Rows.Count - 1) {
                    sbSql.Append("}");
                }
                else {
                    sbSql.Append("},");
                }
            }
            sbSql.Append("]");
            sbSql.Append("}");

            return sbSql.ToString();
        }

        /// <summary>
        /// 获取用户配置的列的顺序信息及是否显示
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable) {
            // Returns the source table untouched when there is no setting record or its GID is
            // null. Otherwise it builds a new table holding column 0 plus only the columns named
            // in the layout, in layout Index order.
            UserSettingDA userSto = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSto.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            StringBuilder sbTemp = new StringBuilder();
            DataTable tblData = new DataTable();

            if (userSettingEntity != null) {
                if (userSettingEntity.GID != null) {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int i = 0;

                    sbTemp = new StringBuilder();

                    // Column 0 and all rows are copied first, so every later column can fill the
                    // existing rows by position k.
                    tblData.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int k = 0; k < tempTable.Rows.Count; k++) {
                        DataRow dr = tblData.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        tblData.Rows.Add(dr);
                    }

                    // Uses the same ordering walk as GetUserSettingJson: for each index from 0,
                    // the first layout column with that index is matched by name against source
                    // columns from 1 on. A layout name with no matching source column adds
                    // nothing, and source columns absent from the layout are dropped.
                    for (; gridEntity.Columns.Count > i; i++) {
                        foreach (GridColumnEntity column in gridEntity.Columns) {
                            if (column.Index == i) {
                                // A column's VisibleState is not consulted here, so visibility
                                // does not affect which columns are copied.
                                for (int j = 1; j < tempTable.Columns.Count; j++) {
                                    if (tempTable.Columns[j].ColumnName.Equals(column.Name)) {
                                        tblData.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (int k = 0; k < tempTable.Rows.Count; k++) {
                                            tblData.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else {
                    return tempTable;
                }
            }
            else {
                return tempTable;
            }

            return tblData;
        }

        /// <summary>
        /// 组织GridEntity实体XML数据
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity) {
            // Writes the layout in the exact element order GetSettingXml reads by position, always
            // including the visible element. It adds no XML declaration, so the root stays
            // ChildNodes[0].
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xeRoot = xmlDoc.CreateElement("user-settings");

            XmlElement xeGid = xmlDoc.CreateElement("gid");
            xeGid.InnerText = gridEntity.GID;
            xeRoot.AppendChild(xeGid);

            XmlElement xeUserId = xmlDoc.CreateElement("userid");
            xeUserId.InnerText = gridEntity.UserID;
            xeRoot.AppendChild(xeUserId);

            XmlElement xeCreateTime = xmlDoc.CreateElement("create-time");
            // CreateTime is written in the current culture's default format, which DateTime.Parse
            // in GetSettingXml reads back.
            xeCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xeRoot.AppendChild(xeCreateTime);

            XmlElement xeColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns) {
                XmlElement xeColumn = xmlDoc.CreateElement("column");

                XmlElement xeName = xmlDoc.CreateElement("name");
                xeName.InnerText = column.Name;
                xeColumn.AppendChild(xeName);

                XmlElement xeDescription = xmlDoc.CreateElement("description");
                xeDescription.InnerText = column.Description;
                xeColumn.AppendChild(xeDescription);

                XmlElement xeIndex = xmlDoc.CreateElement("index");
                xeIndex.InnerText = column.Index.ToString();
                xeColumn.AppendChild(xeIndex);

                XmlElement xeWidth = xmlDoc.CreateElement("width");
                xeWidth.InnerText = column.Width.ToString();
                xeColumn.AppendChild(xeWidth);

                XmlElement xeVisible = xmlDoc.CreateElement("visible");
                xeVisible.InnerText = column.VisibleState.ToString();
                xeColumn.AppendChild(xeVisible);

                xeColumns.AppendChild(xeColumn);
            }
            xeRoot.AppendChild(xeColumns);

            XmlElement xeGroupBy = xmlDoc.CreateElement("group-by");
            xeGroupBy.InnerText = gridEntity.GroupBy;
            xeRoot.AppendChild(xeGroupBy);

            // page-default must stay before page-pre, since the reader takes child 0 as
            // DefaultPrePageCount and child 1 as PagePreCount.
            XmlElement xePage = xmlDoc.CreateElement("page");

            XmlElement xeDefaultPage = xmlDoc.CreateElement("page-default");
            xeDefaultPage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xePage.AppendChild(xeDefaultPage);
            XmlElement xePrePage = xmlDoc.CreateElement("page-pre");
            xePrePage.InnerText = gridEntity.PagePreCount.ToString();
            xePage.AppendChild(xePrePage);

            xeRoot.AppendChild(xePage);

            xmlDoc.AppendChild(xeRoot);

            return xmlDoc;
        }
    }
}
