/*
 * Reads fee rows from ch_fee, joined to v_op_bill where bill data is needed, and turns them into
 * model lists for the settlement and fee-detail screens. Each public method builds SQL text in a
 * StringBuilder from fixed column lists plus a condition string from the caller. A private mapper
 * then opens a database from DatabaseFactory, reads every row and returns a new list.
 * GetAddBillList and GetAddSum first join the caller's condition with a range fragment chosen by
 * billtype. The open-balance formula amount − SETTLEMENT − ORDERAMOUNT + ORDERSETTLEMENT repeats
 * across queries, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    /// <summary>
    /// 票费结算DAL层
    /// </summary>
    public partial class ChsettlementDAL
    {
        /// <summary>
        /// 转换为票费结算列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillChfeeDetail> SetFeeData(StringBuilder strSql)
        {
            // One BillChfeeDetail per row; the SQL passed in must return every column named below,
            // because the reader's indexer throws when a column name is absent.
            List<BillChfeeDetail> mb = new List<BillChfeeDetail>();
            // CreateDatabase without a name uses the default database from configuration, so each
            // call opens its own connection.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws partway through the
            // loop.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillChfeeDetail mp = new BillChfeeDetail();

                    // Convert.ToString turns a database NULL into an empty string, so the
                    // unguarded text fields below are never null from this path.
                    mp.BSNO = Convert.ToString(dr["BSNO"]);
                    // The guard leaves ETD at the model's default, rather than an empty string,
                    // when the column is NULL.
                    if (dr["ETD"] != DBNull.Value)
                        mp.ETD = Convert.ToString(dr["ETD"]);
                    mp.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    mp.OPLB = Convert.ToString(dr["OPLB"]);
                    mp.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    mp.MBLNO = Convert.ToString(dr["MBLNO"]);
                    mp.HBLNO = Convert.ToString(dr["HBLNO"]);
                    mp.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    mp.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    mp.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    mp.VESSEL = Convert.ToString(dr["VESSEL"]);
                    mp.VOYNO = Convert.ToString(dr["VOYNO"]);
                    mp.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    mp.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    mp.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    mp.OP = Convert.ToString(dr["OP"]);
                    mp.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    mp.DOC = Convert.ToString(dr["DOC"]);
                    mp.SALE = Convert.ToString(dr["SALE"]);
                    mp.ENTERP = Convert.ToString(dr["ENTERP"]);
                    // Convert.ToBoolean throws on DBNull, so BSSTATUS is set only when the column
                    // has a value.
                    if (dr["BSSTATUS"] != DBNull.Value)
                        mp.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    mp.CH_ID = Convert.ToString(dr["CH_ID"]);
                    // FeeType, Amount and invoice are converted without a NULL check, so these
                    // columns must be filled in every row or the conversion throws.
                    mp.FeeType = Convert.ToInt16(dr["FeeType"]);
                    mp.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    mp.FeeName = Convert.ToString(dr["feeName"]);
                    mp.FeeObjName = Convert.ToString(dr["FeeObjName"]);
                    mp.Amount = Convert.ToDecimal(dr["Amount"]);
                    // BalAmount is the open balance. For example, amount 1000, settlement 300,
                    // order amount 200 and order settlement 50 give 1000 − 300 − 200 + 50 = 550.
                    if (dr["BalAmount"] != DBNull.Value)
                        mp.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    // StlAmount starts equal to the full open balance, so the amount to settle
                    // defaults to everything still open.
                    if (dr["BalAmount"] != DBNull.Value)
                        mp.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    mp.Currency = Convert.ToString(dr["Currency"]);
                    if (dr["exChangerate"] != DBNull.Value)
                        mp.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    mp.Invoice = Convert.ToDecimal(dr["invoice"]);

                    mb.Add(mp);
                }
                dr.Close();
            }
            return mb;
        }
        /// <summary>
        /// 票费结算查询SQL
        /// </summary>
        /// <param name="strCondition">String.</param>
        /// <returns></returns>
        public static List<BillCustDetail> GetAddBillList(string strCondition, string userid, string usercode,
            string orgcode, string sort, int billtype)
        {
            // billtype 2 takes the range fragment for "modPaySettlementSearch" and 1 takes
            // "modRecvSettleSearch". Any other value adds no range restriction.
            string strSqlWhere = "";
            if (billtype == 2)
                strSqlWhere = GetRangDAStr("modPaySettlementSearch", userid, usercode, orgcode);
            else if (billtype == 1)
                 strSqlWhere = GetRangDAStr("modRecvSettleSearch", userid, usercode, orgcode);
            // A non-empty fragment is ANDed onto the caller's condition, or replaces it when that
            // is empty. For example, "b.OPLB='SE'" becomes "b.OPLB='SE' and " followed by the
            // fragment.
            if (!string.IsNullOrEmpty(strSqlWhere))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlWhere;
                }
                else
                {
                    strCondition = strSqlWhere;
                }
            }
                    
            // Builds one aggregated row per bill, with totals and open balances split by fee type
            // and currency bucket.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            
            // Each sum picks fee type 1, which feeds the DR columns, or fee type 2, which feeds
            // the CR columns. It then picks the RMB, USD or other bucket. Plain columns sum raw
            // amounts, and BAL columns sum the open-balance formula.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            // AppendFormat with no arguments behaves like Append here only because the text has no
            // braces. A literal brace added to these strings would be read as a format item.
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The other bucket takes every currency that is neither USD nor RMB. A NULL currency
            // matches no WHEN branch, so it falls through to ELSE and is counted here.
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            
            // The invoice balances are amount minus invoiced amount, for USD and RMB only. For
            // example, a type-1 USD fee of 500 with 200 invoiced adds 300 to BALUSDINVDR.
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDINVDR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDINVCR,");
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBINVDR,");
            // The last aggregate has no trailing comma, because the next fragment starts with its
            // own comma.
            strSql.AppendFormat("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBINVCR");

            // This correlated subquery returns the company name for the bill's corpid, which is
            // why B.CORPID appears in the GROUP BY. It must yield at most one row per corpid or
            // the query fails.
            strSql.Append(" ,(select name from company where gid=b.corpid ) COMPANYNAME ");
            // The inner join keeps only fees whose BSNO has a matching bill in v_op_bill.
            strSql.Append(" FROM CH_FEE f ");
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            
            // The non-zero-balance filter is added only together with a condition. With no
            // condition and no range fragment, fully settled fees are aggregated too.
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The filter tests each fee row before grouping. A bill therefore appears when any
                // single fee is still open, even if its open balances add up to zero.
                strSql.Append(" where (f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0 and " + strCondition + " ");
            }

            // Every non-aggregated output column must be grouped. f.CUSTOMERNAME backs the
            // CUSTNAME alias and B.CORPID feeds the company subquery.
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME,B.CORPID");

            // The sort key FEEOBJNAME is rewritten to F.CUSTOMERNAME, the column behind the
            // CUSTNAME alias that the mapper stores in FEEOBJNAME. Replace is case-sensitive, so
            // other spellings pass through unchanged.
            string orderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                orderby = orderby.Replace("FEEOBJNAME", "F.CUSTOMERNAME");
                strSql.Append(" order by " + orderby);
            }
            else
            {
                // Without a requested sort, rows come back ordered by bill number.
                strSql.AppendFormat(" order by b.BsNo");
            }
            return SetAddBillData(strSql);
        }
        /// <summary>
        /// 转换为票费结算列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            // One BillCustDetail per grouped bill row; the column names must match the aliases
            // produced by GetAddBillList.
            List<BillCustDetail> mb = new List<BillCustDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillCustDetail mp = new BillCustDetail();

                    mp.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value)
                        mp.ETD = Convert.ToString(dr["ETD"]);
                    mp.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    mp.OPLB = Convert.ToString(dr["OPLB"]);
                    mp.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    mp.MBLNO = Convert.ToString(dr["MBLNO"]);
                    mp.HBLNO = Convert.ToString(dr["HBLNO"]);
                    mp.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    mp.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    mp.VESSEL = Convert.ToString(dr["VESSEL"]);
                    mp.VOYNO = Convert.ToString(dr["VOYNO"]);
                    mp.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    mp.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    mp.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    mp.OP = Convert.ToString(dr["OP"]);
                    mp.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    mp.DOC = Convert.ToString(dr["DOC"]);
                    mp.SALE = Convert.ToString(dr["SALE"]);
                    mp.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    mp.ENTERP = Convert.ToString(dr["ENTERP"]);
                    if (dr["BSSTATUS"] != DBNull.Value)
                        mp.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);

                    // FEEOBJNAME comes from the fee rows' customer name, which can differ from the
                    // bill's own CUSTOMERNAME.
                    mp.FEEOBJNAME = Convert.ToString(dr["CUSTNAME"]);
                    // The query wraps each sum in isnull(...,0), so these amount columns arrive as
                    // 0 rather than NULL while the SQL keeps that form.
                    if (dr["RMBDR"] != DBNull.Value)
                        mp.RMBDrAmount = Convert.ToDecimal(dr["RMBDR"]);
                    // Each balance is copied into both its Bal and Do fields, so the amount to
                    // settle starts at the full open balance in that currency and direction.
                    if (dr["BALRMBDR"] != DBNull.Value)
                        mp.RMBDrBalAmount = Convert.ToDecimal(dr["BALRMBDR"]);
                    if (dr["BALRMBDR"] != DBNull.Value)
                        mp.RMBDrDoAmount = Convert.ToDecimal(dr["BALRMBDR"]);
                    if (dr["RMBCR"] != DBNull.Value)
                        mp.RMBCrAmount = Convert.ToDecimal(dr["RMBCR"]);
                    if (dr["BALRMBCR"] != DBNull.Value)
                        mp.RMBCrBalAmount = Convert.ToDecimal(dr["BALRMBCR"]);
                    if (dr["BALRMBCR"] != DBNull.Value)
                        mp.RMBCrDoAmount = Convert.ToDecimal(dr["BALRMBCR"]);
                    if (dr["USDDR"] != DBNull.Value)
                        mp.USDDrAmount = Convert.ToDecimal(dr["USDDR"]);
                    if (dr["BALUSDDR"] != DBNull.Value)
                        mp.USDDrBalAmount = Convert.ToDecimal(dr["BALUSDDR"]);
                    if (dr["BALUSDDR"] != DBNull.Value)
                        mp.USDDrDoAmount = Convert.ToDecimal(dr["BALUSDDR"]);
                    if (dr["USDCR"] != DBNull.Value)
                        mp.USDCrAmount = Convert.ToDecimal(dr["USDCR"]);
                    if (dr["BALUSDCR"] != DBNull.Value)
                        mp.USDCrBalAmount = Convert.ToDecimal(dr["BALUSDCR"]);
                    if (dr["BALUSDCR"] != DBNull.Value)
                        mp.USDCrDoAmount = Convert.ToDecimal(dr["BALUSDCR"]);
                    if (dr["OTDR"] != DBNull.Value)
                        mp.OTDrAmount = Convert.ToDecimal(dr["OTDR"]);
                    if (dr["BALOTDR"] != DBNull.Value)
                        mp.OTDrBalAmount = Convert.ToDecimal(dr["BALOTDR"]);
                    if (dr["BALOTDR"] != DBNull.Value)
                        mp.OTDrDoAmount = Convert.ToDecimal(dr["BALOTDR"]);
                    if (dr["OTCR"] != DBNull.Value)
                        mp.OTCrAmount = Convert.ToDecimal(dr["OTCR"]);
                    if (dr["BALOTCR"] != DBNull.Value)
                        mp.OTCrBalAmount = Convert.ToDecimal(dr["BALOTCR"]);
                    if (dr["BALOTCR"] != DBNull.Value)
                        mp.OTCrDoAmount = Convert.ToDecimal(dr["BALOTCR"]);
                    // The invoice balances exist only for RMB and USD; other currencies have no
                    // invoice-balance field.
                    if (dr["BALRMBINVDR"] != DBNull.Value)
                        mp.BALRMBINVDR = Convert.ToDecimal(dr["BALRMBINVDR"]);
                    if (dr["BALRMBINVCR"] != DBNull.Value)
                        mp.BALRMBINVCR = Convert.ToDecimal(dr["BALRMBINVCR"]);
                    if (dr["BALUSDINVDR"] != DBNull.Value)
                        mp.BALUSDINVDR = Convert.ToDecimal(dr["BALUSDINVDR"]);
                    if (dr["BALUSDINVCR"] != DBNull.Value)
                        mp.BALUSDINVCR = Convert.ToDecimal(dr["BALUSDINVCR"]);
                    // A bill whose corpid matches no company gets an empty COMPANYNAME, because
                    // the NULL subquery result is converted to an empty string.
                    mp.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    mb.Add(mp);
                }
                dr.Close();
            }
            return mb;
        }
        /// <summary>
        /// 票费结算-查询结算统计
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetAddSum(string strCondition, string userid, string usercode, string orgcode, int billtype)
        {
            // Applies the same billtype range selection and condition merging as GetAddBillList.
            string strSqlWhere = "";
            if (billtype == 2)
                strSqlWhere = GetRangDAStr("modPaySettlementSearch", userid, usercode, orgcode);
            else if (billtype == 1)
                strSqlWhere = GetRangDAStr("modRecvSettleSearch", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strSqlWhere))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlWhere;
                }
                else
                {
                    strCondition = strSqlWhere;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Returns one row per fee type and currency with the summed open balance. Fee type 1
            // is labelled '收' and every other value '付'. For example, two type-1 RMB fees with
            // balances 550 and 100 give one row: 1, RMB, 650.
            strSql.Append(" SELECT f.FEETYPE,(CASE f.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,f.CURRENCY,Sum(f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0)) AMOUNT ");
            strSql.Append(" from ch_fee f  ");
            // With the left join, fees without a bill are kept. Any condition on b columns still
            // drops them, because comparisons with NULL are not true.
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            // Unlike GetAddBillList, no non-zero-balance filter is added, so settled fees
            // contribute zero to each sum.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            
            // The grouped rows go to BodySumSetData, which builds the Chfee_do_Sum list.
            strSql.Append(" Group by f.FEETYPE,f.CURRENCY");
            return BodySumSetData(strSql);
        }
        /// <summary>
        /// 子提单查询
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<SysChildmb> GetChildDataList(string strCondition)
        {
            // Reads child bill rows from tSys_child, filtered only by the caller's condition; an
            // empty condition returns every row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,BSNO,CHILDNAME,CHILDNO,REMARK from tSys_child ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return ChildSetData(strSql);
        }
        /// <summary>
        /// 转换为子提单列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<SysChildmb> ChildSetData(StringBuilder strSql)
        {
            // One SysChildmb per row, with NULL text columns becoming empty strings.
            List<SysChildmb> mb = new List<SysChildmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    SysChildmb mp = new SysChildmb();

                    mp.GID = Convert.ToString(dr["GID"]);
                    mp.BSNO = Convert.ToString(dr["BSNO"]);
                    mp.CHILDNAME = Convert.ToString(dr["CHILDNAME"]);
                    mp.CHILDNO = Convert.ToString(dr["CHILDNO"]);
                    mp.REMARK = Convert.ToString(dr["REMARK"]);
                    mb.Add(mp);
                }
                dr.Close();
            }
            return mb;
        }

        #region 计费明细
        /// <summary>
        /// 票费明细查询SQL
        /// </summary>
        /// <param name="strCondition">String.</param>
        /// <returns></returns>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            // Returns one row per fee, with its open balance computed by the same formula as the
            // settlement queries.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            // This scalar subquery finds the display name for FeeType. It must match at most one
            // row or the query fails, and no match gives NULL, which the mapper turns into an
            // empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // The open balance is aliased balamount; the mapper reads it back under the name
            // BalAmount.
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount");
            strSql.Append(",f.currency,f.exChangerate,f.INVOICE,f.Remark");
            strSql.Append(" from ch_fee f  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFeeDetailData(strSql);
        }
        /// <summary>
        /// 转换为票费列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            // Maps fee rows like SetFeeData but without bill columns. Here INVOICE is guarded, so
            // a NULL invoice leaves the model default.
            List<ChFeeDetail> mb = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChFeeDetail mp = new ChFeeDetail();

                    mp.BSNO = Convert.ToString(dr["BSNO"]);
                    mp.CH_ID = Convert.ToString(dr["CH_ID"]);
                    mp.FeeType = Convert.ToInt16(dr["FeeType"]);
                    mp.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    mp.FeeName = Convert.ToString(dr["feeName"]);
                    mp.CustomerName = Convert.ToString(dr["customerName"]);
                    mp.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        mp.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    // StlAmount starts equal to the open balance, matching the settlement mappers.
                    if (dr["BalAmount"] != DBNull.Value)
                        mp.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    mp.Currency = Convert.ToString(dr["Currency"]);
                    if (dr["exChangerate"] != DBNull.Value)
                        mp.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    if (dr["INVOICE"] != DBNull.Value)
                        mp.Invoice = Convert.ToDecimal(dr["INVOICE"]);
                    mp.Remark = Convert.ToString(dr["Remark"]);

                    mb.Add(mp);
                }
                dr.Close();
            }
            return mb;
        }
        #endregion
                
        /// <summary>
        /// 票费结算汇率查询SQL
        /// </summary>
        /// <param name="strCondition">String.</param>
        /// <returns></returns>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust,string billcurr, string feesql, bool custgroup = false )
        {
            // Lists the distinct currency and stored rate pairs for fees whose currency differs
            // from the bill currency. A currency stored with two different rates yields two rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            // When custgroup is false, results are limited to fees of the given customer; when
            // true, customer is ignored and only the currency filter remains.
            if (!custgroup)
                strSql.Append(" FROM ch_fee f where CURRENCY<>@billcurr AND CUSTOMERNAME=@billcust");
            else
                strSql.Append(" FROM ch_fee f where CURRENCY<>@billcurr");
            // feesql is appended as raw SQL after "and", so it must be a complete boolean
            // expression.
            if (!string.IsNullOrEmpty(feesql))
            {
                strSql.Append(" and " + feesql);
            }
            // The arguments are passed as billcurr then billcust, matching the parameter order of
            // the three-argument overload rather than this method's own order.
            return SetCurrExrateData(strSql, billcurr, billcust);
        }

        /// <summary>
        /// 票费结算，币种与账单币种不同的转换汇率
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            // Binds both parameters to empty strings, so the query text must still accept
            // @billcurr and @billcust.
            return SetCurrExrateData(strSql, "", "");
        }

        /// <summary>
        /// Runs the query as a parameterised command, so billcurr and billcust are sent as values
        /// rather than joined into the SQL text.
        /// </summary>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql, string billcurr, string billcust)
        {
            List<ChFeeExrate> mb = new List<ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null value is sent as an empty string, never DBNull. With an empty bill customer,
            // CUSTOMERNAME=@billcust matches only empty names.
            db.AddInParameter(cmd, "@billcurr", DbType.String, billcurr ?? "");
            db.AddInParameter(cmd, "@billcust", DbType.String, billcust ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    ChFeeExrate mp = new ChFeeExrate();

                    mp.CURR = Convert.ToString(dr["CURRENCY"]);
                    // EXRATE always starts at 0, while DFEXRATE holds the stored rate and keeps
                    // its default when that rate is NULL.
                    mp.EXRATE = 0;
                    if (dr["EXCHANGERATE"] != DBNull.Value)
                        mp.DFEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    mb.Add(mp);

                }
                dr.Close();
            }
            return mb;
        }
    }
}
