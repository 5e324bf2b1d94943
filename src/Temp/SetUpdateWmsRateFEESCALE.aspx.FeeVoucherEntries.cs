/*
 * Builds and saves one general-ledger voucher from a set of fee records. getSC reads the settings
 * of eight configured accounts and assembles grouped SQL over VW_FEE for receivables, payables,
 * income, spending and net income, each split into local and foreign currency where the account
 * asks for it. It runs those queries and turns every result row into a voucher entry in list. Then
 * it saves the header and each entry in order; if any entry fails, the entries already saved and
 * the header are deleted. Shared local strings such as strGROUP_ACC are reused by every query and
 * are reset before each one.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using HcUtility.Core;
using System.Collections.Generic;

namespace CalbeRo.Temp
{
    public partial class SetUpdateWmsRateFEESCALE : System.Web.UI.Page
    {
        /// <summary>
        /// Row 0 of dsCwDesign supplies the account IDs (AR, ARFC, AP, APFC, MBINCOME, MBSPENDING,
        /// TMFCI, TMSFC), the AMCODE mode and the yes/no flags, so that table needs at least one
        /// row. dsCwDesignItem maps OPLBNAME values to items, sGids selects the fees, headData
        /// gives the voucher date, the preparer and the ISRATE switch, and bodyList gives
        /// per-currency override rates when ISRATE is false. Returns 1 when the header and all
        /// entries are saved, -2 when a save fails, and -3 when no receivable or payable result set
        /// exists.
        /// </summary>
        protected static int getSC(DataSet dsCwDesign, DataSet dsCwDesignItem, string strISCTGCIC, string sGids, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strCompanyID, DateTime dateMODIFIEDTIME, string strORDNO, string sVKNO, string sVOUNO, string sVOUALLNO, bool blISCHECKED, string sCHECKEDGID, DateTime dateCHECKEDTIME)
        {
            // Holds the header save result; its Success flag decides whether any entry is saved.
            DBResult aResult = new DBResult();

            string sSQL = "";
            string strACC = "";

            // Header currency. Each foreign-currency entry built below overwrites it with its own
            // currency, so it ends as the currency of the last such entry, or RMB when none is
            // built.
            string strFCYNO = "RMB";
            // Running totals. decFCSJFJEX, decFCSDFJEX, decFCSORDJE and decFCSJE feed the header's
            // debit and credit figures; decEXCHANGERATE keeps the rate of the last receivable or
            // payable entry built.
            decimal decEXCHANGERATE = 0; decimal decJFZJE = 0; decimal decDFZJE = 0;
            decimal decJFORDJE = 0; decimal decDFORDJE = 0;
            decimal decFCSJFJEX = 0; decimal decFCSDFJEX = 0;
            decimal decORDJE = 0; decimal decGATHERJE = 0; decimal decFCSORDJE = 0;
            decimal decFCSJE = 0;

            string TVW = dsCwDesign.Tables[0].Rows[0]["TVW"].ToString().Trim();

            T_ALL_DA dbC = new T_ALL_DA();
            // strACCDATE supplies the accounting year: SUBSTRING(...,1,4) takes its first four
            // characters, so the value must begin with the four-digit year.
            string strACCDATE = BasicDataRefDAL.GetACCDATE();
            // Loads the chart-of-accounts row of each configured account ID for that year: AR and
            // ARFC, AP and APFC, MBINCOME and MBSPENDING, TMFCI and TMSFC. Later code reads
            // Rows[0] of each result for ACCNAME, PACCGID and DC and for the flags ISCORPACC,
            // ISEMPLACC, ISDEPTACC, ISITEMACC and ISFCY, so every configured account must exist in
            // that year or the indexing throws.
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
            DataSet dsAR = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "'";
            DataSet dsARFC = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
            DataSet dsAP = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim() + "'";
            DataSet dsAPFC = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() + "'";
            DataSet dsMBINCOME = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() + "'";
            DataSet dsMBSPENDING = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim() + "'";
            DataSet dsTMFCI = dbC.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim() + "'";
            DataSet dsTMSFC = dbC.GetAllSQL(sSQL);
            // strGROUP lists the document columns chosen by the design flags, each with a leading
            // comma, in a fixed order. It is appended to the select list, GROUP BY and ORDER BY of
            // every receivable and payable query, and the entry loops read the same columns back
            // to build the explanation text. Example: ISCUSTNO and ISVESSEL true give
            // ",CUSTNO,VESSEL".
            string strGROUP = "";
            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
            {
                strGROUP += ",SETTLEMENTNAME";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
            {
                strGROUP += ",CUSTNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
            {
                strGROUP += ",MBLNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
            {
                strGROUP += ",VESSEL";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
            {
                strGROUP += ",VOYNO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
            {
                strGROUP += ",BSSOURCE";
            }
            // strGROUP_MBI gets the same columns, but only when ISMBINCOME is "False". Otherwise
            // it stays empty, and the income, spending and net queries are not split by document
            // columns, which gives fewer and larger income and spending entries.
            string strGROUP_MBI = "";
            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
            {
                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                {
                    strGROUP_MBI += ",SETTLEMENTNAME";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                {
                    strGROUP_MBI += ",CUSTNO";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                {
                    strGROUP_MBI += ",MBLNO";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                {
                    strGROUP_MBI += ",VESSEL";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                {
                    strGROUP_MBI += ",VOYNO";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                {
                    strGROUP_MBI += ",BSSOURCE";
                }
            }
            // strGROUP_ACC is scratch space for the auxiliary-accounting columns of whichever
            // account the next query posts to. Every block resets it first so that one account's
            // columns never carry over into another query.
            string strGROUP_ACC = "";
            // Query texts. _J covers RMB fees or all fees, _P covers non-RMB fees; JF is
            // receivables, DF payables, MBI income, MSP spending and TMI net income. A _P text
            // left empty means its query is skipped and its result set stays null.
            string strJF_J = "";
            string strJF_P = "";
            string strDF_J = "";
            string strDF_P = "";

            string strMBI_J = "";
            string strMBI_P = "";
            string strMSP_J = "";
            string strMSP_P = "";
            string strTMI_J = "";
            string strTMI_P = "";
            // Entries in the order they are built; saving assigns ITEMNO from this order.
            IList<MsCwVouitemsGl> list = new List<MsCwVouitemsGl>();
            // ISRATE true uses each fee's stored EXCHANGERATE; false lets bodyList override the
            // rates of the currencies it names.
            if (headData.ISRATE == true)
            {
                #region 本币+外币
                // When the receivable account and the foreign receivable account share an ID, one
                // account row, dsAR, decides both the grouping and whether currencies are split.
                if (dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    // ISCORPACC adds SETTLEMENTNAME unless ISCLIENTNAME has already put it in
                    // strGROUP, so the column never appears twice in the select list or GROUP BY.
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    // Employee accounting groups by SALE, so each salesperson gets a separate
                    // entry.
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    // Department accounting groups by DEPTGID and DEPTNAME together, so the entry
                    // can carry the ID while its account text shows the name.
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    // Item accounting groups by OPLBNAME only when dsCwDesignItem exists, because
                    // that table is what maps OPLBNAME to an item.
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // When the account is kept in foreign currency it gets two queries, one for
                    // RMB rows and one for non-RMB rows. Both also group by EXCHANGERATE and
                    // CURRENCY, so every currency and rate becomes its own entry.
                    if (dsAR.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //总额 有外币原币金额
                        strJF_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        // je sums the original amounts and hj the local amounts, where each
                        // AMOUNT*EXCHANGERATE is rounded to two decimals before the sum. Example:
                        // two RMB rows of 3.333 at rate 1 give je 6.666 and hj 6.66. sGids is
                        // placed verbatim inside IN (...), so it must already be a valid SQL value
                        // list.
                        strJF_J = strJF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                        // The grouping strings follow the fixed columns. Example: strGROUP
                        // ",CUSTNO" and strGROUP_ACC ",SALE" give "GROUP BY
                        // FEETYPE,EXCHANGERATE,CURRENCY,CUSTNO,SALE", and the same tail follows
                        // "AS hj " in the select list. strISCTGCIC is appended in all three places
                        // too, so it must be empty or a comma-led column list.
                        strJF_J = strJF_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_J = strJF_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;

                        // Non-RMB receipts posted to the same account; each currency and rate pair
                        // yields one row.
                        strJF_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_P = strJF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                        strJF_P = strJF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_P = strJF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // Without foreign-currency accounting, one query covers every currency.
                        // strJF_P stays empty, so no foreign receivable entry is built, and hj
                        // still converts each fee to local value.
                        strJF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_J = strJF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收'";
                        strJF_J = strJF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_J = strJF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    }
                }
                else
                {
                    // The IDs differ: RMB receivables are grouped by dsAR's settings and non-RMB
                    // receivables by dsARFC's, so each part follows the account it will post to.
                    strGROUP_ACC = "";
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    //科目设置不是外币
                    strJF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    // Only RMB rows go to AR here. They are grouped by FEETYPE and the chosen
                    // columns but not by CURRENCY or rate, so all RMB receipts with equal grouping
                    // values merge into one entry.
                    strJF_J = strJF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                    strJF_J = strJF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_J = strJF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    //如果费用中存在外币(科目设置不是外币的情况)
                    strGROUP_ACC = "";
                    // Grouping is rebuilt from the ARFC row's flags for the non-RMB query; the
                    // ISCLIENTNAME test still prevents a duplicate SETTLEMENTNAME.
                    if (dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB receipts for ARFC, split by EXCHANGERATE and CURRENCY. Example: USD
                    // fees at two different stored rates give two rows and therefore two entries.
                    strJF_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_P = strJF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                    strJF_P = strJF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_P = strJF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;

                }
                // Payables follow the receivable logic with FEETYPE '付' and the AP and APFC
                // accounts; the entry loops post them on the credit side.
                if (dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim())
                {
                    // Auxiliary grouping for payables comes from the AP row's flags.
                    strGROUP_ACC = "";
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // With AP kept in foreign currency, RMB and non-RMB payments are queried
                    // separately, each split by rate and currency.
                    if (dsAP.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // RMB payments for AP; ORDER BY FEETYPE desc,CURRENCY keeps the output
                        // order stable for a given grouping.
                        strDF_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                        strDF_J = strDF_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;

                        // Non-RMB payments for the same AP account, one row per currency and rate.
                        strDF_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_P = strDF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                        strDF_P = strDF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_P = strDF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // A single payable query over all currencies: strDF_P stays empty, and
                        // every payment is posted to AP at its local value.
                        strDF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付'";
                        strDF_J = strDF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;

                        //如果没有外币,就不用计算
                    }
                }
                else
                {
                    // The IDs differ: RMB payments follow AP's settings and foreign payments
                    // APFC's.
                    strGROUP_ACC = "";
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // RMB payments only, grouped without rate or currency.
                    strDF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_J = strDF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                    strDF_J = strDF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_J = strDF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;

                    strGROUP_ACC = "";
                    // The grouping columns for the foreign payable query are taken from the APFC
                    // row.
                    if (dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB payments for APFC, split by rate and currency.
                    strDF_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_P = strDF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                    strDF_P = strDF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_P = strDF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                }
                // The income queries read receipts again but group by strGROUP_MBI instead of
                // strGROUP. Their auxiliary columns come from the MBINCOME account, or from TMFCI
                // for the foreign part when the two IDs differ. The full-amount mode posts these
                // results.
                if (dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        // SETTLEMENTNAME is tested by searching strGROUP_MBI, because that string,
                        // not the design flag, says whether the column is already present. When
                        // ISMBINCOME is not "False", strGROUP_MBI is empty and the account's own
                        // flag alone decides.
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // A foreign-currency income account gets RMB receipts and other receipts in
                    // separate queries, split by rate and currency.
                    if (dsMBINCOME.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // RMB receipts for MBINCOME. Example: with strGROUP_MBI empty and
                        // strGROUP_ACC ",SALE", one row per rate, currency and salesperson.
                        strMBI_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                        strMBI_J = strMBI_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                        // Non-RMB receipts posted to the same income account, one row per currency
                        // and rate.
                        strMBI_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_P = strMBI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                        strMBI_P = strMBI_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_P = strMBI_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // Otherwise one query sums all receipts, with hj giving their local value.
                        strMBI_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收'";
                        strMBI_J = strMBI_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                }
                else
                {
                    // The IDs differ: RMB income follows MBINCOME's settings and foreign income
                    // TMFCI's.
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }


                    // RMB receipts only, for MBINCOME.
                    strMBI_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_J = strMBI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                    strMBI_J = strMBI_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_J = strMBI_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                    // The grouping for the foreign income query is rebuilt from the TMFCI row's
                    // flags.
                    strGROUP_ACC = "";
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB receipts for TMFCI, split by rate and currency.
                    strMBI_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_P = strMBI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                    strMBI_P = strMBI_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_P = strMBI_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                }
                // The spending queries repeat the income pattern for payments ('付'), using
                // MBSPENDING and TMSFC; they feed the full-amount mode.
                if (dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim())
                {
                    // SETTLEMENTNAME is again tested against strGROUP_MBI so it is not selected
                    // twice.
                    strGROUP_ACC = "";
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Foreign-currency spending account: RMB and non-RMB payments are queried
                    // separately.
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // RMB payments for MBSPENDING, split by rate and currency.
                        strMSP_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                        strMSP_J = strMSP_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                        // Non-RMB payments for MBSPENDING.
                        strMSP_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_P = strMSP_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                        strMSP_P = strMSP_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_P = strMSP_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // A single spending query over all payments in local value; strMSP_P stays
                        // empty.
                        strMSP_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付'";
                        strMSP_J = strMSP_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                }
                else
                {
                    // The IDs differ: RMB spending follows MBSPENDING's flags and foreign spending
                    // TMSFC's.
                    strGROUP_ACC = "";
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // RMB payments only, for MBSPENDING.
                    strMSP_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_J = strMSP_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                    strMSP_J = strMSP_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_J = strMSP_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                    // The grouping for the foreign spending query comes from the TMSFC row.
                    strGROUP_ACC = "";
                    if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB payments for TMSFC, split by rate and currency.
                    strMSP_P = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_P = strMSP_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                    strMSP_P = strMSP_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_P = strMSP_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                }
                // The net queries for the difference mode add receipts and subtract payments in
                // each group through the CASE on FEETYPE, so je and hj carry a sign. FEETYPE is
                // left out of the grouping, which is what lets the two sides cancel. Example:
                // receipts 500 and payments 800 in one group give je -300. Their grouping follows
                // MBINCOME's flags, or TMFCI's for the foreign part.
                if (dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Foreign-currency income account: RMB and non-RMB amounts are netted
                    // separately, per rate and currency.
                    if (dsMBINCOME.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // Net RMB per group. Example: RMB receipts 1000 and RMB payments 400 at
                        // rate 1 give je 600 and hj 600.00.
                        strTMI_J = "SELECT EXCHANGERATE,CURRENCY," +
                                    "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                    "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_J = strTMI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY='RMB'";
                        strTMI_J = strTMI_J + " GROUP BY EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_J = strTMI_J + " ORDER BY CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;


                        // Net non-RMB per currency and rate. Example: USD receipts 200 and USD
                        // payments 50 at 7.1 give je 150 and hj 1065.00.
                        strTMI_P = "SELECT EXCHANGERATE,CURRENCY," +
                                    "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                    "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_P = strTMI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY<>'RMB'";
                        strTMI_P = strTMI_P + " GROUP BY EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_P = strTMI_P + " ORDER BY CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // Otherwise there is one net total over all currencies in local value, and
                        // the select list has no EXCHANGERATE or CURRENCY column.
                        strTMI_J = "SELECT " +
                                  "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                  "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_J = strTMI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ")";
                        // GROUP BY is added only when grouping columns exist. The leading comma is
                        // removed by dropping the first character after trimming. Example:
                        // ",CUSTNO" and ",SALE" become "CUSTNO,SALE". With no columns the query
                        // has no GROUP BY and returns a single aggregate row.
                        string strTMPJ = strGROUP_MBI.Trim() + strGROUP_ACC.Trim() + strISCTGCIC;
                        if (strTMPJ.Trim() != "")
                        {
                            strTMPJ = strTMPJ.Trim().Substring(1);
                            strTMI_J = strTMI_J + " GROUP BY " + strTMPJ;
                            strTMI_J = strTMI_J + " ORDER BY " + strTMPJ;
                        }
                    }

                }
                else
                {
                    // The IDs differ: RMB net follows MBINCOME's flags and foreign net TMFCI's.
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    strTMI_J = "SELECT " +
                               "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                               "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    // RMB rows only; the foreign rows are netted by strTMI_P below.
                    strTMI_J = strTMI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY='RMB'";
                    // Same trimming rule as in the single-account case, so an empty grouping gives
                    // one RMB net row.
                    string strTMPJ = strGROUP_MBI.Trim() + strGROUP_ACC.Trim() + strISCTGCIC;
                    if (strTMPJ.Trim() != "")
                    {
                        strTMPJ = strTMPJ.Trim().Substring(1);
                        strTMI_J = strTMI_J + " GROUP BY " + strTMPJ;
                        strTMI_J = strTMI_J + " ORDER BY " + strTMPJ;
                    }

                    // The grouping for the foreign net query is rebuilt from the TMFCI row.
                    strGROUP_ACC = "";
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB net for TMFCI, per currency and rate.
                    strTMI_P = "SELECT EXCHANGERATE,CURRENCY," +
                                "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strTMI_P = strTMI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY<>'RMB'";
                    strTMI_P = strTMI_P + " GROUP BY EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strTMI_P = strTMI_P + " ORDER BY CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                }
                #endregion
            }
            else
            {
                #region 只生成外币凭证
                // strFCYRATE turns bodyList into WHEN clauses of a CASE that replaces the stored
                // rate of each listed currency.
                string strFCYRATE = "";
                if (bodyList != null)
                {
                    if (bodyList.Count > 0)
                    {
                        for (int hl = 0; hl < bodyList.Count; hl++)
                        {
                            // Example: CURR USD with FCYEXRATE 7.1 adds " WHEN CURRENCY='USD' THEN
                            // 7.1", and the queries wrap it as (CASE WHEN CURRENCY='USD' THEN 7.1
                            // ELSE EXCHANGERATE END). Currencies not listed keep their stored
                            // rate, and if a currency is listed twice its first clause wins.
                            strFCYRATE = strFCYRATE + " WHEN CURRENCY='" + bodyList[hl].CURR.ToString().Trim() + "' THEN "
                                        + bodyList[hl].FCYEXRATE.ToString().Trim();
                        }
                    }
                }
                if (strFCYRATE == "")
                {
                    // With no override rates, " WHEN 1=0 THEN EXCHANGERATE" keeps the CASE
                    // complete, and because it never matches the ELSE returns the stored rate.
                    strFCYRATE = " WHEN 1=0 THEN EXCHANGERATE";
                }
                // Receivables in override mode: the account and grouping logic match the ISRATE
                // branch, but foreign amounts use the override rate.
                if (dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Foreign-currency receivable account: RMB and non-RMB receipts are queried
                    // separately.
                    if (dsAR.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //总额  有外币原币金额
                        //本位币金额
                        strJF_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        // RMB receipts keep their stored rate; the override is applied only in the
                        // non-RMB query.
                        strJF_J = strJF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                        strJF_J = strJF_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_J = strJF_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        //外币金额
                        strJF_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        // Both the returned EXCHANGERATE and hj use the override, but GROUP BY
                        // still uses the stored column. Fees of one currency with different stored
                        // rates therefore stay in separate rows that show the same override rate.
                        // Example: 100 USD stored at 7.0 with an override of 7.1 gives hj 710.00.
                        strJF_P = strJF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                        strJF_P = strJF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_P = strJF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // Single-query case: here the override CASE applies to every currency, RMB
                        // included when bodyList lists it, and strJF_P stays empty.
                        strJF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_J = strJF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收'";
                        strJF_J = strJF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strJF_J = strJF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;

                        //如果没有外币,就不用计算
                    }
                }
                else
                {
                    //科目设置不是外币
                    strGROUP_ACC = "";
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // The IDs differ: RMB receipts for AR keep their stored rate.
                    strJF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_J = strJF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                    strJF_J = strJF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_J = strJF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    //如果费用中存在外币(科目设置不是外币的情况)
                    strGROUP_ACC = "";
                    // The grouping for the foreign receivable query comes from the ARFC row.
                    if (dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB receipts for ARFC converted at the override rate, split by stored
                    // rate and currency.
                    strJF_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_P = strJF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                    strJF_P = strJF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strJF_P = strJF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                }
                // Payables in override mode, mirroring the receivable logic with FEETYPE '付'.
                if (dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // A foreign-currency payable account gives an RMB query at the stored rate and
                    // a non-RMB query at the override rate.
                    if (dsAP.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //本位币金额
                        strDF_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        // RMB payments only, per rate and currency.
                        strDF_J = strDF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                        strDF_J = strDF_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;

                        // Non-RMB payments for AP with the override applied to both the shown rate
                        // and hj. Example: 50 EUR with an override of 7.8 gives hj 390.00.
                        strDF_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_P = strDF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                        strDF_P = strDF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_P = strDF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;

                    }
                    else
                    {
                        // A single payable query: hj converts every currency through the override
                        // CASE, and strDF_P stays empty.
                        strDF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付'";
                        strDF_J = strDF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                        strDF_J = strDF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    }
                }
                else
                {
                    // The IDs differ: RMB payments follow AP's flags, and the foreign ones below
                    // follow APFC's.
                    strGROUP_ACC = "";
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // RMB payments at their stored rate.
                    strDF_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_J = strDF_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                    strDF_J = strDF_J + " GROUP BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_J = strDF_J + " ORDER BY FEETYPE" + strGROUP + strGROUP_ACC + strISCTGCIC;

                    // The grouping for the foreign payable query is rebuilt from the APFC row.
                    strGROUP_ACC = "";
                    if (dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB payments for APFC at the override rate.
                    strDF_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_P = strDF_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                    strDF_P = strDF_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                    strDF_P = strDF_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP + strGROUP_ACC + strISCTGCIC;
                }
                // Income in override mode, grouped by strGROUP_MBI plus MBINCOME's or TMFCI's
                // auxiliary columns.
                if (dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Foreign-currency income account: receipts are split into RMB and non-RMB
                    // queries.
                    if (dsMBINCOME.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //RMB
                        strMBI_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        // RMB receipts, per stored rate and currency.
                        strMBI_J = strMBI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                        strMBI_J = strMBI_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        //OTHER
                        strMBI_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        // Non-RMB receipts with the override rate applied.
                        strMBI_P = strMBI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                        strMBI_P = strMBI_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_P = strMBI_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // A single income query, with the override CASE applied to every currency
                        // for hj.
                        strMBI_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收'";
                        strMBI_J = strMBI_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMBI_J = strMBI_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                }
                else
                {
                    // The IDs differ: RMB income for MBINCOME, and foreign income for TMFCI below.
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // RMB receipts keep their stored rate here.
                    strMBI_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_J = strMBI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY='RMB'";
                    strMBI_J = strMBI_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_J = strMBI_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                    // The foreign income grouping comes from the TMFCI row.
                    strGROUP_ACC = "";
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB receipts for TMFCI at the override rate.
                    strMBI_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_P = strMBI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='收' and CURRENCY<>'RMB'";
                    strMBI_P = strMBI_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMBI_P = strMBI_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                }
                // Spending in override mode for MBSPENDING and TMSFC.
                if (dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Foreign-currency spending account: separate RMB and non-RMB payment queries.
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // RMB payments for MBSPENDING at their stored rate.
                        strMSP_J = "SELECT FEETYPE,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                        strMSP_J = strMSP_J + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                        // Non-RMB payments for MBSPENDING at the override rate.
                        strMSP_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_P = strMSP_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                        strMSP_P = strMSP_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_P = strMSP_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // A single spending query with the override CASE in hj.
                        strMSP_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付'";
                        strMSP_J = strMSP_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strMSP_J = strMSP_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                }
                else
                {
                    // The IDs differ: RMB spending follows MBSPENDING's flags and foreign spending
                    // TMSFC's.
                    strGROUP_ACC = "";
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // RMB payments only, at the stored rate.
                    strMSP_J = "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_J = strMSP_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY='RMB'";
                    strMSP_J = strMSP_J + " GROUP BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_J = strMSP_J + " ORDER BY FEETYPE" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;

                    // The grouping for the foreign spending query comes from the TMSFC row.
                    strGROUP_ACC = "";
                    if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB payments for TMSFC at the override rate.
                    strMSP_P = "SELECT FEETYPE,(CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_P = strMSP_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and FEETYPE='付' and CURRENCY<>'RMB'";
                    strMSP_P = strMSP_P + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strMSP_P = strMSP_P + " ORDER BY FEETYPE desc,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                }
                // Net income in override mode; the foreign part nets signed amounts converted at
                // the override rate.
                if (dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim())
                {
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Foreign-currency income account: separate RMB and non-RMB net queries.
                    if (dsMBINCOME.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // RMB net per stored rate and currency.
                        strTMI_J = "SELECT EXCHANGERATE,CURRENCY," +
                                   "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                   "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_J = strTMI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY='RMB'";
                        strTMI_J = strTMI_J + " GROUP BY EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_J = strTMI_J + " ORDER BY CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;


                        // Non-RMB net at the override rate. Example: USD receipts 200 and payments
                        // 50 with an override of 7.2 give je 150 and hj 1080.00.
                        strTMI_P = "SELECT (CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY," +
                                    "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                    "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_P = strTMI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY<>'RMB'";
                        strTMI_P = strTMI_P + " GROUP BY EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_P = strTMI_P + " ORDER BY CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    }
                    else
                    {
                        // A single net total over all currencies, each converted through the
                        // override CASE.
                        strTMI_J = "SELECT " +
                                  "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                  "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                        strTMI_J = strTMI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ")";
                        // An empty grouping leaves the query without GROUP BY, giving one net row.
                        string strTMPJ = strGROUP_MBI.Trim() + strGROUP_ACC.Trim() + strISCTGCIC;
                        if (strTMPJ.Trim() != "")
                        {
                            strTMPJ = strTMPJ.Trim().Substring(1);
                            strTMI_J = strTMI_J + " GROUP BY " + strTMPJ;
                            strTMI_J = strTMI_J + " ORDER BY " + strTMPJ;
                        }
                    }

                }
                else
                {
                    // The IDs differ: RMB net follows MBINCOME's flags and foreign net TMFCI's.
                    strGROUP_ACC = "";
                    if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // RMB net only, at the stored rate.
                    strTMI_J = "SELECT " +
                               "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                               "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*EXCHANGERATE))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strTMI_J = strTMI_J + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY='RMB'";
                    // The same comma-stripping rule; with no grouping columns there is one RMB net
                    // row.
                    string strTMPJ = strGROUP_MBI.Trim() + strGROUP_ACC.Trim() + strISCTGCIC;
                    if (strTMPJ.Trim() != "")
                    {
                        strTMPJ = strTMPJ.Trim().Substring(1);
                        strTMI_J = strTMI_J + " GROUP BY " + strTMPJ;
                        strTMI_J = strTMI_J + " ORDER BY " + strTMPJ;
                    }

                    // The grouping for the foreign net query is rebuilt from the TMFCI row.
                    strGROUP_ACC = "";
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (strGROUP_MBI.IndexOf(",SETTLEMENTNAME") < 0)
                        {
                            strGROUP_ACC += ",SETTLEMENTNAME";
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strGROUP_ACC += ",DEPTGID,DEPTNAME";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strGROUP_ACC += ",OPLBNAME";
                        }
                    }
                    // Non-RMB net for TMFCI at the override rate, per stored rate and currency.
                    strTMI_P = "SELECT (CASE" + strFCYRATE + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY," +
                                "SUM((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)) AS je," +
                                "SUM(Convert(decimal(18,2),((case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)*(CASE" + strFCYRATE + " ELSE EXCHANGERATE END)))) AS hj " + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strTMI_P = strTMI_P + " From VW_FEE WHERE 1=1 and GID in (" + sGids.Trim() + ") and CURRENCY<>'RMB'";
                    strTMI_P = strTMI_P + " GROUP BY EXCHANGERATE,CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                    strTMI_P = strTMI_P + " ORDER BY CURRENCY" + strGROUP_MBI + strGROUP_ACC + strISCTGCIC;
                }
                #endregion
            }
            // Runs the queries. The RMB or all-currency queries always run, and the non-RMB ones
            // run only when their text was built. Which texts stay empty depends only on the
            // account IDs and ISFCY flags.
            System.Data.DataSet dsJF_J = dbC.GetAllSQL(strJF_J);

            // Null here means no foreign receivable query was built; the entry loop below is then
            // skipped.
            System.Data.DataSet dsJF_P = null;
            if (strJF_P.Trim() != "")
            {
                dsJF_P = dbC.GetAllSQL(strJF_P);
            }

            // Payables: the RMB or all-currency result, then the optional foreign one.
            System.Data.DataSet dsDF_J = dbC.GetAllSQL(strDF_J);

            System.Data.DataSet dsDF_P = null;
            if (strDF_P.Trim() != "")
            {
                dsDF_P = dbC.GetAllSQL(strDF_P);
            }

            // Income results; only the full-amount mode reads them.
            System.Data.DataSet dsMBI_J = dbC.GetAllSQL(strMBI_J);

            System.Data.DataSet dsMBI_P = null;
            if (strMBI_P.Trim() != "")
            {
                dsMBI_P = dbC.GetAllSQL(strMBI_P);
            }


            // Spending results are kept in dsMFCI_J and dsMFCI_P; only the full-amount mode reads
            // them.
            System.Data.DataSet dsMFCI_J = dbC.GetAllSQL(strMSP_J);

            System.Data.DataSet dsMFCI_P = null;
            if (strMSP_P.Trim() != "")
            {
                dsMFCI_P = dbC.GetAllSQL(strMSP_P);
            }

            // Net results; only the difference mode reads them.
            System.Data.DataSet dsTMI_J = dbC.GetAllSQL(strTMI_J);

            System.Data.DataSet dsTMI_P = null;
            if (strTMI_P.Trim() != "")
            {
                dsTMI_P = dbC.GetAllSQL(strTMI_P);
            }

            #region 形成分录
            // Entries are built only when at least one receivable or payable result set exists;
            // otherwise nothing is saved and -3 is returned.
            if (dsJF_J != null || dsJF_P != null || dsDF_J != null || dsDF_P != null)
            {
                if (dsJF_J != null)
                {
                    // One debit entry on AR for each RMB or all-currency receivable row, posted at
                    // local value and rate 1.
                    for (int i = 0; i < dsJF_J.Tables[0].Rows.Count; i++)
                    {
                        // strACC, the entry's explanation, joins the grouped document values in
                        // flag order, each with a leading space. Example: ISCUSTNO and ISMBLNO
                        // true with values C1 and M1 give " C1 M1".
                        strACC = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_J.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_J.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_J.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_J.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                        }
                        // Each result row becomes a new MsCwVouitemsGl; the header is linked
                        // through ORDNO.
                        MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                        MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                        // ITEMNO is a placeholder; the save loop numbers the entries from 1.
                        MsCwVouitemsGlModel.ITEMNO = 0;
                        MsCwVouitemsGlModel.PACCID = "";//父科目ID
                        MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                        MsCwVouitemsGlModel.GRADE = 0;
                        decJFORDJE = decJFORDJE + decimal.Parse(dsJF_J.Tables[0].Rows[i]["hj"].ToString().Trim());//单据金额总计
                        MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim();
                        // The local amount hj becomes the debit. decimal.Parse throws if hj comes
                        // back NULL, which happens when every AMOUNT in the group is NULL.
                        MsCwVouitemsGlModel.AMTDR = decimal.Parse(dsJF_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                        MsCwVouitemsGlModel.AMTCR = 0;
                        MsCwVouitemsGlModel.ISFCY = false;
                        // RMB entry: currency RMB and no foreign amounts.
                        MsCwVouitemsGlModel.FCYNO = "RMB";
                        MsCwVouitemsGlModel.FCYDR = 0;
                        MsCwVouitemsGlModel.FCYCR = 0;
                        // Adds to the receivable-side total that seeds the header's debit figure.
                        decFCSJFJEX = decFCSJFJEX + decimal.Parse(dsJF_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                        // Account name and flags come from the AR row. bool.Parse accepts only
                        // True or False text, in any case, and throws on anything else, including
                        // an empty value.
                        MsCwVouitemsGlModel.ACCNAME = dsAR.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        // DC is the account's balance side: 借 becomes D and any other value C.
                        if (dsAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            MsCwVouitemsGlModel.DC = "D";
                        }
                        else
                        {
                            MsCwVouitemsGlModel.DC = "C";
                        }
                        // strSource collects the auxiliary values, each prefixed with ▁, for the
                        // account text ACCALL; CUSTOMERNAME stays empty unless corporate
                        // accounting is on.
                        string strSource = "";
                        MsCwVouitemsGlModel.CORPID = "";
                        MsCwVouitemsGlModel.CUSTOMERNAME = "";
                        // The columns read here exist in the result only because the same flags
                        // put them into strGROUP_ACC or strGROUP, so the two sets of checks must
                        // stay in step or the column lookup throws.
                        if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = dsJF_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                        }
                        // The salesperson value is stored on the entry and appended to the account
                        // text.
                        if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.SALE = dsJF_J.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                        }
                        // DEPTGID is stored on the entry, and DEPTNAME, also grouped, goes into
                        // the account text.
                        if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.DEPTGID = dsJF_J.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            strSource = strSource + "▁" + dsJF_J.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        // Item lookup: every dsCwDesignItem row whose OPTYPE equals the row's
                        // OPLBNAME appends its ITEMNAME, and ITEMGID ends as that of the last
                        // match. Example: matches A then B give B's ITEMGID and "▁A▁B" in
                        // strSource. No match leaves ITEMGID empty.
                        if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if (dsJF_J.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                    {
                                        MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }
                        // ACCALL is the text setCAGA returns for the parent account and name,
                        // followed by strSource.
                        MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsAR.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                        // The explanation is strACC built at the start of this row.
                        MsCwVouitemsGlModel.EXPLAN = strACC;
                        // RMB entries carry rate 1, and decEXCHANGERATE follows the last entry
                        // built.
                        MsCwVouitemsGlModel.FCYEXRATE = 1;
                        decEXCHANGERATE = 1;
                        MsCwVouitemsGlModel.BLNO = "";
                        // BLNO is filled only when MBLNO is one of the grouping columns.
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.BLNO = dsJF_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        // ISSYS is the inverse of the design's ISVBM flag.
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ISSYS = false;
                        }
                        else
                        {
                            MsCwVouitemsGlModel.ISSYS = true;
                        }
                        MsCwVouitemsGlModel.QTYUNIT = "";
                        MsCwVouitemsGlModel.QTYDR = 0;
                        MsCwVouitemsGlModel.QTYCR = 0;
                        MsCwVouitemsGlModel.DEPTID = "";
                        MsCwVouitemsGlModel.EMPLID = "";
                        MsCwVouitemsGlModel.PITEMID = 0;
                        MsCwVouitemsGlModel.ITEMID = "";
                        MsCwVouitemsGlModel.FIELD1 = "";
                        MsCwVouitemsGlModel.FIELD2 = "";
                        MsCwVouitemsGlModel.FIELD3 = "";
                        MsCwVouitemsGlModel.FIELD4 = "";
                        MsCwVouitemsGlModel.FIELD5 = "";
                        MsCwVouitemsGlModel.FIELD6 = "";
                        MsCwVouitemsGlModel.FIELD7 = "";
                        MsCwVouitemsGlModel.FIELD8 = "";
                        MsCwVouitemsGlModel.FIELD9 = "";
                        MsCwVouitemsGlModel.FIELD10 = "";
                        MsCwVouitemsGlModel.FSETTLCODE = "";
                        MsCwVouitemsGlModel.FSETTLENO = "";
                        // Every entry gets the caller's user and timestamp.
                        MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                        MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                        // Entries are only collected here; nothing reaches the database until the
                        // header is saved.
                        list.Add(MsCwVouitemsGlModel);
                    }
                }
                // One debit entry on ARFC for each foreign receivable row: AMTDR is the local
                // value hj, FCYDR the original amount je, and FCYEXRATE the row's rate.
                if (dsJF_P != null)
                {
                    for (int i = 0; i < dsJF_P.Tables[0].Rows.Count; i++)
                    {
                        strACC = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_P.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_P.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_P.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsJF_P.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                        }
                        MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                        MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                        MsCwVouitemsGlModel.ITEMNO = 0;
                        MsCwVouitemsGlModel.PACCID = "";//父科目ID
                        MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                        MsCwVouitemsGlModel.GRADE = 0;
                        decJFORDJE = decJFORDJE + decimal.Parse(dsJF_P.Tables[0].Rows[i]["hj"].ToString().Trim());//单据金额总计
                        // Foreign receipts post to ARFC even when its ID equals AR, because this
                        // loop always uses the ARFC column.
                        MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim();
                        MsCwVouitemsGlModel.AMTDR = decimal.Parse(dsJF_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                        MsCwVouitemsGlModel.AMTCR = 0;
                        MsCwVouitemsGlModel.ISFCY = false;
                        // CURRENCY comes from the foreign query's select list; strFCYNO remembers
                        // it for the header.
                        MsCwVouitemsGlModel.FCYNO = dsJF_P.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                        strFCYNO = MsCwVouitemsGlModel.FCYNO;
                        // Example: 100 USD at 7.1 gives FCYDR 100 and AMTDR 710.00.
                        MsCwVouitemsGlModel.FCYDR = decimal.Parse(dsJF_P.Tables[0].Rows[i]["je"].ToString().Trim());
                        MsCwVouitemsGlModel.FCYCR = 0;
                        decFCSJFJEX = decFCSJFJEX + decimal.Parse(dsJF_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                        // Name, flags, DC and parent now come from the ARFC row.
                        MsCwVouitemsGlModel.ACCNAME = dsARFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            MsCwVouitemsGlModel.DC = "D";
                        }
                        else
                        {
                            MsCwVouitemsGlModel.DC = "C";
                        }
                        string strSource = "";
                        MsCwVouitemsGlModel.CORPID = "";
                        MsCwVouitemsGlModel.CUSTOMERNAME = "";
                        if (dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = dsJF_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                        }
                        if (dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.SALE = dsJF_P.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                        }
                        if (dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.DEPTGID = dsJF_P.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            strSource = strSource + "▁" + dsJF_P.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if (dsJF_P.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                    {
                                        MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }
                        MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsARFC.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                        MsCwVouitemsGlModel.EXPLAN = strACC;
                        // In override mode this is the CASE result, so it matches the rate used
                        // for hj.
                        MsCwVouitemsGlModel.FCYEXRATE = decimal.Parse(dsJF_P.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                        decEXCHANGERATE = MsCwVouitemsGlModel.FCYEXRATE;
                        MsCwVouitemsGlModel.BLNO = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.BLNO = dsJF_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ISSYS = false;
                        }
                        else
                        {
                            MsCwVouitemsGlModel.ISSYS = true;
                        }
                        MsCwVouitemsGlModel.QTYUNIT = "";
                        MsCwVouitemsGlModel.QTYDR = 0;
                        MsCwVouitemsGlModel.QTYCR = 0;
                        MsCwVouitemsGlModel.DEPTID = "";
                        MsCwVouitemsGlModel.EMPLID = "";
                        MsCwVouitemsGlModel.PITEMID = 0;
                        MsCwVouitemsGlModel.ITEMID = "";
                        MsCwVouitemsGlModel.FIELD1 = "";
                        MsCwVouitemsGlModel.FIELD2 = "";
                        MsCwVouitemsGlModel.FIELD3 = "";
                        MsCwVouitemsGlModel.FIELD4 = "";
                        MsCwVouitemsGlModel.FIELD5 = "";
                        MsCwVouitemsGlModel.FIELD6 = "";
                        MsCwVouitemsGlModel.FIELD7 = "";
                        MsCwVouitemsGlModel.FIELD8 = "";
                        MsCwVouitemsGlModel.FIELD9 = "";
                        MsCwVouitemsGlModel.FIELD10 = "";
                        MsCwVouitemsGlModel.FSETTLCODE = "";
                        MsCwVouitemsGlModel.FSETTLENO = "";
                        MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                        MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                        list.Add(MsCwVouitemsGlModel);
                    }
                }
                // One credit entry on AP for each RMB or all-currency payable row: AMTCR takes hj
                // and AMTDR is 0.
                if (dsDF_J != null)
                {
                    for (int i = 0; i < dsDF_J.Tables[0].Rows.Count; i++)
                    {
                        strACC = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_J.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_J.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_J.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_J.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                        }
                        MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                        MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                        MsCwVouitemsGlModel.ITEMNO = 0;
                        MsCwVouitemsGlModel.PACCID = "";//父科目ID
                        MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                        MsCwVouitemsGlModel.GRADE = 0;
                        decDFORDJE = decDFORDJE + decimal.Parse(dsDF_J.Tables[0].Rows[i]["hj"].ToString().Trim());//单据金额总计
                        // Payables post to the AP account from the design row.
                        MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim();
                        MsCwVouitemsGlModel.AMTDR = 0;
                        MsCwVouitemsGlModel.AMTCR = decimal.Parse(dsDF_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                        MsCwVouitemsGlModel.ISFCY = false;
                        MsCwVouitemsGlModel.FCYNO = "RMB";
                        MsCwVouitemsGlModel.FCYDR = 0;
                        MsCwVouitemsGlModel.FCYCR = 0;
                        // Payable local total that seeds the header's credit figure.
                        decFCSDFJEX = decFCSDFJEX + decimal.Parse(dsDF_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                        // Name, flags, DC and parent come from the AP row.
                        MsCwVouitemsGlModel.ACCNAME = dsAP.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            MsCwVouitemsGlModel.DC = "D";
                        }
                        else
                        {
                            MsCwVouitemsGlModel.DC = "C";
                        }
                        string strSource = "";
                        MsCwVouitemsGlModel.CORPID = "";
                        MsCwVouitemsGlModel.CUSTOMERNAME = "";
                        if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = dsDF_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                        }
                        if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.SALE = dsDF_J.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                        }
                        if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.DEPTGID = dsDF_J.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            strSource = strSource + "▁" + dsDF_J.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if (dsDF_J.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                    {
                                        MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }
                        MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsAP.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                        MsCwVouitemsGlModel.EXPLAN = strACC;
                        MsCwVouitemsGlModel.BLNO = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.BLNO = dsDF_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        // RMB payable entries carry rate 1.
                        MsCwVouitemsGlModel.FCYEXRATE = 1;
                        decEXCHANGERATE = 1;
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ISSYS = false;
                        }
                        else
                        {
                            MsCwVouitemsGlModel.ISSYS = true;
                        }
                        MsCwVouitemsGlModel.QTYUNIT = "";
                        MsCwVouitemsGlModel.QTYDR = 0;
                        MsCwVouitemsGlModel.QTYCR = 0;
                        MsCwVouitemsGlModel.DEPTID = "";
                        MsCwVouitemsGlModel.EMPLID = "";
                        MsCwVouitemsGlModel.PITEMID = 0;
                        MsCwVouitemsGlModel.ITEMID = "";
                        MsCwVouitemsGlModel.FIELD1 = "";
                        MsCwVouitemsGlModel.FIELD2 = "";
                        MsCwVouitemsGlModel.FIELD3 = "";
                        MsCwVouitemsGlModel.FIELD4 = "";
                        MsCwVouitemsGlModel.FIELD5 = "";
                        MsCwVouitemsGlModel.FIELD6 = "";
                        MsCwVouitemsGlModel.FIELD7 = "";
                        MsCwVouitemsGlModel.FIELD8 = "";
                        MsCwVouitemsGlModel.FIELD9 = "";
                        MsCwVouitemsGlModel.FIELD10 = "";
                        MsCwVouitemsGlModel.FSETTLCODE = "";
                        MsCwVouitemsGlModel.FSETTLENO = "";
                        MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                        MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                        list.Add(MsCwVouitemsGlModel);
                    }
                }
                // Foreign payables become credit entries on APFC, with FCYCR holding the original
                // amount and FCYEXRATE the row's rate.
                if (dsDF_P != null)
                {
                    for (int i = 0; i < dsDF_P.Tables[0].Rows.Count; i++)
                    {
                        strACC = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_P.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_P.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_P.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                        {
                            strACC = strACC + " " + dsDF_P.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                        }
                        MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                        MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                        MsCwVouitemsGlModel.ITEMNO = 0;
                        MsCwVouitemsGlModel.PACCID = "";//父科目ID
                        MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                        MsCwVouitemsGlModel.GRADE = 0;
                        decJFORDJE = decJFORDJE + decimal.Parse(dsDF_P.Tables[0].Rows[i]["hj"].ToString().Trim());//单据金额总计
                        // Always the APFC account, whether or not its ID equals AP.
                        MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim();
                        MsCwVouitemsGlModel.AMTDR = 0;
                        MsCwVouitemsGlModel.AMTCR = decimal.Parse(dsDF_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                        MsCwVouitemsGlModel.ISFCY = false;
                        // The currency of the payable row; the header's FCY follows the last one
                        // built.
                        MsCwVouitemsGlModel.FCYNO = dsDF_P.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                        strFCYNO = MsCwVouitemsGlModel.FCYNO;
                        MsCwVouitemsGlModel.FCYDR = 0;
                        // Example: 50 EUR at 7.8 gives FCYCR 50 and AMTCR 390.00.
                        MsCwVouitemsGlModel.FCYCR = decimal.Parse(dsDF_P.Tables[0].Rows[i]["je"].ToString().Trim());
                        decFCSJFJEX = decFCSJFJEX + decimal.Parse(dsDF_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                        // Attributes come from the APFC row.
                        MsCwVouitemsGlModel.ACCNAME = dsAPFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            MsCwVouitemsGlModel.DC = "D";
                        }
                        else
                        {
                            MsCwVouitemsGlModel.DC = "C";
                        }
                        string strSource = "";
                        MsCwVouitemsGlModel.CORPID = "";
                        MsCwVouitemsGlModel.CUSTOMERNAME = "";
                        if (dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = dsDF_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                        }
                        if (dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.SALE = dsDF_P.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                        }
                        if (dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.DEPTGID = dsDF_P.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            strSource = strSource + "▁" + dsDF_P.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if (dsDF_P.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                    {
                                        MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }
                        MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsAPFC.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                        MsCwVouitemsGlModel.EXPLAN = strACC;
                        // Stored or override rate, whichever the foreign payable query returned.
                        MsCwVouitemsGlModel.FCYEXRATE = decimal.Parse(dsDF_P.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                        decEXCHANGERATE = MsCwVouitemsGlModel.FCYEXRATE;
                        MsCwVouitemsGlModel.BLNO = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.BLNO = dsDF_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            MsCwVouitemsGlModel.ISSYS = false;
                        }
                        else
                        {
                            MsCwVouitemsGlModel.ISSYS = true;
                        }
                        MsCwVouitemsGlModel.QTYUNIT = "";
                        MsCwVouitemsGlModel.QTYDR = 0;
                        MsCwVouitemsGlModel.QTYCR = 0;
                        MsCwVouitemsGlModel.DEPTID = "";
                        MsCwVouitemsGlModel.EMPLID = "";
                        MsCwVouitemsGlModel.PITEMID = 0;
                        MsCwVouitemsGlModel.ITEMID = "";
                        MsCwVouitemsGlModel.FIELD1 = "";
                        MsCwVouitemsGlModel.FIELD2 = "";
                        MsCwVouitemsGlModel.FIELD3 = "";
                        MsCwVouitemsGlModel.FIELD4 = "";
                        MsCwVouitemsGlModel.FIELD5 = "";
                        MsCwVouitemsGlModel.FIELD6 = "";
                        MsCwVouitemsGlModel.FIELD7 = "";
                        MsCwVouitemsGlModel.FIELD8 = "";
                        MsCwVouitemsGlModel.FIELD9 = "";
                        MsCwVouitemsGlModel.FIELD10 = "";
                        MsCwVouitemsGlModel.FSETTLCODE = "";
                        MsCwVouitemsGlModel.FSETTLENO = "";
                        MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                        MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                        list.Add(MsCwVouitemsGlModel);
                    }
                }
                decORDJE = decFCSJFJEX - decFCSDFJEX;//差额
                decGATHERJE = decJFZJE - decDFZJE;
                // Header totals start here: debits from the receivable-side total, credits from
                // the payable-side total. The income and spending loops below add their amounts,
                // and the final UPDATE replaces both figures with the item sums.
                decFCSORDJE = decFCSJFJEX + decJFZJE * decEXCHANGERATE;// 本位币借方金额合计
                decFCSJE = decFCSDFJEX + decDFZJE * decEXCHANGERATE;// 本位币贷方金额合计
                //MBINCOME
                if (dsCwDesign.Tables[0].Rows[0]["AMCODE"].ToString().Trim() == "全额")
                {
                    #region 计算转换全额的情况
                    // Full-amount mode (AMCODE 全额) posts all income as credits and all spending as
                    // debits. Example: receivables 1000 and payables 800 give an AR debit of 1000,
                    // an AP credit of 800, an income credit of 1000 and a spending debit of 800,
                    // so both sides total 1800. An AMCODE other than 全额 or 差额 adds no income or
                    // spending entries.
                    if (dsMBI_J != null)
                    {
                        for (int i = 0; i < dsMBI_J.Tables[0].Rows.Count; i++)
                        {
                            // strACC is rebuilt only when ISMBINCOME is "False", the only case in
                            // which strGROUP_MBI put the document columns in this result.
                            // Otherwise it keeps the text of the last entry built before.
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                            {
                                strACC = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_J.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_J.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_J.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_J.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                            }
                            MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                            MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                            MsCwVouitemsGlModel.ITEMNO = 0;
                            MsCwVouitemsGlModel.PACCID = "";//父科目ID
                            MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                            MsCwVouitemsGlModel.GRADE = 0;
                            // An income credit on MBINCOME at local value and rate 1.
                            MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                            MsCwVouitemsGlModel.AMTDR = 0;
                            // Every row, whatever its sign, goes to the credit side in this mode.
                            MsCwVouitemsGlModel.AMTCR = decimal.Parse(dsMBI_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                            // The credit is added to the header's credit total.
                            decFCSJE += MsCwVouitemsGlModel.AMTCR;
                            MsCwVouitemsGlModel.ISFCY = false;
                            MsCwVouitemsGlModel.FCYNO = "RMB";
                            MsCwVouitemsGlModel.FCYDR = 0;
                            MsCwVouitemsGlModel.FCYCR = 0;
                            MsCwVouitemsGlModel.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                            MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                MsCwVouitemsGlModel.DC = "D";
                            }
                            else
                            {
                                MsCwVouitemsGlModel.DC = "C";
                            }
                            string strSource = "";
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = "";
                            // Auxiliary values come from MBINCOME's flags, which chose the
                            // auxiliary columns of this result.
                            if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = dsMBI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                            }
                            if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.SALE = dsMBI_J.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                            }
                            if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.DEPTGID = dsMBI_J.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                strSource = strSource + "▁" + dsMBI_J.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                            }
                            if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ITEMGID = "";
                                if (dsCwDesignItem != null)
                                {
                                    for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                    {
                                        if (dsMBI_J.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                        {
                                            MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                            strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                        }
                                    }
                                }
                            }
                            MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsMBINCOME.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                            MsCwVouitemsGlModel.FCYEXRATE = 1;
                            if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ISSYS = false;
                            }
                            else
                            {
                                MsCwVouitemsGlModel.ISSYS = true;
                            }
                            MsCwVouitemsGlModel.EXPLAN = strACC;
                            // BLNO stays empty for income and spending entries even when MBLNO is
                            // grouped.
                            MsCwVouitemsGlModel.BLNO = "";
                            MsCwVouitemsGlModel.QTYUNIT = "";
                            MsCwVouitemsGlModel.QTYDR = 0;
                            MsCwVouitemsGlModel.QTYCR = 0;
                            MsCwVouitemsGlModel.DEPTID = "";
                            MsCwVouitemsGlModel.EMPLID = "";
                            MsCwVouitemsGlModel.PITEMID = 0;
                            MsCwVouitemsGlModel.ITEMID = "";
                            MsCwVouitemsGlModel.FIELD1 = "";
                            MsCwVouitemsGlModel.FIELD2 = "";
                            MsCwVouitemsGlModel.FIELD3 = "";
                            MsCwVouitemsGlModel.FIELD4 = "";
                            MsCwVouitemsGlModel.FIELD5 = "";
                            MsCwVouitemsGlModel.FIELD6 = "";
                            MsCwVouitemsGlModel.FIELD7 = "";
                            MsCwVouitemsGlModel.FIELD8 = "";
                            MsCwVouitemsGlModel.FIELD9 = "";
                            MsCwVouitemsGlModel.FIELD10 = "";
                            MsCwVouitemsGlModel.FSETTLCODE = "";
                            MsCwVouitemsGlModel.FSETTLENO = "";
                            MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                            MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                            // Income entries follow the receivable and payable entries in list,
                            // which fixes their ITEMNO order.
                            list.Add(MsCwVouitemsGlModel);
                        }
                    }
                    // Foreign income becomes credits on TMFCI, carrying currency, original amount
                    // and rate.
                    if (dsMBI_P != null)
                    {
                        for (int i = 0; i < dsMBI_P.Tables[0].Rows.Count; i++)
                        {
                            // The same rebuild rule for strACC as in the RMB income loop.
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                            {
                                strACC = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_P.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_P.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_P.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMBI_P.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                            }
                            MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                            MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                            MsCwVouitemsGlModel.ITEMNO = 0;
                            MsCwVouitemsGlModel.PACCID = "";//父科目ID
                            MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                            MsCwVouitemsGlModel.GRADE = 0;
                            // Always the TMFCI account, whether or not its ID equals MBINCOME.
                            MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim();
                            MsCwVouitemsGlModel.AMTDR = 0;
                            MsCwVouitemsGlModel.AMTCR = decimal.Parse(dsMBI_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                            decFCSJE += MsCwVouitemsGlModel.AMTCR;
                            MsCwVouitemsGlModel.ISFCY = false;
                            // The currency of the income row; it also updates the header currency.
                            MsCwVouitemsGlModel.FCYNO = dsMBI_P.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                            strFCYNO = MsCwVouitemsGlModel.FCYNO;
                            MsCwVouitemsGlModel.FCYDR = 0;
                            // FCYCR is the original foreign amount je.
                            MsCwVouitemsGlModel.FCYCR = decimal.Parse(dsMBI_P.Tables[0].Rows[i]["je"].ToString().Trim());
                            MsCwVouitemsGlModel.ACCNAME = dsTMFCI.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                            MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (dsTMFCI.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                MsCwVouitemsGlModel.DC = "D";
                            }
                            else
                            {
                                MsCwVouitemsGlModel.DC = "C";
                            }
                            string strSource = "";
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = "";
                            if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = dsMBI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                            }
                            if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.SALE = dsMBI_P.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                            }
                            if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.DEPTGID = dsMBI_P.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                strSource = strSource + "▁" + dsMBI_P.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                            }
                            if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ITEMGID = "";
                                if (dsCwDesignItem != null)
                                {
                                    for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                    {
                                        if (dsMBI_P.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                        {
                                            MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                            strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                        }
                                    }
                                }
                            }
                            MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsTMFCI.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                            // Rate taken from the row, stored or override.
                            MsCwVouitemsGlModel.FCYEXRATE = decimal.Parse(dsMBI_P.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                            if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ISSYS = false;
                            }
                            else
                            {
                                MsCwVouitemsGlModel.ISSYS = true;
                            }
                            MsCwVouitemsGlModel.EXPLAN = strACC;
                            MsCwVouitemsGlModel.BLNO = "";
                            MsCwVouitemsGlModel.QTYUNIT = "";
                            MsCwVouitemsGlModel.QTYDR = 0;
                            MsCwVouitemsGlModel.QTYCR = 0;
                            MsCwVouitemsGlModel.DEPTID = "";
                            MsCwVouitemsGlModel.EMPLID = "";
                            MsCwVouitemsGlModel.PITEMID = 0;
                            MsCwVouitemsGlModel.ITEMID = "";
                            MsCwVouitemsGlModel.FIELD1 = "";
                            MsCwVouitemsGlModel.FIELD2 = "";
                            MsCwVouitemsGlModel.FIELD3 = "";
                            MsCwVouitemsGlModel.FIELD4 = "";
                            MsCwVouitemsGlModel.FIELD5 = "";
                            MsCwVouitemsGlModel.FIELD6 = "";
                            MsCwVouitemsGlModel.FIELD7 = "";
                            MsCwVouitemsGlModel.FIELD8 = "";
                            MsCwVouitemsGlModel.FIELD9 = "";
                            MsCwVouitemsGlModel.FIELD10 = "";
                            MsCwVouitemsGlModel.FSETTLCODE = "";
                            MsCwVouitemsGlModel.FSETTLENO = "";
                            MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                            MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                            list.Add(MsCwVouitemsGlModel);
                        }
                    }
                    //MBSPENDING
                    if (dsMFCI_J != null)
                    {
                        // Spending rows become debits on MBSPENDING at local value.
                        for (int i = 0; i < dsMFCI_J.Tables[0].Rows.Count; i++)
                        {
                            // strACC follows the same rebuild rule as the income loops.
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                            {
                                strACC = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_J.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_J.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_J.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_J.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                            }
                            MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                            MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                            MsCwVouitemsGlModel.ITEMNO = 0;
                            MsCwVouitemsGlModel.PACCID = "";//父科目ID
                            MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                            MsCwVouitemsGlModel.GRADE = 0;
                            // Spending posts to the MBSPENDING account from the design row.
                            MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim();
                            // The local amount becomes the debit, whatever its sign.
                            MsCwVouitemsGlModel.AMTDR = decimal.Parse(dsMFCI_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                            // The debit is added to the header's debit total.
                            decFCSORDJE += MsCwVouitemsGlModel.AMTDR;
                            MsCwVouitemsGlModel.AMTCR = 0;
                            MsCwVouitemsGlModel.ISFCY = false;
                            MsCwVouitemsGlModel.FCYNO = "RMB";
                            MsCwVouitemsGlModel.FCYDR = 0;
                            MsCwVouitemsGlModel.FCYCR = 0;
                            MsCwVouitemsGlModel.ACCNAME = dsMBSPENDING.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                            MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (dsMBSPENDING.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                MsCwVouitemsGlModel.DC = "D";
                            }
                            else
                            {
                                MsCwVouitemsGlModel.DC = "C";
                            }
                            string strSource = "";
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = "";
                            if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = dsMFCI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                            }
                            if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.SALE = dsMFCI_J.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                            }
                            if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.DEPTGID = dsMFCI_J.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                strSource = strSource + "▁" + dsMFCI_J.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                            }
                            if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ITEMGID = "";
                                if (dsCwDesignItem != null)
                                {
                                    for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                    {
                                        if (dsMFCI_J.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                        {
                                            MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                            strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                        }
                                    }
                                }
                            }
                            MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsMBSPENDING.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                            MsCwVouitemsGlModel.FCYEXRATE = 1;
                            MsCwVouitemsGlModel.EXPLAN = strACC;
                            // BLNO is not filled for spending entries.
                            MsCwVouitemsGlModel.BLNO = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ISSYS = false;
                            }
                            else
                            {
                                MsCwVouitemsGlModel.ISSYS = true;
                            }
                            MsCwVouitemsGlModel.QTYUNIT = "";
                            MsCwVouitemsGlModel.QTYDR = 0;
                            MsCwVouitemsGlModel.QTYCR = 0;
                            MsCwVouitemsGlModel.DEPTID = "";
                            MsCwVouitemsGlModel.EMPLID = "";
                            MsCwVouitemsGlModel.PITEMID = 0;
                            MsCwVouitemsGlModel.ITEMID = "";
                            MsCwVouitemsGlModel.FIELD1 = "";
                            MsCwVouitemsGlModel.FIELD2 = "";
                            MsCwVouitemsGlModel.FIELD3 = "";
                            MsCwVouitemsGlModel.FIELD4 = "";
                            MsCwVouitemsGlModel.FIELD5 = "";
                            MsCwVouitemsGlModel.FIELD6 = "";
                            MsCwVouitemsGlModel.FIELD7 = "";
                            MsCwVouitemsGlModel.FIELD8 = "";
                            MsCwVouitemsGlModel.FIELD9 = "";
                            MsCwVouitemsGlModel.FIELD10 = "";
                            MsCwVouitemsGlModel.FSETTLCODE = "";
                            MsCwVouitemsGlModel.FSETTLENO = "";
                            MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                            MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                            list.Add(MsCwVouitemsGlModel);
                        }
                    }
                    // Foreign spending becomes debits on TMSFC with FCYDR set to the original
                    // amount.
                    if (dsMFCI_P != null)
                    {
                        for (int i = 0; i < dsMFCI_P.Tables[0].Rows.Count; i++)
                        {
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                            {
                                strACC = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_P.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_P.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_P.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                }
                                if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                {
                                    strACC = strACC + " " + dsMFCI_P.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                }
                            }
                            MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                            MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                            MsCwVouitemsGlModel.ITEMNO = 0;
                            MsCwVouitemsGlModel.PACCID = "";//父科目ID
                            MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                            MsCwVouitemsGlModel.GRADE = 0;
                            // Always TMSFC, whether or not its ID equals MBSPENDING.
                            MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim();
                            // Example: 50 EUR at 7.8 gives AMTDR 390.00 and FCYDR 50.
                            MsCwVouitemsGlModel.AMTDR = decimal.Parse(dsMFCI_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                            decFCSORDJE += MsCwVouitemsGlModel.AMTDR;
                            MsCwVouitemsGlModel.AMTCR = 0;
                            MsCwVouitemsGlModel.ISFCY = false;
                            MsCwVouitemsGlModel.FCYNO = dsMFCI_P.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                            strFCYNO = MsCwVouitemsGlModel.FCYNO;
                            // The original foreign amount on the debit side.
                            MsCwVouitemsGlModel.FCYDR = decimal.Parse(dsMFCI_P.Tables[0].Rows[i]["je"].ToString().Trim());
                            MsCwVouitemsGlModel.FCYCR = 0;
                            MsCwVouitemsGlModel.ACCNAME = dsTMSFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                            MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (dsTMSFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                MsCwVouitemsGlModel.DC = "D";
                            }
                            else
                            {
                                MsCwVouitemsGlModel.DC = "C";
                            }
                            string strSource = "";
                            MsCwVouitemsGlModel.CORPID = "";
                            MsCwVouitemsGlModel.CUSTOMERNAME = "";
                            if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = dsMFCI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                            }
                            if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.SALE = dsMFCI_P.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                            }
                            if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.DEPTGID = dsMFCI_P.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                strSource = strSource + "▁" + dsMFCI_P.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                            }
                            if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ITEMGID = "";
                                if (dsCwDesignItem != null)
                                {
                                    for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                    {
                                        if (dsMFCI_P.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                        {
                                            MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                            strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                        }
                                    }
                                }
                            }
                            MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsTMSFC.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                            // The rate comes from the spending row.
                            MsCwVouitemsGlModel.FCYEXRATE = decimal.Parse(dsMFCI_P.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                            MsCwVouitemsGlModel.EXPLAN = strACC;
                            MsCwVouitemsGlModel.BLNO = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                            {
                                MsCwVouitemsGlModel.ISSYS = false;
                            }
                            else
                            {
                                MsCwVouitemsGlModel.ISSYS = true;
                            }
                            MsCwVouitemsGlModel.QTYUNIT = "";
                            MsCwVouitemsGlModel.QTYDR = 0;
                            MsCwVouitemsGlModel.QTYCR = 0;
                            MsCwVouitemsGlModel.DEPTID = "";
                            MsCwVouitemsGlModel.EMPLID = "";
                            MsCwVouitemsGlModel.PITEMID = 0;
                            MsCwVouitemsGlModel.ITEMID = "";
                            MsCwVouitemsGlModel.FIELD1 = "";
                            MsCwVouitemsGlModel.FIELD2 = "";
                            MsCwVouitemsGlModel.FIELD3 = "";
                            MsCwVouitemsGlModel.FIELD4 = "";
                            MsCwVouitemsGlModel.FIELD5 = "";
                            MsCwVouitemsGlModel.FIELD6 = "";
                            MsCwVouitemsGlModel.FIELD7 = "";
                            MsCwVouitemsGlModel.FIELD8 = "";
                            MsCwVouitemsGlModel.FIELD9 = "";
                            MsCwVouitemsGlModel.FIELD10 = "";
                            MsCwVouitemsGlModel.FSETTLCODE = "";
                            MsCwVouitemsGlModel.FSETTLENO = "";
                            MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                            MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                            list.Add(MsCwVouitemsGlModel);
                        }
                    }
                    #endregion
                }
                else if (dsCwDesign.Tables[0].Rows[0]["AMCODE"].ToString().Trim() == "差额")
                {
                    #region 计算转换差额的情况
                    // Difference mode (AMCODE 差额) posts only the net result of each group. With
                    // the full-amount example, receipts 1000 minus payments 800 give je 200 and
                    // one income credit of 200, so debits of 1000 meet credits of 800 plus 200.
                    if (dsTMI_J != null)
                    {
                        for (int i = 0; i < dsTMI_J.Tables[0].Rows.Count; i++)
                        {
                            // The sign of the net original amount picks the side. Positive goes to
                            // MBINCOME as a credit, negative to MBSPENDING as a debit, and zero
                            // gives no entry at all.
                            if (decimal.Parse(dsTMI_J.Tables[0].Rows[i]["je"].ToString().Trim()) > 0)//金额大于0,添加到贷方
                            {
                                // strACC is rebuilt only when the document columns are in this
                                // result.
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                                {
                                    strACC = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                }
                                MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                                MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                                MsCwVouitemsGlModel.ITEMNO = 0;
                                MsCwVouitemsGlModel.PACCID = "";//父科目ID
                                MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                                MsCwVouitemsGlModel.GRADE = 0;
                                // A positive net posts as a credit on MBINCOME at local value,
                                // rate 1.
                                MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                MsCwVouitemsGlModel.AMTDR = 0;
                                // hj is positive in this case and is added to the header's credit
                                // total.
                                MsCwVouitemsGlModel.AMTCR = decimal.Parse(dsTMI_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                                decFCSJE += MsCwVouitemsGlModel.AMTCR;
                                MsCwVouitemsGlModel.ISFCY = false;
                                MsCwVouitemsGlModel.FCYNO = "RMB";
                                MsCwVouitemsGlModel.FCYDR = 0;
                                MsCwVouitemsGlModel.FCYCR = 0;
                                MsCwVouitemsGlModel.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    MsCwVouitemsGlModel.DC = "D";
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.DC = "C";
                                }
                                string strSource = "";
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = "";
                                if (dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.CORPID = "";
                                    MsCwVouitemsGlModel.CUSTOMERNAME = dsTMI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                                }
                                if (dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.SALE = dsTMI_J.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                                }
                                if (dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.DEPTGID = dsTMI_J.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strSource = strSource + "▁" + dsTMI_J.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                        {
                                            if (dsTMI_J.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                            {
                                                MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                                strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsMBINCOME.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                                MsCwVouitemsGlModel.FCYEXRATE = 1;
                                MsCwVouitemsGlModel.EXPLAN = strACC;
                                MsCwVouitemsGlModel.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ISSYS = false;
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.ISSYS = true;
                                }
                                MsCwVouitemsGlModel.QTYUNIT = "";
                                MsCwVouitemsGlModel.QTYDR = 0;
                                MsCwVouitemsGlModel.QTYCR = 0;
                                MsCwVouitemsGlModel.DEPTID = "";
                                MsCwVouitemsGlModel.EMPLID = "";
                                MsCwVouitemsGlModel.PITEMID = 0;
                                MsCwVouitemsGlModel.ITEMID = "";
                                MsCwVouitemsGlModel.FIELD1 = "";
                                MsCwVouitemsGlModel.FIELD2 = "";
                                MsCwVouitemsGlModel.FIELD3 = "";
                                MsCwVouitemsGlModel.FIELD4 = "";
                                MsCwVouitemsGlModel.FIELD5 = "";
                                MsCwVouitemsGlModel.FIELD6 = "";
                                MsCwVouitemsGlModel.FIELD7 = "";
                                MsCwVouitemsGlModel.FIELD8 = "";
                                MsCwVouitemsGlModel.FIELD9 = "";
                                MsCwVouitemsGlModel.FIELD10 = "";
                                MsCwVouitemsGlModel.FSETTLCODE = "";
                                MsCwVouitemsGlModel.FSETTLENO = "";
                                MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                                MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                                list.Add(MsCwVouitemsGlModel);
                            }
                            else if (decimal.Parse(dsTMI_J.Tables[0].Rows[i]["je"].ToString().Trim()) < 0)//金额小于0,添加到借方
                            {
                                // The same explanation rule applies to the negative case.
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                                {
                                    strACC = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_J.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                }
                                MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                                MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                                MsCwVouitemsGlModel.ITEMNO = 0;
                                MsCwVouitemsGlModel.PACCID = "";//父科目ID
                                MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                                MsCwVouitemsGlModel.GRADE = 0;
                                // A negative net posts to the MBSPENDING account.
                                MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim();
                                // The sign is flipped so the debit is positive: hj -300.00 gives
                                // AMTDR 300.00.
                                MsCwVouitemsGlModel.AMTDR = -decimal.Parse(dsTMI_J.Tables[0].Rows[i]["hj"].ToString().Trim());
                                MsCwVouitemsGlModel.AMTCR = 0;
                                // The flipped amount is added to the header's debit total.
                                decFCSORDJE += MsCwVouitemsGlModel.AMTDR;
                                MsCwVouitemsGlModel.ISFCY = false;
                                MsCwVouitemsGlModel.FCYNO = "RMB";
                                MsCwVouitemsGlModel.FCYDR = 0;
                                MsCwVouitemsGlModel.FCYCR = 0;
                                MsCwVouitemsGlModel.ACCNAME = dsMBSPENDING.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsMBSPENDING.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    MsCwVouitemsGlModel.DC = "D";
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.DC = "C";
                                }
                                string strSource = "";
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = "";
                                if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.CORPID = "";
                                    MsCwVouitemsGlModel.CUSTOMERNAME = dsTMI_J.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                                }
                                if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.SALE = dsTMI_J.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                                }
                                if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.DEPTGID = dsTMI_J.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strSource = strSource + "▁" + dsTMI_J.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                        {
                                            if (dsTMI_J.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                            {
                                                MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                                strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsMBSPENDING.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                                MsCwVouitemsGlModel.FCYEXRATE = 1;
                                MsCwVouitemsGlModel.EXPLAN = strACC;
                                MsCwVouitemsGlModel.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ISSYS = false;
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.ISSYS = true;
                                }
                                MsCwVouitemsGlModel.QTYUNIT = "";
                                MsCwVouitemsGlModel.QTYDR = 0;
                                MsCwVouitemsGlModel.QTYCR = 0;
                                MsCwVouitemsGlModel.DEPTID = "";
                                MsCwVouitemsGlModel.EMPLID = "";
                                MsCwVouitemsGlModel.PITEMID = 0;
                                MsCwVouitemsGlModel.ITEMID = "";
                                MsCwVouitemsGlModel.FIELD1 = "";
                                MsCwVouitemsGlModel.FIELD2 = "";
                                MsCwVouitemsGlModel.FIELD3 = "";
                                MsCwVouitemsGlModel.FIELD4 = "";
                                MsCwVouitemsGlModel.FIELD5 = "";
                                MsCwVouitemsGlModel.FIELD6 = "";
                                MsCwVouitemsGlModel.FIELD7 = "";
                                MsCwVouitemsGlModel.FIELD8 = "";
                                MsCwVouitemsGlModel.FIELD9 = "";
                                MsCwVouitemsGlModel.FIELD10 = "";
                                MsCwVouitemsGlModel.FSETTLCODE = "";
                                MsCwVouitemsGlModel.FSETTLENO = "";
                                MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                                MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                                list.Add(MsCwVouitemsGlModel);
                            }
                        }
                    }
                    // Foreign net rows follow the same sign rule, posting to TMFCI or TMSFC with
                    // currency, original amount and rate.
                    if (dsTMI_P != null)
                    {
                        for (int i = 0; i < dsTMI_P.Tables[0].Rows.Count; i++)
                        {
                            // Positive foreign net: a credit on TMFCI; a net of exactly zero gives
                            // no entry.
                            if (decimal.Parse(dsTMI_P.Tables[0].Rows[i]["je"].ToString().Trim()) > 0)//金额大于0,添加到贷方
                            {
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                                {
                                    strACC = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                }
                                MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                                MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                                MsCwVouitemsGlModel.ITEMNO = 0;
                                MsCwVouitemsGlModel.PACCID = "";//父科目ID
                                MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                                MsCwVouitemsGlModel.GRADE = 0;
                                // Always TMFCI for positive foreign net.
                                MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim();
                                MsCwVouitemsGlModel.AMTDR = 0;
                                // The local net becomes the credit and is added to the header's
                                // credit total.
                                MsCwVouitemsGlModel.AMTCR = decimal.Parse(dsTMI_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                                decFCSJE += MsCwVouitemsGlModel.AMTCR;
                                MsCwVouitemsGlModel.ISFCY = false;
                                MsCwVouitemsGlModel.FCYNO = dsTMI_P.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                strFCYNO = MsCwVouitemsGlModel.FCYNO;
                                MsCwVouitemsGlModel.FCYDR = 0;
                                // FCYCR is the positive net original amount.
                                MsCwVouitemsGlModel.FCYCR = decimal.Parse(dsTMI_P.Tables[0].Rows[i]["je"].ToString().Trim());
                                MsCwVouitemsGlModel.ACCNAME = dsTMFCI.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsTMFCI.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    MsCwVouitemsGlModel.DC = "D";
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.DC = "C";
                                }
                                string strSource = "";
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = "";
                                if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.CORPID = "";
                                    MsCwVouitemsGlModel.CUSTOMERNAME = dsTMI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                                }
                                if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.SALE = dsTMI_P.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                                }
                                if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.DEPTGID = dsTMI_P.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strSource = strSource + "▁" + dsTMI_P.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                        {
                                            if (dsTMI_P.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                            {
                                                MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                                strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsTMFCI.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                                // Rate from the net row, stored or override.
                                MsCwVouitemsGlModel.FCYEXRATE = decimal.Parse(dsTMI_P.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                MsCwVouitemsGlModel.EXPLAN = strACC;
                                MsCwVouitemsGlModel.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ISSYS = false;
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.ISSYS = true;
                                }
                                MsCwVouitemsGlModel.QTYUNIT = "";
                                MsCwVouitemsGlModel.QTYDR = 0;
                                MsCwVouitemsGlModel.QTYCR = 0;
                                MsCwVouitemsGlModel.DEPTID = "";
                                MsCwVouitemsGlModel.EMPLID = "";
                                MsCwVouitemsGlModel.PITEMID = 0;
                                MsCwVouitemsGlModel.ITEMID = "";
                                MsCwVouitemsGlModel.FIELD1 = "";
                                MsCwVouitemsGlModel.FIELD2 = "";
                                MsCwVouitemsGlModel.FIELD3 = "";
                                MsCwVouitemsGlModel.FIELD4 = "";
                                MsCwVouitemsGlModel.FIELD5 = "";
                                MsCwVouitemsGlModel.FIELD6 = "";
                                MsCwVouitemsGlModel.FIELD7 = "";
                                MsCwVouitemsGlModel.FIELD8 = "";
                                MsCwVouitemsGlModel.FIELD9 = "";
                                MsCwVouitemsGlModel.FIELD10 = "";
                                MsCwVouitemsGlModel.FSETTLCODE = "";
                                MsCwVouitemsGlModel.FSETTLENO = "";
                                MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                                MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                                list.Add(MsCwVouitemsGlModel);
                            }
                            else if (decimal.Parse(dsTMI_P.Tables[0].Rows[i]["je"].ToString().Trim()) < 0)//金额小于0,添加到借方
                            {
                                // Negative foreign net: strACC follows the same rebuild rule.
                                if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                                {
                                    strACC = "";
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["VESSEL"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["VOYNO"].ToString().Trim();
                                    }
                                    if (dsCwDesign.Tables[0].Rows[0]["ISBSSOURCE"].ToString().Trim() == "True")
                                    {
                                        strACC = strACC + " " + dsTMI_P.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim();
                                    }
                                }
                                MsCwVouitemsGl MsCwVouitemsGlModel = new MsCwVouitemsGl();
                                MsCwVouitemsGlModel.ORDNO = strORDNO.Trim();
                                MsCwVouitemsGlModel.ITEMNO = 0;
                                MsCwVouitemsGlModel.PACCID = "";//父科目ID
                                MsCwVouitemsGlModel.PROPERTY = 0;//父科目性质 0效果小计合计,1,科目,2,发票,3,单证,4,业务
                                MsCwVouitemsGlModel.GRADE = 0;
                                // Negative foreign net posts to the TMSFC account.
                                MsCwVouitemsGlModel.ACCID = dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim();
                                // Both the local and the original amounts are negated. Example: a
                                // net of -50 EUR at 7.8 gives AMTDR 390.00 and FCYDR 50.
                                MsCwVouitemsGlModel.AMTDR = -decimal.Parse(dsTMI_P.Tables[0].Rows[i]["hj"].ToString().Trim());
                                MsCwVouitemsGlModel.AMTCR = 0;
                                decFCSORDJE += MsCwVouitemsGlModel.AMTDR;
                                MsCwVouitemsGlModel.ISFCY = false;
                                MsCwVouitemsGlModel.FCYNO = dsTMI_P.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();
                                strFCYNO = MsCwVouitemsGlModel.FCYNO;
                                // The original amount as a positive debit.
                                MsCwVouitemsGlModel.FCYDR = -decimal.Parse(dsTMI_P.Tables[0].Rows[i]["je"].ToString().Trim());
                                MsCwVouitemsGlModel.FCYCR = 0;
                                MsCwVouitemsGlModel.ACCNAME = dsTMSFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                MsCwVouitemsGlModel.ISDEPTACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISEMPLACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISCORPACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                MsCwVouitemsGlModel.ISITEMACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsTMSFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    MsCwVouitemsGlModel.DC = "D";
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.DC = "C";
                                }
                                string strSource = "";
                                MsCwVouitemsGlModel.CORPID = "";
                                MsCwVouitemsGlModel.CUSTOMERNAME = "";
                                if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.CORPID = "";
                                    MsCwVouitemsGlModel.CUSTOMERNAME = dsTMI_P.Tables[0].Rows[i]["SETTLEMENTNAME"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.CUSTOMERNAME;
                                }
                                if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.SALE = dsTMI_P.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                    strSource = strSource + "▁" + MsCwVouitemsGlModel.SALE;
                                }
                                if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.DEPTGID = dsTMI_P.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                                    strSource = strSource + "▁" + dsTMI_P.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                                }
                                if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ITEMGID = "";
                                    if (dsCwDesignItem != null)
                                    {
                                        for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                        {
                                            if (dsTMI_P.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim())
                                            {
                                                MsCwVouitemsGlModel.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                                strSource = strSource + "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                MsCwVouitemsGlModel.ACCALL = BasicDataRefDAL.setCAGA(dsTMSFC.Tables[0].Rows[0]["PACCGID"].ToString(), MsCwVouitemsGlModel.ACCNAME.ToString().Trim()) + strSource;
                                MsCwVouitemsGlModel.FCYEXRATE = decimal.Parse(dsTMI_P.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                                MsCwVouitemsGlModel.EXPLAN = strACC;
                                MsCwVouitemsGlModel.BLNO = "";
                                if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    MsCwVouitemsGlModel.ISSYS = false;
                                }
                                else
                                {
                                    MsCwVouitemsGlModel.ISSYS = true;
                                }
                                MsCwVouitemsGlModel.QTYUNIT = "";
                                MsCwVouitemsGlModel.QTYDR = 0;
                                MsCwVouitemsGlModel.QTYCR = 0;
                                MsCwVouitemsGlModel.DEPTID = "";
                                MsCwVouitemsGlModel.EMPLID = "";
                                MsCwVouitemsGlModel.PITEMID = 0;
                                MsCwVouitemsGlModel.ITEMID = "";
                                MsCwVouitemsGlModel.FIELD1 = "";
                                MsCwVouitemsGlModel.FIELD2 = "";
                                MsCwVouitemsGlModel.FIELD3 = "";
                                MsCwVouitemsGlModel.FIELD4 = "";
                                MsCwVouitemsGlModel.FIELD5 = "";
                                MsCwVouitemsGlModel.FIELD6 = "";
                                MsCwVouitemsGlModel.FIELD7 = "";
                                MsCwVouitemsGlModel.FIELD8 = "";
                                MsCwVouitemsGlModel.FIELD9 = "";
                                MsCwVouitemsGlModel.FIELD10 = "";
                                MsCwVouitemsGlModel.FSETTLCODE = "";
                                MsCwVouitemsGlModel.FSETTLENO = "";
                                MsCwVouitemsGlModel.MODIFIEDUSER = strUserID;
                                MsCwVouitemsGlModel.MODIFIEDTIME = dateMODIFIEDTIME;
                                list.Add(MsCwVouitemsGlModel);
                            }
                        }
                    }

                    #endregion
                }
                #endregion
                // Voucher header: the number fields come from the caller, date and preparer from
                // headData, and the totals from the running sums.
                MsCwVouchersGl MsCwVouchersGlModel = new MsCwVouchersGl();
                MsCwVouchersGlModel.ORDNO = strORDNO;
                MsCwVouchersGlModel.VOUDATE = headData.VOUDATE;
                MsCwVouchersGlModel.VOUNO = sVOUNO;
                // Accounting year and month are taken from VOUDATE by parsing its text again.
                MsCwVouchersGlModel.ACCYEAR = DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString();
                MsCwVouchersGlModel.ACCMONTH = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                // Single-digit months get a leading zero: 3 becomes 03.
                if (MsCwVouchersGlModel.ACCMONTH.ToString().Length == 1)
                {
                    MsCwVouchersGlModel.ACCMONTH = "0" + MsCwVouchersGlModel.ACCMONTH.ToString();
                }
                // VKNO and VOUALLNO come from the caller unchanged.
                MsCwVouchersGlModel.VKNO = sVKNO;
                MsCwVouchersGlModel.VOUALLNO = sVOUALLNO;
                // Attachment count fixed at 1.
                MsCwVouchersGlModel.ATTACHS = 1;
                // Provisional totals: after all entries are saved, the UPDATE below recomputes
                // amtdr and amtcr from cw_vouitems_gl.
                MsCwVouchersGlModel.AMTDR = decFCSORDJE;
                // The credit total, including the income credits added in the loops.
                MsCwVouchersGlModel.AMTCR = decFCSJE;
                // The currency of the last foreign entry built, or RMB.
                MsCwVouchersGlModel.FCY = strFCYNO;
                MsCwVouchersGlModel.QTY = "";
                MsCwVouchersGlModel.VOUPROP = "";
                // Preparer and check state come from headData and the caller.
                MsCwVouchersGlModel.PREPARED = headData.PREPARED.ToString().Trim();
                MsCwVouchersGlModel.ISCHECKED = blISCHECKED;
                MsCwVouchersGlModel.CHECKED = sCHECKEDGID;
                MsCwVouchersGlModel.CHECKEDTIME = dateCHECKEDTIME;
                MsCwVouchersGlModel.ENTERED = "";
                MsCwVouchersGlModel.ERRMSG = "";
                MsCwVouchersGlModel.ISDELETE = false;
                MsCwVouchersGlModel.DELETEUSER = "";
                // Marks the header for insertion; Save then writes it.
                MsCwVouchersGlModel.DbOperationType = DbOperationType.Add;
                ModelObjectDB MDB = new ModelObjectDB();
                // The header is saved first so that a failure leaves no entries behind.
                aResult = MDB.Save(MsCwVouchersGlModel, "");
                // Entries are saved only after the header succeeded.
                if (aResult.Success == true)
                {
                    // j numbers the entries 1, 2, 3 in list order and also counts how many were
                    // saved before a failure.
                    int j = 1;
                    foreach (MsCwVouitemsGl MsCwVouitemsGlModel in list) //list<>为MsCwVouitemsGlModel类型
                    {
                        // Each entry gets a fresh GID at save time.
                        MsCwVouitemsGlModel.GID = Guid.NewGuid().ToString();
                        // Overwrites the placeholder ITEMNO with its position in list.
                        MsCwVouitemsGlModel.ITEMNO = j;
                        MsCwVouitemsGlModel.DbOperationType = DbOperationType.Add;
                        ModelObjectDB MDBi = new ModelObjectDB();
                        DBResult bDResult = MDBi.Save(MsCwVouitemsGlModel, "");
                        // On the first failed entry, rollback is done by deletion. Take(j - 1)
                        // selects the entries already saved, the header is deleted next, and -2 is
                        // returned. Example: a failure at j = 3 deletes entries 1 and 2; the
                        // entries after it were never saved.
                        if (bDResult.Success != true)
                        {
                            // Deletes the saved entries before the header, the reverse of the save
                            // order.
                            MDBi.Delete(list.Take(j - 1));
                            MDB.Delete(MsCwVouchersGlModel);
                            // Partial voucher removed; the caller sees -2.
                            return -2;
                        }
                        j = j + 1;
                    }
                    //最终修改CW_VOUCHERS_GL
                    string strSafeORDNO = (strORDNO ?? "").Replace("'", "''");
                    // Stamps ISCHECKED and CHECKEDTIME on the header found by ORDNO. Single quotes
                    // in ORDNO are doubled, and the date and flag are written in their ToString
                    // form.
                    string strUpdateCWV = "update cw_vouchers_gl set CHECKEDTIME='" + dateCHECKEDTIME + "',ISCHECKED='" + blISCHECKED + "' where ORDNO='" + strSafeORDNO + "'";
                    bool d5SQL = dbC.GetExecuteSqlCommand(strUpdateCWV);
                    // Replaces the header totals with the sums of amtdr and amtcr over the
                    // voucher's entries; ISNULL gives 0 when it has none.
                    strUpdateCWV = "UPDATE cw_vouchers_gl set amtdr=ISNULL((SELECT sum(amtdr) from cw_vouitems_gl where ORDNO=cw_vouchers_gl.ORDNO),0),amtcr=ISNULL((SELECT sum(amtcr) from cw_vouitems_gl where ORDNO=cw_vouchers_gl.ORDNO),0) where ORDNO='" + strSafeORDNO + "'";
                    bool d7SQL = dbC.GetExecuteSqlCommand(strUpdateCWV);
                }
                else
                {
                    // Header save failed, so no entries were written.
                    return -2;
                }
            }
            else
            {
                // No receivable or payable result set: nothing was saved.
                return -3;
            }
            // Success: the header, all entries and both updates have run.
            return 1;

        }
    }
}
