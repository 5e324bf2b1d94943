/*
 * Serves the AJAX requests of a contact grid, writing one response body per request. Page_Load
 * reads the session user and the query string, then builds two SQL filter fragments: strLINKID
 * from the LINKID parameter and strRange from the user's visible-range code. It then dispatches on
 * the handle parameter. The page and list handlers query info_client_contact with those fragments,
 * and the list rows are reordered to the user's saved grid layout. The setting and rename handlers
 * read and rewrite that layout XML through UserSettingDA, so GetSettingXml and GetUserSettingXml
 * must agree on element positions. Two lookup handlers return an XML option list or a
 * tel/fax/email object for a name.
 */
#region Imports

using System;
using System.Data;
using System.Security;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Xml;

using CalbeRo.EntityDA;
using CalbeRo.Models;

using System.Collections.Generic;

#endregion

namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitContactListGridSource : System.Web.UI.Page
    {
        #region 初始化 ...
        /// <summary>
        /// Page number and page size from the query string. Both stay 0 when absent, and
        /// GetLogContent then returns no rows.
        /// </summary>
        int iCurrentPage = 0;
        int iShowPage = 0;
        /// <summary>
        /// Setting type key passed with the user ID to every UserSettingDA lookup, so all layout
        /// reads and writes on this page hit the same saved record.
        /// </summary>
        string strType = "15";

        string strHandle;
        public string strUserID;

        /// <summary>
        /// SQL fragment appended after the ISDELETED filter in every contact query. It is set in
        /// Page_Load before any handler runs.
        /// </summary>
        string strRange = string.Empty;

        /// <summary>
        /// Column header texts for the rename handler, after Regex.Unescape.
        /// </summary>
        string strOldHeader;
        string strNewHeader;


        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();

        /// <summary>
        /// Either empty or " and LINKID='...'" with a leading space, so it can be concatenated
        /// straight after "ISDELETED=0 ".
        /// </summary>
        string strLINKID;//客户合同（或联系人）

        /// <summary>
        /// The unescaped LINKID value. The lookup handlers compare it against shortname or showname
        /// rather than against LINKID.
        /// </summary>
        string strCustName;//客户名称
        #endregion

        #region Public functions ...
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查是否登录，如没有登录，则跳转到Error
            // Every handler needs strUserID for range and setting lookups. Without a session user
            // the request goes to the error page and no handler output is written.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");

                return;
            }
            #endregion

            #region Get Request value ...

            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            // int.Parse throws on a non-numeric cur_page or show_page, so such a request fails
            // before any handler runs.
            if (Request.QueryString["cur_page"] != null)
            {
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            //LINKID
            if (Request.QueryString["LINKID"] != null)
            {
                // EscapeSql doubles single quotes, so a value such as O'Neil is written as
                // 'O''Neil' and stays one literal inside the WHERE clause.
                strLINKID = " and LINKID='" + EscapeSql(Request.QueryString["LINKID"].ToString().Trim()) + "'";

                UnicodeEncoding encoding = new UnicodeEncoding();
                strCustName = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["LINKID"].ToString())));
            }
            else
            {
                strLINKID = "";
            }

            //范围
            #region
            strRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modExchangesUnit");
            // The range code from GetVISIBLERANGE picks the filter. 0 adds nothing. 1 limits
            // LINKID to GetUnitCompany's list and 3 to GetUnitPerson's list. 4 and any unknown
            // code add " and 1<0", which is always false, so the list is empty and the count is
            // zero.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";//所有小于级别
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The returned string is placed inside in(...) as it is, so GetUnitCompany must
                // return a ready SQL value list.
                strRange = " and LINKID in(" + RangeDA.GetUnitCompany(this.strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and LINKID in(" + RangeDA.GetUnitPerson(this.strUserID.Trim()) + ")";//仅限本人
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";//无任何权限        
            }
            else
            {
                strRange = " and 1<0";//无权限       
            }
            #endregion
            #endregion

            string strReturn = "";

            #region
            // strHandle was lower-cased when read, so handle=LIST matches "list". Each test below
            // runs independently, but a handle equals at most one value, so one body is written.
            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("list"))//获取选择的列表信息
                {
                    if (this.iCurrentPage <= 0 && this.iShowPage < 0)
                    {
                        strReturn = "-2";
                    }
                }

                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the saved layout as JSON, or -3 when the user has none.
                    Response.Write(this.GetUserSettingJson());
                }

                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the integer from GetPageInfo as plain text.
                    Response.Write(this.GetPageInfo().ToString());
                }
                
                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    // Writes the requested page of rows, with columns in the saved layout order.
                    Response.Write(this.GetLogContent(this.iShowPage, this.iCurrentPage));
                }

                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; otherwise -1 is written and no setting is
                    // touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        this.strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes UpdateColumnHeader's integer result.
                        Response.Write(this.UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                if (this.strHandle.Trim().ToLower().Equals("seaicustname"))
                {
                    // The empty document is replaced by GetDoc's result, and the response is
                    // marked as XML.
                    XmlDocument xmlDoc = new XmlDocument();

                    xmlDoc = GetDoc();

                    Response.ContentType = "text/xml";
                    Response.Write(xmlDoc.OuterXml.ToString());
                }

                if (this.strHandle.Trim().ToLower().Equals("seailoadtel"))
                {
                    // Writes tel, fax and email for the contact whose showname equals strCustName.
                    Response.Write(this.GetJosonResult());
                }

            }
            else
            {
                strReturn = "-1";
            }
            
            #endregion


        }

        #endregion

        #region 修改列

        /// <summary>
        /// 修改列
        /// </summary>
        /// <param name="tempOldHeader">列旧名称</param>
        /// <param name="tempNewHeader">列新名称</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no saved layout record or the record has no GID;
            // otherwise returns UpdateUserSetting's result. Only the first column whose
            // Description equals the old header is renamed. If none matches, the layout is still
            // saved, with the same content.
            int iReturn = 0;

            UserSettingDA userSettingDA = new UserSettingDA();

            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);

            GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    // GetSettingXml throws on malformed or short XML, and that exception leaves
                    // this method and the request.
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;

                            break;
                        }
                    }

                    // The XML is rebuilt from the entity rather than edited in place, so the
                    // stored layout always takes GetUserSettingXml's form, including a visible
                    // element for every column.
                    userSettingEntity.Xml = this.GetUserSettingXml(gridEntity).OuterXml;

                    iReturn = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iReturn = -3;
                }
            }
            else
            {
                iReturn = -3;
            }

            return iReturn;
        }

        #endregion

        #region 设置
        /// <summary>
        /// Produces {"show":PagePreCount,"columns":[{name,description,index,width,visible},...]},
        /// or the text -3 when there is no saved layout with a GID.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();

            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);

            GridEntity gridEntity = null;

            StringBuilder sbContent = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    sbContent.Append("{");
                    sbContent.Append("\"show\":" + gridEntity.PagePreCount + ",");//页大小

                    sbContent.Append("\"columns\":");

                    int iIndex = 0;

                    StringBuilder sbColumns = new StringBuilder();

                    // Walks indexes 0 to Count-1 and emits the first column carrying each index,
                    // so the output follows Index rather than stored order. For example, stored
                    // indexes 2,0,1 come out as 0,1,2. Indexes 0,1,5 give two entries, because 5
                    // is never reached.
                    while (gridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity GridColumnEntity in gridEntity.Columns)
                        {
                            if (GridColumnEntity.Index == iIndex)
                            {
                                StringBuilder column = new StringBuilder();

                                column.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(GridColumnEntity.Name) + "\",");
                                column.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(GridColumnEntity.Description) + "\",");
                                column.Append("\"index\":" + GridColumnEntity.Index.ToString() + ",");
                                column.Append("\"width\":" + GridColumnEntity.Width.ToString() + ",");
                                // VisibleState is written as a bare integer, so the client
                                // receives a number rather than a boolean.
                                column.Append("\"visible\":" + GridColumnEntity.VisibleState.ToString());

                                sbColumns.Append(column.ToString() + "},");

                                break;
                            }
                        }

                        iIndex++;
                    }

                    string strColumns = sbColumns.ToString().Trim();

                    // Drops the comma after the last column. With no columns emitted, the array is
                    // [].
                    if (strColumns.EndsWith(","))
                    {
                        strColumns = strColumns.Substring(0, strColumns.Length - 1);
                    }

                    strColumns = "[" + strColumns + "]";

                    sbContent.Append(strColumns);

                    sbContent.Append("}");
                }
                else
                {
                    sbContent.Append("-3");
                }
            }
            else
            {
                sbContent.Append("-3");
            }

            return sbContent.ToString();
        }

        /// <summary>
        /// Parses the layout by child position, not by name. Under the first child node sit gid,
        /// userid, create-time, columns, group-by and page (page-default, page-pre), the order
        /// GetUserSettingXml writes. An XML declaration or leading comment in stored XML would
        /// shift every index.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, DTDs and external entities in the stored XML are not fetched while
            // loading.
            xmlDoc.XmlResolver = null;

            GridEntity gridEntity = new GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, and GetUserSettingXml writes CreateTime
                // with ToString() in the current culture, so the round trip depends on the same
                // culture on both sides.
                gridEntity.CreateTime = System.DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                // 列信息
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                int len = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < len; i++)
                {
                    GridColumnEntity GridColumnEntity = new GridColumnEntity();

                    GridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    GridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    GridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    GridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional. A column with only four children keeps
                    // GridColumnEntity's default VisibleState.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        GridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    columns.Add(GridColumnEntity);
                }

                gridEntity.Columns = columns;

                // 分页
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // int.Parse throws if page-default or page-pre is not an integer, so the whole
                // parse fails rather than returning a partial entity.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception throwEx)
            {
                throw throwEx;
            }

            return gridEntity;
        }

        #endregion

        #region 页码信息
        /// <summary>
        /// The count uses the same ISDELETED, strLINKID and strRange filter as GetLogContent, so
        /// the paging total and the listed rows agree. The returned value is whatever
        /// LogDA.GetPageTotal makes of that count query.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();

            StringBuilder sbContent = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + "");


            int iPageTotal = logDA.GetPageTotal(strSql);

            return iPageTotal;
        }
        #endregion

        #region 日志信息
        /// <summary>
        /// Pages with TOP and NOT IN, newest MODIFIEDTIME first. For show=20 and cur=3, strTopOne
        /// is "top 40" and strTopTwo "top 20". The inner query takes 20 matching rows whose GID is
        /// not among the first 40, which is rows 41 to 60.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();

            StringBuilder sbContent = new StringBuilder();

            string strTopOne = "";
            string strTopTwo = "";

            #region
            string strSql = "";

            // Both values must be positive. Otherwise the else branch runs a query that returns
            // the column shape with no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs no exclusion, so a single TOP show query is enough.
                if (tempCurPage == 1)
                {
                    // {0} becomes "top N". Each CASE turns a 1/0 flag into display text, and any
                    // other value gives NULL. MODIFIEDUSER is replaced by that user's SHOWNAME
                    // through the subquery.
                    strSql = string.Format(
                        "SELECT {0} GID,SHOWNAME,TEL,EMAIL,ADDR,"
                        + "ISFINANCIALSTAFF=(case ISFINANCIALSTAFF when 1 then '是' when 0 then '否' end), "
                        + "ISOPERATOR=(case ISOPERATOR when 1 then '是' when 0 then '否' end), "
                        + "ISSALEMAN=(case ISSALEMAN when 1 then '是' when 0 then '否' end), "
                        + "ISOTHER=(case ISOTHER when 1 then '是' when 0 then '否' end),  "
                        + "ISSTOP=(case ISSTOP when 1 then '是' when 0 then '否' end), "
                        + "MODIFIEDUSER=(select SHOWNAME from [user] where GID=info_client_contact.MODIFIEDUSER), "
                        + "MODIFIEDTIME FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC"
                        , "top " + tempShowPage);
                }
                else
                {
                    // The number of rows before the requested page: show multiplied by (cur - 1).
                    strTopOne = "top " + (tempShowPage * (tempCurPage - 1));
                    strTopTwo = "top " + tempShowPage;
                    // {0} excludes the earlier pages' GIDs and {1} limits the remainder to one
                    // page. The outer select reuses the name info_client_contact as the derived
                    // table's alias, so the correlated MODIFIEDUSER subquery still resolves.
                    strSql = string.Format(
                        "SELECT GID,SHOWNAME,TEL,EMAIL,ADDR,"
                        + "ISFINANCIALSTAFF=(case ISFINANCIALSTAFF when 1 then '是' when 0 then '否' end), "
                        + "ISOPERATOR=(case ISOPERATOR when 1 then '是' when 0 then '否' end), "
                        + "ISSALEMAN=(case ISSALEMAN when 1 then '是' when 0 then '否' end), "
                        + "ISOTHER=(case ISOTHER when 1 then '是' when 0 then '否' end),  "
                        + "ISSTOP=(case ISSTOP when 1 then '是' when 0 then '否' end), "
                        + "MODIFIEDUSER=(select SHOWNAME from [user] where GID=info_client_contact.MODIFIEDUSER), "
                        + "MODIFIEDTIME FROM (SELECT {1} * FROM info_client_contact WHERE " +
                       "GID NOT IN (SELECT {0} GID FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC ) " +
                       "and ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC) AS info_client_contact ", strTopOne, strTopTwo);

                }
            }
            else
            {
                // The condition 1<0 is always false, so the response becomes {rows:[]}.
                strSql = "SELECT GID,SHOWNAME,TEL,EMAIL,ADDR,"
                        + "ISFINANCIALSTAFF=(case ISFINANCIALSTAFF when 1 then '是' when 0 then '否' end), "
                        + "ISOPERATOR=(case ISOPERATOR when 1 then '是' when 0 then '否' end), "
                        + "ISSALEMAN=(case ISSALEMAN when 1 then '是' when 0 then '否' end), "
                        + "ISOTHER=(case ISOTHER when 1 then '是' when 0 then '否' end),  "
                        + "ISSTOP=(case ISSTOP when 1 then '是' when 0 then '否' end), "
                        + "MODIFIEDUSER=(select SHOWNAME from [user] where GID=info_client_contact.MODIFIEDUSER), "
                        + "MODIFIEDTIME FROM info_client_contact where 1<0";

            }
            #endregion

            // Reorders and trims the columns to the saved layout. GID stays first because
            // GetSqlDataIndex always copies column 0 first.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            sbContent.Append("{");

            // The output uses unquoted keys (rows, id, data), so it is a JavaScript object literal
            // rather than strict JSON, for example {rows:[{id:"g1",data:["Ann","123",...]}]}.
            sbContent.Append("rows:[");

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                sbContent.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][0].ToString()) + "\",");

                sbContent.Append("data:[");

                // Starts at 1 because column 0, the GID, goes only into id.
                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    if (i == dt.Columns.Count - 1)
                    {
                        sbContent.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][i].ToString()) + "\"");
                    }
                    else
                    {
                        sbContent.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][i].ToString()) + "\",");
                    }
                }

                // Rows are separated by commas, with none after the last row.
                if (j == dt.Rows.Count - 1)
                {
                    sbContent.Append("]}");//已到最后一组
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
        #endregion

        #region SeaExportInfoBusinessListGridSource信息
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();

            StringBuilder sbTitle = new StringBuilder();
            StringBuilder sbContent = new StringBuilder();
            StringBuilder sbData = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + "");

            DataTable dt = logDA.GetExcuteSql(strSql).Tables[0];

            sbContent.Append("{");

            sbContent.Append("rows:[");

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                sbContent.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][0].ToString()) + "\",");

                sbTitle.Append("userdata:{");

                sbData.Append("data:[");

                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    if (i == dt.Columns.Count - 1)
                    {
                        sbTitle.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[i].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][i].ToString()) + "\"");
                        sbData.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][i].ToString()) + "\"");
                    }
                    else
                    {
                        sbTitle.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[i].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][i].ToString()) + "\",");
                        sbData.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[j][i].ToString()) + "\",");
                    }
                }

                sbTitle.Append("}");

                sbData.Append("]");

                sbContent.Append(sbTitle.ToString() + ",");

                sbContent.Append(sbData);

                if (j == dt.Rows.Count - 1)
                {
                    sbContent.Append("}");//已到最后一组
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
        #endregion

        #region 序号
        /// <summary>
        /// 序号
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a table whose first column is the source's first column, followed by the
            // source columns named in the saved layout, ordered by layout Index from 0 to Count-1.
            // Source columns absent from the layout are dropped, and VisibleState is not checked.
            // For example, layout TEL at 0 and SHOWNAME at 1 give GID, TEL, SHOWNAME. Without a
            // layout record or GID, the source table is returned unchanged.
            UserSettingDA userSettingDA = new UserSettingDA();

            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);

            GridEntity gridEntity = null;

            StringBuilder sbColumns = new StringBuilder();
            DataTable dtContent = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int iIndex = 0;

                    StringBuilder column = new StringBuilder();

                    // The key column and one row per source row are created first, so the loops
                    // below can fill each column by row position i.
                    dtContent.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    //取数据
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow dr = dtContent.NewRow();
                        // Values are copied as strings, and the DataRow converts them to the
                        // column's type on assignment.
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();

                        dtContent.Rows.Add(dr);
                    }

                    //按显示列取数据
                    while (gridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity GridColumnEntity in gridEntity.Columns)
                        {
                            if (GridColumnEntity.Index == iIndex)
                            {
                                for (int c = 1; c < tempTable.Columns.Count; c++)
                                {
                                    if (tempTable.Columns[c].ColumnName.Equals(GridColumnEntity.Name)) {
                                        // Adding a second column with the same name throws, so two
                                        // layout entries naming the same source column make this
                                        // method fail.
                                        dtContent.Columns.Add(tempTable.Columns[c].ColumnName, tempTable.Columns[c].DataType);

                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // An empty DateTime value is skipped and left as
                                            // DBNull, because assigning "" to a DateTime column
                                            // would fail conversion.
                                            if (tempTable.Columns[c].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[i][tempTable.Columns[c].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                dtContent.Rows[i][tempTable.Columns[c].ColumnName] = tempTable.Rows[i][tempTable.Columns[c].ColumnName].ToString();
                                            }
                                        }

                                        break;
                                    }
                                }

                                // After the first layout column carrying this index, the scan
                                // moves to the next index, so a duplicate index contributes only
                                // one column.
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

            return dtContent;
        }

        #endregion

        #region

        /// <summary>
        /// Serialises the layout in the exact child order GetSettingXml reads by position: gid,
        /// userid, create-time, columns, group-by, page. It writes no XML declaration, so the root
        /// stays the document's first child. Every column gets a visible element.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement userSettings = xmlDoc.CreateElement("user-settings");

            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);

            XmlElement userID = xmlDoc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userID);

            XmlElement createTime = xmlDoc.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);

            XmlElement columns = xmlDoc.CreateElement("columns");

            XmlElement column;
            XmlElement columnName;
            XmlElement columnDescription;
            XmlElement columnIindex;
            XmlElement columnWidth;
            XmlElement columnVisible;

            // Columns are written in list order, not Index order, and their Index values are
            // stored as they are.
            foreach (GridColumnEntity GridColumnEntity in gridEntity.Columns)
            {
                column = xmlDoc.CreateElement("column");

                columnName = xmlDoc.CreateElement("name");
                columnName.InnerText = GridColumnEntity.Name;
                column.AppendChild(columnName);

                columnDescription = xmlDoc.CreateElement("description");
                columnDescription.InnerText = GridColumnEntity.Description;
                column.AppendChild(columnDescription);

                columnIindex = xmlDoc.CreateElement("index");
                columnIindex.InnerText = GridColumnEntity.Index.ToString();
                column.AppendChild(columnIindex);

                columnWidth = xmlDoc.CreateElement("width");
                columnWidth.InnerText = GridColumnEntity.Width.ToString();
                column.AppendChild(columnWidth);

                columnVisible = xmlDoc.CreateElement("visible");
                columnVisible.InnerText = GridColumnEntity.VisibleState.ToString();
                column.AppendChild(columnVisible);

                columns.AppendChild(column);
            }

            userSettings.AppendChild(columns);

            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = xmlDoc.CreateElement("page");

            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            userSettings.AppendChild(page);

            xmlDoc.AppendChild(userSettings);

            return xmlDoc;
        }

        #endregion

        #region 列表 XML

        public XmlDocument GetDoc()
        {
            // Entity resolution is off for this document too. If BuildXML's text fails to parse,
            // the exception is swallowed and an empty document is returned.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            string xmlString = BuildXML();

            try
            {
                doc.LoadXml(xmlString);
            }
            catch (Exception ex)
            {

            }

            return doc;
        }

        /// <summary>

        /// 生成XML

        /// </summary>

        public string BuildXML()
        {
            //拼接XML
            StringBuilder sbBuilder = new StringBuilder();

            // Produces <complete> with one option per non-blank SHOWNAME of contacts whose LINKID
            // belongs to a client with shortname equal to strCustName. It always ends with an
            // empty option, so an unmatched or empty name yields only that option.
            sbBuilder.Append("<?xml version=\"1.0\" ?>");
            // Formatting with an empty string leaves the tag as plain "<complete>".
            sbBuilder.AppendFormat("<complete{0}>", string.Empty);

            if (!string.IsNullOrEmpty(strCustName))
            {

                string strtext = "";
                CalbeRo.EntityDA.T_ALL_DA t_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
                // The client's shortname is matched exactly, and every contact of every client
                // with that shortname is listed.
                DataSet ds = t_ALL_DA.GetAllSQL("select * from info_client_contact where linkid in (select GID from info_client where shortname='" + EscapeSql(strCustName) + "')");
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["SHOWNAME"].ToString().Trim() != "")
                        {
                            strtext = dr["SHOWNAME"].ToString().Trim();
                            // SecurityElement.Escape replaces <, >, &, quotes and apostrophes, so
                            // names cannot break the option markup. Value and text are both
                            // SHOWNAME.
                            sbBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", SecurityElement.Escape(dr["SHOWNAME"].ToString().Trim()), SecurityElement.Escape(strtext));
                        }
                    }
                }
            }
            sbBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sbBuilder.Append("</complete>");

            return sbBuilder.ToString();
        }



        #endregion

        #region 得到返回结
        /// <summary>
        /// Looks up contacts by exact showname. Each row overwrites the previous values, so when
        /// several match, the last row returned wins. With no match, all three fields are empty
        /// strings.
        /// </summary>
        private string GetJosonResult()
        {

            string sctel = "";
            string scfax = "";
            string scemail = "";

            CalbeRo.EntityDA.T_ALL_DA t_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            DataSet ds = t_ALL_DA.GetAllSQL("select * from info_client_contact where showname ='" + EscapeSql(strCustName) + "'");
            if (ds != null)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sctel = dr["tel"].ToString().Trim();
                    scfax = dr["fax"].ToString().Trim();
                    scemail = dr["email"].ToString().Trim();
                }
            }

            StringBuilder sbContent = new StringBuilder();

            sbContent.Append("{");
            // Unquoted keys again, giving a JavaScript object literal,
            // {tel:"...",fax:"...",email:"..."}.
            sbContent.Append("tel:\"" + HttpUtility.JavaScriptStringEncode(sctel) + "\",");
            sbContent.Append("fax:\"" + HttpUtility.JavaScriptStringEncode(scfax) + "\",");
            sbContent.Append("email:\"" + HttpUtility.JavaScriptStringEncode(scemail) + "\"");

            sbContent.Append("}");

            return sbContent.ToString();
        }
        #endregion

        /// <summary>
        /// Doubles single quotes, the SQL Server way to write a quote inside a quoted literal; for
        /// example a'b becomes a''b. A null input gives an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
