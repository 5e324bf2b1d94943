/*
 * Serves a vessel code grid: Page_Load takes the session user and the handle, cur_page, show_page
 * and strSel query values, then writes one plain-text response for the setting, page, list or
 * rename handle. The user's saved grid layout is an XML string loaded through UserSettingDA by
 * user ID and strType. GetSettingXml parses it into a GridEntity by node position, and
 * GetUserSettingXml writes it back in the same node order, so the two must change together. List
 * requests page code_vessel by VESSEL, reorder the columns to the saved layout and write them as a
 * rows/data object literal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// Vessel code grid data source.
    /// </summary>
    public class CodeVesselSetGridSource : System.Web.UI.Page
    {
        #region private variable declare区

        //Current Page
        private int iCurrentPage;

        //Show Page
        private int iShowPage;

        //Handle
        private string strHandle;

        //Grid old header
        private string strOldHeader;

        //Grid new header
        private string strNewHeader;

        //UserID
        public string strUserID;

        //Grid type
        private string strType = "39";

        //range
        public string strRange = string.Empty;

        private RangeDA RangeDA = new RangeDA();

        #endregion
        #region page event methods区

        /// <summary>
        /// Runs the whole request: it checks the session, reads the query values into fields and
        /// ViewState, then dispatches on the handle and writes the response with Response.Write.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without a session user never reaches a handle; it is transferred to the
            // error page and the rest of Page_Load is skipped.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            string retStr = string.Empty;

            //echo type
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased once here, so handle values match regardless of case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            //GridPre current page
            if (Request.QueryString["cur_page"] != null)
            {
                // Int32.Parse throws on non-numeric text, so a malformed cur_page or show_page
                // fails the request instead of falling back to 0; an absent value leaves the field
                // at 0.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            //GridPre show page
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter is kept in ViewState for this request only; GetPageInfo and GetLogContent
            // call ToString on it, so page and list requests must carry strSel.
            if (Request.QueryString["strSel"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                ViewState["strSel"] = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["strSel"].ToString().Trim())));
                //the condition's terms after its leading and checked by SqlCondition, kept as one term
                ViewState["strSel"] = SqlCondition.CheckedAnd(ViewState["strSel"].ToString());
            }

            // The handles are tested one after another rather than as exclusive branches, but each
            // test uses a different literal, so at most one writes output; an unknown handle
            // writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        retStr = "-2";
                    }
                }

                //show grid setting
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or -3 when the user has no saved layout.
                    Response.Write(this.GetUserSettingJson());
                }

                //show record total count
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the matching record count as plain text.
                    Response.Write(GetPageInfo().ToString());
                }

                //Get Up button content
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments are rows per page, then page number, in GetLogContent's parameter
                    // order; a missing show_page or cur_page leaves 0 and yields an empty row
                    // list.
                    Response.Write(this.GetLogContent(iShowPage, iCurrentPage));
                }

                //update grid column name
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        // Descriptions are trimmed when parsed and compared exactly, so the
                        // unescaped old header must match the stored text in case and spelling.
                        strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 marks missing header parameters, separate from the -3 that
                        // UpdateColumnHeader returns for a missing layout.
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                retStr = "-1";
            }
        }
        #endregion
        #region private method declare区

        #region update grid column header区

        /// <summary>
        /// Update column header.
        /// </summary>
        /// <param name="tempOldHeader">Old header</param>
        /// <param name="tempNewHeader">New header</param>
        /// <returns>1-Success,0-Failure</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Starts at 0 but is always replaced: by -3 when no usable layout exists, otherwise by
            // UpdateUserSetting's result.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            // strType is passed with the user ID to every layout lookup; the loaded record is
            // edited in place and handed back to UpdateUserSetting.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, strType);

            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                // A record without GID is handled the same as no record at all.
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description equals the old header is renamed;
                    // when none matches, the layout is still rebuilt and saved unchanged.
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    //Set user setting xml
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    //Update user setting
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

        #endregion

        #region generate user setting json区

        /// <summary>
        /// Generate user setting json.
        /// </summary>
        /// <returns>Json string</returns>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder jsonBuilder = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    jsonBuilder.Append("{");
                    // show carries PagePreCount, the saved rows per page, as a bare number.
                    jsonBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    jsonBuilder.Append("\"columns\":");
                    int iLoop = 0;
                    StringBuilder columnBuilder = new StringBuilder();
                    StringBuilder currentBuilder;
                    // Emits columns in Index order: for each position 0..Count-1 it takes the
                    // first column whose Index equals that position. With indexes 2, 0, 1 the
                    // output order is 0, 1, 2; a column whose Index is repeated or lies outside
                    // 0..Count-1 is left out.
                    while (gridEntity.Columns.Count > iLoop)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == iLoop)
                            {
                                currentBuilder = new StringBuilder();
                                // Name and description go through JavaScriptStringEncode so quotes
                                // and backslashes keep the string valid; index, width and the
                                // integer visible state are written bare.
                                currentBuilder.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(columnEntity.Name) + "\",");
                                currentBuilder.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(columnEntity.Description) + "\",");
                                currentBuilder.Append("\"index\":" + columnEntity.Index + ",");
                                currentBuilder.Append("\"width\":" + columnEntity.Width + ",");
                                currentBuilder.Append("\"visible\":" + columnEntity.VisibleState);
                                columnBuilder.Append(currentBuilder.ToString() + "},");
                                break;
                            }
                        }
                        iLoop++;
                    }
                    // Every column object ends with a comma, so the last one is stripped before
                    // the brackets are added; with no columns the result is [].
                    string tempStr = columnBuilder.ToString().Trim();
                    if (tempStr.EndsWith(","))
                    {
                        tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    }
                    tempStr = "[" + tempStr + "]";

                    jsonBuilder.Append(tempStr);
                    jsonBuilder.Append("}");
                }
                else
                {
                    // -3 is written in place of JSON, so the caller must check for it before
                    // parsing.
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
        /// Get xml message.
        /// </summary>
        /// <param name="strXml">Xml message</param>
        /// <returns>GridEntity</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument tempXmlDocument = new XmlDocument();
            GridEntity tempGridEntity = new GridEntity();
            try
            {
                tempXmlDocument.LoadXml(strXml);
                // Reads purely by child position under the root: gid, userid, create-time,
                // columns, group-by, then page with page-default and page-pre; element names are
                // ignored. ChildNodes[0] is taken as the root, so a declaration or comment before
                // the root element would shift every read.
                tempGridEntity.GID = tempXmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                tempGridEntity.UserID = tempXmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed under the current culture, matching the ToString used when
                // GetUserSettingXml writes the layout.
                tempGridEntity.CreateTime = DateTime.Parse(tempXmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEntityList = new List<GridColumnEntity>();
                // Each column node must hold name, description, index, width and visible in that
                // order; a non-numeric index, width or visible value throws from Int32.Parse.
                for (int i = tempXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count, iLoop = 0; iLoop < i; iLoop++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = tempXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = tempXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = Int32.Parse(tempXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = Int32.Parse(tempXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = Int32.Parse(tempXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iLoop].ChildNodes[4].InnerText.Trim());
                    columnEntityList.Add(columnEntity);
                }
                tempGridEntity.Columns = columnEntityList;
                // group-by and the page pair are read after the columns, so their positions depend
                // on columns staying at child 3.
                tempGridEntity.GroupBy = tempXmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                tempGridEntity.DefaultPrePageCount = Int32.Parse(tempXmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                tempGridEntity.PagePreCount = Int32.Parse(tempXmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tempGridEntity;
        }

        #endregion
        //通过当前页面每页的最大显示条数 和 当前的页码 来获取 数据
        #region to GridPre data区

        /// <summary>
        /// Get grid record amount.
        /// </summary>
        /// <returns>Page amount</returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder retStr = new StringBuilder();
            string strSql = "";


            // Counts code_vessel rows that match strSel plus strRange, which starts empty; the
            // filter text follows 1=1 directly, so it must begin with its own connecting keyword.
            strSql = string.Format("SELECT COUNT(*) FROM code_vessel where 1=1 " + ViewState["strSel"].ToString().Trim() + strRange, "");
            int iPageTotal = 0;
            if (strSql.Trim() == "")
                strSql = string.Format("SELECT COUNT(*) FROM code_vessel where 1>2", "");

            // The value returned is a record count rather than a number of pages.
            iPageTotal = logDA.GetPageTotal(strSql);

            return iPageTotal;
        }

        /// <summary>
        /// Get log content.
        /// </summary>
        /// <param name="tempShowPage">每页显示记录数</param>
        /// <param name="tempCurPage">当前页数</param>
        /// <returns>Grid content</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder retStr = new StringBuilder();
            string strSql = "";
            string tempSavaRowID = "";
            string tempRowID = "";

            // A page size or page number below 1 falls to the 1>2 query, which returns the column
            // set with no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 is simply the first tempShowPage rows ordered by VESSEL.
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} VSID,VESSEL,CNAME,CARRIER,EDICODE FROM code_vessel where 1=1 "
                        + ViewState["strSel"].ToString().Trim() + strRange
                        + "  ORDER BY VESSEL",
                                                        "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip the first tempShowPage*(tempCurPage-1) VSIDs in VESSEL
                    // order and take the next tempShowPage; for 20 rows on page 3, TOP 40 is
                    // excluded and TOP 20 returns rows 41 to 60.
                    tempSavaRowID = "top " + (tempShowPage * (tempCurPage - 1));
                    tempRowID = "top " + tempShowPage;
                    // The filter and range are applied both inside the NOT IN subquery and in the
                    // outer query, so the skipped rows and the returned rows come from the same
                    // filtered set.
                    strSql = string.Format("SELECT VSID,VESSEL,CNAME,CARRIER,EDICODE FROM (SELECT {1} * FROM code_vessel WHERE VSID NOT IN (SELECT {0} VSID FROM code_vessel where 1=1 "
                        + ViewState["strSel"].ToString().Trim() + strRange
                        + "  ORDER BY VESSEL )"
                        + ViewState["strSel"].ToString().Trim() + strRange
                        + "  ORDER BY VESSEL) AS A", tempSavaRowID, tempRowID);
                }
            }
            else
            {
                strSql = "SELECT VSID,VESSEL,CNAME,CARRIER,EDICODE FROM  code_vessel where 1>2";
            }

            if (strSql.Trim() == "")
            {
                strSql = "SELECT VSID,VESSEL,CNAME,CARRIER,EDICODE FROM  code_vessel where 1>2";
            }

            // Reorders the columns to the user's saved layout; column 0 (VSID) stays first and
            // becomes each row's id, and the remaining columns fill data.
            DataTable tempTable = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            retStr.Append("{");

            // Builds a JavaScript object literal with unquoted rows, id and data keys; cell values
            // are written as quoted strings in the reordered column order.
            retStr.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                retStr.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                retStr.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == (tempTable.Columns.Count - 1))
                    {
                        retStr.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        retStr.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");
                    }
                }
                // The last row closes without a comma; with no rows the output is {rows:[]}.
                if (i == (tempTable.Rows.Count - 1))
                {
                    retStr.Append("]}");
                }
                else
                {
                    retStr.Append("]},");
                }
            }
            retStr.Append("]");
            retStr.Append("}");
            return retStr.ToString();
        }
        #endregion

        #region get business source(sea export AMS) data区

        /// <summary>
        /// Get sea export info business grid source.
        /// </summary>
        /// <returns>Grid content</returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder dataSource = new StringBuilder();
            StringBuilder userDataBuilder = new StringBuilder();
            StringBuilder cellDataBuilder = new StringBuilder();
            string strSql = "";



            strSql = string.Format("SELECT COUNT(*) FROM code_vessel where 1=1 " + ViewState["strSel"].ToString().Trim() + strRange + " ", "");
            if (strSql.Trim() == "")
                strSql = string.Format("SELECT COUNT(*) FROM code_vessel where 1>2", "");


            DataTable tempTable = logDA.GetExcuteSql(strSql).Tables[0];
            dataSource.Append("{");
            dataSource.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                dataSource.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                userDataBuilder.Append("userdata:{");
                cellDataBuilder.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == (tempTable.Columns.Count - 1))
                    {
                        userDataBuilder.Append("\"" + tempTable.Columns[j].ColumnName + "\":" + "\"" + tempTable.Rows[i][j].ToString() + "\"");
                        cellDataBuilder.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userDataBuilder.Append("\"" + tempTable.Columns[j].ColumnName + "\":" + "\"" + tempTable.Rows[i][j].ToString() + "\",");
                        cellDataBuilder.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");
                    }
                }
                userDataBuilder.Append("}");
                cellDataBuilder.Append("]");
                dataSource.Append(userDataBuilder.ToString() + ",");
                dataSource.Append(cellDataBuilder);
                if (i == (tempTable.Rows.Count - 1))
                {
                    dataSource.Append("}");
                }
                else
                {
                    dataSource.Append("},");
                }
            }
            dataSource.Append("]");
            dataSource.Append("}");

            return dataSource.ToString();
        }

        #endregion

        /// <summary>
        /// Resort user's grid order.
        /// </summary>
        /// <param name="tempTable">Source data table</param>
        /// <returns>Data table</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder columnBuilder = new StringBuilder();
            DataTable retTable = new DataTable();
            // With no saved layout, or one without GID, the query table is returned as is, so
            // columns keep their SQL order.
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int iLoop = 0;
                    StringBuilder currentBuilder;
                    // Copies column 0 first and adds one row per source row, so later columns can
                    // be filled by row position j.
                    retTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow tempRow = retTable.NewRow();
                        tempRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        retTable.Rows.Add(tempRow);
                    }

                    // Walks layout positions 0..Count-1, picks the first column with that Index
                    // and copies the source column of the same name, skipping column 0. Layout
                    // columns with no matching source column and source columns missing from the
                    // layout are dropped; a layout with CARRIER at 0 and VESSEL at 1 gives VSID,
                    // CARRIER, VESSEL.
                    while (gridEntity.Columns.Count > iLoop)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == iLoop)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(columnEntity.Name))
                                    {
                                        retTable.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // An empty DateTime cell is left unassigned, so it
                                            // stays DBNull rather than having an empty string
                                            // converted to a date.
                                            if (tempTable.Columns[i].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString().Trim().Equals(""))//日期为空时
                                            {
                                            }
                                            else
                                            {
                                                // Values are copied as strings and converted back by
                                                // the target column's data type.
                                                retTable.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        iLoop++;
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
            return retTable;
        }

        #region public method declare区
        /// <summary>
        /// Get user setting xml data.
        /// </summary>
        /// <param name="gridEntity">GridEntity</param>
        /// <returns>XmlDocument</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in the exact order GetSettingXml reads by position; moving or
            // inserting an element here changes what every later parse reads.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement xmlRoot = xmlDocument.CreateElement("user-settings");

            XmlElement columnGidRoot = xmlDocument.CreateElement("gid");
            columnGidRoot.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(columnGidRoot);

            XmlElement columnUserIDRoot = xmlDocument.CreateElement("userid");
            columnUserIDRoot.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(columnUserIDRoot);

            XmlElement columnTimeRoot = xmlDocument.CreateElement("create-time");
            // Written in the current culture's format, which DateTime.Parse reads back under the
            // same culture.
            columnTimeRoot.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(columnTimeRoot);

            XmlElement columnRoot = xmlDocument.CreateElement("columns");
            // Columns are written in list order, not Index order; display order comes from each
            // column's stored index value.
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnRoots = xmlDocument.CreateElement("column");
                XmlElement columnNameRoot = xmlDocument.CreateElement("name");
                columnNameRoot.InnerText = columnEntity.Name;
                columnRoots.AppendChild(columnNameRoot);
                XmlElement columnDescripRoot = xmlDocument.CreateElement("description");
                columnDescripRoot.InnerText = columnEntity.Description;
                columnRoots.AppendChild(columnDescripRoot);
                XmlElement columnIndexRoot = xmlDocument.CreateElement("index");
                columnIndexRoot.InnerText = columnEntity.Index.ToString();
                columnRoots.AppendChild(columnIndexRoot);
                XmlElement columnWidthRoot = xmlDocument.CreateElement("width");
                columnWidthRoot.InnerText = columnEntity.Width.ToString();
                columnRoots.AppendChild(columnWidthRoot);
                XmlElement columnVisibleRoot = xmlDocument.CreateElement("visible");
                columnVisibleRoot.InnerText = columnEntity.VisibleState.ToString();
                columnRoots.AppendChild(columnVisibleRoot);
                columnRoot.AppendChild(columnRoots);
            }
            xmlRoot.AppendChild(columnRoot);

            XmlElement groupByRoot = xmlDocument.CreateElement("group-by");
            groupByRoot.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(groupByRoot);

            // page-default must come before page-pre, since they are read back as children 0 and 1
            // of this element.
            XmlElement preCountRoot = xmlDocument.CreateElement("page");
            XmlElement preCountDefaultRoot = xmlDocument.CreateElement("page-default");
            preCountDefaultRoot.InnerText = gridEntity.DefaultPrePageCount.ToString();
            preCountRoot.AppendChild(preCountDefaultRoot);
            XmlElement preCountPreRoot = xmlDocument.CreateElement("page-pre");
            preCountPreRoot.InnerText = gridEntity.PagePreCount.ToString();
            preCountRoot.AppendChild(preCountPreRoot);
            xmlRoot.AppendChild(preCountRoot);

            // The root is attached last, and the document gets no XML declaration, so the root is
            // ChildNodes[0] when the saved OuterXml is parsed again.
            xmlDocument.AppendChild(xmlRoot);
            return xmlDocument;
        }
        #endregion
        #endregion
    }
}
