/*
 * Answers grid requests for rows from the VW_OWEFEE, VW_OWEFEE_DR and VW_OWEFEE_CR views, picking
 * one reply by the lower-cased "handle" query value. Page_Load first reads the session user and
 * company, then builds a SQL condition suffix in ViewState["hid_sel"] from the user's visibility
 * range and the query-string filters. Only after that does it dispatch to the settings JSON, a
 * count, one page of rows, a header rename, an export SQL string or column totals, because every
 * query appends that suffix. Per-user grid settings are stored as positional XML: GetSettingXml
 * reads it, GetUserSettingXml writes it back, and GetSqlDataIndex uses it to reorder result
 * columns into the user's column order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;
using System.Collections;
using System.Data;
using System.Web;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// Keeps per-request state only: every field is filled in Page_Load from the session or the
    /// query string, and the helper methods read those fields instead of taking parameters.
    /// </summary>
    public class OweFeeReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Lower-cased "handle" value that chooses which response Page_Load writes; an empty or
        /// unmatched value writes nothing at all.
        /// </summary>
        private string strHandle = "";
        /// <summary>
        /// Settings type key passed with the user ID to GetUserSettingByUserIDType, so every
        /// settings read and write on this page targets the same stored record.
        /// </summary>
        private string strType = "18";

        /// <summary>
        /// Chooses the source view in every query builder: "0" selects VW_OWEFEE, "1" selects
        /// VW_OWEFEE_DR and "2" selects VW_OWEFEE_CR; any other value leaves the SQL empty.
        /// </summary>
        private string ddlFEETYPE = "";
        /// <summary>
        /// Only tested for emptiness: when it is empty, the list and count queries use "where
        /// 1&lt;0" and the export and totals replies are empty strings.
        /// </summary>
        private string hidsel = "";
        /// <summary>
        /// When this equals "0", rows are kept only if some amount differs from its TTL
        /// counterpart; any other value adds no such condition.
        /// </summary>
        private string CheckBox1 = "";

        /// <summary>
        /// Visibility clause returned by RangeDA, used as the starting text of
        /// ViewState["hid_sel"].
        /// </summary>
        public string strRange = "";
        /// <summary>
        /// Used to round-trip unescaped query text through UTF-16 bytes; for well-formed strings
        /// the result equals its input.
        /// </summary>
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();  
        //当前页码
        private int iCurrentPage = 0;
        //后台需要显示几条记录
        private int iShowPage = 0;
        //旧的标题文本
        private string strOldHeader;
        //新的标题文本
        private string strNewHeader;
        /// <summary>
        /// Empty when the session has no USERID, which then also keys the range and settings
        /// lookups.
        /// </summary>
        public string strUserID = "";
        private string strShowName = "";
        private string strCompanyID = "";

        private string strDeptName = "";

       


        /// <summary>
        /// Runs for every request, and the order matters: filters go into ViewState["hid_sel"]
        /// first, then the handle branches read them. The branches are separate ifs, but a single
        /// handle value can match only one of them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //当前用户ID
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            //Session["COMPANYID"] 公司ID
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
                // Lower-cased here, so the later comparisons ignore case, for example "LIST"
                // behaves like "list".
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException for a non-numeric cur_page or show_page, which
                // ends the request before any output is written.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            RangeDA ragDA = new RangeDA();
            // The returned code selects the range clause: "0" gives no restriction, while "1", "2"
            // and "3" take clauses built by RangeDA from the company and user.
            string srtWhereRange = ragDA.GetVISIBLERANGE(this.strUserID.Trim(), "modProfitreportRange");
            if (srtWhereRange == "0")
            {
                // A single space adds nothing to the WHERE text, so an unrestricted user sees
                // every row that the other filters allow.
                strRange = " ";
            }
            else if (srtWhereRange == "1")
            {
                strRange = ragDA.ProfitReportViewPartCompany(strCompanyID);
            }
            else if (srtWhereRange == "2")
            {
                strRange = ragDA.ProfitReportViewDept(strCompanyID, strUserID);
            }
            else if (srtWhereRange == "3")
            {
                strRange = ragDA.ProfitReportViewPerson(strCompanyID, strUserID);
            }
            else
            {
                // An unrecognised range code also adds no restriction at this step.
                strRange = "";
            }
            // Every later filter is appended with a leading " and", so this seed must be empty or
            // a fragment that can follow the base parenthesised condition that each query places
            // before hid_sel.
            ViewState["hid_sel"] = strRange;

            if (Request.QueryString["tbNO"] != null && Request.QueryString["tbNO"] != "")
            {
                // Matches tbNO as a substring of any of four reference columns. Single quotes are
                // doubled so the value stays inside its SQL literal; for example, A'1 becomes
                // '%A''1%'.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (CUSTNO like '%" + Request.QueryString["tbNO"].ToString().Trim().Replace("'", "''") + "%' or MBLNO like '%" + Request.QueryString["tbNO"].ToString().Trim().Replace("'", "''") + "%' or HBLNO like '%" + Request.QueryString["tbNO"].ToString().Trim().Replace("'", "''") + "%' or CONTRACTNO like '%" + Request.QueryString["tbNO"].ToString().Trim().Replace("'", "''") + "%')";

            }
            if (Request.QueryString["ddlCUSTOMERNAME"] != null && Request.QueryString["ddlCUSTOMERNAME"] != "")
            {
                string strddlCUSTOMERNAME = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlCUSTOMERNAME"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and stlCUSTOMERNAME='" + strddlCUSTOMERNAME.Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["ddlSALE"] != null && Request.QueryString["ddlSALE"] != "")
            {
                // The same unescape and quote-doubling path as the customer filter, here compared
                // exactly against SALE.
                string strddlSALE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlSALE"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and SALE='" + strddlSALE.Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["ddlVESSEL"] != null && Request.QueryString["ddlVESSEL"] != "")
            {
                string strddlVESSEL = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlVESSEL"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and VESSEL='" + strddlVESSEL.Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["ddlVOYNO"] != null && Request.QueryString["ddlVOYNO"] != "")
            {
                string strddlVOYNO = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlVOYNO"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and VOYNO='" + strddlVOYNO.Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["tbETD"] != null && Request.QueryString["tbETD"] != "")
            {
                // Style 20 with char(10) turns ETD into yyyy-mm-dd text, so tbETD must use that
                // form for the string comparison to order correctly; tbETD2 gives the inclusive
                // upper bound.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),ETD,20)>='" + Request.QueryString["tbETD"].ToString().Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["tbETD2"] != null && Request.QueryString["tbETD2"] != "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),ETD,20)<='" + Request.QueryString["tbETD2"].ToString().Trim().Replace("'", "''") + "'";
            }
            string strBSTYPE = "";
            if (Request.QueryString["ddlBSTYPE"] != null && Request.QueryString["ddlBSTYPE"] != "")
            {
                strBSTYPE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlBSTYPE"].ToString().Trim())));
                // "all" means no business-type restriction, so no bstype condition is added.
                if (strBSTYPE.Trim() != "all")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and bstype='" + strBSTYPE.Trim().Replace("'", "''") + "'";
                }
            }

            if (Request.QueryString["tbACCDATE"] != null && Request.QueryString["tbACCDATE"] != "")
            {
                // ACCDATE is compared for equality with the raw text, with no date conversion.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and ACCDATE='" + Request.QueryString["tbACCDATE"].ToString().Trim().Replace("'", "''") + "'";
            }
            
            if (Request.QueryString["ddlFEETYPE"] != null && Request.QueryString["ddlFEETYPE"] != "")
            {
                ddlFEETYPE = Request.QueryString["ddlFEETYPE"].ToString().Trim();
            }
            if (Request.QueryString["hidsel"] != null && Request.QueryString["hidsel"] != "")
            {
                hidsel = Request.QueryString["hidsel"].ToString().Trim();
            }
            if (Request.QueryString["CheckBox1"] != null && Request.QueryString["CheckBox1"] != "")
            {
                CheckBox1 = Request.QueryString["CheckBox1"].ToString().Trim();
            }

            // With CheckBox1 "0", fee type "0" checks both the DR and the CR amount pairs, "1"
            // checks only the DR pairs and "2" checks only the CR pairs, to match the columns each
            // view returns.
            if (ddlFEETYPE.Trim() == "0")
            {   //全部费用
                if (CheckBox1.Trim() == "0")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and (RMBDR<>RMBDRTTL or USDDR<>USDDRTTL or RMBCR<>RMBCRTTL or USDCR<>USDCRTTL)";
                }
            }
            else if (ddlFEETYPE.Trim() == "1")
            {
                if (CheckBox1.Trim() == "0")
                {


                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and (RMBDR<>RMBDRTTL or USDDR<>USDDRTTL)";
                }
            }
            else if (ddlFEETYPE.Trim() == "2")
            {
                if (CheckBox1.Trim() == "0")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and (RMBCR<>RMBCRTTL or USDCR<>USDCRTTL)";
                }
            }
           
            string strRE = "";
            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("list"))
                {
                    if ((iCurrentPage <= 0) && (iShowPage < 0))
                    {
                        strRE = "-2";
                    }
                }
                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the settings JSON, or "-3" when the user has no settings record or
                    // the record has no GID.
                    Response.Write(GetUserSettingJson());
                }
                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    // GetPageInfo returns an int, written as plain text.
                    Response.Write(GetPageInfo().ToString());
                }
                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    // Takes show_page first and cur_page second, the reverse of the query-string
                    // reading order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present; otherwise the reply is "-1" and nothing is
                    // saved.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding u = new UnicodeEncoding();
                        // Unescaped the same way as the filters, so the text can equal a stored
                        // Description exactly.
                        this.strOldHeader = u.GetString(u.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = u.GetString(u.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                // Writes the SQL text itself rather than its data. An empty hidsel or an unknown
                // fee type writes an empty string.
                if (this.strHandle.Trim().ToLower().Equals("excel"))
                {
                    string str = "";
                    if (hidsel.Trim() != "")
                    {
                        if (ddlFEETYPE.Trim() == "0")
                        {
                            // Both halves of the union have 12 text columns followed by 12 amount
                            // columns, and both append hid_sel, so the summing row covers exactly
                            // the listed rows. isnull gives 0 sums when nothing matches, and the
                            // order by applies to the whole union.
                            str = " SELECT bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() +
                         " union all SELECT '总计：' bstype,'','','','','','','','','','','',isnull(sum(RMBDR),0) as RMBDR,isnull(sum(RMBDRTTL),0) as RMBDRTTL,isnull(sum(RMBDRKP),0) as RMBDRKP,isnull(sum(USDDR),0) as USDDR,isnull(sum(USDDRTTL),0) as USDDRTTL,isnull(sum(USDDRKP),0) as USDDRKP,isnull(sum(RMBBLC),0) as RMBBLC,isnull(sum(RMBCR),0) as RMBCR,isnull(sum(RMBCRTTL),0) as RMBCRTTL,isnull(sum(USDCR),0) as USDCR,isnull(sum(USDCRTTL),0) as USDCRTTL,isnull(sum(RMBDIFF),0) as RMBDIFF FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() + " order by bstype,ETD";

                        }
                        else if (ddlFEETYPE.Trim() == "1")
                        {
                            // DR variant: 12 text columns and 7 amount columns in each half, taken
                            // from VW_OWEFEE_DR.
                            str = " SELECT bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim() +
                         " union all SELECT '总计：' bstype,'','','','','','','','','','','',isnull(sum(RMBDR),0) as RMBDR,isnull(sum(RMBDRTTL),0) as RMBDRTTL,isnull(sum(RMBDRKP),0) as RMBDRKP,isnull(sum(USDDR),0) as USDDR,isnull(sum(USDDRTTL),0) as USDDRTTL,isnull(sum(USDDRKP),0) as USDDRKP,isnull(sum(RMBBLC),0) as RMBBLC FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim() + " order by bstype,ETD";

                        }
                        else if (ddlFEETYPE.Trim() == "2")
                        {
                            // CR variant: 12 text columns and 5 amount columns in each half, taken
                            // from VW_OWEFEE_CR.
                            str = " SELECT bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() +
                         " union all SELECT '总计：' bstype,'','','','','','','','','','','',isnull(sum(RMBCR),0) as RMBCR,isnull(sum(RMBCRTTL),0) as RMBCRTTL,isnull(sum(USDCR),0) as USDCR,isnull(sum(USDCRTTL),0) as USDCRTTL,isnull(sum(RMBDIFF),0) as RMBDIFF FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() + " order by bstype,ETD";

                        }                        
                    }
                    Response.Write(str);
                }
                else if (this.strHandle.Trim().ToLower().Equals("getsum"))
                {
                    // Writes the totals as one string separated by full-width commas; see getsum.
                    Response.Write(getsum());
                }
            }
            else
            {
                strRE = "-1";
            }
        }

        protected string getsum()
        {
            // Stays empty, and is returned empty, when hidsel is empty or the fee type is not "0",
            // "1" or "2".
            string strRE = "";
            string str = "";
            
            if (hidsel.Trim() != "")
            {
                if (ddlFEETYPE.Trim() == "0")
                {
                    // An aggregate without GROUP BY always returns exactly one row, so Rows[0]
                    // exists even when no rows match. Without isnull, each sum is then DBNull and
                    // prints as an empty string, giving a reply of bare separators.
                    str = "SELECT sum(RMBDR) as RMBDR,sum(RMBDRTTL) as RMBDRTTL,sum(RMBDRKP) as RMBDRKP,sum(USDDR) as USDDR,sum(USDDRTTL) as USDDRTTL,sum(USDDRKP) as USDDRKP,sum(RMBBLC) as RMBBLC,sum(RMBCR) as RMBCR,sum(RMBCRTTL) as RMBCRTTL,sum(USDCR) as USDCR,sum(USDCRTTL) as USDCRTTL,sum(RMBDIFF) as RMBDIFF FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim();

                    LogDA logDA = new LogDA();
                    // The result passes through GetSqlDataIndex. When the user has settings, every
                    // column read below must be the query's first column or be named in those
                    // settings, or the lookup by name throws.
                    DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(str).Tables[0]);

                    // The reply order differs from the SELECT order: RMBDRKP and USDDRKP are moved
                    // to the end, so the client must split on "，" and read the values by this
                    // position.
                    strRE = dt.Rows[0]["RMBDR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBDRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDDR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDDRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBBLC"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBCR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBCRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDCR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDCRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBDIFF"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBDRKP"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDDRKP"].ToString().Trim();
                }
                else if (ddlFEETYPE.Trim() == "1")
                {
                    str = "SELECT sum(RMBDR) as RMBDR,sum(RMBDRTTL) as RMBDRTTL,sum(RMBDRKP) as RMBDRKP,sum(USDDR) as USDDR,sum(USDDRTTL) as USDDRTTL,sum(USDDRKP) as USDDRKP,sum(RMBBLC) as RMBBLC FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim();

                    LogDA logDA = new LogDA();
                    DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(str).Tables[0]);

                    // DR totals in this order: RMBDR, RMBDRTTL, USDDR, USDDRTTL, RMBBLC, RMBDRKP
                    // and USDDRKP.
                    strRE = dt.Rows[0]["RMBDR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBDRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDDR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDDRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBBLC"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBDRKP"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDDRKP"].ToString().Trim();
                }
                else if (ddlFEETYPE.Trim() == "2")
                {
                    str = "SELECT sum(RMBCR) as RMBCR,sum(RMBCRTTL) as RMBCRTTL,sum(USDCR) as USDCR,sum(USDCRTTL) as USDCRTTL,sum(RMBDIFF) as RMBDIFF FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim();

                    LogDA logDA = new LogDA();
                    DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(str).Tables[0]);

                    // CR totals in the same order as the SELECT.
                    strRE = dt.Rows[0]["RMBCR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBCRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDCR"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["USDCRTTL"].ToString().Trim();
                    strRE = strRE + "，" + dt.Rows[0]["RMBDIFF"].ToString().Trim();
                }
            }           
            return strRE;
        }


        /// <summary>
        /// UpdateColumnHeader
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns UpdateUserSetting's result, or -3 when there is no settings record or no
            // GID.
            int iRE = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity entity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    entity = GetSettingXml(userSettingEntity.Xml);
                    // Renames only the first column whose Description equals the old header
                    // exactly, including case. If none matches, the unchanged settings are still
                    // saved.
                    foreach (GridColumnEntity temp_entity in entity.Columns)
                    {
                        if (temp_entity.Description.Equals(tempOldHeader))
                        {
                            temp_entity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole XML is rebuilt, not patched. Every column now gets a visible
                    // element holding whatever VisibleState held, even when the stored XML lacked
                    // one.
                    userSettingEntity.Xml = GetUserSettingXml(entity).OuterXml;
                    iRE = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iRE = -3;
                }
            }
            else
            {
                iRE = -3;
            }
            return iRE;
        }

        #region 读取配置信息

        /// <summary>
        /// 读取配置信息
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]} with each column's name, description,
            // index, width and visible state.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity entity = null;
            StringBuilder stringBuilder = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    entity = GetSettingXml(userSettingEntity.Xml);
                    stringBuilder.Append("{");
                    stringBuilder.Append("\"show\":" + entity.PagePreCount.ToString() + ",");
                    stringBuilder.Append("\"columns\":");
                    int i = 0;
                    StringBuilder temp_builder = new StringBuilder();
                    // Emits columns in Index order. For each position i from 0 to Count-1, it
                    // emits the first column whose Index equals i. Indices 0, 2 and 1 emit in
                    // order 0, 1, 2. Indices 0, 0 and 1 emit only two entries, because no column
                    // has Index 2 and the second column with Index 0 is never reached.
                    while (entity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity temp_entity in entity.Columns)
                        {
                            if (temp_entity.Index == i)
                            {
                                #region 添加列配置
                                StringBuilder entityBuilder = new StringBuilder();
                                entityBuilder.Append("{\"name\":\"" + temp_entity.Name + "\",");
                                entityBuilder.Append("\"description\":\"" + temp_entity.Description + "\",");
                                entityBuilder.Append("\"index\":" + temp_entity.Index.ToString() + ",");
                                entityBuilder.Append("\"width\":" + temp_entity.Width.ToString() + ",");
                                entityBuilder.Append("\"visible\":" + temp_entity.VisibleState.ToString());
                                temp_builder.Append(entityBuilder.ToString() + "},");
                                #endregion
                                break;
                            }
                        }
                        i++;
                    }
                    #region
                    // Removes the trailing comma after the last entry; when no column matched, the
                    // text is empty and becomes "[]".
                    string columns_temp = temp_builder.ToString().Trim();
                    if (columns_temp.EndsWith(","))
                    {
                        columns_temp = columns_temp.Substring(0, columns_temp.Length - 1);
                    }
                    columns_temp = "[" + columns_temp + "]";
                    stringBuilder.Append(columns_temp);
                    #endregion
                    stringBuilder.Append("}");
                }
                else
                {
                    // "-3" is the same sentinel that UpdateColumnHeader returns for a missing
                    // record.
                    stringBuilder.Append("-3");//没有对象标识
                }
            }
            else
            {
                stringBuilder.Append("-3");//没有对象记录
            }
            return stringBuilder.ToString();
        }

        #endregion

        #region 获取列表页面配置信息

        /// <summary>
        /// 获取列表页面配置信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads nodes by position, not by name. The root must be the document's first node,
            // with children ordered gid, userid, create-time, columns, group-by and page, exactly
            // as GetUserSettingXml writes them.
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // stored text.
            xmlDocument.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the plain ToString() that
                // GetUserSettingXml uses to write create-time.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                int columnCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity entity = new GridColumnEntity();
                    // Each column node holds name, description, index and width in its first four
                    // children, and index and width must parse as integers.
                    entity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    entity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    entity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    entity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The fifth child, visible, is optional; when it is absent, VisibleState is
                    // left as GridColumnEntity initialises it.
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        entity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    list.Add(entity);
                }
                gridEntity.Columns = list;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page node holds page-default first and page-pre second; PagePreCount becomes
                // the "show" value in the settings JSON.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load or parse failure propagates to the caller, so no partially filled
                // entity is returned.
                throw ex;
            }
            return gridEntity;
        }

        #endregion

        #region 获取数据的页数

        /// <summary>
        /// 获取数据的页数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Returns the value GetPageTotal derives from a COUNT(*) query built with the same
            // view and conditions as the list query.
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            string strSQL = "";


            if (hidsel.Trim() == "")
            {
                // An empty hidsel still runs a query, but "1<0" matches no rows.
                strSQL = "SELECT COUNT(*) FROM VW_OWEFEE where 1<0";
            }
            else
            {
                if (ddlFEETYPE.Trim() == "0")
                {
                    strSQL = string.Format("SELECT COUNT(*) FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim());
                }
                else if (ddlFEETYPE.Trim() == "1")
                {
                    strSQL = string.Format("SELECT COUNT(*) FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim());
                }
                else if (ddlFEETYPE.Trim() == "2")
                {
                    strSQL = string.Format("SELECT COUNT(*) FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim());
                }
            }
            int page_count = 0;
            // An unknown fee type leaves strSQL empty, so 0 is returned without querying.
            if (strSQL.Trim() != "")
            {
                page_count = logDA.GetPageTotal(strSQL);
            }
            return page_count;
        }

        #endregion

        #region 获取列表数据

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns one page of rows as a JavaScript object literal. A non-positive page size or
            // page number gives the "1<0" query and so "{rows:[]}".
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            string strSQL = "";
            string strPage = "";
            string strTempPage = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 takes TOP page-size rows ordered by ETD; later pages skip earlier rows by
                // BSNO instead of using an offset.
                if (tempCurPage == 1)
                {
                    if (hidsel.Trim() == "")
                    {
                        strSQL = "SELECT newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,RMBDRKP,USDDR,USDDRTTL,USDDRKP,USDDRKP,RMBBLC,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE where 1<0";
                    }
                    else
                    {
                        if (ddlFEETYPE.Trim() == "0")
                        {
                            strSQL = string.Format("SELECT {0} newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() + "  order by ETD", "top " + tempShowPage);
                        }
                        else if (ddlFEETYPE.Trim() == "1")
                        {
                            strSQL = string.Format("SELECT {0} newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim() + " order by ETD", "top " + tempShowPage);
                        }
                        else if (ddlFEETYPE.Trim() == "2")
                        {
                            strSQL = string.Format("SELECT {0} newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() + " order by ETD", "top " + tempShowPage);
                        }
                    }
                }
                else
                {
                    if (hidsel.Trim() == "")
                    {
                        strSQL = "SELECT newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE where 1<0";
                    }
                    else
                    {
                        // Example: page size 20 on page 3 gives an inner "top 40" for the rows
                        // already shown and an outer "top 20". This relies on BSNO being unique
                        // per row and on ETD ordering being stable; ties on ETD can move rows
                        // between pages.
                        strTempPage = "top " + (tempShowPage * (tempCurPage - 1));
                        strPage = "top " + tempShowPage;
                        if (ddlFEETYPE.Trim() == "0")
                        {
                            // In string.Format, {0} is the skip count for the subquery and {1} is
                            // the page size. hid_sel appears both inside the subquery and in the
                            // outer WHERE, so both sides see the same filtered set.
                            strSQL = string.Format("SELECT {1} newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE WHERE BSNO NOT IN (SELECT {0} BSNO FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD) " + ViewState["hid_sel"].ToString().Trim() + " and (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) ORDER BY ETD", strTempPage, strPage);
                        }
                        else if (ddlFEETYPE.Trim() == "1")
                        {
                            strSQL = string.Format("SELECT {1} newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC FROM VW_OWEFEE_DR WHERE BSNO NOT IN (SELECT {0} BSNO FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD) " + ViewState["hid_sel"].ToString().Trim() + " and (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) ORDER BY ETD", strTempPage, strPage);
                        }
                        else if (ddlFEETYPE.Trim() == "2")
                        {
                            strSQL = string.Format("SELECT {1} newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE_CR WHERE BSNO NOT IN (SELECT {0} BSNO FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD) " + ViewState["hid_sel"].ToString().Trim() + " and (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) ORDER BY ETD", strTempPage, strPage);
                        }
                    }
                }
            }
            else
            {
                strSQL = "SELECT newid() as GID,bsno,bstype,stlCUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CONTRACTNO,ACCDATE,VESSEL,VOYNO,ETD,PORTDISCHARGE,SALE,RMBDR,RMBDRTTL,RMBDRKP,USDDR,USDDRTTL,USDDRKP,RMBBLC,RMBCR,RMBCRTTL,USDCR,USDCRTTL,RMBDIFF FROM VW_OWEFEE where 1<0";
            }
            // GetSqlDataIndex reorders the columns into the user's saved order, with GID kept
            // first.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);

            stringBuilder.Append("{");
            stringBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The first column, GID from newid(), becomes the row id, so ids are new on every
                // request. JavaScriptStringEncode escapes quotes and backslashes in each value.
                stringBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                stringBuilder.Append("data:[");
                // Every data array starts with the literal "0" before the row's column values.
                stringBuilder.Append("\"0\",");
                // Starts at 1 because column 0 was already emitted as the id.
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        stringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        stringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Adds a separating comma after every row except the last.
                if (i == dt.Rows.Count - 1)
                {
                    stringBuilder.Append("]}");
                }
                else
                {
                    stringBuilder.Append("]},");
                }
            }
            stringBuilder.Append("]");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }

        #endregion

        #region 获取内容

        /// <summary>
        /// 获取内容
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            // Builds a reply in which each row carries an id from column 0, a userdata object
            // keyed by column name, and a data array of the remaining values.
            LogDA logDA = new LogDA();
            StringBuilder stringBuilder = new StringBuilder();
            StringBuilder userDataBuilder = new StringBuilder();
            StringBuilder dataBuilder = new StringBuilder();
            string strSQL = "";
            if (hidsel.Trim() == "")
            {
                // Uses the same count queries as GetPageInfo, so the result has a single column
                // and each row's userdata and data are empty.
                strSQL = "SELECT COUNT(*) FROM VW_OWEFEE where 1<0";
            }
            else
            {
                if (ddlFEETYPE.Trim() == "0")
                {
                    strSQL = string.Format("SELECT COUNT(*) FROM VW_OWEFEE where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0 or RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim());
                }
                else if (ddlFEETYPE.Trim() == "1")
                {
                    strSQL = string.Format("SELECT COUNT(*) FROM VW_OWEFEE_DR where (RMBDR<>0 or RMBDRTTL<>0 or RMBDRKP<>0 or USDDR<>0 or USDDRTTL<>0 or USDDRKP<>0 or RMBBLC<>0) " + ViewState["hid_sel"].ToString().Trim());
                }
                else if (ddlFEETYPE.Trim() == "2")
                {
                    strSQL = string.Format("SELECT COUNT(*) FROM VW_OWEFEE_CR where (RMBCR<>0 or RMBCRTTL<>0 or USDCR<>0 or USDCRTTL<>0 or RMBDIFF<>0) " + ViewState["hid_sel"].ToString().Trim());
                }
            }
            // Covers an unknown fee type, so a query always runs.
            if (strSQL.Trim() == "")
            {
                strSQL = "SELECT COUNT(*) FROM VW_OWEFEE where 1<0";
            }


            // The table is used as returned, without GetSqlDataIndex reordering.
            DataTable dt = logDA.GetExcuteSql(strSQL).Tables[0];

            stringBuilder.Append("{");
            stringBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                stringBuilder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                userDataBuilder.Append("userdata:{");
                dataBuilder.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        userDataBuilder.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        dataBuilder.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userDataBuilder.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        dataBuilder.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                userDataBuilder.Append("}");
                dataBuilder.Append("]");
                stringBuilder.Append(userDataBuilder.ToString() + ",");
                stringBuilder.Append(dataBuilder);
                if (i == dt.Rows.Count - 1)
                {
                    stringBuilder.Append("}");
                }
                else
                {
                    stringBuilder.Append("},");
                }
            }
            stringBuilder.Append("]");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
        #endregion

        #region 获取SQL数据源索引
        /// <summary>
        /// 获取SQL数据源索引
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {

            // Returns the input table unchanged when the user has no settings record or no GID;
            // otherwise it returns a rebuilt table.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity entity = null;
            StringBuilder stringBuilder = new StringBuilder();
            // The rebuilt table has the input's first column, then only those input columns named
            // in the settings, in Index order. Example: query columns GID, bsno and RMBDR with
            // settings RMBDR at index 0 and bsno at index 1 give GID, RMBDR, bsno. Query columns
            // the settings do not name are dropped.
            DataTable iDataTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    entity = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder temp_builder = new StringBuilder();
                    //添加GID列
                    iDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // Creates one row per input row first, so the later loops can fill cells by
                    // the same row position s.
                    for (int s = 0; s < tempTable.Rows.Count; s++)
                    {
                        DataRow temp_row = iDataTable.NewRow();
                        temp_row[tempTable.Columns[0].ColumnName] = tempTable.Rows[s][tempTable.Columns[0].ColumnName].ToString();
                        iDataTable.Rows.Add(temp_row);
                    }
                    // Walks positions 0 to Count-1 as GetUserSettingJson does, so the column order
                    // matches the column list the client receives.
                    while (entity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity temp_entity in entity.Columns)
                        {
                            if (temp_entity.Index == i)
                            {
                                // Name matching is exact and starts at 1, so a setting can never
                                // match the first column. A setting whose name is absent from the
                                // query adds nothing.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(temp_entity.Name))
                                    {
                                        // Adding the same column name twice throws
                                        // DuplicateNameException, so settings with repeated names
                                        // at different indices fail here.
                                        iDataTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int s = 0; s < tempTable.Rows.Count; s++)
                                        {
                                            // A DBNull source value is skipped, which leaves the
                                            // new cell DBNull as well.
                                            if (tempTable.Rows[s][tempTable.Columns[j].ColumnName] == DBNull.Value)
                                            {
                                                continue;
                                            }
                                            // Values are copied as their string form into a column
                                            // of the source type.
                                            iDataTable.Rows[s][tempTable.Columns[j].ColumnName] = tempTable.Rows[s][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Handles only the first setting with Index i, and then moves to
                                // the next position.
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
            return iDataTable;
        }
        #endregion

        #region 获取用户自定义列表信息XML
        /// <summary>
        /// 获取用户自定义列表信息XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in the exact order that GetSettingXml reads by position, so
            // reordering or inserting elements here breaks the next read.
            XmlDocument xmlDocument = new XmlDocument();
            //根节点开始
            XmlElement nodeuser_settings = xmlDocument.CreateElement("user-settings");

            //子节点开始
            XmlElement nodeGid = xmlDocument.CreateElement("gid");
            nodeGid.InnerText = gridEntity.GID;
            nodeuser_settings.AppendChild(nodeGid);

            XmlElement nodeUserID = xmlDocument.CreateElement("userid");
            nodeUserID.InnerText = gridEntity.UserID;
            nodeuser_settings.AppendChild(nodeUserID);

            XmlElement nodeCreateTime = xmlDocument.CreateElement("create-time");
            // Uses the current culture's format; GetSettingXml parses it back with DateTime.Parse
            // under the same rule.
            nodeCreateTime.InnerText = gridEntity.CreateTime.ToString();
            nodeuser_settings.AppendChild(nodeCreateTime);

            XmlElement nodeColumns = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity temp_entity in gridEntity.Columns)
            {
                XmlElement nodeColumn = xmlDocument.CreateElement("column");
                XmlElement nodeColumnName = xmlDocument.CreateElement("name");
                nodeColumnName.InnerText = temp_entity.Name;
                nodeColumn.AppendChild(nodeColumnName);
                XmlElement nodeDescription = xmlDocument.CreateElement("description");
                nodeDescription.InnerText = temp_entity.Description;
                nodeColumn.AppendChild(nodeDescription);
                XmlElement nodeIndex = xmlDocument.CreateElement("index");
                nodeIndex.InnerText = temp_entity.Index.ToString();
                nodeColumn.AppendChild(nodeIndex);
                XmlElement nodeWidth = xmlDocument.CreateElement("width");
                nodeWidth.InnerText = temp_entity.Width.ToString();
                nodeColumn.AppendChild(nodeWidth);
                // visible is always written, so reloaded settings always take GetSettingXml's
                // optional fifth-child branch.
                XmlElement nodeVisible = xmlDocument.CreateElement("visible");
                nodeVisible.InnerText = temp_entity.VisibleState.ToString();
                nodeColumn.AppendChild(nodeVisible);
                nodeColumns.AppendChild(nodeColumn);
            }
            nodeuser_settings.AppendChild(nodeColumns);

            XmlElement nodeGroupBy = xmlDocument.CreateElement("group-by");
            nodeGroupBy.InnerText = gridEntity.GroupBy;
            nodeuser_settings.AppendChild(nodeGroupBy);

            XmlElement nodePage = xmlDocument.CreateElement("page");
            XmlElement nodePageDefault = xmlDocument.CreateElement("page-default");
            nodePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            nodePage.AppendChild(nodePageDefault);

            XmlElement nodePagePre = xmlDocument.CreateElement("page-pre");
            nodePagePre.InnerText = gridEntity.PagePreCount.ToString();
            nodePage.AppendChild(nodePagePre);
            nodeuser_settings.AppendChild(nodePage);

            // No XML declaration is added, so when the saved OuterXml is reloaded, the root is
            // ChildNodes[0] as GetSettingXml expects.
            xmlDocument.AppendChild(nodeuser_settings);
            return xmlDocument;
        }
        #endregion
    }
}
