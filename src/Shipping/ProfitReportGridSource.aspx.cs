/*
 * Serves the data requests behind a profit report grid: each request names a handle in the query
 * string and gets back a single text response. That response is grid column settings as JSON, a
 * row count, one page of rows, a header rename result, SQL text for two exports, or summary
 * totals. Page_Load first reads the session identity, then turns query-string filters into SQL
 * clauses collected in ViewState["hid_sel"] plus an access-range clause in strRangeViewSQL. Every
 * query appends both after "WHERE 1=1" against VW_PROFIT. The user's stored XML grid setting,
 * parsed by GetSettingXml, drives column order, the settings JSON and header renames, which
 * GetUserSettingXml serializes back.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class ProfitReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Page number and page size from cur_page and show_page; they stay 0 when the parameters
        /// are absent, which makes GetLogContent fall back to its empty query.
        /// </summary>
        int iCurrentPage;
        int iShowPage;
        String strHandle;
        /// <summary>
        /// Setting type passed with the user ID to every GetUserSettingByUserIDType call, so all
        /// four setting-based methods read the same stored grid layout.
        /// </summary>
        String strType = "17";

        String strOldHeader;
        String strNewHeader;
        /// <summary>
        /// Copied from the hidsel query parameter; while it is blank, every query method returns
        /// nothing or runs a "WHERE 1&lt;0" query instead of using the filters.
        /// </summary>
        string hidsel = "";
        public string strBSTYPE;
        public string strFEETYPE;
        public string strCntr = "";

        public string strUserID;
        private string strShowName;
        private string strCompanyID;
        private string strDeptName;

        /// <summary>
        /// Chosen from RangeViewId in Page_Load; strRangeViewSQL receives the matching clause from
        /// RangeDA and is appended right after the hid_sel filters in every query.
        /// </summary>
        public string RangeViewID = "";      //权限
        public string strRangeViewSQL = "";

        private RangeDA rangeDA = new RangeDA();
        /// <summary>
        /// Shared encoder for the UTF-16 encode/decode round trip applied to unescaped filter text
        /// in Page_Load.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null input is returned as null.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds a comma-separated list as quoted SQL literals for an IN clause. For example, a,
        /// 'b', c'd yields 'a','b','c''d'. An empty string still yields one item, ''.
        /// </summary>
        private static string SqlInList(string values)
        {
            List<string> items = new List<string>();
            foreach (string part in values.Split(','))
            {
                string item = part.Trim();
                // An item already wrapped in quotes is unwrapped and its doubled quotes are undone
                // first, so SqlSafe does not double them a second time.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                items.Add("'" + SqlSafe(item) + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// Reads session and query-string state into fields, builds the filter text, then
        /// dispatches on handle. The filter and range fields must be filled before the handle
        /// branches run, because every query method reads them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                // Lower-cased here so the comparisons below match regardless of the case sent by
                // the client.
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, so cur_page and show_page must be plain
                // integers when present.
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["RangeViewId"] != null)
            {
                RangeViewID = Request.QueryString["RangeViewId"].ToString().Trim();
                // "0" adds a blank clause, which applies no range limit; "1", "2" and "3" take
                // clauses from RangeDA using the session company and user. Any other value, or no
                // parameter at all, leaves strRangeViewSQL empty.
                if (RangeViewID == "0")
                {
                    strRangeViewSQL = " ";
                }
                else if (RangeViewID == "1")
                {
                    strRangeViewSQL = rangeDA.ProfitReportViewPartCompany(strCompanyID);
                }
                else if (RangeViewID == "2")
                {
                    strRangeViewSQL = rangeDA.ProfitReportViewDept(strCompanyID, strUserID);
                }
                else if (RangeViewID == "3")
                {
                    strRangeViewSQL = rangeDA.ProfitReportViewPerson(strCompanyID, strUserID);
                }
                else
                {
                    strRangeViewSQL = "";
                }
            }
            // Reset on every request, so the filter text reflects only this request's parameters.
            // Each block below appends one " and ..." clause.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["tbNO"] != null && Request.QueryString["tbNO"] != "")
            {
                // One search term is matched as a substring against the customer number, MBL
                // number and HBL number at once.
                ViewState["hid_sel"] += " and (CUSTNO like '%" + SqlSafe(Request.QueryString["tbNO"].ToString().Trim()) + "%' or MBLNO like '%"
                    + SqlSafe(Request.QueryString["tbNO"].ToString().Trim()) + "%' or HBLNO like '%"
                    + SqlSafe(Request.QueryString["tbNO"].ToString().Trim()) + "%')";
            }
            //客户简称
            if (Request.QueryString["ddlCUSTOMERNAME"] != null && Request.QueryString["ddlCUSTOMERNAME"] != "")
            {
                string customer = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["ddlCUSTOMERNAME"].ToString().Trim())));
                ViewState["hid_sel"] += " and CUSTOMERNAME like '%" + SqlSafe(customer.Trim()) + "%'";
            }
            //销售
            if (Request.QueryString["ddlSALE"] != null && Request.QueryString["ddlSALE"] != "")
            {
                string SALE = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["ddlSALE"].ToString().Trim())));
                ViewState["hid_sel"] += " and SALE='" + SqlSafe(SALE.Trim()) + "'";
            }
            //船名
            if (Request.QueryString["ddlVESSEL"] != null && Request.QueryString["ddlVESSEL"] != "")
            {
                string VESSEL = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["ddlVESSEL"].ToString().Trim())));
                ViewState["hid_sel"] += " and VESSEL='" + SqlSafe(VESSEL.Trim()) + "'";
            }
            //航次
            if (Request.QueryString["ddlVOYNO"] != null && Request.QueryString["ddlVOYNO"] != "")
            {
                string VOYNO = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["ddlVOYNO"].ToString().Trim())));
                ViewState["hid_sel"] += " and VOYNO='" + SqlSafe(VOYNO.Trim()) + "'";
            }
            if (Request.QueryString["tbETD"] != null && Request.QueryString["tbETD"] != "")
            {
                // convert(char(10), ETD, 20) keeps only the yyyy-mm-dd part of ETD, so this and
                // the upper bound below compare text dates and need the client to send that
                // format.
                ViewState["hid_sel"] += " and convert(char(10),ETD,20)>='" + SqlSafe(Request.QueryString["tbETD"].ToString().Trim()) + "'";
            }
            //ETD
            if (Request.QueryString["tbETD2"] != null && Request.QueryString["tbETD2"] != "")
            {
                ViewState["hid_sel"] += " and convert(char(10),ETD,20)<='" + SqlSafe(Request.QueryString["tbETD2"].ToString().Trim()) + "'";
            }
            //结算日期
            if (Request.QueryString["tbACCDATE"] != null && Request.QueryString["tbACCDATE"] != "")
            {
                ViewState["hid_sel"] += " and ACCDATE='" + SqlSafe(Request.QueryString["tbACCDATE"].ToString().Trim()) + "'";
            }
            //分公司
            if (Request.QueryString["subcompany"] != null && Request.QueryString["subcompany"] != "")
            {
                // The subcompany name is resolved to company ids through the company table, so
                // every company row with that exact name is included.
                ViewState["hid_sel"] += " and CORPID in (select gid from [company] where NAME='" + SqlSafe(this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["subcompany"].ToString().Trim())))) + "')";
            }
            //品名
            if (Request.QueryString["goodname"] != null && Request.QueryString["goodname"] != "")
            {
                string goodname = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
                ViewState["hid_sel"] += " and GOODSNAME like '%" + SqlSafe(goodname.Trim()) + "%'";
            }
            //贸易方式
            if (Request.QueryString["tradetype"] != null && Request.QueryString["tradetype"] != "")
            {
                string tradetype = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["tradetype"].ToString().Trim())));
                ViewState["hid_sel"] += " and tradetype='" + SqlSafe(tradetype.Trim()) + "'";
            }
            //业务类型
            if (Request.QueryString["ddlBSTYPE"] != null && Request.QueryString["ddlBSTYPE"] != "")
            {
                strBSTYPE = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["ddlBSTYPE"].ToString().Trim())));
                // The value "all" is kept in strBSTYPE but adds no clause, so every business type
                // is returned.
                if (strBSTYPE.Trim() != "all")
                {
                    ViewState["hid_sel"] += " and bstypename='" + SqlSafe(strBSTYPE) + "'";
                }
            }
            //费用标识
            if (Request.QueryString["ddlFEETYPE"] != null && Request.QueryString["ddlFEETYPE"] != "")
            {
                strFEETYPE = Request.QueryString["ddlFEETYPE"].ToString().Trim();
                // FEESTATUS and BSSTATUS are compared as text literals against the raw parameter
                // values, without unescaping.
                ViewState["hid_sel"] += " and FEESTATUS='" + SqlSafe(strFEETYPE) + "'";
            }
            //业务标识
            if (Request.QueryString["ddlBSSTATUS"] != null && Request.QueryString["ddlBSSTATUS"] != "")
            {
                strFEETYPE = Request.QueryString["ddlBSSTATUS"].ToString().Trim();
                ViewState["hid_sel"] += " and BSSTATUS='" + SqlSafe(strFEETYPE) + "'";
            }
            //订单来源
            if (Request.QueryString["bssource"] != null && Request.QueryString["bssource"] != "")
            {
                string bssource = this.unicode.GetString(this.unicode.GetBytes(Regex.Unescape(Request.QueryString["bssource"].ToString().Trim())));
                ViewState["hid_sel"] += " and bssource='" + SqlSafe(bssource) + "'";
            }
            //回写
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"] != "")
            {
                string gids = Request.QueryString["gids"].ToString().Trim();
                // gids lists business numbers; SqlInList quotes each one for the IN clause.
                ViewState["hid_sel"] += " and bsno in (" + SqlInList(gids) + ")";
            }
            if (Request.QueryString["hidsel"] != null && Request.QueryString["hidsel"] != "")
            {
                this.hidsel = Request.QueryString["hidsel"].ToString().Trim();
            }
            if (Request.QueryString["cntr"] != null)
            {
                this.strCntr = Request.QueryString["cntr"].ToString();
            }
            string returnCode = "";
            // Without a handle nothing is written. Each branch below writes its result with
            // Response.Write, and only the branch matching the lower-cased handle runs.
            if (this.strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (this.iCurrentPage <= 0 && iShowPage < 0)
                    {
                        returnCode = "-2";
                    }
                }

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the grid column settings JSON, or -3 when the user has no stored
                    // setting.
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the total row count used by the client to work out the number of
                    // pages.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(this.iShowPage, this.iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required and are unescaped the same way as the filters;
                    // when either is missing the response is -1.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                // Writes the assembled SELECT statement itself, not its results. The text stays
                // empty when hidsel is blank.
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string str = "";
                    if (hidsel.Trim() != "")
                    {
                        // Detail rows are followed, via union all, by one total row: text columns
                        // are blanked and numeric columns summed. Its PROFITRATE is
                        // sum(TTLPROFIT)/sum(CRTTL)*100, rounded to two places with a percent sign
                        // added, and 0 when either sum is zero. For example, 250 over 1000 gives
                        // 25.00%.
                        str = @" SELECT bstypename,(case BSSTATUS when 0 then '未锁定' else '锁定' end) as BSSTATUS,(case FEESTATUS when 0 then '未锁定' else '锁定' end) as FEESTATUS,ACCDATE,CUSTOMERNAME,MBLNO,CONTRACTNO,CUSTNO,HBLNO,BSSOURCE,TRADETYPE,
GOODSNAME,CARRIER,VESSEL,VOYNO,LANE,FORWARDER,ETD,DEPTNAME,OP,SALE,isnull(NETWEIGHT,0) as NETWEIGHT,isnull(KGS,0) as KGS,isnull(TEU,0) as TEU,CNTRTOTAL,isnull(RMBDR,0) as RMBDR,isnull(USDDR,0) as USDDR,isnull(RMBCR,0) as RMBCR,isnull(USDCR,0) as USDCR,isnull(DRTTL,0) as DRTTL,isnull(CRTTL,0) as CRTTL,isnull(RMBPROFIT,0) as RMBPROFIT,isnull(USDPROFIT,0) as USDPROFIT,isnull(TTLPROFIT,0) as TTLPROFIT,isnull(PROFITRATE,0) as PROFITRATE FROM VW_PROFIT  WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL + @" union all  SELECT '总计：' as bstypename,'','','','','','','','','','',
'','','','','','','','','','',sum(isnull(NETWEIGHT,0)) as NETWEIGHT,sum(isnull(KGS,0)) as KGS,sum(isnull(TEU,0)) as TEU,'',sum(isnull(RMBDR,0)) as RMBDR,sum(isnull(USDDR,0)) as USDDR,sum(isnull(RMBCR,0)) as RMBCR,sum(isnull(USDCR,0)) as USDCR,sum(isnull(DRTTL,0)) as DRTTL,sum(isnull(CRTTL,0)) as CRTTL,sum(isnull(RMBPROFIT,0)) as RMBPROFIT,sum(isnull(USDPROFIT,0)) as USDPROFIT,sum(isnull(TTLPROFIT,0)) as TTLPROFIT,convert(varchar(20),convert(decimal(18,2),(case when ((isnull(sum(TTLPROFIT),0)=0) or (isnull(sum(CRTTL),0)=0)) then 0 else (isnull(sum(TTLPROFIT),0)/isnull(sum(CRTTL),4)*100) end)))+'%' as PROFITRATE  FROM VW_PROFIT  WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL + " order by bstypename,CUSTOMERNAME,ETD DESC ";
                    }
                    Response.Write(str);
                }
                // Also writes SQL text rather than results, this time listing fee lines (FEETYPE 1
                // or 2) for the businesses matched by the same filters.
                if (strHandle.Trim().ToLower().Equals("excel2"))
                {
                    string str = "";
                    if (hidsel.Trim() != "")
                    {
                        // The FEESTATUS codes 0 to 8 each map to a text label, and any other code
                        // gets the final else label.
                        str = @" SELECT C.MBLNO ,C.SALE,(case A.FEESTATUS when 0 then '审核通过' when 1 then '录入状态' when 2 then '提交审核' when 3 then '申请修改' when 4 then '申请删除 ' when 5 then '取消申请' when 6 then '驳回提交' when 7 then '驳回申请' when 8 then '部分结算' else '结算完毕' end) as FEESTATUS ,
            A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,
            A.AMOUNT, A.CURRENCY, A.EXCHANGERATE,A.FEEFRT,A.REMARK,
            (case A.ISADVANCEDPAY when 'True' then '是' else '否' end)as ISADVANCEDPAY,
            ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),
            B.SHOWNAME,A.ENTERDATE 
            FROM ch_fee as A LEFT JOIN [user] as B 
            ON A.ENTEROPERATOR = B.GID 
            inner join VW_PROFIT C ON A.BSNO=C.BSNO WHERE (A.FEETYPE = 1 or A.FEETYPE=2) ";
                        str += " AND A.BSNO IN (";
                        // The subquery reuses the report filters and range clause, so fee lines
                        // are limited to businesses visible in the grid.
                        str += " SELECT BSNO FROM VW_PROFIT WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL;
                        str += ")";
                        // Only fee lines entered by users linked to the session company through
                        // user_company are listed.
                        str += " AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='" + this.strCompanyID + "')";
                        str += " AND (FEETYPE=1 or FEETYPE=2) ORDER BY SALE,MBLNO,FEETYPE,LINENUM ";
                    }
                    Response.Write(str);
                }
                else if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    // Because this is an else-if on the excel2 test, it only runs for the handle
                    // getsum, which can never equal excel2.
                    Response.Write(this.getsum());
                }
            }
            else
            {
                returnCode = "-1";
            }
        }

        /// <summary>
        /// Builds the summary line, which is empty when hidsel is blank. It holds ten totals
        /// separated by full-width commas, then a trailing separator, then the container breakdown,
        /// then the TEU total.
        /// </summary>
        protected string getsum()
        {
            string tempstr = "";
            if (hidsel.Trim() != "")
            {
                // Sums each money column over the filtered rows. PROFITRATE uses the same zero
                // guard as the export total row, but is left unformatted here.
                string str = "SELECT isnull(sum(RMBDR),0) as RMBDR,isnull(sum(USDDR),0) as USDDR,isnull(sum(RMBCR),0) as RMBCR,isnull(sum(USDCR),0) as USDCR,isnull(sum(DRTTL),0) as DRTTL,isnull(sum(CRTTL),0) as CRTTL,isnull(sum(RMBPROFIT),0) as RMBPROFIT,isnull(sum(USDPROFIT),0) as USDPROFIT,isnull(sum(TTLPROFIT),0) as TTLPROFIT,(case when ((isnull(sum(TTLPROFIT),0)=0) or (isnull(sum(CRTTL),0)=0)) then 0 else (isnull(sum(TTLPROFIT),0)/isnull(sum(CRTTL),4)*100) end) as PROFITRATE FROM VW_PROFIT WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL;

                LogDA da = new LogDA();
                // The result passes through GetSqlDataIndex, which keeps only columns named in the
                // user's grid setting (or all of them when no setting exists), so the names read
                // below must survive that step.
                DataTable myDataIndex = GetSqlDataIndex(da.GetExcuteSql(str).Tables[0]);

                tempstr += myDataIndex.Rows[0]["RMBDR"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["RMBCR"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["DRTTL"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["RMBPROFIT"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["TTLPROFIT"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["USDDR"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["USDCR"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["CRTTL"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["USDPROFIT"].ToString().Trim();
                tempstr += "，" + myDataIndex.Rows[0]["PROFITRATE"].ToString().Trim();
                // Separates the money totals from the container text that follows.
                tempstr += "，";

                T_ALL_DA allda = new T_ALL_DA();
                System.Data.DataSet dstable;
                // Groups op_ctn rows by CTNALL for the filtered businesses and sums CTNNUM, giving
                // one count per container kind.
                String druplicateSql1 = "select sum(TEU) as TEU,CTNALL,sum(CTNNUM) as CTNNUM from op_ctn where BSNO in (SELECT BSNO FROM VW_PROFIT WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim()
                                                            + " " + strRangeViewSQL + ") group by CTNALL order by CTNALL";
                dstable = allda.GetAllSQL(druplicateSql1);

                if (dstable != null)
                {
                    if (dstable.Tables[0].Rows.Count > 0)
                    {
                        String tempmes1 = "";
                        foreach (DataTable table in dstable.Tables)
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                // Each group adds "kind*count / ". For example, rows A 2 and B 1
                                // give "A*2 / B*1 / ".
                                tempmes1 += row["CTNALL"].ToString().Trim() + "*"
                                    + row["CTNNUM"].ToString().Trim() + " / ";
                            }
                        }
                        // Trim drops the final space and Substring drops the last slash, so "A*2 /
                        // B*1 / " becomes "A*2 / B*1 " with one trailing space left.
                        tempstr += tempmes1.Trim().Substring(0, tempmes1.Trim().Length - 1);
                    }
                }

                // A second query sums TEU over all filtered containers; isnull makes it 0 when
                // there are none.
                druplicateSql1 = "select isnull(sum(TEU),0) as TEU from op_ctn where BSNO in (SELECT BSNO FROM VW_PROFIT WHERE 1=1 " +this.ViewState["hid_sel"].ToString().Trim()
                                                            + " " + strRangeViewSQL + ")";
                dstable = allda.GetAllSQL(druplicateSql1);
                if (dstable != null)
                {
                    if (dstable.Tables[0].Rows.Count > 0)
                    {
                        // HTML non-breaking spaces separate the TEU figure, so this text is meant
                        // for HTML display.
                        tempstr += "&nbsp;&nbsp;&nbsp;&nbsp;TEU：" + dstable.Tables[0].Rows[0]["TEU"].ToString().Trim();
                    }
                }
            }
            return tempstr;
        }

        /// <summary>
        /// Renames one grid column header in the stored setting and writes the setting back. It
        /// returns UpdateUserSetting's result, or -3 when the user has no setting or the setting
        /// has no GID.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int returnCode = 0;
            UserSettingDA da = new UserSettingDA();
            UserSettingEntity entity = da.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = GetSettingXml(entity.Xml);
                    // Only the first column whose description equals the old header is renamed. If
                    // none matches, the setting is still rewritten unchanged.
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The edited entity is serialized by GetUserSettingXml, whose element order is
                    // the order GetSettingXml reads back positionally.
                    entity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    returnCode = da.UpdateUserSetting(entity);
                }
                else
                {
                    returnCode = -3;
                }
            }
            else
            {
                returnCode = -3;
            }
            return returnCode;
        }

        #region 列表中动态设置列
        /// <summary>
        /// Produces {"show":PagePreCount,"columns":[...]} from the stored setting, with columns
        /// listed in Index order, or -3 when there is no setting or no GID.
        /// </summary>
        private String GetUserSettingJson()
        {
            UserSettingDA da = new UserSettingDA();
            UserSettingEntity entity = da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();

            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = GetSettingXml(entity.Xml);
                    strBuilder.Append("{");
                    strBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strBuilder.Append("\"columns\":");
                    int intIndex = 0;
                    StringBuilder strBuilderColumns = new StringBuilder();
                    // Steps intIndex from 0 to Columns.Count-1 and emits the first column with
                    // that Index. With three columns indexed 0, 2 and 5, only indexes 0 and 2 are
                    // emitted; 1 has no column and 5 is never reached.
                    while (gridEntity.Columns.Count > intIndex)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == intIndex)
                            {
                                StringBuilder strBuilderColumnsItem = new StringBuilder();
                                strBuilderColumnsItem.Append("{\"name\":\"" + columnEntity.Name + "\",");
                                strBuilderColumnsItem.Append("\"description\":\"" + columnEntity.Description + "\",");
                                strBuilderColumnsItem.Append("\"index\":" + columnEntity.Index.ToString() + ",");
                                strBuilderColumnsItem.Append("\"width\":" + columnEntity.Width.ToString() + ",");
                                // visible is written as the integer VisibleState, not as a JSON
                                // boolean.
                                strBuilderColumnsItem.Append("\"visible\":" + columnEntity.VisibleState.ToString() + "");
                                strBuilderColumns.Append(strBuilderColumnsItem.ToString() + "},");
                                break;
                            }
                        }
                        intIndex = intIndex + 1;
                    }
                    // Each item ends with a comma, so the last one is removed before the array
                    // brackets are added; no columns gives [].
                    String strJosnColumns = strBuilderColumns.ToString().Trim();
                    if (strJosnColumns.EndsWith(","))
                    {
                        strJosnColumns = strJosnColumns.Substring(0, strJosnColumns.Length - 1);
                    }
                    strJosnColumns = "[" + strJosnColumns + "]";
                    strBuilder.Append(strJosnColumns);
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
        /// Parses the setting XML by position, not by element name. The root's children are gid,
        /// userid, create-time, columns, group-by and page, and page holds page-default then
        /// page-pre.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Null resolver stops the document from loading external resources such as DTDs during
            // LoadXml.
            xmlDocument.XmlResolver = null;
            GridEntity settingEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                // ChildNodes[0] is taken as the root element, so the stored text must begin with
                // the root and have no XML declaration or comment before it; GetUserSettingXml
                // writes none.
                settingEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                settingEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the culture-dependent ToString
                // in GetUserSettingXml; both must run under the same culture for the round trip to
                // work.
                settingEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int columnsCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnsCount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column's fifth child, visible, is optional; when it is absent VisibleState
                    // keeps its default.
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        column.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(column);
                }
                settingEntity.Columns = columns;
                settingEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                settingEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                settingEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return settingEntity;
        }

        #endregion

        #region Process Page Grid
        /// <summary>
        /// Counts filtered VW_PROFIT rows. While hidsel is blank the count query uses "1&lt;0" and
        /// always returns 0.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA da = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            string strSql = "SELECT COUNT(*) FROM VW_PROFIT WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL;
            if (hidsel.Trim() == "")
            {
                strSql = "SELECT COUNT(*) FROM VW_PROFIT WHERE 1<0 ";
            }
            int iTotalRow = 0;
            if (strSql.Trim() != "")
            {
                // strSql is always non-empty at this point, so GetPageTotal runs on every call.
                iTotalRow = da.GetPageTotal(strSql);
            }
            return iTotalRow;
        }

        /// <summary>
        /// Returns one page of report rows as {rows:[{id:"BSNO",data:["0",...]}]} with unquoted
        /// keys. Column order after BSNO follows the user's grid setting through GetSqlDataIndex.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA da = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            string strShowPage = "";
            string strPreSql = "";
            string strNextSql = "";
            string strSql = "";
            if (hidsel.Trim() == "")
            {
                strSql = "SELECT BSNO,bstypename,(case BSSTATUS when 0 then '未锁定' else '锁定' end) as BSSTATUS,(case FEESTATUS when 0 then '未锁定' else '锁定' end) as FEESTATUS,ACCDATE,CUSTOMERNAME,MBLNO,CONTRACTNO,CUSTNO,HBLNO,BSSOURCE,TRADETYPE,GOODSNAME,CARRIER,VESSEL,VOYNO,LANE,FORWARDER,ETD,DEPTNAME,OP,SALE,NETWEIGHT,KGS,TEU,CNTRTOTAL,RMBDR,USDDR,RMBCR,USDCR,DRTTL,CRTTL,RMBPROFIT,USDPROFIT,TTLPROFIT,PROFITRATE  FROM VW_PROFIT WHERE 1<0 ";
            }
            else
            {
                // Paging needs both a positive page size and a positive page number; otherwise the
                // query below returns no rows.
                if (tempShowPage > 0 && tempCurPage > 0)
                {
                    if (tempCurPage == 1)
                    {
                        // The first page takes the top show_page rows; the {0} placeholder
                        // receives "top N".
                        strSql = @" SELECT {0} BSNO,bstypename,(case BSSTATUS when 0 then '未锁定' else '锁定' end) as BSSTATUS,(case FEESTATUS when 0 then '未锁定' else '锁定' end) as FEESTATUS,ACCDATE,CUSTOMERNAME,MBLNO,CONTRACTNO,CUSTNO,HBLNO,BSSOURCE,TRADETYPE,GOODSNAME,CARRIER,VESSEL,VOYNO,LANE,FORWARDER,ETD,DEPTNAME,OP,SALE,NETWEIGHT,KGS,TEU,CNTRTOTAL,RMBDR,USDDR,RMBCR,USDCR,DRTTL,CRTTL,RMBPROFIT,USDPROFIT,TTLPROFIT,PROFITRATE  FROM VW_PROFIT  WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL.Trim() + " order by bstypename,CUSTOMERNAME,ETD DESC,BSNO ";
                        strShowPage = "top " + Convert.ToString(tempShowPage) + "";
                        strPreSql = strShowPage + "";

                        strSql = String.Format(strSql, strPreSql);
                    }
                    else
                    {
                        // sNext SQL
                        strNextSql = "top " + Convert.ToString(tempShowPage * (tempCurPage - 1)) + "";
                        // Later pages skip the earlier rows with NOT IN over the first
                        // size*(page-1) BSNO values in the same order. For example, size 20 and
                        // page 3 give an inner "top 40" and an outer "top 20".
                        strShowPage = "top " + Convert.ToString(tempShowPage) + "";
                        // BSNO is the last sort key in both the inner and outer query, which fixes
                        // a single order even when other keys tie, so the skipped and returned
                        // rows line up.
                        strSql = @" SELECT {1} BSNO,bstypename,(case BSSTATUS when 0 then '未锁定' else '锁定' end) as BSSTATUS,(case FEESTATUS when 0 then '未锁定' else '锁定' end) as FEESTATUS,ACCDATE,CUSTOMERNAME,MBLNO,CONTRACTNO,CUSTNO,HBLNO,BSSOURCE,TRADETYPE,GOODSNAME,CARRIER,VESSEL,VOYNO,LANE,FORWARDER,ETD,DEPTNAME,OP,SALE,NETWEIGHT,KGS,TEU,CNTRTOTAL,RMBDR,USDDR,RMBCR,USDCR,DRTTL,CRTTL,RMBPROFIT,USDPROFIT,TTLPROFIT,PROFITRATE  FROM VW_PROFIT  WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL.Trim() + " AND BSNO NOT IN (SELECT {0} BSNO FROM VW_PROFIT WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " " + strRangeViewSQL.Trim() + " order by bstypename,CUSTOMERNAME,ETD DESC,BSNO ) order by bstypename,CUSTOMERNAME,ETD DESC,BSNO ";

                        strSql = String.Format(strSql, strNextSql, strShowPage);
                    }

                }
                else
                {
                    strSql = "SELECT BSNO,bstypename,(case BSSTATUS when 0 then '未锁定' else '锁定' end) as BSSTATUS,(case FEESTATUS when 0 then '未锁定' else '锁定' end) as FEESTATUS,ACCDATE,CUSTOMERNAME,MBLNO,CONTRACTNO,CUSTNO,HBLNO,BSSOURCE,TRADETYPE,GOODSNAME,CARRIER,VESSEL,VOYNO,LANE,FORWARDER,ETD,DEPTNAME,OP,SALE,NETWEIGHT,KGS,TEU,CNTRTOTAL,RMBDR,USDDR,RMBCR,USDCR,DRTTL,CRTTL,RMBPROFIT,USDPROFIT,TTLPROFIT,PROFITRATE  FROM VW_PROFIT WHERE 1<0 ";
                }
            }
            // GetSqlDataIndex keeps BSNO as column 0, so it can serve as the row id below.
            DataTable myDataIndex = GetSqlDataIndex(da.GetExcuteSql(strSql).Tables[0]); ;
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < myDataIndex.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + myDataIndex.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");
                // Each data array starts with a literal "0" cell ahead of the report values.
                strBuilder.Append("\"0\",");
                // Column 0 (BSNO) is already used as the id, so the values start from column 1;
                // commas go between values, with none after the last.
                for (int j = 1; j < myDataIndex.Columns.Count; j++)
                {
                    if (j == myDataIndex.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + myDataIndex.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + myDataIndex.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == myDataIndex.Rows.Count - 1)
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
        /// Formats rows as {rows:[{id:..., userdata:{column:value,...},data:[...]}]}: values after
        /// column 0 go both into a userdata object keyed by column name and into a positional data
        /// array.
        /// </summary>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA da = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder strTempBuilder = new StringBuilder();
            StringBuilder strTempBuilder1 = new StringBuilder();
            string strSql = "SELECT COUNT(*) FROM VW_PROFIT where 1=1 " + this.ViewState["strSel"].ToString().Trim() + " " + strRangeViewSQL;
            if (hidsel.Trim() == "")
            {
                strSql = "SELECT COUNT(*) FROM VW_PROFIT where 1<0";
            }
            DataTable newDataTable = da.GetExcuteSql(strSql).Tables[0];
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < newDataTable.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + newDataTable.Rows[i][0].ToString() + "\",");
                // strTempBuilder and strTempBuilder1 are not cleared between rows, so each row
                // also contains the text of the rows before it.
                strTempBuilder.Append("userdata:{");
                strTempBuilder1.Append("data:[");
                for (int j = 1; j < newDataTable.Columns.Count; j++)
                {
                    if (j == newDataTable.Columns.Count - 1)
                    {
                        strTempBuilder.Append("\"" + newDataTable.Columns[j].ColumnName + "\":\"" + newDataTable.Rows[i][j].ToString() + "\"");
                        strTempBuilder1.Append("\"" + newDataTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strTempBuilder.Append("\"" + newDataTable.Columns[j].ColumnName + "\":\"" + newDataTable.Rows[i][j].ToString() + "\",");
                        strTempBuilder1.Append("\"" + newDataTable.Rows[i][j].ToString() + "\",");
                    }
                }
                strTempBuilder.Append("}");
                strTempBuilder1.Append("]");
                strBuilder.Append(strTempBuilder.ToString() + ",");
                strBuilder.Append(strTempBuilder1);
                if (i == newDataTable.Rows.Count - 1)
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
        /// Reorders and filters result columns to match the user's grid setting. Column 0 is always
        /// kept, and every other column appears in setting Index order only when the setting names
        /// it. Without a setting or GID, the table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA da = new UserSettingDA();
            UserSettingEntity entity = da.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();
            DataTable newDataTable = new DataTable();
            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = GetSettingXml(entity.Xml);
                    int intIndex = 0;
                    StringBuilder strBuilderColumns = new StringBuilder();
                    // The first source column is copied for every row up front, so that later
                    // columns can fill existing rows by index.
                    newDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow newDataRow1 = newDataTable.NewRow();
                        newDataRow1[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        newDataTable.Rows.Add(newDataRow1);
                    }
                    // For each Index from 0 upward, the first setting column with that Index is
                    // found and then matched by name against source columns 1 onward. Setting
                    // columns with no matching source column add nothing.
                    while (gridEntity.Columns.Count > intIndex)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == intIndex)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(columnEntity.Name))
                                    {
                                        newDataTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int m = 0; m < tempTable.Rows.Count; m++)
                                        {
                                            // Empty DateTime values are left as DBNull, because
                                            // assigning an empty string to a DateTime column fails
                                            // conversion. Other values are copied as text and
                                            // converted back to the column type.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[m][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                newDataTable.Rows[m][tempTable.Columns[j].ColumnName] = tempTable.Rows[m][tempTable.Columns[j].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        intIndex = intIndex + 1;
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
            return newDataTable;
        }

        /// <summary>
        /// Serializes a GridEntity to the element order GetSettingXml expects: gid, userid,
        /// create-time, columns, group-by, then page with page-default and page-pre.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            //Create the root element
            XmlElement xmlElementRoot = xmlDoc.CreateElement("user-settings");
            //GID
            XmlElement xmlElementGID = xmlDoc.CreateElement("gid");
            xmlElementGID.InnerText = gridEntity.GID;
            xmlElementRoot.AppendChild(xmlElementGID);
            //UserID
            XmlElement xmlElementUserID = xmlDoc.CreateElement("userid");
            xmlElementUserID.InnerText = gridEntity.UserID;
            xmlElementRoot.AppendChild(xmlElementUserID);
            //CreateTime
            XmlElement xmlElementCreateTime = xmlDoc.CreateElement("create-time");
            // CreateTime is written with the current culture's format; GetSettingXml parses it
            // back under the same culture.
            xmlElementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlElementRoot.AppendChild(xmlElementCreateTime);
            //columns
            XmlElement xmlElementColumns = xmlDoc.CreateElement("columns");

            // Every column writes all five children, including visible, so settings saved here
            // always carry VisibleState.
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement xmlElementColumn = xmlDoc.CreateElement("column");
                XmlElement xmlElementColumnName = xmlDoc.CreateElement("name");
                xmlElementColumnName.InnerText = columnEntity.Name;
                xmlElementColumn.AppendChild(xmlElementColumnName);
                XmlElement xmlElementColumnDescription = xmlDoc.CreateElement("description");
                xmlElementColumnDescription.InnerText = columnEntity.Description;
                xmlElementColumn.AppendChild(xmlElementColumnDescription);
                XmlElement xmlElementColumnIndex = xmlDoc.CreateElement("index");
                xmlElementColumnIndex.InnerText = columnEntity.Index.ToString();
                xmlElementColumn.AppendChild(xmlElementColumnIndex);
                XmlElement xmlElementColumnWidth = xmlDoc.CreateElement("width");
                xmlElementColumnWidth.InnerText = columnEntity.Width.ToString();
                xmlElementColumn.AppendChild(xmlElementColumnWidth);
                XmlElement xmlElementColumnVisible = xmlDoc.CreateElement("visible");
                xmlElementColumnVisible.InnerText = columnEntity.VisibleState.ToString();
                xmlElementColumn.AppendChild(xmlElementColumnVisible);
                //columns - column - add
                xmlElementColumns.AppendChild(xmlElementColumn);
            }

            // The columns element must be appended fourth, since GetSettingXml reads root child 3
            // as the column list.
            xmlElementRoot.AppendChild(xmlElementColumns);
            //Group
            XmlElement xmlElementGroup = xmlDoc.CreateElement("group-by");
            xmlElementGroup.InnerText = gridEntity.GroupBy;
            xmlElementRoot.AppendChild(xmlElementGroup);
            //Page
            XmlElement xmlElementPage = xmlDoc.CreateElement("page");
            // page-default must come before page-pre; GetSettingXml reads them as page children 0
            // and 1.
            XmlElement xmlElementPageDefault = xmlDoc.CreateElement("page-default");
            xmlElementPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlElementPage.AppendChild(xmlElementPageDefault);
            XmlElement xmlElementPagePre = xmlDoc.CreateElement("page-pre");
            xmlElementPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlElementPage.AppendChild(xmlElementPagePre);
            xmlElementRoot.AppendChild(xmlElementPage);
            //xmlRoot - add
            xmlDoc.AppendChild(xmlElementRoot);
            return xmlDoc;
        }
        #endregion


    }
}
