/*
 * Serves a warehouse list grid over plain HTTP requests: each request names a "handle", and the
 * page writes one plain-text reply (JSON-like text, a number, comma-joined sums, a message or SQL
 * text). Page_Load first reads the user from session, then builds one SQL filter string in
 * ViewState["hid_sel"] from the user's visibility range and the search parameters, and only then
 * dispatches, because every query method appends that string after its own WHERE clause. Row
 * results go through GetSqlDataIndex, which reorders and trims columns by the user's saved grid
 * layout. GetSettingXml and GetUserSettingXml read and write that layout as positional XML, so
 * they must stay in step.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Models;
namespace CalbeRo.ZenmerioInfo
{
    /// <summary>
    /// One instance serves one request; all fields are filled in Page_Load before any handler
    /// method runs, and the handler methods read them rather than taking parameters.
    /// </summary>
    public class WmsListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Set from session before anything else; the layout lookup, locking, unlocking and
        /// deletion calls are all made in this user's name.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Key passed with the user id to GetUserSettingByUserIDType, so the layout read, the
        /// rename write and the column mapping all use this one saved grid setting; changing it
        /// points every one of them at a different saved layout.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Comma-separated ids from the query string with single quotes doubled; handlers turn it
        /// into a quoted SQL list by replacing each comma with "','", e.g. "a,b" becomes 'a','b'
        /// once wrapped in outer quotes.
        /// </summary>
        public string strgids = "";
        /// <summary>
        /// Current page number and page size from the query string; each stays 0 when its parameter
        /// is absent, and int.Parse throws FormatException on a non-numeric value.
        /// </summary>
        private int iCurrentPage, iShowPage;
        private string strHandle;
        private string strCompanyID;//当前用户所属公司
        private string strShowName = "";
        private string strDeptName = "";//当前用户所属部门
        /// <summary>
        /// Filled only by the "rename" handle, from escaped query values.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// First holds the range code returned by RangeDA, then is replaced by the SQL fragment
        /// that code stands for.
        /// </summary>
        public string strRange = string.Empty;//权限过滤
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Used to pass Regex.Unescape output through GetBytes and GetString with the same UTF-16
        /// encoding before the text is put into SQL.
        /// </summary>
        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

        /// <summary>
        /// Order matters here: the user check comes first, then the query values, then the range
        /// filter and search filters into hid_sel, and only after that the handle dispatch that
        /// runs queries using hid_sel.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //用户编号
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user the request is handed to the error page; the return keeps
                // the rest of this method from running.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //用户姓名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            //用户公司
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            //用户部门
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            //请求句柄
            if (Request.QueryString["handle"] != null)
            {
                // Trimmed and lowercased once here, which is why the later chain can compare with
                // plain == against lowercase names such as "notlock".
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            //当前页
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            //每次显示
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            //id 数组
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                // Doubling single quotes keeps the value inside a quoted SQL literal when later
                // spliced into IN ('...') lists.
                strgids = Request.QueryString["gids"].ToString().Trim().Replace("'", "''");
            }
            //权限过滤 start
            //当前用户可见范围
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsList");
            //modWmsList
            if (strRange.Trim().Equals("0"))
            {
                // Range code "0" adds no restriction, so the user sees every non-deleted row.
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // Code "1" limits rows to the GID list RangeDA returns for the user's company; the
                // returned text is placed inside IN( ) as is.
                strRange = " and GID in(" + RangeDA.GetWmsListCompany(strCompanyID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                // Code "2" limits rows to the GID list RangeDA returns for the department name,
                // company and display name.
                strRange = " and GID in(" + RangeDA.GetWmsListDEPT(strDeptName, strCompanyID, strShowName) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                // Code "3" limits rows to the GID list RangeDA returns for the display name and
                // company.
                strRange = " and GID in(" + RangeDA.GetWmsListPerson(strShowName, strCompanyID) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // Code "4" adds a condition that is always false, so every query returns no rows
                // and every sum comes back 0.
                strRange = " and 1<0";
            }
            else
            {
                // Any other code, including an empty one, is treated like "4" and shows nothing.
                strRange = " and 1<0";
            }


            // Adding null to a string yields the string, so an empty ViewState starts the filter
            // with the range fragment; each search condition below then appends its own " and ..."
            // clause to the same string.
            ViewState["hid_sel"] = ViewState["hid_sel"] + strRange;


            if (Request.QueryString["associatedno"] != null && Request.QueryString["associatedno"].ToString().Trim() != "")
            {
                string strassociatedno = Request.QueryString["associatedno"].ToString().Trim().Replace("'", "''");

                // Contains-match on associatedno, e.g. "12" matches "A123".
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and associatedno like '%" + strassociatedno + "%'";
            }
            if (Request.QueryString["wmsno"] != null && Request.QueryString["wmsno"].ToString().Trim() != "")
            {
                string strwmsno = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["wmsno"].ToString()))).Replace("'", "''");
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (WMSNO like '%" + strwmsno + "%' or BLNO " +
                    "like '%" + strwmsno + "%' or CONTRACTNO like '%" + strwmsno + "%' or CUSTOMNO " +
                    "like '%" + strwmsno + "%' or CUSTNO like '%" + strwmsno + "%' or BZTCHNO like '%" + strwmsno + "%')";//按业务单号、托运单号、合同号、客户货物单号、客户内部货号、保证提单号模糊查询 CONTRACTNO,CUSTOMNO,CUSTNO,BZTCHNO
            }
            if (Request.QueryString["customername"] != null && Request.QueryString["customername"].ToString().Trim() != "")
            {
                string strcustomername = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["customername"].ToString()))).Replace("'", "''");
                // Exact match on the whole customer name, unlike the substring searches around it.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and CUSTOMERNAME='" + strcustomername + "'";
            }
            if (Request.QueryString["tbREMARK"] != null && Request.QueryString["tbREMARK"].ToString().Trim() != "")
            {
                string strREMARK = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbREMARK"].ToString()))).Replace("'", "''");
                // Keeps wms rows whose GID is the ASSOCIATEDNO of some wms_in row whose REMARK
                // contains the text.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and GID in (select ASSOCIATEDNO from wms_in where REMARK like '%" + strREMARK + "%')";
            }
            if (Request.QueryString["cbISCHANGE"] != null && Request.QueryString["cbISCHANGE"].ToString().Trim() != "")
            {
                string strISCHANGE = Request.QueryString["cbISCHANGE"].ToString().Trim();
                // Only the value "true", in any letter case, adds ISCHANGE=0; any other non-empty
                // value adds no condition.
                if (strISCHANGE.Trim().ToLower() == "true")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " AND ISCHANGE=0";
                }
            }

            string strInfo = "";//返回信息
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strInfo = "-2";
                    }
                }

                // setting, page, list and rename are separate if-statements, while the rest form
                // one else-if chain; since strHandle holds one value, at most one branch writes a
                // reply.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the saved layout as JSON, or "-3" when the user has none.
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the total count of filtered, non-deleted rows as a plain integer,
                    // which the client can use with show_page to work out the page count.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Argument order is page size first, then page number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present; otherwise the reply is "-1" and nothing is
                    // saved.
                    if (Request.QueryString["old_header"] != null &&
                        Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes UpdateUserSetting's result, or -3 when no layout is saved.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                //判断是否有子表
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    // Deletes the inbound records that have no outbound detail and reports the
                    // ones that do.
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("isedit"))
                {
                    Response.Write(getisEdit());
                }
                else if (strHandle.Trim().ToLower().Equals("islock"))
                {
                    Response.Write(setislock());
                }
                else if (strHandle == "notlock")
                {
                    Response.Write(setnotlock());
                }
                else if (strHandle == "getislock")
                {
                    Response.Write(getislock());
                }
                else if (strHandle == "getfpk")
                {
                    // Sums over the whole filtered set, while getfpk2 below sums only the rows on
                    // the requested page.
                    Response.Write(getfpk());
                }
                else if (strHandle == "getfpk2")
                {
                    Response.Write(getfpk2(iShowPage, iCurrentPage));
                }
                else if (strHandle == "setexcel")
                {
                    string strwhere = "";
                    // Builds the export query from the current filters but does not run it; the
                    // reply is the SQL text itself. Unlike the list query it has no GID column and
                    // shows ISLOCK as display text instead of '1'/'0'.
                    strwhere = @"SELECT ISLOCK=(case ISLOCK when 'True' then '是' when 'False' then '' end),(case ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno,CUSTOMNO,WMSNO,CUSTOMERNAME,STORAGENAME,ARCLIENT,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),CHARGEUNIT,isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,MARKETVALUE,BANKVALUE,BZTCHNO FROM wms WHERE 1=1 and ISDELETE=0 "
            + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc";

                    Response.Write(strwhere.ToString().Trim());
                }

            }
            else
            {
                strInfo = "-1";
            }
        }

        /// <summary>
        /// Returns "ARFEE,APFEE,GOODSPACK,GOODSRKSL" sums for exactly the rows that GetLogContent
        /// would show for the same page size and page number, using the same TOP / NOT IN paging
        /// and the same order.
        /// </summary>
        private string getfpk2(int tempShowPage, int tempCurPage)
        {
            LogDA LogDA = new LogDA();
            StringBuilder strMessageBuilder = new StringBuilder();
            string strSql = "", strGId = "", top = "", mytop = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                //第一页
                if (tempCurPage == 1)
                {
                    // Page 1 needs no skipping: the first N rows in WMSDATE desc, WMSNO desc
                    // order, e.g. show_page 20 gives "top 20".
                    strSql = string.Format(@"select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL from (SELECT {0} * FROM wms WHERE 1=1 and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc) as z ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows by GID: with 20 per page and page 3, mytop is
                    // "top 40" (the rows to exclude) and top is "top 20", so rows 41 to 60 in the
                    // shared order are summed.
                    mytop = "top " + tempShowPage * (tempCurPage - 1);
                    top = "top " + tempShowPage;
                    strSql = @"select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL "
                        + " from (SELECT * FROM (SELECT {1} * FROM wms WHERE GID NOT IN"
                        + " (SELECT {0} GID FROM wms where 1=1 and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc) and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc) AS A) as z ";
                    // {0} takes the exclusion count and {1} the page size; hid_sel appears in both
                    // subqueries so the excluded rows and the picked rows are filtered the same
                    // way.
                    strSql = string.Format(strSql, mytop, top);
                }
            }
            else
            {
                // When page size or page number is not positive, the 1<0 condition returns no
                // rows, so isnull turns every sum into 0.
                strSql = @"select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL from (SELECT {0} * FROM wms WHERE 1<0 and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc) as z ";
                strSql = string.Format(strSql, "top " + tempShowPage);
            }

            DataTable Dt = GetSqlDataIndex(LogDA.GetExcuteSql(strSql).Tables[0]);
            // An aggregate query without GROUP BY always returns one row, so Rows[0] exists; the
            // four values are joined by commas, e.g. "1200.00,800.00,15,300".
            string strData = Dt.Rows[0][0].ToString().Trim() + "," + Dt.Rows[0][1].ToString().Trim() +
                "," + Dt.Rows[0][2].ToString().Trim()
                + "," + Dt.Rows[0][3].ToString().Trim();

            return strData;
        }

        /// <summary>
        /// Same four sums as getfpk2 but over every non-deleted row that matches hid_sel, without
        /// paging or ordering.
        /// </summary>
        private string getfpk()
        {
            LogDA LogDA = new LogDA();

            string strSql = @"select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL from (SELECT * FROM wms WHERE 1=1 and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + ") as z ";

            DataTable Dt = GetSqlDataIndex(LogDA.GetExcuteSql(strSql).Tables[0]);
            string strData = Dt.Rows[0][0].ToString().Trim() + "," + Dt.Rows[0][1].ToString().Trim() +
                "," + Dt.Rows[0][2].ToString().Trim()
                + "," + Dt.Rows[0][3].ToString().Trim();
            return strData;
        }
        private string getislock()
        {
            // Turns "a,b" into 'a','b' for the IN list.
            string strIds = "'" + strgids.Replace(",", "','") + "'";
            var allDA = new T_ALL_DA();
            // Replies with the number of the given rows that are already locked; "0" means none
            // are.
            var strC = allDA.GetStrSQL("nums", "select count(gid) nums from wms where ISLOCK=1 and gid in (" + strIds + ")");
            return strC;
        }

        /// <summary>
        /// Unlocks the given rows only when three checks all count zero, run in order: fee states,
        /// fee follow-up rows, then outbound details. The first check that finds anything returns
        /// its message and stops; "" means the unlock ran and did not report an error.
        /// </summary>
        private string setnotlock()
        {
            string strIds = "'" + strgids.Replace(",", "','") + "'";
            //判断更改过状态的，不允许做取消入账

            var allDA = new T_ALL_DA();
            // Counts fees tied to the rows by bsno or WMSOUTBSNO that are invoiced, audited, have
            // a non-zero ORDERINVOICE, a DEBITNO, or a FEESTATUS other than 0 or 1; any such fee
            // blocks unlocking.
            string sql = "select count(gid) nums from ch_fee where (bsno in (" + strIds + ") or WMSOUTBSNO in (" + strIds + ")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))";
            sql = allDA.GetStrSQL("nums", sql);
            if (sql.Trim() == "0")
            {
                // Any ch_fee_do row belonging to a fee of these rows also blocks unlocking.
                sql = "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where (bsno in (" + strIds + ") or WMSOUTBSNO in (" + strIds + ")))";
                sql = allDA.GetStrSQL("nums", sql);
                if (sql.Trim() == "0")
                {
                    // Blocks when outbound details reference the ids directly as INBSNO, or
                    // reference a wms_in row whose ASSOCIATEDNO is one of the ids.
                    sql = "select count(gid) nums from wms_out_detail where INBSNO in (" + strIds + ") or INBSNO in (select gid from wms_in where ASSOCIATEDNO in(" + strIds + "))";
                    sql = allDA.GetStrSQL("nums", sql);
                    if (sql.Trim() == "0")
                    {
                        WmsDA WmsDA = new WmsDA();
                        int iRes = WmsDA.setnotlock(strgids, strUserID);
                        // A negative result from WmsDA.setnotlock is reported as an operation
                        // error; zero or positive counts as success and the method falls through
                        // to return "".
                        if (iRes < 0)
                        {
                            return "操作有误，请重新操作！";
                        }
                    }
                    else
                    {
                        return "有“已做出库”的入账数据，不允许取消入账！";
                    }
                }
                else
                {
                    // The fee-state and fee-follow-up checks return the same message, so the
                    // client cannot tell which of the two blocked the unlock.
                    return "有“已申请开票、已开发票或已对帐”的入账数据，不允许取消入账！";
                }
            }
            else
            {
                return "有“已申请开票、已开发票或已对帐”的入账数据，不允许取消入账！";
            }
            return "";
        }

        /// <summary>
        /// Locks the given rows with no prior checks; a negative result becomes an error message,
        /// anything else returns "".
        /// </summary>
        private string setislock()
        {
            WmsDA WmsDA = new WmsDA();
            int iRes = WmsDA.setislock(strgids, strUserID);
            if (iRes < 0)
            {
                return "操作有误，请重新操作！";
            }
            return "";
        }

        /// <summary>
        /// For each non-deleted wms_in row among the ids, hj counts its outbound details. Each row
        /// overwrites the result, so the reply reflects only the last row returned: hj values 0
        /// then 2 give "false", and 2 then 0 give "true". No matching rows gives "".
        /// </summary>
        private string getisEdit()
        {
            string strPdStatus = "";
            // Only the inner separators are added here; the query supplies the outer quotes, e.g.
            // "a,b" becomes a','b inside ('...').
            string sHid = strgids.Replace(",", "','");
            WmsDA WmsDA = new WmsDA();

            string sSql = "select *,hj=(select count(gid) as hj from wms_out_detail where INBSNO=wms_in.gid)" +
              " from wms_in where gid in('" + sHid + "') and ISDELETE=0";
            DataSet receptionDS = WmsDA.GetRateListByCondition(sSql);
            if (receptionDS != null)
            {
                if (receptionDS.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < receptionDS.Tables[0].Rows.Count; i++)
                    {
                        if (receptionDS.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            strPdStatus = "true";
                        }
                        else
                        {
                            strPdStatus = "false";
                        }
                    }
                }
            }
            return strPdStatus.Trim();
        }

        /// <summary>
        /// Splits the requested wms_in rows into those with no outbound detail, which are passed to
        /// GetWmsDel, and those with details, whose BSNO values are collected for the reply.
        /// Deletion of the first group happens even when the second group is not empty.
        /// </summary>
        private string getisdel()
        {
            string strPdStatus = "";
            string strBsNo = "";
            string strGId = "";
            string sHid = strgids.Replace(",", "','");
            WmsDA WmsDA = new WmsDA();

            // Unlike getisEdit, this query does not filter on ISDELETE, so rows already marked
            // deleted are also checked and passed on.
            string sSql = "select *,hj=(select count(gid) as hj from wms_out_detail where INBSNO=wms_in.gid)" +
              " from wms_in where gid in('" + sHid + "')";
            DataSet receptionDS = WmsDA.GetRateListByCondition(sSql);
            if (receptionDS != null)
            {
                if (receptionDS.Tables[0].Rows.Count > 0)
                {
                    // Cleared so the id list is rebuilt from deletable rows only; when the query
                    // returns no rows this line is not reached, and sHid keeps the requested ids,
                    // which are still passed to GetWmsDel.
                    sHid = "";
                    for (int i = 0; i < receptionDS.Tables[0].Rows.Count; i++)
                    {

                        if (receptionDS.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            // Each deletable id is prefixed with "','", e.g. ids a and b build
                            // "','a','b".
                            sHid = sHid + "','" + receptionDS.Tables[0].Rows[i]["GID"].ToString().Trim();
                        }
                        else
                        {
                            strBsNo = strBsNo + "," + receptionDS.Tables[0].Rows[i]["BSNO"].ToString().Trim();
                        }
                    }
                    if (sHid.Length > 0)
                    {
                        sHid = sHid.Substring(3);
                    }
                }
            }

            if (sHid.Length > 0)
            {
                strGId = WmsDA.GetWmsDel(sHid, strUserID);

            }
            if (strBsNo.Length > 0)
            {
                // Removes the leading comma from a list such as ",IN01,IN02".
                strBsNo = strBsNo.Substring(1);
                strBsNo = "入库单： " + strBsNo + " ，已有出库信息，不允许删除！";
            }
            else
            {
                // With nothing blocked, the reply is whatever GetWmsDel returned, or "" when
                // nothing was deleted.
                strBsNo = strGId.Trim();
            }
            return strBsNo.Trim();
        }

        /// <summary>
        /// 重命名列
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no saved layout or it has no GID; otherwise it returns
            // the result of saving.
            int iRes = 0;

            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);

                    // Only the first column whose description equals the old header is renamed; if
                    // none match, the layout is still written back unchanged.
                    foreach (GridColumnEntity column in GridEntity.Columns)
                    {
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serialises through GetUserSettingXml so the saved XML keeps the positional
                    // layout that GetSettingXml reads.
                    UserSettingEntity.Xml = GetUserSettingXml(GridEntity).OuterXml;
                    iRes = UserSettingDA.UpdateUserSetting(UserSettingEntity);
                }
                else
                {
                    iRes = -3;
                }
            }
            else
            {
                iRes = -3;
            }

            return iRes;
        }

        /// <summary>
        /// 获取用户设置Json数据
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Returns {"show":PagePreCount,"columns":[...]} with columns in ascending Index order,
            // or "-3" when no layout is saved.
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder strMessageBuilder = new StringBuilder();
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);

                    strMessageBuilder.Append("{");
                    strMessageBuilder.Append("\"show\":" + GridEntity.PagePreCount + ",");
                    strMessageBuilder.Append("\"columns\":");
                    int iColumnIndex = 0;
                    StringBuilder strColumnBuilder = new StringBuilder();
                    // Walks positions 0 to Count-1 and emits the first column whose Index equals
                    // each position. Positions with no column are skipped, and indexes at or
                    // beyond Count are never reached: three columns with indexes 0, 2 and 3 emit
                    // only index 0 and index 2.
                    for (; iColumnIndex < GridEntity.Columns.Count; iColumnIndex++)
                    {
                        foreach (GridColumnEntity column in GridEntity.Columns)
                        {
                            if (column.Index == iColumnIndex)
                            {
                                StringBuilder strRowBuilder = new StringBuilder();
                                strRowBuilder.Append("{\"name\":\"" + column.Name + "\",");
                                strRowBuilder.Append("\"description\":\"" + column.Description + "\",");
                                strRowBuilder.Append("\"index\":" + column.Index + ",");
                                strRowBuilder.Append("\"width\":" + column.Width + ",");
                                // VisibleState is written unquoted, as a number.
                                strRowBuilder.Append("\"visible\":" + column.VisibleState);
                                strColumnBuilder.Append(strRowBuilder.ToString() + "},");
                                break;
                            }
                        }
                    }
                    string strColumnJson = strColumnBuilder.ToString().Trim();
                    // Removes the trailing comma left by the last column; with no columns the
                    // array becomes [].
                    if (strColumnJson.EndsWith(","))
                    {
                        strColumnJson = strColumnJson.Substring(0, strColumnJson.Length - 1);
                    }
                    strColumnJson = "[" + strColumnJson + "]";
                    strMessageBuilder.Append(strColumnJson);

                    strMessageBuilder.Append("}");
                }
                else
                {
                    strMessageBuilder.Append("-3");
                }
            }
            else
            {
                strMessageBuilder.Append("-3");
            }

            return strMessageBuilder.ToString();
        }

        /// <summary>
        /// 将用户设置XML转成实体
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the root's children by position: 0 GID, 1 userid, 2 create-time, 3 columns, 4
            // group-by, 5 page holding page-default then page-pre. Element names are not checked,
            // so the order in GetUserSettingXml must match this order.
            XmlDocument doc = new XmlDocument();
            // Stops the document from resolving external references such as DTDs while loading.
            doc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();

            try
            {
                //Root
                doc.LoadXml(strXml);

                //GId
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                //UserId
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                //CreateTime
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                //Columns
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                // Each column node holds name, description, index and width in that order, plus an
                // optional fifth visible node.
                for (int index = 0, Count = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; index < Count; index++)
                {
                    GridColumnEntity tempEntity = new GridColumnEntity();

                    //Name
                    tempEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[index].ChildNodes[0].InnerText.Trim();
                    //Description
                    tempEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[index].ChildNodes[1].InnerText.Trim();
                    //Index
                    tempEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[index].ChildNodes[2].InnerText.Trim());
                    //Width
                    tempEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[index].ChildNodes[3].InnerText.Trim());
                    // Older layouts with only four child nodes leave VisibleState at whatever
                    // GridColumnEntity starts it with.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[index].ChildNodes.Count > 4)
                        tempEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[index].ChildNodes[4].InnerText.Trim());

                    list.Add(tempEntity);
                }
                gridEntity.Columns = list;
                //group-by
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                //page default
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                //page pre
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception tempException)
            {
                // Parse and lookup errors are passed on to the caller unchanged, so a malformed
                // layout fails the whole request.
                throw tempException;
            }

            return gridEntity;
        }

        /// <summary>
        /// 获取列表的总数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA LogDA = new LogDA();
            StringBuilder strMessageBuilder = new StringBuilder();
            // Format with no arguments leaves the SQL text as built; the reply is the count of
            // filtered, non-deleted rows.
            string strSql = string.Format(@"SELECT COUNT(*) FROM wms WHERE 1=1 and ISDELETE=0 "
                                                    + ViewState["hid_sel"].ToString().Trim(), new object[0]);

            int iPageTotal = LogDA.GetPageTotal(strSql);
            return iPageTotal;
        }

        /// <summary>
        /// Builds a JavaScript object literal with unquoted keys:
        /// {rows:[{id:"GID",data:["0",...]}]}. Column 0 becomes the row id, and data starts with a
        /// fixed "0" cell followed by the remaining columns in layout order.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA LogDA = new LogDA();
            StringBuilder strMessageBuilder = new StringBuilder();
            string strSql = "", strGId = "", top = "", mytop = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                //第一页
                if (tempCurPage == 1)
                {
                    // Same paging rule and ordering as getfpk2, so the list and its sums cover the
                    // same rows.
                    strSql = string.Format(@"SELECT {0} GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),(case ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno,CUSTOMNO,WMSNO,CUSTOMERNAME,STORAGENAME,ARCLIENT,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),CHARGEUNIT,isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,MARKETVALUE,BANKVALUE,BZTCHNO FROM wms WHERE 1=1 and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc", 
                        "top " + tempShowPage);
                }
                else
                {
                    // For example 20 per page on page 2 gives "top 20" excluded and "top 20"
                    // picked, which yields rows 21 to 40.
                    mytop = "top " + tempShowPage * (tempCurPage - 1);
                    top = "top " + tempShowPage;
                    strSql = @"SELECT GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),(case ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno,CUSTOMNO,WMSNO,CUSTOMERNAME,STORAGENAME,ARCLIENT,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),CHARGEUNIT,isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,MARKETVALUE,BANKVALUE,BZTCHNO FROM (SELECT {1} * FROM wms WHERE GID NOT IN"
                        + " (SELECT {0} GID FROM wms where 1=1 and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc) and ISDELETE=0 "
                        + ViewState["hid_sel"].ToString().Trim()
                        + " ORDER BY WMSDATE desc,WMSNO desc) AS A";
                    strSql = string.Format(strSql, mytop, top);
                }
            }
            else
            {
                // Invalid paging returns the same column list with no rows, giving {rows:[]}.
                strSql = " SELECT GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),(case ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno,CUSTOMNO,WMSNO,CUSTOMERNAME,STORAGENAME,ARCLIENT,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),CHARGEUNIT,isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,MARKETVALUE,BANKVALUE,BZTCHNO FROM wms WHERE 1<0";
            }

            // Passes through the layout mapping, which keeps GID as column 0 that the loop below
            // uses as the row id.
            DataTable Dt = GetSqlDataIndex(LogDA.GetExcuteSql(strSql).Tables[0]);
            strMessageBuilder.Append("{");
            strMessageBuilder.Append("rows:[");
            for (int iRowIndex = 0; iRowIndex < Dt.Rows.Count; iRowIndex++)
            {
                strMessageBuilder.Append("{id:\"" + Dt.Rows[iRowIndex][0].ToString() + "\",");
                strMessageBuilder.Append("data:[");
                // The fixed leading "0" fills the first grid cell before the data columns.
                strMessageBuilder.Append("\"0\",");
                for (int iColumnIndex = 1; iColumnIndex < Dt.Columns.Count; iColumnIndex++)
                {
                    string strTempCell = Dt.Rows[iRowIndex][iColumnIndex].ToString();
                    // Line breaks become two spaces so every cell stays on one line inside its
                    // quotes.
                    strTempCell = strTempCell.Replace("\r\n", "  ");
                    strTempCell = strTempCell.Replace("\n", "  ");
                    if (iColumnIndex == Dt.Columns.Count - 1)
                    {
                        strMessageBuilder.Append("\"" + strTempCell + "\"");
                    }
                    else
                    {
                        strMessageBuilder.Append("\"" + strTempCell + "\",");
                    }
                }
                // The last row closes without a comma so the rows array stays well formed.
                if (iRowIndex == Dt.Rows.Count - 1)
                {
                    strMessageBuilder.Append("]}");
                }
                else
                {
                    strMessageBuilder.Append("]},");
                }
            }
            strMessageBuilder.Append("]");
            strMessageBuilder.Append("}");

            return strMessageBuilder.ToString();
        }



        /// <summary>
        /// Runs the filtered count query and wraps its single cell as a row id, with empty userdata
        /// and data parts because COUNT(*) gives only column 0; a count of 57 yields
        /// {rows:[{id:"57",userdata:{},data:[]}]}.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA LogDA = new LogDA();
            StringBuilder strMessageBuilder = new StringBuilder();
            StringBuilder strUserDataBuilder = new StringBuilder();
            StringBuilder strRowDataBuilder = new StringBuilder();
            string strSql = string.Format(@"SELECT COUNT(*) FROM wms WHERE 1=1 and ISDELETE=0 "
                                                    + ViewState["hid_sel"].ToString().Trim(), new object[0]);

            DataTable Dt = LogDA.GetExcuteSql(strSql).Tables[0];

            strMessageBuilder.Append("{");
            strMessageBuilder.Append("rows:[");
            for (int iRowIndex = 0; iRowIndex < Dt.Rows.Count; iRowIndex++)
            {
                strMessageBuilder.Append("{id:\"" + Dt.Rows[iRowIndex][0].ToString() + "\",");
                strUserDataBuilder.Append("userdata:{");
                strRowDataBuilder.Append("data:[");
                for (int iColumnIndex = 1; iColumnIndex < Dt.Columns.Count; iColumnIndex++)
                {
                    if (iColumnIndex == Dt.Columns.Count - 1)
                    {
                        strUserDataBuilder.Append("\"" + Dt.Columns[iColumnIndex].ColumnName + "\":\"" + Dt.Rows[iRowIndex][iColumnIndex].ToString() + "\"");
                        strRowDataBuilder.Append("\"" + Dt.Rows[iRowIndex][iColumnIndex].ToString() + "\"");
                    }
                    else
                    {
                        strUserDataBuilder.Append("\"" + Dt.Columns[iColumnIndex].ColumnName + "\":\"" + Dt.Rows[iRowIndex][iColumnIndex].ToString() + "\",");
                        strRowDataBuilder.Append("\"" + Dt.Rows[iRowIndex][iColumnIndex].ToString() + "\",");
                    }
                }
                strUserDataBuilder.Append("}");
                strRowDataBuilder.Append("]");
                strMessageBuilder.Append(strUserDataBuilder.ToString() + ",");
                strMessageBuilder.Append(strRowDataBuilder);
                if (iRowIndex == Dt.Rows.Count - 1)
                {
                    strMessageBuilder.Append("}");
                }
                else
                {
                    strMessageBuilder.Append("},");
                }
            }
            strMessageBuilder.Append("]");
            strMessageBuilder.Append("}");

            return strMessageBuilder.ToString();
        }


        /// <summary>
        /// Builds a new table from the query result: column 0 is always kept first, and each layout
        /// column, in ascending Index order, adds the source column with the same name. Source
        /// columns not named in the layout are dropped. With no saved layout the input table is
        /// returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder strMessageBuilder = new StringBuilder();

            DataTable newtb = new DataTable();

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);

                    int iColumnIndex = 0;
                    StringBuilder strColumnBuilder = new StringBuilder();

                    // Copying column 0 first also creates one row per source row, so the later
                    // loops can write into newtb.Rows[k] by position.
                    newtb.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);



                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {

                        DataRow row = newtb.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        newtb.Rows.Add(row);
                    }

                    // Example: source GID, WMSNO, CUSTOMERNAME and a layout with CUSTOMERNAME at
                    // index 0 and WMSNO at index 1 produce GID, CUSTOMERNAME, WMSNO.
                    for (; iColumnIndex < GridEntity.Columns.Count; iColumnIndex++)
                    {
                        foreach (GridColumnEntity column in GridEntity.Columns)
                        {
                            if (column.Index == iColumnIndex)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    // Matching starts at source column 1, so a layout entry named
                                    // like column 0 is not added twice; a layout name that matches
                                    // nothing leaves its position out.
                                    if (tempTable.Columns[i].ColumnName.Equals(column.Name))
                                    {
                                        newtb.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);


                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {

                                            newtb.Rows[k][tempTable.Columns[i].ColumnName] = tempTable.Rows[k][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column with a given index is used; later
                                // columns sharing that index are ignored.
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

            return newtb;
        }

        /// <summary>
        /// 获取用户设置Xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the layout in the exact child order that GetSettingXml reads by position;
            // only the order matters to that reader, not the element names.
            XmlDocument doc = new XmlDocument();

            XmlElement eleSetRoot = doc.CreateElement("user-settings");

            // GId
            XmlElement eleGId = doc.CreateElement("GID");
            eleGId.InnerText = gridEntity.GID;
            eleSetRoot.AppendChild(eleGId);

            // userId
            XmlElement eleUserId = doc.CreateElement("userid");
            eleUserId.InnerText = gridEntity.UserID;
            eleSetRoot.AppendChild(eleUserId);

            // create-time
            XmlElement eleCreateTime = doc.CreateElement("create-time");
            // Uses the current culture's date format, which DateTime.Parse in GetSettingXml reads
            // back in the same culture.
            eleCreateTime.InnerText = gridEntity.CreateTime.ToString();
            eleSetRoot.AppendChild(eleCreateTime);

            // columns
            XmlElement eleColumnRoot = doc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement eleColumn = doc.CreateElement("column");
                // name
                XmlElement eleName = doc.CreateElement("name");
                eleName.InnerText = column.Name;
                eleColumn.AppendChild(eleName);
                // description
                XmlElement eleDescription = doc.CreateElement("description");
                eleDescription.InnerText = column.Description;
                eleColumn.AppendChild(eleDescription);
                // index
                XmlElement eleIndex = doc.CreateElement("index");
                eleIndex.InnerText = column.Index.ToString();
                eleColumn.AppendChild(eleIndex);
                // width
                XmlElement eleWidth = doc.CreateElement("width");
                eleWidth.InnerText = column.Width.ToString();
                eleColumn.AppendChild(eleWidth);
                // visible
                XmlElement eleVisible = doc.CreateElement("visible");
                // Always written, so every saved column has five child nodes and VisibleState is
                // read back on the next load.
                eleVisible.InnerText = column.VisibleState.ToString();
                eleColumn.AppendChild(eleVisible);

                eleColumnRoot.AppendChild(eleColumn);
            }
            eleSetRoot.AppendChild(eleColumnRoot);

            // group-by
            XmlElement eleGroupBy = doc.CreateElement("group-by");
            eleGroupBy.InnerText = gridEntity.GroupBy;
            eleSetRoot.AppendChild(eleGroupBy);

            // page
            XmlElement eleParentPageInfo = doc.CreateElement("page");
            // page default
            XmlElement elePageDefault = doc.CreateElement("page-default");
            elePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            eleParentPageInfo.AppendChild(elePageDefault);
            // page pre
            XmlElement elePagePre = doc.CreateElement("page-pre");
            elePagePre.InnerText = gridEntity.PagePreCount.ToString();
            eleParentPageInfo.AppendChild(elePagePre);

            eleSetRoot.AppendChild(eleParentPageInfo);

            // No XML declaration is added, so OuterXml begins with the root element, which
            // GetSettingXml reaches as ChildNodes[0].
            doc.AppendChild(eleSetRoot);

            return doc;
        }
    }
}
