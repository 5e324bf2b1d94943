/*
 * Serves the data requests of a grid page for sailing-date records. Each call reads the session
 * user and query-string options, builds a SQL filter fragment, and writes one plain-text answer
 * chosen by the "handle" parameter. "setting" returns the user's grid layout as JSON, "page"
 * returns the result of a count query, "list" returns one page of rows as a grid object, and
 * "rename" changes a column caption in the stored layout. The layout is stored per user as XML:
 * GetSettingXml reads it by element position and GetUserSettingXml writes the same positions back,
 * so the two must stay in step.
 */
using System;
using System.Xml;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using CalbeRo;

namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateListHtmlGridSource : System.Web.UI.Page
    {

        #region variable

        /// <summary>
        /// Key passed with the user ID to every UserSettingDA lookup here, selecting which stored
        /// layout record belongs to this grid.
        /// </summary>
        private string strType = "43"; //User Setting Table Type field value.

        int iCurrentPage;

        int iShowPage;

        String strHandle;

        public string strUserID;

        public string strCompanyID;

        public string strShowName;

        public string strDeptName;

        /// <summary>
        /// Starts empty, so by default it adds nothing to the WHERE clauses it is concatenated
        /// into; every count and list query inserts it just before the query-string filters.
        /// </summary>
        string strRange = string.Empty;

        private CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();

        UnicodeEncoding unicode = new UnicodeEncoding();

        #endregion

        /// <summary>
        /// The order matters: identity is read from session first because every layout lookup keys
        /// on strUserID, and ViewState["hid_sel"] is rebuilt before dispatch because GetPageInfo
        /// and GetLogContent read it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            // int.Parse throws FormatException for a non-numeric cur_page or show_page, so the
            // request ends before any handler writes. When either is absent it stays 0, and the
            // list handler then answers with empty rows.
            if (Request.QueryString["cur_page"] != null)
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());

            if (Request.QueryString["show_page"] != null)
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());

            // Each clause appended below begins with " and ", so the whole fragment can follow
            // "ISDELETE=0" directly.
            ViewState["hid_sel"] = "";  //SQL语句后面的条件
            if (Request.QueryString["TITLE"] != null && Request.QueryString["TITLE"].ToString().Trim() != "")
            {
                string title = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["TITLE"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and TITLE like '%" + title.Replace("'", "''") + "%'";
            }

            if (Request.QueryString["begintime"] != null && Request.QueryString["begintime"].ToString().Trim() != "")
            {
                string begintime = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["begintime"].ToString().Trim())));
                // Style 20 renders BEGINTIME as text, and char(10) keeps only its yyyy-mm-dd part,
                // so the comparison is between strings. The parameter must use the same
                // zero-padded form to order correctly. This is an inclusive lower bound.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),BEGINTIME,20)>='" + begintime.Replace("'", "''") + "'";
            }
            if (Request.QueryString["begintime2"] != null && Request.QueryString["begintime2"].ToString().Trim() != "")
            {
                string begintime = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["begintime2"].ToString().Trim())));
                // Inclusive upper bound; because only the date part is compared, records from
                // anywhere in that last day are included.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),BEGINTIME,20)<='" + begintime.Replace("'", "''") + "'";
            }

            // Always appended last, so every query is limited to rows with ISISSUE=1 whatever
            // other filters were sent.
            ViewState["hid_sel"] = ViewState["hid_sel"] + " and ISISSUE=1 "; 



            //TITLE,BEGINTIME

            String returntest = "";

            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        returntest = "-2";
                    }
                }

                // handle was lowercased when read, so every match is case-insensitive. The checks
                // are separate ifs, but handle holds a single value, so at most one handler
                // writes.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The integer is written as its decimal text.
                    Response.Write((GetPageInfo()));
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // show_page is the page size and cur_page the 1-based page number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; otherwise "-1" is written and the stored layout
                    // is not touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes -3 when no layout exists, otherwise whatever UpdateUserSetting
                        // returned.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader).ToString());
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

            }
            else
            {
                returntest = "-1";
            }
        }

        #region 栏目重命名
        private string strOldHeader;

        private string strNewHeader;

        /**
        * 
        * Update Column Header.
        * 
        **/
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Loads the user's layout and changes the Description of the first column whose
            // Description matches old exactly (ordinal, case-sensitive). It then serializes the
            // layout with GetUserSettingXml and saves it. If nothing matches, the layout is still
            // rewritten unchanged and saved. A missing record or a null GID gives -3 without
            // touching storage.
            int result = 0;
            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    foreach (CalbeRo.Models.GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            // When several columns share the same caption, only the first one is
                            // renamed.
                            break;
                        }
                    }

                    // The whole XML is regenerated from the parsed entity, so it holds only the
                    // elements GetSettingXml read and GetUserSettingXml writes.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml; //Create XML File.

                    result = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    result = -3; //对应的记录不存在
                }
            }
            else
            {
                result = -3; //对应的记录不存在.

            }

            return result;
        }
        #endregion

        #region Create Setting Json

        /// <summary>
        /// Builds {"show":PagePreCount,"columns":[...]} with the columns sorted by Index, or the
        /// text "-3" when there is no layout record or its GID is null. The client receives the
        /// result unchanged.
        /// </summary>
        private string GetUserSettingJson()
        {
            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();

            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();


            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    //Create JSON String.
                    sb.Append("{");
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");

                    int index = 0;
                    StringBuilder sbColumns = new StringBuilder();

                    // The outer loop counts index from 0 to Count-1, and the inner loop takes the
                    // first column with that Index. Index values outside that range, and repeated
                    // ones, are dropped. Example: three columns with Index 0, 2 and 5 emit only 0
                    // and 2, because the loop stops after index 2.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == index)
                            {
                                StringBuilder sbTemp = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes and backslashes, so names
                                // containing them keep the quoted JSON string intact.
                                sbTemp.Append("{\"name\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(columnEntity.Name) + "\",");
                                sbTemp.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(columnEntity.Description) + "\",");
                                sbTemp.Append("\"index\":" + columnEntity.Index + ",");
                                sbTemp.Append("\"width\":" + columnEntity.Width + ",");
                                // VisibleState is written as a bare number, not a boolean or a
                                // string.
                                sbTemp.Append("\"visible\":" + columnEntity.VisibleState);
                                sbColumns.Append(sbTemp.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }

                    string strColumnValue = sbColumns.ToString().Trim();
                    // Removes the comma after the last column; with zero columns the result is
                    // "[]".
                    if (strColumnValue.EndsWith(","))
                    {
                        strColumnValue = strColumnValue.Substring(0, strColumnValue.Length - 1);
                    }
                    strColumnValue = "[" + strColumnValue + "]";

                    sb.Append(strColumnValue);

                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");
                }
            }
            else
            {
                sb.Append("-3");
            }
            return sb.ToString();
        }

        #endregion

        #region 获取配置项目
        /// <summary>
        /// Parses by position, not by element name. Under the first node: child 0 gid, 1 userid, 2
        /// create-time, 3 columns, 4 group-by, 5 page (page-default, then page-pre). Each column
        /// holds name, description, index, width and an optional visible. ChildNodes[0] is taken as
        /// the root, so a leading XML declaration or comment node would shift every position. A
        /// missing node or non-numeric text raises an exception, which reaches the caller.
        /// </summary>
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the culture-dependent
                // CreateTime.ToString() that GetUserSettingXml writes.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<CalbeRo.Models.GridColumnEntity> columnEntityList = new List<CalbeRo.Models.GridColumnEntity>();
                int count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < count; i++)
                {
                    CalbeRo.Models.GridColumnEntity columnEntity = new CalbeRo.Models.GridColumnEntity();

                    //Name Node
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();

                    //Description Node
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    //Index Node

                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());

                    //Width Node
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());

                    //Visible Node
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        // visible is optional: a column with only four child elements keeps the
                        // entity's default VisibleState.
                        columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    columnEntityList.Add(columnEntity);
                }

                gridEntity.Columns = columnEntityList;

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                // DefaultPrePageCount is the first child of the page element and PagePreCount the
                // second; only PagePreCount is sent as "show" in the setting JSON.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());

                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion

        #region 获取Log页数
        /// <summary>
        /// Builds a count query with the same ISDELETE, strRange and hid_sel conditions as the list
        /// query, so it counts the same filtered set. It returns whatever LogDA.GetPageTotal
        /// derives from that query.
        /// </summary>
        private int GetPageInfo()
        {
            CalbeRo.EntityDA.LogDA logDataAccess = new CalbeRo.EntityDA.LogDA();
            StringBuilder strBuilder = new StringBuilder();

            //SQL Count Text.
            string strSqlCount = "SELECT COUNT(*) FROM op_sailingdate where ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim();

            int intPageTotal = logDataAccess.GetPageTotal(strSqlCount);

            return intPageTotal;
        }
        #endregion

        #region 获取Log数据内容
        /// <summary>
        /// Fetches one page of records, reorders its columns by the user's layout through
        /// GetSqlDataIndex, and serializes it as {rows:[{id:"GID",data:["0",...]}]}. The keys are
        /// unquoted, in JavaScript object-literal style.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            CalbeRo.EntityDA.LogDA logDataAccess = new CalbeRo.EntityDA.LogDA();
            StringBuilder strBuilder = new StringBuilder();

            //SQL Sentence String.
            string strSql = "";
            string showTopPage = "";
            string notInTopString = "";

            // If either value is zero or negative, the else branch runs a query whose condition
            // 1<0 returns no rows but the same columns, so the output is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    //SQL sentence text.
                    strSql = "SELECT " + "top " + tempShowPage + " GID,TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=op_sailingdate.CREATEUSER),BEGINTIME FROM op_sailingdate where ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY BEGINTIME DESC";
                }
                else
                {
                    // Pages by exclusion. It skips the first show*(cur-1) GIDs in BEGINTIME DESC
                    // order, then takes the next show rows. Example: show 20, page 3 gives "NOT IN
                    // (top 40)" and then top 20, which is rows 41 to 60. The inner and outer
                    // queries both repeat strRange and hid_sel, so the skipped set and the
                    // remaining set come from the same filtered rows.
                    notInTopString = "top " + (tempShowPage * (tempCurPage - 1));
                    showTopPage = "top " + tempShowPage;
                    //SQL sentence text.
                    strSql = "SELECT GID,TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=op_sailingdate.CREATEUSER),BEGINTIME FROM (SELECT " + showTopPage + " * FROM op_sailingdate WHERE ISDELETE=0 and GID NOT IN (SELECT " + notInTopString + " GID FROM op_sailingdate where  ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY BEGINTIME DESC ) " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY BEGINTIME DESC) AS A ";
                }

            }
            else
            {
                strSql = "SELECT GID,TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=op_sailingdate.CREATEUSER),BEGINTIME FROM op_sailingdate where 1<0";
            }

            // Only the first table of the returned DataSet is used.
            DataTable dataTable = logDataAccess.GetExcuteSql(strSql).Tables[0];

            DataTable dataTableIndex = GetSqlDataIndex(dataTable);


            //Json Content.
            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < dataTableIndex.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTableIndex.Rows[i][0].ToString()) + "\",");
                strBuilder.Append("data:[");
                // The literal "0" fills the first data cell of every row, ahead of the
                // layout-ordered values. Column 0 (GID) is emitted as id instead of as data.
                strBuilder.Append("\"0\",");
                for (int j = 1; j < dataTableIndex.Columns.Count; j++)
                {
                    if (j == dataTableIndex.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTableIndex.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTableIndex.Rows[i][j].ToString()) + "\"" + ",");
                    }
                }
                // The last row gets no trailing comma, so the rows array stays well formed.
                if (i == dataTableIndex.Rows.Count - 1)
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }
            }

            strBuilder.Append("]");
            strBuilder.Append("}"); //Json End.
            return strBuilder.ToString();
        }
        #endregion

        #region 获取Log数据内容,主要用于Web方式
        /// <summary>
        /// Runs the count query with the page's filters. For each result row it appends an id taken
        /// from column 0, a userdata object keyed by column name, and a data array built from the
        /// remaining columns.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            CalbeRo.EntityDA.LogDA logDataAccess = new CalbeRo.EntityDA.LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder strBuilder1 = new StringBuilder();
            StringBuilder strBuilder2 = new StringBuilder();

            //SQL Sentence String.
            string strSql = "SELECT COUNT(*) FROM op_sailingdate where ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim();

            DataTable dataTable = logDataAccess.GetExcuteSql(strSql).Tables[0];


            //Json Content.
            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][0].ToString()) + "\",");
                strBuilder1.Append("userdata:{");
                strBuilder2.Append("data:[");
                for (int j = 1; j < dataTable.Columns.Count; j++)
                {
                    if (j == dataTable.Columns.Count - 1)
                    {
                        strBuilder1.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Columns[j].ColumnName) + "\":" + "\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\"");
                        strBuilder2.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder1.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Columns[j].ColumnName) + "\":" + "\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\",");
                        strBuilder2.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\"" + ",");
                    }
                }
                strBuilder1.Append("}");
                strBuilder2.Append("]");
                strBuilder.Append(strBuilder1.ToString() + ",");
                strBuilder.Append(strBuilder2);
                if (i == dataTable.Rows.Count - 1)
                {
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("},");
                }
            }

            strBuilder.Append("]");
            strBuilder.Append("}"); //Json End.


            return strBuilder.ToString();
        }
        #endregion

        #region 根据对应的User生成表格头部及其对应的字段
        /// <summary>
        /// Copies the first column (GID) plus only the query columns named in the layout, in layout
        /// Index order, into a new table; other query columns are dropped. Example: a query with
        /// GID, TITLE, CREATEUSER, BEGINTIME and a layout of BEGINTIME Index 0 and TITLE Index 1
        /// gives GID, BEGINTIME, TITLE. VisibleState plays no part here. With no layout, the input
        /// table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable) //Muti Text Field
        {

            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();

            DataTable reDataTable = new DataTable(); //Return Table.
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int index = 0;
                    StringBuilder sbColumns = new StringBuilder();
                    reDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType); //第一列

                    // Rows are created up front holding only GID, so the column loop below can
                    // fill existing rows by position j; the row order stays the query order.
                    for (int i = 0; i < tempTable.Rows.Count; i++) //添加值
                    {
                        DataRow dr = reDataTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        reDataTable.Rows.Add(dr);
                    }
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == index)
                            {
                                //添加栏目
                                for (int m = 1; m < tempTable.Columns.Count; m++)
                                {
                                    if (tempTable.Columns[m].ColumnName.Equals(columnEntity.Name))
                                    {
                                        //添加栏目
                                        reDataTable.Columns.Add(tempTable.Columns[m].ColumnName, tempTable.Columns[m].DataType);

                                        //添加值
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            //如果是日期格式,不需添加
                                            if (tempTable.Columns[m].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[j][tempTable.Columns[m].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                //Does Not Require Operation.
                                            }
                                            else
                                            {
                                                reDataTable.Rows[j][tempTable.Columns[m].ColumnName] = tempTable.Rows[j][tempTable.Columns[m].ColumnName].ToString();
                                            }
                                        }

                                        break;
                                    }
                                }

                                // Only the first layout column carrying this Index is used; later
                                // columns with the same Index are ignored.
                                break;
                            }
                        }

                        index++;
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
            return reDataTable;
        }
        #endregion

        #region 添加内容到XML文件中
        /// <summary>
        /// 添加内容到XML文件中
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(CalbeRo.Models.GridEntity gridEntity)
        {
            // Writes the elements in exactly the order GetSettingXml reads them by position, and
            // always writes visible. No declaration is added, so on reload ChildNodes[0] is the
            // user-settings element.
            XmlDocument xml = new XmlDocument();
            XmlElement user = xml.CreateElement("user-settings");

            //--<gid></gid>.
            XmlElement gid = xml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            user.AppendChild(gid);

            //--<userid></userid>.
            XmlElement userid = xml.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            user.AppendChild(userid);

            //--<create-time></create-time>.
            XmlElement createTime = xml.CreateElement("create-time");
            // Written with the culture-dependent ToString, which GetSettingXml reads back with
            // DateTime.Parse; both must run under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            user.AppendChild(createTime);

            //--<columns></columns>.
            XmlElement columns = xml.CreateElement("columns");

            //--<column></column> --> Start.
            XmlElement column;

            //--<name></name> --> Start.
            XmlElement columnName;

            //--<description></description> --> Start.
            XmlElement description;

            //--<index></index> --> Start.
            XmlElement index;

            //--<width></width> --> Start.
            XmlElement width;

            //--<visible></visible> --> Start.
            XmlElement visible;

            foreach (CalbeRo.Models.GridColumnEntity columnEntity in gridEntity.Columns)
            {
                column = xml.CreateElement("column");

                columnName = xml.CreateElement("name");
                columnName.InnerText = columnEntity.Name;
                column.AppendChild(columnName);

                description = xml.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);

                index = xml.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);

                width = xml.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);

                visible = xml.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }

            user.AppendChild(columns);

            //--<group-by></group-by>.
            XmlElement groupby = xml.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            user.AppendChild(groupby);

            //--<page></page> --> Start.
            XmlElement page = xml.CreateElement("page");

            //--<page-default></page-default>.
            XmlElement pageDefault = xml.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            //--<page-pre></page-pre>.
            XmlElement pagePre = xml.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            user.AppendChild(page);

            xml.AppendChild(user); //Add element created.

            return xml;
        }
        #endregion

    }
}
