/*
 * Builds one general-ledger voucher and its items from the fee-settlement rows whose gid_s values
 * are listed in sGids and that have no VOUCHERNO yet. getSC loads the settings row of each
 * configured account. It then composes SQL text for receivable, payable, cash, per-bank and
 * exchange-difference summaries and runs it all through one T_ALL_DA instance. Each result row
 * becomes an MsCwVouitemsGl item, and shared running totals, the last explanation, the last rate,
 * the voucher currency and the voucher type code are updated along the way. Finally the header is
 * saved, then the items in list order, and the settlement rows are stamped with the new voucher
 * number.
 */
using HcUtility.Comm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using HcUtility.Core;


namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    /// <summary>
    /// 凭证生成DAL
    /// </summary>
    public partial class ChsettlementDAL
    {
        /// <summary>
        /// Returns 1 when the header, every item and the settlement update all succeed. It returns
        /// -2 when the header save, any item save or the final VOUCHERNO update fails, and -3 when
        /// none of the four receivable/payable result sets exists. dsCwDesign row 0 supplies the
        /// account IDs and flags, and dsCwDesignItem (may be null) maps OPLBNAME values to item
        /// GIDs. strISMGSC is extra grouping text, bodyList gives per-currency revaluation rates,
        /// and strACCDATE is the period text.
        /// </summary>
        protected static int getSC(DataSet dsCwDesign, DataSet dsCwDesignItem, string strISMGSC, string sGids, CalbeRo.Areas.Account.Models.MsCwVouchersGl3.MsCwVouchersGl3 headData, List<CalbeRo.Areas.Account.Models.MsCwVouchersGl3.MsCwVouchersGl4> bodyList, string strACCDATE, string strUserID, string strCompanyID)
        {
            // Holds the outcome of the header save further down; the instance created here is
            // replaced by the result of mb.Save before it is read.
            HcUtility.Comm.DBResult dr = new HcUtility.Comm.DBResult();

            string sql = "";
            // Voucher currency written to the header's FCY. Every foreign-currency receivable,
            // payable or exchange item overwrites it, so when several currencies occur the one
            // processed last is kept; with no foreign lines it stays "RMB".
            string sFcy = "RMB";
            // Explanation of the most recent receivable, payable or exchange item. Cash and bank
            // items have no explanation of their own and copy this value, so it is empty for them
            // when no such item was produced.
            string lastExplan = "";
            // Rate of the most recently built item. Cash and bank items also overwrite it. Its
            // only arithmetic use is in the sumDr/sumCr start, where it multiplies cashRecTotal
            // and cashPayTotal.
            decimal exRate = 0;
            // arTotal and apTotal are running sums updated as items are built. Note that the
            // foreign-currency payable loops also add into arTotal, not apTotal.
            decimal arTotal = 0;
            decimal apTotal = 0;
            // crTotal sums the AMTCR values of all receivable items. drTotal sums the AMTDR values
            // of payable and exchange items; negative exchange debits reduce it.
            decimal crTotal = 0;
            decimal drTotal = 0;
            // These two are never assigned after this point in getSC, so the products with exRate
            // in the sumDr/sumCr start always contribute zero.
            decimal cashRecTotal = 0;
            decimal cashPayTotal = 0;
            // Header totals. sumDr starts from crTotal and later gains the credit amounts of cash
            // and bank items; sumCr starts from drTotal and gains their debit amounts. The
            // header's AMTDR and AMTCR are taken from these two.
            decimal sumDr = 0;
            decimal sumCr = 0;
            // Voucher type code, starting from the design row's TVW column. Any cash or bank item
            // replaces it with BRTW (debit side) or BPVW (credit side), so the last such item
            // decides the type used for numbering.
            string sVkno = dsCwDesign.Tables[0].Rows[0]["TVW"].ToString().Trim();

            // Single data-access object that runs every query and the final UPDATE in this method.
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();

            DataSet ARds;
            // Loads the settings row of the AR account for the fiscal year given by the first four
            // characters of strACCDATE. All settings queries use TOP 1, and later code reads
            // Rows[0] without checking the count, so each configured account must exist for that
            // year or indexing throws.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; ARds = da.GetAllSQL(sql);
            DataSet ARFCds;
            // Settings of the ARFC account. They are used for non-RMB receivable lines when
            // ISARMBSPENDING is not "True" and ARFC differs from AR.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; ARFCds = da.GetAllSQL(sql);
            DataSet APds;
            // Settings of the AP account, which posts RMB payable lines (or all payable lines when
            // not split by currency) outside the ISAPMBSPENDING mode.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; APds = da.GetAllSQL(sql);
            DataSet APFCds;
            // Settings of the APFC account. They are used for non-RMB payable lines when
            // ISAPMBSPENDING is not "True" and APFC differs from AP.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; APFCds = da.GetAllSQL(sql);
            DataSet ARMBSPENDINGds;
            // Settings of the ARMBSPENDING account, which takes receivable lines when the design
            // row's ISARMBSPENDING flag is "True".
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; ARMBSPENDINGds = da.GetAllSQL(sql);
            DataSet ARTMSFCds;
            // Settings of the ARTMSFC account. It takes non-RMB receivable lines in ISARMBSPENDING
            // mode when it differs from ARMBSPENDING.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARTMSFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; ARTMSFCds = da.GetAllSQL(sql);
            DataSet APMBSPENDINGds;
            // Settings of the APMBSPENDING account, which takes payable lines when ISAPMBSPENDING
            // is "True".
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; APMBSPENDINGds = da.GetAllSQL(sql);
            DataSet APTMSFCds;
            // Settings of the APTMSFC account. It takes non-RMB payable lines in ISAPMBSPENDING
            // mode when it differs from APMBSPENDING.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["APTMSFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; APTMSFCds = da.GetAllSQL(sql);
            DataSet CASHds;
            // Settings of the CASH account. It posts cash rows that name no bank, serves as the
            // fallback account for bank rows, and always supplies the auxiliary flags of cash and
            // bank items.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["CASH"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; CASHds = da.GetAllSQL(sql);
            DataSet bankds;
            // One row per bank used by the batch. The inner query takes ACCOUNTRMB when it is
            // non-empty, otherwise ACCOUNTUSD, for each unvouchered row in sGids. It groups these
            // into distinct bank GIDs and joins sys_bank and the year's account settings through
            // CWGLACCID. Unlike the other lookups there is no TOP 1, so several banks give several
            // rows, each exposing BankGid next to the account columns.
            sql = "SELECT cw_accitems_gl.*,sys_bank.GID as BankGid from cw_accitems_gl INNER JOIN sys_bank on cw_accitems_gl.ACCID=sys_bank.CWGLACCID where cw_accitems_gl.[YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and sys_bank.GID in (select ACCOUNT from (SELECT isnull((case when isnull(ACCOUNTRMB,'')='' then isnull(ACCOUNTUSD,'') ELSE isnull(ACCOUNTRMB,'') END),'') as ACCOUNT from VW_ch_fee_settlement_do where 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and gid_s in(" + sGids + ") and ((ACCOUNTRMB<>'' and ACCOUNTRMB is not NULL) OR (ACCOUNTUSD<>'' and ACCOUNTUSD is not NULL))) as a group by ACCOUNT)"; bankds = da.GetAllSQL(sql);
            DataSet erogds;
            // Settings of the EGOL account, which receives every exchange-difference item when
            // ISRATE is false.
            sql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["EGOL"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)"; erogds = da.GetAllSQL(sql);

            #region 关于客商
            // sgsc1 collects extra descriptive columns, each with a leading comma. It is appended
            // to the SELECT, GROUP BY and ORDER BY lists of the receivable, payable and exchange
            // queries. For example, ISRPCUSTNO and ISRPMBLNO both "True" give ",CUSTNO,MBLNO". The
            // same flags later choose which of these columns go into each item's explanation.
            string sgsc1 = "";
            // Bit columns from a DataRow convert to the text "True" or "False". The comparison is
            // case-sensitive, so only an exact "True" turns a feature on.
            if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
            {
                sgsc1 = sgsc1 + ",CUSTOMERNAME";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
            {
                sgsc1 = sgsc1 + ",CUSTNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
            {
                sgsc1 = sgsc1 + ",MBLNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
            {
                sgsc1 = sgsc1 + ",VESSEL";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
            {
                sgsc1 = sgsc1 + ",VOYNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")//业务类型
            {
                sgsc1 = sgsc1 + ",BSSOURCE";
            }
            // BILLNO is grouped only once. If strISMGSC already contains it, adding it here would
            // repeat the column in the SELECT and GROUP BY lists.
            if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
            {
                // IndexOf is a substring test, so a strISMGSC that only contains BILLNO_ACAD also
                // suppresses BILLNO here.
                if (strISMGSC.IndexOf("BILLNO") < 0)
                {
                    sgsc1 = sgsc1 + ",BILLNO";
                }
            }
            // BILLNO_ACAD is added whenever flagged, with no check against strISMGSC.
            if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
            {
                sgsc1 = sgsc1 + ",BILLNO_ACAD";
            }
            #endregion

            #region 由以下代码生成
            // One ID shared by the header (ORDNO) and every item (ORDNO); it is what ties the
            // saved items to their voucher.
            string sGID = getGid();
            // Query slots. 1/2 hold receivable RMB/non-RMB, 3/4 payable RMB/non-RMB, 5/6
            // receivable exchange in RMB/foreign form, 7/8 payable exchange in RMB/foreign form, 9
            // itemized cash, and 10 the current bank's itemized query. An empty slot means the
            // query was not built, and the execution phase skips it.
            string strsql1 = "";
            string strsql2 = "";
            string strsql3 = "";
            string strsql4 = "";
            string strsql5 = "";
            string strsql6 = "";
            string strsql7 = "";
            string strsql8 = "";
            string strsql9 = "";
            string strsql10 = "";


            // accds receives one itemized query per bank when ButtSettlement is true, and accarr
            // keeps the non-empty results. ds4ds and br2arr play the same roles for the netted
            // per-bank queries.
            ArrayList accds = new ArrayList();
            ArrayList accarr = new ArrayList();
            // Netted queries used when ButtSettlement is false: sql8 for cash rows without a bank,
            // sql9 reused for each bank in turn.
            string sql8 = "";
            string sql9 = "";
            ArrayList ds4ds = new ArrayList();
            ArrayList br2arr = new ArrayList();


            // Items in creation order. The order is receivable, payable, exchange, cash, itemized
            // banks, then netted banks, and it becomes the ITEMNO sequence at save time.
            List<CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl> vouitemslist = new List<CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl>();

            // Rate expressions spliced into SQL. sql11 converts receivable/payable amounts at the
            // booked rate. sql12 is the rate cash and bank amounts are converted at. sql13 is the
            // per-currency rate difference used for exchange-difference lines.
            string sql11 = "";
            string sql12 = "";
            string sql13 = "";
            // With ISRATE set, every expression is the view's own EXCHANGERATE and the
            // exchange-difference section is skipped entirely.
            if (headData.ISRATE)
            {
                sql11 = "EXCHANGERATE";
                sql12 = "EXCHANGERATE";
                sql13 = "EXCHANGERATE";
            }
            else
            {
                sql11 = "EXCHANGERATE";
                // Otherwise sql12 and sql13 become CASE expressions keyed on CURRENCY. For
                // bodyList holding USD at 7.2, sql12 reads "(CASE WHEN CURRENCY='USD' THEN 7.2
                // ELSE EXCHANGERATE END)" and sql13 reads "(CASE WHEN CURRENCY='USD' THEN
                // (7.2-EXCHANGERATE) ELSE 0 END)".
                sql12 = "(CASE";
                sql13 = "(CASE";
                if (bodyList != null)
                {
                    if (bodyList.Count > 0)
                    {
                        for (int p = 0; p < bodyList.Count; p++)
                        {
                            // One WHEN per body line, with CURR and FCYEXRATE inserted as text. If
                            // a currency appears twice, SQL CASE uses the first matching WHEN, so
                            // the earlier body line wins.
                            sql12 = sql12 + " WHEN CURRENCY='" + bodyList[p].CURR.ToString().Trim() + "' THEN " + bodyList[p].FCYEXRATE.ToString().Trim();
                            // The difference is new rate minus booked rate. A row booked at 7.1
                            // with a body rate of 7.2 yields 0.1 per unit of original amount.
                            sql13 = sql13 + " WHEN CURRENCY='" + bodyList[p].CURR.ToString().Trim() + "' THEN (" + bodyList[p].FCYEXRATE.ToString().Trim() + "-EXCHANGERATE)";

                        }
                    }
                }
                // The ELSE closes the CASE. Currencies without a body line keep their booked rate
                // in sql12 and get a zero difference in sql13. A null or empty bodyList leaves a
                // CASE with only the ELSE branch.
                sql12 = sql12 + " ELSE EXCHANGERATE END)";
                sql13 = sql13 + " ELSE 0 END)";
            }

            // sqls is rebuilt from strISMGSC before every query so each account contributes its
            // own auxiliary columns. Because it is glued directly after a column name, strISMGSC
            // must be empty or start with a comma.
            string sqls = "";
            //应收账款
            if (dsCwDesign.Tables[0].Rows[0]["ISARMBSPENDING"].ToString().Trim() == "True")
            {
                // In ISARMBSPENDING mode, receivable rows go to ARMBSPENDING and ARTMSFC. When
                // both IDs name the same account, one settings row decides the grouping and
                // whether RMB and other currencies get separate queries.
                if (dsCwDesign.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARTMSFC"].ToString().Trim())
                {
                    sqls = strISMGSC;
                    // For an account kept by customer, CUSTOMERNAME is added unless sgsc1 already
                    // has it. sgsc1 holds it exactly when ISRPCLIENTNAME is "True", so both inner
                    // branches amount to "add if not already grouped", which prevents a repeated
                    // column.
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }
                    }

                    // SALE, DEPTGID and OPLBNAME follow the account's ISEMPLACC, ISDEPTACC and
                    // ISITEMACC flags. The item-building loops read the same columns under the
                    // same flags, so a query and its loop must change together.
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",SALE";
                    }

                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",DEPTGID";
                    }

                    // OPLBNAME is grouped only when there is an item table to match it against;
                    // without dsCwDesignItem no item GID could be resolved anyway.
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            sqls = sqls + ",OPLBNAME";
                        }
                    }

                    // A currency-tracking account gets two queries, one for RMB rows and one for
                    // the rest, so foreign lines keep their currency, original amount and rate.
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // Receivable RMB summary. je is SUM(ORIGAMOUNT). hj is the sum of amount
                        // times the booked rate, rounded to two places after summing. Rows already
                        // carrying a VOUCHERNO are excluded, and ORDER BY appends the same column
                        // list after "FEETYPE desc". For example, original amounts 100 and 50 at
                        // rate 1 give je 150 and hj 150.00.
                        strsql1 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                        // Receivable non-RMB summary, grouped also by EXCHANGERATE, CURRENCY and
                        // ORIGCURRENCY, so each booked rate yields its own line. USD rows at 7.10
                        // and 7.20 therefore become two lines. The selected EXCHANGERATE (sql11)
                        // later becomes the item's FCYEXRATE.
                        strsql2 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                    }
                    else
                    {
                        // Without currency tracking, one query covers every currency converted to
                        // RMB and strsql2 stays empty, so no foreign receivable lines are built.
                        // For example, 100 USD at 7.10 plus 50 RMB at 1 give hj 760.00; je mixes
                        // units but is not used for these lines.
                        strsql1 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                    }
                }
                else
                {
                    // Separate receivable accounts: the RMB query takes its auxiliary columns from
                    // ARMBSPENDING settings, and the non-RMB query takes them from ARTMSFC
                    // settings below. Both queries are always built here, with no ISFCY check.
                    sqls = strISMGSC;
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",SALE";
                    }
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",DEPTGID";
                    }
                    if (ARMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            sqls = sqls + ",OPLBNAME";
                        }
                    }
                    // RMB receivable query for the ARMBSPENDING account; same shape as the
                    // currency-split RMB query above.
                    strsql1 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;

                    // Restarts the column list so the non-RMB query reflects ARTMSFC's own
                    // auxiliary flags instead of ARMBSPENDING's.
                    sqls = strISMGSC;
                    if (ARTMSFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (ARTMSFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",SALE";
                    }
                    if (ARTMSFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",DEPTGID";
                    }
                    if (ARTMSFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            sqls = sqls + ",OPLBNAME";
                        }
                    }
                    // Non-RMB receivable query grouped by rate and currency, for the ARTMSFC
                    // account.
                    strsql2 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;

                }
            }
            else if (dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim())
            {
                #region
                // Outside ISARMBSPENDING mode with AR and ARFC the same account, AR's settings
                // alone drive the receivable grouping, just as in the shared-account case above.
                sqls = strISMGSC;
                if (ARds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }

                }

                if (ARds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (ARds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (ARds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // AR tracks currency, so RMB and non-RMB receivables are queried separately, even
                // though both post to the same account ID.
                if (ARds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    strsql1 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                    strsql2 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                }
                else
                {
                    // AR without currency tracking: one all-currency RMB query, and strsql2 stays
                    // empty.
                    strsql1 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                }
                #endregion
            }
            else
            {
                #region
                // AR and ARFC differ: the RMB query follows AR's flags and the non-RMB query
                // follows ARFC's, and both are always built.
                sqls = strISMGSC;
                if (ARds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }

                }
                if (ARds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (ARds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (ARds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // RMB receivable query using AR's auxiliary columns.
                strsql1 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;

                // Restarts the column list for ARFC's auxiliary flags.
                sqls = strISMGSC;
                if (ARFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }

                }
                if (ARFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (ARFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (ARFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // Non-RMB receivable query using ARFC's auxiliary columns.
                strsql2 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                #endregion
            }

            //应付账款
            if (dsCwDesign.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString().Trim() == "True")
            {
                // Payable side, mirroring the receivable logic with FEETYPE=2, filling strsql3 and
                // strsql4 and using APMBSPENDING and APTMSFC in ISAPMBSPENDING mode.
                if (dsCwDesign.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APTMSFC"].ToString().Trim())
                {
                    sqls = strISMGSC;
                    // CUSTOMERNAME again joins only when the account is kept by customer and sgsc1
                    // does not carry it already.
                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }

                    }

                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",SALE";
                    }

                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",DEPTGID";
                    }

                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            sqls = sqls + ",OPLBNAME";
                        }
                    }

                    // A currency-tracking payable account gets separate RMB and non-RMB queries.
                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // Payable RMB summary: same columns as the receivable form, restricted to
                        // FEETYPE=2.
                        strsql3 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                        // Payable non-RMB summary grouped by booked rate and currency, so each
                        // rate becomes one line.
                        strsql4 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                    }
                    else
                    {
                        // Single all-currency payable query; strsql4 stays empty.
                        strsql3 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                    }
                }
                else
                {
                    // Separate payable accounts: RMB rows follow APMBSPENDING's flags, and non-RMB
                    // rows follow APTMSFC's flags below.
                    sqls = strISMGSC;
                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }

                    }
                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",SALE";
                    }

                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",DEPTGID";
                    }

                    if (APMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            sqls = sqls + ",OPLBNAME";
                        }
                    }

                    // RMB payable query for APMBSPENDING.
                    strsql3 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;

                    // Restarts the column list for APTMSFC's flags.
                    sqls = strISMGSC;
                    if (APTMSFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }

                    }
                    if (APTMSFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",SALE";
                    }

                    if (APTMSFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        sqls = sqls + ",DEPTGID";
                    }

                    if (APTMSFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            sqls = sqls + ",OPLBNAME";
                        }
                    }

                    // Non-RMB payable query for APTMSFC.
                    strsql4 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                }
            }
            else if (dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim())
            {
                #region
                // AP and APFC are the same account, so AP's settings drive grouping and the
                // currency split.
                sqls = strISMGSC;
                if (APds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }
                }
                if (APds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (APds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (APds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // AP tracks currency: separate RMB and non-RMB payable queries.
                if (APds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // Payable RMB summary for the shared AP account.
                    strsql3 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                    // Payable non-RMB summary for the shared AP account.
                    strsql4 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                }
                else
                {
                    // AP without currency tracking: one query for all currencies.
                    strsql3 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                }
                #endregion
            }
            else
            {
                #region
                // AP and APFC differ: RMB rows follow AP's flags, and non-RMB rows follow APFC's
                // flags below.
                sqls = strISMGSC;
                if (APds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }
                }
                if (APds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (APds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (APds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // RMB payable query with AP's auxiliary columns.
                strsql3 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;

                // Restarts the column list for APFC's flags.
                sqls = strISMGSC;
                if (APFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }
                }
                if (APFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (APFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (APFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // Non-RMB payable query with APFC's auxiliary columns.
                strsql4 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql11 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql11 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                #endregion
            }
            //银行存款
            if (headData.ButtSettlement)
            {
                // With ButtSettlement set, receipts and payments stay apart (FEETYPE is grouped),
                // so cash and each bank get separate debit and credit items. Otherwise, in the
                // branch below, they are netted into one signed amount per group.
                sqls = strISMGSC;
                // Cash and bank queries never include sgsc1, so CUSTOMERNAME is added only when
                // ISRPCLIENTNAME is not "True". With that flag on, the customer column is left out
                // of these queries.
                if (CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                }
                if (CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // For a currency-tracking cash account, each currency and rate keeps its own line
                // and an effective rate is derived.
                if (CASHds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // Itemized cash summary for rows naming neither ACCOUNTRMB nor ACCOUNTUSD. The
                    // inner query sums AMOUNT as je and ORIGAMOUNT times sql12 as hj. The outer
                    // query picks the rate: 1 for RMB, the row's rate when it is neither 0 nor 1,
                    // otherwise hj/je rounded to five places. For example, rate 0, hj 710.00 and
                    // je 100 give 7.10000.
                    strsql9 = "SELECT FEETYPE,CURRENCY,rate,(case when CURRENCY='RMB' then 1 else (case when rate<>1 and rate<>0 then rate else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) end) END) as EXCHANGERATE,SUM(je) AS je,SUM(hj) AS hj" + sqls + " from (SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,CURRENCY,1 as EXCHANGERATE,rate,SUM(AMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ")  GROUP BY EXCHANGERATE,rate,CURRENCY,FEETYPE" + sqls + ") as a GROUP BY EXCHANGERATE,rate,CURRENCY,FEETYPE" + sqls + " ORDER BY CURRENCY,FEETYPE" + sqls;
                }
                else
                {
                    // Without currency tracking, cash rows are summed in RMB per FEETYPE, at rate
                    // 1, converted with sql12.
                    strsql9 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE" + sqls + " ORDER BY FEETYPE" + sqls;
                }

                // Each bank row gets its own itemized query built from that bank account's own
                // auxiliary flags, restricted to settlement rows whose ACCOUNTRMB or ACCOUNTUSD
                // equals the bank's GID.
                if (bankds != null)
                {
                    for (int cb = 0; cb < bankds.Tables[0].Rows.Count; cb++)
                    {
                        sqls = strISMGSC;
                        // Same customer-column rule as for the CASH account, using this bank's
                        // settings row.
                        if (bankds.Tables[0].Rows[cb]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }
                        if (bankds.Tables[0].Rows[cb]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            sqls = sqls + ",SALE";
                        }

                        if (bankds.Tables[0].Rows[cb]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            sqls = sqls + ",DEPTGID";
                        }

                        if (bankds.Tables[0].Rows[cb]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesignItem != null)
                            {
                                sqls = sqls + ",OPLBNAME";
                            }
                        }

                        if (bankds.Tables[0].Rows[cb]["ISFCY"].ToString().Trim() == "True")
                        {
                            // Foreign-capable bank summary, the same as the cash form but also
                            // grouped by ACCOUNTRMB and ACCOUNTUSD so the builder can match each
                            // row back to its bank.
                            strsql10 = "SELECT FEETYPE,CURRENCY,rate,(case when CURRENCY='RMB' then 1 else (case when rate<>1 and rate<>0 then rate else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) end) END) as EXCHANGERATE,ACCOUNTRMB,ACCOUNTUSD,SUM(je) AS je,SUM(hj) AS hj" + sqls + " from (SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,CURRENCY,1 as EXCHANGERATE,rate,ACCOUNTRMB,ACCOUNTUSD,SUM(AMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ")  GROUP BY EXCHANGERATE,rate,CURRENCY,ACCOUNTRMB,ACCOUNTUSD,FEETYPE" + sqls + ") as a GROUP BY EXCHANGERATE,rate,CURRENCY,ACCOUNTRMB,ACCOUNTUSD,FEETYPE" + sqls + " ORDER BY CURRENCY,FEETYPE" + sqls;
                        }
                        else
                        {
                            // RMB-only bank summary per FEETYPE and account pair.
                            strsql10 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,ACCOUNTRMB,ACCOUNTUSD,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sqls + " ORDER BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sqls;
                        }
                        // strsql10 is overwritten on every pass, so the text is stored in accds in
                        // bank order and run later.
                        accds.Add(strsql10);
                    }
                }
            }
            else
            {
                //银行存款
                sqls = strISMGSC;
                // Netted mode: receipts count positive and payments negative, giving one cash
                // amount per group whose sign decides the side.
                if (CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                }
                if (CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                if (CASHds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // Netted cash summary. FEETYPE 1 adds AMOUNT and ORIGAMOUNT and anything else
                    // subtracts them, before the same rate selection as the itemized form. For
                    // example, a USD receipt of 1000 and a payment of 300 at one rate give je 700.
                    sql8 = "SELECT CURRENCY,rate,(case when CURRENCY='RMB' then 1 else (case when rate<>1 and rate<>0 then rate else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) end) END) as EXCHANGERATE,SUM(je) AS je,SUM(hj) AS hj" + sqls + " from (SELECT CURRENCY,1 as EXCHANGERATE,rate,SUM((case when FEETYPE=1 then AMOUNT else (-AMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ")  GROUP BY EXCHANGERATE,rate,CURRENCY" + sqls + ") as a GROUP BY EXCHANGERATE,rate,CURRENCY" + sqls + " ORDER BY CURRENCY" + sqls;
                }
                else
                {
                    // RMB-only netted cash summary. It starts without GROUP BY, so with no
                    // matching rows it still returns one row whose sums are NULL.
                    sql8 = "SELECT 'RMB' as CURRENCY,1 as EXCHANGERATE,SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ") ";
                    // When auxiliary columns exist, the leading comma is dropped to form a GROUP
                    // BY list. For example, ",CUSTOMERNAME,SALE" becomes "CUSTOMERNAME,SALE". This
                    // relies on sqls starting with a comma.
                    sqls = sqls.Trim();
                    if (sqls.Trim() != "")
                    {
                        sqls = sqls.Trim().Substring(1);
                        sql8 = sql8 + " GROUP BY " + sqls;
                        sql8 = sql8 + " ORDER BY " + sqls;
                    }
                }
                // Netted per-bank queries, one per bank row and each built from that bank's own
                // settings.
                if (bankds != null)
                {
                    for (int cb = 0; cb < bankds.Tables[0].Rows.Count; cb++)
                    {
                        sqls = strISMGSC;
                        if (bankds.Tables[0].Rows[cb]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                            {
                                sqls = sqls + ",CUSTOMERNAME";
                            }
                        }
                        if (bankds.Tables[0].Rows[cb]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            sqls = sqls + ",SALE";
                        }

                        if (bankds.Tables[0].Rows[cb]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            sqls = sqls + ",DEPTGID";
                        }

                        if (bankds.Tables[0].Rows[cb]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesignItem != null)
                            {
                                sqls = sqls + ",OPLBNAME";
                            }
                        }
                        if (bankds.Tables[0].Rows[cb]["ISFCY"].ToString().Trim() == "True")
                        {
                            // Netted foreign-capable bank summary, grouped by the account pair,
                            // rate and currency, with the same signed sums and rate selection as
                            // the cash form.
                            sql9 = "SELECT ACCOUNTRMB,ACCOUNTUSD,CURRENCY,rate,(case when CURRENCY='RMB' then 1 else (case when rate<>1 and rate<>0 then rate else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) end) END) as EXCHANGERATE,SUM(je) AS je,SUM(hj) AS hj" + sqls + " from (SELECT ACCOUNTRMB,ACCOUNTUSD,CURRENCY,1 as EXCHANGERATE,rate,SUM((case when FEETYPE=1 then AMOUNT else (-AMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ")  GROUP BY ACCOUNTRMB,ACCOUNTUSD,EXCHANGERATE,rate,CURRENCY" + sqls + ") as a GROUP BY ACCOUNTRMB,ACCOUNTUSD,EXCHANGERATE,rate,CURRENCY" + sqls + " ORDER BY CURRENCY" + sqls;
                        }
                        else
                        {
                            // Netted RMB bank summary. The GROUP BY and ORDER BY start with the
                            // account pair, so sqls keeps its leading comma here.
                            sql9 = "SELECT ACCOUNTRMB,ACCOUNTUSD,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + sql12 + "),2)) AS hj" + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and (ACCOUNTRMB='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + bankds.Tables[0].Rows[cb]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ") ";
                            sql9 = sql9 + " GROUP BY ACCOUNTRMB,ACCOUNTUSD" + sqls.Trim();
                            sql9 = sql9 + " ORDER BY ACCOUNTRMB,ACCOUNTUSD" + sqls.Trim();
                        }
                        // sql9 is overwritten each pass, so its text is kept in ds4ds in bank
                        // order.
                        ds4ds.Add(sql9);
                    }
                }
            }

            //汇兑
            if (!headData.ISRATE)
            {
                // Exchange differences are built only when ISRATE is false. Both receivable and
                // payable differences post to EGOL, and each query's columns follow EGOL's flags.
                sqls = strISMGSC;
                if (erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }

                }

                if (erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }

                if (erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                // A currency-tracking EGOL account gets foreign-form queries (strsql6, strsql8).
                // Otherwise RMB-form queries (strsql5, strsql7) are used, so only one slot per
                // side is filled.
                if (erogds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // Receivable differences for non-RMB rows. The selected EXCHANGERATE is the
                    // sql13 difference itself, and hj is amount times difference. For example, 100
                    // USD booked at 7.10 and revalued at 7.20 give EXCHANGERATE 0.10 and hj 10.00.
                    strsql6 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql13 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql13 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                }
                else
                {
                    // RMB-form receivable differences across all currencies. Rows whose currency
                    // has no body line get a zero difference, so only revalued currencies add to
                    // hj.
                    strsql5 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql13 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=1 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                }

                // Rebuilds the column list for the payable difference query; it comes out the same
                // because both sides use EGOL's flags.
                sqls = strISMGSC;
                if (erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        sqls = sqls + ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (sgsc1.IndexOf("CUSTOMERNAME") < 0)
                        {
                            sqls = sqls + ",CUSTOMERNAME";
                        }
                    }

                }
                if (erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",SALE";
                }
                if (erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    sqls = sqls + ",DEPTGID";
                }

                if (erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        sqls = sqls + ",OPLBNAME";
                    }
                }

                if (erogds.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // Payable differences for non-RMB rows, same shape as the receivable foreign
                    // form with FEETYPE=2.
                    strsql8 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + sql13 + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql13 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc,ORIGCURRENCY" + sgsc1 + sqls;
                }
                else
                {
                    // RMB-form payable differences across all currencies.
                    strsql7 = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + sql13 + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and FEETYPE=2 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + sgsc1 + sqls + " ORDER BY FEETYPE desc" + sgsc1 + sqls;
                }
            }
            #endregion

            #region
            // strsql1 and strsql3 are run unconditionally because every branch above assigns them;
            // the optional queries run only when their text is non-empty.
            DataSet arr1 = da.GetAllSQL(strsql1);
            DataSet arr2 = null;
            if (strsql2.Trim() != "")
            {
                arr2 = da.GetAllSQL(strsql2);
            }

            // Payable RMB (or all-currency) result.
            DataSet apr1 = da.GetAllSQL(strsql3);
            DataSet apr2 = null;
            if (strsql4.Trim() != "")
            {
                apr2 = da.GetAllSQL(strsql4);
            }

            // Only filled in ButtSettlement mode, because strsql9 is built nowhere else.
            DataSet cashds1 = null;
            if (strsql9.Trim() != "")
            {
                cashds1 = da.GetAllSQL(strsql9);
            }

            // Runs each stored bank query and keeps only results that have rows, so accarr may
            // hold fewer sets than there are banks.
            if (accds != null)
            {
                if (accds.Count > 0)
                {
                    for (int i = 0; i < accds.Count; i++)
                    {
                        DataSet accr = null;
                        if (accds[i].ToString().Trim() != "")
                        {
                            accr = da.GetAllSQL(accds[i].ToString().Trim());
                            if (accr != null)
                            {
                                if (accr.Tables[0].Rows.Count > 0)
                                {
                                    accarr.Add(accr);
                                }
                            }
                        }
                    }
                }
            }

            // Netted cash result; only built when ButtSettlement is false.
            DataSet cashds2 = null;
            if (sql8.Trim() != "")
            {
                cashds2 = da.GetAllSQL(sql8);
            }

            // Runs the netted per-bank queries, keeping non-empty results in br2arr.
            if (ds4ds != null)
            {
                if (ds4ds.Count > 0)
                {
                    for (int i = 0; i < ds4ds.Count; i++)
                    {
                        DataSet br2r = null;
                        if (ds4ds[i].ToString().Trim() != "")
                        {
                            br2r = da.GetAllSQL(ds4ds[i].ToString().Trim());
                            if (br2r != null)
                            {
                                if (br2r.Tables[0].Rows.Count > 0)
                                {
                                    br2arr.Add(br2r);
                                }
                            }
                        }
                    }
                }
            }

            // Exchange-difference results; at most two of the four are filled, because each side
            // has either a foreign-form or an RMB-form query.
            DataSet err1 = null;
            DataSet err2 = null;
            DataSet err3 = null;
            DataSet err4 = null;
            // Exchange queries run only when ISRATE is false, matching the condition under which
            // they were built.
            if (!headData.ISRATE)
            {
                if (strsql5.Trim() != "")
                {
                    err1 = da.GetAllSQL(strsql5);
                }

                if (strsql6.Trim() != "")
                {
                    err2 = da.GetAllSQL(strsql6);
                }

                if (strsql7.Trim() != "")
                {
                    err3 = da.GetAllSQL(strsql7);
                }

                if (strsql8.Trim() != "")
                {
                    err4 = da.GetAllSQL(strsql8);
                }
            }

            // Items and a voucher are produced only when at least one receivable or payable result
            // exists; otherwise the method returns -3 and writes nothing.
            if (arr1 != null || arr2 != null || apr1 != null || apr2 != null)
            {
                // In ISARMBSPENDING mode, arr1 lines post to ARMBSPENDING and arr2 lines to
                // ARTMSFC. The item-building branch depends only on this flag, so if the
                // shared-account branch left strsql2 empty, arr2 is simply null.
                if (dsCwDesign.Tables[0].Rows[0]["ISARMBSPENDING"].ToString().Trim() == "True")
                {
                    if (arr1 != null)
                    {
                        if (arr1.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < arr1.Tables[0].Rows.Count; i++)
                            {
                                // The explanation appends each flagged column, each preceded by a
                                // space. For example, CUSTNO "A1" and MBLNO "B2" give " A1 B2".
                                // These columns exist in the row because sgsc1 added them under
                                // the same flags; BILLNO may come from strISMGSC instead.
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                // ITEMNO 0 is a placeholder; the real sequence number is assigned
                                // just before each item is saved.
                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                // Receivable lines are credits: hj goes to AMTCR and into arTotal
                                // and crTotal. decimal.Parse requires hj to be non-empty, which
                                // holds for grouped rows.
                                arTotal = arTotal + decimal.Parse(arr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim();
                                vouitems1.AMTDR = 0;
                                vouitems1.AMTCR = decimal.Parse(arr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // RMB receivable line: the currency is fixed to RMB and no foreign
                                // amounts are recorded.
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = "RMB";
                                vouitems1.FCYDR = 0;
                                vouitems1.FCYCR = 0;
                                // crTotal later becomes the starting value of sumDr for the
                                // header.
                                crTotal = crTotal + decimal.Parse(arr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // Name and auxiliary flags come from the posting account's
                                // settings row, not from the query row.
                                vouitems1.ACCNAME = ARMBSPENDINGds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(ARMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(ARMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(ARMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(ARMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                // DC follows the account's normal balance: "借" (debit) maps to "D"
                                // and anything else to "C". It does not depend on whether the
                                // amount sits in AMTDR or AMTCR.
                                if (ARMBSPENDINGds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                // ssmore collects auxiliary values, each preceded by "▁", in the
                                // fixed order customer, salesperson, department name, item names.
                                // For example, customer X and department Y give "▁X▁Y".
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (ARMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    // Only the customer name is recorded; CORPID stays empty.
                                    vouitems1.CUSTOMERNAME = arr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (ARMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = arr1.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (ARMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    // The department GID is stored, but the text uses DEPTNAME.
                                    // The result row must therefore expose a DEPTNAME column,
                                    // which the query selects only if strISMGSC names it.
                                    vouitems1.DEPTGID = arr1.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + arr1.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (ARMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    // Every design-item row whose OPTYPE equals the row's OPLBNAME
                                    // overwrites ITEMGID and appends its ITEMNAME. Duplicate
                                    // OPTYPE rows therefore leave the last GID but several names
                                    // in the text, and no match leaves ITEMGID empty.
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (arr1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                // The full account caption is setCAGA's result for the parent
                                // account and name, followed by the auxiliary text.
                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(ARMBSPENDINGds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                // Remembered so later cash and bank items can reuse it as their
                                // explanation.
                                lastExplan = sgsc2;
                                // RMB lines carry rate 1 and reset exRate to 1.
                                vouitems1.FCYEXRATE = 1;
                                exRate = 1;
                                // The bill-of-lading number is filled only when MBLNO is part of
                                // the grouping.
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = arr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                // ISSYS is the inverse of the design row's ISVBM flag.
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                // Quantity, extra fields and settlement codes are set to blank
                                // defaults so every column is written on insert.
                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                // The caller's user ID is recorded as modifier on every item.
                                vouitems1.MODIFIEDUSER = strUserID;

                                // Appending here fixes this line's position and therefore its
                                // ITEMNO.
                                vouitemslist.Add(vouitems1);

                            }
                        }
                    }

                    // Non-RMB receivable lines in ISARMBSPENDING mode, posted to ARTMSFC.
                    if (arr2 != null)
                    {
                        if (arr2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < arr2.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                // Credit in RMB (hj), with the original-currency amount je in
                                // FCYCR. ISFCY stays false on these lines.
                                arTotal = arTotal + decimal.Parse(arr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["ARTMSFC"].ToString().Trim();
                                vouitems1.AMTDR = 0;
                                vouitems1.AMTCR = decimal.Parse(arr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ISFCY = false;
                                // The row's currency becomes the item's FCYNO and the latest
                                // voucher currency.
                                vouitems1.FCYNO = arr2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                sFcy = vouitems1.FCYNO;
                                vouitems1.FCYDR = 0;
                                vouitems1.FCYCR = decimal.Parse(arr2.Tables[0].Rows[i]["je"].ToString().Trim());
                                crTotal = crTotal + decimal.Parse(arr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // Settings come from ARTMSFC, matching the ACCID above.
                                vouitems1.ACCNAME = ARTMSFCds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(ARTMSFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(ARTMSFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(ARTMSFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(ARTMSFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (ARTMSFCds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (ARTMSFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = arr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (ARTMSFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = arr2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (ARTMSFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = arr2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + arr2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (ARTMSFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (arr2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                // The caption uses ARTMSFC's parent account and name.
                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(ARTMSFCds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                // The line's rate is the booked EXCHANGERATE selected by the
                                // query; exRate follows it.
                                vouitems1.FCYEXRATE = decimal.Parse(arr2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                exRate = vouitems1.FCYEXRATE;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = arr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }

                        }
                    }

                }
                else
                {
                    // Outside ISARMBSPENDING mode, arr1 lines post to AR with AR's settings.
                    if (arr1 != null)
                    {
                        if (arr1.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < arr1.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + arr1.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                arTotal = arTotal + decimal.Parse(arr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // The account is AR whether the query was RMB-only or
                                // all-currency.
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim();
                                vouitems1.AMTDR = 0;
                                vouitems1.AMTCR = decimal.Parse(arr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = "RMB";
                                vouitems1.FCYDR = 0;
                                vouitems1.FCYCR = 0;
                                crTotal = crTotal + decimal.Parse(arr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // Auxiliary flags and DC come from AR's settings row.
                                vouitems1.ACCNAME = ARds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(ARds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(ARds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(ARds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(ARds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (ARds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (ARds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = arr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (ARds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = arr1.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (ARds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = arr1.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + arr1.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (ARds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (arr1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                // The caption is built from AR's parent account and name plus the
                                // auxiliary text.
                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(ARds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                vouitems1.FCYEXRATE = 1;
                                exRate = 1;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = arr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }
                        }
                    }

                    // Non-RMB receivable lines outside ISARMBSPENDING mode post to ARFC. When AR
                    // and ARFC are the same ID, ARFC's settings row is that same account.
                    if (arr2 != null)
                    {
                        if (arr2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < arr2.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + arr2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                arTotal = arTotal + decimal.Parse(arr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // Credit in RMB to ARFC, with the original amount in FCYCR below.
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim();
                                vouitems1.AMTDR = 0;
                                vouitems1.AMTCR = decimal.Parse(arr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = arr2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                sFcy = vouitems1.FCYNO;
                                vouitems1.FCYDR = 0;
                                // FCYCR carries je, the sum of original amounts in this currency
                                // and rate group.
                                vouitems1.FCYCR = decimal.Parse(arr2.Tables[0].Rows[i]["je"].ToString().Trim());
                                crTotal = crTotal + decimal.Parse(arr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCNAME = ARFCds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(ARFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(ARFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(ARFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(ARFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (ARFCds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (ARFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = arr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (ARFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = arr2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (ARFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = arr2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + arr2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (ARFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (arr2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(ARFCds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                // The booked rate from the query becomes FCYEXRATE and exRate.
                                vouitems1.FCYEXRATE = decimal.Parse(arr2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                exRate = vouitems1.FCYEXRATE;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = arr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }

                        }
                    }
                }

                // Payable lines: apr1 posts to APMBSPENDING and apr2 to APTMSFC when
                // ISAPMBSPENDING is "True".
                if (dsCwDesign.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString().Trim() == "True")
                {
                    if (apr1 != null)
                    {
                        if (apr1.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < apr1.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                // Payable lines are debits: hj goes to AMTDR, apTotal and drTotal.
                                apTotal = apTotal + decimal.Parse(apr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim();
                                vouitems1.AMTDR = decimal.Parse(apr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.AMTCR = 0;
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = "RMB";
                                vouitems1.FCYDR = 0;
                                vouitems1.FCYCR = 0;
                                // drTotal later becomes the starting value of sumCr for the
                                // header.
                                drTotal = drTotal + decimal.Parse(apr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCNAME = APMBSPENDINGds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(APMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(APMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(APMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(APMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                // DC still comes from the account's own "借" setting, independent
                                // of the debit placement.
                                if (APMBSPENDINGds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (APMBSPENDINGds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = apr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (APMBSPENDINGds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = apr1.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (APMBSPENDINGds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = apr1.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + apr1.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (APMBSPENDINGds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (apr1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(APMBSPENDINGds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = apr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                // RMB payable lines carry rate 1.
                                vouitems1.FCYEXRATE = 1;
                                exRate = 1;
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }
                        }
                    }

                    // Non-RMB payable lines in ISAPMBSPENDING mode, posted to APTMSFC.
                    if (apr2 != null)
                    {
                        if (apr2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < apr2.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                // hj is added to arTotal here as well as to drTotal below, and
                                // AMTDR takes it.
                                arTotal = arTotal + decimal.Parse(apr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["APTMSFC"].ToString().Trim();
                                vouitems1.AMTDR = decimal.Parse(apr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.AMTCR = 0;
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = apr2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                sFcy = vouitems1.FCYNO;
                                // The original-currency amount goes to FCYDR on the debit side.
                                vouitems1.FCYDR = decimal.Parse(apr2.Tables[0].Rows[i]["je"].ToString().Trim());
                                vouitems1.FCYCR = 0;
                                drTotal = drTotal + decimal.Parse(apr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCNAME = APTMSFCds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(APTMSFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(APTMSFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(APTMSFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(APTMSFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (APTMSFCds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (APTMSFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = apr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (APTMSFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = apr2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (APTMSFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = apr2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + apr2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (APTMSFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (apr2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(APTMSFCds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = apr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }

                                // The booked rate from the grouped row becomes FCYEXRATE.
                                vouitems1.FCYEXRATE = decimal.Parse(apr2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                exRate = vouitems1.FCYEXRATE;

                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }

                        }
                    }

                }
                else
                {
                    // Outside ISAPMBSPENDING mode, apr1 posts to AP with AP's settings.
                    if (apr1 != null)
                    {
                        if (apr1.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < apr1.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + apr1.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                apTotal = apTotal + decimal.Parse(apr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // Debit to AP in RMB; no foreign amounts.
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim();
                                vouitems1.AMTDR = decimal.Parse(apr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.AMTCR = 0;
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = "RMB";
                                vouitems1.FCYDR = 0;
                                vouitems1.FCYCR = 0;
                                drTotal = drTotal + decimal.Parse(apr1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCNAME = APds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(APds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(APds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(APds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(APds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (APds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (APds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = apr1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (APds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = apr1.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (APds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = apr1.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + apr1.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (APds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (apr1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                // The caption is built from AP's parent account and name.
                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(APds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = apr1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                vouitems1.FCYEXRATE = 1;
                                exRate = 1;
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }
                        }
                    }

                    // Non-RMB payable lines outside ISAPMBSPENDING mode post to APFC. Their
                    // explanation leaves out BILLNO even when ISRPBILLNO is set.
                    if (apr2 != null)
                    {
                        if (apr2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < apr2.Tables[0].Rows.Count; i++)
                            {
                                string sgsc2 = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                {
                                    sgsc2 = sgsc2 + " " + apr2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }

                                CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                vouitems1.ORDNO = sGID.Trim();
                                vouitems1.ITEMNO = 0;
                                vouitems1.PACCID = "";
                                vouitems1.PROPERTY = 0;
                                vouitems1.GRADE = 0;
                                arTotal = arTotal + decimal.Parse(apr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // Debit to APFC, with hj again added to arTotal and drTotal.
                                vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim();
                                vouitems1.AMTDR = decimal.Parse(apr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.AMTCR = 0;
                                vouitems1.ISFCY = false;
                                vouitems1.FCYNO = apr2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                sFcy = vouitems1.FCYNO;
                                // The original amount goes to FCYDR.
                                vouitems1.FCYDR = decimal.Parse(apr2.Tables[0].Rows[i]["je"].ToString().Trim());
                                vouitems1.FCYCR = 0;
                                drTotal = drTotal + decimal.Parse(apr2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                vouitems1.ACCNAME = APFCds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                vouitems1.ISDEPTACC = bool.Parse(APFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                vouitems1.ISEMPLACC = bool.Parse(APFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                vouitems1.ISCORPACC = bool.Parse(APFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                vouitems1.ISITEMACC = bool.Parse(APFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (APFCds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    vouitems1.DC = "D";
                                }
                                else
                                {
                                    vouitems1.DC = "C";
                                }
                                string ssmore = "";
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = "";
                                if (APFCds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = apr2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                    ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                }

                                if (APFCds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.SALE = apr2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    ssmore = ssmore + "▁" + vouitems1.SALE;
                                }

                                if (APFCds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.DEPTGID = apr2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    ssmore = ssmore + "▁" + apr2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }

                                if (APFCds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    vouitems1.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                        {
                                            if (apr2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                            {
                                                vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }

                                vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(APFCds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                vouitems1.EXPLAN = sgsc2;
                                lastExplan = sgsc2;
                                vouitems1.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    vouitems1.BLNO = apr2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }

                                // The booked rate becomes FCYEXRATE and exRate.
                                vouitems1.FCYEXRATE = decimal.Parse(apr2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                exRate = vouitems1.FCYEXRATE;

                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    vouitems1.ISSYS = false;
                                }
                                else
                                {
                                    vouitems1.ISSYS = true;
                                }

                                vouitems1.QTYUNIT = "";
                                vouitems1.QTYDR = 0;
                                vouitems1.QTYCR = 0;
                                vouitems1.DEPTID = "";
                                vouitems1.EMPLID = "";
                                vouitems1.PITEMID = 0;
                                vouitems1.ITEMID = "";
                                vouitems1.FIELD1 = "";
                                vouitems1.FIELD2 = "";
                                vouitems1.FIELD3 = "";
                                vouitems1.FIELD4 = "";
                                vouitems1.FIELD5 = "";
                                vouitems1.FIELD6 = "";
                                vouitems1.FIELD7 = "";
                                vouitems1.FIELD8 = "";
                                vouitems1.FIELD9 = "";
                                vouitems1.FIELD10 = "";
                                vouitems1.FSETTLCODE = "";
                                vouitems1.FSETTLENO = "";
                                vouitems1.MODIFIEDUSER = strUserID;

                                vouitemslist.Add(vouitems1);

                            }

                        }
                    }
                }
                //汇兑
                if (!headData.ISRATE)
                {
                    // Exchange items are appended after all receivable and payable items, each
                    // posted to EGOL with EGOL's settings.
                    if (err1 != null || err2 != null || err3 != null || err4 != null)
                    {
                        if (err1 != null)
                        {
                            if (err1.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < err1.Tables[0].Rows.Count; i++)
                                {
                                    string sgsc2 = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                    {
                                        sgsc2 = sgsc2 + " " + err1.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                    }

                                    CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                    vouitems1.ORDNO = sGID.Trim();
                                    vouitems1.ITEMNO = 0;
                                    vouitems1.PACCID = "";
                                    vouitems1.PROPERTY = 0;
                                    vouitems1.GRADE = 0;
                                    // Receivable differences are entered as negative debits. A
                                    // difference hj of 10.00 gives AMTDR -10.00, and both apTotal
                                    // and drTotal drop by 10.00.
                                    apTotal = apTotal - decimal.Parse(err1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["EGOL"].ToString().Trim();
                                    vouitems1.AMTDR = -decimal.Parse(err1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.AMTCR = 0;
                                    vouitems1.ISFCY = false;
                                    vouitems1.FCYNO = "RMB";
                                    vouitems1.FCYDR = 0;
                                    vouitems1.FCYCR = 0;
                                    // The negative amount is added, so drTotal decreases.
                                    drTotal = drTotal + (-decimal.Parse(err1.Tables[0].Rows[i]["hj"].ToString().Trim()));
                                    vouitems1.ACCNAME = erogds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    vouitems1.ISDEPTACC = bool.Parse(erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    vouitems1.ISEMPLACC = bool.Parse(erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    vouitems1.ISCORPACC = bool.Parse(erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    vouitems1.ISITEMACC = bool.Parse(erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (erogds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        vouitems1.DC = "D";
                                    }
                                    else
                                    {
                                        vouitems1.DC = "C";
                                    }
                                    string ssmore = "";
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = "";
                                    if (erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.CORPID = "";
                                        vouitems1.CUSTOMERNAME = err1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                        ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.SALE = err1.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                        ssmore = ssmore + "▁" + vouitems1.SALE;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.DEPTGID = err1.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                        ssmore = ssmore + "▁" + err1.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ITEMGID = "";
                                        if (dsCwDesignItem != null)
                                        {
                                            for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                            {
                                                if (err1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                                {
                                                    vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                    ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                                }
                                            }
                                        }
                                    }

                                    vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(erogds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                    vouitems1.EXPLAN = sgsc2;
                                    lastExplan = sgsc2;
                                    vouitems1.FCYEXRATE = 1;
                                    exRate = 1;
                                    vouitems1.BLNO = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                    {
                                        vouitems1.BLNO = err1.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ISSYS = false;
                                    }
                                    else
                                    {
                                        vouitems1.ISSYS = true;
                                    }

                                    vouitems1.QTYUNIT = "";
                                    vouitems1.QTYDR = 0;
                                    vouitems1.QTYCR = 0;
                                    vouitems1.DEPTID = "";
                                    vouitems1.EMPLID = "";
                                    vouitems1.PITEMID = 0;
                                    vouitems1.ITEMID = "";
                                    vouitems1.FIELD1 = "";
                                    vouitems1.FIELD2 = "";
                                    vouitems1.FIELD3 = "";
                                    vouitems1.FIELD4 = "";
                                    vouitems1.FIELD5 = "";
                                    vouitems1.FIELD6 = "";
                                    vouitems1.FIELD7 = "";
                                    vouitems1.FIELD8 = "";
                                    vouitems1.FIELD9 = "";
                                    vouitems1.FIELD10 = "";
                                    vouitems1.FSETTLCODE = "";
                                    vouitems1.FSETTLENO = "";
                                    vouitems1.MODIFIEDUSER = strUserID;

                                    vouitemslist.Add(vouitems1);

                                }
                            }
                        }

                        if (err2 != null)
                        {
                            if (err2.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < err2.Tables[0].Rows.Count; i++)
                                {
                                    string sgsc2 = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                    {
                                        sgsc2 = sgsc2 + " " + err2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                    }

                                    CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                    vouitems1.ORDNO = sGID.Trim();
                                    vouitems1.ITEMNO = 0;
                                    vouitems1.PACCID = "";
                                    vouitems1.PROPERTY = 0;
                                    vouitems1.GRADE = 0;
                                    apTotal = apTotal - decimal.Parse(err2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["EGOL"].ToString().Trim();
                                    vouitems1.AMTDR = -decimal.Parse(err2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.AMTCR = 0;
                                    vouitems1.ISFCY = false;
                                    // Foreign receivable difference: the currency is recorded and
                                    // FCYDR is the negated original amount.
                                    vouitems1.FCYNO = err2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                    sFcy = vouitems1.FCYNO;
                                    vouitems1.FCYDR = -decimal.Parse(err2.Tables[0].Rows[i]["je"].ToString().Trim());
                                    vouitems1.FCYCR = 0;
                                    drTotal = drTotal + (-decimal.Parse(err2.Tables[0].Rows[i]["hj"].ToString().Trim()));
                                    vouitems1.ACCNAME = erogds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    vouitems1.ISDEPTACC = bool.Parse(erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    vouitems1.ISEMPLACC = bool.Parse(erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    vouitems1.ISCORPACC = bool.Parse(erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    vouitems1.ISITEMACC = bool.Parse(erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (erogds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        vouitems1.DC = "D";
                                    }
                                    else
                                    {
                                        vouitems1.DC = "C";
                                    }
                                    string ssmore = "";
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = "";
                                    if (erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.CORPID = "";
                                        vouitems1.CUSTOMERNAME = err2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                        ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.SALE = err2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                        ssmore = ssmore + "▁" + vouitems1.SALE;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.DEPTGID = err2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                        ssmore = ssmore + "▁" + err2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ITEMGID = "";
                                        if (dsCwDesignItem != null)
                                        {
                                            for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                            {
                                                if (err2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                                {
                                                    vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                    ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                                }
                                            }
                                        }
                                    }

                                    vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(erogds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                    vouitems1.EXPLAN = sgsc2;
                                    lastExplan = sgsc2;
                                    // FCYEXRATE here is the sql13 difference selected as
                                    // EXCHANGERATE, not a full rate.
                                    vouitems1.FCYEXRATE = decimal.Parse(err2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                    exRate = vouitems1.FCYEXRATE;
                                    vouitems1.BLNO = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                    {
                                        vouitems1.BLNO = err2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ISSYS = false;
                                    }
                                    else
                                    {
                                        vouitems1.ISSYS = true;
                                    }

                                    vouitems1.QTYUNIT = "";
                                    vouitems1.QTYDR = 0;
                                    vouitems1.QTYCR = 0;
                                    vouitems1.DEPTID = "";
                                    vouitems1.EMPLID = "";
                                    vouitems1.PITEMID = 0;
                                    vouitems1.ITEMID = "";
                                    vouitems1.FIELD1 = "";
                                    vouitems1.FIELD2 = "";
                                    vouitems1.FIELD3 = "";
                                    vouitems1.FIELD4 = "";
                                    vouitems1.FIELD5 = "";
                                    vouitems1.FIELD6 = "";
                                    vouitems1.FIELD7 = "";
                                    vouitems1.FIELD8 = "";
                                    vouitems1.FIELD9 = "";
                                    vouitems1.FIELD10 = "";
                                    vouitems1.FSETTLCODE = "";
                                    vouitems1.FSETTLENO = "";
                                    vouitems1.MODIFIEDUSER = strUserID;

                                    vouitemslist.Add(vouitems1);

                                }

                            }
                        }

                        if (err3 != null)
                        {
                            if (err3.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < err3.Tables[0].Rows.Count; i++)
                                {
                                    string sgsc2 = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                    {
                                        sgsc2 = sgsc2 + " " + err3.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                    }

                                    CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                    vouitems1.ORDNO = sGID.Trim();
                                    vouitems1.ITEMNO = 0;
                                    vouitems1.PACCID = "";
                                    vouitems1.PROPERTY = 0;
                                    vouitems1.GRADE = 0;
                                    // Payable differences are positive debits: hj is added to
                                    // apTotal and drTotal.
                                    apTotal = apTotal + decimal.Parse(err3.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["EGOL"].ToString().Trim();
                                    // The RMB-form payable difference is a plain debit with no
                                    // foreign amount.
                                    vouitems1.AMTDR = decimal.Parse(err3.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.AMTCR = 0;
                                    vouitems1.ISFCY = false;
                                    vouitems1.FCYNO = "RMB";
                                    vouitems1.FCYDR = 0;
                                    vouitems1.FCYCR = 0;
                                    drTotal = drTotal + decimal.Parse(err3.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.ACCNAME = erogds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    vouitems1.ISDEPTACC = bool.Parse(erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    vouitems1.ISEMPLACC = bool.Parse(erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    vouitems1.ISCORPACC = bool.Parse(erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    vouitems1.ISITEMACC = bool.Parse(erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (erogds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        vouitems1.DC = "D";
                                    }
                                    else
                                    {
                                        vouitems1.DC = "C";
                                    }
                                    string ssmore = "";
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = "";
                                    if (erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.CORPID = "";
                                        vouitems1.CUSTOMERNAME = err3.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                        ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.SALE = err3.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                        ssmore = ssmore + "▁" + vouitems1.SALE;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.DEPTGID = err3.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                        ssmore = ssmore + "▁" + err3.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ITEMGID = "";
                                        if (dsCwDesignItem != null)
                                        {
                                            for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                            {
                                                if (err3.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                                {
                                                    vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                    ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                                }
                                            }
                                        }
                                    }

                                    vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(erogds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                    vouitems1.EXPLAN = sgsc2;
                                    lastExplan = sgsc2;
                                    vouitems1.BLNO = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                    {
                                        vouitems1.BLNO = err3.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    vouitems1.FCYEXRATE = 1;
                                    exRate = 1;
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ISSYS = false;
                                    }
                                    else
                                    {
                                        vouitems1.ISSYS = true;
                                    }

                                    vouitems1.QTYUNIT = "";
                                    vouitems1.QTYDR = 0;
                                    vouitems1.QTYCR = 0;
                                    vouitems1.DEPTID = "";
                                    vouitems1.EMPLID = "";
                                    vouitems1.PITEMID = 0;
                                    vouitems1.ITEMID = "";
                                    vouitems1.FIELD1 = "";
                                    vouitems1.FIELD2 = "";
                                    vouitems1.FIELD3 = "";
                                    vouitems1.FIELD4 = "";
                                    vouitems1.FIELD5 = "";
                                    vouitems1.FIELD6 = "";
                                    vouitems1.FIELD7 = "";
                                    vouitems1.FIELD8 = "";
                                    vouitems1.FIELD9 = "";
                                    vouitems1.FIELD10 = "";
                                    vouitems1.FSETTLCODE = "";
                                    vouitems1.FSETTLENO = "";
                                    vouitems1.MODIFIEDUSER = strUserID;

                                    vouitemslist.Add(vouitems1);

                                }
                            }
                        }

                        if (err4 != null)
                        {
                            if (err4.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < err4.Tables[0].Rows.Count; i++)
                                {
                                    string sgsc2 = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") //案件号
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") //提单号
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True") //账单号ACAD
                                    {
                                        sgsc2 = sgsc2 + " " + err4.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                    }

                                    CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                    vouitems1.ORDNO = sGID.Trim();
                                    vouitems1.ITEMNO = 0;
                                    vouitems1.PACCID = "";
                                    vouitems1.PROPERTY = 0;
                                    vouitems1.GRADE = 0;
                                    // Foreign payable difference: a positive debit with the
                                    // original amount in FCYDR. hj is added to arTotal and
                                    // drTotal, and the explanation leaves out BILLNO.
                                    arTotal = arTotal + decimal.Parse(err4.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["EGOL"].ToString().Trim();
                                    vouitems1.AMTDR = decimal.Parse(err4.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.AMTCR = 0;
                                    vouitems1.ISFCY = false;
                                    vouitems1.FCYNO = err4.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                    sFcy = vouitems1.FCYNO;
                                    vouitems1.FCYDR = decimal.Parse(err4.Tables[0].Rows[i]["je"].ToString().Trim());
                                    vouitems1.FCYCR = 0;
                                    drTotal = drTotal + decimal.Parse(err4.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.ACCNAME = erogds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    vouitems1.ISDEPTACC = bool.Parse(erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    vouitems1.ISEMPLACC = bool.Parse(erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    vouitems1.ISCORPACC = bool.Parse(erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    vouitems1.ISITEMACC = bool.Parse(erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (erogds.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        vouitems1.DC = "D";
                                    }
                                    else
                                    {
                                        vouitems1.DC = "C";
                                    }
                                    string ssmore = "";
                                    vouitems1.CORPID = "";
                                    vouitems1.CUSTOMERNAME = "";
                                    if (erogds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.CORPID = "";
                                        vouitems1.CUSTOMERNAME = err4.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                        ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.SALE = err4.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                        ssmore = ssmore + "▁" + vouitems1.SALE;
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.DEPTGID = err4.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                        ssmore = ssmore + "▁" + err4.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                    }

                                    if (erogds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ITEMGID = "";
                                        if (dsCwDesignItem != null)
                                        {
                                            for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                            {
                                                if (err4.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                                {
                                                    vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                    ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                                }
                                            }
                                        }
                                    }

                                    vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(erogds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;
                                    vouitems1.EXPLAN = sgsc2;
                                    lastExplan = sgsc2;
                                    // As with receivables, this rate is the selected difference
                                    // value.
                                    vouitems1.FCYEXRATE = decimal.Parse(err4.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                    exRate = vouitems1.FCYEXRATE;
                                    vouitems1.BLNO = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                    {
                                        vouitems1.BLNO = err4.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                    {
                                        vouitems1.ISSYS = false;
                                    }
                                    else
                                    {
                                        vouitems1.ISSYS = true;
                                    }

                                    vouitems1.QTYUNIT = "";
                                    vouitems1.QTYDR = 0;
                                    vouitems1.QTYCR = 0;
                                    vouitems1.DEPTID = "";
                                    vouitems1.EMPLID = "";
                                    vouitems1.PITEMID = 0;
                                    vouitems1.ITEMID = "";
                                    vouitems1.FIELD1 = "";
                                    vouitems1.FIELD2 = "";
                                    vouitems1.FIELD3 = "";
                                    vouitems1.FIELD4 = "";
                                    vouitems1.FIELD5 = "";
                                    vouitems1.FIELD6 = "";
                                    vouitems1.FIELD7 = "";
                                    vouitems1.FIELD8 = "";
                                    vouitems1.FIELD9 = "";
                                    vouitems1.FIELD10 = "";
                                    vouitems1.FSETTLCODE = "";
                                    vouitems1.FSETTLENO = "";
                                    vouitems1.MODIFIEDUSER = strUserID;

                                    vouitemslist.Add(vouitems1);

                                }
                            }
                        }


                    }
                }
                #endregion

                // Header totals start from the receivable credits (sumDr) and the payable and
                // exchange debits (sumCr). The cash terms are zero because both cash totals stay
                // 0.
                sumDr = sumDr + crTotal + cashRecTotal * exRate;
                sumCr = sumCr + drTotal + cashPayTotal * exRate;

                #region 插入凭证其它项目
                // Itemized cash items without a bank, from strsql9; only present when
                // ButtSettlement is true.
                if (cashds1 != null)
                {
                    if (cashds1.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < cashds1.Tables[0].Rows.Count; i++)
                        {
                            // A NULL sum converts to an empty string, so such rows are skipped
                            // rather than passed to decimal.Parse.
                            if (cashds1.Tables[0].Rows[i]["hj"].ToString().Trim() == "")
                            {
                                continue;
                            }
                            CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();

                            vouitems1.ORDNO = sGID.Trim();
                            vouitems1.ITEMNO = 0;
                            vouitems1.PACCID = "";
                            vouitems1.PROPERTY = 0;
                            vouitems1.GRADE = 0;

                            // Cash items always post to the CASH account with its name.
                            vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["CASH"].ToString().Trim();
                            vouitems1.ACCNAME = CASHds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();

                            // A receivable group is a debit to cash; its RMB amount is added to
                            // sumCr.
                            if (cashds1.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应收账款")
                            {
                                if (cashds1.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                                {
                                    vouitems1.AMTDR = decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.AMTCR = 0;
                                    sumCr = sumCr + decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());

                                    vouitems1.ISFCY = false;
                                    vouitems1.FCYDR = 0;
                                    vouitems1.FCYCR = 0;
                                }
                                else
                                {
                                    vouitems1.AMTDR = decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    vouitems1.AMTCR = 0;
                                    sumCr = sumCr + decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());

                                    // Non-RMB cash lines are marked ISFCY and carry je as the
                                    // foreign debit.
                                    vouitems1.ISFCY = true;
                                    vouitems1.FCYDR = decimal.Parse(cashds1.Tables[0].Rows[i]["je"].ToString().Trim());
                                    vouitems1.FCYCR = 0;
                                }
                                vouitems1.DC = "D";
                                // A receipt makes the voucher a BRTW type, unless a later cash or
                                // bank item changes it again.
                                sVkno = dsCwDesign.Tables[0].Rows[0]["BRTW"].ToString().Trim();

                            }
                            else if (cashds1.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应付账款")
                            {
                                if (cashds1.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                                {
                                    vouitems1.AMTDR = 0;
                                    vouitems1.AMTCR = decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    sumDr = sumDr + decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());

                                    vouitems1.ISFCY = false;
                                    vouitems1.FCYDR = 0;
                                    vouitems1.FCYCR = 0;
                                }
                                else
                                {
                                    vouitems1.AMTDR = 0;
                                    vouitems1.AMTCR = decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());
                                    sumDr = sumDr + decimal.Parse(cashds1.Tables[0].Rows[i]["hj"].ToString().Trim());

                                    vouitems1.ISFCY = true;
                                    vouitems1.FCYDR = 0;
                                    vouitems1.FCYCR = decimal.Parse(cashds1.Tables[0].Rows[i]["je"].ToString().Trim());
                                }
                                vouitems1.DC = "C";
                                // A payment switches the voucher type to BPVW.
                                sVkno = dsCwDesign.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                            }

                            // For RMB rows the query returns rate 1; otherwise the rate is the
                            // row's own rate or the derived hj/je ratio.
                            vouitems1.FCYNO = cashds1.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                            vouitems1.FCYEXRATE = decimal.Parse(cashds1.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                            exRate = decimal.Parse(cashds1.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());

                            // Cash items take their auxiliary flags from the CASH settings row.
                            vouitems1.ISDEPTACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            vouitems1.ISEMPLACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            vouitems1.ISCORPACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            vouitems1.ISITEMACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            string ssmore = "";
                            vouitems1.CORPID = "";
                            vouitems1.CUSTOMERNAME = "";
                            if (CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                            {
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = cashds1.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                            }

                            if (CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                            {
                                vouitems1.SALE = cashds1.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                ssmore = ssmore + "▁" + vouitems1.SALE;
                            }

                            if (CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                            {
                                vouitems1.DEPTGID = cashds1.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                ssmore = ssmore + "▁" + cashds1.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                            }

                            if (CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                            {
                                vouitems1.ITEMGID = "";
                                if (dsCwDesignItem != null)
                                {
                                    for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                    {
                                        if (cashds1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                        {
                                            vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                            ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                        }
                                    }
                                }
                            }

                            // The caption is built before SALE is cleared below, so the
                            // salesperson only survives in this text.
                            vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(CASHds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;

                            vouitems1.BLNO = "";
                            // Cash items reuse the explanation of the last receivable, payable or
                            // exchange item built.
                            vouitems1.EXPLAN = lastExplan;
                            vouitems1.QTYUNIT = "";
                            vouitems1.QTYDR = 0;
                            vouitems1.QTYCR = 0;
                            vouitems1.DEPTID = "";
                            vouitems1.EMPLID = "";
                            // SALE is cleared on cash items even if it was set from the row above.
                            vouitems1.SALE = "";
                            vouitems1.PITEMID = 0;
                            vouitems1.ITEMID = "";
                            vouitems1.FIELD1 = "";
                            vouitems1.FIELD2 = "";
                            vouitems1.FIELD3 = "";
                            vouitems1.FIELD4 = "";
                            vouitems1.FIELD5 = "";
                            vouitems1.FIELD6 = "";
                            vouitems1.FIELD7 = "";
                            vouitems1.FIELD8 = "";
                            vouitems1.FIELD9 = "";
                            vouitems1.FIELD10 = "";
                            // Cash items are always marked ISSYS true, whatever the ISVBM setting.
                            vouitems1.ISSYS = true;
                            vouitems1.FSETTLCODE = "";
                            vouitems1.FSETTLENO = "";
                            vouitems1.MODIFIEDUSER = strUserID;

                            vouitemslist.Add(vouitems1);
                        }
                    }
                }

                // Netted cash items without a bank, from sql8; only present when ButtSettlement is
                // false.
                if (cashds2 != null)
                {
                    if (cashds2.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < cashds2.Tables[0].Rows.Count; i++)
                        {
                            if (cashds2.Tables[0].Rows[i]["hj"].ToString().Trim() == "")
                            {
                                continue;
                            }
                            CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();

                            vouitems1.ORDNO = sGID.Trim();
                            vouitems1.ITEMNO = 0;
                            vouitems1.PACCID = "";
                            vouitems1.PROPERTY = 0;
                            vouitems1.GRADE = 0;

                            vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["CASH"].ToString().Trim();
                            vouitems1.ACCNAME = CASHds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();

                            if (cashds2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                            {
                                // The sign of the netted amount picks the side. For example,
                                // receipts of 1000 and payments of 300 give hj 700, a debit of 700
                                // added to sumCr. A net of -200 gives a credit of 200 added to
                                // sumDr.
                                decimal hj = decimal.Parse(cashds2.Tables[0].Rows[i]["hj"].ToString().Trim());

                                if (hj >= 0)
                                {
                                    vouitems1.AMTDR = hj;
                                    vouitems1.AMTCR = 0;
                                    sumCr = sumCr + hj;

                                    vouitems1.DC = "D";
                                    sVkno = dsCwDesign.Tables[0].Rows[0]["BRTW"].ToString().Trim();
                                }
                                else
                                {
                                    vouitems1.AMTDR = 0;
                                    vouitems1.AMTCR = -hj;
                                    sumDr = sumDr + (-hj);

                                    vouitems1.DC = "C";
                                    sVkno = dsCwDesign.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                                }

                                vouitems1.ISFCY = false;
                                vouitems1.FCYDR = 0;
                                vouitems1.FCYCR = 0;
                            }
                            else
                            {
                                // Foreign netted rows also need je, whose sign follows hj; it is
                                // negated together with hj on the credit side.
                                decimal hj = decimal.Parse(cashds2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                decimal je = decimal.Parse(cashds2.Tables[0].Rows[i]["je"].ToString().Trim());

                                if (hj >= 0)
                                {
                                    vouitems1.AMTDR = hj;
                                    vouitems1.AMTCR = 0;
                                    sumCr = sumCr + hj;

                                    vouitems1.FCYDR = je;
                                    vouitems1.FCYCR = 0;

                                    vouitems1.DC = "D";
                                    sVkno = dsCwDesign.Tables[0].Rows[0]["BRTW"].ToString().Trim();
                                }
                                else
                                {
                                    vouitems1.AMTDR = 0;
                                    vouitems1.AMTCR = -hj;
                                    sumDr = sumDr + (-hj);

                                    vouitems1.FCYDR = 0;
                                    // On a net payment the foreign credit amount is -je, so it is
                                    // recorded as a positive number.
                                    vouitems1.FCYCR = -je;

                                    vouitems1.DC = "C";
                                    sVkno = dsCwDesign.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                                }

                                vouitems1.ISFCY = true;
                            }

                            vouitems1.FCYNO = cashds2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                            vouitems1.FCYEXRATE = decimal.Parse(cashds2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                            exRate = decimal.Parse(cashds2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());

                            vouitems1.ISDEPTACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            vouitems1.ISEMPLACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            vouitems1.ISCORPACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            vouitems1.ISITEMACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());

                            string ssmore = "";
                            vouitems1.CORPID = "";
                            vouitems1.CUSTOMERNAME = "";
                            if (CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                            {
                                vouitems1.CORPID = "";
                                vouitems1.CUSTOMERNAME = cashds2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                            }

                            if (CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                            {
                                vouitems1.SALE = cashds2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                ssmore = ssmore + "▁" + vouitems1.SALE;
                            }

                            if (CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                            {
                                vouitems1.DEPTGID = cashds2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                ssmore = ssmore + "▁" + cashds2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                            }

                            if (CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                            {
                                vouitems1.ITEMGID = "";
                                if (dsCwDesignItem != null)
                                {
                                    for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                    {
                                        if (cashds2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                        {
                                            vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                            ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                        }
                                    }
                                }
                            }


                            vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(CASHds.Tables[0].Rows[0]["PACCGID"].ToString(), vouitems1.ACCNAME.ToString().Trim()) + ssmore;

                            vouitems1.BLNO = "";
                            vouitems1.EXPLAN = lastExplan;
                            vouitems1.QTYUNIT = "";
                            vouitems1.QTYDR = 0;
                            vouitems1.QTYCR = 0;
                            vouitems1.DEPTID = "";
                            vouitems1.EMPLID = "";
                            vouitems1.SALE = "";
                            vouitems1.PITEMID = 0;
                            vouitems1.ITEMID = "";
                            vouitems1.FIELD1 = "";
                            vouitems1.FIELD2 = "";
                            vouitems1.FIELD3 = "";
                            vouitems1.FIELD4 = "";
                            vouitems1.FIELD5 = "";
                            vouitems1.FIELD6 = "";
                            vouitems1.FIELD7 = "";
                            vouitems1.FIELD8 = "";
                            vouitems1.FIELD9 = "";
                            vouitems1.FIELD10 = "";
                            vouitems1.ISSYS = true;
                            vouitems1.FSETTLCODE = "";
                            vouitems1.FSETTLENO = "";
                            vouitems1.MODIFIEDUSER = strUserID;

                            vouitemslist.Add(vouitems1);
                        }
                    }
                }

                // Itemized per-bank items from accarr, built like the cash items but posted to the
                // matching bank's own account.
                if (accarr != null)
                {
                    if (accarr.Count > 0)
                    {
                        for (int n = 0; n < accarr.Count; n++)
                        {
                            DataSet d = (DataSet)accarr[n];
                            if (d != null)
                            {
                                if (d.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < d.Tables[0].Rows.Count; i++)
                                    {
                                        if (d.Tables[0].Rows[i]["hj"].ToString().Trim() == "")
                                        {
                                            continue;
                                        }
                                        CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();

                                        vouitems1.ORDNO = sGID.Trim();
                                        vouitems1.ITEMNO = 0;
                                        vouitems1.PACCID = "";
                                        vouitems1.PROPERTY = 0;
                                        vouitems1.GRADE = 0;

                                        vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["CASH"].ToString().Trim();
                                        vouitems1.ACCNAME = CASHds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        // Defaults to the CASH account, name and parent, so a row
                                        // matching no bank still posts to cash.
                                        string paccgid = CASHds.Tables[0].Rows[0]["PACCGID"].ToString().Trim();
                                        if (bankds != null)
                                        {
                                            if (bankds.Tables[0].Rows.Count > 0)
                                            {
                                                for (int k = 0; k < bankds.Tables[0].Rows.Count; k++)
                                                {
                                                    // A row matches a bank when either of its account
                                                    // columns equals that bank's GID. If several banks
                                                    // match, the last one in bankds wins.
                                                    if (d.Tables[0].Rows[i]["ACCOUNTRMB"].ToString().Trim() == bankds.Tables[0].Rows[k]["BankGid"].ToString().Trim() || d.Tables[0].Rows[i]["ACCOUNTUSD"].ToString().Trim() == bankds.Tables[0].Rows[k]["BankGid"].ToString().Trim())
                                                    {
                                                        vouitems1.ACCID = bankds.Tables[0].Rows[k]["ACCID"].ToString().Trim();
                                                        vouitems1.ACCNAME = bankds.Tables[0].Rows[k]["ACCNAME"].ToString().Trim();
                                                        paccgid = bankds.Tables[0].Rows[k]["PACCGID"].ToString().Trim();
                                                    }
                                                }
                                            }
                                        }

                                        // Receipts debit the bank and payments credit it, with the
                                        // same sumCr/sumDr bookkeeping and voucher type switch as
                                        // the cash items.
                                        if (d.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应收账款")
                                        {
                                            if (d.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                                            {
                                                vouitems1.AMTDR = decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());
                                                vouitems1.AMTCR = 0;
                                                sumCr = sumCr + decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());

                                                vouitems1.ISFCY = false;
                                                vouitems1.FCYDR = 0;
                                                vouitems1.FCYCR = 0;
                                            }
                                            else
                                            {
                                                vouitems1.AMTDR = decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());
                                                vouitems1.AMTCR = 0;
                                                sumCr = sumCr + decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());

                                                vouitems1.ISFCY = true;
                                                vouitems1.FCYDR = decimal.Parse(d.Tables[0].Rows[i]["je"].ToString().Trim());
                                                vouitems1.FCYCR = 0;
                                            }

                                            vouitems1.DC = "D";
                                            sVkno = dsCwDesign.Tables[0].Rows[0]["BRTW"].ToString().Trim();
                                        }
                                        else if (d.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应付账款")
                                        {
                                            if (d.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                                            {
                                                vouitems1.AMTDR = 0;
                                                vouitems1.AMTCR = decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());
                                                sumDr = sumDr + decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());

                                                vouitems1.ISFCY = false;
                                                vouitems1.FCYDR = 0;
                                                vouitems1.FCYCR = 0;
                                            }
                                            else
                                            {
                                                vouitems1.AMTDR = 0;
                                                vouitems1.AMTCR = decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());
                                                sumDr = sumDr + decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());

                                                vouitems1.ISFCY = true;
                                                vouitems1.FCYDR = 0;
                                                vouitems1.FCYCR = decimal.Parse(d.Tables[0].Rows[i]["je"].ToString().Trim());
                                            }

                                            vouitems1.DC = "C";
                                            sVkno = dsCwDesign.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                                        }

                                        vouitems1.FCYNO = d.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                        vouitems1.FCYEXRATE = decimal.Parse(d.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                        exRate = decimal.Parse(d.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());

                                        vouitems1.ISDEPTACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                        vouitems1.ISEMPLACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                        vouitems1.ISCORPACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                        vouitems1.ISITEMACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                        string ssmore = "";
                                        vouitems1.CORPID = "";
                                        vouitems1.CUSTOMERNAME = "";
                                        if (CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.CORPID = "";
                                            vouitems1.CUSTOMERNAME = d.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                            ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                        }

                                        if (CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.SALE = d.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                            ssmore = ssmore + "▁" + vouitems1.SALE;
                                        }

                                        if (CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.DEPTGID = d.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                            ssmore = ssmore + "▁" + d.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                        }

                                        if (CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.ITEMGID = "";
                                            if (dsCwDesignItem != null)
                                            {
                                                for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                                {
                                                    if (d.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                                    {
                                                        vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                        ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                                    }
                                                }
                                            }
                                        }


                                        // The caption uses the matched bank's parent account, or
                                        // the CASH parent when nothing matched.
                                        vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(paccgid, vouitems1.ACCNAME.ToString().Trim()) + ssmore;

                                        vouitems1.BLNO = "";
                                        vouitems1.EXPLAN = lastExplan;
                                        vouitems1.QTYUNIT = "";
                                        vouitems1.QTYDR = 0;
                                        vouitems1.QTYCR = 0;
                                        vouitems1.DEPTID = "";
                                        vouitems1.EMPLID = "";
                                        vouitems1.SALE = "";
                                        vouitems1.PITEMID = 0;
                                        vouitems1.ITEMID = "";
                                        vouitems1.FIELD1 = "";
                                        vouitems1.FIELD2 = "";
                                        vouitems1.FIELD3 = "";
                                        vouitems1.FIELD4 = "";
                                        vouitems1.FIELD5 = "";
                                        vouitems1.FIELD6 = "";
                                        vouitems1.FIELD7 = "";
                                        vouitems1.FIELD8 = "";
                                        vouitems1.FIELD9 = "";
                                        vouitems1.FIELD10 = "";
                                        vouitems1.ISSYS = true;
                                        vouitems1.FSETTLCODE = "";
                                        vouitems1.FSETTLENO = "";
                                        vouitems1.MODIFIEDUSER = strUserID;

                                        vouitemslist.Add(vouitems1);
                                    }
                                }
                            }
                        }
                    }
                }

                // Netted per-bank items from br2arr: bank account matching as above, side chosen
                // by the sign of the net amount.
                if (br2arr != null)
                {
                    if (br2arr.Count > 0)
                    {
                        for (int n = 0; n < br2arr.Count; n++)
                        {
                            DataSet d = (DataSet)br2arr[n];
                            if (d != null)
                            {
                                if (d.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < d.Tables[0].Rows.Count; i++)
                                    {
                                        if (d.Tables[0].Rows[i]["hj"].ToString().Trim() == "")
                                        {
                                            continue;
                                        }
                                        CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 = new CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();

                                        vouitems1.ORDNO = sGID.Trim();
                                        vouitems1.ITEMNO = 0;
                                        vouitems1.PACCID = "";
                                        vouitems1.PROPERTY = 0;
                                        vouitems1.GRADE = 0;

                                        vouitems1.ACCID = dsCwDesign.Tables[0].Rows[0]["CASH"].ToString().Trim();
                                        vouitems1.ACCNAME = CASHds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        string paccgid = CASHds.Tables[0].Rows[0]["PACCGID"].ToString().Trim();
                                        if (bankds != null)
                                        {
                                            if (bankds.Tables[0].Rows.Count > 0)
                                            {
                                                for (int k = 0; k < bankds.Tables[0].Rows.Count; k++)
                                                {
                                                    // The same GID match and last-match-wins rule as for
                                                    // the itemized bank items.
                                                    if (d.Tables[0].Rows[i]["ACCOUNTRMB"].ToString().Trim() == bankds.Tables[0].Rows[k]["BankGid"].ToString().Trim() || d.Tables[0].Rows[i]["ACCOUNTUSD"].ToString().Trim() == bankds.Tables[0].Rows[k]["BankGid"].ToString().Trim())
                                                    {
                                                        vouitems1.ACCID = bankds.Tables[0].Rows[k]["ACCID"].ToString().Trim();
                                                        vouitems1.ACCNAME = bankds.Tables[0].Rows[k]["ACCNAME"].ToString().Trim();
                                                        paccgid = bankds.Tables[0].Rows[k]["PACCGID"].ToString().Trim();
                                                    }
                                                }
                                            }
                                        }

                                        // The sign logic is the same as for netted cash:
                                        // non-negative nets are debits, negative nets become
                                        // positive credits.
                                        if (d.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                                        {
                                            decimal hj = decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());

                                            if (hj >= 0)
                                            {
                                                vouitems1.AMTDR = hj;
                                                vouitems1.AMTCR = 0;
                                                sumCr = sumCr + hj;

                                                vouitems1.DC = "D";
                                                sVkno = dsCwDesign.Tables[0].Rows[0]["BRTW"].ToString().Trim();
                                            }
                                            else
                                            {
                                                vouitems1.AMTDR = 0;
                                                vouitems1.AMTCR = -hj;
                                                sumDr = sumDr + (-hj);

                                                vouitems1.DC = "C";
                                                sVkno = dsCwDesign.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                                            }

                                            vouitems1.ISFCY = false;
                                            vouitems1.FCYDR = 0;
                                            vouitems1.FCYCR = 0;
                                        }
                                        else
                                        {
                                            decimal hj = decimal.Parse(d.Tables[0].Rows[i]["hj"].ToString().Trim());
                                            decimal je = decimal.Parse(d.Tables[0].Rows[i]["je"].ToString().Trim());

                                            if (hj >= 0)
                                            {
                                                vouitems1.AMTDR = hj;
                                                vouitems1.AMTCR = 0;
                                                sumCr = sumCr + hj;

                                                vouitems1.FCYDR = je;
                                                vouitems1.FCYCR = 0;

                                                vouitems1.DC = "D";
                                                sVkno = dsCwDesign.Tables[0].Rows[0]["BRTW"].ToString().Trim();
                                            }
                                            else
                                            {
                                                vouitems1.AMTDR = 0;
                                                vouitems1.AMTCR = -hj;
                                                sumDr = sumDr + (-hj);

                                                vouitems1.FCYDR = 0;
                                                vouitems1.FCYCR = -je;

                                                vouitems1.DC = "C";
                                                sVkno = dsCwDesign.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                                            }

                                            vouitems1.ISFCY = true;
                                        }

                                        vouitems1.FCYNO = d.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                        vouitems1.FCYEXRATE = decimal.Parse(d.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                        exRate = decimal.Parse(d.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());

                                        vouitems1.ISDEPTACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                        vouitems1.ISEMPLACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                        vouitems1.ISCORPACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                        vouitems1.ISITEMACC = bool.Parse(CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                        string ssmore = "";
                                        vouitems1.CORPID = "";
                                        vouitems1.CUSTOMERNAME = "";
                                        if (CASHds.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.CORPID = "";
                                            vouitems1.CUSTOMERNAME = d.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();

                                            ssmore = ssmore + "▁" + vouitems1.CUSTOMERNAME;
                                        }

                                        if (CASHds.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.SALE = d.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                            ssmore = ssmore + "▁" + vouitems1.SALE;
                                        }

                                        if (CASHds.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.DEPTGID = d.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                            ssmore = ssmore + "▁" + d.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                        }

                                        if (CASHds.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                        {
                                            vouitems1.ITEMGID = "";
                                            if (dsCwDesignItem != null)
                                            {
                                                for (int ci = 0; ci < dsCwDesignItem.Tables[0].Rows.Count; ci++)
                                                {
                                                    if (d.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[ci]["OPTYPE"].ToString().Trim())
                                                    {
                                                        vouitems1.ITEMGID = dsCwDesignItem.Tables[0].Rows[ci]["ITEMGID"].ToString().Trim();
                                                        ssmore = ssmore + "▁" + dsCwDesignItem.Tables[0].Rows[ci]["ITEMNAME"].ToString().Trim();
                                                    }
                                                }
                                            }
                                        }

                                        vouitems1.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(paccgid, vouitems1.ACCNAME.ToString().Trim()) + ssmore;

                                        vouitems1.BLNO = "";
                                        vouitems1.EXPLAN = lastExplan;
                                        vouitems1.QTYUNIT = "";
                                        vouitems1.QTYDR = 0;
                                        vouitems1.QTYCR = 0;
                                        vouitems1.DEPTID = "";
                                        vouitems1.EMPLID = "";
                                        vouitems1.SALE = "";
                                        vouitems1.PITEMID = 0;
                                        vouitems1.ITEMID = "";
                                        vouitems1.FIELD1 = "";
                                        vouitems1.FIELD2 = "";
                                        vouitems1.FIELD3 = "";
                                        vouitems1.FIELD4 = "";
                                        vouitems1.FIELD5 = "";
                                        vouitems1.FIELD6 = "";
                                        vouitems1.FIELD7 = "";
                                        vouitems1.FIELD8 = "";
                                        vouitems1.FIELD9 = "";
                                        vouitems1.FIELD10 = "";
                                        vouitems1.ISSYS = true;
                                        vouitems1.FSETTLCODE = "";
                                        vouitems1.FSETTLENO = "";
                                        vouitems1.MODIFIEDUSER = strUserID;

                                        vouitemslist.Add(vouitems1);
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                #region
                // The header shares ORDNO with the items and is saved before them.
                CalbeRo.MvcShipping.Models.MsCwVouchersGl.MsCwVouchersGl voucher = new CalbeRo.MvcShipping.Models.MsCwVouchersGl.MsCwVouchersGl();
                voucher.ORDNO = sGID.Trim();//单证ID号
                voucher.VOUDATE = headData.VOUDATE;//记账日期

                // Numbering uses the VOUDATE month, or strACCDATE's month when VOUDATE falls in an
                // earlier month. VOUDATE must start with seven characters that, followed by "-01",
                // parse as a date, and strACCDATE must have the same year-month form.
                string vs = headData.VOUDATE.Substring(0, 7);//记账日期必需大于等于当前账套月份。
                if (DateTime.Parse(vs + "-01") < DateTime.Parse(strACCDATE + "-01"))
                {
                    vs = strACCDATE;
                }
                // GetCwVOUNO receives the final voucher type code and numbering month. It returns
                // "~"-separated text whose parts are read next.
                string xn = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(sVkno.Trim(), vs, false);
                // RemoveEmptyEntries drops empty segments, so positions shift if any are blank. At
                // least four non-empty parts are needed, or indexing throws.
                string[] xns = xn.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                string ssk = xns[2].ToString().Trim();
                string ss1 = xns[3].ToString().Trim();
                // The third part becomes the voucher number, and the fourth is used as the suffix
                // of the full number.
                voucher.VOUNO = ssk;//主账系统凭证号
                // Year and month come from VOUDATE itself, even when the numbering month was moved
                // forward to strACCDATE.
                voucher.ACCYEAR = DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString();//凭证年度
                voucher.ACCMONTH = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();//会计期间
                // Single-digit months are zero-padded, so 3 becomes "03".
                if (voucher.ACCMONTH.ToString().Length == 1)
                {
                    voucher.ACCMONTH = "0" + voucher.ACCMONTH.ToString();
                }
                voucher.VKNO = sVkno.Trim();
                // The full number concatenates type, year, padded month and suffix. For example,
                // type "A", year y, month "03" and suffix "0012" give "A" + y + "030012". This
                // value is also written back to the settlement rows.
                voucher.VOUALLNO = voucher.VKNO + voucher.ACCYEAR + voucher.ACCMONTH + ss1; //记账凭证全部号
                // One attachment is always recorded.
                voucher.ATTACHS = 1;//附件张数
                // AMTDR receives sumDr and AMTCR receives sumCr, as accumulated above.
                voucher.AMTDR = sumDr;//借方金额
                voucher.AMTCR = sumCr;//贷方金额
                // The voucher currency is the last foreign currency seen, or "RMB".
                voucher.FCY = sFcy;//外币代码
                voucher.QTY = "";//数量
                voucher.VOUPROP = "";//会计凭证字
                // The preparer is taken from the header model passed in by the caller.
                voucher.PREPARED = headData.PREPARED.ToString().Trim();//凭证制作人
                voucher.CHECKED = "";//审核人
                voucher.ENTERED = "";//记账人
                voucher.ERRMSG = "";//错误信息
                voucher.ISDELETE = false;//是否删除
                voucher.DELETEUSER = "";//删除人

                // Marked as an insert so ModelObjectDB.Save adds a new row.
                voucher.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                HcUtility.Core.ModelObjectDB mb = new HcUtility.Core.ModelObjectDB();
                // The header is saved first; items are only written if this succeeds.
                dr = mb.Save(voucher, "");
                #endregion

                #region 新增凭证项目
                // Items are saved only after the header save reports success.
                if (dr.Success)
                {
                    // inor numbers items from 1 in list order.
                    int inor = 1;
                    foreach (CalbeRo.MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl vouitems1 in vouitemslist)
                    {
                        // Each item gets a fresh GUID as its key just before saving.
                        vouitems1.GID = System.Guid.NewGuid().ToString();
                        vouitems1.ITEMNO = inor;
                        vouitems1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                        HcUtility.Core.ModelObjectDB mb1 = new HcUtility.Core.ModelObjectDB();
                        // Each item is saved on its own. The first failure returns -2 at once, and
                        // the items after it are not attempted.
                        HcUtility.Comm.DBResult dr1 = mb1.Save(vouitems1, "");
                        if (!dr1.Success)
                        {
                            return -2;
                        }
                        inor = inor + 1;
                    }

                    // Stamps the processed settlement rows with the full voucher number. Every
                    // query here filters on an empty VOUCHERNO, so later runs skip these rows.
                    // sGids must therefore also match ch_fee_settlement.gid, the column the view
                    // exposes as gid_s.
                    sql = "update ch_fee_settlement set VOUCHERNO='" + voucher.VOUALLNO + "' where gid in(" + sGids.Trim() + ")";
                    // A failed update returns -2 after the voucher and items were already written.
                    bool bSave = da.GetExecuteSqlCommand(sql);
                    if (!bSave)
                    {
                        return -2;
                    }
                    #endregion
                }
                else
                {
                    // A failed header save returns -2 before any item is written.
                    return -2;
                }
            }
            else
            {
                // -3 means none of the receivable or payable result sets existed, so no voucher
                // was created.
                return -3;
            }

            // 1 means the header, all items and the settlement stamp were written.
            return 1;
        }
    }
}
