/*
 * Each export builds one SQL Server query, runs it through T_ALL_DA.GetAllSQL, and streams the
 * first result table as report.xls through ExcelDA.RenderToExcel and ExcelDA.RenderToBrowser. Some
 * methods wrap a complete SELECT passed in strCondition as a derived table. Others append raw
 * filter text to fixed views or tables, or build filters from escaped values. Header captions are
 * passed as one tab-separated string that must line up, position by position, with the
 * comma-separated select list. The page fields strUserID and strCompanyID scope the user-layout
 * and temp-table queries.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;

using System.Web;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Web.Caching;
using System.Web.Security;
using CalbeRo.EntityDA;

namespace CalbeRo.Reports
{
    public partial class RptExport : System.Web.UI.Page
    {
        /// <summary>
        /// 根据查询条件导出[总账]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCwGLIndex(string strCondition, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string colName = "";
            string colDataIndex = "";
            // Loads this user's visible column layout for the form in DATAORDER order; both values
            // pass through EscapeSqlLiteral so an embedded quote stays inside its literal.
            string sqlCustomize = "select * from IMPORT_TableCustomize where USERID='" + EscapeSqlLiteral(strUserID) + "' and FORMNAME='" + EscapeSqlLiteral(formname) + "' and hidden=0 order by DATAORDER";
            DataSet dsCustomize = da.GetAllSQL(sqlCustomize);
            if (dsCustomize != null)
            {
                // Only a non-empty layout replaces the defaults. A null dataset or zero rows
                // leaves colDataIndex empty, which selects the fixed layout further down.
                if (dsCustomize.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsCustomize.Tables[0].Rows.Count; i++)
                    {
                        // Each row appends "field," to the select list and "caption\t" to the
                        // header line, so the Nth field always matches the Nth caption.
                        colDataIndex += dsCustomize.Tables[0].Rows[i]["dataIndex"].ToString().Trim() + ",";
                        colName += dsCustomize.Tables[0].Rows[i]["header"].ToString().Trim() + "\t";
                    }
                    // Drops the trailing separator. For "LINKCODE,DR," (length 12), Trim changes
                    // nothing and Substring(0, 11) gives "LINKCODE,DR". For "A\tB\t" (length 4),
                    // Trim already removes the tab, and Substring(0, 3) keeps all of "A\tB".
                    colDataIndex = colDataIndex.Trim().Substring(0, colDataIndex.Length - 1);
                    colName = colName.Trim().Substring(0, colName.Length - 1);
                }
            }
            // Fallback general-ledger layout: eight captions and eight fields in the same order.
            if (colDataIndex.Trim()=="")
            {
                colName = "科目代码\t科目名称\t会计期间\t摘要\t借方\t贷方\t方向\t余额";
                colDataIndex = "LINKCODE,LINKNAME,ACCDATE,EXPLAN,DR,CR,DC,BLC";
            }
            // strCondition must be a full SELECT; it becomes derived table y. Literal "%2B"
            // sequences are turned back into "+". EXPLAN2 is only sorted on, so the inner query
            // must expose it even though it is not exported.
            string source = "select " + colDataIndex + " from (" + strCondition.Replace("%2B", "+") + ") as y order by LINKCODE,ACCDATE,EXPLAN2";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                // The caption string is the tab-separated header; a caption count that differs
                // from the column count misaligns the sheet.
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                // Every export in this class sends the same file name, report.xls.
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 金蝶根据查询条件导出[财务报表][资产负债表]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCwSofpIndex(string strCondition, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string colName = "";
            string colDataIndex = "";

            // Fixed two-sided balance-sheet layout: asset columns first, then the
            // liabilities/equity side with fields suffixed 2. User layouts are not consulted here.
            colName = "行号\t会计期间\t资产\t行次\t期末余额\t年初余额\t[负债和所有者权益（或股东权益）]\t行次2\t期末余额2\t年初余额2";
            colDataIndex = "LINENUM,ACCDATE,ACCTYPE,LINENUM1,QTYLASTBLC,QTYYEARBLC,ACCTYPE2,LINENUM2,QTYLASTBLC2,QTYYEARBLC2";

            // strCondition is used verbatim as derived table a, with no "%2B" restoration. Sorting
            // on LINENUM keeps statement line order.
            string source = "select " + colDataIndex + " from (" + strCondition + ") as a order by LINENUM";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }
        /// <summary>
        /// 金蝶根据查询条件导出[财务报表][利润表]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCwPLIndex(string strCondition, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string colName = "";
            string colDataIndex = "";

            // Fixed profit-statement layout: current-month amount (QTYBLC) and year-to-date amount
            // (QTYLASTBLC) per line.
            colName = "会计期间\t项目\t行次\t本月金额\t本年累计金额";
            colDataIndex = "ACCDATE,ACCTYPE,LINENUM,QTYBLC,QTYLASTBLC";

            string source = "select " + colDataIndex + " from (" + strCondition + ") as a order by LINENUM";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 金蝶根据查询条件导出[账簿-总账]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCwGLDetailIndex(string strCondition, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            // The whole query comes from strCondition; only "%2B" is restored to "+" before it
            // runs unchanged.
            strCondition = strCondition.Replace("%2B", "+");
            DataSet ds = da.GetAllSQL(strCondition.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                // An empty header string is passed, so no captions are supplied here.
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], "");
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        #region 财务记录

        /// <summary>
        /// 金蝶根据查询条件导出[凭证汇总]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelMsCwVouchersGlIndex(string strCondition, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string colName = "";
            string colDataIndex = "";
            colName = "日期\t凭证字\t凭证号\t摘要\t会计科目\t借方金额\t贷方金额\t制单人\t审核人";
            colDataIndex = "VOUDATE,VKNO,VOUNO,EXPLAN,ACCALL,AMTDR,AMTCR,PREPARED,CHECKED";

            // Reads voucher lines from the view, excluding deleted ones. strCondition is appended
            // after " and " as raw SQL, so it must be a complete boolean expression without a
            // leading AND.
            string source = "SELECT " + colDataIndex + " from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0";
            if (!string.IsNullOrEmpty(strCondition))
            {
                source = source + " and " + strCondition;
            }
            // Sorts by voucher word, then voucher number as an integer (so 10 follows 9, not 1),
            // newest first, then date descending, then ITEMNO for line order inside a voucher.
            // Converting VOUNO fails if it holds non-numeric text.
            source += " order by VKNO,convert(INT,VOUNO) desc,VOUDATE desc,ITEMNO";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }
        /// <summary>
        /// 金蝶根据查询条件导出[凭证汇总][合计]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelMsCwVouchersGlIndexHJ(string strCondition, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string colName = "";
            string colDataIndex = "";
            colName = "日期\t凭证字\t凭证号\t本位币借方\t本位币贷方\t外币借方\t外币贷方\t综合本位币借方\t综合本位币贷方\t制单人\t审核人";
            // Per-voucher totals. AMTDR/AMTCR sum only RMB lines, FCYDR/FCYCR sum foreign amounts,
            // and QTYDR/QTYCR sum all lines. Example: an RMB line with debit 100 plus a non-RMB
            // line with base debit 700 gives AMTDR 100 and QTYDR 800.
            colDataIndex = "VOUDATE,VKNO,VOUNO,SUM(case when FCYNO='RMB' THEN AMTDR ELSE 0 END) as AMTDR,SUM(case when FCYNO='RMB' THEN AMTCR ELSE 0 END) as AMTCR,SUM(FCYDR) as FCYDR,SUM(FCYCR) as FCYCR,SUM(AMTDR) as QTYDR,SUM(AMTCR) as QTYCR,PREPARED,CHECKED";

            string source = "SELECT " + colDataIndex + " from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0";
            if (!string.IsNullOrEmpty(strCondition))
            {
                source = source + " and " + strCondition;
            }
            // Every non-aggregated column in colDataIndex must also appear in this GROUP BY, or
            // SQL Server rejects the query. ITEMNO drops out of the sort because lines are
            // collapsed.
            source += " GROUP BY VOUDATE,VKNO,VOUNO,PREPARED,CHECKED";
            source += " order by VKNO,convert(INT,VOUNO) desc,VOUDATE desc";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }
        #endregion

        #region 财务报表
        /// <summary>
        /// 根据查询条件导出[财务报表][余额表（三栏式明细表）]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCwVouchersGlIndex(string strCondition, string strCondition2, string strCondition3, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string colName = "科目代码\t科目名称\t借方金额\t贷方金额";
            string colDataIndex = "ACCID,ACCNAME,DR,CR";

            // Reads rows written to the report temp table for this user and company. The
            // parenthesis always matches the 合计： totals row. strCondition2 is inserted raw and
            // must be empty or continue the expression, e.g. " or ACCID like '1001%'" gives
            // (ACCID='合计：' or ACCID like '1001%').
            string source = "SELECT " + colDataIndex + " from cw_vouitems_gl_rpt_temp WITH(NOLOCK) where CREATEUSER='" + EscapeSqlLiteral(strUserID) + "' and CORPID='" + EscapeSqlLiteral(strCompanyID) + "' and (ACCID='合计：'" + strCondition2 + ") order by ACCID,ACCNAME";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 根据查询条件导出[[财务报表][科目余额]]
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCwGLDetailColumnIndex(string strCondition, string strCondition2, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            // strCondition2 adds extra columns and must start with a comma. Example: ",[部门（一）]"
            // becomes header text "\t部门（一）" here and select text ",[部门一]" below, so the inner
            // query must expose the column name without full-width parentheses.
            string colName = "日期\t凭证字\t凭证号\t摘要\t借方\t贷方\t方向\t余额" + strCondition2.Replace("[", "").Replace("]", "").Replace(",", "\t");
            string colDataIndex = "VOUDATE,VKNO,VOUNO,EXPLAN,DR,CR,DC,BLC" + strCondition2.Replace("（", "").Replace("）", "");

            // strCondition is the inner query y; the sort puts rows in date order, then EXPLAN2,
            // then by voucher.
            string source = "select " + colDataIndex + " from (" + strCondition + ") as y order by VOUDATE,EXPLAN2,VKNO,VOUNO";
            DataSet ds = da.GetAllSQL(source.Trim());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], colName.Trim());
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 金蝶根据查询条件导出[财务报表][客户/供应商-日报表]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCtGenlegAccitemsIndex(string strCondition, string strCondition2, string strCondition3, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string strStartGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            string ystrWhere = "";
            string zstrWhere = "";
            // All three values are quoted into literals below, so their single quotes are doubled
            // first.
            strCondition = EscapeSqlLiteral(strCondition);
            strCondition2 = EscapeSqlLiteral(strCondition2);
            strCondition3 = EscapeSqlLiteral(strCondition3);
            // ystrWhere filters ledger rows in ct_genleg_accitems, while zstrWhere filters the
            // ct_bank_journal counts. The date is matched as text against YEAR, MONTH and DAY
            // joined with '-', so it must be written exactly as that concatenation.
            if (!string.IsNullOrEmpty(strCondition))
            {
                ystrWhere = ystrWhere + " and ([YEAR]+'-'+[MONTH]+'-'+[DAY])='" + strCondition + "'";
                zstrWhere = zstrWhere + " and VOUDATE='" + strCondition + "'";
            }
            if (!string.IsNullOrEmpty(strCondition2))
            {
                // The text "undefined" is treated like an empty account code: no account filter is
                // added.
                if (strCondition2 != "undefined")
                {
                    // SUBSTRING(...,1,4) takes the year from the date text, so the account code is
                    // resolved against that year's rows in cw_accitems_gl.
                    ystrWhere = ystrWhere + " and LINKGID in (select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + strCondition + "',1,4) and ACCID='" + strCondition2 + "')";
                }
            }
            // The currency limits both queries: CURRENCY on ledger rows and FCYNO on journal rows.
            if (!string.IsNullOrEmpty(strCondition3))
            {
                ystrWhere = ystrWhere + " and CURRENCY='" + strCondition3 + "'";
                zstrWhere = zstrWhere + " and FCYNO='" + strCondition3 + "'";
            }
            StringBuilder source = new StringBuilder();
            // RMB gets base-currency columns only. Any other value, including empty, gets paired
            // original-currency and base-currency columns. Captions come from these aliases, and
            // the header argument further down is empty.
            if (strCondition3 == "RMB")
            {
                // Both DC and DC2 are aliased 方向: the first is the direction of the previous
                // balance, the second the direction of the current balance.
                source.Append("select LINKCODE as 科目代码,LINKNAME as 科目名称,DC as 方向,QTYYEARBLC as 昨日余额,QTYDR as 今日借方,QTYCR as 今日贷方,DC2 as 方向,QTYLASTBLC as 今日余额,iDR as 借方笔数,iCR as 贷方笔数 from (");
            }
            else
            {
                source.Append("select LINKCODE as [科目代码],LINKNAME as [科目名称],DC as 方向,FCYYEARBLC as [昨日余额（原币）],QTYYEARBLC as [昨日余额（本位币）],FCYDR as [今日借方（原币）],QTYDR as [今日借方（本位币）],FCYCR as [今日贷方（原币）],QTYCR as [今日贷方（本位币）],DC2 as [方向],FCYLASTBLC as [今日余额（原币）],QTYLASTBLC as [今日余额（本位币）],iDR as [借方笔数],iCR as [贷方笔数] from (");
            }
            source.Append("select [GID],[YEAR],[MONTH],[DAY],[LINKGID],[CURRENCY],[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR]");
            // Balances are exported as absolute values, and their sign moves into DC/DC2. Those
            // CASE tests read the unmodified columns, so QTYLASTBLC -250 is shown as 250 with DC2
            // '贷'. Foreign-currency directions also follow the QTY sign.
            source.Append(",[AMTLASTBLC]=(case when AMTLASTBLC<0 then (0-AMTLASTBLC) else AMTLASTBLC end)");
            source.Append(",[FCYYEARDR],[FCYYEARCR]");
            source.Append(",[FCYYEARBLC]=(case when FCYYEARBLC<0 then (0-FCYYEARBLC) else FCYYEARBLC end)");
            source.Append(",[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR]");
            source.Append(",[FCYLASTBLC]=(case when FCYLASTBLC<0 then (0-FCYLASTBLC) else FCYLASTBLC end)");
            source.Append(",[QTYYEARDR],[QTYYEARCR]");
            source.Append(",[QTYYEARBLC]=(case when QTYYEARBLC<0 then (0-QTYYEARBLC) else QTYYEARBLC end)");
            source.Append(",[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR]");
            source.Append(",[QTYLASTBLC]=(case when QTYLASTBLC<0 then (0-QTYLASTBLC) else QTYLASTBLC end)");
            // Account code and name are looked up per row with TOP 1 from cw_accitems_gl by
            // LINKGID.
            source.Append(",[IsInitialEntry],[CORPID],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ACCDATE],[STARTGID],LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=ct_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_genleg_accitems.LINKGID),DC=(CASE WHEN QTYYEARBLC<0 THEN '贷' ELSE '借' END),DC2=(CASE WHEN QTYLASTBLC<0 THEN '贷' ELSE '借' END)");
            // iDR and iCR count journal entries on the account with a nonzero debit or credit,
            // filtered by the same date and currency as zstrWhere.
            source.Append(",iDR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE DR<>0 AND ACCGID=ct_genleg_accitems.LINKGID" + zstrWhere + ")" + ",iCR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE CR<>0 AND ACCGID=ct_genleg_accitems.LINKGID" + zstrWhere + ")");
            // "1=1" lets every ystrWhere clause begin with " and", including when none are added.
            source.Append(" from ct_genleg_accitems where 1=1" + ystrWhere);
            source.Append(") as ls order by LINKCODE");
            DataSet ds = da.GetAllSQL(source.ToString());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], "");
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 金蝶根据查询条件导出[财务报表][客户/供应商-月报表]查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="formname">视图名称</param>
        protected void ExcelRptCtGenlegAccitemsMonthIndex(string strCondition, string strCondition2, string strCondition3, string strCondition4, string formname)
        {
            T_ALL_DA da = new T_ALL_DA();
            string strStartGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            string strWhere = "";
            strCondition = EscapeSqlLiteral(strCondition);
            strCondition2 = EscapeSqlLiteral(strCondition2);
            strCondition3 = EscapeSqlLiteral(strCondition3);
            strCondition4 = EscapeSqlLiteral(strCondition4);
            // strCondition and strCondition2 are the inclusive start and end periods, compared as
            // text against YEAR and MONTH joined with '-'. Text order matches period order only
            // when both parts have a fixed width.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strWhere = strWhere + " and ([YEAR]+'-'+[MONTH])>='" + strCondition + "'";
            }
            if (!string.IsNullOrEmpty(strCondition2))
            {
                strWhere = strWhere + " and ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "'";
            }
            if (!string.IsNullOrEmpty(strCondition3))
            {
                if (strCondition3 != "undefined")
                {
                    // The account code is resolved against the year taken from the start period.
                    strWhere = strWhere + " and LINKGID in (select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + strCondition + "',1,4) and ACCID='" + strCondition3 + "')";
                }
            }
            if (!string.IsNullOrEmpty(strCondition4))
            {
                strWhere = strWhere + " and CURRENCY='" + strCondition4 + "'";
            }
            StringBuilder source = new StringBuilder();
            if (strCondition4 == "RMB")
            {
                source.Append("select LINKCODE as 科目代码,LINKNAME as 科目名称,DC as 方向,QTYYEARBLC as 期初余额,QTYDR as 本期借方,QTYCR as 本期贷方,DC2 as 方向,QTYLASTBLC as 期末余额,iDR as 借方笔数,iCR as 贷方笔数 from (");
            }
            else
            {
                source.Append("select LINKCODE as [科目代码],LINKNAME as [科目名称],DC as 方向,FCYYEARBLC as [期初余额（原币）],QTYYEARBLC as [期初余额（本位币）],FCYDR as [本期借方（原币）],QTYDR as [本期借方（本位币）],FCYCR as [本期贷方（原币）],QTYCR as [本期贷方（本位币）],DC2 as [方向],FCYLASTBLC as [期末余额（原币）],QTYLASTBLC as [期末余额（本位币）],iDR as [借方笔数],iCR as [贷方笔数] from (");
            }
            // Outer level b: newid() gives each output row a new GID. Absolute-value balances and
            // DC/DC2 follow the same rules as the daily export.
            source.Append("SELECT newid() as GID,[LINKGID],[CURRENCY]");
            source.Append(",LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=b.LINKGID)");
            source.Append(",LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=b.LINKGID)");
            source.Append(",[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR]");
            source.Append(",[AMTLASTBLC]=(case when AMTLASTBLC<0 then (0-AMTLASTBLC) else AMTLASTBLC end)");
            source.Append(",[FCYYEARDR],[FCYYEARCR]");
            source.Append(",[FCYYEARBLC]=(case when FCYYEARBLC<0 then (0-FCYYEARBLC) else FCYYEARBLC end)");
            source.Append(",[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR]");
            source.Append(",[FCYLASTBLC]=(case when FCYLASTBLC<0 then (0-FCYLASTBLC) else FCYLASTBLC end)");
            source.Append(",[QTYYEARDR],[QTYYEARCR]");
            source.Append(",[QTYYEARBLC]=(case when QTYYEARBLC<0 then (0-QTYYEARBLC) else QTYYEARBLC end)");
            source.Append(",[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR]");
            source.Append(",[QTYLASTBLC]=(case when QTYLASTBLC<0 then (0-QTYLASTBLC) else QTYLASTBLC end)");
            source.Append(",DC=(CASE WHEN QTYYEARBLC<0 THEN '贷' ELSE '借' END)");
            source.Append(",DC2=(CASE WHEN QTYLASTBLC<0 THEN '贷' ELSE '借' END)");

            // The journal counts always filter on FCYNO = strCondition4, so an empty currency
            // matches only entries with an empty FCYNO.
            source.Append(",iDR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE DR<>0 AND ACCGID=b.LINKGID and ACCDATE>='" + strCondition + "' and ACCDATE<='" + strCondition2 + "' and FCYNO='" + strCondition4 + "')");
            source.Append(",iCR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE CR<>0 AND ACCGID=b.LINKGID and ACCDATE>='" + strCondition + "' and ACCDATE<='" + strCondition2 + "' and FCYNO='" + strCondition4 + "') ");

            source.Append(" from ");
            source.Append(" (");
            // Inner level a: one row per LINKGID, CURRENCY and STARTGID. Period movements are
            // summed, opening values come from the first day in the start month, and closing
            // values come from the latest row at or before the end month.
            source.Append(" select [LINKGID],[CURRENCY]");

            // TOP 1 ordered by DAY picks the earliest row of exactly the start month. With no row
            // in that month the value is NULL, and DC then falls to '借' because NULL<0 is not
            // true.
            source.Append(",[AMTYEARDR]=(select top 1 [AMTYEARDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",[AMTYEARCR]=(select top 1 [AMTYEARCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",[AMTYEARBLC]=(select top 1 [AMTYEARBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            // ISNULL turns a SUM over only-NULL values into 0 instead of NULL.
            source.Append(",ISNULL(sum([AMTDR]),0) as [AMTDR]");
            source.Append(",ISNULL(sum([AMTCR]),0) as [AMTCR]");
            source.Append(",ISNULL(sum([AMTBLC]),0) as [AMTBLC]");
            // Closing values take the newest row by YEAR, MONTH and DAY descending among periods
            // up to strCondition2, so a month without activity reuses the last earlier balance.
            source.Append(",[AMTLASTDR]=(select top 1 [AMTLASTDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            source.Append(",[AMTLASTCR]=(select top 1 [AMTLASTCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            source.Append(",[AMTLASTBLC]=(select top 1 [AMTLASTBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");

            source.Append(",[FCYYEARDR]=(select top 1 [FCYYEARDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",[FCYYEARCR]=(select top 1 [FCYYEARCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",[FCYYEARBLC]=(select top 1 [FCYYEARBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",ISNULL(sum([FCYDR]),0) as [FCYDR]");
            source.Append(",ISNULL(sum([FCYCR]),0) as [FCYCR]");
            source.Append(",ISNULL(sum([FCYBLC]),0) as [FCYBLC]");
            source.Append(",[FCYLASTDR]=(select top 1 [FCYLASTDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            source.Append(",[FCYLASTCR]=(select top 1 [FCYLASTCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            source.Append(",[FCYLASTBLC]=(select top 1 [FCYLASTBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");

            source.Append(",[QTYYEARDR]=(select top 1 [QTYYEARDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",[QTYYEARCR]=(select top 1 [QTYYEARCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",[QTYYEARBLC]=(select top 1 [QTYYEARBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + strCondition + "' and CURRENCY='" + strCondition4 + "' ORDER BY [DAY])");
            source.Append(",ISNULL(sum([QTYDR]),0) as [QTYDR]");
            source.Append(",ISNULL(sum([QTYCR]),0) as [QTYCR]");
            source.Append(",ISNULL(sum([QTYBLC]),0) as [QTYBLC]");
            source.Append(",[QTYLASTDR]=(select top 1 [QTYLASTDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            source.Append(",[QTYLASTCR]=(select top 1 [QTYLASTCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            source.Append(",[QTYLASTBLC]=(select top 1 [QTYLASTBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + strCondition2 + "' and CURRENCY='" + strCondition4 + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");

            source.Append(" from ct_genleg_accitems as a");
            source.Append(" where 1=1 " + strWhere);
            // STARTGID is part of the grouping, so one account and currency under two STARTGID
            // values produces two output rows.
            source.Append(" GROUP BY [LINKGID],[CURRENCY],[STARTGID]");
            source.Append(") as b");
            source.Append(") as ls order by LINKCODE");
            DataSet ds = da.GetAllSQL(source.ToString());
            if (ds != null)
            {
                ExcelDA excel = new ExcelDA();
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], "");
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the text stays one SQL string literal when wrapped in
            // quotes; e.g. a'b becomes a''b. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
