/*
 * Serves a company grid through query-string requests: the handle parameter selects one of four
 * responses, namely the user's saved column layout, the count of active companies, one page of
 * company rows, or a column-header rename. The column layout is an XML document stored per user
 * under the fixed strType key. GetSettingXml reads that document by element position, and
 * GetUserSettingXml writes it back in the same order, so the two must stay in step. On the list
 * path a paged SQL query runs first, then GetSqlDataIndex reorders and filters its columns by the
 * layout, and the rows are written out as a JavaScript object literal. Requests with no USERID in
 * session are transferred to an error page.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Collections.Generic;
using CalbeRo.Models;
using System.Xml;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;
namespace CalbeRo.Shipping
{
    public partial class CompanysGridSource : System.Web.UI.Page
    {

        /// <summary>
        /// 1-based page number taken from cur_page. It stays 0 when the parameter is absent, and
        /// GetLogContent then returns no rows.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page taken from show_page. Like iCurrentPage, it stays 0 when the parameter is
        /// absent.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Setting-type key passed with the user ID to every UserSettingDA lookup. This keeps the
        /// layout reads and the rename write on the same stored record.
        /// </summary>
        private string strType = "10";
        private string strHandle;
        /// <summary>
        /// Trimmed session USERID. It is set at the start of Page_Load, before any handler reads
        /// it.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Header texts for the rename handle, held after their escape sequences have been
        /// unescaped.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check comes first because every handler below looks up the layout by
            // strUserID.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The handle is trimmed and lower-cased, so both "List" and " list " select the list
            // handler. A missing or unknown handle writes nothing.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Int32.Parse throws on non-numeric text. An absent parameter leaves the field at
                // 0.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (strHandle != null)
            {
                // These are separate if statements, but the values differ, so at most one of them
                // matches a request.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The total is written as plain decimal text, e.g. 57 for 57 active companies.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null
                        && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encode = new UnicodeEncoding();

                        strOldHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 means old_header or new_header was missing. The update itself reports
                        // -3 or the data-access result instead.
                        Response.Write("-1");
                    }
                }
            }
        }
        /// <summary>
        /// 更新列标题
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int result = 0;
            UserSettingDA dataAccess = new UserSettingDA();
            // -3 is returned both when no setting row exists and when the row has no GID.
            // GetUserSettingJson writes the same code for the same two cases.
            UserSettingEntity userSettingEntity = dataAccess.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    //将列的标题值进行修改
                    foreach (GridColumnEntity col in gridEntity.Columns)
                    {
                        // Only the first column whose Description exactly equals the old text is
                        // renamed, and the comparison is case-sensitive. If nothing matches, the
                        // layout is still saved unchanged.
                        if (col.Description.Equals(tempOldHeader))
                        {
                            col.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The layout is rebuilt from the entity by GetUserSettingXml, so only the
                    // fields GetSettingXml read are carried back into storage.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    // The value UpdateUserSetting reports is written to the response as-is.
                    result = dataAccess.UpdateUserSetting(userSettingEntity);
                }
                else//没有配置信息
                {
                    result = -3;
                }
            }
            else//没有配置信息
            {
                result = -3;
            }
            return result;
        }
        /// <summary>
        /// 取得用户列配置的 json 数据
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA dataAccess = new UserSettingDA();
            UserSettingEntity userSettingEntity = dataAccess.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            StringBuilder strUserSetting = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    strUserSetting.Append("{");
                    // "show" carries PagePreCount, the page-pre value of the layout, not
                    // page-default.
                    strUserSetting.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strUserSetting.Append("\"columns\":");
                    //动态创建 json 格式的数据

                    int k = 0;

                    StringBuilder columnJson = new StringBuilder();

                    // Columns are emitted in Index order: for each k from 0 to Count-1, the first
                    // column with Index k is taken. With Indexes 2,0,1 the output order is the
                    // columns holding 0,1,2. With Indexes 0,0,2 only the first 0 and the 2 appear,
                    // because no column has Index 1 and the second 0 is never reached.
                    while (gridEntity.Columns.Count > k)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == k)
                            {
                                StringBuilder OneColumn = new StringBuilder();

                                // Name and description pass through JavaScriptStringEncode, so
                                // quotes and backslashes cannot end the string literal early.
                                // Index, width and visible are written unquoted.
                                OneColumn.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(column.Name) + "\",");
                                OneColumn.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(column.Description) + "\",");
                                OneColumn.Append("\"index\":" + column.Index.ToString() + ",");
                                OneColumn.Append("\"width\":" + column.Width.ToString() + ",");
                                OneColumn.Append("\"visible\":" + column.VisibleState.ToString() + "");
                                columnJson.Append(OneColumn.ToString() + "},");

                                break;
                            }
                        }
                        k++;
                    }
                    string tempColumnJson = columnJson.ToString().Trim();
                    // Each column object is followed by a comma, so the last one is trimmed off.
                    // With no matching columns the array is written as [].
                    if (tempColumnJson.EndsWith(","))
                    {
                        tempColumnJson = tempColumnJson.Substring(0, tempColumnJson.Length - 1);
                    }
                    tempColumnJson = "[" + tempColumnJson + "]";
                    //构建 json 格式数据
                    strUserSetting.Append(tempColumnJson);
                    strUserSetting.Append("}");
                }
                else//没有配置信息
                {
                    // When no layout exists, -3 is written instead of an object, and the caller
                    // has to tell it apart from JSON.
                    strUserSetting.Append("-3");
                }
            }
            else//没有配置信息
            {
                strUserSetting.Append("-3");
            }
            return strUserSetting.ToString();
        }
        /// <summary>
        /// 解析配置 XML。
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver keeps the parser from fetching any external DTD or entity that
            // the stored XML refers to.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();

            try
            {
                // Malformed XML, a missing positional child, or a non-numeric index, width or page
                // value throws. The exception reaches the caller.
                xmlDoc.LoadXml(strXml);
                
                // Fields are read by child position under the root, not by element name. The order
                // is gid, userid, create-time, columns, group-by, then page holding page-default
                // and page-pre, which is the order GetUserSettingXml writes. ChildNodes[0] is the
                // root only when the text has no XML declaration or leading comment.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, and so does the CreateTime.ToString()
                // that wrote the value. The round trip therefore relies on both running under the
                // same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                int total = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < total; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();

                    // Within each column element the children are, in order, name, description,
                    // index, width and, optionally, visible.
                    gridColumn.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Visible is optional. When a column has only four children, VisibleState
                    // keeps whatever value a new GridColumnEntity starts with.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumn.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(gridColumn);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 获取公司信息记录总数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA dataAccess = new LogDA();

            // Counts only rows where both flags are 'False', the same filter the list queries use.
            // The count therefore matches the rows GetLogContent can page through.
            string strSql = string.Format("SELECT COUNT(*) FROM company where ISDELETED='False' and ISDISABLE='False'");

            int totalCount = dataAccess.GetPageTotal(strSql);
            return totalCount;
        }
        /// <summary>
        /// 获取公司信息记录
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA dataAccess = new LogDA();

            string strSql = "";

            string celTopCount = "";
            string subTopCount = "";

            // Both page size and page number must be positive. Otherwise the 1<0 query returns the
            // company columns with no rows, which produces {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {

                if (tempCurPage == 1)
                {
                    // Page 1 needs no skipping, so it simply takes the first tempShowPage rows by
                    // CODENAME descending.
                    strSql = string.Format("SELECT {0} GID,CODENAME,[NAME],FULLNAME,OFFICEPHONE,FAX FROM company where ISDELETED='False' and ISDISABLE='False' ORDER BY CODENAME DESC", "top " + tempShowPage.ToString());
                }
                else
                {
                    // For later pages, the inner TOP selects the GIDs of all earlier pages, and
                    // the middle query takes the next TOP rows from the rest. For show_page 20 and
                    // cur_page 3, the first 40 GIDs are excluded and the next 20 are taken, i.e.
                    // rows 41 to 60.
                    celTopCount = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
                    subTopCount = "top " + tempShowPage.ToString();

                    strSql = string.Format("SELECT GID,CODENAME,[NAME],FULLNAME,OFFICEPHONE,FAX FROM (SELECT {1} * FROM company WHERE GID NOT IN (SELECT {0} GID FROM company where ISDELETED='False' and ISDISABLE='False' ORDER BY CODENAME DESC ) and ISDELETED='False' and ISDISABLE='False' ORDER BY CODENAME DESC) AS A  where ISDELETED='False' and ISDISABLE='False'", celTopCount, subTopCount);
                }
            }
            else
            {
                strSql = "SELECT GID,CODENAME,[NAME],FULLNAME,OFFICEPHONE,FAX FROM company where 1<0";
            }
            // GetSqlDataIndex reorders the columns by the user's layout. Column 0 (GID) stays
            // first and is used below as the row id.
            DataTable dt = GetSqlDataIndex(dataAccess.GetExcuteSql(strSql).Tables[0]);


            StringBuilder totalInfo = new StringBuilder();

            totalInfo.Append("{");

            // The output is a JavaScript object literal with unquoted rows, id and data keys, not
            // strict JSON. Each row is {id:"...",data:[...]}, with the remaining columns written
            // as encoded, quoted strings.
            totalInfo.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                totalInfo.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                totalInfo.Append("data:[");

                // data starts at column 1 because column 0 already became the id. No comma is
                // written after the last value.
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        totalInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        totalInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // The separator is left off after the last row, so the rows array has no trailing
                // comma.
                if (i == dt.Rows.Count - 1)
                {
                    totalInfo.Append("]}");
                }
                else
                {
                    totalInfo.Append("]},");
                }

            }
            totalInfo.Append("]");

            totalInfo.Append("}");

            return totalInfo.ToString();
        }

        /// <summary>
        /// Builds the same rows literal as GetLogContent, but each entry also carries a userdata
        /// object that maps column names to values. Here the values are not passed through
        /// JavaScriptStringEncode.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA dataAccess = new LogDA();

            StringBuilder strRecord = new StringBuilder();
            StringBuilder userdata = new StringBuilder();
            StringBuilder data = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM company where ISDELETED='False' and ISDISABLE='False'");

            DataTable dtTable = dataAccess.GetExcuteSql(strSql).Tables[0];

            strRecord.Append("{");

            strRecord.Append("rows:[");

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                strRecord.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                userdata.Append("userdata:{");
                data.Append("data:[");

                for (int j = 1; j < dtTable.Columns.Count; j++)
                {
                    if (j == dtTable.Columns.Count - 1)
                    {
                        userdata.Append("\"" + dtTable.Columns[j].ColumnName + "\":\"" + dtTable.Rows[i][j].ToString() + "\"");
                        data.Append("\"" + dtTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userdata.Append("\"" + dtTable.Columns[j].ColumnName + "\":\"" + dtTable.Rows[i][j].ToString() + "\",");
                        data.Append("\"" + dtTable.Rows[i][j].ToString() + "\",");
                    }

                }
                userdata.Append("}");
                data.Append("]");

                strRecord.Append(userdata.ToString() + ",");
                strRecord.Append(data);
                if (i == dtTable.Rows.Count - 1)
                {
                    strRecord.Append("}");
                }
                else
                {
                    strRecord.Append("},");
                }

            }
            strRecord.Append("]");

            strRecord.Append("}");

            return strRecord.ToString();
        }
        /// <summary>
        /// 对传过来的 datatable，根据配置文件来进行转换
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA dataAccess = new UserSettingDA();
            UserSettingEntity userSettingEntity = dataAccess.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            DataTable dt = new DataTable();

            // Without a layout (no setting row, or a row with no GID), the query table is returned
            // unchanged, so every selected column is sent in query order.
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int k = 0;

                    //先将第一个字段设置，第一个字段默认为唯一性字段
                    dt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow row = dt.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        dt.Rows.Add(row);
                    }

                    //进行配置列的设置
                    while (gridEntity.Columns.Count > k)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == k)
                            {
                                for (int p = 1; p < tempTable.Columns.Count; p++)
                                {
                                    if (tempTable.Columns[p].ColumnName.Equals(column.Name))
                                    {
                                        dt.Columns.Add(tempTable.Columns[p].ColumnName, tempTable.Columns[p].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            dt.Rows[i][tempTable.Columns[p].ColumnName] = tempTable.Rows[i][tempTable.Columns[p].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Once a column with Index k is found, the search for k stops,
                                // even if its Name matched no query column.
                                break;
                            }
                        }
                        k++;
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
            return dt;
        }
        /// <summary>
        /// 返回用户配置的信息
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Builds the stored layout without an XML declaration, so the root is ChildNodes[0]
            // when GetSettingXml reloads it.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement userSetting = xmlDoc.CreateElement("user-settings");

            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSetting.AppendChild(gid);

            XmlElement userid = xmlDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            userSetting.AppendChild(userid);


            XmlElement time = xmlDoc.CreateElement("create-time");
            time.InnerText = gridEntity.CreateTime.ToString();
            userSetting.AppendChild(time);

            XmlElement columns = xmlDoc.CreateElement("columns");

            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement columnTemp = xmlDoc.CreateElement("column");

                XmlElement columnName = xmlDoc.CreateElement("name");
                columnName.InnerText = column.Name;
                columnTemp.AppendChild(columnName);

                XmlElement columnDescription = xmlDoc.CreateElement("description");
                columnDescription.InnerText = column.Description;
                columnTemp.AppendChild(columnDescription);

                XmlElement columindex = xmlDoc.CreateElement("index");
                columindex.InnerText = column.Index.ToString();
                columnTemp.AppendChild(columindex);

                XmlElement columnWidth = xmlDoc.CreateElement("width");
                columnWidth.InnerText = column.Width.ToString();
                columnTemp.AppendChild(columnWidth);

                // Visible is always written here, so a layout saved by this method has five
                // children per column even if it was loaded with four.
                XmlElement columnState = xmlDoc.CreateElement("visible");
                columnState.InnerText = column.VisibleState.ToString();
                columnTemp.AppendChild(columnState);

                columns.AppendChild(columnTemp);
            }

            userSetting.AppendChild(columns);

            // GroupBy is only read in and written back. No handler in this page otherwise uses it.
            XmlElement group = xmlDoc.CreateElement("group-by");
            group.InnerText = gridEntity.GroupBy;
            userSetting.AppendChild(group);

            XmlElement page = xmlDoc.CreateElement("page");

            // page-default comes before page-pre because GetSettingXml reads them as children 0
            // and 1 of page.
            XmlElement defalutPage = xmlDoc.CreateElement("page-default");
            defalutPage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defalutPage);

            XmlElement prePage = xmlDoc.CreateElement("page-pre");
            prePage.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(prePage);

            userSetting.AppendChild(page);

            xmlDoc.AppendChild(userSetting);

            return xmlDoc;
        }
    }
}
