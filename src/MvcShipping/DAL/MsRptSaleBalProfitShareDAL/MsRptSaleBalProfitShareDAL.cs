/*
 * Builds and runs the sales profit-share report over the v_op_bill_gain view, and sets or clears
 * the per-business payout flag kept in op_sale_proftfee. GetDataList and GetDataListStr first call
 * GetRangDAStr to turn the user's visibility setting into an extra WHERE clause. They then
 * assemble the same select, optionally unioned with zero-receivable rows. GetDataList runs it
 * through SetData, which maps each row and calls Getlx per row to compute INTEREST from settlement
 * dates against ETD. GetDataListStr only returns the SQL text. SetFee and CancelSetFee rewrite
 * op_sale_proftfee in one transaction, and the report reads that table back through its left join.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Text;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.EntityDA;
namespace CalbeRo.MvcShipping.DAL.MsRptSaleBalProfitShareDAL
{
    /// <summary>
    /// Holds no state: every member is static, and each call gets its own Database from the default
    /// Enterprise Library configuration, so calls can run in any order.
    /// </summary>
    public class MsRptSaleBalProfitShareDAL
    {
        /// <summary>
        /// Returns the report rows for the given filters. strCondition, strStlCondition and
        /// DStlCondition are raw SQL fragments written against the aliases B, T and f. They are
        /// appended after " and " exactly as passed, so each must be a complete boolean expression
        /// or empty.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit> GetDataList(string strCondition, string strStlCondition, string DStlCondition, Boolean isdrzero, string userid, string usercode, string companyid, string sort = null)
        {
            string strCondition_Rang = "";
            // The visibility filter is always applied. If the user has no authority row, the
            // filter is "1=2", and the query then returns no rows whatever the caller's own
            // filters are.
            strCondition_Rang = GetRangDAStr("index", userid, usercode, companyid);
            // An empty range string means no restriction, so the caller's condition is kept
            // unchanged. Otherwise the two conditions are joined with "and", or the range
            // condition stands alone when strCondition is empty.
            if (!string.IsNullOrEmpty(strCondition_Rang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strCondition_Rang;
                }
                else
                {
                    strCondition = strCondition_Rang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // The column list of this select is repeated in the union branch below. Both halves
            // must list the same columns in the same order, so any change here has to be made
            // there too, and SetData must read it.
            strSql.Append("SELECT B.BSNO, B.OPLB,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strSql.Append("B.ETD,B.OPDATE,B.CUSTOMDATE,B.FEESTATUSREF,B.BLFRT,B.BSSOURCEDETAIL");
            strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            strSql.Append(",B.RMBDR,B.RMBCR,B.STLRMBDR,B.STLRMBCR,B.USDDR,B.USDCR,B.STLUSDDR,B.STLUSDCR,B.OTDR,B.OTCR,B.STLOTDR,B.STLOTCR,B.TTLDR,B.TTLCR,B.STLTTLDR,B.STLTTLCR");
            strSql.Append(",B.USDPROFIT,B.RMBPROFIT,B.OTPROFIT,B.TTLPROFIT,B.PROFITRATE,B.RMBNODR,B.USDNODR,B.OTNODR,B.TTLNODR,B.RMBNOCR,B.USDNOCR,B.OTNOCR,B.TTLNOCR ");
            strSql.Append(",T.SETTLETIME,f.ISFEE ");
            // ISFEEREF carries one label when f.ISFEE is 1 and the other label otherwise. That
            // includes businesses with no op_sale_proftfee row, because the left join leaves
            // f.ISFEE null for them.
            strSql.Append(",(CASE f.ISFEE WHEN 1 THEN '已发放' else '未发放' end) as ISFEEREF  ");
            strSql.Append(" FROM v_op_bill_gain B ");
            // Both joins are left joins keyed on BSNO, so a business appears even when it has no
            // settlement time or fee row. T.SETTLETIME and f.ISFEE are then null.
            strSql.Append("LEFT JOIN V_MAX_SETTLEMENTTIME_BSDR T ON (T.BSNO=B.BSNO)  ");
            // "where 1=1" lets every optional filter below start with " and " without tracking
            // whether it is the first one.
            strSql.Append("LEFT JOIN op_sale_proftfee f ON (f.BSNO=B.BSNO)  where 1=1 ");
            //Begin:针对结算时间取值问题修改
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The settlement-time condition applies only to this first half of the union.
            if (!string.IsNullOrEmpty(strStlCondition))
            {
                strSql.Append(" and " + strStlCondition);
            }
            // When isdrzero is set, rows whose TTLDR is 0 are added through UNION. UNION also
            // removes rows that are identical across both halves, so a zero-receivable business
            // that already matched the first half is not listed twice.
            if (isdrzero)
            {
                strSql.Append(" union SELECT B.BSNO, B.OPLB,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
                strSql.Append("B.ETD,B.OPDATE,B.CUSTOMDATE,B.FEESTATUSREF,B.BLFRT,B.BSSOURCEDETAIL");
                strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
                strSql.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
                strSql.Append(",B.RMBDR,B.RMBCR,B.STLRMBDR,B.STLRMBCR,B.USDDR,B.USDCR,B.STLUSDDR,B.STLUSDCR,B.OTDR,B.OTCR,B.STLOTDR,B.STLOTCR,B.TTLDR,B.TTLCR,B.STLTTLDR,B.STLTTLCR");
                strSql.Append(",B.USDPROFIT,B.RMBPROFIT,B.OTPROFIT,B.TTLPROFIT,B.PROFITRATE,B.RMBNODR,B.USDNODR,B.OTNODR,B.TTLNODR,B.RMBNOCR,B.USDNOCR,B.OTNOCR,B.TTLNOCR ");
                strSql.Append(",T.SETTLETIME,f.ISFEE ");
                strSql.Append(",(CASE f.ISFEE WHEN 1 THEN '已发放' else '未发放' end) as ISFEEREF  ");
                strSql.Append(" FROM v_op_bill_gain B ");
                strSql.Append("LEFT JOIN V_MAX_SETTLEMENTTIME_BSDR T ON (T.BSNO=B.BSNO)  ");
                // The second half starts from B.TTLDR=0 instead of 1=1. It keeps the
                // range-combined strCondition but uses DStlCondition in place of strStlCondition.
                strSql.Append("LEFT JOIN op_sale_proftfee f ON (f.BSNO=B.BSNO)  where B.TTLDR=0 ");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
                if (!string.IsNullOrEmpty(DStlCondition))
                {
                    strSql.Append(" and " + DStlCondition);
                }
            }
            // The ORDER BY is appended after the whole union, so it sorts the combined result. The
            // text from DatasetSort.Getsortstring is appended when it is non-empty.
            string _sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_sortstring))
            {
                strSql.Append(" order by " + _sortstring);
            }
            else
            {
                // The default sort uses the bare column name ETD, which resolves against the
                // select list and so also works when the union is present.
                strSql.Append(" order by ETD desc");
            }
            // The query runs only here, after all fragments have been appended.
            return SetData(strSql);
        }
        /// <summary>
        /// 用于导出
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strStlCondition"></param>
        /// <param name="isdrzero"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static string GetDataListStr(string strCondition, string strStlCondition, Boolean isdrzero, string userid, string usercode, string companyid, string sort = null)
        {
            string strCondition_Rang = "";
            // Applies the same visibility rule as GetDataList, so the exported rows stay within
            // what the user may see.
            strCondition_Rang = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strCondition_Rang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strCondition_Rang;
                }
                else
                {
                    strCondition = strCondition_Rang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.BSNO, B.OPLB,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strSql.Append("B.ETD,B.OPDATE,B.CUSTOMDATE,B.FEESTATUSREF,B.BLFRT,B.BSSOURCEDETAIL");
            strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            strSql.Append(",B.RMBDR,B.RMBCR,B.STLRMBDR,B.STLRMBCR,B.USDDR,B.USDCR,B.STLUSDDR,B.STLUSDCR,B.OTDR,B.OTCR,B.STLOTDR,B.STLOTCR,B.TTLDR,B.TTLCR,B.STLTTLDR,B.STLTTLCR");
            strSql.Append(",B.USDPROFIT,B.RMBPROFIT,B.OTPROFIT,B.TTLPROFIT,B.PROFITRATE,B.RMBNODR,B.USDNODR,B.OTNODR,B.TTLNODR,B.RMBNOCR,B.USDNOCR,B.OTNOCR,B.TTLNOCR ");
            strSql.Append(",T.SETTLETIME,f.ISFEE ");
            strSql.Append(",(CASE f.ISFEE WHEN 1 THEN '已发放' else '未发放' end) as ISFEEREF  ");
            strSql.Append(" FROM v_op_bill_gain B ");
            strSql.Append("LEFT JOIN V_MAX_SETTLEMENTTIME_BSDR T ON (T.BSNO=B.BSNO)  ");
            strSql.Append("LEFT JOIN op_sale_proftfee f ON (f.BSNO=B.BSNO)  where 1=1 ");
            //Begin:针对结算时间取值问题修改
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            if (!string.IsNullOrEmpty(strStlCondition))
            {
                strSql.Append(" and " + strStlCondition);
            }
            // Unlike GetDataList, this union branch filters only by B.TTLDR=0 and strCondition.
            // There is no second settlement condition parameter.
            if (isdrzero)
            {
                strSql.Append(" union SELECT B.BSNO, B.OPLB,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
                strSql.Append("B.ETD,B.OPDATE,B.CUSTOMDATE,B.FEESTATUSREF,B.BLFRT,B.BSSOURCEDETAIL");
                strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
                strSql.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
                strSql.Append(",B.RMBDR,B.RMBCR,B.STLRMBDR,B.STLRMBCR,B.USDDR,B.USDCR,B.STLUSDDR,B.STLUSDCR,B.OTDR,B.OTCR,B.STLOTDR,B.STLOTCR,B.TTLDR,B.TTLCR,B.STLTTLDR,B.STLTTLCR");
                strSql.Append(",B.USDPROFIT,B.RMBPROFIT,B.OTPROFIT,B.TTLPROFIT,B.PROFITRATE,B.RMBNODR,B.USDNODR,B.OTNODR,B.TTLNODR,B.RMBNOCR,B.USDNOCR,B.OTNOCR,B.TTLNOCR ");
                strSql.Append(",T.SETTLETIME,f.ISFEE ");
                strSql.Append(",(CASE f.ISFEE WHEN 1 THEN '已发放' else '未发放' end) as ISFEEREF  ");
                strSql.Append(" FROM v_op_bill_gain B ");
                strSql.Append("LEFT JOIN V_MAX_SETTLEMENTTIME_BSDR T ON (T.BSNO=B.BSNO)  ");
                strSql.Append("LEFT JOIN op_sale_proftfee f ON (f.BSNO=B.BSNO)  where B.TTLDR=0 ");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
            }
            string _sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_sortstring))
            {
                strSql.Append(" order by " + _sortstring);
            }
            else
            {
                strSql.Append(" order by ETD desc");
            }
            // The SQL text is returned without being executed. Rows are not mapped, so no INTEREST
            // value is computed on this path.
            return strSql.ToString();
        }
        /// <summary>
        /// Executes the finished query and maps each row into a MsOpBillProfit. For each row it
        /// makes one extra call to Getlx, which opens its own query, so the number of database
        /// round trips grows with the row count.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit> bodyList = new List<CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit>();
            Database dataBase = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader, and with it the connection Enterprise Library
            // opened for it, even if a conversion below throws.
            using (IDataReader dr = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit body = new CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit();
                    // Convert.ToString returns an empty string for DBNull, so text fields come
                    // back as "" rather than null. Getlx relies on this when it tests ETD and SALE
                    // against "".
                    body.BSNO = Convert.ToString(dr["BSNO"]);
                    body.FEESTATUSREF = Convert.ToString(dr["FEESTATUSREF"]);
                    body.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    body.OPTYPE = Convert.ToString(dr["OPTYPE"]);
                    body.OPLB = Convert.ToString(dr["OPLB"]);
                    body.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    body.MBLNO = Convert.ToString(dr["MBLNO"]);
                    body.HBLNO = Convert.ToString(dr["HBLNO"]);
                    body.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    body.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    body.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    body.VESSEL = Convert.ToString(dr["VESSEL"]);
                    body.VOYNO = Convert.ToString(dr["VOYNO"]);
                    body.CARRIER = Convert.ToString(dr["CARRIER"]);
                    body.FORWARDER = Convert.ToString(dr["FORWARDER"]);
                    body.ETD = Convert.ToString(dr["ETD"]);
                    body.OPDATE = Convert.ToString(dr["OPDATE"]);
                    body.CUSTOMDATE = Convert.ToString(dr["CUSTOMDATE"]);
                    body.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    body.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    body.LANE = Convert.ToString(dr["LANE"]);
                    body.BLFRT = Convert.ToString(dr["BLFRT"]);
                    body.CNTRTOTAL = Convert.ToString(dr["CNTRTOTAL"]);
                    body.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    body.OP = Convert.ToString(dr["OP"]);
                    body.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    body.DOC = Convert.ToString(dr["DOC"]);
                    body.SALE = Convert.ToString(dr["SALE"]);
                    body.BSSOURCE = Convert.ToString(dr["BSSOURCE"]);
                    body.BSSOURCEDETAIL = Convert.ToString(dr["BSSOURCEDETAIL"]);
                    body.CORPID = Convert.ToString(dr["CORPID"]);
                    // Each decimal is read only when it is not DBNull, because Convert.ToDecimal
                    // throws on DBNull. A null amount leaves the property at whatever value the
                    // model's constructor gives it.
                    if (dr["RMBDR"] != DBNull.Value) body.RMBDR = Convert.ToDecimal(dr["RMBDR"]);
                    if (dr["RMBCR"] != DBNull.Value) body.RMBCR = Convert.ToDecimal(dr["RMBCR"]);
                    if (dr["STLRMBDR"] != DBNull.Value) body.STLRMBDR = Convert.ToDecimal(dr["STLRMBDR"]);
                    if (dr["STLRMBCR"] != DBNull.Value) body.STLRMBCR = Convert.ToDecimal(dr["STLRMBCR"]);
                    if (dr["RMBNODR"] != DBNull.Value) body.RMBNODR = Convert.ToDecimal(dr["RMBNODR"]);
                    if (dr["RMBNOCR"] != DBNull.Value) body.RMBNOCR = Convert.ToDecimal(dr["RMBNOCR"]);
                    if (dr["RMBPROFIT"] != DBNull.Value) body.RMBPROFIT = Convert.ToDecimal(dr["RMBPROFIT"]);
                    if (dr["USDDR"] != DBNull.Value) body.USDDR = Convert.ToDecimal(dr["USDDR"]);
                    if (dr["USDCR"] != DBNull.Value) body.USDCR = Convert.ToDecimal(dr["USDCR"]);
                    if (dr["STLUSDDR"] != DBNull.Value) body.STLUSDDR = Convert.ToDecimal(dr["STLUSDDR"]);
                    if (dr["STLUSDCR"] != DBNull.Value) body.STLUSDCR = Convert.ToDecimal(dr["STLUSDCR"]);
                    if (dr["USDNODR"] != DBNull.Value) body.USDNODR = Convert.ToDecimal(dr["USDNODR"]);
                    if (dr["USDNOCR"] != DBNull.Value) body.USDNOCR = Convert.ToDecimal(dr["USDNOCR"]);
                    if (dr["USDPROFIT"] != DBNull.Value) body.USDPROFIT = Convert.ToDecimal(dr["USDPROFIT"]);
                    if (dr["OTDR"] != DBNull.Value) body.OTDR = Convert.ToDecimal(dr["OTDR"]);
                    if (dr["OTCR"] != DBNull.Value) body.OTCR = Convert.ToDecimal(dr["OTCR"]);
                    if (dr["STLOTDR"] != DBNull.Value) body.STLOTDR = Convert.ToDecimal(dr["STLOTDR"]);
                    if (dr["STLOTCR"] != DBNull.Value) body.STLOTCR = Convert.ToDecimal(dr["STLOTCR"]);
                    if (dr["OTNODR"] != DBNull.Value) body.OTNODR = Convert.ToDecimal(dr["OTNODR"]);
                    if (dr["OTNOCR"] != DBNull.Value) body.OTNOCR = Convert.ToDecimal(dr["OTNOCR"]);
                    if (dr["OTPROFIT"] != DBNull.Value) body.OTPROFIT = Convert.ToDecimal(dr["OTPROFIT"]);
                    if (dr["TTLDR"] != DBNull.Value) body.TTLDR = Convert.ToDecimal(dr["TTLDR"]);
                    if (dr["TTLCR"] != DBNull.Value) body.TTLCR = Convert.ToDecimal(dr["TTLCR"]);
                    if (dr["STLTTLDR"] != DBNull.Value) body.STLTTLDR = Convert.ToDecimal(dr["STLTTLDR"]);
                    if (dr["STLTTLCR"] != DBNull.Value) body.STLTTLCR = Convert.ToDecimal(dr["STLTTLCR"]);
                    if (dr["TTLNODR"] != DBNull.Value) body.TTLNODR = Convert.ToDecimal(dr["TTLNODR"]);
                    if (dr["TTLNOCR"] != DBNull.Value) body.TTLNOCR = Convert.ToDecimal(dr["TTLNOCR"]);
                    if (dr["TTLPROFIT"] != DBNull.Value) body.TTLPROFIT = Convert.ToDecimal(dr["TTLPROFIT"]);
                    // PROFITRATE is kept as text, so whatever the view returns is passed through
                    // unparsed.
                    body.PROFITRATE = Convert.ToString(dr["PROFITRATE"]);
                    // SETTLETIME is formatted as yyyy-MM-dd and stays unset when the left join
                    // found no settlement row.
                    if (dr["SETTLETIME"] != DBNull.Value) body.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]).ToString("yyyy-MM-dd");
                    // ISSALEFEE takes the display label from ISFEEREF, not the raw ISFEE value.
                    body.ISSALEFEE = Convert.ToString(dr["ISFEEREF"]);
                    //Begin:增加销售利息的计算
                    body.INTEREST = Getlx(body.ETD, body.BSNO, body.SALE);
                    //End
                    bodyList.Add(body);
                }
                dr.Close();
            }
            return bodyList;
        }
        /// <summary>
        /// Computes the INTEREST figure for one business from its receivable settlements
        /// (FEETYPE=1) and the day tiers of the first profit-share plan found for the sale. It
        /// returns 0 when etd or sale is empty, when the plan lookup returns null, or when the plan
        /// has no tiers.
        /// </summary>
        public static decimal Getlx(string etd, string bsno, string sale)
        {
            decimal count = 0;
            if (etd == "" || sale == "") return 0;
            // Tiers come from the plan matched by the first PLANID whose row has this SALE. The
            // sale value is quote-escaped because it is spliced into the condition text.
            List<CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan.InfoSaleProfitShareLx> bodyList = CalbeRo.MvcShipping.DAL.MsInfoSaleProfitShareSet.MsInfoSaleProfitShareSetDAL.GetSaleProfitLxDataList(" PLANID IN (SELECT TOP 1 PLANID FROM info_sale_profitShareSet WHERE SALE='" + QuoteSqlValue(sale) + "') ", null);
            if(bodyList!=null)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // Amounts are converted with ORIGAMOUNT*ORIGEXCHANGERATE and summed per distinct
                // SETTLETIME. Each loop pass below therefore handles one settlement date and its
                // total.
                strSql.Append(" SETTLETIME,SUM(ORIGAMOUNT*ORIGEXCHANGERATE) AS AMOUNT ");
                strSql.Append("  from v_fee_do_settlement ");
                strSql.Append("  where BSNO=@BSNO AND FEETYPE=1 ");
                strSql.Append("  group by SETTLETIME ");
                decimal mon = 0;
                decimal lv = 0;
                DateTime dt;
                // ETD is parsed once and used as the start point for every settlement date.
                DateTime dt2 = Convert.ToDateTime(etd);
                Database dataBase = DatabaseFactory.CreateDatabase();
                DbCommand selectCommand = dataBase.GetSqlStringCommand(strSql.ToString());
                dataBase.AddInParameter(selectCommand, "@BSNO", DbType.String, bsno);
                using (IDataReader dr = dataBase.ExecuteReader(selectCommand))
                {
                    while (dr.Read())
                    {
                        mon = Convert.ToDecimal(dr["AMOUNT"]);
                        dt = Convert.ToDateTime(dr["SETTLETIME"]);
                        // The gap is taken as an absolute number of whole days, so a settlement
                        // before ETD counts the same as one the same number of days after it.
                        int d = Math.Abs((dt - dt2).Days);
                        foreach (CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan.InfoSaleProfitShareLx bm in bodyList)
                        {
                            // Tiers with a DEDUCTIN of 0 add nothing.
                            if (bm.DEDUCTIN == 0) count = count;
                            else
                            {
                                // Each tier contributes independently and the results are added
                                // together. For example, with mon 10000, d 45 and a tier of BDAY
                                // 30 and EDAY 60 whose lv is 0.02, the sum grows by 10000 × 0.02 ×
                                // 15 = 3000. A tier starting at 60 adds nothing for d 45. A d that
                                // equals a shared boundary falls inside both neighbouring tiers.
                                if (d >= bm.BDAY && d <= bm.EDAY)
                                {
                                    lv = (bm.DEDUCTIN / 100);
                                    count += mon * lv * (d - bm.BDAY);
                                }
                                else if (d > bm.EDAY)
                                {
                                    // When the gap runs past the tier, the tier's full width is
                                    // charged. For example, a tier of 30 to 60 with lv 0.02 and d
                                    // 90 adds mon × 0.02 × 30.
                                    lv = (bm.DEDUCTIN / 100);
                                    count += mon * lv * (bm.EDAY - bm.BDAY);
                                }
                            }
                        }
                    }
                    dr.Close();
                }
            }
            else
            {
                count = 0;
            }
            return count;
        }
        /// <summary>
        /// 发放销售佣金
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult SetFee(List<CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit> boday, string USERID)
        {
            // Marks every business in the list as paid out by leaving exactly one op_sale_proftfee
            // row per BSNO with ISFEE true. The report's ISFEEREF column then shows the paid label
            // for it.
            DBResult result = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dataBase.CreateConnection())
            {
                conn.Open();
                // All deletes and inserts share one transaction, so a failure on any item rolls
                // back the whole batch.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // A null list commits an empty transaction and still reports success.
                    if (boday != null)
                    {
                        DbCommand insertCommand = dataBase.GetSqlStringCommand(@"insert into op_sale_proftfee (GID,BSNO,ISFEE,INPUTDATE,INPUTBY) 
                                   values (@GID,@BSNO,@ISFEE,@INPUTDATE,@INPUTBY) ");
                        // The existing row for the BSNO is deleted before the insert. Applying the
                        // call twice to the same business therefore replaces its row instead of
                        // adding a second one, and INPUTDATE and INPUTBY are reset to this call.
                        DbCommand deleteCommand = dataBase.GetSqlStringCommand("delete from op_sale_proftfee where BSNO=@BSNO ");
                        foreach (CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit body in boday)
                        {
                            // The two commands are reused across iterations, so their parameters
                            // are cleared first. Without this, AddInParameter would add a second
                            // @BSNO to the same command.
                            deleteCommand.Parameters.Clear();
                            dataBase.AddInParameter(deleteCommand, "@BSNO", DbType.String, body.BSNO);
                            dataBase.ExecuteNonQuery(deleteCommand, tran);
                            //插入
                            insertCommand.Parameters.Clear();
                            dataBase.AddInParameter(insertCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                            dataBase.AddInParameter(insertCommand, "@BSNO", DbType.String, body.BSNO);
                            dataBase.AddInParameter(insertCommand, "@ISFEE", DbType.Boolean, true);
                            dataBase.AddInParameter(insertCommand, "@INPUTDATE", DbType.DateTime, DateTime.Now);
                            dataBase.AddInParameter(insertCommand, "@INPUTBY", DbType.String, USERID);
                            dataBase.ExecuteNonQuery(insertCommand, tran);
                        }
                    }
                    // Success is set before Commit. If Commit throws, the catch block overwrites
                    // it with the failure result.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "设置完成";
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Every exception is turned into a failure result with a fixed message, and
                    // the exception details are not passed on to the caller.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "设置出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Reached only after a commit, so the result is always reported as a success here.
            result.Success = true;
            result.Message = "设置完成";
            return result;
        }
        /// <summary>
        /// 取消发放销售佣金
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult CancelSetFee(List<CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit> boday, string USERID)
        {
            // Reverts the payout flag by deleting the op_sale_proftfee row of each listed BSNO.
            // The report's left join then finds no row and falls back to the unpaid label. A BSNO
            // with no row is simply skipped by the delete.
            DBResult result = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dataBase.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        // One delete command is reused and its parameter is rebuilt for each item,
                        // all inside a single transaction, so either every row is removed or none
                        // is.
                        DbCommand deleteCommand = dataBase.GetSqlStringCommand("delete from op_sale_proftfee where BSNO=@BSNO ");
                        foreach (CalbeRo.MvcShipping.Models.MsOpBillProfit.MsOpBillProfit body in boday)
                        {
                            deleteCommand.Parameters.Clear();
                            dataBase.AddInParameter(deleteCommand, "@BSNO", DbType.String, body.BSNO);
                            dataBase.ExecuteNonQuery(deleteCommand, tran);
                        }
                    }
                    // As in SetFee, the result is built before Commit and is replaced by the catch
                    // block if the commit fails.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "设置完成";
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "设置出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "设置完成";
            return result;
        }
        /// <summary>
        /// 获取权限字符串
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Turns the user's VISIBLERANGE for modSaleProfitShare into a SQL condition on alias
            // B. The caller appends it with "and". An empty string means no restriction.
            string strCondition_Rang = "";
            StringBuilder strSqlstr = new StringBuilder();
            strSqlstr.Append("SELECT ");
            strSqlstr.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlstr.Append("  from VW_User_Authority ");
            strSqlstr.Append("  where [NAME]='modSaleProfitShare' and USERID=@USERID and ISDELETE=0");
            // Both values default to "4", so a user with no matching, non-deleted authority row
            // gets the "1=2" condition and sees nothing.
            string Visiblerange = "4";
            string Operaterange = "4";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand rangeCommand = database.GetSqlStringCommand(strSqlstr.ToString());
            database.AddInParameter(rangeCommand, "@USERID", DbType.String, userid);
            using (IDataReader reader = database.ExecuteReader(rangeCommand))
            {
                // Only the first row read is used. If the view holds several rows for the user,
                // the one the database happens to return first wins.
                while (reader.Read())
                {
                    Visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    Operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            // Each value is compared as text, so any VISIBLERANGE other than "1" to "4" leaves the
            // condition empty and adds no range restriction.
            if (Visiblerange == "4")
            {
                strCondition_Rang = "1=2";
            }
            else if (Visiblerange == "3")
            {
                // For "3", only rows where the user's own code is the OP or the SALE are kept.
                strCondition_Rang = " (B.OP='" + QuoteSqlValue(usercode) + "' OR B.SALE='" + QuoteSqlValue(usercode) + "')";
            }
            else if (Visiblerange == "2")
            {
                // For "2", only tb "index" triggers the department lookup. Any other tb falls back
                // to the company filter, the same as for "1".
                if (tb == "index")
                {
                    //获取部门
                    RangeDA RangeDA = new RangeDA();
                    string deptname = RangeDA.GetDEPTNAME(userid);
                    StringBuilder strSql = new StringBuilder();
                    // Collects the display names of users who belong to the given company and
                    // share the current user's department name. The department comes from
                    // RangeDA.GetDEPTNAME.
                    strSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database database1 = DatabaseFactory.CreateDatabase();
                    DbCommand userCommand = database1.GetSqlStringCommand(strSql.ToString());
                    database1.AddInParameter(userCommand, "@COMPANYID", DbType.String, companyid);
                    database1.AddInParameter(userCommand, "@DEPTNAME", DbType.String, deptname);
                    IDataReader reader1 = database1.ExecuteReader(userCommand);
                    try
                    {
                        // The names are folded into one bracketed OR list. For names X and Y the
                        // result is " (B.OP='X' OR B.SALE='X' or B.OP='Y' OR B.SALE='Y')". The
                        // parenthesis is closed only after the loop.
                        strCondition_Rang = "";
                        while (reader1.Read())
                        {
                            string showName = QuoteSqlValue(Convert.ToString(reader1["SHOWNAME"]));
                            if (strCondition_Rang == "")
                            {
                                strCondition_Rang = " (B.OP='" + showName + "' OR B.SALE='" + showName + "'";
                            }
                            else
                            {
                                strCondition_Rang = strCondition_Rang + " or B.OP='" + showName + "' OR B.SALE='" + showName + "'";
                            }
                        }
                        // If no names were found, "1=2" is returned so that the unclosed
                        // parenthesis is never emitted and no rows match.
                        strCondition_Rang = strCondition_Rang == "" ? "1=2" : strCondition_Rang + ")";
                        reader1.Close();
                    }
                    finally
                    {
                        if (reader1 != null) reader1.Dispose();
                    }
                }
                else
                {
                    // Rows are restricted to the given company id, compared with the upper-cased
                    // CORPID column.
                    strCondition_Rang = " UPPER(B.Corpid)='" + QuoteSqlValue(companyid) + "'";
                }
            }
            else if (Visiblerange == "1")
            {
                // For "1", the same company filter is used as in the non-index case of "2".
                strCondition_Rang = " UPPER(B.Corpid)='" + QuoteSqlValue(companyid) + "'";
            }
            // The returned text is spliced into SQL by the callers, so every value placed in it
            // above is first passed through QuoteSqlValue.
            return strCondition_Rang;
        }
        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal. For example,
        /// ab'c becomes ab''c. A null value stays null, and concatenating it yields an empty
        /// literal.
        /// </summary>
        private static string QuoteSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
