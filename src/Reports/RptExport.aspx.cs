/*
 * Serves spreadsheet exports of reports. On the first request it copies user details from session,
 * then reads a report handle, a form name, up to six filter fragments and a GID list from the
 * query string, and calls the export method that matches the handle. The stocktake export joins
 * those fragments into one large SQL statement. It takes its column list and header row from the
 * user's saved table layout, or from a fixed default, runs the query through T_ALL_DA and streams
 * the result through ExcelDA. After a recognised handle is exported, a startup script closes the
 * browser window. The session fields are filled at the start of Page_Load, before any export
 * method reads them, so the exports rely on that order.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.Reports
{
    public partial class RptExport : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Trimmed session USERID. The stocktake export matches it against
        /// IMPORT_TableCustomize.USERID to load the user's column layout. It stays null when the
        /// session has no USERID.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Like the other session-backed fields, this is copied without trimming and stays null
        /// when its session key is absent.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string strUserCode;
        /// <summary>
        /// Runs in fixed order: session fields, then query-string values, then at most one export
        /// branch chosen by the handle. Nothing is written to the response unless a handle matches
        /// and this is not a postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is read only when present, so a missing key leaves its field null
            // instead of throwing from ToString.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["USERCODE"] != null)
            {
                strUserCode = Session["USERCODE"].ToString();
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
            // Every query value starts as an empty string. The export methods therefore never
            // receive null, and an absent parameter behaves like an empty filter.
            string strGIDs = "";
            string strHandle = "";
            string formname = "";
            string strCondition = "";
            string strCondition2 = "";
            string strCondition3 = "";
            string strCondition4 = "";
            string strCondition5 = "";
            string strCondition6 = "";
            // The handle only selects the export branch below. Formname is passed on and keys the
            // saved column layout.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["formname"] != null)
            {
                formname = Request.QueryString["formname"].ToString();
            }
            if (Request.QueryString["condition1"] != null)
            {
                UnicodeEncoding strcode = new UnicodeEncoding();
                strCondition = strcode.GetString(strcode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["condition1"].ToString())));
            }
            // Decoded the same way as condition1. The six fragments are positional, and each
            // export method decides which of them it uses and where.
            if (Request.QueryString["condition2"] != null)
            {
                UnicodeEncoding strcode = new UnicodeEncoding();
                strCondition2 = strcode.GetString(strcode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["condition2"].ToString())));
            }
            if (Request.QueryString["condition3"] != null)
            {
                UnicodeEncoding strcode = new UnicodeEncoding();
                strCondition3 = strcode.GetString(strcode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["condition3"].ToString())));
            }
            if (Request.QueryString["condition4"] != null)
            {
                UnicodeEncoding strcode = new UnicodeEncoding();
                strCondition4 = strcode.GetString(strcode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["condition4"].ToString())));
            }
            if (Request.QueryString["condition5"] != null)
            {
                UnicodeEncoding strcode = new UnicodeEncoding();
                strCondition5 = strcode.GetString(strcode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["condition5"].ToString())));
            }
            if (Request.QueryString["condition6"] != null)
            {
                UnicodeEncoding strcode = new UnicodeEncoding();
                strCondition6 = strcode.GetString(strcode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["condition6"].ToString())));
            }
            // A comma-separated list of identifiers, kept raw here. The stocktake export quotes
            // and splits it itself.
            if (Request.QueryString["gids"] != null)
            {
                strGIDs = Request.QueryString["gids"].ToString();
            }
            // Exports run only on the initial request, so a postback of this page produces no
            // file.
            if (!IsPostBack)
            {
                // The handle is trimmed and compared case-sensitively. A handle that matches no
                // branch produces neither an export nor the close script.
                if (strHandle.Trim() == "RptVwWmsStocktakeIndex")
                {
                    // The stocktake export receives gids and conditions 1 to 4; conditions 5 and 6
                    // are not passed.
                    ExcelRptVwWmsStocktakeIndex(strGIDs, strCondition, strCondition2, strCondition3, strCondition4,formname);
                    // This is registered after the export method has written to the response.
                    // Every branch uses the same key, and only one branch runs per request.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "MsRptNoTotalIndex")
                {
                    ExcelMsRptNoTotalIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "MsOpZenmerioIndex")
                {
                    ExcelMsOpZenmerioIndex(strGIDs, strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwGenlegAccitemsIndex")
                {
                    // This branch forwards all six condition fragments.
                    ExcelRptCwGenlegAccitemsIndex(strCondition, strCondition2, strCondition3,strCondition4,strCondition5,strCondition6, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwGLIndex")
                {
                    ExcelRptCwGLIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwSofpIndex")
                {
                    ExcelRptCwSofpIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwPLIndex")
                {
                    ExcelRptCwPLIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwGLDetailIndex")
                {
                    ExcelRptCwGLDetailIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "MsCwVouchersGlIndex")
                {
                    ExcelMsCwVouchersGlIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "MsCwVouchersGlIndexHJ")
                {
                    ExcelMsCwVouchersGlIndexHJ(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwVouchersGlIndex")
                {
                    // Three fragments are passed here, without gids.
                    ExcelRptCwVouchersGlIndex(strCondition, strCondition2, strCondition3, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwGLDetailColumnIndex")
                {
                    ExcelRptCwGLDetailColumnIndex(strCondition, strCondition2, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCtGenlegAccitemsIndex")
                {
                    ExcelRptCtGenlegAccitemsIndex(strCondition, strCondition2, strCondition3, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCtGenlegAccitemsMonthIndex")
                {
                    ExcelRptCtGenlegAccitemsMonthIndex(strCondition, strCondition2, strCondition3, strCondition4, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCtBankJSCheckingIndex")
                {
                    ExcelRptCtBankJSCheckingIndex(strCondition, strCondition2, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "MsCwVouchersIndex")
                {
                    // Unlike the stocktake branch, the condition comes before the GID list in this
                    // argument order.
                    ExcelMsCwVouchersIndex(strCondition, strGIDs, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptCwCfsIndex")
                {
                    ExcelRptCwCfsIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "MsCwVouchersGlChFeeIndex")
                {
                    ExcelMsCwVouchersGlChFeeIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
                else if (strHandle.Trim() == "RptChFeeInvoiceDutyFreeIndex")
                {
                    ExcelMsRptChFeeInvoiceDutyFreeIndex(strCondition, formname);
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
                }
            }
        }

        /// <summary>
        /// Builds and runs one query that reports per-receipt in, out and stock quantities plus a
        /// grand-total row. It sends the result to the browser as a tab-headed spreadsheet. Its
        /// columns come from the user's layout for formname, or from a fixed default.
        /// </summary>
        protected void ExcelRptVwWmsStocktakeIndex(string strGIDs, string strCondition, string strCondition2, string strCondition3, string strCondition4,string formname)
        {
            T_ALL_DA ALLDA = new T_ALL_DA();
            // Only conditions 1 to 3 are checked here. If all three are blank, nothing is queried
            // or written, even when condition4 or gids are set, and Page_Load still registers the
            // close script.
            if (strCondition.Trim() != "" || strCondition2.Trim() != "" || strCondition3.Trim() != "")
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Each fragment is prefixed with " and " so it can follow existing predicates.
                    // Condition1 goes into each base WHERE, conditions 2 and 4 go into the
                    // wms_out_detail subqueries, and condition3 filters derived table A.
                    strCondition = " and " + strCondition;
                }
                if (!string.IsNullOrEmpty(strCondition2))
                {
                    strCondition2 = " and " + strCondition2;
                }
                if (!string.IsNullOrEmpty(strCondition3))
                {
                    strCondition3 = " and " + strCondition3;
                }
                if (!string.IsNullOrEmpty(strCondition4))
                {
                    strCondition4 = " and " + strCondition4;
                }
                if (!string.IsNullOrEmpty(strGIDs))
                {
                    // Single quotes in the value are doubled before the list is split on commas.
                    // For example, "a,b" becomes " and GID in ('a','b')". Spaces around commas are
                    // kept, so "a, b" looks for ' b'.
                    strGIDs = " and GID in ('" + strGIDs.Trim().Replace("'", "''").Replace(",", "','") + "')";
                }
                string strPrintName = "";
                string key = "";

                //查询表头
                string isqlstr2 = "select * from IMPORT_TableCustomize where USERID='" + (strUserID ?? "").Replace("'", "''") + "' and FORMNAME='" + (formname ?? "").Replace("'", "''") + "' and hidden=0 order by DATAORDER";
                // Loads the user's visible columns for this form in DATAORDER order. USERID and
                // FORMNAME have their quotes doubled, and null becomes an empty string.
                DataSet kdsHeader2 = ALLDA.GetAllSQL(isqlstr2);
                if (kdsHeader2 != null)
                {
                    if (kdsHeader2.Tables[0].Rows.Count > 0)
                    {
                        // Each layout row adds one dataIndex to the select list and one header
                        // cell. Building both in the same loop keeps header positions aligned with
                        // columns.
                        for (int k = 0; k < kdsHeader2.Tables[0].Rows.Count; k++)
                        {
                            //表头对应的字段
                            key = key + kdsHeader2.Tables[0].Rows[k]["dataIndex"].ToString().Trim() + ",";
                            //表头
                            strPrintName = strPrintName + kdsHeader2.Tables[0].Rows[k]["header"].ToString().Trim() + "\t";
                        }
                        // Drops the trailing comma. For example, "WMSDATE,BLNO," becomes
                        // "WMSDATE,BLNO".
                        key = key.Trim().Substring(0, key.Length - 1);
                        // Trim removes the trailing tab, and the Substring then keeps the trimmed
                        // text. For example, "H1\tH2\t" (6 chars) trims to "H1\tH2" and
                        // Substring(0, 5) returns it whole.
                        strPrintName = strPrintName.Trim().Substring(0, strPrintName.Length - 1);
                    }
                }

                // Covers a null dataset, an empty layout and a layout whose dataIndex values are
                // all blank. The default lists 24 columns and 24 tab-separated headers in matching
                // order.
                if (key.Trim()=="")
                {
                    key= "WMSDATE,CUSTOMERNAME,BLNO,STORAGENAME,GOODSNAME,GOODSMODEL,hj_GOODSRKSL,hj_GOODSPFSL_OUT,hj_GOODSPFSL_MONTH,hj_GOODSSTOCK,hj_GOODSPACK,hj_GOODSPACKPFSL,hj_GOODSPACKPFSL_MONTH,hj_GOODSPACKSTOCK,CONTRACTNO,CHARGEUNIT,CUSTOMNO,GOODSGRADE,GOODSSLICE,GOODSSTANDARD,REMARK,hj_GOODSPACKACTUAL,hj_GOODSRKSLACTUAL,AREANAME";
                    strPrintName= "入库日期\t货主\t提单号\t仓库\t品名\t型号\t入库数量\t出库数量\t时间段出库数量\t库存数量\t入库件数\t出库件数\t时间段出库件数\t库存件数\t合同号\t计算单位\t备案清单号\t等级\t片数（件）\t规格\t备注\t实际件数\t实际数量\t库位";
                }


                // B is a UNION ALL of three parts: non-CBM rows from wms grouped per GID, CBM rows
                // from wms_in joined to wms through ASSOCIATEDNO, and one total row that re-sums
                // both parts (derived table C) with a constant label in GID and CUSTOMERNAME. Out
                // quantities are summed from wms_out_detail by INBSNO. Stock is in minus out; for
                // example, GOODSRKSL 100 and out 30 give hj_GOODSSTOCK 70. Key is used verbatim as
                // the outer select list, so every dataIndex must name a column of B.
                string strSQL = "select " + key + " from (select GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL from (SELECT GID, CONVERT(char(10),WMSDATE ,120) AS WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSSTANDARD, '' AS REMARK, '' as GOODSGRADE, 0 as GOODSSLICE, GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, GOODSPACKACTUAL, GOODSRKSLACTUAL, CORPID  FROM wms WHERE CHARGEUNIT <> 'CBM' AND ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + strGIDs + " GROUP BY GID,CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE UNION ALL select GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL from (SELECT i.GID, CONVERT(char(10),w.WMSDATE,120) AS WMSDATE, w.CUSTOMERNAME, w.BLNO, w.STORAGENAME, w.AREANAME, w.GOODSNAME, i.GOODSMODEL, w.ASSOCIATEDNO, w.CONTRACTNO, w.CHARGEUNIT, w.CUSTOMNO, i.GOODSGRADE, i.GOODSSLICE, i.GOODSSTANDARD, '' as REMARK, i.GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, i.GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, i.GOODSPACKACTUAL, i.GOODSRKSLACTUAL, w.CORPID  FROM wms_in AS i LEFT OUTER JOIN wms AS w ON i.ASSOCIATEDNO = w.GID WHERE i.CHARGEUNIT = 'CBM' AND i.ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + strGIDs + " GROUP BY GID,CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE UNION ALL select '总计：' as GID, '' as WMSDATE, '总计：' as CUSTOMERNAME, '' as BLNO, '' as STORAGENAME, '' as AREANAME, '' as GOODSNAME, '' as GOODSMODEL, '' as ASSOCIATEDNO, '' as CONTRACTNO, '' as CHARGEUNIT, '' as CUSTOMNO, '' as GOODSGRADE, 0 AS GOODSSLICE, '' as GOODSSTANDARD, '' AS REMARK, ISNULL(sum(hj_GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(hj_GOODSPFSL_OUT), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(hj_GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL(sum(hj_GOODSSTOCK), 0) AS hj_GOODSSTOCK, ISNULL(sum(hj_GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(hj_GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(hj_GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL(sum(hj_GOODSPACKSTOCK), 0) AS hj_GOODSPACKSTOCK, ISNULL(sum(hj_GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(hj_GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL  from (select GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL from (SELECT GID, CONVERT(char(10),WMSDATE ,120) AS WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSSTANDARD, '' AS REMARK, '' as GOODSGRADE, 0 as GOODSSLICE, GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, GOODSPACKACTUAL, GOODSRKSLACTUAL, CORPID  FROM wms WHERE CHARGEUNIT <> 'CBM' AND ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + strGIDs + " GROUP BY GID,CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE UNION ALL select GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL from (SELECT i.GID, CONVERT(char(10),w.WMSDATE ,120) AS WMSDATE, w.CUSTOMERNAME, w.BLNO, w.STORAGENAME, w.AREANAME, w.GOODSNAME, i.GOODSMODEL, w.ASSOCIATEDNO, w.CONTRACTNO, w.CHARGEUNIT, w.CUSTOMNO, i.GOODSGRADE, i.GOODSSLICE, i.GOODSSTANDARD, '' as REMARK, i.GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, i.GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, i.GOODSPACKACTUAL, i.GOODSRKSLACTUAL, w.CORPID  FROM wms_in AS i LEFT OUTER JOIN wms AS w ON i.ASSOCIATEDNO = w.GID WHERE i.CHARGEUNIT = 'CBM' AND i.ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + strGIDs + " GROUP BY GID,CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE) as C) as B  order by CUSTOMERNAME,STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, WMSDATE, BLNO";

                // Only the first table of the returned dataset is exported. A null result writes
                // nothing.
                DataSet ds = ALLDA.GetAllSQL(strSQL.Trim());
                if (ds != null)
                {
                    ExcelDA da = new ExcelDA();
                    // The header string is passed tab-separated, in the same order as the columns
                    // selected through key.
                    MemoryStream s = ExcelDA.RenderToExcel(ds.Tables[0], strPrintName.Trim());
                    // Hands the workbook stream and the current HttpContext to
                    // ExcelDA.RenderToBrowser under the file name report.xls.
                    ExcelDA.RenderToBrowser(s, Context, "report.xls");
                }
            }
        }

    }
}
