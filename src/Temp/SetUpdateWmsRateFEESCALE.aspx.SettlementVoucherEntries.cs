/*
 * Turns a set of selected fee-settlement records into one general-ledger voucher with detail
 * lines, as a static helper of a partial page class. getSCToSettlement first looks up the
 * configured ledger accounts for the accounting year. It then builds grouped SQL over
 * VW_ch_fee_settlement_do for receivables and payables, split into RMB and foreign-currency
 * queries when an account keeps foreign currency, plus per-bank and cash summary queries. Each
 * receivable group becomes a credit line and each payable group a debit line, with customer,
 * salesperson, department and item data chosen by each account's flags. The header is saved first
 * and the lines after it; if a line fails, the saved records are deleted and -2 is returned,
 * otherwise the header totals are recomputed from the lines.
 */
#region "引入命名空间"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using HcUtility;
using HcUtility.Comm;
using HcUtility.Core;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
#endregion

namespace CalbeRo.Temp
{
    public partial class SetUpdateWmsRateFEESCALE : System.Web.UI.Page
    {
        /// <summary>
        /// 生成生成应付账款凭证
        /// </summary>
        /// <param name="dsCwDesign">设置表</param>
        /// <param name="dsCwDesignItem">辅助核算方法设置表</param>
        protected static int getSCToSettlement(DataSet dsCwDesign, DataSet dsCwDesignItem,
            string strISMGSC, string sGids,
            CalbeRo.Areas.Account.Models.MsCwVouchersGl3.MsCwVouchersGl3 headData,
            List<CalbeRo.Areas.Account.Models.MsCwVouchersGl3.MsCwVouchersGl4> bodyList,
            string strACCDATE, string strUserID, string strCompanyID, DateTime dateMODIFIEDTIME,
            string strORDNO, string sVKNO, string sVOUNO, string sVOUALLNO, bool blISCHECKED, string sCHECKEDGID, DateTime dateCHECKEDTIME)
        {
            // Receives the result of saving the voucher header. Only its Success flag is read, and
            // a failed header save makes the method return -2 before any line is written.
            DBResult dbRes = new DBResult();
            string strSql = "";
            // Holds the explanation text of the most recent line built. Every line-building loop
            // overwrites it, so after all loops it holds the explanation of the last line added to
            // listItem.
            string strExplanLast = "";
            string strAccSuffix = "";
            // Currency code written to the header's FCY field. It stays "RMB" unless a
            // foreign-currency line is built, and then it takes that line's currency; with several
            // currencies the last one processed wins, so a USD receivable followed by a EUR
            // payable leaves "EUR".
            string se = "RMB";
            string strExplan = "";
            decimal strje = 0;
            decimal strje2 = 0;
            decimal strjehj = 0;
            // Running totals kept while lines are built: receivable groups add their RMB amount hj
            // to dcmAMTDR and dcmAMTCRDR, RMB payable groups add to dcmAMTCR and dcmAMTDRDR. The
            // header is saved with dcmAMTCRDRtoDR and dcmAMTDRDRtoCR, which nothing in the method
            // changes from zero; the header debit and credit totals are set by the SQL update run
            // after all lines are saved.
            decimal dcmAMTCR = 0;
            decimal dcmAMTDR = 0;
            decimal dcmAMTCRDR = 0;
            decimal dcmAMTDRDR = 0;
            decimal dcmAMTCRDRtoDR = 0;
            decimal dcmAMTDRDRtoCR = 0;
            string strMI = dsCwDesign.Tables[0].Rows[0]["TVW"].ToString().Trim();

            // Data-access object used for every query and update in the method; each GetAllSQL
            // result is read through its first table only.
            CalbeRo.EntityDA.T_ALL_DA db = new CalbeRo.EntityDA.T_ALL_DA();
            // The accounting date is quote-escaped once and reused in every account lookup. Only
            // its first four characters matter, because each lookup compares [YEAR] with
            // SUBSTRING(date,1,4), so the string must begin with a four-digit year for any account
            // row to be found.
            string strACCDATESql = (strACCDATE ?? "").Replace("'", "''");

            //1.2.应收明细，【挂应收款 用公司设置的通用科目，挂预收款用预收款的科目】 分组求和
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            // Each configured account code is looked up in cw_accitems_gl for that year, taking
            // the first match. Later code reads Rows[0] of these results without checking the row
            // count, so every code used by the chosen branch must exist in the ledger for that
            // year, or an IndexOutOfRangeException is thrown when its row is read.
            DataSet dsIS = db.GetAllSQL(strSql);
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            // ARFC takes foreign-currency receivable groups when the pending flag is off and ARFC
            // differs from AR; its row then supplies the name, direction, parent and auxiliary
            // flags for those lines.
            DataSet dsISFC = db.GetAllSQL(strSql);

            //1.1.应付明细，【挂应付款 用公司设置的通用科目，挂预付款用预付款的科目】 分组求和
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            // AP and APFC play the same roles for payables that AR and ARFC play for receivables:
            // AP receives RMB payable groups and APFC the foreign-currency ones.
            DataSet dsIP = db.GetAllSQL(strSql);
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            DataSet dsIPFC = db.GetAllSQL(strSql);

            // These four accounts replace AR/ARFC and AP/APFC when ISARMBSPENDING or
            // ISAPMBSPENDING is "True": ARMBSPENDING and APMBSPENDING take RMB groups, ARTMSFC and
            // APTMSFC take foreign-currency groups, each with flags from its own row here.
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            DataSet dsISMB = db.GetAllSQL(strSql);
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARTMSFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            DataSet dsISTM = db.GetAllSQL(strSql);
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            DataSet dsIPMB = db.GetAllSQL(strSql);
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["APTMSFC"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            DataSet dsIPTM = db.GetAllSQL(strSql);
            // The CASH account row decides which auxiliary columns are grouped and whether a
            // foreign-currency average rate is computed in the summary of settlements that name no
            // bank account.
            strSql = "SELECT top 1 * from cw_accitems_gl where ACCID='" + dsCwDesign.Tables[0].Rows[0]["CASH"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATESql + "',1,4)";
            DataSet dsICASH = db.GetAllSQL(strSql);
            // Finds the ledger accounts linked to banks used by the selected settlements. For each
            // settlement the bank GID is ACCOUNTRMB when it is non-empty and ACCOUNTUSD otherwise,
            // and settlements with neither set are ignored. sGids is pasted straight into IN(...),
            // so it must already be a comma-separated list of SQL literals; an empty sGids gives
            // IN () and the statement fails.
            strSql = "SELECT cw_accitems_gl.*,sys_bank.GID as BankGid from cw_accitems_gl INNER JOIN sys_bank on cw_accitems_gl.ACCID=sys_bank.CWGLACCID where cw_accitems_gl.[YEAR]=SUBSTRING('" + strACCDATESql + "',1,4) and sys_bank.GID in (select ACCOUNT from (SELECT isnull((case when isnull(ACCOUNTRMB,'')='' then isnull(ACCOUNTUSD,'') ELSE isnull(ACCOUNTRMB,'') END),'') as ACCOUNT from VW_ch_fee_settlement_do where 1=1 and gid_s in(" + sGids + ") and ((ACCOUNTRMB<>'' and ACCOUNTRMB is not NULL) OR (ACCOUNTUSD<>'' and ACCOUNTUSD is not NULL))) as a group by ACCOUNT)";
            DataSet dsIBank = db.GetAllSQL(strSql);

            // strRp collects report columns, each with a leading comma, that are selected and
            // grouped so they can be read into line explanations. With ISRPCLIENTNAME and
            // ISRPMBLNO both "True" it becomes ",CUSTOMERNAME,MBLNO". Flags are compared with the
            // text "True", which is what a bit column gives through ToString.
            string strRp = "";
            if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
            {
                strRp += ",CUSTOMERNAME";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
            {
                strRp += ",CUSTNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
            {
                strRp += ",MBLNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
            {
                strRp += ",VESSEL";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
            {
                strRp += ",VOYNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
            {
                strRp += ",BSSOURCE";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
            {
                // BILLNO is added only when the caller's strISMGSC does not already contain it, so
                // the column is not listed twice in the SELECT and GROUP BY that both receive
                // strRp and strISMGSC.
                if (strISMGSC.IndexOf("BILLNO") < 0)
                {
                    strRp += ",BILLNO";
                }
            }
            // BILLNO_ACAD is appended without checking strISMGSC, unlike BILLNO above.
            if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
            {
                strRp += ",BILLNO_ACAD";
            }

            // The AR and AP statements are filled by the branches below. The *FC statements stay
            // empty when an account is not given a separate foreign-currency query, and that empty
            // string is what later keeps the FC query from running and its DataSet null.
            string strSqlAPMBSPENDING = "";
            string strSqlARMBSPENDING = "";
            string strSqlAPMBSPENDINGFC = "";
            string strSqlARMBSPENDINGFC = "";
            string strSubARMBSPENDING = "";
            string strSubAPMBSPENDING = "";
            // The two plain lists receive one SQL statement per linked bank account; the *Red
            // lists later receive only those result sets that came back with at least one row.
            ArrayList aryarysARMBSPENDING = new ArrayList();
            ArrayList aryarysAPMBSPENDING = new ArrayList();
            ArrayList aryarysARMBSPENDINGRed = new ArrayList();
            ArrayList aryarysAPMBSPENDINGRed = new ArrayList();
            // Voucher lines are collected in the order they are built, RMB receivables, FC
            // receivables, RMB payables, then FC payables, and are numbered in that order when
            // saved.
            IList<MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl> listItem = new List<MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl>();


            //2.制作新凭证数据【制作借贷方凭证明细】
            string strisrttest = "";
            // strisrttest is the SQL expression used as the exchange rate in every amount
            // conversion below. With headData.ISRATE set, the view's own EXCHANGERATE column is
            // used for each fee.
            if (headData.ISRATE)
            {
                strisrttest = "EXCHANGERATE";
            }
            else
            {
                // Otherwise a CASE expression maps each currency in bodyList to its FCYEXRATE and
                // falls back to the view's rate for any other currency. For entries USD 7.1 and
                // EUR 7.8 the text is "(CASE WHEN CURRENCY='USD' THEN 7.1 WHEN CURRENCY='EUR' THEN
                // 7.8 ELSE EXCHANGERATE END)". At least one bodyList entry is needed for the CASE
                // to contain a WHEN.
                strisrttest = "(CASE";
                if (bodyList != null)
                {
                    if (bodyList.Count > 0)
                    {
                        for (int i = 0; i < bodyList.Count; i++)
                        {
                            // Each entry adds one WHEN branch in list order; if a currency appears
                            // twice, SQL takes the first matching WHEN, so the earlier entry's
                            // rate is the one applied.
                            strisrttest += " WHEN CURRENCY='" + bodyList[i].CURR.ToString().Trim() + "' THEN " + bodyList[i].FCYEXRATE.ToString().Trim() + "";
                        }
                    }
                }
                strisrttest += " ELSE EXCHANGERATE END)";
            }


            //2.1.挂应收账款：拼接SQL
            #region

            if (dsCwDesign.Tables[0].Rows[0]["ISARMBSPENDING"].ToString().Trim() == "True")
            {//是否海外应收暂估
                // Receivable groups go to the pending accounts. When ARMBSPENDING and ARTMSFC are
                // the same code, one column list built from dsISMB's flags serves both the RMB and
                // the FC query, and dsISMB's ISFCY decides whether an FC query is built at all.
                if (dsCwDesign.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARTMSFC"].ToString().Trim())
                {
                    string strISMGSC1 = strISMGSC;//工作单号

                    // Auxiliary columns are appended to the caller's strISMGSC by the account's
                    // flags: customer, salesperson, department GID and name, and the operation
                    // type used to match accounting items. CUSTOMERNAME is skipped when strRp
                    // already holds it. With customer and department flags set the list becomes
                    // strISMGSC + ",CUSTOMERNAME,DEPTGID,DEPTNAME".
                    if (dsISMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC1 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsISMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",SALE";
                    }
                    if (dsISMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsISMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        // OPLBNAME is selected only when dsCwDesignItem exists, which matches the
                        // line-building step that reads OPLBNAME only inside the same null check.
                        if (dsCwDesignItem != null) { strISMGSC1 += ",OPLBNAME"; }
                    }

                    // When the account keeps foreign currency, RMB and non-RMB fees are queried
                    // separately so FC lines can carry their original amount and rate; otherwise a
                    // single query converts every currency into RMB.
                    if (dsISMB.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // Each row is one group of receivable fees (FEETYPE=1): je is the summed
                        // original amount and hj is ROUND(SUM(ORIGAMOUNT*rate),2) using
                        // strisrttest. For example 100.255 and 50 at rate 1 give je 150.255 and hj
                        // 150.26. The reported CURRENCY and EXCHANGERATE are the constants 'RMB'
                        // and 1.
                        strSqlARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;

                        // The FC query groups by currency and also by the view's EXCHANGERATE, so
                        // one currency stored with two different rates yields two rows and two
                        // lines. For 100 USD at a strisrttest rate of 7.1 the row has je 100, hj
                        // 710.00, EXCHANGERATE 7.1. Rows are ordered by currency, then by the
                        // extra columns, which fixes the order of lines.
                        strSqlARMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC1;
                    }
                    else
                    {
                        // Without foreign-currency bookkeeping there is no ORIGCURRENCY filter:
                        // receivable fees in all currencies are converted to RMB and summed into
                        // RMB groups, and strSqlARMBSPENDINGFC stays empty so no FC query runs and
                        // no FC receivable lines are built.
                        strSqlARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;
                    }
                }
                else
                {
                    // With two different accounts, strISMGSC2 carries the RMB account's auxiliary
                    // columns and strISMGSC3 the FC account's, since each ledger account can
                    // require a different breakdown.
                    string strISMGSC2 = strISMGSC;//工作单号
                    string strISMGSC3 = strISMGSC;//工作单号

                    if (dsISMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC2 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsISMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",SALE";
                    }
                    if (dsISMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsISMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC2 += ",OPLBNAME"; }
                    }

                    // RMB receivable groups for ARMBSPENDING, grouped by that account's own
                    // columns.
                    strSqlARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " ORDER BY FEETYPE desc" + strRp + strISMGSC2;

                    // The FC pending account's own flags (dsISTM) decide the columns of the
                    // foreign-currency query.
                    if (dsISTM.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC3 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsISTM.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",SALE";
                    }
                    if (dsISTM.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsISTM.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC3 += ",OPLBNAME"; }
                    }

                    // In this branch the FC receivable query is built whatever ISFCY says on
                    // either account.
                    strSqlARMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC3;
                }
            }
            else
            {//明细科目应收应付科目一致时，默认科目ARFC走的是明细通用AR科目;目的是应收应付均从ARFC里走
                // The same choice for the ordinary accounts AR and ARFC: when they are equal, AR's
                // flags (dsIS) and AR's ISFCY decide both queries, and the FC lines still post to
                // ARFC, which is then the same code.
                if (dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim())
                {
                    string strISMGSC1 = strISMGSC;//工作单号

                    if (dsIS.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC1 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIS.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",SALE";
                    }
                    if (dsIS.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIS.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC1 += ",OPLBNAME"; }
                    }

                    if (dsIS.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        strSqlARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;

                        strSqlARMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC1;
                    }
                    else
                    {
                        strSqlARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;
                    }
                }
                else
                {
                    string strISMGSC2 = strISMGSC;//工作单号
                    string strISMGSC3 = strISMGSC;//工作单号

                    if (dsIS.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC2 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIS.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",SALE";
                    }
                    if (dsIS.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIS.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC2 += ",OPLBNAME"; }
                    }

                    strSqlARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " ORDER BY FEETYPE desc" + strRp + strISMGSC2;

                    // ARFC's own flags (dsISFC) shape the foreign-currency receivable query when
                    // it differs from AR.
                    if (dsISFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC3 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsISFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",SALE";
                    }
                    if (dsISFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsISFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC3 += ",OPLBNAME"; }
                    }

                    strSqlARMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=1 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC3;
                }
            }

            //2.2.挂应付账款：拼接SQL
            if (dsCwDesign.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString().Trim() == "True")
            {//是否海外应付暂估
                // Payables mirror receivables with FEETYPE=2: APMBSPENDING and APTMSFC under
                // ISAPMBSPENDING, AP and APFC otherwise, with the same equal-account and ISFCY
                // splitting.
                if (dsCwDesign.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APTMSFC"].ToString().Trim())
                {
                    string strISMGSC1 = strISMGSC;//工作单号

                    if (dsIPMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC1 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIPMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",SALE";
                    }
                    if (dsIPMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIPMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC1 += ",OPLBNAME"; }
                    }

                    // As for receivables, ISFCY on the shared payable account decides between a
                    // split RMB/FC pair of queries and a single all-RMB query with no FC
                    // statement.
                    if (dsIPMB.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        strSqlAPMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;

                        strSqlAPMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC1;
                    }
                    else
                    {
                        strSqlAPMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;
                    }
                }
                else
                {
                    // Separate column lists: strISMGSC2 from APMBSPENDING's flags for RMB
                    // payables, strISMGSC3 from APTMSFC's flags for FC payables.
                    string strISMGSC2 = strISMGSC;//工作单号
                    string strISMGSC3 = strISMGSC;//工作单号

                    if (dsIPMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC2 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIPMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",SALE";
                    }
                    if (dsIPMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIPMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC2 += ",OPLBNAME"; }
                    }
                    strSqlAPMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " ORDER BY FEETYPE desc" + strRp + strISMGSC2;

                    // APTMSFC's flags (dsIPTM) decide which auxiliary columns the FC payable query
                    // groups by.
                    if (dsIPTM.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC3 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIPTM.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",SALE";
                    }
                    if (dsIPTM.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIPTM.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC3 += ",OPLBNAME"; }
                    }
                    strSqlAPMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC3;
                }
            }
            else
            {
                // When AP and APFC are the same code, AP's flags (dsIP) build one column list for
                // both payable queries.
                if (dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim())
                {
                    string strISMGSC1 = strISMGSC;//工作单号
                    if (dsIP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC1 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",SALE";
                    }
                    if (dsIP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC1 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC1 += ",OPLBNAME"; }
                    }

                    if (dsIP.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        strSqlAPMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;
                        strSqlAPMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC1;
                    }
                    else
                    {
                        strSqlAPMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC1 + " ORDER BY FEETYPE desc" + strRp + strISMGSC1;
                    }
                }
                else
                {
                    string strISMGSC2 = strISMGSC;//工作单号
                    string strISMGSC3 = strISMGSC;//工作单号
                    if (dsIP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC2 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",SALE";
                    }
                    if (dsIP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC2 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC2 += ",OPLBNAME"; }
                    }
                    strSqlAPMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY='RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC2 + " ORDER BY FEETYPE desc" + strRp + strISMGSC2;

                    // APFC's flags (dsIPFC) shape the FC payable query when it differs from AP.
                    if (dsIPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strISMGSC3 += ",CUSTOMERNAME";
                        }
                    }
                    if (dsIPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",SALE";
                    }
                    if (dsIPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strISMGSC3 += ",DEPTGID,DEPTNAME";
                    }
                    if (dsIPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null) { strISMGSC3 += ",OPLBNAME"; }
                    }
                    strSqlAPMBSPENDINGFC = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,ORIGCURRENCY as CURRENCY," + strisrttest + " as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and FEETYPE=2 and ORIGCURRENCY<>'RMB' and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,EXCHANGERATE,CURRENCY,ORIGCURRENCY,ACCOUNTRMB,ACCOUNTUSD" + strRp + strISMGSC3 + " ORDER BY FEETYPE desc,ORIGCURRENCY" + strRp + strISMGSC3;
                }
            }
            #endregion

            //对账户进行汇总
            #region
            if (headData.ButtSettlement)//结算费用带出 不需要分应收应付
            {
                #region
                // With ButtSettlement set, the cash and bank summaries keep receivables and
                // payables apart by FEETYPE; the other branch nets them into one amount. In both
                // branches the department appears only as DEPTGID, without DEPTNAME.
                string strISMGSC2 = strISMGSC;//工作单号

                if (dsICASH.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        strISMGSC2 += ",CUSTOMERNAME";
                    }
                }
                if (dsICASH.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    strISMGSC2 += ",SALE";
                }
                if (dsICASH.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    strISMGSC2 += ",DEPTGID";
                }
                if (dsICASH.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null) { strISMGSC2 += ",OPLBNAME"; }
                }

                // With ISFCY on the cash account, an inner query sums AMOUNT as je and the
                // converted ORIGAMOUNT as hj per currency, and the outer query derives an average
                // rate ROUND(SUM(hj)/SUM(je),5), fixing RMB at 1. For example je 100 and hj 712.34
                // give 7.12340.
                if (dsICASH.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // Only settlements with neither ACCOUNTRMB nor ACCOUNTUSD set (null or empty)
                    // are included, so bank-linked settlements are counted only in the per-bank
                    // statements below.
                    strSubARMBSPENDING = "SELECT FEETYPE,CURRENCY,(case when CURRENCY='RMB' then 1 else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) END) as EXCHANGERATE,SUM(je) AS je,SUM(hj) AS hj" + strISMGSC2 + " from (SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,CURRENCY,1 as EXCHANGERATE,SUM(AMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj" + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ")  GROUP BY EXCHANGERATE,CURRENCY,FEETYPE" + strISMGSC2 + ") as a GROUP BY EXCHANGERATE,CURRENCY,FEETYPE" + strISMGSC2 + " ORDER BY CURRENCY,FEETYPE" + strISMGSC2;
                }
                else
                {
                    // Without ISFCY every currency is converted to RMB and summed per FEETYPE plus
                    // the cash account's auxiliary columns.
                    strSubARMBSPENDING = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj" + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE" + strISMGSC2 + " ORDER BY FEETYPE" + strISMGSC2;
                }
                // One statement per linked bank account; the bank's ledger row supplies its own
                // auxiliary flags, and a settlement matches when either ACCOUNTRMB or ACCOUNTUSD
                // equals that bank's GID.
                if (dsIBank != null)
                {
                    for (int i = 0; i < dsIBank.Tables[0].Rows.Count; i++)
                    {
                        string strISMGSC3 = strISMGSC;//工作单号

                        if (dsIBank.Tables[0].Rows[i]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                            {
                                strISMGSC3 += ",CUSTOMERNAME";
                            }
                        }
                        if (dsIBank.Tables[0].Rows[i]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            strISMGSC3 += ",SALE";
                        }
                        if (dsIBank.Tables[0].Rows[i]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            strISMGSC3 += ",DEPTGID";
                        }
                        if (dsIBank.Tables[0].Rows[i]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesignItem != null) { strISMGSC3 += ",OPLBNAME"; }
                        }

                        if (dsIBank.Tables[0].Rows[i]["ISFCY"].ToString().Trim() == "True")
                        {
                            // Same two-level average-rate calculation as the cash summary, but
                            // also grouped by ACCOUNTRMB and ACCOUNTUSD, so a settlement naming
                            // the bank in both fields and one naming it in only one fall into
                            // separate groups.
                            strSql = "SELECT FEETYPE,CURRENCY,(case when CURRENCY='RMB' then 1 else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) END) as EXCHANGERATE,ACCOUNTRMB,ACCOUNTUSD,SUM(je) AS je,SUM(hj) AS hj" + strISMGSC3 + " from (SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,CURRENCY,1 as EXCHANGERATE,ACCOUNTRMB,ACCOUNTUSD,SUM(AMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj" + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ")  GROUP BY EXCHANGERATE,CURRENCY,ACCOUNTRMB,ACCOUNTUSD,FEETYPE" + strISMGSC3 + ") as a GROUP BY EXCHANGERATE,CURRENCY,ACCOUNTRMB,ACCOUNTUSD,FEETYPE" + strISMGSC3 + " ORDER BY CURRENCY,FEETYPE" + strISMGSC3;
                        }
                        else
                        {
                            // RMB-only bank summary: amounts converted with strisrttest and
                            // grouped per FEETYPE and bank fields.
                            strSql = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE,'RMB' as CURRENCY,1 as EXCHANGERATE,ACCOUNTRMB,ACCOUNTUSD,SUM(ORIGAMOUNT) AS je,convert(decimal(18,2),round(SUM(ORIGAMOUNT*" + strisrttest + "),2)) AS hj" + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ")  GROUP BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strISMGSC3 + " ORDER BY FEETYPE,ACCOUNTRMB,ACCOUNTUSD" + strISMGSC3;
                        }

                        // Statements are only queued here; they run after the receivable and
                        // payable queries.
                        aryarysARMBSPENDING.Add(strSql);
                    }
                }
                #endregion
            }
            else
            {
                // Without ButtSettlement, receivables and payables are netted: FEETYPE=1 amounts
                // count positive and every other type negative. For one group with receivables of
                // 1000 and payables of 300, je is 700.
                string strISMGSC2 = strISMGSC;//工作单号
                if (dsICASH.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                    {
                        strISMGSC2 += ",CUSTOMERNAME";
                    }
                }
                if (dsICASH.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    strISMGSC2 += ",SALE";
                }
                if (dsICASH.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    strISMGSC2 += ",DEPTGID";
                }
                if (dsICASH.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null) { strISMGSC2 += ",OPLBNAME"; }
                }

                if (dsICASH.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // The foreign-currency net summary computes the net je and net hj per currency
                    // and then the average rate SUM(hj)/SUM(je) to five places, as in the
                    // ButtSettlement branch.
                    strSubAPMBSPENDING = "SELECT CURRENCY,(case when CURRENCY='RMB' then 1 else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) END) as EXCHANGERATE,SUM(je) AS je,SUM(hj) AS hj" + strISMGSC2 + " from (SELECT CURRENCY,1 as EXCHANGERATE,SUM((case when FEETYPE=1 then AMOUNT else (-AMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + strisrttest + "),2)) AS hj" + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ")  GROUP BY EXCHANGERATE,CURRENCY" + strISMGSC2 + ") as a GROUP BY EXCHANGERATE,CURRENCY" + strISMGSC2 + " ORDER BY CURRENCY" + strISMGSC2;
                }
                else
                {
                    // The non-FCY net query has no GROUP BY of its own; grouping is added only
                    // when auxiliary columns exist.
                    strSubAPMBSPENDING = "SELECT 'RMB' as CURRENCY,1 as EXCHANGERATE,SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + strisrttest + "),2)) AS hj" + strISMGSC2 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='' or ACCOUNTRMB is NULL) and (ACCOUNTUSD='' OR ACCOUNTUSD is NULL) and gid_s in (" + sGids.Trim() + ") ";
                    string strISMGSC1 = strISMGSC2.Trim();
                    if (strISMGSC1.Trim() != "")
                    {
                        // Every column is appended as ",NAME", so Substring(1) drops the leading
                        // comma to form a GROUP BY list: ",CUSTOMERNAME,SALE" becomes
                        // "CUSTOMERNAME,SALE". With no columns the query returns one aggregate row
                        // over all matching settlements. strISMGSC itself must be empty or begin
                        // with a comma, since every query appends it straight after a column name.
                        strISMGSC1 = strISMGSC1.Trim().Substring(1);
                        strSubAPMBSPENDING += " GROUP BY " + strISMGSC1;
                        strSubAPMBSPENDING += " ORDER BY " + strISMGSC1;
                    }
                }
                if (dsIBank != null)
                {
                    for (int i = 0; i < dsIBank.Tables[0].Rows.Count; i++)
                    {
                        string strISMGSC3 = strISMGSC;//工作单号

                        if (dsIBank.Tables[0].Rows[i]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() != "True")
                            {
                                strISMGSC3 += ",CUSTOMERNAME";
                            }
                        }
                        if (dsIBank.Tables[0].Rows[i]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            strISMGSC3 += ",SALE";
                        }
                        if (dsIBank.Tables[0].Rows[i]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            strISMGSC3 += ",DEPTGID";
                        }
                        if (dsIBank.Tables[0].Rows[i]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            if (dsCwDesignItem != null) { strISMGSC3 += ",OPLBNAME"; }
                        }

                        if (dsIBank.Tables[0].Rows[i]["ISFCY"].ToString().Trim() == "True")
                        {
                            // Net per bank and currency with the same average-rate step;
                            // ACCOUNTRMB and ACCOUNTUSD are selected and grouped so each row stays
                            // tied to one bank combination.
                            strSql = "SELECT ACCOUNTRMB,ACCOUNTUSD,CURRENCY,(case when CURRENCY='RMB' then 1 else convert(numeric(8,5),round(SUM(hj)/SUM(je),5)) END) as EXCHANGERATE,SUM(je) AS je,SUM(hj) AS hj" + strISMGSC3 + " from (SELECT ACCOUNTRMB,ACCOUNTUSD,CURRENCY,1 as EXCHANGERATE,SUM((case when FEETYPE=1 then AMOUNT else (-AMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + strisrttest + "),2)) AS hj" + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ")  GROUP BY ACCOUNTRMB,ACCOUNTUSD,EXCHANGERATE,CURRENCY" + strISMGSC3 + ") as a GROUP BY ACCOUNTRMB,ACCOUNTUSD,EXCHANGERATE,CURRENCY" + strISMGSC3 + " ORDER BY CURRENCY" + strISMGSC3;
                        }
                        else
                        {
                            // RMB net per bank. strISMGSC3 keeps its leading comma here, which
                            // fits because it follows ACCOUNTUSD in the GROUP BY and ORDER BY
                            // lists.
                            strSql = "SELECT ACCOUNTRMB,ACCOUNTUSD,'RMB' as CURRENCY,1 as EXCHANGERATE,SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)) AS je,convert(decimal(18,2),round(SUM((case when FEETYPE=1 then ORIGAMOUNT else (-ORIGAMOUNT) end)*" + strisrttest + "),2)) AS hj" + strISMGSC3 + " From VW_ch_fee_settlement_do WHERE 1=1 and (ACCOUNTRMB='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "' or ACCOUNTUSD='" + dsIBank.Tables[0].Rows[i]["BankGid"].ToString().Trim() + "') and gid_s in (" + sGids.Trim() + ") ";
                            strSql += " GROUP BY ACCOUNTRMB,ACCOUNTUSD" + strISMGSC3.Trim();
                            strSql += " ORDER BY ACCOUNTRMB,ACCOUNTUSD" + strISMGSC3.Trim();
                        }

                        // Queued for execution after the payable queries.
                        aryarysAPMBSPENDING.Add(strSql);
                    }
                }
            }

            // The receivable query always runs, since every branch above sets strSqlARMBSPENDING;
            // its FC partner runs only when one was built.
            DataSet dsIMBSql = db.GetAllSQL(strSqlARMBSPENDING);
            DataSet dsIMBSqlFC = null;
            if (strSqlARMBSPENDINGFC.Trim() != "")
            {
                dsIMBSqlFC = db.GetAllSQL(strSqlARMBSPENDINGFC);
            }

            // Payable queries, run the same way: the RMB statement always, the FC statement only
            // when non-empty.
            DataSet dsIMBSql2 = db.GetAllSQL(strSqlAPMBSPENDING);
            DataSet dsIMBSqlFC2 = null;
            if (strSqlAPMBSPENDINGFC.Trim() != "")
            {
                dsIMBSqlFC2 = db.GetAllSQL(strSqlAPMBSPENDINGFC);
            }

            // strSubARMBSPENDING is filled only in the ButtSettlement branch, so the cash summary
            // query runs only there.
            DataSet dsIMBSql3 = null;
            if (strSubARMBSPENDING.Trim() != "")
            {
                dsIMBSql3 = db.GetAllSQL(strSubARMBSPENDING);
            }

            if (aryarysARMBSPENDING != null)
            {
                if (aryarysARMBSPENDING.Count > 0)
                {
                    for (int i = 0; i < aryarysARMBSPENDING.Count; i++)
                    {
                        DataSet dsIMBSql4 = null;
                        // Each queued bank statement is run; result sets with no rows are dropped
                        // and the rest kept in order in aryarysARMBSPENDINGRed.
                        if (aryarysARMBSPENDING[i].ToString().Trim() != "")
                        {
                            dsIMBSql4 = db.GetAllSQL(aryarysARMBSPENDING[i].ToString().Trim());
                            if (dsIMBSql4 != null)
                            {
                                if (dsIMBSql4.Tables[0].Rows.Count > 0)
                                {
                                    aryarysARMBSPENDINGRed.Add(dsIMBSql4);
                                }
                            }
                        }
                    }
                }
            }

            // strSubAPMBSPENDING is filled only when ButtSettlement is off, so the net cash query
            // runs only in that case.
            DataSet dsIMBSql25 = null;
            if (strSubAPMBSPENDING.Trim() != "")
            {
                dsIMBSql25 = db.GetAllSQL(strSubAPMBSPENDING);
            }
            if (aryarysAPMBSPENDING != null)
            {
                if (aryarysAPMBSPENDING.Count > 0)
                {
                    for (int i = 0; i < aryarysAPMBSPENDING.Count; i++)
                    {
                        DataSet dsIMBSql4 = null;
                        // Same as for the ButtSettlement list: non-empty bank results are kept in
                        // aryarysAPMBSPENDINGRed in statement order.
                        if (aryarysAPMBSPENDING[i].ToString().Trim() != "")
                        {
                            dsIMBSql4 = db.GetAllSQL(aryarysAPMBSPENDING[i].ToString().Trim());
                            if (dsIMBSql4 != null)
                            {
                                if (dsIMBSql4.Tables[0].Rows.Count > 0)
                                {
                                    aryarysAPMBSPENDINGRed.Add(dsIMBSql4);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            //生成凭证表数据

            if (dsIMBSql != null || dsIMBSqlFC != null || dsIMBSql2 != null || dsIMBSqlFC2 != null)
            {

                // Receivable lines choose their account by the same ISARMBSPENDING flag used to
                // build the queries, so every auxiliary column read from a row was selected by the
                // matching query.
                if (dsCwDesign.Tables[0].Rows[0]["ISARMBSPENDING"].ToString().Trim() == "True")
                {
                    if (dsIMBSql != null)
                    {
                        if (dsIMBSql.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSql.Tables[0].Rows.Count; i++)
                            {
                                // The explanation is built from the same flags that put columns
                                // into strRp, so each column read here exists in the row. The text
                                // starts with a space: customer and MBL flags with values CustA
                                // and MB001 give " CustA MB001".
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["BILLNO"].ToString().Trim();

                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();

                                }
                                // ITEMNO 0 is temporary; the save loop renumbers every line from
                                // 1.
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTDR += decimal.Parse(dsIMBSql.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim();
                                data.AMTDR = 0;
                                // A receivable group is posted as a credit of its RMB total hj;
                                // RMB lines carry no foreign-currency amounts.
                                data.AMTCR = decimal.Parse(dsIMBSql.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ISFCY = false;
                                data.FCYNO = "RMB";
                                data.FCYDR = 0;
                                data.FCYCR = 0;
                                dcmAMTCRDR += decimal.Parse(dsIMBSql.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsISMB.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsISMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsISMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsISMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsISMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                // DC comes from the account's configured direction: "借" (debit)
                                // maps to "D" and anything else to "C", regardless of whether the
                                // amount is placed in AMTDR or AMTCR.
                                if (dsISMB.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                // strAccSuffix is reset for each line and collects "▁"-separated
                                // auxiliary values in the fixed order customer, salesperson,
                                // department name, item name, for example "▁CustA▁Sales1▁Dept1".
                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsISMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSql.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsISMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSql.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsISMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSql.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSql.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsISMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        // The item is found by comparing the row's OPLBNAME with
                                        // each OPTYPE in dsCwDesignItem. With several matches
                                        // ITEMGID ends as the last match while every matching
                                        // ITEMNAME is appended to the suffix; with none, ITEMGID
                                        // stays empty and nothing is appended.
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSql.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                // ACCALL is setCAGA's result for the account's parent GID and
                                // name, followed by the auxiliary suffix.
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsISMB.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                                

                                // RMB lines always use rate 1.
                                data.FCYEXRATE = 1;
                                strje = 1;
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSql.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                // ISSYS is the opposite of the configuration's ISVBM flag.
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                                
                                // The remaining quantity, employee and free fields are set to
                                // empty strings and zeros.
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                             
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                               

                                listItem.Add(data);
                            }
                        }
                    }
                    // Foreign-currency receivable groups: credit the converted RMB amount hj, and
                    // keep the original summed amount je in FCYCR and the currency in FCYNO.
                    if (dsIMBSqlFC != null)
                    {
                        if (dsIMBSqlFC.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSqlFC.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["BILLNO"].ToString().Trim();

                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();

                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTDR += decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["ARTMSFC"].ToString().Trim();
                                data.AMTDR = 0;
                                data.AMTCR = decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ISFCY = false;
                                data.FCYNO = dsIMBSqlFC.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                // se follows the latest FC line, so the header shows a foreign
                                // currency whenever at least one FC line exists.
                                se = data.FCYNO;
                                data.FCYDR = 0;
                                data.FCYCR = decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["je"].ToString().Trim());
                                dcmAMTCRDR += decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsISTM.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsISTM.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsISTM.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsISTM.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsISTM.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsISTM.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsISTM.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSqlFC.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsISTM.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSqlFC.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsISTM.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSqlFC.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSqlFC.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsISTM.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSqlFC.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsISTM.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                               
                                // The rate is the group's EXCHANGERATE from the query, which is
                                // the strisrttest value; for je 100 at 7.1 the line gets FCYCR
                                // 100, AMTCR 710.00 and FCYEXRATE 7.1.
                                data.FCYEXRATE = decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                strje = data.FCYEXRATE;
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSqlFC.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                                
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                              
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                               

                                listItem.Add(data);
                            }
                        }
                    }
                }
                else
                {
                    // Ordinary receivable accounts: RMB groups post to AR with dsIS's name and
                    // flags, FC groups to ARFC with dsISFC's. When AR's ISFCY was off, the single
                    // all-RMB query lands here and no FC lines follow.
                    if (dsIMBSql != null)
                    {
                        if (dsIMBSql.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSql.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTDR += decimal.Parse(dsIMBSql.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // AR receives the RMB groups even when it equals ARFC.
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim();
                                data.AMTDR = 0;
                                data.AMTCR = decimal.Parse(dsIMBSql.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ISFCY = false;
                                data.FCYNO = "RMB";
                                data.FCYDR = 0;
                                data.FCYCR = 0;
                                dcmAMTCRDR += decimal.Parse(dsIMBSql.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsIS.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsIS.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsIS.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsIS.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsIS.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsIS.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }
                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsIS.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSql.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsIS.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSql.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsIS.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSql.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSql.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsIS.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSql.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsIS.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                                
                                data.FCYEXRATE = 1;
                                strje = 1;
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSql.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                               
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                              
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                              

                                listItem.Add(data);
                            }
                        }
                    }
                    // Foreign-currency receivables to ARFC, with the original amount in FCYCR and
                    // the group's rate in FCYEXRATE.
                    if (dsIMBSqlFC != null)
                    {
                        if (dsIMBSqlFC.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSqlFC.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTDR += decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // ARFC is used as the account code; its name, direction and parent
                                // come from dsISFC.
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim();
                                data.AMTDR = 0;
                                data.AMTCR = decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ISFCY = false;
                                data.FCYNO = dsIMBSqlFC.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                se = data.FCYNO;
                                data.FCYDR = 0;
                                data.FCYCR = decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["je"].ToString().Trim());
                                dcmAMTCRDR += decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsISFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsISFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsISFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsISFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsISFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsISFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsISFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSqlFC.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsISFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSqlFC.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsISFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSqlFC.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSqlFC.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsISFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSqlFC.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsISFC.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;
                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                               
                                data.FCYEXRATE = decimal.Parse(dsIMBSqlFC.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                strje = data.FCYEXRATE;
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSqlFC.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }

                                
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                               
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                               

                                listItem.Add(data);
                            }
                        }
                    }
                }
                // Payable lines are debits: APMBSPENDING and APTMSFC under ISAPMBSPENDING, AP and
                // APFC otherwise.
                if (dsCwDesign.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString().Trim() == "True")
                {
                    if (dsIMBSql2 != null)
                    {
                        if (dsIMBSql2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSql2.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTCR += decimal.Parse(dsIMBSql2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim();
                                // A payable group is posted as a debit of its RMB total hj with no
                                // foreign-currency amounts.
                                data.AMTDR = decimal.Parse(dsIMBSql2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.AMTCR = 0;
                                data.ISFCY = false;
                                data.FCYNO = "RMB";
                                data.FCYDR = 0;
                                data.FCYCR = 0;
                                dcmAMTDRDR += decimal.Parse(dsIMBSql2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsIPMB.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsIPMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsIPMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsIPMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsIPMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsIPMB.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsIPMB.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSql2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsIPMB.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSql2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsIPMB.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSql2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSql2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsIPMB.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSql2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsIPMB.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSql2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                data.FCYEXRATE = 1;
                                strje = 1;
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                               
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                               
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                                

                                listItem.Add(data);
                            }
                        }
                    }
                    // Foreign-currency payables: debit the converted amount hj, with the original
                    // amount in FCYDR and the currency in FCYNO.
                    if (dsIMBSqlFC2 != null)
                    {
                        if (dsIMBSqlFC2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSqlFC2.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();

                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();

                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTDR += decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["APTMSFC"].ToString().Trim();
                                // APTMSFC receives the debit, with name, direction and auxiliary
                                // flags from dsIPTM.
                                data.AMTDR = decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.AMTCR = 0;
                                data.ISFCY = false;
                                data.FCYNO = dsIMBSqlFC2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                se = data.FCYNO;
                                // FCYDR holds the summed original amount of the group, e.g. 200
                                // EUR, while AMTDR holds its RMB conversion.
                                data.FCYDR = decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["je"].ToString().Trim());
                                data.FCYCR = 0;
                                dcmAMTCRDR += decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsIPTM.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsIPTM.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsIPTM.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsIPTM.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsIPTM.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsIPTM.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsIPTM.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSqlFC2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsIPTM.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSqlFC2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsIPTM.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSqlFC2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSqlFC2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsIPTM.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSqlFC2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsIPTM.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                                // The group's rate from the query; for 200 EUR at 7.8 the line has
                                // FCYDR 200, AMTDR 1560.00 and FCYEXRATE 7.8.
                                data.FCYEXRATE = decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSqlFC2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                strje = data.FCYEXRATE;
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                                
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                               
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                                

                                listItem.Add(data);
                            }
                        }
                    }
                }
                else
                {
                    // Ordinary payable accounts: RMB groups to AP with dsIP's settings, FC groups
                    // to APFC with dsIPFC's.
                    if (dsIMBSql2 != null)
                    {
                        if (dsIMBSql2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSql2.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["BILLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSql2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTCR += decimal.Parse(dsIMBSql2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // AP receives the RMB payable groups even when it equals APFC.
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim();
                                data.AMTDR = decimal.Parse(dsIMBSql2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.AMTCR = 0;
                                data.ISFCY = false;
                                data.FCYNO = "RMB";
                                data.FCYDR = 0;
                                data.FCYCR = 0;
                                dcmAMTDRDR += decimal.Parse(dsIMBSql2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsIP.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsIP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsIP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsIP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsIP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsIP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsIP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSql2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsIP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSql2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsIP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSql2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSql2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsIP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSql2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsIP.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                                data.FCYEXRATE = 1;
                                strje = 1;
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSql2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                                
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                               
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
                               

                                listItem.Add(data);
                            }
                        }
                    }
                    // Foreign-currency payables to APFC, built from the FC payable result set.
                    if (dsIMBSqlFC2 != null)
                    {
                        if (dsIMBSqlFC2.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsIMBSqlFC2.Tables[0].Rows.Count; i++)
                            {
                                strExplan = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPBILLNO_ACAD"].ToString().Trim() == "True")
                                {
                                    strExplan = strExplan + " " + dsIMBSqlFC2.Tables[0].Rows[i]["BILLNO_ACAD"].ToString().Trim();
                                }
                                MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl data = new MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl();
                                data.ORDNO = strORDNO.Trim();

                                data.ITEMNO = 0;
                                data.PACCID = "";
                                data.PROPERTY = 0;
                                data.GRADE = 0;
                                dcmAMTDR += decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                // APFC is the account code; its name, direction, parent and
                                // auxiliary flags come from dsIPFC.
                                data.ACCID = dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim();
                                data.AMTDR = decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.AMTCR = 0;
                                data.ISFCY = false;
                                data.FCYNO = dsIMBSqlFC2.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                se = data.FCYNO;
                                data.FCYDR = decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["je"].ToString().Trim());
                                data.FCYCR = 0;
                                dcmAMTCRDR += decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["hj"].ToString().Trim());
                                data.ACCNAME = dsIPFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                data.ISDEPTACC = bool.Parse(dsIPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                data.ISEMPLACC = bool.Parse(dsIPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                data.ISCORPACC = bool.Parse(dsIPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                data.ISITEMACC = bool.Parse(dsIPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsIPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    data.DC = "D";
                                }
                                else
                                {
                                    data.DC = "C";
                                }

                                strAccSuffix = "";
                                data.CORPID = "";
                                data.CUSTOMERNAME = "";
                                if (dsIPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    data.CORPID = "";
                                    data.CUSTOMERNAME = dsIMBSqlFC2.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    strAccSuffix += "▁" + data.CUSTOMERNAME;
                                }
                                if (dsIPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    data.SALE = dsIMBSqlFC2.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strAccSuffix += "▁" + data.SALE;
                                }
                                if (dsIPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    data.DEPTGID = dsIMBSqlFC2.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strAccSuffix += "▁" + dsIMBSqlFC2.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsIPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    data.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                        {
                                            if (dsIMBSqlFC2.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                            {
                                                data.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                                strAccSuffix += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                data.ACCALL = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.setCAGA(dsIPFC.Tables[0].Rows[0]["PACCGID"].ToString(), data.ACCNAME.ToString().Trim()) + strAccSuffix;

                                data.EXPLAN = strExplan;
                                strExplanLast = strExplan;
                                data.FCYEXRATE = decimal.Parse(dsIMBSqlFC2.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                data.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                                {
                                    data.BLNO = dsIMBSqlFC2.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                strje = data.FCYEXRATE;
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    data.ISSYS = false;
                                }
                                else
                                {
                                    data.ISSYS = true;
                                }
                                
                                data.QTYUNIT = "";
                                data.QTYDR = 0;
                                data.QTYCR = 0;
                                data.DEPTID = "";
                                data.EMPLID = "";
                                data.PITEMID = 0;
                                data.ITEMID = "";

                                data.FIELD1 = "";
                                data.FIELD2 = "";
                                data.FIELD3 = "";
                                data.FIELD4 = "";
                                data.FIELD5 = "";
                                data.FIELD6 = "";
                                data.FIELD7 = "";
                                data.FIELD8 = "";
                                data.FIELD9 = "";
                                data.FIELD10 = "";
                                
                                data.FSETTLCODE = "";
                                data.FSETTLENO = "";
                                data.MODIFIEDUSER = strUserID;
              
                                listItem.Add(data);
                            }
                        }
                    }
                }

                // The header is built only after every line exists in memory, with VOUDATE and
                // PREPARED taken from headData.
                MvcShipping.Models.MsCwVouchersGl.MsCwVouchersGl dataIMB = new MvcShipping.Models.MsCwVouchersGl.MsCwVouchersGl();
                dataIMB.ORDNO = strORDNO;
                dataIMB.VOUDATE = headData.VOUDATE;
                dataIMB.VOUNO = sVOUNO;
                // ACCYEAR and ACCMONTH parse VOUDATE's string form back into a DateTime; the month
                // is padded to two digits, so March becomes "03".
                dataIMB.ACCYEAR = System.DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString();
                dataIMB.ACCMONTH = System.DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                if (dataIMB.ACCMONTH.ToString().Length == 1)
                {
                    dataIMB.ACCMONTH = "0" + dataIMB.ACCMONTH.ToString();
                }
                dataIMB.VKNO = sVKNO;
                dataIMB.VOUALLNO = sVOUALLNO;
                // ATTACHS is fixed at 1.
                dataIMB.ATTACHS = 1;
                // The amounts saved here are replaced by the totals update that runs after the
                // lines are saved.
                dataIMB.AMTDR = dcmAMTCRDRtoDR;
                dataIMB.AMTCR = dcmAMTDRDRtoCR;
                // "RMB" unless a foreign-currency line was built, in which case the last such
                // line's currency.
                dataIMB.FCY = se;
                dataIMB.QTY = "";
                dataIMB.VOUPROP = "";
                dataIMB.PREPARED = headData.PREPARED.ToString().Trim();
                dataIMB.ISCHECKED = blISCHECKED;
                dataIMB.CHECKED = sCHECKEDGID;
                dataIMB.CHECKEDTIME = dateCHECKEDTIME;
                dataIMB.ENTERED = "";
                dataIMB.ERRMSG = "";
                dataIMB.ISDELETE = false;
                dataIMB.DELETEUSER = "";

                // The header is saved before any line; if it fails, nothing else is written and -2
                // is returned.
                dataIMB.DbOperationType = DbOperationType.Add;
                ModelObjectDB modelObjectDBIMB = new ModelObjectDB();
                dbRes = modelObjectDBIMB.Save(dataIMB, "");
                if (dbRes.Success)
                {
                    // Lines are numbered from 1 in list order, and each receives a new GUID as its
                    // GID before it is saved.
                    int iItemNo = 1;
                    foreach (MvcShipping.Models.MsCwVouitemsGl.MsCwVouitemsGl item in listItem)
                    {
                        item.GID = Guid.NewGuid().ToString();
                        item.ITEMNO = iItemNo;
                        item.DbOperationType = DbOperationType.Add;
                        ModelObjectDB modelObjectDB = new ModelObjectDB();
                        DBResult dbResDIV = modelObjectDB.Save(item, "");
                        // When a line fails to save, the lines already saved and the header are
                        // passed to Delete and -2 is returned. If the third line fails, iItemNo is
                        // 3, so Take(2) passes lines one and two.
                        if (!dbResDIV.Success)
                        {
                            modelObjectDB.Delete(listItem.Take(iItemNo - 1));
                            modelObjectDBIMB.Delete(dataIMB);
                            return -2;
                        }

                        iItemNo++;
                    }

                    // Writes the check state onto the header by ORDNO; dateCHECKEDTIME and
                    // blISCHECKED go into the SQL through their default string forms, "True" or
                    // "False" for the flag. The method returns 1 whatever these two updates
                    // report.
                    strSql = "update cw_vouchers_gl set CHECKEDTIME='" + dateCHECKEDTIME + "',ISCHECKED='" + blISCHECKED + "' where ORDNO='" + (strORDNO ?? "").Replace("'", "''") + "'";
                    bool xnew = db.GetExecuteSqlCommand(strSql);
                    // Header AMTDR and AMTCR become the sums of the saved lines' AMTDR and AMTCR
                    // for this ORDNO, or 0 when there are none. Credits of 710.00 and 150.26 with
                    // one debit of 300 give AMTCR 860.26 and AMTDR 300.
                    strSql = "UPDATE cw_vouchers_gl set amtdr=ISNULL((SELECT sum(amtdr) from cw_vouitems_gl where ORDNO=cw_vouchers_gl.ORDNO),0),amtcr=ISNULL((SELECT sum(amtcr) from cw_vouitems_gl where ORDNO=cw_vouchers_gl.ORDNO),0) where ORDNO='" + (strORDNO ?? "").Replace("'", "''") + "'";
                    xnew = db.GetExecuteSqlCommand(strSql);
                }
                else
                {
                    // Header save failed; no lines were written.
                    return -2;
                }
            }
            else
            {
                // Reached only when all four receivable and payable result sets are null. A result
                // set that is present but empty still leads to a saved header, which then has no
                // lines.
                return -3;
            }
            // Header, lines and total updates have all run.
            return 1;
        }
    }
}
