/*
 * Serves the AJAX requests of a grid that lists client contacts whose birthday or anniversaries
 * fall in a chosen period. Page_Load reads the session user and turns that user's visible range
 * into a SQL fragment in strRange. It then builds a filter fragment from query-string values into
 * ViewState["hid_sel"] and, based on the "handle" parameter, writes a settings JSON, a row count,
 * one page of rows or a header-rename result straight to the response. Per-user grid layout is
 * kept as XML keyed by user ID and strType; GetSettingXml and GetUserSettingXml read and write
 * that XML, and GetSqlDataIndex uses it to pick and order the query's columns. strRange and
 * hid_sel must both be set before any handler runs, because every query appends them.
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
using System.Xml;
using CalbeRo.Models;
using System.Collections.Generic;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
    /// <summary>
    /// The whole request is handled in Page_Load; the fields hold parsed request and session state
    /// that the helper methods read afterwards.
    /// </summary>
    public class CRMClientContactAnniversaryListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from Session["USERID"]; it is the key for both the range lookup and every stored
        /// grid-setting read and write.
        /// </summary>
        public string strUserID = "";

        /// <summary>
        /// Passed with strUserID to every UserSettingDA lookup, so the rename, setting and list
        /// handlers all read and write the same stored grid layout.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// 标识列表项ID
        /// </summary>
        public string strgids = "";
        /// <summary>
        /// Filled from the clientgid query value; when present it adds an equality filter on
        /// CLIENTGID to hid_sel.
        /// </summary>
        public string strCLIENTGID = "";

        /// <summary>
        /// 记录的日期（起始）
        /// </summary>
        public string strtbtime = "";
        /// <summary>
        /// 记录的日期（结束）
        /// </summary>
        public string strtbtime1 = "";

        /// <summary>
        /// 当前页码
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// 每一页记录数
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// 处理方式　如：分页、Toolbar、单个修改
        /// </summary>
        private string strHandle;
        /// <summary>
        /// First holds the range code returned by RangeDA, then a SQL fragment that starts with "
        /// and", or is empty, and is appended right after "ISDELETED=0" in every query.
        /// </summary>
        public string strRange = string.Empty;
        public string strSearch = "";//查询语句

        private RangeDA RangeDA = new RangeDA();

        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// 用于修改列表列头
        /// </summary>
        private string strOldHeader;
        /// <summary>
        /// 用于修改列表列头
        /// </summary>
        private string strNewHeader;

        /// <summary>
        /// Builds all filter fragments first, then dispatches on the handle value; each handler
        /// writes its result with Response.Write and the page emits nothing else of its own.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // A request without a session user gets the error page, and the return keeps the
                // rest of the method from running with an empty user ID.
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
            // The range code decides which contacts the user may see: "0" gives no restriction,
            // "1" and "3" restrict LINKID to the list RangeDA returns for the user, and "4" or any
            // unlisted code adds a condition that is always false.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            if ("0".Trim().Equals(strRange.Trim()))
            {
                strRange = "";
            }
            else if ("1".Trim().Equals(strRange.Trim()))
            {
                // The list from RangeDA is placed inside IN( ) as returned, so it must already be
                // a valid comma-separated SQL list.
                strRange = " and LINKID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
            }
            else if ("2".Trim().Equals(strRange.Trim()))
            {
            }
            else if ("3".Trim().Equals(strRange.Trim()))
            {
                strRange = " and LINKID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
            }
            else if ("4".Trim().Equals(strRange.Trim()))
            {
                // "1<0" is never true, so these users get a count of zero and no rows.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            if (Request.QueryString["handle"] != null)
            {
                // Lowercased here, so the comparisons below match "List", "PAGE" and similar.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws a FormatException on a non-numeric value; when the parameter is
                // missing the field keeps its default of 0.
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



            // The filter is rebuilt from scratch on each request; later steps append to it with
            // +=, which concatenates onto the stored string.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
            {
                strCLIENTGID = Request.QueryString["clientgid"].ToString().Trim();
                // Single quotes are doubled so the value stays inside the SQL string literal.
                ViewState["hid_sel"] += " and CLIENTGID='" + strCLIENTGID.Replace("'", "''") + "'";
            }


            UnicodeEncoding convert;
            if (Request.QueryString["tbtime"] != null && Request.QueryString["tbtime"].ToString().Trim() != "")
            {
                convert = new UnicodeEncoding();
                strtbtime = convert.GetString(convert.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbtime"].ToString().Trim())));
            }
            if (Request.QueryString["tbtime1"] != null && Request.QueryString["tbtime1"].ToString().Trim() != "")
            {
                convert = new UnicodeEncoding();
                strtbtime1 = convert.GetString(convert.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbtime1"].ToString().Trim())));
            }

            //时间范围
            if (Request.QueryString["ddltime"] != null && Request.QueryString["ddltime"].ToString().Trim() != "")
            {
                convert = new UnicodeEncoding();
                string ddltime = convert.GetString(convert.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddltime"].ToString().Trim())));
                T_ALL_DA da = new T_ALL_DA();
                // "Today" comes from the database server as yyyy-MM-dd, so the week and month
                // bounds follow the database clock rather than the web server's.
                DateTime thisday = DateTime.Parse(da.GetStrSQL("sdate", "select convert(char(10),getdate(),20) as sdate"));
                // DayOfWeek formatted with "d" gives 0 for Sunday up to 6 for Saturday; Sunday is
                // remapped to 7 so a week runs Monday to Sunday. For a Wednesday, 3 gives
                // AddDays(-2); for a Sunday, 7 gives AddDays(-6).
                int dayOfWeek = Convert.ToInt32(thisday.DayOfWeek.ToString("d"));
                if (dayOfWeek == 0)
                {
                    dayOfWeek = 7;
                }
                DateTime starweek0 = thisday.AddDays(1 - dayOfWeek);//准确地得到该星期一； 
                DateTime endweek0 = starweek0.AddDays(6);//星期天的日期 
                // Adding 7 to the same offset lands on next Monday, and endweek1 is the Sunday
                // after it.
                DateTime starweek1 = thisday.AddDays(1 - dayOfWeek + 7);//下星期一 
                DateTime endweek1 = starweek1.AddDays(6);//下星期天
                // Subtracting Day minus one lands on day 1: for the 17th, AddDays(-16). time1 is
                // day 1 of the following month minus one day, so it handles months of 28 to 31
                // days.
                DateTime time0 = thisday.AddDays(1 - thisday.Day);//返回当月第一天 
                DateTime time1 = time0.AddMonths(1).AddDays(-1);//返回当月最后一天；

                // Dates are compared as yyyy-MM-dd strings, which sort in the same order as the
                // dates themselves. Because the year is part of the string, only a stored date
                // whose full date falls in the range matches. Each choice ORs the three date
                // columns inside one outer bracket.
                if (ddltime == "本周")
                {
                    ViewState["hid_sel"] += " and ((convert(char(10),BIRTHDAY,20)>='" + starweek0.ToString("yyyy-MM-dd") + "' and convert(char(10),BIRTHDAY,20)<='" + endweek0.ToString("yyyy-MM-dd") + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY1,20)>='" + starweek0.ToString("yyyy-MM-dd") + "' and convert(char(10),ANNIVERSARY1,20)<='" + endweek0.ToString("yyyy-MM-dd") + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY2,20)>='" + starweek0.ToString("yyyy-MM-dd") + "' and convert(char(10),ANNIVERSARY2,20)<='" + endweek0.ToString("yyyy-MM-dd") + "'))";
                }
                else if (ddltime == "最近两周")
                {
                    // Spans Monday of this week to Sunday of next week, fourteen days in all.
                    ViewState["hid_sel"] += " and ((convert(char(10),BIRTHDAY,20)>='" + starweek0.ToString("yyyy-MM-dd") + "' and convert(char(10),BIRTHDAY,20)<='" + endweek1.ToString("yyyy-MM-dd") + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY1,20)>='" + starweek0.ToString("yyyy-MM-dd") + "' and convert(char(10),ANNIVERSARY1,20)<='" + endweek1.ToString("yyyy-MM-dd") + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY2,20)>='" + starweek0.ToString("yyyy-MM-dd") + "' and convert(char(10),ANNIVERSARY2,20)<='" + endweek1.ToString("yyyy-MM-dd") + "'))";
                }
                else if (ddltime == "本月")
                {
                    // Spans the first to the last day of the current month.
                    ViewState["hid_sel"] += " and ((convert(char(10),BIRTHDAY,20)>='" + time0.ToString("yyyy-MM-dd") + "' and convert(char(10),BIRTHDAY,20)<='" + time1.ToString("yyyy-MM-dd") + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY1,20)>='" + time0.ToString("yyyy-MM-dd") + "' and convert(char(10),ANNIVERSARY1,20)<='" + time1.ToString("yyyy-MM-dd") + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY2,20)>='" + time0.ToString("yyyy-MM-dd") + "' and convert(char(10),ANNIVERSARY2,20)<='" + time1.ToString("yyyy-MM-dd") + "'))";
                }
                else if (ddltime == "自定义")
                {
                    // The custom range uses the tbtime and tbtime1 values parsed above, with
                    // quotes doubled, as the inclusive lower and upper bounds.
                    string tbtime = strtbtime.Replace("'", "''");
                    string tbtime1 = strtbtime1.Replace("'", "''");
                    ViewState["hid_sel"] += " and ((convert(char(10),BIRTHDAY,20)>='" + tbtime + "' and convert(char(10),BIRTHDAY,20)<='" + tbtime1 + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY1,20)>='" + tbtime + "' and convert(char(10),ANNIVERSARY1,20)<='" + tbtime1 + "')";
                    ViewState["hid_sel"] += " or (convert(char(10),ANNIVERSARY2,20)>='" + tbtime + "' and convert(char(10),ANNIVERSARY2,20)<='" + tbtime1 + "'))";
                }
                // Added for every ddltime value: at least one of the three flags must be set and
                // the contact must link to a row in crm_info_client.
                ViewState["hid_sel"] += " and (ISBIRTHDAY=1 or ISANNIVERSARY1=1 or ISANNIVERSARY2=1) and LINKID in (select gid from crm_info_client)";
            }
            else
            {
                // Without a ddltime value every count and list query returns nothing.
                ViewState["hid_sel"] += " and 1<0 ";
            }





            string strResponse = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                        strResponse = "-2";
                }


                //获取用户配置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                //获取分页信息
                else if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the bare count as plain text.
                    Response.Write(GetPageInfo().ToString());
                }
                //获取列表信息
                else if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Page size comes first and page number second, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //修改列头名称
                else if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; otherwise the response is "-1".
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        convert = new UnicodeEncoding();
                        strOldHeader = convert.GetString(convert.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = convert.GetString(convert.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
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
                strResponse = "-1";
            }
        }

        /// <summary>
        /// 修改列头名称
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Loads the stored layout, renames the first column whose description exactly equals
            // the old header, and saves the XML back. It returns UpdateUserSetting's result, or -3
            // when no stored setting exists. If no column matches, the unchanged layout is still
            // saved.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            // Only the first matching column is renamed, even if several share the
                            // description.
                            break;
                        }
                    }
                    // Re-serialising with GetUserSettingXml keeps the element order that
                    // GetSettingXml expects on the next read.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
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

        /// <summary>
        /// 获取用户配置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Returns {"show":PagePreCount,"columns":[...]} with each column's name, description,
            // index, width and visible state, or "-3" when the user has no stored setting. Values
            // are concatenated in as they are.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    strBuilder.Append("{");
                    strBuilder.Append("\"show\":" + gridEntity.PagePreCount.ToString() + ",");
                    strBuilder.Append("\"columns\":");

                    int index = 0;
                    StringBuilder strTemp = new StringBuilder();
                    // Emits columns by their Index value, not their stored order: for each index 0
                    // to Count-1 the first column with that Index is written. Columns stored with
                    // Index 1, 0, 2 come out as 0, 1, 2; with Indexes 0, 2, 5 and a count of 3,
                    // only 0 and 2 appear.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == index)
                            {
                                StringBuilder str = new StringBuilder();
                                str.Append("{\"name\":\"" + item.Name + "\",");
                                str.Append("\"description\":\"" + item.Description + "\",");
                                str.Append("\"index\":" + item.Index.ToString() + ",");
                                str.Append("\"width\":" + item.Width.ToString() + ",");
                                str.Append("\"visible\":" + item.VisibleState.ToString());
                                strTemp.Append(str.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }
                    string strResult = strTemp.ToString().Trim();
                    // Removes the comma left after the last column; with no columns the array is
                    // empty.
                    if (strResult.EndsWith(","))
                    {
                        strResult = strResult.Substring(0, strResult.Length - 1);
                    }
                    strResult = "[" + strResult + "]";

                    strBuilder.Append(strResult);
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("-3");
                }
            }
            else
            {
                strBuilder.Append("-3");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 读取用户设置信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout by position rather than by name: the root's children are GID,
            // userid, create-time, columns, group-by and page (page-default, then page-pre), and
            // each column holds name, description, index, width and visible in that order.
            // ChildNodes[0] must be the root element, so anything placed before the root would
            // shift every read. Parse and format errors propagate to the caller.
            XmlDocument xd = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xd.LoadXml(strXml);
                gridEntity.GID = xd.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xd.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xd.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> cols = new List<GridColumnEntity>();
                int IntCount = xd.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < IntCount; i++)
                {
                    GridColumnEntity tempGridColumnEntity = new GridColumnEntity();
                    tempGridColumnEntity.Name = xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempGridColumnEntity.Description = xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempGridColumnEntity.Index = int.Parse(xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempGridColumnEntity.Width = int.Parse(xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempGridColumnEntity.VisibleState = int.Parse(xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    cols.Add(tempGridColumnEntity);
                }
                gridEntity.Columns = cols;
                gridEntity.GroupBy = xd.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xd.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xd.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Counts rows with the same ISDELETED, range and hid_sel filters the list uses, so the
            // client can work out the number of pages.
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            string StrSql = string.Format("SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + "");
            int iResult = logDA.GetPageTotal(StrSql);

            return iResult;
        }

        /// <summary>
        /// 获取列表信息
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Builds one page of rows ordered by MODIFIEDTIME newest first, reorders the columns
            // through the user's layout, and returns {rows:[{id:"...",data:["...",...]},...]}. The
            // id is GID and data holds the remaining columns in layout order.
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            string strSql = "";
            string top = "";
            string IN = "";
            // If either value is zero or negative, the query below uses "1<0" and the result is
            // {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // ISSTOP is shown as the yes/no text from the CASE, and LINKID is replaced by
                    // the linked client's SHORTNAME.
                    strSql = string.Format("SELECT {0} GID,ISSTOP=(case ISSTOP when 1 then '是' when 0 then '否' end),LINKID=(select SHORTNAME from crm_info_client where gid=info_client_contact.LINKID),SHOWNAME,TEL,EMAIL,convert(char(10),BIRTHDAY,20) BIRTHDAY,convert(char(10),ANNIVERSARY1,20) ANNIVERSARY1,AREMARK1,convert(char(10),ANNIVERSARY2,20) ANNIVERSARY2,AREMARK2 FROM info_client_contact where ISDELETED=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY MODIFIEDTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip the GIDs of all earlier rows with NOT IN and take the next
                    // page-size rows. With 20 per page on page 3, IN is "top 40" and top is "top
                    // 20", giving rows 41 to 60.
                    IN = "top " + (tempShowPage * (tempCurPage - 1));
                    top = "top " + tempShowPage;

                    strSql = string.Format("SELECT GID,ISSTOP=(case ISSTOP when 1 then '是' when 0 then '否' end),LINKID=(select SHORTNAME from crm_info_client where gid=A.LINKID),SHOWNAME,TEL,EMAIL,convert(char(10),BIRTHDAY,20) BIRTHDAY,convert(char(10),ANNIVERSARY1,20) ANNIVERSARY1,AREMARK1,convert(char(10),ANNIVERSARY2,20) ANNIVERSARY2,AREMARK2 FROM (SELECT {1} * FROM info_client_contact WHERE GID NOT IN (SELECT {0} GID FROM info_client_contact where ISDELETED=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY MODIFIEDTIME DESC ) and ISDELETED=0 " + strRange + " ORDER BY MODIFIEDTIME DESC) AS A ORDER BY MODIFIEDTIME DESC", IN, top);
                }
            }
            else
            {
                strSql = "SELECT GID,ISSTOP=(case ISSTOP when 1 then '是' when 0 then '否' end),LINKID=(select SHORTNAME from crm_info_client where gid=info_client_contact.LINKID),SHOWNAME,TEL,EMAIL,convert(char(10),BIRTHDAY,20) BIRTHDAY,convert(char(10),ANNIVERSARY1,20) ANNIVERSARY1,AREMARK1,convert(char(10),ANNIVERSARY2,20) ANNIVERSARY2,AREMARK2 FROM info_client_contact where 1<0";
            }

            // GetExcuteSql returns a DataSet; only its first table is used. GetSqlDataIndex reads
            // the user's setting a second time to choose and order the columns.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 is GID in both cases, because GetSqlDataIndex always keeps the query's
                // first column first.
                strBuilder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // The last row gets no trailing comma, so the rows array stays well formed.
                if (i == dt.Rows.Count - 1)
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Runs a COUNT query and formats the result in the same row style, adding a userdata
        /// object keyed by column name. The query yields one row with one column, so the id is the
        /// count and the inner loop, which starts at column 1, leaves both userdata and data empty.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder strBuilderUserData = new StringBuilder();
            StringBuilder strBuilderCell = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strRange);

            DataTable dt = logDA.GetExcuteSql(strSql).Tables[0];
            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strBuilderUserData.Append("userdata:{");
                strBuilderCell.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strBuilderUserData.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        strBuilderCell.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strBuilderUserData.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        strBuilderCell.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                strBuilderUserData.Append("}");
                strBuilderCell.Append("]");

                // The userdata and data builders are created once for the whole method, not once
                // per row.
                strBuilder.Append(strBuilderUserData.ToString() + ",");
                strBuilder.Append(strBuilderCell);

                if (i == dt.Rows.Count - 1)
                {
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// 从datatable中获取最终将显示的数据
        /// </summary>
        /// <param name="tempTable">原始数据</param>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns a table whose first column is the query's first column (GID), followed by
            // each layout column whose Name matches a query column, in layout Index order. Layout
            // columns absent from the query and query columns absent from the layout are dropped.
            // With no stored setting the query table is returned unchanged.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();

            DataTable tempDt = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int index = 0;
                    StringBuilder strTemp = new StringBuilder();
                    tempDt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow dr1 = tempDt.NewRow();
                        // Every row is created here first, so the column copies below can fill
                        // cells by row position.
                        dr1[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tempDt.Rows.Add(dr1);
                    }
                    // Same index-ordered walk as GetUserSettingJson: for each index the first
                    // layout column with that Index is looked up among the query columns from
                    // position 1 on. VisibleState is not consulted, so hidden columns are still
                    // included.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == index)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        tempDt.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // Values are copied as strings, so the returned cells
                                            // hold the text form of the query values.
                                            tempDt.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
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
            return tempDt;
        }

        /// <summary>
        /// 将配置信息读入xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the layout in exactly the element order GetSettingXml reads back by position.
            // No XML declaration is added, so on reload ChildNodes[0] is the user-settings root.
            // create-time is written with DateTime.ToString() and read back with DateTime.Parse.
            XmlDocument xd = new XmlDocument();

            XmlElement xe = xd.CreateElement("user-settings");

            XmlElement xe_gid = xd.CreateElement("GID");
            xe_gid.InnerText = gridEntity.GID;
            xe.AppendChild(xe_gid);

            XmlElement xe_userid = xd.CreateElement("userid");
            xe_userid.InnerText = gridEntity.UserID;
            xe.AppendChild(xe_userid);

            XmlElement xe_createtime = xd.CreateElement("create-time");
            xe_createtime.InnerText = gridEntity.CreateTime.ToString();
            xe.AppendChild(xe_createtime);

            XmlElement xe_columns = xd.CreateElement("columns");

            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement xe_column = xd.CreateElement("column");

                XmlElement xe_name = xd.CreateElement("name");
                xe_name.InnerText = item.Name;
                xe_column.AppendChild(xe_name);

                XmlElement xe_description = xd.CreateElement("description");
                xe_description.InnerText = item.Description;
                xe_column.AppendChild(xe_description);

                XmlElement xe_index = xd.CreateElement("index");
                xe_index.InnerText = item.Index.ToString();
                xe_column.AppendChild(xe_index);

                XmlElement xe_width = xd.CreateElement("width");
                xe_width.InnerText = item.Width.ToString();
                xe_column.AppendChild(xe_width);

                XmlElement xe_visiblestate = xd.CreateElement("visible");
                xe_visiblestate.InnerText = item.VisibleState.ToString();
                xe_column.AppendChild(xe_visiblestate);

                xe_columns.AppendChild(xe_column);
            }
            xe.AppendChild(xe_columns);

            XmlElement xe_groupby = xd.CreateElement("group-by");
            xe_groupby.InnerText = gridEntity.GroupBy;
            xe.AppendChild(xe_groupby);

            XmlElement xe_page = xd.CreateElement("page");

            XmlElement xe_page_default = xd.CreateElement("page-default");
            xe_page_default.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xe_page.AppendChild(xe_page_default);

            XmlElement xe_page_pre = xd.CreateElement("page-pre");
            xe_page_pre.InnerText = gridEntity.PagePreCount.ToString();
            xe_page.AppendChild(xe_page_pre);

            xe.AppendChild(xe_page);

            xd.AppendChild(xe);
            return xd;
        }
    }
}
