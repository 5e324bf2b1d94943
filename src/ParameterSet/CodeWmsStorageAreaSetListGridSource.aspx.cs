/*
 * Answers GET requests for a storage-area list grid and writes text or JSON-style strings straight
 * to the response, chosen by the handle query value. "setting" returns the user's saved column
 * layout, "page" returns the matching row count, "list" returns one page of rows reordered by that
 * layout, and "rename" changes one column caption in the saved layout. The layout is an XML
 * document stored in a user setting keyed by user ID and strType. GetSettingXml reads it by node
 * position and GetUserSettingXml writes it in the same order, so the two must stay aligned. An
 * optional AREANAME filter is built in Page_Load and kept in ViewState["hid_sel"]; both the count
 * and the list queries append it.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;

namespace CalbeRo.ParameterSet
{
    public class CodeWmsStorageAreaSetListGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// The setting type passed with the user ID to every layout lookup and to the rename
        /// update, so all of them read and write the same stored layout.
        /// </summary>
        private string strType = "21";// 保存列表布局到数据库
        /// <summary>
        /// Used only to round-trip decoded query text through UTF-16, which returns the same
        /// string.
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();//UNICODE函数
        /// <summary>
        /// iCurrentPage and iShowPage stay 0 when absent from the query string; a non-numeric value
        /// makes int.Parse throw.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        private String strHandle;
        private string strOldHeader;
        private string strNewHeader;

        protected void Page_Load(object sender, System.EventArgs e)
        {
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
                // The handle is trimmed and lowercased once here, so "LIST" and "list" select the
                // same branch below.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter is reset on every request, so it comes only from this request's AREANAME.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["AREANAME"] != null && Request.QueryString["AREANAME"].ToString().Trim() != "")
            {
                string strWHSEID = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["AREANAME"].ToString().Trim())));
                // Builds a contains-match with single quotes doubled. For example, A'1 becomes "
                // and [AREANAME] like '%A''1%'", which GetPageInfo and GetLogContent append after
                // their own WHERE clause.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and [AREANAME] like '%" + strWHSEID.Replace("'", "''") + "%'";
            }

            string resultStr = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        resultStr = "-2";
                    }
                }
                // The handle values are distinct, so at most one of these branches writes to the
                // response.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // GetPageInfo returns an int, so the response carries its decimal text.
                    Response.Write(GetPageInfo());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The page size comes first, then the page number, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();//UNICODE函数
                        // Both headers are decoded the same way as AREANAME, so escaped non-ASCII
                        // captions match the stored descriptions.
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // Both old_header and new_header are required; if either is missing, the
                        // response is "-1" and nothing is saved.
                        Response.Write("-1");// request参数不足  rename_column_header
                    }
                }
            }
            else
            {
                resultStr = "-1";

            }
        }

        /// <summary>
        /// 保存列表列重命名
        /// </summary>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no stored layout or it has no GID; otherwise it returns
            // whatever UpdateUserSetting reports.
            int result = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose caption equals the old header is renamed. If
                    // none matches, the unchanged layout is still written back.
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The layout is saved again as the full XML text that GetUserSettingXml
                    // produces, so every field read by GetSettingXml is written back.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    result = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                { result = -3; }
            }
            else
            {
                result = -3;
            }
            return result;
        }

        /// <summary>
        /// 通过xml获取用户自定义JSON的LIST布局
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {

            // Produces {"show":n,"columns":[...]}, or the text -3 when the user has no stored
            // layout.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder resultString = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    resultString.Append("{");
                    // "show" carries the per-page count from the layout's page-pre node.
                    resultString.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    resultString.Append("\"columns\":");
                    int i = 0;
                    StringBuilder columnString = new StringBuilder();
                    // Emits columns in Index order 0, 1, 2 and so on up to the column count. For
                    // example, stored indexes 2, 0, 1 come out as 0, 1, 2. A column whose Index
                    // falls outside that range is left out, and for a repeated index only the
                    // first matching column is written.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                StringBuilder strB = new StringBuilder();
                                // Names and captions are JavaScript-string encoded, so quotes or
                                // backslashes in them keep the JSON well formed.
                                strB.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Name) + "\",");
                                strB.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                strB.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                strB.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                // visible is written as the stored integer, not as true or false.
                                strB.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());
                                columnString.Append(strB.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string resultColumn = columnString.ToString().Trim();
                    // Each column object ends with a comma, so the last one is trimmed before the
                    // array is wrapped in brackets.
                    if (resultColumn.EndsWith(","))
                    {
                        resultColumn = resultColumn.Substring(0, resultColumn.Length - 1);
                    }
                    resultColumn = "[" + resultColumn + "]";
                    resultString.Append(resultColumn);
                    resultString.Append("}");
                }
                else
                {
                    resultString.Append("-3");// 没有在系统中配置自定义LIST布局
                }
            }
            else
            {
                resultString.Append("-3");// 没有在系统中配置自定义LIST布局
            }

            return resultString.ToString();
        }

        /// <summary>
        /// 获取列表用户自定义布局XML信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout purely by node position, not by element name: root, then gid,
            // userid, create-time, columns, group-by and page. Each column holds name,
            // description, index, width and visible, in that order.
            XmlDocument ldoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                ldoc.LoadXml(strXml);
                // ChildNodes[0] must be the root element. GetUserSettingXml adds no XML
                // declaration, which keeps the root at position 0.
                gridEntity.GID = ldoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = ldoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // The time is parsed with the current culture, matching the culture-formatted
                // ToString used when the layout is written.
                gridEntity.CreateTime = DateTime.Parse(ldoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnsList = new List<GridColumnEntity>();
                int columnCount = ldoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = ldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = ldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visible must be integers; any other text makes int.Parse
                    // throw, and the exception is rethrown to the caller.
                    gridColumnEntity.Index = int.Parse(ldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(ldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(ldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnsList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnsList;
                gridEntity.GroupBy = ldoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Within the page node, position 0 is the default page size and position 1 is the
                // per-page count.
                gridEntity.DefaultPrePageCount = int.Parse(ldoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(ldoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return gridEntity;
        }

        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder resultString = new StringBuilder();
            // The count uses the same AREANAME filter as the list, so page counts on the client
            // match the rows returned.
            string strSql = string.Format(@"SELECT COUNT(*) FROM wms_storage_area WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            int intResult = logDA.GetPageTotal(strSql);
            return intResult;
        }

        private string GetLogContent(int tempShowPage,int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder resultString = new StringBuilder();
            string strSql = "";
            string strWhere = "";
            string strNotWhere = "";
            // Real paging needs both a page size and a page number greater than zero; otherwise
            // the query below returns no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 is simply the first N rows ordered by AREANAME.
                    strSql = string.Format(@"SELECT {0} GID,STORAGENAME,AREACODE,AREANAME,ACREAGE,ISENABLE=(case ISENABLE when 'True' then '是' when 'False' then '否' end) FROM wms_storage_area WHERE 1 > 0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY AREANAME ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows by GID. With 20 rows per page on page 3, the
                    // inner query takes the top 40 GIDs and the outer query takes the next 20
                    // rows, which are rows 41 to 60. Both queries apply the same filter and
                    // ordering so the skipped rows line up.
                    strNotWhere = "top " + tempShowPage * (tempCurPage - 1);
                    strWhere = "top " + tempShowPage;
                    strSql = string.Format(@"SELECT {0} GID,STORAGENAME,AREACODE,AREANAME,ACREAGE,ISENABLE=(case ISENABLE when 'True' then '是' when 'False' then '否' end) FROM wms_storage_area WHERE GID NOT IN (SELECT {1} GID FROM wms_storage_area  WHERE 1>0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY AREANAME ) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY AREANAME ", strNotWhere, strWhere);
                }
            }
            else
            {
                strSql = " SELECT GID,STORAGENAME,AREACODE,AREANAME,ACREAGE,ISENABLE=(case ISENABLE when 'True' then '是' when 'False' then '否' end) FROM wms_storage_areaD WHERE 1<0 ";
            }

            // The rows are passed through the user's column layout before output, so the data
            // order matches the columns sent by the setting handle.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            // The output uses unquoted keys: {rows:[{id:"...",data:["...",...]},...]}. With no
            // rows it is {rows:[]}.
            resultString.Append("{");
            resultString.Append("rows:[");

            // 数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id, and every later column goes into data in
                // table order.
                resultString.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                resultString.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        resultString.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        resultString.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // A comma is added after each row except the last, so the array closes without a
                // trailing comma.
                if (i == dt.Rows.Count - 1)
                {
                    resultString.Append("]}");
                }
                else
                {
                    resultString.Append("]},");
                }
            }
            resultString.Append("]");
            resultString.Append("}");
            return resultString.ToString();
        }

        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder resultString = new StringBuilder();
            StringBuilder sbUserString = new StringBuilder();
            StringBuilder sbDataString = new StringBuilder();

            string strSql = string.Format(@"SELECT COUNT(*) FROM wms_storage_area WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            DataTable pagTable = logDA.GetExcuteSql(strSql).Tables[0];

            resultString.Append("{");
            resultString.Append("rows:[");

            // 数据
            for (int i = 0; i < pagTable.Rows.Count; i++)
            {
                resultString.Append("{id:\"" + pagTable.Rows[i][0].ToString() + "\",");
                sbUserString.Append(@"userdata:{");
                sbDataString.Append(@"data:[");

                for (int j = 1; j < pagTable.Columns.Count; j++)
                {
                    if (j == pagTable.Columns.Count - 1)
                    {
                        sbUserString.Append("\"" + pagTable.Columns[j].ColumnName + "\":\"" + pagTable.Rows[i][j].ToString() + "\"");
                        sbDataString.Append("\"" + pagTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbUserString.Append("\"" + pagTable.Columns[j].ColumnName + "\":\"" + pagTable.Rows[i][j].ToString() + "\",");
                        sbDataString.Append("\"" + pagTable.Rows[i][j].ToString() + "\",");
                    }

                }
                sbUserString.Append("}");
                sbDataString.Append("]");
                resultString.Append(sbUserString.ToString() + ",");
                resultString.Append(sbDataString);
                if (i == pagTable.Rows.Count - 1)
                {
                    resultString.Append("}");
                }
                else
                {
                    resultString.Append("},");
                }
            }
            resultString.Append("]");
            resultString.Append("}");
            return resultString.ToString();
        }

        /// <summary>
        /// 获取用户自定义布局SQL下的DataTable
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // With no stored layout the query table is returned as is; otherwise a new table is
            // built in layout order.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder resultString = new StringBuilder();
            DataTable resultTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder columnString = new StringBuilder();
                    // The first query column, GID, is always copied first so GetLogContent can
                    // keep using it as the row id.
                    resultTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int c = 0; c < tempTable.Rows.Count; c++)
                    {
                        DataRow dataRow = resultTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[c][tempTable.Columns[0].ColumnName].ToString();
                        resultTable.Rows.Add(dataRow);
                    }
                    // Walks layout indexes from 0 upward. For each one it adds the query column
                    // whose name matches that layout column. Query columns that no layout column
                    // names are dropped, and layout columns with no matching query column are
                    // skipped.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        resultTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int c = 0; c < tempTable.Rows.Count; c++)
                                        {
                                            // Values are copied by converting them to text, so
                                            // DBNull becomes an empty string.
                                            resultTable.Rows[c][tempTable.Columns[j].ColumnName] = tempTable.Rows[c][tempTable.Columns[j].ColumnName].ToString();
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
                    return tempTable;// 没有在系统中配置自定义LIST布局
                }
            }
            else
            {
                return tempTable;// 没有在系统中配置自定义LIST布局
            }

            return resultTable;
        }

        /// <summary>
        /// 获取数据库用户自定义布局XML格式信息
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in exactly the positions GetSettingXml reads, so adding or moving a
            // node here requires the same change there.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement userSettingsNode = xmlDocument.CreateElement("user-settings");

            XmlElement gidNode = xmlDocument.CreateElement("gid");
            gidNode.InnerText = gridEntity.GID;
            userSettingsNode.AppendChild(gidNode);
            XmlElement useridNode = xmlDocument.CreateElement("userid");
            useridNode.InnerText = gridEntity.UserID;
            userSettingsNode.AppendChild(useridNode);
            XmlElement createtimeNode = xmlDocument.CreateElement("create-time");
            // Written in the current culture's date format, which DateTime.Parse in GetSettingXml
            // reads back under the same culture.
            createtimeNode.InnerText = gridEntity.CreateTime.ToString();
            userSettingsNode.AppendChild(createtimeNode);
            XmlElement columnsNode = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement columnNode = xmlDocument.CreateElement("column");
                XmlElement nameNode = xmlDocument.CreateElement("name");
                nameNode.InnerText = gridColumnEntity.Name;
                columnNode.AppendChild(nameNode);
                XmlElement descriptionNode = xmlDocument.CreateElement("description");
                descriptionNode.InnerText = gridColumnEntity.Description;
                columnNode.AppendChild(descriptionNode);
                XmlElement indexNode = xmlDocument.CreateElement("index");
                indexNode.InnerText = gridColumnEntity.Index.ToString();
                columnNode.AppendChild(indexNode);
                XmlElement widthNode = xmlDocument.CreateElement("width");
                widthNode.InnerText = gridColumnEntity.Width.ToString();
                columnNode.AppendChild(widthNode);
                XmlElement visibleNode = xmlDocument.CreateElement("visible");
                visibleNode.InnerText = gridColumnEntity.VisibleState.ToString();
                columnNode.AppendChild(visibleNode);
                columnsNode.AppendChild(columnNode);
            }
            userSettingsNode.AppendChild(columnsNode);
            XmlElement groupbyNode = xmlDocument.CreateElement("group-by");
            groupbyNode.InnerText = gridEntity.GroupBy;
            userSettingsNode.AppendChild(groupbyNode);
            XmlElement pageNode = xmlDocument.CreateElement("page");
            XmlElement pagedefaultNode = xmlDocument.CreateElement("page-default");
            pagedefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pagedefaultNode);
            XmlElement pageSettingNode = xmlDocument.CreateElement("page-pre");
            pageSettingNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pageSettingNode);
            userSettingsNode.AppendChild(pageNode);
            // Appending the root only, with no declaration, keeps it at ChildNodes[0] when the
            // saved text is loaded again.
            xmlDocument.AppendChild(userSettingsNode);

            return xmlDocument;
        }

    }
}
