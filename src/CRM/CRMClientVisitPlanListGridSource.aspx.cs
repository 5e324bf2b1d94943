/*
 * Serves the data behind a client-visit plan grid as plain-text responses, chosen by the "handle"
 * query parameter: column settings, a row count, one page of rows, a column rename, or a delete.
 * Page_Load first requires a logged-in user in Session, then turns the user's visible range into
 * the SQL fragment strRange and builds the filter fragment ViewState["hid_sel"] from the query
 * string. Every query appends both fragments, so they must be set before any handler runs.
 * Per-user grid settings are stored as XML, read by GetSettingXml and written by
 * GetUserSettingXml, which must keep the same element order. GetSqlDataIndex puts the queried
 * columns into the user's saved order before GetLogContent writes them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Collections;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using CalbeRo.Models;

using CalbeRo.EntityDA;
namespace CalbeRo.CRM
{
    /// <summary>
    /// Page that answers grid requests for client visit plans; each request is stateless apart from
    /// Session and the query string, and its response is whatever the selected handler writes.
    /// </summary>
    public class CRMClientVisitPlanListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed Session["USERID"]; the key for settings lookups and range queries.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Settings type key passed with strUserID to UserSettingDA, so rename, settings and column
        /// ordering all read the same saved grid.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Page number from "cur_page"; it stays 0 when the parameter is absent, which
        /// GetLogContent treats as no valid page.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from "show_page"; it stays 0 when absent.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Lower-cased, trimmed "handle" value that selects which response is written.
        /// </summary>
        private string strHandle;//操作方法
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Comma-separated GIDs from the "gids" parameter; getisdel rewrites it into a quoted SQL
        /// list.
        /// </summary>
        public string strgids = "";
        public string strCLIENTGID = "";
        /// <summary>
        /// Custom start date used only when ddltime selects the custom range.
        /// </summary>
        public string strtbtime = "";
        public string strtbtime1 = "";
        /// <summary>
        /// SQL fragment beginning with " and", or empty, that limits rows to what the user may see;
        /// appended to the WHERE clause of every query.
        /// </summary>
        public string strRange = string.Empty;
        public string strSearch = "";//查询条件
        private string strOldHeader;
        private string strNewHeader;

        /// <summary>
        /// Data-access object that supplies the visible-range code and the GID lists for department
        /// and personal scope.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Does all setup and dispatch for a request: session check, range fragment, filter
        /// fragment, then the handler chosen by "handle".
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID ends the request at the error page; the return keeps the later
            // Session and SQL work from running.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // Display name, company and department are read when present and otherwise left null;
            // none of them feeds the queries below.
            if (Session["SHOWNAME"] != null)
                strShowName = Session["SHOWNAME"].ToString();
            if (Session["COMPANYID"] != null)
                strCompanyID = Session["COMPANYID"].ToString();
            if (Session["DEPTNAME"] != null)
                strDeptName = Session["DEPTNAME"].ToString();

            //是否设定业务层级以上权限
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
            // Maps the range code to a fragment: "0" and "2" add no limit, "1" and "3" restrict
            // GID to a list built by RangeDA for the user, and "4" or any other value adds " and
            // 1<0", which matches no rows.
            if (strRange.Trim().Equals("0"))//公司可见
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))//部门可见
            {
                // The list from RangeDA is inserted as-is inside IN(...), so it must already be
                // valid SQL list syntax.
                strRange = @" and GID in(" + RangeDA.GetCRMClientVisitListCompany(strUserID.Trim()) + @")";
            }
            else if (strRange.Trim().Equals("2"))//小组可见
            {
                strRange = @"";
            }
            else if (strRange.Trim().Equals("3"))//个人可见
            {
                strRange = @" and GID in(" + RangeDA.GetCRMClientVisitListPerson(strUserID.Trim()) + @")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = @" and 1<0";
            }
            else
            {
                strRange = @" and 1<0";
            }

            // Int32.Parse below throws on a non-numeric cur_page or show_page, so those parameters
            // must be whole numbers when present.
            if (Request.QueryString["handle"] != null)
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            if (Request.QueryString["cur_page"] != null)
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            if (Request.QueryString["show_page"] != null)
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());           
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
                strgids = Request.QueryString["gids"].ToString().Trim();

            // Reset so the filter starts empty; each of the following text filters assigns rather
            // than appends, so if clientgid, tbname and sale are all given, only the last
            // non-empty one (sale) is kept.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
            {
                strCLIENTGID = Request.QueryString["clientgid"].ToString().Trim();
                // Single quotes are doubled so the value stays inside one SQL string literal.
                ViewState["hid_sel"] = @" and CLIENTGID='" + strCLIENTGID.Replace("'", "''") + "'";
            }
            if (Request.QueryString["tbname"] != null && Request.QueryString["tbname"].ToString().Trim() != "")
            {
                // Partial match on SHORTNAME; "%" and "_" typed by the user keep their LIKE
                // meaning.
                ViewState["hid_sel"] = @" and SHORTNAME like '%" + Request.QueryString["tbname"].ToString().Trim().Replace("'", "''") + "%'";
            }
            if (Request.QueryString["sale"] != null && Request.QueryString["sale"].ToString().Trim() != "")
            {
                ViewState["hid_sel"] = @" and sale='" + Request.QueryString["sale"].ToString().Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["tbtime"] != null && Request.QueryString["tbtime"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strtbtime = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["tbtime"].ToString().Trim())));
              
            }
            if (Request.QueryString["tbtime1"] != null && Request.QueryString["tbtime1"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strtbtime1 = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["tbtime1"].ToString().Trim())));
            }
            // The date filter is appended to whatever text filter was chosen above; without a
            // "ddltime" parameter the else branch adds " and 1<0", so no rows match.
            if (Request.QueryString["ddltime"] != null && Request.QueryString["ddltime"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                string strddltime = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["ddltime"].ToString().Trim())));
                T_ALL_DA dclass = new T_ALL_DA();
                // Today's date comes from the database server (style 20, "yyyy-MM-dd"), not the
                // web server clock, so week and month bounds follow the database's calendar.
                DateTime strnow = DateTime.Parse(dclass.GetStrSQL("sdate", "select convert(char(10),getdate(),20) as sdate"));
                // Week start is today minus (DayOfWeek - 1) days: on a Wednesday (value 3) the
                // offset is 1-3 = -2, giving Monday; on a Sunday (value 0) the offset is +1, the
                // following Monday.
                DateTime strweekstart=strnow.AddDays(1-Convert.ToInt32(strnow.DayOfWeek.ToString("d")));
                DateTime strweekend=strweekstart.AddDays(6);
                // The next week's Monday is this week's Monday plus 7 days; its end, six days
                // later, closes the two-week range.
                DateTime strweek1start = strnow.AddDays(1 - Convert.ToInt32(strnow.DayOfWeek.ToString("d")) + 7);
                DateTime strweek1end = strweek1start.AddDays(6);
                // Month start subtracts Day-1 days, so day 17 moves back 16 days to day 1; month
                // end is the first of the next month minus one day.
                DateTime strmonthstart=strnow.AddDays(1-strnow.Day);
                DateTime strmonthend=strmonthstart.AddMonths(1).AddDays(-1);
                // Each option compares NEXTDATE, cut to "yyyy-MM-dd" text, against inclusive
                // bounds; this works because that format sorts the same way as the dates. An
                // unrecognized option adds no date filter.
                if (strddltime == "本周")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + @" and convert(char(10),NEXTDATE,20)>='" + strweekstart.ToString("yyyy-MM-dd") + @"' and convert(char(10),NEXTDATE,20)<='" + strweekend.ToString("yyyy-MM-dd") + "'";
                }
                else if (strddltime == "最近两周")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + @" and convert(char(10),NEXTDATE,20)>='" + strweekstart.ToString("yyyy-MM-dd") + @"' and convert(char(10),NEXTDATE,20)<='" + strweek1end.ToString("yyyy-MM-dd") + "'";
                }
                else if (strddltime == "本月")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + @" and convert(char(10),NEXTDATE,20)>='" + strmonthstart.ToString("yyyy-MM-dd") + @"' and convert(char(10),NEXTDATE,20)<='" + strmonthend.ToString("yyyy-MM-dd") + "'";
                }
                else if (strddltime == "自定义")
                {
                    // The custom bounds are compared as text too, so tbtime and tbtime1 only bound
                    // the range correctly when sent in yyyy-MM-dd form.
                    ViewState["hid_sel"] = ViewState["hid_sel"] + @" and convert(char(10),NEXTDATE,20)>='" + strtbtime.Replace("'", "''") + @"' and convert(char(10),NEXTDATE,20)<='" + strtbtime1.Replace("'", "''") + "'";
                }

            }
            else
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + @" and 1<0 ";
            }
          

            string jsonstr = "";
            // The handle checks below are independent ifs rather than else-ifs, but each handle
            // value matches only one of them.
            if (strHandle != null)
            {
                //列表
                if (strHandle.Equals("list"))
                {
                    // A non-positive page and a negative size mark the request as invalid here;
                    // the list branch below still runs and, with no positive page and size,
                    // returns an empty row set.
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        jsonstr = "-2";
                    }
                }

                //用户偏好设置列
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the saved column layout as JSON, or "-3" when the user has no saved
                    // setting.
                    Response.Write(GetUserSettingJson());
                }

                //总行数
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the number of rows that match the same filters the list uses, so the
                    // client can work out how many pages there are.
                    Response.Write(GetPageInfo().ToString());
                }
                //列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                //修改列标题
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Rename needs both headers; without either one the response is "-1".
                    // Otherwise the response is the UpdateColumnHeader result.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                        Response.Write("-1");
                }

                //删除
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    Response.Write(getisdel());
                }
            }
            else
                jsonstr = "-1";
        }
        /// <summary>
        /// Deletes the records listed in strgids that the user's range allows; returns an empty
        /// string on success or when no GIDs were given, and a failure message otherwise.
        /// </summary>
        protected string getisdel()
        {
            T_ALL_DA ls_da = new T_ALL_DA();
            if (strgids.Trim() != "")
            {
                // Turns a list such as a,b into 'a','b' by doubling quotes inside each id and then
                // wrapping every item in quotes.
                strgids = strgids.Replace("'", "''").Replace(",", @"','");
                strgids = @"'" + strgids + @"'";
                // Re-selects the requested GIDs with strRange applied, so the delete covers only
                // records within the user's visible range.
                DataTable dtVisible = new LogDA().GetExcuteSql(@"SELECT GID FROM crm_info_client_visit WHERE GID in(" + strgids + @")" + strRange).Tables[0];
                if (dtVisible.Rows.Count == 0)
                    return "删除失败！";
                // Rebuilds the quoted list from the GIDs that passed the range check; requested
                // GIDs outside the range are dropped without an error.
                strgids = @"'" + string.Join(@"','", dtVisible.Rows.Cast<DataRow>().Select(r => r[0].ToString().Replace("'", "''")).ToArray()) + @"'";
                CRMClientVisitDA djbj_da = new CRMClientVisitDA();
                // Deletes returns a count; any positive count is success, and zero or less becomes
                // the failure message.
                int flag = djbj_da.Deletes(strgids.Trim());
                if (flag > 0)
                {

                }
                else
                {
                    return "删除失败！";
                }
            }
            return "";
        }

        #region 更改列标题
        /// <summary>
        /// Renames the first saved column whose Description equals the old header exactly, then
        /// saves the whole settings XML again; returns the update result, or -3 when the user has
        /// no setting. If no column matches, the unchanged XML is still saved.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int falg = 0;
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
                            break;
                        }
                    }
                    // The XML is rebuilt from the entity rather than edited in place, so
                    // GetUserSettingXml's element order decides the stored layout.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    falg = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                    falg = -3;
            }
            else
                falg = -3;
            return falg;
        }
        #endregion

        /// <summary>
        /// 获取用户设置信息列
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder setbuiler = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    setbuiler.Append("{");
                    setbuiler.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    setbuiler.Append("\"columns\":");

                    int index = 0;
                    StringBuilder tempBuilder = new StringBuilder();
                    // Walks index values 0 to Count-1 and, for each, emits the first column with
                    // that Index. Indexes outside that range or missing are skipped, and a
                    // duplicated Index is emitted once.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == index)
                            {
                                StringBuilder result = new StringBuilder();
                                result.Append("{\"name\":\"" + item.Name + "\",");
                                result.Append("\"description\":\"" + item.Description + "\",");
                                result.Append("\"index\":" + item.Index.ToString() + ",");
                                result.Append("\"width\":" + item.Width.ToString() + ",");
                                result.Append("\"visible\":" + item.VisibleState.ToString());
                                tempBuilder.Append(result.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }

                    string tempResult = tempBuilder.ToString().Trim();
                    // Removes the trailing comma left by the last column entry; with no columns
                    // the array is empty.
                    if (tempResult.EndsWith(","))
                        tempResult = tempResult.Substring(0, tempResult.Length - 1);
                    tempResult = "[" + tempResult + "]";
                    setbuiler.Append(tempResult);
                    setbuiler.Append("}");
                }
                else
                    setbuiler.Append("-3");
            }
            else
                setbuiler.Append("-3");

            return setbuiler.ToString();
        }

        /// <summary>
        /// 获取用户配置信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // ChildNodes[0] is the first top-level node; in XML written by GetUserSettingXml
                // that is the root element, since no declaration is added.
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // create-time is written with DateTime.ToString() in the current culture and read
                // back with DateTime.Parse, so both sides depend on the same culture settings.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                for (int i = 0, Count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < Count; i++)
                {
                    //columns
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    //column
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or format error, such as a non-numeric width, is passed to the caller,
                // so a bad stored setting makes the request fail.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 获取行数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder resultStr = new StringBuilder();
            // The subquery keeps rows whose MODIFIEDTIME equals the latest MODIFIEDTIME of any
            // SHORTNAME and SALE group; the filter and range fragments follow, each starting with
            // " and".
            string strSQL = @"SELECT COUNT(*) FROM crm_info_client_visit WHERE MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + ViewState["hid_sel"].ToString().Trim() + strRange;
            int tempCount = logDA.GetPageTotal(strSQL);
             
            return tempCount;
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder resultStr = new StringBuilder();
            string strSQL = "";
            string strTop = "";
            string strTopGids = "";
            // Paging needs both a positive page size and a positive page number; otherwise the
            // else branch adds WHERE 1>1 and returns an empty rows array.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)//第一页 
                {
                    // Page 1 is simply the top N rows by NEXTDATE descending; {0} receives "top
                    // N".
                    strSQL = string.Format(@"SELECT {0} GID,SHORTNAME,SALE,convert(char(10),VISITDATE,20) VISITDATE,VISITWAY,convert(char(10),NEXTDATE,20) NEXTDATE,NEXTACTION FROM crm_info_client_visit WHERE MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY NEXTDATE DESC", "top " + tempShowPage);
                }
                else//非第一页
                {
                        // Later pages skip the first size*(page-1) GIDs in the same order and take
                        // the next size rows; for example, size 20 on page 3 excludes the top 40
                        // and returns the top 20 of the rest.
                        strTopGids = "top " + (tempShowPage * (tempCurPage - 1));
                        strTop = "top " + tempShowPage;
                        // The filter and range are applied both in the NOT IN subquery and in the
                        // outer set, so skipped and returned rows come from the same filtered
                        // list.
                        strSQL = string.Format(@"SELECT GID,SHORTNAME,SALE,convert(char(10),VISITDATE,20) VISITDATE,VISITWAY,convert(char(10),NEXTDATE,20) NEXTDATE,NEXTACTION FROM (SELECT {1} * FROM crm_info_client_visit WHERE GID NOT IN (SELECT {0} GID FROM crm_info_client_visit where MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY NEXTDATE desc) and MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE)" + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY NEXTDATE desc) AS A", strTopGids, strTop);
                }
            }
            else
            {
                strSQL = @" SELECT GID,SHORTNAME,SALE,convert(char(10),VISITDATE,20) VISITDATE,VISITWAY,convert(char(10),NEXTDATE,20) NEXTDATE,NEXTACTION FROM crm_info_client_visit WHERE 1>1 and MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + ViewState["hid_sel"].ToString().Trim() + strRange + @" ORDER BY NEXTDATE desc";
            }
            // Columns are put in the user's saved order before writing; column 0 (GID) stays first
            // and becomes the row id.
            DataTable dtSeach = GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);
            resultStr.Append("{");
            resultStr.Append("rows:[");
            for (int i = 0; i < dtSeach.Rows.Count; i++)
            {
                resultStr.Append("{id:\"" + dtSeach.Rows[i][0].ToString() + "\",");
                resultStr.Append("data:[");
                // A constant "0" cell comes before the data cells, so the data array has one more
                // entry than the table has columns after GID.
                resultStr.Append("\"0\",");
                for (int j = 1; j < dtSeach.Columns.Count; j++)
                {
                    if (j == (dtSeach.Columns.Count - 1))
                    {
                        // Cell values are escaped with JavaScriptStringEncode so quotes and
                        // control characters cannot break the string literal; the id above is
                        // written without escaping.
                        resultStr.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeach.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        resultStr.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeach.Rows[i][j].ToString()) + "\",");
                    }
                }
                // No comma after the last row, so an empty table gives {rows:[]}.
                if (i == (dtSeach.Rows.Count - 1))
                {
                    resultStr.Append("]}");
                }
                else
                {
                    resultStr.Append("]},");
                }
            }
            resultStr.Append("]");
            resultStr.Append("}");
            return resultStr.ToString();
        }

        /// <summary>
        /// Writes rows in the same literal format, each with a userdata object mapping column names
        /// to values plus a data array, from the count query. That query returns one column, so the
        /// inner loop has nothing to add.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder strHtml = new StringBuilder();
            StringBuilder attrhtml = new StringBuilder();
            // attrhtml and attrdata are created once and reused across all rows rather than reset
            // for each row.
            StringBuilder attrdata = new StringBuilder();
            
            string strSQL = @"SELECT COUNT(*) FROM crm_info_client_visit WHERE MODIFIEDTIME in (SELECT max(MODIFIEDTIME) as MODIFIEDTIME FROM crm_info_client_visit group by SHORTNAME,SALE) " + ViewState["hid_sel"].ToString().Trim() + strRange;
            DataTable dtSeach = logDA.GetExcuteSql(strSQL).Tables[0];
            strHtml.Append("{");
            strHtml.Append("rows:[");
            for (int i = 0; i < dtSeach.Rows.Count; i++)
            {
                strHtml.Append("{id:\"" + dtSeach.Rows[i][0].ToString() + "\",");
                attrhtml.Append("userdata:{");
                attrdata.Append("data:[");
                for (int j = 1; j < dtSeach.Columns.Count; j++)
                {
                    if (j == (dtSeach.Columns.Count - 1))
                    {
                        attrhtml.Append("\"" + dtSeach.Columns[j].ColumnName + "\":\"" + dtSeach.Rows[i][j].ToString() + "\"");
                        attrdata.Append("\"" + dtSeach.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        attrhtml.Append("\"" + dtSeach.Columns[j].ColumnName + "\":\"" + dtSeach.Rows[i][j].ToString() + "\",");
                        attrdata.Append("\"" + dtSeach.Rows[i][j].ToString() + "\",");
                    }
                }
                attrhtml.Append("}");
                attrdata.Append("]");
                strHtml.Append(attrhtml.ToString() + ",");
                strHtml.Append(attrdata);
                if (i == (dtSeach.Rows.Count - 1))
                {
                    strHtml.Append("}");
                }
                else
                {
                    strHtml.Append("},");
                }
            }
            strHtml.Append("]");
            strHtml.Append("}");
            return strHtml.ToString();
        }

        /// <summary>
        /// Rebuilds the table with GID first and then the columns named in the user's settings, in
        /// Index order; queried columns not named there are dropped. Without a saved setting the
        /// input table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder jsonstr = new StringBuilder();
            DataTable tableresult = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int index = 0;
                    StringBuilder tempBuilder = new StringBuilder();
                    //排序开头行数数据列，避免选择可选显示列删掉此列无法进行排序
                    tableresult.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        // One row per source row is created up front, so later columns can be
                        // filled by position i.
                        DataRow temprow = tableresult.NewRow();
                        temprow[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tableresult.Rows.Add(temprow);
                    }
                    // Same Index walk as GetUserSettingJson: index 0 to Count-1, first matching
                    // setting per index.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == index)
                            {
                                // The search starts at column 1 because GID was already added; a
                                // setting whose Name matches no queried column adds nothing.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        tableresult.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // Values are copied as strings, and the new column
                                            // takes the source column's type, so the DataTable
                                            // converts the string back into that type.
                                            tableresult.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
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
                    return tempTable;
            }
            else
                return tempTable;
            return tableresult;
        }

        /// <summary>
        /// 生成XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlUserSettings = xmlDoc.CreateElement("user-settings");
            XmlElement xmlGID = xmlDoc.CreateElement("GID");
            xmlGID.InnerText = gridEntity.GID;
            xmlUserSettings.AppendChild(xmlGID);
            XmlElement xmlUserID = xmlDoc.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlUserSettings.AppendChild(xmlUserID);
            XmlElement xmlCreateTime = xmlDoc.CreateElement("create-time");
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlUserSettings.AppendChild(xmlCreateTime);
            XmlElement xmlColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                // Each column element holds name, description, index, width and visible in that
                // order, as GetSettingXml reads them by position 0-4.
                XmlElement xmlColumn = xmlDoc.CreateElement("column");
                XmlElement xmlName = xmlDoc.CreateElement("name");
                xmlName.InnerText = item.Name;
                xmlColumn.AppendChild(xmlName);
                XmlElement xmlDescription = xmlDoc.CreateElement("description");
                xmlDescription.InnerText = item.Description;
                xmlColumn.AppendChild(xmlDescription);
                XmlElement xmlIndex = xmlDoc.CreateElement("index");
                xmlIndex.InnerText = item.Index.ToString();
                xmlColumn.AppendChild(xmlIndex);
                XmlElement xmlWidth = xmlDoc.CreateElement("width");
                xmlWidth.InnerText = item.Width.ToString();
                xmlColumn.AppendChild(xmlWidth);
                XmlElement xmlState = xmlDoc.CreateElement("visible");
                xmlState.InnerText = item.VisibleState.ToString();
                xmlColumn.AppendChild(xmlState);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlUserSettings.AppendChild(xmlColumns);
            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlUserSettings.AppendChild(xmlGroupBy);
            // page-default must come before page-pre; GetSettingXml reads them as children 0 and
            // 1.
            XmlElement xmlPage = xmlDoc.CreateElement("page");
            XmlElement xmlPageDefault = xmlDoc.CreateElement("page-default");
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlPageDefault);
            XmlElement xmlPagePre = xmlDoc.CreateElement("page-pre");
            xmlPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPagePre);
            xmlUserSettings.AppendChild(xmlPage);
            xmlDoc.AppendChild(xmlUserSettings);
            return xmlDoc;
        }
    }
}
