/*
 * Serves a paged client-contact grid through query-string commands. It first checks the session
 * and builds a visibility filter from RangeDA, then the handle parameter picks the response: the
 * user's stored grid layout as JSON, a value from a count query, one page of contact rows, or a
 * column rename. The stored layout is an XML string that GetSettingXml reads by position and
 * GetUserSettingXml writes back, so both must keep the same element order. GetSqlDataIndex reuses
 * that layout to reorder query columns, so row data lines up with the column list returned for the
 * setting handle. Page_Load sets strLINKID and strRange before any SQL builder appends them.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Text;
using CalbeRo.Models;
using System.Data;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using System.Xml;
using System.Collections.Generic;

namespace CalbeRo.CRM
{
    public partial class CRMClientContactListGridSource : System.Web.UI.Page
    {
        #region 变量
        /// <summary>
        /// Stays 0 when cur_page is absent; with iShowPage also 0, GetLogContent falls back to its
        /// empty query and returns no rows.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        /// <summary>
        /// Trimmed and lowercased in Page_Load, and left null when the handle parameter is missing,
        /// which is the only case where no response body is written.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Setting type key passed to every GetUserSettingByUserIDType call, so the rename, JSON
        /// and column-reorder paths all read the same stored layout.
        /// </summary>
        private string strType = "15";
        public string strUserID;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Holds a ready SQL fragment that starts with " and ", or an empty string, so it can be
        /// appended straight after "ISDELETED=0".
        /// </summary>
        private string strLINKID;
        /// <summary>
        /// Like strLINKID, ends up as a SQL fragment appended after the LINKID filter in every
        /// query this page builds.
        /// </summary>
        private string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        #endregion

        #region 函数
        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 参数处理
            // Every later lookup is keyed by this user ID, so a request without it is sent to the
            // error page and does no further work.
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
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on non-numeric text, and nothing in this page
                // catches it.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["LINKID"] != null)
            {
                // Single quotes are doubled as SQL string literals require, so a value a'b is
                // written as LINKID='a''b'.
                strLINKID = " and LINKID='" + Request.QueryString["LINKID"].ToString().Trim().Replace("'", "''") + "'";
            }
            else
            {
                strLINKID = "";
            }
            #endregion

            #region 查看权限范围
            // Maps the visibility code to a filter. 0 removes the filter, 1 limits LINKID to the
            // company list, 3 limits it to the person list, and 4 or any unrecognised code uses a
            // condition that is never true.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and LINKID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and LINKID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // "1<0" is never true, so the list query returns no rows and the count query
                // returns 0.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            #endregion
            //string
            string strReturn = "";

            //deal with the query(action)
            if (strHandle != null)
            {
                //get list version
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strReturn = "-2";
                    }
                }
                //user setting
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // strHandle is already lowercased, so at most one of these branches matches
                    // and each writes one response body.
                    Response.Write(GetUserSettingJson());
                }
                //page
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                //list
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The row count per page is passed first and the page number second, which
                    // matches GetLogContent's parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //rename
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required. If either is missing, the response is "-1" and
                    // the stored setting is not touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding converter = new UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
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
                strReturn = "-1";
            }

        }

        /// <summary>
        /// 更新表头
        /// </summary>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no stored setting or its GID is null, and otherwise
            // whatever UpdateUserSetting returns.
            int intResult = 0;
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    // Only the first column whose description matches is renamed. If none matches,
                    // the setting is still written back with no change.
                    foreach (GridColumnEntity CC in GridEntity.Columns)
                    {
                        if (CC.Description.Equals(tempOldHeader))
                        {
                            CC.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serialised through GetUserSettingXml, which writes a visible element for
                    // every column, so the next parse always finds five children per column.
                    UserSettingEntity.Xml = GetUserSettingXml(GridEntity).OuterXml;
                    intResult = UserSettingDA.UpdateUserSetting(UserSettingEntity);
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
        /// Produces {"show":PagePreCount,"columns":[...]} with columns in ascending Index order, or
        /// the bare text "-3" when no usable setting exists.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder Builder = new StringBuilder();
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    Builder.Append("{");
                    Builder.Append("\"show\":" + GridEntity.PagePreCount + ",");
                    Builder.Append("\"columns\":");
                    int showCount = 0;
                    StringBuilder JsonBuider = new StringBuilder();
                    StringBuilder strJson;
                    // For each position 0 to Count-1, emits the first column whose Index equals
                    // it. Indexes {0,2,1} come out as 0,1,2. Indexes {0,5} emit only column 0,
                    // because 5 is never reached. A duplicate index emits only its first column.
                    for (; GridEntity.Columns.Count > showCount; showCount++)
                    {
                        foreach (GridColumnEntity CC in GridEntity.Columns)
                        {
                            if (CC.Index == showCount)
                            {
                                #region
                                strJson = new StringBuilder();
                                strJson.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(CC.Name) + "\",");
                                strJson.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(CC.Description) + "\",");
                                strJson.Append("\"index\":" + CC.Index.ToString() + ",");
                                strJson.Append("\"width\":" + CC.Width.ToString() + ",");
                                strJson.Append("\"visible\":" + CC.VisibleState.ToString());
                                JsonBuider.Append(strJson.ToString() + "},");
                                #endregion
                                break;
                            }
                        }
                    }
                    string strReturn = JsonBuider.ToString().Trim();
                    // Removes the trailing comma left by the last column. If no column matched any
                    // position, the result is an empty array [].
                    if (strReturn.EndsWith(","))
                    {
                        strReturn = strReturn.Substring(0, strReturn.Length - 1);
                    }
                    strReturn = "[" + strReturn + "]";
                    Builder.Append(strReturn);
                    Builder.Append("}");
                }
                else
                {
                    Builder.Append("-3");
                }
            }
            else
            {
                Builder.Append("-3");
            }

            return Builder.ToString();
        }

        /// <summary>
        /// Reads the layout purely by child position: gid, userid, create-time, columns, group-by,
        /// then page. Any reordering in GetUserSettingXml must be mirrored here.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xDoc = new XmlDocument();
            GridEntity CPGridEntity = new GridEntity();
            try
            {
                #region
                xDoc.LoadXml(strXml);
                // ChildNodes[0] must be the root element itself. A leading XML declaration or
                // comment would shift every index.
                CPGridEntity.GID = xDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                CPGridEntity.UserID = xDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, the same one GetUserSettingXml uses
                // when it writes CreateTime with ToString.
                CPGridEntity.CreateTime = DateTime.Parse(xDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                int intColumnsCount = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int n = 0; n < intColumnsCount; n++)
                {
                    GridColumnEntity CC = new GridColumnEntity();
                    CC.Name = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[0].InnerText.Trim();
                    CC.Description = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[1].InnerText.Trim();
                    CC.Index = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[2].InnerText.Trim());
                    CC.Width = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional when reading. If it is absent, VisibleState
                    // keeps the value the new GridColumnEntity starts with.
                    if (xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes.Count > 4)
                    {
                        CC.VisibleState = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[4].InnerText.Trim());
                    }
                    Columns.Add(CC);
                }
                CPGridEntity.Columns = Columns;
                CPGridEntity.GroupBy = xDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Inside the page element, page-default must come before page-pre, the order
                // GetUserSettingXml writes them.
                CPGridEntity.DefaultPrePageCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                CPGridEntity.PagePreCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return CPGridEntity;

        }

        /// <summary>
        /// 获取页面信息
        /// </summary>
        /// <returns>页数</returns>
        private int GetPageInfo()
        {
            LogDA LogDA = new LogDA();
            StringBuilder Builder = new System.Text.StringBuilder();
            // Uses the same ISDELETED, LINKID and range conditions as GetLogContent, so the count
            // covers exactly the rows the list can page through.
            string strPageTotal = string.Format(@"SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + "");
            // The integer from LogDA.GetPageTotal is written unchanged as the response text.
            int iPageTotal = LogDA.GetPageTotal(strPageTotal);

            return iPageTotal;
        }

        /// <summary>
        /// 获取LOG
        /// </summary>
        /// <param name="tempShowPage">每页显示行数</param>
        /// <param name="tempCurPage">第几页</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA LogDA = new LogDA();
            StringBuilder Builder = new StringBuilder();
            //1先从表中取数据出来
            string strSQL = "";
            string strPreCount = "";
            string strPagePreCount = "";
            // Both values must be positive. Otherwise the query with "where 1<0" runs, and the
            // response is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // The first page needs no offset, so it takes TOP n of the filtered rows,
                    // newest MODIFIEDTIME first.
                    strSQL = string.Format(@"SELECT {0} GID,SHOWNAME,TEL,MOBILE,EMAIL,JOB,SEX,AGE,MARRY,CHILDREN,HOBBIES FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    // Paging skips earlier rows with NOT IN. For 20 rows per page and page 3, the
                    // inner query excludes the top 40 GIDs, and the outer TOP 20 returns rows 41
                    // to 60 by MODIFIEDTIME.
                    strPagePreCount = "top " + (tempShowPage * (tempCurPage - 1));
                    strPreCount = "top " + tempShowPage;
                    strSQL = string.Format(@"SELECT GID,SHOWNAME,TEL,MOBILE,EMAIL,JOB,SEX,AGE,MARRY,CHILDREN,HOBBIES FROM (SELECT {1} * FROM info_client_contact WHERE GID NOT IN (SELECT {0} GID FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC ) and ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC) AS A ORDER BY MODIFIEDTIME DESC", strPagePreCount, strPreCount);
                }
            }
            else
            {
                strSQL = string.Format(@"SELECT GID,SHOWNAME,TEL,MOBILE,EMAIL,JOB,SEX,AGE,MARRY,CHILDREN,HOBBIES FROM info_client_contact where 1<0");
            }
            // After reordering, column 0 is still GID, which becomes each row's id. The remaining
            // columns, in layout order, become its data array.
            DataTable dataTable = GetSqlDataIndex(LogDA.GetExcuteSql(strSQL).Tables[0]);
            Builder.Append("{");
            Builder.Append("rows:[");
            // Writes a JavaScript object literal with unquoted keys, for example
            // {rows:[{id:"x",data:["a","b"]}]}. Every value is passed through
            // JavaScriptStringEncode and quoted.
            for (int m = 0; m < dataTable.Rows.Count; m++)
            {
                Builder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][0].ToString()) + "\",");
                Builder.Append("data:[");
                for (int n = 1; n < dataTable.Columns.Count; n++)
                {
                    // The last value in a row and the last row get no trailing separator, so the
                    // array stays well formed.
                    if (n == dataTable.Columns.Count - 1)
                    {
                        Builder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][n].ToString()) + "\"");
                    }
                    else
                    {
                        Builder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][n].ToString()) + "\",");
                    }
                }
                if (m == dataTable.Rows.Count - 1)
                {
                    Builder.Append("]}");
                }
                else
                {
                    Builder.Append("]},");
                }
            }
            Builder.Append("]");
            Builder.Append("}");
            return Builder.ToString();
        }

        /// <summary>
        /// Builds rows that each have an id from column 0, a userdata object keyed by column name,
        /// and a data array of the same values. With the single-column COUNT query here, that is
        /// one row whose id is the count, with empty userdata and data.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA LogDA = new LogDA();
            StringBuilder Builder = new System.Text.StringBuilder();
            StringBuilder BuilderUserData = new System.Text.StringBuilder();
            StringBuilder BuilderData = new System.Text.StringBuilder();
            string strSQL = "";
            strSQL = string.Format(@"SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + "", "");

            DataTable dataTable = LogDA.GetExcuteSql(strSQL).Tables[0];

            #region 处理数据
            Builder.Append("{");
            Builder.Append("rows:[");
            for (int m = 0; m < dataTable.Rows.Count; m++)
            {
                Builder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][0].ToString()) + "\",");
                #region
                BuilderUserData.Append("userdata:{");
                BuilderData.Append("data:[");
                for (int n = 1; n < dataTable.Columns.Count; n++)
                {
                    if (n == dataTable.Columns.Count - 1)
                    {
                        BuilderUserData.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Columns[n].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][n].ToString()) + "\"");
                        BuilderData.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][n].ToString()) + "\"");
                    }
                    else
                    {
                        BuilderUserData.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Columns[n].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][n].ToString()) + "\",");
                        BuilderData.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[m][n].ToString()) + "\",");
                    }
                }
                BuilderUserData.Append("}");
                BuilderData.Append("]");
                #endregion
                Builder.Append(BuilderUserData.ToString() + ",");
                Builder.Append(BuilderData);
                if (m == dataTable.Rows.Count - 1)
                {
                    Builder.Append("}");
                }
                else
                {
                    Builder.Append("},");
                }
            }
            Builder.Append("]");
            Builder.Append("}");
            #endregion
            return Builder.ToString();
        }

        /// <summary>
        /// 转换数据表
        /// </summary>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Rebuilds the query table with GID first, followed by only the columns named in the
            // stored layout, in their Index order. Without a stored setting, the query table is
            // returned as it is.
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder Builder = new StringBuilder();
            DataTable dataTable = new DataTable();
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    int showCount = 0;
                    StringBuilder JsonBuider = new StringBuilder();
                    // Column 0 of the query, GID, is always kept first, whatever the layout says.
                    dataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int q = 0; q < tempTable.Rows.Count; q++)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        // Rows are created up front holding only the GID, so each later column can
                        // fill them by the same row position q.
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[q][tempTable.Columns[0].ColumnName].ToString();
                        dataTable.Rows.Add(dataRow);
                    }
                    // Uses the same position-by-Index walk as GetUserSettingJson, so the data
                    // order here matches the column list the client receives.
                    for (; GridEntity.Columns.Count > showCount; showCount++)
                    {
                        foreach (GridColumnEntity CC in GridEntity.Columns)
                        {
                            if (CC.Index == showCount)
                            {
                                for (int n = 1; n < tempTable.Columns.Count; n++)
                                {
                                    // Matched by column name. Layout columns missing from the
                                    // query are skipped, and query columns missing from the layout
                                    // are dropped.
                                    if (tempTable.Columns[n].ColumnName.Equals(CC.Name))
                                    {
                                        dataTable.Columns.Add(tempTable.Columns[n].ColumnName, tempTable.Columns[n].DataType);
                                        for (int q = 0; q < tempTable.Rows.Count; q++)
                                        {
                                            // An empty DateTime value is skipped and stays DBNull,
                                            // because an empty string cannot be converted to that
                                            // column type.
                                            if (tempTable.Columns[n].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[q][tempTable.Columns[n].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                // The value goes in as a string and the DataTable
                                                // converts it back to the column's own type.
                                                dataTable.Rows[q][tempTable.Columns[n].ColumnName] = tempTable.Rows[q][tempTable.Columns[n].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column holding this Index is used,
                                // matching the JSON column list.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Without a GID the layout cannot be parsed, so the SELECT column order is
                    // used unchanged.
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

        #region 公用函数
        /// <summary>
        /// 把设置转为XmlDocument
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            //xmlDocument
            XmlDocument xmlDocument = new XmlDocument();
            //1.user-settings
            XmlElement userSettingNode = xmlDocument.CreateElement("user-settings");

            //2.gid
            XmlElement gidNode = xmlDocument.CreateElement("gid");
            // Element order must stay gid, userid, create-time, columns, group-by, page, because
            // GetSettingXml reads them by position.
            gidNode.InnerText = gridEntity.GID;
            userSettingNode.AppendChild(gidNode);

            //3.userid
            XmlElement userIDNode = xmlDocument.CreateElement("userid");
            userIDNode.InnerText = gridEntity.UserID;
            userSettingNode.AppendChild(userIDNode);

            //4.create-time
            XmlElement createTimeNode = xmlDocument.CreateElement("create-time");
            // Written with the current culture's format, which DateTime.Parse in GetSettingXml
            // expects when it reads the value back.
            createTimeNode.InnerText = gridEntity.CreateTime.ToString();
            userSettingNode.AppendChild(createTimeNode);

            //5.columns
            XmlElement columnsNode = xmlDocument.CreateElement("columns");
            // Columns are written in list order. Display order is carried by each column's index
            // element, not by position.
            foreach (GridColumnEntity CC in gridEntity.Columns)
            {
                XmlElement columnNode = xmlDocument.CreateElement("column");

                XmlElement columnNameNode = xmlDocument.CreateElement("name");
                columnNameNode.InnerText = CC.Name;
                columnNode.AppendChild(columnNameNode);

                XmlElement columnDescriptionNode = xmlDocument.CreateElement("description");
                columnDescriptionNode.InnerText = CC.Description;
                columnNode.AppendChild(columnDescriptionNode);

                XmlElement columnIndexNode = xmlDocument.CreateElement("index");
                columnIndexNode.InnerText = CC.Index.ToString();
                columnNode.AppendChild(columnIndexNode);

                XmlElement columnWidthNode = xmlDocument.CreateElement("width");
                columnWidthNode.InnerText = CC.Width.ToString();
                columnNode.AppendChild(columnWidthNode);

                XmlElement columnVisibleNode = xmlDocument.CreateElement("visible");
                // Visible is always written, so a setting saved here always parses with the
                // optional fifth child present.
                columnVisibleNode.InnerText = CC.VisibleState.ToString();
                columnNode.AppendChild(columnVisibleNode);

                columnsNode.AppendChild(columnNode);
            }
            userSettingNode.AppendChild(columnsNode);

            //6.group-by
            XmlElement groupByNode = xmlDocument.CreateElement("group-by");
            groupByNode.InnerText = gridEntity.GroupBy;
            userSettingNode.AppendChild(groupByNode);

            //7.page
            XmlElement pageNode = xmlDocument.CreateElement("page");
            XmlElement pageDefaultNode = xmlDocument.CreateElement("page-default");
            // page-default is appended before page-pre, matching the ChildNodes[0] and [1] reads
            // in GetSettingXml.
            pageDefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pageDefaultNode);

            XmlElement pagePreNode = xmlDocument.CreateElement("page-pre");
            pagePreNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pagePreNode);
            userSettingNode.AppendChild(pageNode);

            // No XML declaration is added, so the root element is the first child node, as
            // GetSettingXml requires.
            xmlDocument.AppendChild(userSettingNode);
            return xmlDocument;
        }
        #endregion
    }
}
