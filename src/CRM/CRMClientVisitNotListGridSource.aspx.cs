/*
 * Serves a grid client as a plain-text data endpoint. Page_Load needs a session user and builds a
 * visibility filter from that user's range code. It also builds a record filter from the query
 * string, then writes the output chosen by the "handle" parameter. The "setting", "page", "list"
 * and "rename" handles read or change the user's saved grid layout, stored as XML, or page through
 * visit records. The "isdel" and "isedit" handles act on the GIDs passed in "gids". The helpers
 * read strRange, strgids and ViewState["hid_sel"], so Page_Load must fill these before any handle
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data.Common;

namespace CalbeRo.CRM
{
    public partial class CRMClientVisitNotListGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Setting-type key used by every user-setting lookup and update on this page.
        /// </summary>
        private string strType = "46";
        public string strgids = "";
        public string strCLIENTGID = "";
        /// <summary>
        /// Page number and page size from the query string; both stay 0 when absent.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;

        /// <summary>
        /// SQL fragment appended directly after other WHERE conditions, so it is either empty or
        /// begins with " and ".
        /// </summary>
        public string strRange = string.Empty;
        public string strSearch = "";

        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Header texts for the "rename" handle, unescaped from the query string.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;

        private RangeDA RangeDA = new RangeDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page and nothing else
            // runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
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

            //获取数据权限控制
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
            // Range code "0" adds no condition. Codes "1" and "3" restrict GID to the list RangeDA
            // returns for this user, and that list is placed verbatim inside IN(...).
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and GID in(" + RangeDA.GetCRMClientVisitListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and GID in(" + RangeDA.GetCRMClientVisitListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // Code "4", like any code not handled above, appends a condition that is always
                // false, so every query that uses strRange returns no rows.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }


            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException for a non-numeric value, which aborts the
                // request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }
            // Reset on every request; the filters below are concatenated onto it, and the list,
            // page-count and list-query helpers append it to their WHERE clauses.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
            {
                strCLIENTGID = Request.QueryString["clientgid"].ToString().Trim();
                // Single quotes are doubled so the value stays inside the SQL string literal.
                this.ViewState["hid_sel"] += " and CLIENTGID='" + strCLIENTGID.Replace("'", "''") + "'";
            }
            if (Request.QueryString["tbDay"] != null && Request.QueryString["tbDay"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new UnicodeEncoding();
                string tbDay = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbDay"].ToString().Trim())));
                decimal tbDayValue;
                if (decimal.TryParse(tbDay, out tbDayValue))
                {
                    this.ViewState["hid_sel"] += " and convert(char(10),VISITDATE,20)<(convert(char(10),(getdate()-" + tbDayValue.ToString(CultureInfo.InvariantCulture) + "),20))";
                }
                else
                {
                    // A tbDay that is not a number matches nothing.
                    this.ViewState["hid_sel"] += " and 1<0 ";
                }
            }
            else {
                // Without tbDay the list and count match nothing, so the grid stays empty until a
                // day count is given.
                this.ViewState["hid_sel"] += " and 1<0 ";
            }
            string result_message = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        result_message = "-2";
                    }
                }
                // strHandle is already trimmed and lower-cased, and each literal is distinct, so
                // at most one of these blocks writes output.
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
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding converter = new UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the integer from UpdateColumnHeader: the update result, or -3
                        // when the user has no saved setting.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 tells the client that one of the two headers was missing.
                        Response.Write("-1");
                    }
                }
                // This if/else chain runs independently of the checks above.
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("isedit")) {
                    Response.Write(getisEdit());
                }
                else
                {
                }
            }
            else
            {
                result_message = "-1";
            }
        }
        /// <summary>
        /// Returns "true" when every listed crm_info_client_visit_in row has hj = 0, meaning no
        /// crm_info_client_visit row has that GID as its INBSNO. It returns "false" at the first
        /// row that has linked visits, and "" when gids match no row.
        /// </summary>
        private string getisEdit() {
            string bool_str = "";
            // Turns gids "a,b" into a,'b, which the quotes in the SQL wrap as in('a','b').
            string tempGids = strgids.Replace("'", "''").Replace(",", "','");
            EntityDA.WmsDA WAL_CLASSDA = new EntityDA.WmsDA();
            string sql = "select *,hj=(select count(gid) as hj FROM crm_info_client_visit where INBSNO=crm_info_client_visit_in.gid) FROM crm_info_client_visit_in where gid in('" + tempGids + "') ";
            DataSet tempDateSet = WAL_CLASSDA.GetRateListByCondition(sql);
            if (tempDateSet != null)
            {
                if (tempDateSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < tempDateSet.Tables[0].Rows.Count; i++)
                    {
                        if (tempDateSet.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            bool_str = "true";
                        }
                        else
                        {
                            bool_str = "false";
                            // One linked row decides the result, so the scan stops here.
                            break;
                        }
                    }
                }
            }
            return bool_str.Trim();
        }
        /// <summary>
        /// 删除客户拜访记录
        /// </summary>
        /// <returns></returns>
        protected string getisdel()
        {
            // Does nothing and returns "" when gids is empty.
            EntityDA.T_ALL_DA t_ALL_DA = new EntityDA.T_ALL_DA();
            if (strgids.Trim() != "")
            {
                // strgids is rewritten in place. For example, "a,b" becomes 'a','b', the form both
                // the range check and Deletes receive.
                strgids = strgids.Replace("'", "''").Replace(",", "','");
                strgids = "'" + strgids + "'";
                // Selects requested GIDs that fall outside the user's range, using NOT (1=1 +
                // strRange). If any is found, nothing is deleted. With an empty strRange the
                // condition is NOT (1=1), which matches no row.
                DataSet rangeSet = new LogDA().GetExcuteSql("SELECT GID FROM crm_info_client_visit WHERE GID in(" + strgids + ") and not (1=1" + strRange + ")");
                if (rangeSet.Tables[0].Rows.Count > 0)
                {
                    return "删除失败！";
                }
                EntityDA.CRMClientVisitDA cRMClientVisitDA = new EntityDA.CRMClientVisitDA();

                // Deletes gets the quoted list. A result of 0 or less is reported as a failure
                // message.
                int j = cRMClientVisitDA.Deletes(strgids.Trim());
                if (j > 0)
                {
                    
                }
                else
                {
                    return "删除失败！";
                }
            }
            // An empty string means success or that there was nothing to delete.
            return "";
        }
        /// <summary>
        /// 修改列头
        /// </summary>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no saved setting. Otherwise it returns the result of
            // UpdateUserSetting.
            int i = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity gridColEntity in gridEntity.Columns)
                    {
                        // Only the first column whose description equals the old header is
                        // renamed. If none matches, the unchanged layout is still written back.
                        if (gridColEntity.Description.Equals(tempOldHeader))
                        {
                            gridColEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Re-serialises the whole layout with GetUserSettingXml, so the stored XML
                    // keeps the element order GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    i = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    i = -3;
                }
            }
            else
            {
                i = -3;
            }
            return i;
        }
        /// <summary>
        /// 获取用户列表定义序列化字符串
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Produces {"show":PagePreCount,"columns":[...]}, or the bare text -3 when the user
            // has no saved setting.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder jsonString = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    jsonString.Append("{");
                    jsonString.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    jsonString.Append("\"columns\":");
                    int i = 0;
                    StringBuilder jsonColumn = new StringBuilder();
                    // Emits columns in Index order. For each i from 0 to count-1 it takes the
                    // first column whose Index is i. For example, indexes 2,0,1 are written as
                    // 0,1,2, while a duplicate index or one outside that range is left out.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                        {
                            if (gridColumn.Index == i)
                            {
                                StringBuilder jsonTemp = new StringBuilder();
                                jsonTemp.Append("{\"name\":\"" + gridColumn.Name + "\",");
                                jsonTemp.Append("\"description\":\"" + gridColumn.Description + "\",");
                                jsonTemp.Append("\"index\":" + gridColumn.Index.ToString() + ",");
                                jsonTemp.Append("\"width\":" + gridColumn.Width.ToString() + ",");
                                jsonTemp.Append("\"visible\":" + gridColumn.VisibleState.ToString());
                                jsonColumn.Append(jsonTemp.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string tempColumn = jsonColumn.ToString().Trim();
                    if (tempColumn.EndsWith(","))
                    {
                        // Drops the comma left after the last column object.
                        tempColumn = tempColumn.Substring(0, tempColumn.Length - 1);
                    }
                    tempColumn = "[" + tempColumn + "]";
                    jsonString.Append(tempColumn);
                    jsonString.Append("}");
                }
                else
                {
                    jsonString.Append("-3");
                }
            }
            else
            {
                jsonString.Append("-3");
            }
            return jsonString.ToString();
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the XML by child position, not element name. Under the root, positions 0 to 2
            // hold the GID, user id and create time, and 3 holds the columns. Each column holds
            // name, description, index, width and visible. Position 4 holds group-by and 5 holds
            // page, with page-default and page-pre. This order must stay in step with
            // GetUserSettingXml.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, matching the current-culture ToString that
                // GetUserSettingXml writes.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> iGridColumns = new List<GridColumnEntity>();
                int count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    iGridColumns.Add(gridColumn);
                }
                gridEntity.Columns = iGridColumns;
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
        /// 获取客户拜访记录分页信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Returns GetPageTotal's result for a COUNT(*) over the same filters as the list
            // query, so counts and pages stay consistent.
            LogDA logDA = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            // Keeps only rows whose MODIFIEDTIME equals the latest MODIFIEDTIME of some SHORTNAME
            // and SALE group, then adds the visit filter and range filter.
            sbSql.Append("SELECT COUNT(*) FROM crm_info_client_visit WHERE MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + this.ViewState["hid_sel"].ToString().Trim() + strRange);
            int pageTotal = logDA.GetPageTotal(sbSql.ToString());
            return pageTotal;
        }
        /// <summary>
        /// 查询客户拜访记录
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Builds one page of visit rows as a JavaScript object literal with unquoted keys.
            LogDA logDA = new LogDA();
            StringBuilder strJson = new StringBuilder();
            string strSql = "";
            string strTempSql = "";
            string strTempSql1 = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs only TOP size, which avoids the NOT IN subquery.
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} GID,SHORTNAME,SALE,convert(char(10),VISITDATE,20) VISITDATE,VISITWAY,convert(char(10),NEXTDATE,20) NEXTDATE FROM crm_info_client_visit WHERE MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE DESC", "top " + tempShowPage);
                }
                else
                {
                    // Pages by skipping. The GIDs in the first size*(page-1) rows are excluded and
                    // the next size rows are taken. For example, size 20 and page 3 exclude the
                    // top 40 GIDs and take the top 20 of the rest.
                    strTempSql1 = "top " + tempShowPage * (tempCurPage - 1);
                    strTempSql = "top " + tempShowPage;
                    strSql = string.Format("SELECT GID,SHORTNAME,SALE,convert(char(10),VISITDATE,20) VISITDATE,VISITWAY,convert(char(10),NEXTDATE,20) NEXTDATE FROM (SELECT " + strTempSql + " * FROM crm_info_client_visit WHERE GID NOT IN (SELECT {0} GID FROM crm_info_client_visit where MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE desc) and MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE)" + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE desc) AS A", strTempSql1, strTempSql);
                }
            }
            else
            {
                // A page or size below 1 runs a query with 1>1, which returns no rows but keeps
                // the same columns.
                strSql = " SELECT GID,SHORTNAME,SALE,convert(char(10),VISITDATE,20) VISITDATE,VISITWAY,convert(char(10),NEXTDATE,20) NEXTDATE FROM crm_info_client_visit WHERE 1>1 and MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE desc";
            }
            // Columns are reordered and filtered by the user's saved layout before output.
            DataTable tempTable = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);



            strJson.Append("{");
            strJson.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                // Column 0, the GID, becomes the row id. Each data array starts with the fixed
                // value "0" and then columns 1 to n, for example {id:"g1",data:["0","x","y"]}.
                strJson.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                strJson.Append("data:[");
                strJson.Append("\"0\",");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                    {
                        strJson.Append("\"" + JsonEscape(tempTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strJson.Append("\"" + JsonEscape(tempTable.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == tempTable.Rows.Count - 1)
                {
                    strJson.Append("]}");
                }
                else
                {
                    strJson.Append("]},");
                }
            }
            strJson.Append("]");
            strJson.Append("}");
            return strJson.ToString();
        }

        private static string JsonEscape(string value)
        {
            // The backslash is replaced first so the backslashes added by the later replacements
            // are not doubled.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        /// <summary>
        /// 按用户列表定义调整数据列顺序
        /// </summary>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns the query table unchanged when the user has no saved setting. Otherwise it
            // builds a new table: column 0 first, then the columns in layout Index order. A layout
            // column with no matching query column name is skipped, and a query column missing
            // from the layout is dropped.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder jsonString = new StringBuilder();
            DataTable newTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder jsonColumn = new StringBuilder();

                    newTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow dr = newTable.NewRow();
                        // Creates one new row per source row here, so later columns fill existing
                        // rows by the same index j.
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        newTable.Rows.Add(dr);
                    }

                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                        {
                            if (gridColumn.Index == i)
                            {
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(gridColumn.Name))
                                    {
                                        newTable.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            newTable.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column with this Index is used, as in
                                // GetUserSettingJson.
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
            return newTable;
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in the fixed order that GetSettingXml reads by position. Adding,
            // removing or reordering an element here breaks reading saved settings.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement rootNode = xmlDoc.CreateElement("user-settings");
            
            XmlElement gidNode = xmlDoc.CreateElement("GID");
            gidNode.InnerText = gridEntity.GID;
            rootNode.AppendChild(gidNode);

            XmlElement useridNode = xmlDoc.CreateElement("userid");
            useridNode.InnerText = gridEntity.UserID;
            rootNode.AppendChild(useridNode);

            XmlElement createtimeNode = xmlDoc.CreateElement("create-time");
            createtimeNode.InnerText = gridEntity.CreateTime.ToString();
            rootNode.AppendChild(createtimeNode);

            XmlElement columnsNode = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnNode = xmlDoc.CreateElement("column");

                XmlElement nameNode = xmlDoc.CreateElement("name");
                nameNode.InnerText = columnEntity.Name;
                columnNode.AppendChild(nameNode);

                XmlElement descriptionNode = xmlDoc.CreateElement("description");
                descriptionNode.InnerText = columnEntity.Description;
                columnNode.AppendChild(descriptionNode);

                XmlElement indexNode = xmlDoc.CreateElement("index");
                indexNode.InnerText = columnEntity.Index.ToString();
                columnNode.AppendChild(indexNode);

                XmlElement widthNode = xmlDoc.CreateElement("width");
                widthNode.InnerText = columnEntity.Width.ToString();
                columnNode.AppendChild(widthNode);

                XmlElement visibleNode = xmlDoc.CreateElement("visible");
                visibleNode.InnerText = columnEntity.VisibleState.ToString();
                columnNode.AppendChild(visibleNode);

                columnsNode.AppendChild(columnNode);
            }

            rootNode.AppendChild(columnsNode);

            XmlElement groupNode = xmlDoc.CreateElement("group-by");
            groupNode.InnerText = gridEntity.GroupBy;
            rootNode.AppendChild(groupNode);

            XmlElement pageNode = xmlDoc.CreateElement("page");

            XmlElement pageDefaultNode = xmlDoc.CreateElement("page-default");
            pageDefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pageDefaultNode);

            XmlElement pagePreNode = xmlDoc.CreateElement("page-pre");
            pagePreNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pagePreNode);

            rootNode.AppendChild(pageNode);
            xmlDoc.AppendChild(rootNode);
            return xmlDoc;
        }
    }
}
