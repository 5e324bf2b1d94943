/*
 * Answers query-string requests for a client grid, and the lowercased handle parameter picks the
 * action. The actions are: write the user's saved grid layout as JSON, write the filtered row
 * count, write one page of client rows, rename a column header, delete the selected clients, or
 * set ISJHCU=1 on them. Page_Load first builds two SQL fragments: strRange, the user's visibility
 * limit, and ViewState["hid_sel"], the search filter. Every query built later appends both, so
 * they must exist before any handler runs. The grid layout is stored per user as XML.
 * GetSettingXml reads it by child position, GetUserSettingXml writes it back in that same order,
 * and GetSqlDataIndex uses each column's index to reorder query results.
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
using System.Collections.Generic;
using System.Xml;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
    /// <summary>
    /// All work for a request happens inside Page_Load. The fields carry values parsed there into
    /// the helper methods, so they hold state for one request only.
    /// </summary>
    public class CRMClientListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Key for the user-setting lookups and for the RangeDA calls that build strRange.
        /// </summary>
        public string strUserID = "";//当前操作人
        
        /// <summary>
        /// Passed with the user id to select which stored grid setting this page reads and writes.
        /// </summary>
        private string strType = "46";

        /// <summary>
        /// Raw comma-separated GID list from the query string. getISJHCU and getisdel rewrite this
        /// field in place into a quoted SQL list.
        /// </summary>
        public string strgids = "";

        /// <summary>
        /// Parsed from cur_page and stays 0 when absent. GetLogContent treats any value of 0 or
        /// below as "no page" and returns no rows.
        /// </summary>
        private int iCurrentPage;  //当前操作的页数

        /// <summary>
        /// Rows per page, parsed from show_page. Like iCurrentPage, it must be positive for
        /// GetLogContent to return data.
        /// </summary>
        private int iShowPage;  //显示的页数

        /// <summary>
        /// Null when the handle parameter is missing. Otherwise it is trimmed and lowercased, so
        /// handle names match without regard to case.
        /// </summary>
        private string strHandle;  //用户要求的操作

        private string strOldHeader;
        private string strNewHeader;

        /// <summary>
        /// SQL fragment that begins with " and" and is appended right after "WHERE 1=1" or similar.
        /// An empty value means the user sees every client.
        /// </summary>
        public string strRange = string.Empty;
        public string strSearch = "";
        
        private RangeDA RangeDA = new RangeDA();  //权限控制
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// The order matters: session values are read first, then the visibility range, then the
        /// paging and filter parameters, and only then is the handle dispatched. Each handler
        /// relies on the fields set before it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user, the request goes to the error page and the return skips
            // everything else, so no query runs with an empty user id.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //人员名称
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }

            //公司编号
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }

            //部门名称
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }

            // Maps the visibility code returned for this module to a SQL fragment. "0" gives no
            // limit. "1" and "3" limit GID to the list returned by the matching RangeDA method.
            // "4", or any code not listed, gives " and 1<0", which matches no rows.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The RangeDA result is placed inside in(...), so it must already be a
                // comma-separated SQL value list.
                strRange = " and GID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and GID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // "1<0" is always false, so every query carrying this fragment returns no rows,
                // and the update in getISJHCU affects none.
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
                // int.Parse throws on a non-numeric cur_page, so a malformed value fails the whole
                // request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim()!="")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }

            // Reset on every request, then each supplied filter appends its own " and ..." clause.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["tbname"] != null && Request.QueryString["tbname"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                string tem = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbname"].ToString().Trim())));
                tem = tem.Replace("'", "''");
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (SHORTNAME like '%" + tem + "%' or DESCRIPTION like '%" + tem + "%')";

            }

            // The ISJHCU filter is added only when the value parses as an integer. Any other value
            // is ignored rather than rejected.
            if (Request.QueryString["ddlISJHCU"] != null && Request.QueryString["ddlISJHCU"].ToString().Trim() != "")
            {
                int iISJHCU;
                if (int.TryParse(Request.QueryString["ddlISJHCU"].ToString().Trim(), out iISJHCU))
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and ISJHCU=" + iISJHCU.ToString();
                }

            }

            string tempString = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        tempString = "-2";
                    }
                }

                // Each handle check is a separate if, but strHandle holds a single value, so at
                // most one branch writes output.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or -3 when the user has no stored setting.
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the row count for the current range and filter, which the client
                    // pages against.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both header names are required. Without them the response is "-1" and
                    // nothing is saved.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        this.Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        this.Response.Write("-1");
                    }
                }
                // Both actions write an empty string on success and a message on refusal or
                // failure.
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    this.Response.Write(getisdel());
                }
                else if(strHandle.Trim().ToLower().Equals("isjhcu"))
                {
                    this.Response.Write(getISJHCU());
                }
            }
            else
            {
                tempString = "-1";
            }

        }

        #region 转正
        /// <summary>
        /// Sets ISJHCU from 0 to 1 for the selected clients. The call is refused if any selected
        /// client is outside the user's range, or if any already has a non-zero ISJHCU. It returns
        /// "" when it succeeds and when no gids were given.
        /// </summary>
        protected string getISJHCU()
        {
            EntityDA.T_ALL_DA _tDa = new EntityDA.T_ALL_DA();
            if (strgids.Trim() != "")
            {
                // Doubles quotes, then wraps each id. Example: a,b becomes 'a','b', ready for gid
                // in(...).
                strgids = "'" + strgids.Replace("'", "''").Replace(",", "','") + "'";
                if (_tDa.GetStrSQL("num", GetOutOfRangeCountSql(strgids.Trim())).Trim() != "0")
                {
                    return "有无权操作的客户，不允许操作！";
                }
                // Any selected client whose ISJHCU is not 0 blocks the whole batch, so the update
                // is all-or-nothing at this check.
                string strsql = "select count(*) as num from crm_info_client where gid in(" + strgids.Trim() + ") and ISJHCU<>0";
                string sou = _tDa.GetStrSQL("num", strsql);
                if (sou.Trim() == "0")
                {
                    CRMInfoClientDA _cDa = new CRMInfoClientDA();
                    // Repeats the ISJHCU=0 condition and strRange in the update, so only visible
                    // rows that are still 0 change.
                    strsql = "update crm_info_client set ISJHCU=1 where gid in(" + strgids.Trim() + ") and ISJHCU=0" + strRange;
                    if (_cDa.updateList(strsql))
                    {
                    }
                    else
                    {
                        return "操作失败！";
                    }
                }
                else
                {
                    return "有已经转正或申请的客户，不允许操作！";
                }
            }
            return "";
        }
        #endregion

        /// <summary>
        /// 统计不在当前用户可见范围内的客户数
        /// </summary>
        private string GetOutOfRangeCountSql(string tempGids)
        {
            // Counts selected clients that exist but are not in the visible set. Example: with
            // strRange " and 1<0" the inner select is empty, so every existing selected client is
            // counted and the caller refuses. With an empty strRange the count is always 0. GIDs
            // that don't exist in the table are never counted.
            return "select count(*) as num from crm_info_client where gid in(" + tempGids + ") and gid not in(select GID from crm_info_client where 1=1 " + strRange + ")";
        }

        #region 删除事件
        /// <summary>
        /// Deletes the selected clients only when all are within range and none has a SALE value
        /// that matches the SHOWNAME of an active sales user in the current company. It returns ""
        /// when it succeeds and when no gids were given.
        /// </summary>
        protected string getisdel()
        {
            EntityDA.T_ALL_DA _tDa = new EntityDA.T_ALL_DA();
            if (strgids.Trim() != "")
            {

                // Produces the same quoted list as in getISJHCU. Example: x,y becomes 'x','y',
                // which DeleteList then receives.
                strgids = strgids.Replace("'", "''").Replace(",", "','");
                strgids = "'" + strgids + "'";

                if (_tDa.GetStrSQL("num", GetOutOfRangeCountSql(strgids.Trim())).Trim() != "0")
                {
                    return "有无权操作的客户，不允许删除！";
                }

                // A user counts as a salesperson when they belong to strCompanyID, have the
                // issaleman attribute set to 'true', and have ISDISABLE=0 and ISDELETED=0. Only
                // clients whose SALE matches such a user's SHOWNAME block the delete.
                string strsql = "select count(*) as num from crm_info_client where gid in(" + strgids.Trim() + ") and SALE in (select SHOWNAME from [user] where (GID in(select USERID from user_company where COMPANYID='" + strCompanyID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute where [NAME]='issaleman') and value='true')) and ISDISABLE=0 and ISDELETED=0))";
                string sou = _tDa.GetStrSQL("num", strsql);

                if (sou.Trim() == "0")
                {
                    CRMInfoClientDA _cDa = new CRMInfoClientDA();
                    if (_cDa.DeleteList(strgids.Trim()))
                    {
                    }
                    else
                    {
                        return "删除失败！";
                    }
                }
                else
                {
                    return "有已经分配销售的客户，不允许删除！";
                }
            }
            return "";
        }
        #endregion

        #region 更新列名
        /// <summary>
        /// 更新列名
        /// </summary>
        /// <param name="tempOldHeader">表头的原始名称</param>
        /// <param name="tempNewHeader">新的表头名称</param>
        /// <returns>更新结果，-3用户设置不存在</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Loads, edits and saves the whole layout XML. It returns UpdateUserSetting's result,
            // or -3 when the user has no setting or the setting has no GID.
            int intResult = 0;
            EntityDA.UserSettingDA ousUserSettingDA = new EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = ousUserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    foreach (CalbeRo.Models.GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Only the first column whose Description exactly equals the old header is
                        // renamed. If none matches, the unchanged layout is still saved.
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serializing through GetUserSettingXml keeps the element order that
                    // GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    intResult = ousUserSettingDA.UpdateUserSetting(userSettingEntity);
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
        #endregion

        #region 获取个人设置信息 修订方法
        /// <summary>
        /// 获取个人设置信息 修订方法
        /// </summary>
        /// <returns>JSON格式列表</returns>
        private string GetUserSettingJson()
        {
            // Output shape:
            // {"show":PagePreCount,"columns":[{name,description,index,width,visible},...]}, or -3
            // when no setting exists.
            EntityDA.UserSettingDA ousUserSettingDA = new EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = ousUserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    sb.Append("{");
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");
                    int cIndex = 0;
                    StringBuilder sb1 = new StringBuilder();
                    // Columns are emitted in Index order, not stored order. Example: stored
                    // indexes 2,0,1 come out as 0,1,2. An index outside 0..Count-1 is skipped, and
                    // for a repeated index only the first column is emitted.
                    for (; gridEntity.Columns.Count > cIndex; cIndex++)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == cIndex)
                            {
                                StringBuilder sb2 = new StringBuilder();
                                sb2.Append("{\"name\":\"" + item.Name + "\",");
                                sb2.Append("\"description\":\"" + item.Description + "\",");
                                sb2.Append("\"index\":" + item.Index.ToString() + ",");
                                sb2.Append("\"width\":" + item.Width.ToString() + ",");
                                sb2.Append("\"visible\":" + item.VisibleState.ToString());
                                sb1.Append(sb2.ToString() + "},");
                                break;
                            }
                        }

                    }
                    string strTemp = sb1.ToString().Trim();
                    // Removes the comma after the last column. With no columns the array becomes
                    // [].
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    }
                    strTemp = "[" + strTemp + "]";
                    sb.Append(strTemp);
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

        #region 获取用户设置信息
        /// <summary>
        /// 获取用户设置信息
        /// </summary>
        /// <param name="strXml">Xml</param>
        /// <returns>用户设置对象</returns>
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            // Parses the layout XML by position, not by name. The root's children must be GID,
            // userid, create-time, columns, group-by, and page (page-default then page-pre). Each
            // column must hold name, description, index, width and visible, in that order.
            XmlDocument xDoc = new XmlDocument();
            // A null resolver stops the document from loading external resources while parsing.
            xDoc.XmlResolver = null;
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
            try
            {
                xDoc.LoadXml(strXml);
                // ChildNodes[0] must be the root element, so the stored text must not begin with a
                // declaration or comment. Any parse or format error propagates to the caller.
                gridEntity.GID = xDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches CreateTime.ToString() in
                // GetUserSettingXml when both run under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<CalbeRo.Models.GridColumnEntity> gridColumnEntitys = new List<CalbeRo.Models.GridColumnEntity>();
                int numColumns = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < numColumns; i++)
                {
                    CalbeRo.Models.GridColumnEntity gridColumnEntity = new CalbeRo.Models.GridColumnEntity();
                    gridColumnEntity.Name = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntitys.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntitys;
                gridEntity.GroupBy = xDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return gridEntity;
        }
        #endregion

        #region 获取分页信息总数
        /// <summary>
        /// 获取分页信息总数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            // Uses the same range and filter fragments as GetLogContent, so the count matches the
            // rows that paging can reach.
            string strSql = string.Format("SELECT COUNT(*) FROM crm_info_client WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim());
            int tempResult = logDA.GetPageTotal(strSql);
            return tempResult;
        }
        #endregion

        #region 获取列表信息
        /// <summary>
        /// 获取列表信息
        /// </summary>
        /// <param name="tempShowPage">显示的每页行数</param>
        /// <param name="tempCurPage">当前页数</param>
        /// <returns>List列表信息</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Builds one page ordered by OPTIME descending, reorders its columns by the user's
            // layout, and emits {rows:[{id:...,data:[...]},...]}. The keys are unquoted, so the
            // output is a JavaScript object literal rather than strict JSON.
            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            string strSql = string.Empty;
            string strSecond = "";
            string strFirst = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 only needs TOP n. Later pages skip the earlier rows with NOT IN.
                if (tempCurPage == 1)
                {
                    // The CASE expressions map ISJHCU 0, 1 and other values to display labels,
                    // show the listed TEL and FAX values as empty strings, and map STLNAME '0' to
                    // RMB and anything else to USD.
                    strSql = string.Format("SELECT {0} GID,(case ISJHCU when 0 then '未转正' when 1 then '申请转正' else '已转正' end) as ISJHCU,CODENAME,SHORTNAME,DESCRIPTION,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME FROM crm_info_client WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    // Example: 20 rows per page on page 3 gives strSecond "top 40" and strFirst
                    // "top 20". The inner query excludes the first 40 GIDs in OPTIME order and
                    // returns the next 20.
                    strSecond = "top " + (tempShowPage * (tempCurPage - 1));
                    strFirst = "top " + tempShowPage;
                    strSql = string.Format("SELECT GID,(case ISJHCU when 0 then '未转正' when 1 then '申请转正' else '已转正' end) as ISJHCU,CODENAME,SHORTNAME,DESCRIPTION,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME FROM (SELECT {1} * FROM crm_info_client WHERE GID NOT IN (SELECT {0} GID FROM crm_info_client where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME desc) " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME desc) AS A", strSecond, strFirst);

                }
            }
            else
            {
                // "1>1" is always false. The query returns no rows but keeps the column set, so
                // the output is {rows:[]}.
                strSql = " SELECT GID,(case ISJHCU when 0 then '未转正' when 1 then '申请转正' else '已转正' end) as ISJHCU,CODENAME,SHORTNAME,DESCRIPTION,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME FROM crm_info_client WHERE 1>1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME desc";
            }
            // The first column, GID, becomes the row id. GetSqlDataIndex keeps it at position 0
            // and puts the layout columns after it.
            DataTable dt = this.GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            sbContent.Append("{");
            sbContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sbContent.Append("data:[");
                // Every row's data array starts with a literal "0" cell before the ordered column
                // values.
                sbContent.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sbContent.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbContent.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // The last row gets no trailing comma, so the rows array stays well-formed.
                if (i == dt.Rows.Count - 1)
                {
                    sbContent.Append("]}");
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

        #region SeaExPKGSInfoBusinessListGridSource 方法
        /// <summary>
        /// SeaExPKGSInfoBusinessListGridSource 方法
        /// </summary>
        /// <returns></returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            // Runs the same count SQL as GetPageInfo and formats the result as rows. Column 0
            // becomes the id. Each row gets a userdata object that maps column name to value, and
            // a data array holding the same values from column 1 on.
            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            StringBuilder sbUserdata = new StringBuilder();
            StringBuilder sbData = new StringBuilder();
            string strSql = string.Format("SELECT COUNT(*) FROM crm_info_client WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim());
            DataTable dt = logDA.GetExcuteSql(strSql).Tables[0];
            sbContent.Append("{");
            sbContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sbUserdata.Append("userdata:{");
                sbData.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sbUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        sbData.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        sbData.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                sbUserdata.Append("}");
                sbData.Append("]");
                sbContent.Append(sbUserdata.ToString() + ",");
                sbContent.Append(sbData);
                if (i == dt.Rows.Count - 1)
                {
                    sbContent.Append("}");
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

        #region 获取排序后的Table
        /// <summary>
        /// 获取排序后的Table
        /// </summary>
        /// <param name="tempTable">未排序的Table</param>
        /// <returns>排序后的Table</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns a new table: GID first, then the query columns in the layout's Index order.
            // Example: a layout with SALE at index 0 and SHORTNAME at index 1 gives GID, SALE,
            // SHORTNAME. Query columns the layout doesn't name are dropped. Without a stored
            // setting, the query table is returned unchanged.
            EntityDA.UserSettingDA ousUserSettingDA = new EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = ousUserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();
            //设置表头信息
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    int cIndex = 0;
                    StringBuilder sb1 = new StringBuilder();
                    // Creates all rows first with just GID, so each later column fills the
                    // existing rows by their position j.
                    dt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        dt.Rows.Add(dr);
                    }
                    for (; gridEntity.Columns.Count > cIndex; cIndex++)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == cIndex)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    // Matching starts at column 1, so a layout entry cannot
                                    // duplicate the GID column. A layout column with no matching
                                    // query column is skipped.
                                    if (tempTable.Columns[i].ColumnName.Equals(item.Name))
                                    {
                                        dt.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            dt.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column with a given index is used.
                                break;
                            }
                        }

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
            return dt;
        }
        #endregion

        #region 获取用户Xml
        /// <summary>
        /// 获取用户Xml
        /// </summary>
        /// <param name="gridEntity">表格列表</param>
        /// <returns>表格XML</returns>
        private System.Xml.XmlDocument GetUserSettingXml(CalbeRo.Models.GridEntity gridEntity)
        {
            // Writes elements in exactly the order GetSettingXml reads them by position. Adding,
            // removing or reordering children here would break parsing on the next read.
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
            System.Xml.XmlElement xmlRoot = xDoc.CreateElement("user-settings");//root

            System.Xml.XmlElement guidChild = xDoc.CreateElement("GID");//Guid
            guidChild.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(guidChild);

            System.Xml.XmlElement useridChild = xDoc.CreateElement("userid");//用户编号
            useridChild.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(useridChild);

            System.Xml.XmlElement createTimeChild = xDoc.CreateElement("create-time");//日志创建时间
            // Written with the current culture's default format, which DateTime.Parse in
            // GetSettingXml reads back.
            createTimeChild.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(createTimeChild);

            System.Xml.XmlElement colunmsChild = xDoc.CreateElement("columns");//定义表头
            System.Xml.XmlElement columnChild;
            System.Xml.XmlElement columnNameChild;
            System.Xml.XmlElement columnDescriptionChild;
            System.Xml.XmlElement columnIndexChild;
            System.Xml.XmlElement columnWidthChild;
            System.Xml.XmlElement columnVisibleChild;
            foreach (CalbeRo.Models.GridColumnEntity item in gridEntity.Columns)
            {
                columnChild = xDoc.CreateElement("column");
                columnNameChild = xDoc.CreateElement("name");
                columnNameChild.InnerText = item.Name;
                columnChild.AppendChild(columnNameChild);

                columnDescriptionChild = xDoc.CreateElement("description");
                columnDescriptionChild.InnerText = item.Description;
                columnChild.AppendChild(columnDescriptionChild);

                columnIndexChild = xDoc.CreateElement("index");
                columnIndexChild.InnerText = item.Index.ToString();
                columnChild.AppendChild(columnIndexChild);

                columnWidthChild = xDoc.CreateElement("width");
                columnWidthChild.InnerText = item.Width.ToString();
                columnChild.AppendChild(columnWidthChild);

                columnVisibleChild = xDoc.CreateElement("visible");
                columnVisibleChild.InnerText = item.VisibleState.ToString();
                columnChild.AppendChild(columnVisibleChild);

                colunmsChild.AppendChild(columnChild);
            }
            xmlRoot.AppendChild(colunmsChild);

            System.Xml.XmlElement groupChild = xDoc.CreateElement("group-by");//表格分组
            groupChild.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(groupChild);

            // The page element's first child must be page-default and its second page-pre,
            // matching ChildNodes[5].ChildNodes[0] and [1] in GetSettingXml.
            System.Xml.XmlElement pageChild = xDoc.CreateElement("page");//分页信息,默认每页显示

            System.Xml.XmlElement pageDefaultChild = xDoc.CreateElement("page-default");
            pageDefaultChild.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageChild.AppendChild(pageDefaultChild);

            System.Xml.XmlElement pagePreChild = xDoc.CreateElement("page-pre");
            pagePreChild.InnerText = gridEntity.PagePreCount.ToString();
            pageChild.AppendChild(pagePreChild);

            xmlRoot.AppendChild(pageChild);

            // No XML declaration is added, so OuterXml starts with the root element, as
            // GetSettingXml's ChildNodes[0] requires.
            xDoc.AppendChild(xmlRoot);
            return xDoc;
        }
        #endregion
    }
}
