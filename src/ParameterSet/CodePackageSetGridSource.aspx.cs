/*
 * Serves a grid page over the code_package table, answering each request according to the "handle"
 * query value. "setting" returns this user's saved column layout as JSON. "page" returns the
 * filtered row count. "list" returns one page of rows as grid JSON, with columns ordered by that
 * layout. "rename" changes a column's caption in the stored layout. The layout is read from and
 * written to an XML string held by UserSettingDA. GetSettingXml and GetUserSettingXml must agree
 * on element order, because reading is purely positional. An optional CEXPLAIN search builds one
 * SQL filter clause in ViewState, and both the count and list queries append it, so page counts
 * match the listed rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using System.Xml;
using System.Text;

namespace CalbeRo.ParameterSet
{
    public class CodePackageSetGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Passed with the user ID to every settings lookup in this class, so changing it points
        /// all of them at a different settings record.
        /// </summary>
        string strType = "38";
        int iCurrentPage;
        int iShowPage;
        string strHandle;
        string strOldHeader;
        string strNewHeader;
        /// <summary>
        /// Used to decode the CEXPLAIN search text; the rename branch declares a local encoder of
        /// the same name that hides this field.
        /// </summary>
        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

        /// <summary>
        /// Reads the session user and query values, builds the search filter, then writes exactly
        /// one response body chosen by the handle; with no handle nothing is written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // The return keeps the rest of the method from running with an empty user ID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased here, so handle values match regardless of the caller's casing.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // When cur_page or show_page is absent the field stays 0, which GetLogContent treats
            // as a request for all rows; a non-numeric value makes int.Parse throw.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // Reset on every request, so the filter comes only from this request's query string
            // and never from an earlier search.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["CEXPLAIN"] != null && Request.QueryString["CEXPLAIN"].ToString().Trim() !="")
            {
                string content = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["CEXPLAIN"].ToString().Trim())));
                // Doubling quotes keeps the search text inside the SQL string literal, e.g. a'b
                // becomes a''b.
                content = content.Replace("'", "''");
                // For CEXPLAIN=abc this appends " and ([CEXPLAIN] like '%abc%' or PKGS like
                // '%abc%')", so a row matches when either column contains the text.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and ([CEXPLAIN] like '%" + content + "%' or PKGS like '%" + content + "%')";
            }  
            string strInfo = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strInfo = "-2";
                    }
                }
                // strHandle holds a single value, so at most one of these branches writes to the
                // response.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The count is written as plain text so the client can work out the number of
                    // pages.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Note the argument order: page size first, then current page.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                  
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        // Both headers are decoded the same way as the CEXPLAIN search text before
                        // being compared with stored descriptions.
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1"); //需要参数没有赋值
                    }
                }
            }
            else
            {
                strInfo = "-1";
            }
        }

        /// <summary>
        /// Returns UpdateUserSetting's result on success, or -3 when the user has no settings
        /// record or the record has a null GID.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description equals the old header exactly is
                    // renamed; if none matches, the unchanged layout is still written back.
                    foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                    {
                        if (gridColumn.Description.Equals(tempOldHeader))
                        {
                            gridColumn.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is re-serialised, so the stored XML always takes the
                    // element order that GetSettingXml expects.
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
        /// Produces {"show":N,"columns":[...]}, where N is the saved rows-per-page value and each
        /// column carries name, description, index, width and visible. Without a usable settings
        /// record it returns the bare text -3 instead of JSON.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder stringBuilder = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    stringBuilder.Append("{");
                    stringBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    stringBuilder.Append("\"columns\":");
                    int iIndex = 0;
                    StringBuilder stringBuilderColums = new StringBuilder();
                    // Emits columns sorted by their Index value rather than by storage order. For
                    // stored indexes {2,0,1} the passes for 0, 1 and 2 output them in that order.
                    // A column whose Index lies outside 0..Count-1 is never output, and for a
                    // duplicate index only the first such column is.
                    while (gridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == iIndex)
                            {
                                StringBuilder item_sb = new StringBuilder();
                                item_sb.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                item_sb.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                item_sb.Append("\"index\":" + item.Index.ToString() + ",");
                                item_sb.Append("\"width\":" + item.Width.ToString() + ",");
                                item_sb.Append("\"visible\":" + item.VisibleState.ToString());
                                stringBuilderColums.Append(item_sb.ToString() + "},");
                                break;
                            }
                        }
                        iIndex++;
                    }
                    string temp = stringBuilderColums.ToString().Trim();
                    // Every entry ends with a comma, so the last one is cut off; with no columns
                    // the array becomes [].
                    if (temp.EndsWith(","))
                    {
                        temp = temp.Substring(0, temp.Length - 1);
                    }
                    temp = "[" + temp + "]";
                    stringBuilder.Append(temp);
                    stringBuilder.Append("}");
                }
                else
                {
                    stringBuilder.Append("-3");
                }
            }
            else
            {
                stringBuilder.Append("-3");
            }
            return stringBuilder.ToString();
        }


        /// <summary>
        /// Reads the layout XML by child position, not by element name: the root's children must be
        /// GID, userid, create-time, columns, group-by and page, in that order. Each column's
        /// children must be name, description, index, width and visible. Moving any element breaks
        /// the mapping.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading the text does not fetch any external resource it refers
            // to.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // ChildNodes[0] is the root element because GetUserSettingXml writes no XML
                // declaration ahead of it.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> _Columns = new List<GridColumnEntity>();
                // Each child of the fourth root element becomes one GridColumnEntity; index, width
                // and visible must parse as integers or the whole read fails.
                int iCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumon = new GridColumnEntity();
                    gridColumon.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumon.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumon.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumon.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumon.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    _Columns.Add(gridColumon);
                }
                gridEntity.Columns = _Columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first and page-pre second; page-pre becomes
                // PagePreCount, which GetUserSettingJson reports as "show".
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse failure reaches the caller as an exception, so no half-filled entity
                // is ever returned.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// Counts rows with the same ViewState filter that GetLogContent uses, so the total matches
        /// the rows that can be listed.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            string strSql = string.Format("SELECT COUNT(*) FROM code_package WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + "");
            int iTotal = logDA.GetPageTotal(strSql);
            return iTotal;
        }

        /// <summary>
        /// Fetches GID, PKGS, CEXPLAIN and EDICODE ordered by PKGS, reorders the columns by the
        /// user's layout, and serialises the rows as grid JSON.
        /// </summary>
        private string GetLogContent(int tempShowPage,int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            #region
           
            string strSql = "";
            string topTemp1 = "";
            string topTemp2 = "";
            // If either value is zero or negative, no paging is applied and every matching row is
            // returned.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs no skipping, so a plain TOP N query is enough.
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT " + "top " + tempShowPage + " " + "GID," +
                       "PKGS,CEXPLAIN,EDICODE FROM code_package WHERE 1=1 "
                       + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY PKGS ");
                }
                else
                {
                    // Skips the rows of earlier pages with NOT IN. For 20 rows per page and page
                    // 3, the inner query takes the first 40 GIDs by PKGS, and the outer query
                    // takes the next 20 rows, 41 to 60. The filter must appear in both the inner
                    // and outer query so that both count the same set of rows.
                    topTemp1 = "top " + (tempShowPage * (tempCurPage - 1));
                    topTemp2 = "top " + (tempShowPage);
                    strSql = string.Format("SELECT GID,PKGS,CEXPLAIN,EDICODE FROM " +
                        "(SELECT {1} * FROM code_package WHERE GID NOT IN (SELECT {0} GID FROM code_package where 1=1 " + this.ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY PKGS) " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY PKGS) AS A", topTemp1, topTemp2);
                }
            }
            else
            {
                strSql = " SELECT GID," +
                     "PKGS,CEXPLAIN,EDICODE FROM code_package WHERE 1=1 "
                     + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY PKGS";
            }
            // GetSqlDataIndex keeps GID as column 0, which the loop below relies on to use it as
            // the row id.
            DataTable logTable = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            // Builds {rows:[{id:"...",data:["...",...]},...]} with unquoted keys; with no rows the
            // result is {rows:[]}.
            stringBuilder.Append("{");
            stringBuilder.Append("rows:[");
            for (int iRow = 0; iRow < logTable.Rows.Count; iRow++)
            {
               
                   stringBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][0].ToString()) + "\",");
                stringBuilder.Append("data:[");
                // Data starts at column 1 so that the id column is not repeated inside data.
                for (int iColumn = 1; iColumn < logTable.Columns.Count; iColumn++)
                {
                    if (iColumn == logTable.Columns.Count - 1)
                    {
                        stringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][iColumn].ToString()) + "\"");
                    }
                    else
                    {
                        stringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][iColumn].ToString()) + "\",");
                    }
                }
                // A comma goes after every row except the last, which keeps the array separators
                // correct without trimming.
                if (iRow == logTable.Rows.Count - 1)
                {
                    stringBuilder.Append("]}");
                }
                else
                {
                    stringBuilder.Append("]},");
                }
            }
            stringBuilder.Append("]");
            stringBuilder.Append("}");
            #endregion
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Runs the filtered COUNT query and serialises its result table in the row format of
        /// GetLogContent. Besides the data array, each row carries a userdata object that maps
        /// column names to values.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            StringBuilder stringUserData = new StringBuilder();
            StringBuilder stringData = new StringBuilder();
          string strSql = string.Format("SELECT COUNT(*) FROM code_package WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() );
           
            DataTable logTable = logDA.GetExcuteSql(strSql).Tables[0];
            stringBuilder.Append("{");
            stringBuilder.Append("rows:[");
            for (int iRow = 0; iRow < logTable.Rows.Count; iRow++)
            {
                stringBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][0].ToString()) + "\",");
                stringUserData.Append("userdata:{");
                stringData.Append("data:[");
                // Each value goes both into userdata, keyed by column name, and into data by
                // position, with the same comma rule used for the last column.
                for (int iColumn = 1; iColumn < logTable.Columns.Count; iColumn++)
                {
                    if (iColumn == logTable.Columns.Count - 1)
                    {
                        stringUserData.Append("\"" + HttpUtility.JavaScriptStringEncode(logTable.Columns[iColumn].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][iColumn].ToString()) + "\"");
                        stringData.Append("\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][iColumn].ToString()) + "\"");
                    }
                    else
                    {
                        stringUserData.Append("\"" + HttpUtility.JavaScriptStringEncode(logTable.Columns[iColumn].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][iColumn].ToString()) + "\",");
                        stringData.Append("\"" + HttpUtility.JavaScriptStringEncode(logTable.Rows[iRow][iColumn].ToString()) + "\",");
                    }
                }
                stringUserData.Append("}");
                stringData.Append("]");
                stringBuilder.Append(stringUserData.ToString() + ",");
                stringBuilder.Append(stringData);
                if (iRow == logTable.Rows.Count - 1)
                {
                    stringBuilder.Append("}");
                }
                else
                {
                    stringBuilder.Append("},");
                }
            }
            stringBuilder.Append("]");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Rebuilds the result table with column 0 first and then the columns named in the user's
        /// layout, in Index order. Columns missing from the layout are dropped, and layout entries
        /// with no matching result column are skipped. For example, with CEXPLAIN at index 0, PKGS
        /// at index 1 and EDICODE absent, the result is GID, CEXPLAIN, PKGS. Without a usable
        /// settings record the table is returned as queried.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder stringBuilder = new StringBuilder();
            DataTable tableTemp = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int iIndex = 0;
                    StringBuilder stringBuilderColums = new StringBuilder();
                    // Column 0 is copied first and unconditionally, so the row id always stays in
                    // position 0.
                    tableTemp.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow row = tableTemp.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tableTemp.Rows.Add(row);
                    }
                    // Uses the same index-ordered pass as GetUserSettingJson, so the grid data and
                    // the column header list come out in the same order.
                    while (gridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == iIndex)
                            {
                                // The search starts at 1 so that a layout entry naming column 0
                                // cannot add it a second time.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        tableTemp.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // All rows already exist from the id copy, so this
                                            // fills one column across the existing rows instead of
                                            // adding new ones.
                                            tableTemp.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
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
            return tableTemp;
        }

        /// <summary>
        /// Builds the settings XML with its children in exactly the positions GetSettingXml reads,
        /// and appends no declaration, so the root stays at ChildNodes[0].
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlEle = xmlDoc.CreateElement("user-settings");

            XmlElement xmlGid = xmlDoc.CreateElement("GID");
            xmlGid.InnerText = gridEntity.GID;
            xmlEle.AppendChild(xmlGid);

            XmlElement xmlUserID = xmlDoc.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlEle.AppendChild(xmlUserID);

            XmlElement xmlCreateTime = xmlDoc.CreateElement("create-time");
            // Written with the default DateTime format, which GetSettingXml reads back with
            // DateTime.Parse.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlEle.AppendChild(xmlCreateTime);

            XmlElement xmlColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement child = xmlDoc.CreateElement("column");
                XmlElement childName = xmlDoc.CreateElement("name");
                childName.InnerText = gridColumnEntity.Name;
                child.AppendChild(childName);
                XmlElement childDescription = xmlDoc.CreateElement("description");
                childDescription.InnerText = gridColumnEntity.Description;
                child.AppendChild(childDescription);
                XmlElement childIndex = xmlDoc.CreateElement("index");
                childIndex.InnerText = gridColumnEntity.Index.ToString();
                child.AppendChild(childIndex);
                XmlElement childWidth = xmlDoc.CreateElement("width");
                childWidth.InnerText = gridColumnEntity.Width.ToString();
                child.AppendChild(childWidth);
                XmlElement childVisible = xmlDoc.CreateElement("visible");
                childVisible.InnerText = gridColumnEntity.VisibleState.ToString();
                child.AppendChild(childVisible);

                xmlColumns.AppendChild(child);
            }
            xmlEle.AppendChild(xmlColumns);

            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlEle.AppendChild(xmlGroupBy);

            // page-default must come before page-pre, since they are read back as child 0 and
            // child 1.
            XmlElement xmlPage = xmlDoc.CreateElement("page");
            XmlElement xmlPageDefault = xmlDoc.CreateElement("page-default");
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlPageDefault);
            XmlElement xmlPageCurrent = xmlDoc.CreateElement("page-pre");
            xmlPageCurrent.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPageCurrent);

            xmlEle.AppendChild(xmlPage);
            xmlDoc.AppendChild(xmlEle);

            return xmlDoc;
        }

    }
}
