/*
 * Answers log-grid requests with text responses chosen by the handle query value. setting returns
 * the user's column layout as JSON, listpage returns the total log count, list returns one page of
 * log rows, and rename changes a column caption and saves the layout. A layout is stored as an XML
 * string that GetSettingXml reads by element position and GetUserSettingXml writes in the same
 * order, so the two must change together. All settings reads and writes use the fixed strUserID.
 * The client gets -1 when rename arguments are missing and -3 when no stored setting exists.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using System.Text;
using System.Xml;
using CalbeRo.Models;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace CalbeRo.LogManage
{
    public partial class LogGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Page number and page size come from cur_page and show_page. Both stay 0 when the
        /// parameter is absent, and a non-numeric value makes Int32.Parse throw.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Every settings lookup and update on this page uses this fixed user ID.
        /// </summary>
        private string strUserID = "1BEC90E1-9780-472F-90C2-0C6390C044A4";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                // Stored trimmed and lower-cased, so handle=LIST and handle=list behave the same.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            string str = string.Empty;

            // The handle checks are separate ifs, but the values are distinct, so at most one
            // branch writes a response; an unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        str = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("listpage"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                     Response.Write(GetLogContent(iShowPage,iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                       Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                str = "-1";
            }
        }


        /// <summary>
        /// 修改表头名称
        /// </summary>
        /// <param name="tempOldHeader">原表头名称</param>
        /// <param name="tempNewHeader">新表头名称</param>
        /// <returns>大于0修改成功</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no setting record or its GID is null; otherwise returns
            // what UpdateUserSetting reports.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetEn = userSettingDA.GetUserSettingByUserID(strUserID);
            GridEntity gridEn = null;

            if (userSetEn != null)
            {
                if (userSetEn.GID != null)
                {
                    gridEn = GetSettingXml(userSetEn.Xml);
                    foreach (GridColumnEntity columnEn in gridEn.Columns)
                    {
                        // Matching is exact and case-sensitive, and only the first column with
                        // that caption is renamed. When none matches, the layout is still saved
                        // unchanged.
                        if (columnEn.Description.Equals(tempOldHeader))
                        {
                            columnEn.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is re-serialised, so each column now carries a visible
                    // element even if the stored XML lacked one.
                    userSetEn.Xml = GetUserSettingXml(gridEn).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSetEn);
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
        /// 获得用户DataGrid数据源
        /// </summary>
        /// <returns></returns>
        private String GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEn = userSettingDA.GetUserSettingByUserID(strUserID);
            GridEntity gridEn = null;
            StringBuilder sbResult = new StringBuilder();

            if (userSettingEn != null)
            {
                if (userSettingEn.GID != null)
                {
                    #region append jqgrid datasource
                    gridEn = GetSettingXml(userSettingEn.Xml);

                    #region pager
                    sbResult.Append("{");
                    // show carries the page-pre count, not the page-default one.
                    sbResult.Append("\"show\":" + gridEn.PagePreCount + ",");
                    #endregion

                    #region append header cells

                    //columns:[]
                    sbResult.Append("\"columns\":");
                    int iLoop = 0;
                    StringBuilder sbHeaderCell = new StringBuilder();
                    StringBuilder sbTempHeaderCell;
                    // Emits columns in Index order: for each position from 0 to Count-1, the first
                    // column with that Index is written. With indexes 2, 0, 1 the output order is
                    // 0, 1, 2. A column is left out if its Index is negative, repeats an earlier
                    // one or is not below the column count.
                    while (iLoop < gridEn.Columns.Count)
                    {
                        foreach (GridColumnEntity columnEn in gridEn.Columns)
                        {
                            if (columnEn.Index == iLoop)
                            {
                                //columns:[{}],
                                sbTempHeaderCell = new StringBuilder();
                                sbTempHeaderCell.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(columnEn.Name) + "\",");
                                sbTempHeaderCell.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(columnEn.Description) + "\",");
                                sbTempHeaderCell.Append("\"index\":" + columnEn.Index.ToString() + ",");
                                sbTempHeaderCell.Append("\"width\":" + columnEn.Width.ToString() + ",");
                                // VisibleState is written as a bare number; names and captions
                                // pass through JavaScriptStringEncode for use inside the quoted
                                // JSON strings.
                                sbTempHeaderCell.Append("\"visible\":" + columnEn.VisibleState.ToString());
                                sbHeaderCell.Append(sbTempHeaderCell.ToString() + "},");
                                break;
                            }
                        }
                        iLoop++;
                    }

                    String tempStr = sbHeaderCell.ToString().Trim();
                    // Drops the comma left after the last cell; with no columns the array becomes
                    // [].
                    if (tempStr.EndsWith(","))
                    {
                        tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    }

                    tempStr = "[" + tempStr + "]";
                    sbResult.Append(tempStr);

                    sbResult.Append("}");
                    #endregion
                    #endregion
                }
                else
                {
                    sbResult.Append("-3");
                }
            }
            else
            {
                sbResult.Append("-3");
            }

            return sbResult.ToString();
        }


        /// <summary>
        /// Reads the stored layout purely by child position. Under the root, children 0 to 5 are
        /// gid, userid, create-time, columns, group-by and page, in the order GetUserSettingXml
        /// writes them. ChildNodes[0] is taken as the root, so a leading node such as an XML
        /// declaration would shift every index.
        /// </summary>
        private GridEntity GetSettingXml(String strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver set, external references in the XML are not fetched while LoadXml
            // runs.
            doc.XmlResolver = null;
            GridEntity gridEn = new GridEntity();

            try
            {
                doc.LoadXml(strXml);
                gridEn.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEn.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEn.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEnList = new List<GridColumnEntity>();
                int iLength = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int iLoop = 0; iLoop < iLength; iLoop++)
                {
                    GridColumnEntity columnEn = new GridColumnEntity();
                    columnEn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[0].InnerText.Trim();
                    columnEn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[1].InnerText.Trim();
                    // Within each column element the order is name, description, index, width and
                    // an optional visible. Int32.Parse throws on a non-numeric index or width.
                    columnEn.Index = Int32.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[2].InnerText.Trim());
                    columnEn.Width = Int32.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[3].InnerText.Trim());
                    // When visible is absent, VisibleState keeps the value a new GridColumnEntity
                    // starts with.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes.Count > 4)
                    {
                        columnEn.VisibleState = Int32.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[4].InnerText.Trim());
                    }
                    columnEnList.Add(columnEn);
                }
                gridEn.Columns = columnEnList;
                gridEn.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first and page-pre second.
                gridEn.DefaultPrePageCount = Int32.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEn.PagePreCount = Int32.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                // Any parse or indexing failure reaches the caller. A malformed stored layout
                // therefore makes the setting and rename requests end in an exception rather than
                // returning -3.
                throw e;
            }

            return gridEn;
        }

        /// <summary>
        /// Counts only log rows whose CREATEUSER matches a user row, the same inner join that
        /// GetLogContent pages through.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            string strSql = string.Format("SELECT COUNT(*) FROM sys_log as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID ");
            int iTotal = logDA.GetPageTotal(strSql);

            return iTotal;
        }

        /// <summary>
        /// 获得日志的信息
        /// </summary>
        /// <param name="tempShowPage">显示记录数</param>
        /// <param name="tempCurPage">当前页数</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            string strSql = string.Empty;
            string strTop = string.Empty;
            string strReverseTop = string.Empty;

            // Both values must be positive; otherwise an empty string is returned and no query
            // runs.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {//第一页
                    // The first page takes the newest show rows by LOGTIME.
                    strSql = string.Format("SELECT {0} A.GID, A.NAME, A.LOGTYPE, A.LOGTIME, A.LOGCONTENT,B.SHOWNAME FROM sys_log AS A INNER JOIN [user] as B ON A.CREATEUSER = B.GID ORDER BY LOGTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    //hidden page
                    strReverseTop = "top " + tempShowPage * (tempCurPage - 1);

                    //show page
                    strTop = "top " + tempShowPage;

                    // Later pages skip the newest show*(page-1) GIDs and take the next show rows
                    // by LOGTIME. With show 20 and page 3, the first 40 are excluded and rows 41
                    // to 60 are returned. The page is cut from sys_log before the join to users.
                    strSql = string.Format("SELECT A.GID, A.NAME, A.LOGTYPE, A.LOGTIME, A.LOGCONTENT,B.SHOWNAME FROM  (SELECT {1} * FROM sys_log WHERE GID NOT IN (SELECT {0} GID FROM sys_log ORDER BY LOGTIME DESC ) ORDER BY LOGTIME DESC) AS A INNER JOIN [user] as B ON A.CREATEUSER = B.GID", strReverseTop, strTop);
                }
            }
            else
            {
                return "";
            }

            // The result is a JavaScript object literal with unquoted keys,
            // {rows:[{id:"...",data:[...]}]}. Column 0 (GID) becomes id, the remaining columns
            // fill data in SELECT order, and no rows gives {rows:[]}.
            DataTable data = logDA.GetExcuteSql(strSql).Tables[0];
            sbContent.Append("{");
            sbContent.Append("rows:[");
            for (int row = 0; row < data.Rows.Count; row++)
            {
                sbContent.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][0].ToString()) + "\",");
                sbContent.Append("data:[");
                for (int cell = 1; cell < data.Columns.Count; cell++)
                {
                    // The last cell and the last row omit the trailing comma so the arrays stay
                    // well formed.
                    if (cell == data.Columns.Count - 1)
                    {
                        sbContent.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][cell].ToString()) + "\"");
                    }
                    else
                    {
                        sbContent.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][cell].ToString()) + "\",");
                    }
                }
                if (row == data.Rows.Count - 1)
                {
                    sbContent.Append("]}");
                }
                else
                {
                    sbContent.Append("]},");
                }
            }
            sbContent.Append("]");
            sbContent.Append("}");

            return sbContent.ToString();
        }

        /// <summary>
        /// 获得DataGrid数据源
        /// </summary>
        /// <returns></returns>
        private string GetLogGridSource()
        {
            // Builds a row in the same shape as GetLogContent, plus a userdata object mapping each
            // column name to its value, e.g. userdata:{"NAME":"..."} next to data:[...].
            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            StringBuilder sbTempHeader = new StringBuilder();
            StringBuilder sbTempContent = new StringBuilder();
            DataTable data = logDA.GetExcuteSql("SELECT top 1 A.GID, A.NAME, A.LOGTYPE, A.LOGTIME, A.LOGCONTENT,B.USERNAME FROM sys_log as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID ").Tables[0];

            sbContent.Append("{");
            sbContent.Append("rows:[");
            for (int row = 0; row < data.Rows.Count; row++)
            {
                sbContent.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][0].ToString()) + "\",");

                // sbTempHeader and sbTempContent are not cleared between rows; the TOP 1 query
                // means each is filled at most once.
                sbTempHeader.Append("userdata:{");
                sbTempContent.Append("data:[");
                for (int cell = 1; cell < data.Columns.Count; cell++)
                {
                    if (cell == data.Columns.Count - 1)
                    {
                        sbTempHeader.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Columns[cell].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][cell].ToString()) + "\"");
                        sbTempContent.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][cell].ToString()) + "\"");
                    }
                    else
                    {
                        sbTempHeader.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Columns[cell].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][cell].ToString()) + "\",");
                        sbTempContent.Append("\"" + HttpUtility.JavaScriptStringEncode(data.Rows[row][cell].ToString()) + "\",");
                    }
                }
                sbTempHeader.Append("}");
                sbTempContent.Append("]");

                sbContent.Append(sbTempHeader.ToString() + ",");
                sbContent.Append(sbTempContent);
                if (row == data.Rows.Count - 1)
                {
                    sbContent.Append("}");
                }
                else
                {
                    sbContent.Append("},");
                }
            }
            sbContent.Append("]");
            sbContent.Append("}");
            
            return sbContent.ToString();
        }
        
        /// <summary>
        /// 传入数据，根据用户设置排序、隐藏、返回DataTable
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns a new table holding the first input column, then the columns named in the
            // user's layout, in Index order. When there is no setting record or its GID is null,
            // the input table is returned as is.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEn = userSettingDA.GetUserSettingByUserID(strUserID);
            GridEntity gridEn = null;
            StringBuilder sbResult = new StringBuilder();
            DataTable tempIndexTable = new DataTable();

            if (userSettingEn != null)
            {
                if (userSettingEn.GID != null)
                {
                    #region append jqgrid datasource
                    gridEn = GetSettingXml(userSettingEn.Xml);
                    int iLoop = 0;
                    StringBuilder sbHeaderCell = new StringBuilder();

                    // The key column is copied first, and one row is created per input row, so
                    // later columns can be filled by row position.
                    tempIndexTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (iLoop = 0; iLoop < tempTable.Rows.Count; iLoop++)
                    {
                        DataRow tempRow = tempIndexTable.NewRow();
                        tempRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[iLoop][tempTable.Columns[0].ColumnName].ToString();
                        tempIndexTable.Rows.Add(tempRow);
                    }

                    iLoop = 0;
                    // Uses the same Index walk as GetUserSettingJson. A layout column whose Name
                    // matches no input column after the first adds nothing, and input columns
                    // missing from the layout are dropped. With input GID, NAME, LOGTYPE and a
                    // layout of LOGTYPE at 0 and NAME at 1, the result is GID, LOGTYPE, NAME.
                    while (iLoop < gridEn.Columns.Count)
                    {
                        foreach (GridColumnEntity columnEn in gridEn.Columns)
                        {
                            if (columnEn.Index == iLoop)
                            {
                                for (int iLoop2 = 1; iLoop2 < tempTable.Columns.Count; iLoop2++)
                                {
                                    if (tempTable.Columns[iLoop2].ColumnName.Equals(columnEn.Name))
                                    {
                                        tempIndexTable.Columns.Add(tempTable.Columns[iLoop2].ColumnName, tempTable.Columns[iLoop2].DataType);
                                        for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
                                        {
                                            // Values are copied as strings and converted to the
                                            // target column's DataType when assigned.
                                            tempIndexTable.Rows[iRow][tempTable.Columns[iLoop2].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[iLoop2].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }                                
                                break;
                            }
                        }
                        iLoop++;
                    }
                    #endregion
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

            return tempIndexTable;
        }

        /// <summary>
        /// 转换用户设置实体到XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Element names and order here must match the positions GetSettingXml reads. No XML
            // declaration is added, which keeps user-settings as ChildNodes[0].
            XmlDocument doc = new XmlDocument();
            XmlElement userSetting = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSetting.AppendChild(gid);

            XmlElement userID = doc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            userSetting.AppendChild(userID);

            XmlElement createTime = doc.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSetting.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");

                XmlElement columnName = doc.CreateElement("name");
                columnName.InnerText = columnEntity.Name;
                column.AppendChild(columnName);

                XmlElement columnDescription = doc.CreateElement("description");
                columnDescription.InnerText = columnEntity.Description;
                column.AppendChild(columnDescription);

                XmlElement columnIndex = doc.CreateElement("index");
                columnIndex.InnerText = columnEntity.Index.ToString();
                column.AppendChild(columnIndex);

                XmlElement columnWidth = doc.CreateElement("width");
                columnWidth.InnerText = columnEntity.Width.ToString();
                column.AppendChild(columnWidth);

                // visible is always written, so a re-saved layout has five children per column.
                XmlElement columnVisible = doc.CreateElement("visible");
                columnVisible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(columnVisible);

                columns.AppendChild(column);
            }

            userSetting.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSetting.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            userSetting.AppendChild(page);
            doc.AppendChild(userSetting);

            return doc;
        }
    }
}
