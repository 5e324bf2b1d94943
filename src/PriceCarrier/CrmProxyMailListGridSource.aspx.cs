/*
 * Serves AJAX requests for a paged mail grid, switching on the handle query value. "setting"
 * returns the user's saved column layout, "page" returns the row count, "list" returns one page of
 * rows and "rename" changes a column caption in the saved layout. Page_Load first builds a SQL
 * filter fragment from the query string and keeps it in ViewState["hid_sel"], which the count and
 * list queries append after ISDELETE=0. The layout is stored as XML per user and type;
 * GetSettingXml and GetUserSettingXml convert it to and from GridEntity, and GetSqlDataIndex uses
 * it to reorder query columns.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections.Generic;
using System.Web.Services;

namespace CalbeRo.PriceCarrier
{
    public class CrmProxyMailListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// The page number starts at 1 and stays 0 when cur_page is absent, which makes list return
        /// no rows.
        /// </summary>
        private int iCurrentPage = 0;		// 当前页次
        /// <summary>
        /// Stays 0 when show_page is absent; any value of 0 or less makes list return no rows.
        /// </summary>
        private int iShowPage = 0;			// 每页显示数量
        /// <summary>
        /// Trimmed and lower-cased in Page_Load. It stays null when handle is absent, and then
        /// nothing is written.
        /// </summary>
        private string strHandle;			// 判断ajax请求行为
        /// <summary>
        /// Paired with strUserID in every UserSettingDA lookup, so it must match the type the
        /// layout was saved under.
        /// </summary>
        private string strType = "47";		// 类型
        /// <summary>
        /// Inserted verbatim right after ISDELETE=0 and before the filter in every query, so it
        /// must be empty or begin with " and ".
        /// </summary>
        private string strRange = string.Empty;	//公司  
        private RangeDA RangeDA = new RangeDA();
        public string strUserID;			// 登陆用户编号
        public string strCompanyID;			// 登陆用户公司编号
        public string strShowName;			// 登陆用户姓名
        public string strDeptName;			// 登陆用户所在部门
        private string strOldHeader, strNewHeader; // 修改表头

        /// <summary>
        /// Decoding the output of GetBytes returns the same text for well-formed strings, so in
        /// each use the real conversion is done by Regex.Unescape.
        /// </summary>
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Each session value is optional, and a missing one leaves its field null.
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
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page or show_page, so a bad value fails
                // the whole request before any handle runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // Reset on every request so the filter reflects only this request's query string. Each
            // clause starts with " and " so it can follow ISDELETE=0 directly.
            ViewState["hid_sel"] = "";//检索条件

            if (Request.QueryString["TITLE"] != null && Request.QueryString["TITLE"].ToString().Trim() != "")
            {
                string tempTITLE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["TITLE"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and TITLE like '%" + tempTITLE.Replace("'", "''") + "%'";
            }
            if (Request.QueryString["createtime"] != null && Request.QueryString["createtime"].ToString().Trim() != "")
            {
                string tempCREATETIME = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["createtime"].ToString().Trim())));
                // convert(char(10),createtime,20) yields yyyy-mm-dd, so this is a text comparison
                // and the client must send the date in that same form.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),createtime,20)>='" + tempCREATETIME.Replace("'", "''") + "'";
            }
            if (Request.QueryString["createtime2"] != null && Request.QueryString["createtime2"].ToString().Trim() != "")
            {
                string tempCREATETIME2 = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["createtime2"].ToString().Trim())));
                // The end bound compares only the day text, so rows created at any time on the end
                // day are included.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),createtime,20)<='" + tempCREATETIME2.Replace("'", "''") + "'";
            }
            if (Request.QueryString["isissue"] != null && Request.QueryString["isissue"].ToString().Trim() != "")
            {
                string tempISISSUE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["isissue"].ToString().Trim())));
                // The value 9 means no issue filter, so isissue=9 lists issued and unissued rows
                // alike.
                if (!tempISISSUE.Trim().Equals("9"))
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and ISISSUE='" + tempISISSUE.Replace("'", "''") + "'";
                }
            }
            string printers = "";
            // strHandle holds a single value, so at most one of the following branches writes a
            // response body.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        printers = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; otherwise -1 is written, which lets the caller
                    // tell a malformed request from the -3 of a missing layout.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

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
                printers = "-1";
            }
        }

        /// <summary>
        /// 更新用户自定义表头
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no saved layout for this type (a null entity or a null
            // GID). Otherwise it returns whatever UpdateUserSetting reports.
            int intResult = 0;
            UserSettingDA objUserSettingDA = new UserSettingDA();
            UserSettingEntity objUserSetting = objUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGridEntity = null;
            if (objUserSetting != null)
            {
                if (objUserSetting.GID != null)
                {
                    objGridEntity = GetSettingXml(objUserSetting.Xml);
                    // Only the first column whose caption equals tempOldHeader is renamed. If none
                    // matches, the layout is rebuilt unchanged and still saved.
                    foreach (GridColumnEntity column in objGridEntity.Columns)
                    {
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is regenerated and stored as OuterXml, so the element order
                    // written by GetUserSettingXml must stay the one GetSettingXml reads.
                    objUserSetting.Xml = GetUserSettingXml(objGridEntity).OuterXml;
                    intResult = objUserSettingDA.UpdateUserSetting(objUserSetting);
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
        /// 获取用户自定义表头Json格式
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Produces {"show":PagePreCount,"columns":[...]}, or the bare text -3 when no layout
            // is saved.
            UserSettingDA objUserSettingDA = new UserSettingDA();
            UserSettingEntity objUserSetting = objUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGridEntity = null;
            StringBuilder htmlStr = new StringBuilder();
            if (objUserSetting != null)
            {
                if (objUserSetting.GID != null)
                {
                    objGridEntity = GetSettingXml(objUserSetting.Xml);

                    htmlStr.Append("{");
                    htmlStr.Append("\"show\":" + objGridEntity.PagePreCount + ",");
                    htmlStr.Append("\"columns\":");

                    int i = 0;
                    int cnt = objGridEntity.Columns.Count;
                    StringBuilder strBuilder = new StringBuilder();
                    // The outer loop walks positions 0 to count-1, and the inner loop takes the
                    // first column with that Index, so output follows Index order. For example,
                    // columns with Index 1 and 0 are emitted as 0 and then 1. A column whose Index
                    // is out of range, or repeats an earlier column's Index, is never emitted.
                    while (cnt > i)
                    {
                        foreach (GridColumnEntity column in objGridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                StringBuilder strTrBuilder = new StringBuilder();
                                strTrBuilder.Append("{\"name\":\"" + column.Name + "\",");
                                // The description can be changed through rename, so it is escaped
                                // for a JavaScript string literal before being quoted.
                                strTrBuilder.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(column.Description) + "\",");
                                strTrBuilder.Append("\"index\":" + column.Index.ToString() + ",");
                                strTrBuilder.Append("\"width\":" + column.Width.ToString() + ",");
                                // VisibleState is written as a bare number, not a boolean.
                                strTrBuilder.Append("\"visible\":" + column.VisibleState.ToString());

                                strBuilder.Append(strTrBuilder.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string tempStr = strBuilder.ToString().Trim();
                    // Drops the trailing comma left by the last column; if no column matched, the
                    // result is [].
                    if (tempStr.EndsWith(","))
                    {
                        tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    }
                    tempStr = "[" + tempStr + "]";
                    htmlStr.Append(tempStr);

                    htmlStr.Append("}");
                }
                else
                {
                    htmlStr.Append("-3");
                }
            }
            else
            {
                htmlStr.Append("-3");
            }

            return htmlStr.ToString();
        }

        /// <summary>
        /// 解析XML至实体
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads by child position, not by element name. The root's children must be gid,
            // userid, create-time, columns, group-by and page in that order, and each column's
            // children must be name, description, index, width and visible. ChildNodes[0] is the
            // document's first node, so an XML declaration before the root would shift every read.
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the culture-dependent ToString
                // that GetUserSettingXml writes.
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> ilsColumns = new List<GridColumnEntity>();
                int ColumnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < ColumnCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    ilsColumns.Add(gridColumnEntity);
                }
                gridEntity.Columns = ilsColumns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element's first child is the default count and its second is the
                // per-page count shown to the client.
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        private int GetPageInfo()
        {
            // Counts non-deleted rows with the same filter that list uses, so the total and the
            // pages agree. The caller writes the number as plain text.
            LogDA objLogDA = new LogDA();
            StringBuilder htmlStr = new StringBuilder();

            string strSql = string.Format(@"SELECT COUNT(*) FROM crm_proxy_mail where ISDELETE=0 {0}{1}", strRange, ViewState["hid_sel"].ToString().Trim());
            int rowCount = objLogDA.GetPageTotal(strSql);
            return rowCount;
        }

        /// <summary>
        /// jqGrid格式
        /// </summary>
        /// <param name="tempShowPage">每页数量</param>
        /// <param name="tempCurPage">当前页码</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Pages are cut with TOP. Page 1 takes TOP n directly. A later page excludes the first
            // n*(p-1) GIDs in CREATETIME DESC order and takes TOP n of the rest. For example, with
            // 20 rows per page, page 3 builds "top 40" for the excluded GIDs and "top 20" for the
            // result.
            LogDA objLogDA = new LogDA();
            StringBuilder htmlStr = new StringBuilder();
            string strSqlA = "";
            string strSqlB = "";
            string strSqlC = "";
            // A page size or page number of zero or less selects the where 1<0 query, which keeps
            // the column shape but returns no rows, giving {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // ISISSUE stored as 'False' or 'True' is shown as 否 or 是, and any other value
                    // becomes NULL, which prints as empty text. CREATEUSER is replaced by the
                    // SHOWNAME of the user row with that GID.
                    strSqlA = string.Format(@"SELECT {0} GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=crm_proxy_mail.CREATEUSER),CREATETIME FROM crm_proxy_mail where ISDELETE=0 {1}{2} ORDER BY CREATETIME DESC" ,"top "+ tempShowPage, strRange, ViewState["hid_sel"].ToString().Trim());
                }
                else
                {
                    strSqlC = "top " + tempShowPage * (tempCurPage - 1);
                    strSqlB = "top " + tempShowPage;
                    strSqlA = string.Format(@"SELECT GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=crm_proxy_mail.CREATEUSER),CREATETIME FROM 
                                            (SELECT {1} * FROM crm_proxy_mail WHERE ISDELETE=0 and GID NOT IN (SELECT {0} GID FROM crm_proxy_mail where  ISDELETE=0 {2}{3} ORDER BY CREATETIME DESC ) {2}{3} ORDER BY CREATETIME DESC) AS A ", strSqlC, strSqlB, strRange, ViewState["hid_sel"].ToString().Trim());
                }

            }
            else
            {
                strSqlA = @"SELECT GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=crm_proxy_mail.CREATEUSER),CREATETIME FROM crm_proxy_mail where 1<0";
            }
            // Reorders the columns per the user's layout; GID stays in column 0, which the loop
            // below relies on.
            DataTable dtable = GetSqlDataIndex(objLogDA.GetExcuteSql(strSqlA).Tables[0]);
            // The keys rows, id and data are unquoted, so the text is a JavaScript object literal
            // rather than strict JSON.
            htmlStr.Append("{");
            htmlStr.Append("rows:[");
            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                htmlStr.Append("{id:\"" + dtable.Rows[i][0].ToString() + "\",");
                htmlStr.Append("data:[");
                // Each data array starts with a constant "0", so data[k] lines up with table
                // column k. For example, a table of GID, TITLE, CREATETIME gives data ["0", title,
                // time].
                htmlStr.Append("\"0\",");
                for (int j = 1; j < dtable.Columns.Count; j++)
                {
                    if (j == dtable.Columns.Count - 1)
                    {
                        htmlStr.Append("\"" + HttpUtility.JavaScriptStringEncode(dtable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        htmlStr.Append("\"" + HttpUtility.JavaScriptStringEncode(dtable.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Commas are placed only between rows, so the last row closes without one.
                if (i == dtable.Rows.Count - 1)
                {
                    htmlStr.Append("]}");
                }
                else
                {
                    htmlStr.Append("]},");
                }
            }
            htmlStr.Append("]");
            htmlStr.Append("}");

            return htmlStr.ToString();
        }

        /// <summary>
        /// 测试封装返回JSON数据集
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA objLogDA = new LogDA();
            StringBuilder htmlStr = new StringBuilder();
            StringBuilder tmpUdBuilder = new StringBuilder();
            StringBuilder tmpDaBuilder = new StringBuilder();
            string strSql = string.Format(@"SELECT COUNT(*) FROM crm_proxy_mail where ISDELETE=0 {0}{1}", strRange,ViewState["hid_sel"].ToString().Trim());
            DataTable dtable = objLogDA.GetExcuteSql(strSql).Tables[0];
            htmlStr.Append("{");
            htmlStr.Append("rows:[");
            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                htmlStr.Append("{id:\"" + dtable.Rows[i][0].ToString() + "\",");
                tmpUdBuilder.Append("userdata:{");
                tmpDaBuilder.Append("data:[");
                for (int j = 1; j < dtable.Columns.Count; j++)
                {
                    if (j == dtable.Columns.Count - 1)
                    {
                        tmpUdBuilder.Append("\"" + dtable.Columns[j].ColumnName + "\":\"" + dtable.Rows[i][j].ToString() + "\"");
                        tmpDaBuilder.Append("\"" + dtable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        tmpUdBuilder.Append("\"" + dtable.Columns[j].ColumnName + "\":\"" + dtable.Rows[i][j].ToString() + "\",");
                        tmpDaBuilder.Append("\"" + dtable.Rows[i][j].ToString() + "\",");
                    }
                }
                tmpUdBuilder.Append("}");
                tmpDaBuilder.Append("]");
                htmlStr.Append(tmpUdBuilder.ToString() + ",");
                htmlStr.Append(tmpDaBuilder);
                if (i == dtable.Rows.Count - 1)
                {
                    htmlStr.Append("}");
                }
                else
                {
                    htmlStr.Append("},");
                }
            }
            htmlStr.Append("]");
            htmlStr.Append("}");

            return htmlStr.ToString();
        }

        /// <summary>
        /// 对DataTable按用户自定义序号排序，方便返回JSON格式
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns tempTable unchanged when the user has no saved layout. Otherwise it builds a
            // new table holding the first column followed by the layout's columns in Index order.
            // Query columns the layout does not name are dropped, and layout names absent from the
            // query are skipped.
            UserSettingDA objUserSettingDA = new UserSettingDA();
            UserSettingEntity objUserSetting = objUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGridEntity = null;
            StringBuilder htmlStr = new StringBuilder();
            DataTable dtable = new DataTable();
            if (objUserSetting != null)
            {
                if (objUserSetting.GID != null)
                {
                    objGridEntity = GetSettingXml(objUserSetting.Xml);

                    int i = 0;
                    int cnt = objGridEntity.Columns.Count;
                    StringBuilder strBuilder = new StringBuilder();
                    // The first column and all rows are created up front, so later columns can be
                    // filled by row position; row k of the result matches row k of tempTable.
                    dtable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow dr = dtable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        dtable.Rows.Add(dr);
                    }
                    // Uses the same Index-ordered walk as GetUserSettingJson, so the JSON headers
                    // and the list data share one column order.
                    while (cnt > i)
                    {
                        foreach (GridColumnEntity column in objGridEntity.Columns)
                        {
                            if (column.Index == i)
                            {

                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(column.Name))
                                    {
                                        // Names in the layout must be distinct, because
                                        // DataColumnCollection.Add rejects a column name already
                                        // present.
                                        dtable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // An empty DateTime cell is left unset so the new row
                                            // keeps DBNull instead of receiving empty text in a
                                            // DateTime column.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {

                                            }
                                            else
                                            {
                                                dtable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column with this Index is used, and then
                                // the walk moves to the next position.
                                break;
                            }
                        }
                        i++;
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

            return dtable;
        }


        /// <summary>
        /// 用实体构造XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes exactly the element order that GetSettingXml reads by position, without an
            // XML declaration, so the user-settings root is the document's first child.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");
            XmlElement rootGID = doc.CreateElement("gid");
            rootGID.InnerText = gridEntity.GID;
            root.AppendChild(rootGID);
            XmlElement rootUserID = doc.CreateElement("userid");
            rootUserID.InnerText = gridEntity.UserID;
            root.AppendChild(rootUserID);
            XmlElement rootCreateTime = doc.CreateElement("create-time");
            // Written with the current culture's format, which GetSettingXml parses back under the
            // same culture.
            rootCreateTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(rootCreateTime);
            XmlElement rootColumns = doc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement rootColumn = doc.CreateElement("column");
                XmlElement rootColumnName = doc.CreateElement("name");
                rootColumnName.InnerText = column.Name;
                rootColumn.AppendChild(rootColumnName);
                XmlElement rootColumnDescription = doc.CreateElement("description");
                rootColumnDescription.InnerText = column.Description;
                rootColumn.AppendChild(rootColumnDescription);
                XmlElement rootColumnIndex = doc.CreateElement("index");
                rootColumnIndex.InnerText = column.Index.ToString();
                rootColumn.AppendChild(rootColumnIndex);
                XmlElement rootColumnWidth = doc.CreateElement("width");
                rootColumnWidth.InnerText = column.Width.ToString();
                rootColumn.AppendChild(rootColumnWidth);
                XmlElement rootColumnVisible = doc.CreateElement("visible");
                rootColumnVisible.InnerText = column.VisibleState.ToString();
                rootColumn.AppendChild(rootColumnVisible);
                rootColumns.AppendChild(rootColumn);
            }
            root.AppendChild(rootColumns);
            XmlElement rootGroupBy = doc.CreateElement("group-by");
            rootGroupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(rootGroupBy);
            XmlElement rootPage = doc.CreateElement("page");
            XmlElement rootPageDefault = doc.CreateElement("page-default");
            // page-default comes before page-pre, matching the two positions GetSettingXml reads
            // under page.
            rootPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            rootPage.AppendChild(rootPageDefault);
            XmlElement rootPagePre = doc.CreateElement("page-pre");
            rootPagePre.InnerText = gridEntity.PagePreCount.ToString();
            rootPage.AppendChild(rootPagePre);
            root.AppendChild(rootPage);
            doc.AppendChild(root);
            return doc;
        }
    }
}
