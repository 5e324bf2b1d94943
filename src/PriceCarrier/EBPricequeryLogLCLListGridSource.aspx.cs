/*
 * Serves a paged data grid over the LCL price query log as plain-text responses chosen by the
 * "handle" query parameter. Page_Load reads the user from Session and builds a visibility clause
 * from RangeDA. It then collects the filter query parameters into a SQL fragment in
 * ViewState["hid_sel"] and dispatches to a handler. The "setting", "list" and "rename" handlers
 * all read the user's grid settings XML, which GetSettingXml parses by position and
 * GetUserSettingXml writes back in the same element order. The "list" handler reorders result
 * columns by that saved setting before writing rows, and "page" returns the matching row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using System.Text;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// Keeps per-request state in instance fields: Page_Load fills the user, range and paging
    /// fields first, and every handler method reads them afterwards, so none of the private methods
    /// can run before that setup.
    /// </summary>
    public class EBPricequeryLogLCLListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Passed with the user ID to GetUserSettingByUserIDType, so it chooses which saved grid
        /// settings record every handler reads and updates.
        /// </summary>
        private string strType = "35";     ///< Grid类型
        /// <summary>
        /// 变量声明区域
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page; stays 0 when show_page is absent, which makes GetLogContent fall through
        /// to its always-empty query.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Lower-cased once on read, so the handler comparisons below match "LIST", "list" and
        /// "List" alike.
        /// </summary>
        private string strHandle;
        public string strUserID;       ///< 用户ID
        public string strCompanyID;    ///< 用户公司
        public string strShowName;     ///< 用户名称
        public string strDeptName;     ///< 用户部门
        private string strOldHeader;   ///< 原来Grid的Display
        private string strNewHeader;   ///< 更新后Grid的Display
        /// <summary>
        /// Holds a SQL fragment that starts with " and ", or is empty. It is appended directly
        /// after "where 1=1" in every query this page builds.
        /// </summary>
        private string strRange = string.Empty;
        /// <summary>
        /// Raw decoded strsel parameter; only whether it is blank is checked, and a blank value
        /// blocks the list and excel output.
        /// </summary>
        public string strSel = "";
        /// <summary>
        /// Named the same as its type, so inside this class the identifier RangeDA refers to this
        /// instance.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Used only for a UTF-16 encode and decode of each unescaped query value.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            #region 接收用户参数
            // Each Session value is optional; a missing USERID leaves strUserID null, which the
            // range section below turns into a "-1" response.
            if (Session["USERID"] != null)       ///< 获取用户ID
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            //用户信息处理区域
            if (Session["SHOWNAME"] != null)     ///< 获取用户名称
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)    ///< 获取用户公司
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)     ///< 获取用户部门
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            #endregion

            #region 查找显示范围

            // Without a user ID, nothing else runs: the response is just "-1" and no filter or
            // handler is processed.
            if (strUserID == null)
            {
                Response.Write("-1");
                return;
            }
            // The returned level selects the row visibility. "0" adds no restriction. "1", "2" and
            // "3" restrict p.GID to the list RangeDA returns for that level. "4" and any other
            // value add " and 1<0", which matches no row.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modEBPricequeryLogList");

            // The ID lists from RangeDA are pasted inside "in(...)" unchanged, so each must
            // already be a comma-separated list that is valid in SQL.
            if (strRange.Trim().Equals("0"))
            {

                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                //公司或更高
                strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                //部门或更高
                strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                //个人或更高
                strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // A condition that is never true, so this level yields empty results rather than
                // an error.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }




            #endregion


            #region 获取列表头传递参数
            ///< 判断请求参数是否为空
            if (Request.QueryString["handle"] != null)
            {
                // Handle is optional; when absent, no handler runs and nothing is written.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            ///< 判断请求参数是否为空
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a non-numeric cur_page or show_page, so a
                // malformed page request fails before any handler runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            ///< 判断请求参数是否为空
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            #region 筛选框处理
            // Resets the filter fragment on every request; each present, non-blank filter below
            // appends one " and col='value'" condition to it.
            this.ViewState["hid_sel"] = "";

            //客户简称
            if (Request.QueryString["customername"] != null && Request.QueryString["customername"].ToString().Trim() != "")
            {
                string customername = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["customername"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and b.SHORTNAME='" + customername.Replace("'", "''") + "'";
            }

            //船公司
            if (Request.QueryString["carrie"] != null && Request.QueryString["carrie"].ToString().Trim() != "")
            {
                string carrie = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrie"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and p.CARRIER='" + carrie.Replace("'", "''") + "'";
            }
            //起运港
            if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
            {
                string podload = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and podload='" + podload.Replace("'", "''") + "'";
            }
            //目的港
            if (Request.QueryString["DESTINATION"] != null && Request.QueryString["DESTINATION"].ToString().Trim() != "")
            {
                string DESTINATION = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["DESTINATION"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and DESTINATION='" + DESTINATION.Replace("'", "''") + "'";
            }
            //航线
            if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
            {
                string lane = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lane='" + lane.Replace("'", "''") + "'";
            }
            //提交时间查询
            if (Request.QueryString["logtime"] != null && Request.QueryString["logtime"].ToString().Trim() != "")
            {
                string lane = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["logtime"].ToString().Trim())));
                // convert(...,20) into char(10) keeps the year-month-day part of LOGTIME as text.
                // The logtime bound is therefore compared as a string and must use that same
                // zero-padded form. Both bounds are inclusive.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and convert(char(10),LOGTIME,20)>='" + lane.Replace("'", "''") + "'";
            }
            if (Request.QueryString["logtime2"] != null && Request.QueryString["logtime2"].ToString().Trim() != "")
            {
                string lane2 = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["logtime2"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and convert(char(10),LOGTIME,20)<='" + lane2.Replace("'", "''") + "'";
            }



            // Always appended last, so every query on this page, count and excel included, is
            // limited to LCL rows whatever filters were sent.
            this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and TYPE='LCL'";
            #endregion

            #endregion

            #region 请求处理区域
            if (Request.QueryString["strsel"] != null && Request.QueryString["strsel"].ToString().Trim() != "")
            {
                // Read before dispatch because GetLogContent and the excel branch test it.
                strSel = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["strsel"].ToString().Trim())));

            }

            string strJson = "";
            ///< 判断Handle是否存在
            if (strHandle != null)
            {
                ///< DataGrid列表头信息请求处理区域
                if (strHandle.Equals("list"))
                {
                    ///< 请求参数判断
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        // This value goes only into the local strJson, and the list branch below
                        // still runs for the same request.
                        strJson = "-2";
                    }
                }
                ///< 请求用户设置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // The handle checks are separate ifs, not else-ifs, but one lower-cased handle
                    // can equal only one of these literals, so exactly one branch writes.
                    Response.Write(GetUserSettingJson());
                }
                ///< 请求DataGrid记录总数
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the bare integer count of rows that match the range and filters.
                    Response.Write(GetPageInfo().ToString());
                }
                ///< 请求DataGrid数据信息
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Argument order is rows per page first, then page number, matching
                    // GetLogContent's parameters.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                ///< 重命名
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; if either is missing the response is "-1" and no
                    // setting is touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding strEncoding = new UnicodeEncoding();
                        // Unlike the filters, the header values are not trimmed, so a header with
                        // leading or trailing spaces matches only a description with the same
                        // spaces.
                        strOldHeader = strEncoding.GetString(strEncoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = strEncoding.GetString(strEncoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes UpdateColumnHeader's integer result: -3 when the user has no
                        // saved settings, otherwise whatever UpdateUserSetting returns.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader).ToString());
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    // With a blank strsel this branch writes nothing at all.
                    if (strSel.Trim() != "")
                    {
                        string sql = "";
                        // Uses the same range and filter fragments and ordering as the list query,
                        // but selects no GID and applies no paging, so it covers every matching
                        // row. The SQL text itself is the response.
                        sql = "SELECT p.PODLOAD,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER";
                        Response.Write(sql);
                          
                    }
                }
            }
            else
            {
                strJson = "-1";
            }
            #endregion
        }

        /// <summary>
        /// 修改DataGrid列表头名称
        /// </summary>
        /// <param name="tempOldHeader">原来名称</param>
        /// <param name="tempNewHeader">新名称</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Starts as 0 and is replaced either by -3 for missing settings or by the update
            // call's result.
            int iResult = 0;
            // Reads the setting, renames one column description in memory, then serializes the
            // whole grid back and saves it; the write always happens once a setting exists, even
            // when no description matched.
            UserSettingDA userSettingDA = new UserSettingDA();

            ///< 获取用户配置
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // GetSettingXml throws on XML that does not have the expected positional layout, and
            // that exception reaches Page_Load uncaught.
            GridEntity gridEntity = null;
            ///< 判断用户配置是否为空
            if (userSettingEntity != null)
            {
                ///< 判断用户配置GID是否为空
                if (userSettingEntity.GID != null)
                {
                    ///< 解析Grid配置Xml
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    ///< 循环列表
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        ///< 如果列表项名称相同
                        if (item.Description.Equals(tempOldHeader))
                        {
                            ///< 更新Grid
                            item.Description = tempNewHeader;
                            // Only the first column whose description equals the old header is
                            // renamed; later duplicates keep the old text.
                            break;
                        }
                    }
                    ///< 产生用户配置Xml
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    ///< 更新用户配置
                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    // A record without a GID counts as no setting, the same as a null record.
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }
            // Example: with no setting for this user and grid type the caller writes "-3";
            // otherwise the integer result of the update call.
            return iResult;
        }
        /// <summary>
        /// 获取Grid设置Json对象
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]} from the saved setting, or the text
            // "-3" when none exists.
            UserSettingDA userSettingDA = new UserSettingDA();

            ///< 获取用户配置
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // Stays null when no setting exists; only the -3 branches run in that case.
            GridEntity gridEntity = null;
            StringBuilder jsonBuilder = new StringBuilder();
            ///< 判断用户配置是否为空
            if (userSettingEntity != null)
            {
                ///< 判断用户配置GID是否为空
                if (userSettingEntity.GID != null)
                {
                    ///< 解析Grid配置Xml
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    ///< 显示page对象构造
                    jsonBuilder.Append("{");
                    // PagePreCount is the value read from the page-pre element, and the client
                    // receives it as the rows-per-page count.
                    jsonBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    jsonBuilder.Append("\"columns\":");

                    // The outer loop walks positions 0 to Columns.Count-1 and emits the first
                    // column whose Index equals each position, so columns come out in Index order,
                    // not stored order.
                    int count = 0;
                    StringBuilder columnBuilder = new StringBuilder();
                    // Example: stored indices 2,0,1 give three passes that emit index 0, then 1,
                    // then 2. Stored indices 0,1,5 emit only 0 and 1, because position 5 is never
                    // reached with three columns.
                    while (gridEntity.Columns.Count > count)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            // JavaScriptStringEncode escapes quotes and backslashes in name and
                            // description so they stay inside the JSON strings; index, width and
                            // visible are written as bare numbers.
                            if (item.Index == count)
                            {
                                StringBuilder strBuilder = new StringBuilder();
                                strBuilder.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                strBuilder.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                strBuilder.Append("\"index\":" + item.Index.ToString() + ",");
                                strBuilder.Append("\"width\":" + item.Width.ToString() + ",");
                                strBuilder.Append("\"visible\":" + item.VisibleState.ToString());
                                columnBuilder.Append(strBuilder.ToString() + "},");
                                break;
                            }
                        }
                        count++;
                    }

                    // Every column entry ends with a comma, so the last one is removed here; with
                    // no emitted columns the result is "[]".
                    string jsonColumns = columnBuilder.ToString().Trim();
                    if (jsonColumns.EndsWith(","))
                    {
                        jsonColumns = jsonColumns.Substring(0, jsonColumns.Length - 1);
                    }

                    jsonColumns = "[" + jsonColumns + "]";
                    jsonBuilder.Append(jsonColumns);

                    jsonBuilder.Append("}");
                }
                else
                {
                    // Same "-3" text the rename handler returns for a missing setting, so the
                    // client sees one code for both cases.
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
        /// 解析Xml为Entity对象
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads by child position, not by element name, so the layout must match
            // GetUserSettingXml. It expects a root with gid, userid and create-time, then columns,
            // then group-by, then page holding page-default and page-pre.
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // ChildNodes[0] must be the root element; a leading XML declaration or comment
                // would shift every index below.
                xmlDocument.LoadXml(strXml);
                //<root>节点以外的节点
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the DateTime.ToString in
                // GetUserSettingXml only when both run under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                /////<columns>节点处理
                IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                // Each column element must hold name, description, index, width and visible in
                // that order; the last three must parse as integers.
                int columnCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int j = 0; j < columnCount; j++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());

                    gridColumnList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnList;
                ///<group-by>节点处理
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                ///<page>节点处理
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // Any missing node, bad number or bad date lands in the catch, which rethrows, so
                // callers either get a fully filled GridEntity or an exception.
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        /// <summary>
        /// 获取表格数据统计
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            ///< 日志处理对象
            LogDA logDA = new LogDA();
            // Counts with the same join, range and filter fragments as the list query, so the
            // total lines up with the pages GetLogContent returns.
            StringBuilder whereBuilder = new StringBuilder();
            string strSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + this.ViewState["hid_sel"].ToString().Trim());

            // LogDA runs the query; this method just passes on its integer result.
            int iCount = logDA.GetPageTotal(strSql);

            return iCount;
        }

        /// <summary>
        /// 获取日志记录数据内容
        /// </summary>
        /// <param name="tempShowPage">每页显示记录数量</param>
        /// <param name="tempCurPage">当前显示页码</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
                    // With a blank strsel the fragment gets a never-true condition, so the list is
                    // empty. Because this is appended to ViewState, every query built later in
                    // this request also returns no rows.
                    if (strSel.Trim() == "")
                    {
                        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
                    }

            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            string strSql = "";


            string strTop = "";

            string strNotIn = "";
            // Both values must be positive; otherwise the always-false query below still returns
            // the column set, which yields "{rows:[]}".
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs no exclusion subquery, only TOP N of the ordered, filtered rows.
                if (tempCurPage == 1)
                {



                    // {0} becomes "top N"; the rest of the string is literal SQL with the range
                    // and filter fragments concatenated in.
                    strSql = string.Format("SELECT {0} p.GID,p.PODLOAD,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER", "top " + tempShowPage);
                }
                else
                {
                    // Example: 20 rows per page on page 3 excludes the first 40 GIDs in CREATEUSER
                    // order ({0} = "top 40") and then takes the next 20 ({1} = "top 20").
                    strNotIn = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    // The exclusion subquery and the outer query use the same range, filter and
                    // ORDER BY, so the rows skipped are exactly those shown on earlier pages. The
                    // derived table A lets the ORDER BY sit next to TOP inside the subquery.
                    strSql = string.Format("SELECT GID,PODLOAD,DESTINATION,CARRIER,LANE,SHORTNAME,SALE,LOGTIME,CORPID FROM (SELECT {1} p.GID,p.PODLOAD,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID WHERE p.GID NOT IN (SELECT {0} p.GID FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER) " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER) AS A ", strNotIn, strTop);
                }
            }
            else
            {
                // Gives an empty table with the same columns, so the formatting code below needs
                // no special case for an empty page.
                strSql = "SELECT p.GID,p.PODLOAD,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p where 1>2 ";
            }

            // Reorders and trims columns by the user's grid setting, keeping GID first. Column 0
            // of the result is therefore always the row ID, and the rest follow the setting.
            System.Data.DataTable dataTable = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            strBuilder.Append("{");
            // Output is a JavaScript object literal with unquoted keys rather than strict JSON,
            // e.g. {rows:[{id:"g1",data:["a","b"]}]}.
            strBuilder.Append("rows:[");
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Column 0 becomes the row id and is left out of the data array.
                strBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][0].ToString()) + "\",");
                strBuilder.Append("data:[");
                // The last value gets no comma, so a row with only the ID column produces
                // "data:[]".
                for (int j = 1; j < dataTable.Columns.Count; j++)
                {
                    if (j == dataTable.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\",");
                    }
                }
                // The same last-item check omits the comma after the final row; with zero rows the
                // loop is skipped and "{rows:[]}" is returned.
                if (i == dataTable.Rows.Count - 1)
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
        /// Produces the same rows format as GetLogContent but adds a userdata object that maps each
        /// column name to its value. It runs a COUNT(*) query, whose single column becomes the id,
        /// so userdata and data stay empty.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder totalBuilder = new StringBuilder();
            StringBuilder attributeBuilder = new StringBuilder();
            StringBuilder dataBuilder = new StringBuilder();
            // Same blank-strsel rule as GetLogContent: the appended never-true condition makes the
            // count 0.
            if (strSel.Trim() == "")
            {
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
            }
            // Has the same join, range and filter fragments as GetPageInfo's count.
            string strSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where  1=1 " + strRange + this.ViewState["hid_sel"].ToString().Trim() + "");

            System.Data.DataTable dataTable = logDA.GetExcuteSql(strSql).Tables[0];

            totalBuilder.Append("{");
            totalBuilder.Append("rows:[");
            // attributeBuilder and dataBuilder are created once outside this loop, and each row
            // appends its userdata and data text to them.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // The first column becomes the id; here that is the COUNT(*) value.
                totalBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][0].ToString()) + "\",");
                attributeBuilder.Append("userdata:{");
                dataBuilder.Append("data:[");
                for (int j = 1; j < dataTable.Columns.Count; j++)
                {
                    if (j == dataTable.Columns.Count - 1)
                    {
                        attributeBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Columns[j].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\"");
                        dataBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        attributeBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Columns[j].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\",");
                        dataBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dataTable.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Userdata comes before data in each row object, separated by a comma.
                attributeBuilder.Append("}");
                dataBuilder.Append("]");
                totalBuilder.Append(attributeBuilder.ToString() + ",");
                totalBuilder.Append(dataBuilder);
                if (i == dataTable.Rows.Count - 1)
                {
                    totalBuilder.Append("}");
                }
                else
                {
                    totalBuilder.Append("},");
                }
            }

            totalBuilder.Append("]");
            totalBuilder.Append("}");
            return totalBuilder.ToString();
        }

        /// <summary>
        /// 获取数据库DataTable对象排序（用户设置排序）
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private System.Data.DataTable GetSqlDataIndex(System.Data.DataTable tempTable)
        {
            //系统配置解析对象
            UserSettingDA userSettingDA = new UserSettingDA();

            ///< 获取用户配置
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // Returns the input table unchanged when the user has no setting; otherwise builds a
            // new table with the key column first, then the setting's columns in Index order.
            GridEntity gridEntity = null;
            StringBuilder jsonBuilder = new StringBuilder();
            //返回对象
            System.Data.DataTable backTempTable = new System.Data.DataTable();
            ///< 判断用户配置是否为空
            if (userSettingEntity != null)
            {

                ///< 判断用户配置GID是否为空
                if (userSettingEntity.GID != null)
                {
                    ///< 解析Grid配置Xml
                    gridEntity = GetSettingXml(userSettingEntity.Xml);


                    // Position counter for the same Index-order walk used in GetUserSettingJson.
                    int count = 0;
                    StringBuilder columnBuilder = new StringBuilder();
                    //主键新增一个列
                    backTempTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // Creates one row per input row up front, carrying only the key, so later
                    // column passes can fill cells by row number i.
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow dataRow = backTempTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        backTempTable.Rows.Add(dataRow);
                    }

                    // Example: a setting with indices CARRIER=0 and LANE=1 adds CARRIER, then
                    // LANE. Query columns not named in the setting are dropped, and setting names
                    // with no query column are skipped.
                    while (gridEntity.Columns.Count > count)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == count)
                            {
                                // Starts at 1 so the key column, already copied, is never matched
                                // or added twice.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        // The new column keeps the source data type, so values
                                        // assigned as strings below are converted back to that
                                        // type.
                                        backTempTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                     
                                            // An empty DateTime cell is left unassigned and stays
                                            // DBNull; assigning "" to a DateTime column would fail
                                            // conversion.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                              
                                            }
                                            else
                                            {
                                           
                                                // Every other value is copied through its string
                                                // form, which relies on the column type parsing it
                                                // back; DBNull becomes "" here.
                                                backTempTable.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                            }
                                           
                                        }
                                        break;
                                    }
                                }

                                break;
                            }
                        }
                        count++;
                    }

                    
                 
                    
                }
                else
                {
                    // A setting without a GID is treated like no setting: the raw query columns
                    // are returned as they are.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            // Holds only the key column plus the setting-matched columns, in Index order.
            return backTempTable;
        }

        /// <summary>
        /// 将用户配置对象转化为Xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Builds the element order that GetSettingXml reads by position. Adding, removing or
            // reordering elements here breaks parsing of every setting saved afterwards.
            XmlDocument document = new XmlDocument();
            // No XML declaration is added, so the root stays ChildNodes[0], which GetSettingXml
            // requires.
            XmlElement rootElement = document.CreateElement("user-settings");//<user-settings>

            XmlElement gidElement = document.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            rootElement.AppendChild(gidElement);

            XmlElement useridElement = document.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            rootElement.AppendChild(useridElement);

            XmlElement createtimeElement = document.CreateElement("create-time");
            // Written with the current culture's DateTime format; GetSettingXml parses it back
            // with DateTime.Parse under the same assumption.
            createtimeElement.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(createtimeElement);

            // Columns are written in list order, not Index order; the Index value itself carries
            // the display position.
            XmlElement columnsElement = document.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement columnElement = document.CreateElement("column");
                XmlElement nameElement = document.CreateElement("name");
                nameElement.InnerText = item.Name;
                columnElement.AppendChild(nameElement);
                XmlElement descriptionElement = document.CreateElement("description");
                descriptionElement.InnerText = item.Description;
                columnElement.AppendChild(descriptionElement);
                XmlElement indexElement = document.CreateElement("index");
                indexElement.InnerText = item.Index.ToString();
                columnElement.AppendChild(indexElement);
                XmlElement widthElement = document.CreateElement("width");
                widthElement.InnerText = item.Width.ToString();
                columnElement.AppendChild(widthElement);
                XmlElement visibleElement = document.CreateElement("visible");
                visibleElement.InnerText = item.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);
                columnsElement.AppendChild(columnElement);
            }

            rootElement.AppendChild(columnsElement);

            // Always written, even when GroupBy is empty, so the page element stays at position 5.
            XmlElement groupBy = document.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(groupBy);

            // page-default must come before page-pre: GetSettingXml reads DefaultPrePageCount from
            // the first child and PagePreCount from the second.
            XmlElement pageElement = document.CreateElement("page");

            XmlElement defaultPreElement = document.CreateElement("page-default");
            defaultPreElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(defaultPreElement);

            XmlElement prePageElement = document.CreateElement("page-pre");
            prePageElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(prePageElement);

            rootElement.AppendChild(pageElement);
            // The root is attached last, after all its children are built; the returned document
            // has no nodes other than this root.
            document.AppendChild(rootElement);

            // UpdateColumnHeader stores this document's OuterXml as the user's new setting text.
            return document;
        }
    }
}
