/*
 * Produces two Excel downloads from SQL queries. One is a per-business fee summary with a second
 * set of rows labelled 总计. The other is a list of master business records with their debit and
 * credit fee status. Both methods first read the user's saved column layout for the named form
 * from IMPORT_TableCustomize. The dataIndex values become the SELECT column list and the header
 * values become the tab-separated captions, with a fixed default pair used when no layout rows
 * exist. The rows are then fetched through T_ALL_DA.GetAllSQL, rendered by ExcelDA.RenderToExcel
 * and streamed to the response as report.xls.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpZenmerio;

namespace CalbeRo.Reports
{
    public partial class RptExport : System.Web.UI.Page
    {
        /// <summary>
        /// Exports the fee summary. strCondition is a raw SQL predicate placed after Where 1=1 and,
        /// on columns of CH_FEE F and V_OP_BILL B. When the trimmed condition is empty, nothing is
        /// queried and nothing is written to the response.
        /// </summary>
        protected void ExcelMsRptNoTotalIndex(string strCondition, string formname)
        {
            T_ALL_DA t_All_ALLDA = new T_ALL_DA();
            if (strCondition.Trim() != "")
            {
                string strFiled = "";
                string strOrderFiled = "";

                // Only visible layout columns (hidden=0) are read, in DATAORDER order, so the
                // column order and the header order come from the same rows and stay aligned.
                string strFiledSql = "select * from IMPORT_TableCustomize where USERID='" + (strUserID ?? "").Replace("'", "''") + "' and FORMNAME='" + (formname ?? "").Replace("'", "''") + "' and hidden=0 order by DATAORDER";

                DataSet ds = t_All_ALLDA.GetAllSQL(strFiledSql);
                // With a null DataSet or no layout rows, both lists stay empty and the default
                // columns below are used.
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // Each layout row appends its dataIndex plus a comma to the column
                            // list and its header plus a tab to the caption list. For example, two
                            // rows give "A,B," and "H1\tH2\t".
                            strOrderFiled += ds.Tables[0].Rows[i]["dataIndex"].ToString().Trim() + ",";
                            strFiled += ds.Tables[0].Rows[i]["header"].ToString().Trim() + "\t";
                        }
                        // Drops the trailing separator. For "A,B,", Trim changes nothing and
                        // Substring(0, 4 - 1) gives "A,B". For "H1\tH2\t", Trim already removes
                        // the final tab, and Substring(0, 6 - 1) keeps the whole five-character
                        // "H1\tH2".
                        strOrderFiled = strOrderFiled.Trim().Substring(0, strOrderFiled.Length - 1);
                        strFiled = strFiled.Trim().Substring(0, strFiled.Length - 1);
                    }
                }

                if (strOrderFiled.Trim() == "")
                {
                    // Default column list used when the user has no visible layout. Each name must
                    // exist in the inner query's output, and the default headers below follow it
                    // one for one in the same order.
                    strOrderFiled = "CUSTNAME,OPLBNAME,BSTYPE,OPDATE,CUSTOMDATE,CUSTOMERNAME,CUSTNO, ENTERP,MBLNO,HBLNO,ETD,VESSEL,VOYNO,SALE,OP,PORTLOAD,PORTDISCHARGE,ACCDATE,CARRIER,BSSOURCE,TEU, KGS, GOODSNAME, RMBDR,STLRMBDR, BALRMBDR,USDDR,STLUSDDR, BALUSDDR, OTDR, STLOTDR,BALOTDR,TTLDR, STLTTLDR,BALTTLDR,RMBCR,STLRMBCR,BALRMBCR,USDCR,STLUSDCR,BALUSDCR,OTCR,STLOTCR,BALOTCR,TTLCR,STLTTLCR,BALTTLCR";
                    strFiled = "结算客户\t业务类型\t运输类型\t业务日期\t报关日期\t委托单位\t委托编号\t经营单位\t主提单号\t分提单号\t开船日期\t船名\t航次\t业务员\t操作\t起运港\t目的港\t会计期间\t船公司\t业务来源\tTEU\tKGS\tGOODSNAME\tRMB应收\tRMB已收\tRMB未收\tUSD应收\tUSD已收\tUSD未收\t其他币别应收\t其他币别已收\t其他币别未收\t合计应收\t合计已收\t合计未收\tRMB应付\tRMB已付\tRMB未付\tUSD应付\tUSD已付\tUSD未付\t其他币别应付\t其他币别已付\t其他币别未付\t合计应付\t合计已付\t合计未付";
                }
                
                // The first branch groups fees by business and fee customer. FEETYPE 1 sums into
                // the DR columns and FEETYPE 2 into the CR columns. Each is split into RMB, USD
                // and all other currencies as amount, settled, and amount minus settled, while the
                // TTL columns multiply by EXCHANGERATE. For example, one FEETYPE 1 USD fee of 100
                // with 40 settled at rate 7 gives USDDR 100, STLUSDDR 40, BALUSDDR 60, TTLDR 700,
                // STLTTLDR 280 and BALTTLDR 420. Dates equal to the 1900-01-01 placeholder become
                // empty, and other dates are formatted with style 23 as yyyy-mm-dd. The UNION ALL
                // branch sums those same rows again and labels them 总计. It groups by the business
                // columns without the fee customer, so it yields one such row per business group.
                // strCondition appears in both branches, so both see the same filter.
                string strListSql = "select " + strOrderFiled + " from (SELECT B.BSNO,F.CUSTOMERNAME AS CUSTNAME,B.OPLBNAME, B.BSTYPE,case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE,B.CUSTOMERNAME, B.CUSTNO,B.ENTERP, B.MBLNO, B.HBLNO,case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD,B.VESSEL, B.VOYNO,B.SALE, B.OP,B.PORTLOAD, B.PORTDISCHARGE,B.ACCDATE,B.CARRIER, B.BSSOURCE,B.TEU,B.KGS,B.GOODSNAME,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR FROM CH_FEE F  INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)   Where 1=1 and " + strCondition + " GROUP BY B.BSNO,F.CUSTOMERNAME,B.OPLBNAME, B.BSTYPE,B.OPDATE,B.CUSTOMDATE,B.CUSTOMERNAME, B.CUSTNO,B.ENTERP, B.MBLNO, B.HBLNO,B.ETD,B.VESSEL, B.VOYNO,B.SALE, B.OP,B.PORTLOAD, B.PORTDISCHARGE,B.ACCDATE,B.CARRIER, B.BSSOURCE,B.TEU,B.KGS,B.GOODSNAME " +
 " UNION ALL SELECT '总计' AS BSNO,'总计' AS CUSTNAME,'' OPLBNAME, '' BSTYPE,'' as OPDATE,'' as CUSTOMDATE,'' CUSTOMERNAME, '' CUSTNO,'' ENTERP, '' MBLNO, '' HBLNO,'' as ETD,'' VESSEL, '' VOYNO,'' SALE, '' OP,'' PORTLOAD, '' PORTDISCHARGE,'' ACCDATE,'' CARRIER, '' BSSOURCE,SUM(TEU) AS TEU,SUM(KGS) AS KGS,'' GOODSNAME,sum(RMBDR) AS RMBDR,SUM(STLRMBDR) AS STLRMBDR,SUM(BALRMBDR) AS BALRMBDR,SUM(USDDR) AS USDDR,SUM(STLUSDDR) AS STLUSDDR,SUM(BALUSDDR) AS BALUSDDR,SUM(OTDR) AS OTDR,SUM(STLOTDR) AS STLOTDR,SUM(BALOTDR) AS BALOTDR,SUM(TTLDR) AS TTLDR,SUM(STLTTLDR) AS STLTTLDR,SUM(BALTTLDR) AS BALTTLDR,SUM(RMBCR) AS RMBCR,SUM(STLRMBCR) AS STLRMBCR,SUM(BALRMBCR) AS BALRMBCR,SUM(USDCR) AS USDCR,SUM(STLUSDCR) AS STLUSDCR,SUM(BALUSDCR) AS BALUSDCR,SUM(OTCR) AS OTCR,SUM(STLOTCR) AS STLOTCR,SUM(BALOTCR) AS BALOTCR,SUM(TTLCR) AS TTLCR,SUM(STLTTLCR) AS STLTTLCR,SUM(BALTTLCR) AS BALTTLCR FROM (SELECT B.BSNO,F.CUSTOMERNAME AS CUSTNAME,B.OPLBNAME, B.BSTYPE,case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE,B.CUSTOMERNAME, B.CUSTNO,B.ENTERP, B.MBLNO, B.HBLNO,case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD,B.VESSEL, B.VOYNO,B.SALE, B.OP,B.PORTLOAD, B.PORTDISCHARGE,B.ACCDATE,B.CARRIER, B.BSSOURCE,B.TEU,B.KGS,B.GOODSNAME,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLCR,isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR FROM CH_FEE F  INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)   Where 1=1 and " + strCondition + " GROUP BY B.BSNO,F.CUSTOMERNAME,B.OPLBNAME, B.BSTYPE,B.OPDATE,B.CUSTOMDATE,B.CUSTOMERNAME, B.CUSTNO,B.ENTERP, B.MBLNO, B.HBLNO,B.ETD,B.VESSEL, B.VOYNO,B.SALE, B.OP,B.PORTLOAD, B.PORTDISCHARGE,B.ACCDATE,B.CARRIER, B.BSSOURCE,B.TEU,B.KGS,B.GOODSNAME  ) AS X GROUP BY BSNO,CUSTOMERNAME,OPLBNAME, BSTYPE,OPDATE,CUSTOMDATE,CUSTOMERNAME, CUSTNO,ENTERP, MBLNO, HBLNO,ETD,VESSEL, VOYNO,SALE, OP,PORTLOAD, PORTDISCHARGE,ACCDATE,CARRIER, BSSOURCE,GOODSNAME) AS Z ";
                // The outer select over Z keeps only the chosen columns. No ORDER BY is applied,
                // so the order of detail rows and 总计 rows is left to the database.
                DataSet ds1 = t_All_ALLDA.GetAllSQL(strListSql.Trim());
                if (ds1 != null)
                {
                    ExcelDA excelda = new ExcelDA();
                    // Passes the first result table together with the tab-separated header string.
                    // If the query returns no DataSet, no file is sent.
                    MemoryStream ms = ExcelDA.RenderToExcel(ds1.Tables[0], strFiled.Trim());
                    ExcelDA.RenderToBrowser(ms, Context, "report.xls");
                }
            }
        }
        /// <summary>
        /// Exports master business records from VW_OP_ZENMERIO for the given form layout. The
        /// condition and the user's range predicate are applied through an EXISTS over rows of the
        /// same view.
        /// </summary>
        protected void ExcelMsOpZenmerioIndex(string strGIDs, string strCondition, string formname)
        {
            T_ALL_DA t_ALLDA = new T_ALL_DA();
            // A non-empty condition gets a leading and, so it can be appended directly after the
            // MASTERNO comparison in the EXISTS clause below.
            if (!string.IsNullOrEmpty(strCondition)) strCondition = " and " + strCondition;
            if (!string.IsNullOrEmpty(strGIDs)) strGIDs = " and GID in ('" + strGIDs.Trim().Replace(",", "','") + "')";
            // Asks MsOpZenmerioDAL for an extra predicate built from the user ID, user code and
            // company ID for the index view. An empty result adds no further restriction.
            string shipperSql = MsOpZenmerioDAL.GetRangDAStr("index",strUserID,strUserCode,strCompanyID);
            if (!string.IsNullOrEmpty(shipperSql))
            {
                // When a condition is present, the range predicate is joined to it with a second
                // and. Otherwise the predicate becomes the whole condition text.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + shipperSql;
                }
                else
                {
                    strCondition = shipperSql;
                }
            }
            StringBuilder sbWhere = new StringBuilder();
            sbWhere.Append("SELECT *");
            // FENPIAO is a constant 0 column, so the layout can list it even though it carries no
            // data.
            sbWhere.Append(",0 as FENPIAO  ");//发票
            // The debit and credit status columns come from database functions evaluated per BSNO
            // of each returned row.
            sbWhere.Append(",dbo.F_GetBillDrFeeStatus(VW_OP_ZENMERIO.BSNO) DRFEESTATUS");//借方
            sbWhere.Append(",dbo.F_GetBillCrFeeStatus(VW_OP_ZENMERIO.BSNO) CRFEESTATUS");//贷方
            // Keeps only rows whose MASTERNO equals their own BSNO, which are the master records,
            // and excludes BSNO values starting with topseailcl.
            sbWhere.Append(" from VW_OP_ZENMERIO where MASTERNO=BSNO and BSNO not like 'topseailcl%'");

            if (! string.IsNullOrEmpty(strCondition))
            {
                // A master is kept when at least one row of the view that names it as MASTERNO
                // satisfies the condition. A master row itself qualifies too, because its MASTERNO
                // equals its BSNO.
                sbWhere.Append(" AND EXISTS ( select 1 from VW_OP_ZENMERIO B WHERE VW_OP_ZENMERIO.BSNO=B.MASTERNO " + strCondition + " )");
            }

            string strFiled = "";
            string strOrderFiled = "";
            
            // Reads the visible layout columns for this user and form, in DATAORDER order, the
            // same way as the fee export.
            string strFiledSql = "select * from IMPORT_TableCustomize where USERID='" + (strUserID ?? "").Replace("'", "''") + "' and FORMNAME='" + (formname ?? "").Replace("'", "''") + "' and hidden=0 order by DATAORDER";

            DataSet ds = t_ALLDA.GetAllSQL(strFiledSql);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        strOrderFiled += ds.Tables[0].Rows[i]["dataIndex"].ToString().Trim() + ",";
                        strFiled += ds.Tables[0].Rows[i]["header"].ToString().Trim() + "\t";
                    }
                    // Drops the trailing comma from the column list and the trailing tab from the
                    // headers, using the same Trim and Substring rule as the fee export.
                    strOrderFiled = strOrderFiled.Trim().Substring(0, strOrderFiled.Length - 1);
                    strFiled = strFiled.Trim().Substring(0, strFiled.Length - 1);
                }
            }

            if (strOrderFiled.Trim() == "")
            {
                // Default columns when no layout rows exist. The defaults pair one to one, in
                // order, with the header captions on the next line.
                strOrderFiled = " BSSTATUSREF,FEESTATUSREF,BSTYPE,WMSTYPE,OPSTATUS,ETD,MBLNO,CUSTOMERNAME,TRADETYPE,BSDATE,CONTRACTNO,GOODSNAME,NUMBERPLATE,PKGS,KGS,NETWEIGHT,CNTRTOTAL,ORDERTYPE,CUSTNO,HBLNO,ACCDATE,BSSOURCE,BSSOURCEDETAIL,INPUTBY,CREATETIME,OP,SALE,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,OTCNTR,TEU,COUNTRYOFORIGIN,UNITS,BALES,CUSTOMSER,CUSTOMNO,CUSTOMDATE,INSPECTION,INSPECTIONNO,INSPECTIONDATE,KINDPKGS,CBM,CARRIER,TRUCKER,VOUNO,FBP,BMDDATE,MDTDATE,TRADINGAGENCY,GOODSTYPENAME,SHOWNAME,EMAIL,TEL,FAX,TARRIFSPAIEDTIEM,APPROVENO,UPDATETIME,IMPORTVALUE,UNITPRICE,BLTYPE ";
                strFiled = "业务状态\t费用状态\t委托单类型\t仓储类型\t状态管理\t到港日期\t主提单号\t委托单位\t贸易方式\t接单日期\t合同号\t品名\t牌号\t件数\t毛重\t净重\t集装箱\t委托方式\t委托编号\t分提单号\t会计期间\t业务来源\t来源明细\t录入人\t创建时间\t操作员\t揽货人\t船名\t航次\t装货港\t卸货港\t其他箱型\t箱TEU\t原产地\t单位\t包装数\t报关行\t报关单号\t通关日期\t报检\t报检单号\t报检日期\t件数包装\t尺码\t船公司\t承运车队\t凭证号\t免箱期\t箱使到期日\t搬倒日期\t贸易代理\t品名类型\t委托单位联系人\t委托单位EMAIL\t委托单位TEL\t委托单位FAX\t交关税时间\t审批单号\t申报日期\t货值\t单价\t装运方式";
            }

            // Wraps the built query as derived table y, so the chosen columns, including the
            // computed status columns, can be selected by name. Results are sorted newest ETD
            // first, then by MBLNO, then newest BSDATE first.
            string strMessage = "SELECT " + strOrderFiled + " from (" + sbWhere.ToString() + ") as y order by ETD desc,MBLNO,BSDATE desc";

            DataSet ds1 = t_ALLDA.GetAllSQL(strMessage.Trim());
            if (ds1 != null)
            {
                ExcelDA excelda = new ExcelDA();

                // Renders the result table with the chosen headers and streams it as report.xls.
                // If the query returns no DataSet, nothing is sent.
                MemoryStream ms = ExcelDA.RenderToExcel(ds1.Tables[0], strFiled.Trim());
                ExcelDA.RenderToBrowser(ms, Context, "report.xls");
            }
        }
    }
}
