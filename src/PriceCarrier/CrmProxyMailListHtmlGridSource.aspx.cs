/*
 * Serves a data grid of published, non-deleted crm_proxy_mail records, writing a single text
 * response chosen by the "handle" query value. The response is one of four things: the user's
 * column settings as JSON, a total row count, one page of rows, or the result of renaming a column
 * header. Page_Load reads the session identity and paging values, then builds a filter clause in
 * ViewState["hid_sel"] from the TITLE and begin-date query values; the count and page queries
 * append it after strRange. The column layout comes from an XML document stored per user under
 * setting type "43". GetSettingXml parses it into a GridEntity, GetSqlDataIndex uses it to pick
 * and order result columns, and GetUserSettingXml writes it back after a rename. Cell text is
 * HTML-encoded and then JavaScript-escaped before it is written into the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Data;
using System.Xml;
using System.Collections;

namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// Page whose Page_Load answers each request by writing at most one result string with
    /// Response.Write.
    /// </summary>
    public class CrmProxyMailListHtmlGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed, lower-cased handle value; when it is absent it stays null and no response text
        /// is written.
        /// </summary>
        string strHandle;
        /// <summary>
        /// Setting type passed with the user ID to every GetUserSettingByUserIDType lookup in this
        /// class, so all three lookups read the same stored layout.
        /// </summary>
        String strType = "43";
        /// <summary>
        /// 1-based page number and rows per page; each stays 0 when its query value is absent.
        /// </summary>
        private int iCurrentPage, iShowPage;

        /// <summary>
        /// Spliced into each query's WHERE clause ahead of the hid_sel filter; while empty it adds
        /// nothing.
        /// </summary>
        private string strRange = string.Empty;
        private  RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Used to round-trip unescaped query values through UTF-16 bytes and back to a string.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();

        /// <summary>
        /// Session values; each stays null when its session key is missing, and strUserID keys the
        /// settings lookups.
        /// </summary>
        public string strUserID,strCompanyID,strShowName,strDeptName;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["USERID"] != null) { strUserID = Session["USERID"].ToString().Trim(); }
            if (Session["SHOWNAME"] != null) { strShowName = Session["SHOWNAME"].ToString(); }
            if (Session["COMPANYID"] != null) { strCompanyID = Session["COMPANYID"].ToString(); }
            if (Session["DEPTNAME"] != null) { strDeptName = Session["DEPTNAME"].ToString(); }

            if (Request.QueryString["handle"] != null)
            { strHandle = Request.QueryString["handle"].ToString().Trim().ToLower(); }

            // int.Parse throws FormatException on non-numeric text, so a bad cur_page or show_page
            // fails the request.
            if (Request.QueryString["cur_page"] != null)
            { iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim()); }//当前显示的页数

            if (Request.QueryString["show_page"] != null)
            { iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim()); }//每页显示的行数

            #region 查询条件--hid_sel
            // Reset on every request, so the filter reflects only the current query string.
            this.ViewState["hid_sel"] = "";

            if (Request.QueryString["TITLE"] != null && Request.QueryString["TITLE"].ToString().Trim() != "") {
                String strTITLE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["TITLE"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and TITLE like '%" + strTITLE.Replace("'", "''") + "%'";
            }

            if (Request.QueryString["begintime"] != null && Request.QueryString["begintime"].ToString().Trim() != "") {
                String strtemp = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["begintime"].ToString().Trim())));
                // Style 20 with char(10) keeps only the date part of BEGINTIME as yyyy-mm-dd text,
                // so this is an inclusive textual lower bound that expects the value in that same
                // form.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),BEGINTIME,20)>='" + strtemp.Replace("'", "''") + "'";
            }

            if (Request.QueryString["begintime2"] != null && Request.QueryString["begintime2"].ToString().Trim() != "") {
                String strtemp = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["begintime2"].ToString().Trim())));
                // Inclusive upper bound on the date part, so equal begin and end values select
                // that whole day.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),BEGINTIME,20)<='" + strtemp.Replace("'", "''") + "'";
            }

            // Appended even when no other filter is given, so only published rows are ever counted
            // or listed.
            ViewState["hid_sel"] = ViewState["hid_sel"] + " and ISISSUE=1 ";//ISISSUE(0:已保存但未发布;1:已发布)

            #endregion


            string strErrors = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    { strErrors = "-2"; }
                }

                // strHandle is already lower-cased, so at most one of these separate checks
                // matches.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the settings JSON, or "-3" when the user has no saved settings.
                    Response.Write(GetUserSettingJson());
                }


                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the matching row count as plain integer text.
                    Response.Write(GetPageInfo());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // With zero or negative paging values, GetLogContent runs an always-false
                    // query and writes an empty row list.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                #region rename
                if (strHandle.Trim().ToLower().Equals("rename"))//重命名
                {
                    // Both headers are required; otherwise the response is "-1".
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        // Unescaped like the filter values but not trimmed, so it must match a
                        // stored description exactly.
                        strOldHeader = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes -3 when there are no saved settings, otherwise whatever
                        // UpdateUserSetting returns.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                #endregion
            }
            else
            {
                strErrors = "-1";
            }


        }

        /// <summary>
        /// Set only by the rename branch of Page_Load.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;


        /// <summary>
        /// Loads the stored settings, changes the Description of the column whose text equals
        /// tempOldHeader (a case-sensitive match), rebuilds the whole XML and saves it. If no
        /// column matches, the settings are still rewritten with the same content. It returns -3
        /// when there is no settings row or the row's GID is null.
        /// </summary>
        private int UpdateColumnHeader(String tempOldHeader,String tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if ( userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        // The break means that with duplicate descriptions only the first column
                        // in stored order is renamed.
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The XML is rebuilt through GetUserSettingXml, whose element order must stay
                    // the one GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iResult = -3;//还没有保存过列设置
                }
            }
            else
            {
                iResult = -3;//还没有保存过列设置
            }


            return iResult;

        }

        /// <summary>
        /// Builds {"show":n,"columns":[...]}, where "show" is PagePreCount and the columns are
        /// emitted in ascending Index order; it returns bare "-3" text instead of JSON when no
        /// settings exist.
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
                    int iVisblelColumns = 0;
                    StringBuilder strColumns = new StringBuilder();
                    // The outer loop walks positions 0 to Count-1, and the inner loop emits the
                    // first column whose Index equals the current position. For example, Indexes
                    // 2,0,1 come out in the order 0,1,2. With gaps such as 0,2,5, only the columns
                    // at 0 and 2 appear, and a position with no matching Index emits nothing.
                    while (gridEntity.Columns.Count > iVisblelColumns)
                    {
                        foreach (GridColumnEntity viewColumn in gridEntity.Columns)
                        {
                            if (viewColumn.Index == iVisblelColumns)
                            {

                                StringBuilder tempStringBuilder = new StringBuilder();
                                // The name is only JavaScript-escaped, while the description goes
                                // through EncodeCellText and is HTML-encoded as well.
                                tempStringBuilder.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(viewColumn.Name) + "\",");
                                tempStringBuilder.Append("\"description\":\"" + EncodeCellText(viewColumn.Description) + "\",");
                                tempStringBuilder.Append("\"index\":" + viewColumn.Index.ToString() + ",");
                                tempStringBuilder.Append("\"width\":" + viewColumn.Width.ToString() + ",");
                                // VisibleState is an int, so it is written unquoted as a JSON
                                // number.
                                tempStringBuilder.Append("\"visible\":" + viewColumn.VisibleState.ToString() + "");
                                strColumns.Append(tempStringBuilder.ToString() + "},");
                                break;
                            }
                        }
                        iVisblelColumns = iVisblelColumns + 1;
                    }
                    String jSonString = strColumns.ToString().Trim();
                    // Drops the trailing comma; with no columns, the array becomes [].
                    if (jSonString.EndsWith(",")) { jSonString = jSonString.Substring(0, jSonString.Length - 1); }
                    jSonString = "[" + jSonString + "]";
                    stringBuilder.Append(jSonString);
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
        /// Parses by position rather than by element name. The root's children must be gid, userid,
        /// create-time, columns, group-by and page. Each column must hold name, description, index,
        /// width and visible, and page must hold page-default and then page-pre. This is the layout
        /// GetUserSettingXml writes. ChildNodes[0] is the root only when nothing such as an XML
        /// declaration precedes it.
        /// </summary>
        private GridEntity GetSettingXml(String strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches the CreateTime.ToString()
                // text written by GetUserSettingXml when both run under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int columnsCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnsCount; i++)
                {
                    GridColumnEntity viewColumn = new GridColumnEntity();
                    viewColumn.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    viewColumn.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    viewColumn.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    viewColumn.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    viewColumn.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(viewColumn);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                // Parse failures propagate to the caller, so a malformed stored setting fails the
                // whole request.
                throw e;
            }
            return gridEntity;
        }

        /// <summary>
        /// Counts the non-deleted rows that match the filter. The filter's braces are doubled so
        /// string.Format keeps them literal, for example a title search containing "{x}". strRange
        /// is not escaped, so a {0} or {1} inside it would receive strUserID or strCompanyID.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            String strSql = string.Format("SELECT COUNT(*) FROM crm_proxy_mail where ISDELETE=0 " + strRange + this.ViewState["hid_sel"].ToString().Trim().Replace("{", "{{").Replace("}", "}}") + "", strUserID, strCompanyID);
            int iCount = logDA.GetPageTotal(strSql);
            return iCount;
        }

        /// <summary>
        /// Pages with TOP and NOT IN, newest BEGINTIME first. For example, with 20 rows per page
        /// and page 3, the inner query takes the top 40 matching GIDs and excludes them. The
        /// derived table then takes the top 20 of the remaining matching rows, which are rows 41 to
        /// 60.
        /// </summary>
        private String GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder semanStringBuilder = new StringBuilder();
            String strTop = "";
            String strTopOne = "";
            String strTopTwo = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 needs no exclusion, so {0} becomes "top 20" for a page size of 20.
                    strTop = string.Format("SELECT {0} GID,TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=crm_proxy_mail.CREATEUSER),BEGINTIME FROM crm_proxy_mail where ISDELETE=0 " + strRange + this.ViewState["hid_sel"].ToString().Trim().Replace("{", "{{").Replace("}", "}}") + " ORDER BY BEGINTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    strTopOne = "top " + (tempShowPage * (tempCurPage - 1));
                    strTopTwo = "top " + (tempShowPage);
                    // {0} is the TOP count of rows to skip and {1} is the page size. The filter
                    // appears twice, so the excluded rows and the returned rows are drawn from the
                    // same filtered set.
                    strTop = string.Format("SELECT GID,TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=crm_proxy_mail.CREATEUSER),BEGINTIME FROM " +
                    "(SELECT {1} * FROM crm_proxy_mail WHERE ISDELETE=0 and GID NOT IN " + "(SELECT {0} GID FROM crm_proxy_mail where  ISDELETE=0 " + strRange + this.ViewState["hid_sel"].ToString().Trim().Replace("{", "{{").Replace("}", "}}") + " ORDER BY BEGINTIME DESC ) " + strRange + this.ViewState["hid_sel"].ToString().Trim().Replace("{", "{{").Replace("}", "}}") + " ORDER BY BEGINTIME DESC) AS A ", strTopOne, strTopTwo);
                }
            }
            else
            {
                // 1<0 is never true, so the query returns the column shape with no rows and the
                // response becomes {rows:[]}.
                strTop = "SELECT GID,TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=crm_proxy_mail.CREATEUSER),BEGINTIME FROM crm_proxy_mail where 1<0";
            }
            // GetSqlDataIndex keeps the first column (GID) and reorders or drops the rest
            // according to the user's saved column settings.
            DataTable tempTable = GetSqlDataIndex(logDA.GetExcuteSql(strTop).Tables[0]);//过滤的表
            semanStringBuilder.Append("{");
            // Keys such as rows, id and data are unquoted, so this is JavaScript object-literal
            // text rather than strict JSON.
            semanStringBuilder.Append("rows:[");
            for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
            {
                // Column 0 becomes the row id and is not repeated in the data array.
                semanStringBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[iRow][0].ToString()) + "\",");
                semanStringBuilder.Append("data:[");
                // A fixed "0" cell leads each data array. For example, GID g with TITLE t,
                // CREATEUSER u and BEGINTIME b gives {id:"g",data:["0","t","u","b"]}.
                semanStringBuilder.Append("\"0\",");
                for (int iColumn = 1; iColumn < tempTable.Columns.Count; iColumn++)
                {
                    if (iColumn == tempTable.Columns.Count - 1)
                    {
                        semanStringBuilder.Append("\"" + EncodeCellText(tempTable.Rows[iRow][iColumn].ToString()) + "\"");
                    }
                    else
                    {
                        semanStringBuilder.Append("\"" + EncodeCellText(tempTable.Rows[iRow][iColumn].ToString()) + "\",");
                    }
                }
                // Only the last row omits the trailing comma, which keeps the array well formed.
                if (iRow == tempTable.Rows.Count - 1)
                {
                    semanStringBuilder.Append("]}");
                }
                else
                {
                    semanStringBuilder.Append("]},");
                }
            }

            semanStringBuilder.Append("]");
            semanStringBuilder.Append("}");
            return semanStringBuilder.ToString();
        }

        /// <summary>
        /// HTML-encodes first, so for example &lt; becomes &amp;lt;, and then escapes the result
        /// for a double-quoted JavaScript string. The client therefore receives entity text rather
        /// than raw markup.
        /// </summary>
        private static string EncodeCellText(string value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(value));
        }

        /// <summary>
        /// Builds rows shaped as {id:...,userdata:{"column":"value",...},data:["value",...]}, using
        /// column 0 as the id and every later column both as a named userdata entry and as a data
        /// cell.
        /// </summary>
        private String GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder semanStringBuilder = new StringBuilder();
            StringBuilder userDataStringBuilder = new StringBuilder();
            StringBuilder dataStringBuilder = new StringBuilder();


            String strTop = string.Format("SELECT COUNT(*) FROM crm_proxy_mail where ISDELETE=0 " + strRange + this.ViewState["hid_sel"].ToString().Trim() + "");


            DataTable tempTable = logDA.GetExcuteSql(strTop).Tables[0];//过滤的表


            semanStringBuilder.Append("{");
            semanStringBuilder.Append("rows:[");
            for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
            {
                semanStringBuilder.Append("{");

                semanStringBuilder.Append("id:\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[iRow][0].ToString()) + "\",");
                userDataStringBuilder.Append("userdata:{");
                dataStringBuilder.Append("data:[");
                // Column names are JavaScript-escaped as keys, and values pass through
                // EncodeCellText like the list cells.
                for (int iColumn = 1; iColumn < tempTable.Columns.Count; iColumn++)
                {
                    if (iColumn == tempTable.Columns.Count - 1)
                    {
                        userDataStringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempTable.Columns[iColumn].ColumnName) + "\":\"" + EncodeCellText(tempTable.Rows[iRow][tempTable.Columns[iColumn].ColumnName].ToString()) + "\"");
                        dataStringBuilder.Append("\"" + EncodeCellText(tempTable.Rows[iRow][tempTable.Columns[iColumn].ColumnName].ToString()) + "\"");
                    }
                    else
                    {
                        userDataStringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempTable.Columns[iColumn].ColumnName) + "\":\"" + EncodeCellText(tempTable.Rows[iRow][tempTable.Columns[iColumn].ColumnName].ToString()) + "\",");
                        dataStringBuilder.Append("\"" + EncodeCellText(tempTable.Rows[iRow][tempTable.Columns[iColumn].ColumnName].ToString()) + "\",");
                    }
                }

                userDataStringBuilder.Append("}");
                dataStringBuilder.Append("]");
                semanStringBuilder.Append(userDataStringBuilder.ToString() + ",");
                semanStringBuilder.Append(dataStringBuilder);
                if (iRow == tempTable.Rows.Count - 1)
                {
                    semanStringBuilder.Append("}");
                }
                else
                {
                    semanStringBuilder.Append("},");
                }
            }

            semanStringBuilder.Append("]");
            semanStringBuilder.Append("}");

            return semanStringBuilder.ToString();
        }

        /// <summary>
        /// Returns a new table with the input's first column followed only by the columns named in
        /// the settings, in Index order. For example, a query with GID, TITLE, CREATEUSER and
        /// BEGINTIME and settings giving BEGINTIME index 0 and TITLE index 1 yields GID, BEGINTIME,
        /// TITLE, and CREATEUSER is dropped. Without a settings row, or with a null GID, the input
        /// table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder stringBuilder = new StringBuilder();
            DataTable tempTableResult = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);


                    int iVisblelColumns = 0;
                    StringBuilder strColumns = new StringBuilder();

                    // The rows are created once here from the first column, so each later column
                    // fills the same row positions by index.
                    tempTableResult.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
                    {
                        DataRow tempRow = tempTableResult.NewRow();
                        tempRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[0].ColumnName].ToString();
                        tempTableResult.Rows.Add(tempRow);
                    }

                  

                    // Uses the same position-by-Index walk as GetUserSettingJson, so the column
                    // order matches the headers sent to the client.
                    while (gridEntity.Columns.Count > iVisblelColumns)
                    {
                        foreach (GridColumnEntity viewColumn in gridEntity.Columns)
                        {
                            if (viewColumn.Index == iVisblelColumns)
                            {
                                // The search starts at 1, so a setting that names the first column
                                // finds no match and adds nothing.
                                for (int iColumns = 1; iColumns < tempTable.Columns.Count; iColumns++)
                                {
                                    if (tempTable.Columns[iColumns].ColumnName.Equals(viewColumn.Name))
                                    {
                                        tempTableResult.Columns.Add(tempTable.Columns[iColumns].ColumnName, tempTable.Columns[iColumns].DataType);
                                        for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
                                        {
                                            //将修改时间为空的字符串转成datetime时会提示不能转为其他类型，故跳过
                                            if (tempTable.Columns[iColumns].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[iRow][tempTable.Columns[iColumns].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                // The skipped cell stays DBNull, which GetLogContent
                                                // writes as empty text.
                                                continue;
                                            }
                                            // The string is converted back to the column's
                                            // DataType on assignment, so for example a DateTime
                                            // makes a round trip through its default text form.
                                            tempTableResult.Rows[iRow][tempTable.Columns[iColumns].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[iColumns].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Stops after the column at this Index even when no query column
                                // matched its name.
                                break;
                            }
                        }
                        iVisblelColumns = iVisblelColumns + 1;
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
            return tempTableResult;
        }

        /// <summary>
        /// Writes a &lt;user-settings&gt; root with children in exactly the order GetSettingXml
        /// reads by position: gid, userid, create-time, columns, group-by and page. It adds no XML
        /// declaration, so the root is ChildNodes[0] when the document is reloaded.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement userSettingXmlElement = xmlDoc.CreateElement("user-settings");

            XmlElement gidXmlElement = xmlDoc.CreateElement("gid");
            gidXmlElement.InnerText = gridEntity.GID;
            userSettingXmlElement.AppendChild(gidXmlElement);

            XmlElement userIDXmlElement = xmlDoc.CreateElement("userid");
            userIDXmlElement.InnerText = gridEntity.UserID;
            userSettingXmlElement.AppendChild(userIDXmlElement);

            XmlElement createTimeXmlElement = xmlDoc.CreateElement("create-time");
            // Written with the current culture and read back by DateTime.Parse under the same
            // assumption.
            createTimeXmlElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingXmlElement.AppendChild(createTimeXmlElement);

            XmlElement columnsXmlElement = xmlDoc.CreateElement("columns");
            // The child order name, description, index, width, visible matches ChildNodes[0]
            // through [4] in GetSettingXml.
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement columnXmlElement = xmlDoc.CreateElement("column");

                XmlElement columnNameXmlElement = xmlDoc.CreateElement("name");
                columnNameXmlElement.InnerText = column.Name;
                columnXmlElement.AppendChild(columnNameXmlElement);

                XmlElement columnDescriptionXmlElement = xmlDoc.CreateElement("description");
                columnDescriptionXmlElement.InnerText = column.Description;
                columnXmlElement.AppendChild(columnDescriptionXmlElement);

                XmlElement columnIndexXmlElement = xmlDoc.CreateElement("index");
                columnIndexXmlElement.InnerText = column.Index.ToString();
                columnXmlElement.AppendChild(columnIndexXmlElement);

                XmlElement columnWidthXmlElement = xmlDoc.CreateElement("width");
                columnWidthXmlElement.InnerText = column.Width.ToString();
                columnXmlElement.AppendChild(columnWidthXmlElement);

                XmlElement columnVsibleXmlElement = xmlDoc.CreateElement("visible");
                columnVsibleXmlElement.InnerText = column.VisibleState.ToString();
                columnXmlElement.AppendChild(columnVsibleXmlElement);
                columnsXmlElement.AppendChild(columnXmlElement);
            }
            userSettingXmlElement.AppendChild(columnsXmlElement);

            XmlElement groupByXmlElement = xmlDoc.CreateElement("group-by");
            groupByXmlElement.InnerText = gridEntity.GroupBy;
            userSettingXmlElement.AppendChild(groupByXmlElement);

            // page-default and page-pre are read back as ChildNodes[5].ChildNodes[0] and [1];
            // page-pre is the value GetUserSettingJson returns as "show".
            XmlElement pageXmlElement = xmlDoc.CreateElement("page");
            XmlElement pageDetaultXmlElement = xmlDoc.CreateElement("page-default");
            pageDetaultXmlElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageXmlElement.AppendChild(pageDetaultXmlElement);
            XmlElement pagePreXmlElement = xmlDoc.CreateElement("page-pre");
            pagePreXmlElement.InnerText = gridEntity.PagePreCount.ToString();
            pageXmlElement.AppendChild(pagePreXmlElement);
            userSettingXmlElement.AppendChild(pageXmlElement);

            xmlDoc.AppendChild(userSettingXmlElement);
            return xmlDoc;
        }
    }
}
