/*
 * Reads and writes the bills kept in ch_fee_invoicehexiao, their detail rows in ch_fee_do_invoice,
 * and the settlement and payment applications linked to them, all through the Enterprise Library
 * Database object with SQL built as text. Each public list method assembles a SELECT from a
 * caller-supplied condition, an optional visibility filter from one of the GetRang helpers at the
 * end, and a sort, then hands the text to a private mapper that turns reader rows into model
 * objects. Write methods open a connection and run every statement on one transaction, commit only
 * when all succeed, and return a DBResult instead of throwing. Detail rows reach CH_FEE charges
 * through FEEID: attaching a row adds its original amount to CH_FEE.ORDERINVOICE, deleting or
 * rejecting takes it back, and approval moves it into INVOICE. Workflow calls in WorkFlowDAL
 * decide whether a bill's BILLSTATUS text may change, and that text then selects which bills the
 * audit methods act on.
 */
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using CalbeRo.Areas.Account.Models;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.Models.Chfee_Payapplication;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.Account.DAL.Chfee_Invoicehexiao
{
    // The models below are named by their folder, as in the Models namespace.
    using BillChfeeDetail = CalbeRo.Areas.Account.Models.BillChfeeDetail;
    using ChfeeDetail = CalbeRo.Areas.Account.Models.ChfeeDetail;
    using Chfee_Exrate = CalbeRo.Areas.Account.Models.Chfee_Exrate;
    using Chfee_Payapplication = CalbeRo.Areas.Account.Models.Chfee_Payapplication;
    using Chfee_do_detail = CalbeRo.Areas.Account.Models.Chfee_do_detail;
    using Chfee_do_Sum = CalbeRo.Areas.Account.Models.Chfee_do_Sum;
    using MsOpBill = CalbeRo.Areas.Account.Models.MsOpBill;

    /// <summary>
    /// Only static methods and no fields: every method gets its own Database from
    /// DatabaseFactory.CreateDatabase(), so no connection, transaction or cache is shared between
    /// calls. The write methods rely on objects that earlier list calls filled.
    /// </summary>
    public class ChinvoicehexiaoDAL
    {

        /// <summary>
        /// 取发票核销数据列表
        /// </summary>
        /// <returns></returns>
        public static List<ChInvoicehexiao> GetDataList(string strCondition, string userid = "", string usercode = "",
                         string orgcode = "", string sort = null)
        {
            // The visibility filter is built only when userid is not the empty string, so GetData
            // and other calls that leave userid at its default see every row matching
            // strCondition. A null userid counts as non-empty here, and the helper then looks up
            // an empty user id.
            string RangStr;
            if (userid != "")
            {
                RangStr = GetRangDAStr("", userid, usercode, orgcode);
                // An empty filter adds nothing. Otherwise the filter is joined to strCondition
                // with 'and', or used alone when there is no condition, so both must hold for a
                // row to be listed.
                if (!string.IsNullOrEmpty(RangStr))
                {
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strCondition = strCondition + " and " + RangStr;
                    }
                    else
                    {
                        strCondition = RangStr;
                    }
                }
            }
            // The fixed column list must keep every name SetData reads, because SetData looks up
            // columns by name. PAYBILLNO is not a table column; the database function
            // dbo.GetPayNoByInvHxNo computes it for each returned BILLNO. The trailing 'where 1=1'
            // lets every optional clause below start with 'and'.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT BILLNO,BILLSTATUS,CUSTOMERNAME,INVNO,INVOICECUSTNAME, ");
            strSql.Append("CURR,AMOUNT,REMARKS,INVDATE,TAXCODE,");
            strSql.Append("ADDRTEL,BANK,OP,OPDATE,INVAMOUNT,TAXRATE,TAX,BALBILLNO,ISAPP,dbo.GetPayNoByInvHxNo(BILLNO) as PAYBILLNO ");
            strSql.Append(" FROM ch_fee_invoicehexiao where 1=1 ");
            // strCondition is raw SQL text, already including the visibility filter, and is
            // appended unchanged. Callers in this class quote values with SqlStr before putting
            // them in such text.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Getsortstring turns the sort argument into an ORDER BY list. When it yields nothing,
            // the newest OPDATE comes first, and that is also the row GetData picks.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by OPDATE DESC");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 获取单笔数据
        /// </summary>
        /// <returns></returns>
        public static ChInvoicehexiao GetData(string condition)
        {
            // Calls GetDataList without a user id, so no visibility filter applies, and takes the
            // first row of the default OPDATE DESC order. When nothing matches it returns a newly
            // constructed object, never null, so callers test a field such as BILLNO rather than
            // the reference.
            List<ChInvoicehexiao> exList = GetDataList(condition);
            if (exList.Count > 0)
                return exList[0];
            return new ChInvoicehexiao();
        }

        /// <summary>
        /// 取发票核销审核数据列表
        /// </summary>
        /// <returns></returns>
        public static List<ChInvoicehexiao> GetAuditDataList(string strCondition, string userid,
            string isaudit, string username, string companyid, string sort = null)
        {
            // Uses the same columns as GetDataList, prefixed with the alias i because the query
            // also joins workflow_using, matching bsno to billno. The left join keeps bills that
            // have no workflow_using row unless a later clause tests the wu columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT i.BILLNO,i.BILLSTATUS,i.CUSTOMERNAME,i.INVNO,i.INVOICECUSTNAME, ");
            strSql.Append("i.CURR,i.AMOUNT,i.REMARKS,i.INVDATE,i.TAXCODE,");
            strSql.Append("i.ADDRTEL,i.BANK,i.OP,i.OPDATE,i.INVAMOUNT,i.TAXRATE,i.TAX,i.BALBILLNO,i.ISAPP,dbo.GetPayNoByInvHxNo(i.BILLNO) as PAYBILLNO ");
            strSql.Append(" FROM ch_fee_invoicehexiao i left join workflow_using wu on wu.bsno=i.billno where 1=1 ");
            string RangStr;
            // isaudit selects the list. "1" keeps rows for which dbo.GetUsingStep returns a value
            // above 0, given the workflow id, current step id, user id and step number. "2" keeps
            // bills already '审核通过' on which this user appears as auditor in workflow_do. ""
            // applies the ordinary visibility filter on i.OP. Any other value adds no clause of
            // its own, which leaves only strCondition.
            if (isaudit == "1")
                strSql.Append(" and dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + SqlStr(userid) + "',wu.stepno)>0 ");
            else if (isaudit == "2")
                strSql.Append(" and i.BILLSTATUS='审核通过' AND I.BILLNO IN (select distinct billno from workflow_do where auditor='" + SqlStr(userid) + "' ) ");
            else if (isaudit == "")
            {
                // Here username is what GetAuditRangDAStr compares with i.OP, and companyid limits
                // levels 1 and 2 to that company's users.
                RangStr = GetAuditRangDAStr("", userid, username, companyid);
                if (!string.IsNullOrEmpty(RangStr))
                {
                    strSql.Append(" and " + RangStr);
                }
            }
            // strCondition is added after the workflow clause, so a row must pass both.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by OPDATE DESC");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoicehexiao> SetData(StringBuilder strSql)
        {
            // This mapper serves both bill lists. It builds one model per row in query order.
            // Closing and disposing the reader also releases the connection that ExecuteReader
            // opened for it, so no connection stays open after the list is returned.
            List<ChInvoicehexiao> DataList = new List<ChInvoicehexiao>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChInvoicehexiao tem = new ChInvoicehexiao();
                    // Text columns go through Convert.ToString, which turns a database NULL into
                    // an empty string, so these properties are never null after mapping.
                    tem.BILLNO = Convert.ToString(dr["BILLNO"]);
                    tem.BILLSTATUS = Convert.ToString(dr["BILLSTATUS"]);
                    tem.INVOICECUSTNAME = Convert.ToString(dr["INVOICECUSTNAME"]);
                    tem.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    tem.INVNO = Convert.ToString(dr["INVNO"]);
                    tem.OP = Convert.ToString(dr["OP"]);
                    tem.CURR = Convert.ToString(dr["CURR"]);
                    // Numeric columns are assigned only when they are not NULL. A NULL leaves the
                    // model's own default in place, where Convert.ToDecimal on DBNull would throw.
                    if (dr["AMOUNT"] != DBNull.Value)
                        tem.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    if (dr["INVAMOUNT"] != DBNull.Value)
                        tem.INVAMOUNT = Convert.ToDecimal(dr["INVAMOUNT"]);
                    if (dr["TAXRATE"] != DBNull.Value)
                        tem.TAXRATE = Convert.ToDecimal(dr["TAXRATE"]);
                    if (dr["TAX"] != DBNull.Value)
                        tem.TAX = Convert.ToDecimal(dr["TAX"]);
                    // OPDATE and INVDATE are kept as whatever text Convert.ToString produces for
                    // the column value, which for a date type follows the current culture. No
                    // fixed format is applied, unlike APPLYTIME in SetBalPayData.
                    tem.OPDATE = Convert.ToString(dr["OPDATE"]);
                    tem.INVDATE = Convert.ToString(dr["INVDATE"]);
                    tem.TAXCODE = Convert.ToString(dr["TAXCODE"]);
                    tem.ADDRTEL = Convert.ToString(dr["ADDRTEL"]);
                    tem.BANK = Convert.ToString(dr["BANK"]);
                    tem.REMARKS = Convert.ToString(dr["REMARKS"]);
                    tem.BALBILLNO = Convert.ToString(dr["BALBILLNO"]);
                    tem.PAYBILLNO = Convert.ToString(dr["PAYBILLNO"]);
                    // ISAPP keeps the model default when the column is NULL. Otherwise
                    // Convert.ToBoolean converts the stored value.
                    if (dr["ISAPP"] != DBNull.Value)
                        tem.ISAPP = Convert.ToBoolean(dr["ISAPP"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #region 明细

        /// <summary>
        /// 取明细列表
        /// </summary>
        /// <returns></returns>
        public static List<Chfee_do_detail.Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            // The detail rows of a bill come from ch_fee_do_invoice (alias c), and each is joined
            // through BSNO to its business record in v_op_bill. FEETYPEREF turns FEETYPE 1 into
            // '收' and any other value into '付'. Callers in this class pass a condition such as
            // BILLNO='…' built with SqlStr.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do_invoice c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Rows with ISDELETED 0 or NULL count as live. Both tests are needed because in
                // SQL a NULL never equals 0.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // The default order is creation time, then sailing date and MBLNO, so detail rows
                // appear in the order they were attached.
                strSql.Append(" order by c.CREATETIME,b.ETD,b.MBLNO ");
            }
            return BodySetData(strSql);
        }
        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_detail.Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            // Maps detail rows for GetBodyList. The ch_fee_do_invoice GID goes into FEEDOID and
            // the linked CH_FEE GID into FEEID. DelFeeDo, updateFeeTax, AuditList and
            // AuditBackList all rely on this pairing to reach both tables.
            List<Chfee_do_detail.Chfee_do_detail> DataList = new List<Chfee_do_detail.Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_detail.Chfee_do_detail tem = new Chfee_do_detail.Chfee_do_detail();
                    tem.BSNO = Convert.ToString(dr["BSNO"]);
                    tem.FEEDOID = Convert.ToString(dr["GID"]);
                    tem.FEEID = Convert.ToString(dr["FEEID"]);
                    // FEETYPE, the amounts and EXCHANGERATE are converted without a NULL check, so
                    // every detail row must hold values in these columns. A NULL raises
                    // InvalidCastException, and no list is returned.
                    tem.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    tem.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    tem.FEENAME = Convert.ToString(dr["FEENAME"]);
                    tem.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    tem.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    tem.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    tem.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    tem.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    tem.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    // ETD may be NULL, which also happens when no v_op_bill row matched the left
                    // join. In that case the property keeps its default.
                    if (dr["ETD"] != DBNull.Value)
                        tem.ETD = Convert.ToString(dr["ETD"]);
                    tem.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    tem.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    tem.MBLNO = Convert.ToString(dr["MBLNO"]);
                    tem.HBLNO = Convert.ToString(dr["HBLNO"]);
                    tem.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    tem.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    tem.VESSEL = Convert.ToString(dr["VESSEL"]);
                    tem.VOYNO = Convert.ToString(dr["VOYNO"]);
                    tem.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    tem.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    tem.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    tem.OP = Convert.ToString(dr["OP"]);
                    tem.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    tem.DOC = Convert.ToString(dr["DOC"]);
                    tem.SALE = Convert.ToString(dr["SALE"]);
                    // BSSTATUS is converted without a NULL check, so every detail row is expected
                    // to find its v_op_bill row. A row the join leaves unmatched makes
                    // Convert.ToBoolean throw.
                    tem.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);

                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion

        #region 明细合计

        /// <summary>
        /// 取明细合计列表
        /// </summary>
        /// <returns></returns>
        public static List<Chfee_do_Sum.Chfee_do_Sum> GetBodySumList(string strCondition)
        {
            // Totals the original amounts of a bill's live detail rows for each fee type and
            // original currency. For example, FEETYPE 1 rows of 100 RMB and 50 RMB plus one
            // FEETYPE 2 row of 20 USD give two rows: (1, '收', RMB, 150) and (2, '付', USD, 20). The
            // aliases CURRENCY and AMOUNT are the names BodySumSetData reads.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do_invoice c");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            // Both non-aggregated columns must appear in the grouping. FEETYPEREF is an expression
            // over FEETYPE alone, so it needs no group entry of its own.
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");
            return BodySumSetData(strSql);
        }

        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_Sum.Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            // Each grouped row becomes one summary object. The query has no ORDER BY, so the
            // database decides the row order.
            List<Chfee_do_Sum.Chfee_do_Sum> DataList = new List<Chfee_do_Sum.Chfee_do_Sum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_Sum.Chfee_do_Sum tem = new Chfee_do_Sum.Chfee_do_Sum();
                    tem.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    tem.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    tem.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    tem.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion

        #region 取费用账单数据列表
        /// <summary>
        /// 取费用账单数据列表
        /// </summary>
        /// <returns></returns>
        public static List<MsOpBill.MsOpBill> GetFeeDataList(string strCondition, string isdebit, string userid, string usercode,
                                    string orgcode, string sort)
        {
            // Builds the search-page visibility filter. Unlike GetDataList, it is requested even
            // when userid is empty. With no authority row, the default level 4 keeps only records
            // whose OP, INPUTBY, SALE or CUSTSERVICE equals usercode.
            string RangStr = GetRangDASearchStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(RangStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + RangStr;
                }
                else
                {
                    strCondition = RangStr;
                }
            }
            // Lists business records from v_op_bill without any fee data. There is no 'where 1=1'
            // here, so the combined condition is introduced with 'where' and is left out entirely
            // when it is empty.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BSNO,OPLB,OPLBNAME,BSSTATUS,ACCDATE,MBLNO,HBLNO,CUSTNO");
            strSql.Append(",CUSTOMERNAME");
            strSql.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            strSql.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            strSql.Append(",DOC,SALE");
            strSql.Append(" from v_op_bill b ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Without a sort argument, records are ordered by BsNo.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by BsNo");
            }
            return SetFeeData(strSql);
        }
        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpBill.MsOpBill> SetFeeData(StringBuilder strSql)
        {
            // Maps v_op_bill rows. ETD may be NULL and is then skipped, while BSSTATUS must not be
            // NULL because it is converted directly.
            List<MsOpBill.MsOpBill> DataList = new List<MsOpBill.MsOpBill>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpBill.MsOpBill tem = new MsOpBill.MsOpBill();
                    tem.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value)
                        tem.ETD = Convert.ToString(dr["ETD"]);
                    tem.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    tem.OPLB = Convert.ToString(dr["OPLB"]);
                    tem.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    tem.MBLNO = Convert.ToString(dr["MBLNO"]);
                    tem.HBLNO = Convert.ToString(dr["HBLNO"]);
                    tem.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    tem.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    tem.VESSEL = Convert.ToString(dr["VESSEL"]);
                    tem.VOYNO = Convert.ToString(dr["VOYNO"]);
                    tem.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    tem.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    tem.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    tem.OP = Convert.ToString(dr["OP"]);
                    tem.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    tem.DOC = Convert.ToString(dr["DOC"]);
                    tem.SALE = Convert.ToString(dr["SALE"]);
                    tem.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion

        #region 取费用账单数据列表
        /// <summary>
        /// 取费用账单数据列表
        /// </summary>
        /// <returns></returns>
        public static List<BillChfeeDetail.BillCustDetail> GetAddBillList(string strCondition, string isdebit, string userid, string usercode,
                                    string orgcode, string sort)
        {
            // Uses the same search-page filter as GetFeeDataList. The query joins CH_FEE (F) and
            // V_OP_BILL (B), so any unqualified column in the filter or in strCondition must exist
            // in only one of the two tables, or the database rejects it as ambiguous.
            string RangStr = GetRangDASearchStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(RangStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + RangStr;
                }
                else
                {
                    strCondition = RangStr;
                }
            }
            // Returns one row per business record and fee customer: B's descriptive columns,
            // F.CUSTOMERNAME as CUSTNAME, and per-currency totals of that customer's charges on
            // the record.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            // Each total picks one fee type and one currency. DR columns sum FEETYPE 1 and CR
            // columns sum FEETYPE 2; plain columns sum AMOUNT, STL columns sum SETTLEMENT, and BAL
            // columns sum AMOUNT-SETTLEMENT. For example, two FEETYPE 1 RMB charges with AMOUNT
            // 100 / SETTLEMENT 40 and AMOUNT 50 / SETTLEMENT 50 give RMBDR 150, STLRMBDR 90 and
            // BALRMBDR 60.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            // ISNULL(AMOUNT-SETTLEMENT,0) counts a charge as 0 when either AMOUNT or SETTLEMENT is
            // NULL, because the subtraction itself is then NULL.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The OT columns take every currency other than USD and RMB. The nested CASE returns 0
            // for those two and the charge's own amount for anything else, so a EUR charge and an
            // HKD charge are added together without conversion.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR");
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // ISINVOICE<>1 keeps charges whose ISINVOICE holds a value other than 1. A charge with
            // a NULL ISINVOICE is left out as well, because a comparison with NULL is never true.
            strSql.Append(" where F.ISINVOICE<>1  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" AND " + strCondition);
            }
            // The GROUP BY must repeat every non-aggregated column of the SELECT, including
            // F.CUSTOMERNAME. A column added above has to be added here too, or the statement
            // fails.
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,F.CUSTOMERNAME");
            // The default order is b.BsNo. ORDER BY is applied after grouping, so a custom sort
            // may use only grouped columns or the total aliases.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }
            return SetAddBillData(strSql);
        }



        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillChfeeDetail.BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            // Maps the grouped rows into BillCustDetail objects by copying the business record
            // columns. BSSTATUS must not be NULL because it is converted directly.
            List<BillChfeeDetail.BillCustDetail> DataList = new List<BillChfeeDetail.BillCustDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillChfeeDetail.BillCustDetail tem = new BillChfeeDetail.BillCustDetail();
                    tem.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value)
                        tem.ETD = Convert.ToString(dr["ETD"]);
                    tem.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    tem.OPLB = Convert.ToString(dr["OPLB"]);
                    tem.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    tem.MBLNO = Convert.ToString(dr["MBLNO"]);
                    tem.HBLNO = Convert.ToString(dr["HBLNO"]);
                    tem.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    tem.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    tem.VESSEL = Convert.ToString(dr["VESSEL"]);
                    tem.VOYNO = Convert.ToString(dr["VOYNO"]);
                    tem.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    tem.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    tem.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    tem.OP = Convert.ToString(dr["OP"]);
                    tem.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    tem.DOC = Convert.ToString(dr["DOC"]);
                    tem.SALE = Convert.ToString(dr["SALE"]);
                    tem.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion
        /// <summary>
        /// 取所有收支明细列表
        /// </summary>
        /// <returns></returns>
        public static List<ChfeeDetail.ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            // Lists CH_FEE charges that still have an open amount. A charge qualifies when
            // FEESTATUS is 0, 8 or 9 and AMOUNT differs from INVOICE + ORDERINVOICE −
            // ORDERINVSETTLEMENT, with each NULL counted as 0.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            // FeeType_Ref is looked up for each row in tSysEnumValue with enum type 99020 and
            // language 0. When no entry exists, the subquery gives NULL, which the mapper turns
            // into an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // balamount is the amount still open, AMOUNT − INVOICE − ORDERINVOICE, and stlamount
            // is the amount already taken, INVOICE + ORDERINVOICE. For AMOUNT 1000, INVOICE 300
            // and ORDERINVOICE 200, both come to 500.
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.invoice,0)-isnull(f.ORDERINVOICE,0) as balamount,isnull(f.invoice,0)+isnull(f.ORDERINVOICE,0) as stlamount,f.currency,f.exChangerate");
            strSql.Append(" from ch_fee f  where f.FEESTATUS IN (0,8,9) and (f.AMOUNT<>(ISNULL(f.INVOICE,0)+ISNULL(f.ORDERINVOICE,0)-ISNULL(f.ORDERINVSETTLEMENT,0))) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended with 'and'. AddBill and AddPayBill pass conditions that
                // use the alias f or bare ch_fee column names.
                strSql.Append(" and " + strCondition);
            }
            return SetFeeDetailData(strSql);
        }

        /// <summary>
        /// 取所有收支明细列表
        /// </summary>
        /// <returns></returns>
        private static List<ChfeeDetail.ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            // Maps open charges. StlAmount is filled from the balamount column just like
            // BalAmount, so both properties carry the charge's open balance, and AddBill attaches
            // that value as ORIGAMOUNT.
            List<ChfeeDetail.ChFeeDetail> DataList = new List<ChfeeDetail.ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChfeeDetail.ChFeeDetail tem = new ChfeeDetail.ChFeeDetail();
                    tem.BSNO = Convert.ToString(dr["BSNO"]);
                    tem.CH_ID = Convert.ToString(dr["CH_ID"]);
                    tem.FeeType = Convert.ToInt16(dr["FeeType"]);
                    tem.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    tem.FeeName = Convert.ToString(dr["feeName"]);
                    tem.CustomerName = Convert.ToString(dr["customerName"]);
                    // Amount and ExChangerate have no NULL check, so a charge with either column
                    // NULL raises InvalidCastException and the whole read fails. Lookups such as
                    // "Amount" for the amount column rely on the reader matching names without
                    // regard to case.
                    tem.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        tem.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        tem.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    tem.Currency = Convert.ToString(dr["Currency"]);
                    tem.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #region 收支币种汇率并且根据币种排序
        /// <summary>
        /// 历史汇率           
        /// </summary>
        /// <returns></returns>
        public static List<Chfee_Exrate.ChFeeExrate> GetCurrExrateData(string billno,string billcust,string billcurr,string feesql)
        {
            // Collects the distinct currency and rate pairs found on the customer's charges that
            // are not in the bill currency. A currency stored with two different EXCHANGERATE
            // values yields two rows, for example (USD, 7.1) and (USD, 7.2). feesql is appended
            // with 'and' and narrows which charges count.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            strSql.Append(" FROM ch_fee f where CURRENCY<>'" + SqlStr(billcurr) + "' AND CUSTOMERNAME='" + SqlStr(billcust) + "'");
            if (!string.IsNullOrEmpty(feesql))
            {
                strSql.Append(" and " + feesql);
            }
            return SetCurrExrateData(strSql);
        }

        /// <summary>
        /// 表身历史汇率列表           
        /// </summary>
        /// <returns></returns>
        private static List<Chfee_Exrate.ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            // Each pair becomes an exchange-rate object whose EXRATE starts at 0 and whose
            // DFEXRATE holds the stored rate. GetExrate reads EXRATE, so a list used exactly as
            // returned from here converts every amount at 0.
            List<Chfee_Exrate.ChFeeExrate> DataList = new List<Chfee_Exrate.ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_Exrate.ChFeeExrate tem = new Chfee_Exrate.ChFeeExrate();
                    tem.CURR = Convert.ToString(dr["CURRENCY"]);
                    tem.EXRATE = 0;
                    if (dr["EXCHANGERATE"] != DBNull.Value)
                        tem.DFEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);

                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion
        #region 添加明细
        /// <summary>
        /// 添加明细记录
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult AddDetail(string billno,
                List<ChfeeDetail.ChFeeDetail> bodyList, string curr, string MBLNO, string companyid)
        {
            // Attaches the given charges to bill billno. For each item, it inserts one
            // ch_fee_do_invoice row and then raises that charge's CH_FEE.ORDERINVOICE by the
            // item's StlAmount. The charge's open balance, as computed by GetFeeDetailList,
            // therefore drops by the amount attached.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every command below runs with tran, which binds it to this connection. An
                // exception at any item rolls back every earlier insert and update of the loop.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    #region 保存明细
                    DbCommand dbCommandBody = db.GetSqlStringCommand("insert into ch_fee_do_invoice (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY\r\n" +
                                  ",AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME\r\n" +
                                   ",EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) \r\n" +
                                   "values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY\r\n" +
                                  ",@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME\r\n" +
                                  ",@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");


                    // Both commands are created once and reused for each item. The
                    // Parameters.Clear() calls before each item are required, or AddInParameter
                    // would add a second parameter with the same name.
                    DbCommand dbCommmand = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERINVOICE=ORDERINVOICE+@ORDERINVOICE WHERE GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (ChfeeDetail.ChFeeDetail item in bodyList)
                        {
                            dbCommandBody.Parameters.Clear();
                            // Each detail row gets a new GUID as its GID, which DelFeeDo later
                            // uses to delete it.
                            db.AddInParameter(dbCommandBody, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(dbCommandBody, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(dbCommandBody, "@BSNO", DbType.String, item.BSNO);
                            // MBLNO is the single value the caller gives and is written to every
                            // row of this call. HBLNO is always empty.
                            db.AddInParameter(dbCommandBody, "@MBLNO", DbType.String, MBLNO);
                            db.AddInParameter(dbCommandBody, "@HBLNO", DbType.String, "");
                            db.AddInParameter(dbCommandBody, "@CUSTOMERNAME", DbType.String, item.CustomerName);                            
                            // BSTYPE is true only when BSNO begins with the seven characters
                            // 'topseae'. Substring(0, 7) throws for a BSNO shorter than seven
                            // characters, which rolls back the whole call.
                            string dotype = item.BSNO.Substring(0, 7);
                            if (dotype == "topseae")
                                db.AddInParameter(dbCommandBody, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(dbCommandBody, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(dbCommandBody, "@FEEID", DbType.String, item.CH_ID);
                            db.AddInParameter(dbCommandBody, "@FEENAME", DbType.String, item.FeeName);
                            // CURRENCY is the bill currency curr, and AMOUNT is the caller's
                            // DoAmount in that currency. ORIGCURRENCY and ORIGAMOUNT keep the
                            // charge's own currency and its StlAmount, and DOAMOUNT starts at 0.
                            db.AddInParameter(dbCommandBody, "@CURRENCY", DbType.String, curr);
                            db.AddInParameter(dbCommandBody, "@AMOUNT", DbType.Decimal, item.DoAmount);
                            db.AddInParameter(dbCommandBody, "@DOAMOUNT", DbType.Decimal, 0);
                            db.AddInParameter(dbCommandBody, "@FEETYPE", DbType.Int16, item.FeeType);
                            // CATEGORY 10, BILLSTATUS 1 and ISDELETED false are the same fixed
                            // values that AddBill and AddPayBill write, so rows from all three
                            // methods look alike.
                            db.AddInParameter(dbCommandBody, "@CATEGORY", DbType.Int16, 10);
                            db.AddInParameter(dbCommandBody, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(dbCommandBody, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(dbCommandBody, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(dbCommandBody, "@EXCHANGERATE", DbType.Decimal, item.ExChangerate);
                            db.AddInParameter(dbCommandBody, "@ORIGCURRENCY", DbType.String, item.Currency);
                            db.AddInParameter(dbCommandBody, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
                            db.AddInParameter(dbCommandBody, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(dbCommandBody, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(dbCommandBody, tran);

                            //修改收付费用状态
                           
                            dbCommmand.Parameters.Clear();
                            // The CH_FEE update uses StlAmount, the same figure stored as
                            // ORIGAMOUNT. DelFeeDo, AuditList and AuditBackList later add or
                            // subtract ORIGAMOUNT, which keeps ORDERINVOICE in step with the
                            // attached rows.
                            db.AddInParameter(dbCommmand, "@GID", DbType.String, item.CH_ID);
                            db.AddInParameter(dbCommmand, "@ORDERINVOICE", DbType.Decimal, item.StlAmount);
                            db.ExecuteNonQuery(dbCommmand, tran);
                        }
                    }
                    #endregion
                    

                    // The commit comes only after the loop. A null bodyList commits an empty
                    // transaction and still reports success.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure becomes a DBResult with Success false and a fixed message. The
                    // exception itself is not passed on.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        /// <summary>
        /// 取汇率
        /// </summary>
        /// <returns></returns>
        public static decimal GetExrate(string curr, List<Chfee_Exrate.ChFeeExrate> exratelist)
        {
            // Finds the rate for one currency by scanning the whole list without stopping, so the
            // last entry with a matching CURR wins. For the list (USD 7.1), (USD 7.2) and curr
            // USD, the result is 7.2. For EUR, or for a null list, the result is 0, and any amount
            // converted with it becomes 0 too. The comparison is ordinal and case-sensitive.
            decimal exrate = 0;
            if (exratelist != null)
            {
                foreach (Chfee_Exrate.ChFeeExrate exrateitem in exratelist)
                {
                    if (exrateitem.CURR == curr)
                    {
                        exrate = exrateitem.EXRATE;
                    }
                }
            }

            return exrate;
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlStr(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal: a'b
            // becomes a''b. A null value becomes the empty string, so the literal is '' rather
            // than NULL.
            return value == null ? "" : value.Replace("'", "''");
        }
        #region 添加账单费用
        /// <summary>
        /// 添加账单费用
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult AddBill(string billno, string billcust,string billcurr,
                string feesql,List<Chfee_Exrate.ChFeeExrate> exratelist, string companyid)
        {
            // Attaches every open charge that matches feesql and belongs to customer billcust to
            // bill billno, converting each charge into the bill currency. feesql must already hold
            // a condition, because ' AND CUSTOMERNAME=…' is appended to it and GetFeeDetailList
            // puts another 'and' in front.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand dbCommandBody = db.GetSqlStringCommand("insert into ch_fee_do_invoice (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY\r\n" +
                                  ",AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME\r\n" +
                                   ",EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) \r\n" +
                                   "values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY\r\n" +
                                  ",@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME\r\n" +
                                  ",@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");


                    DbCommand dbCommmand = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERINVOICE=ORDERINVOICE+@ORDERINVOICE WHERE GID=@GID ");

                    // The customer literal is quoted through SqlStr. The charges are read on a
                    // connection of their own, before this call writes anything.
                    feesql = feesql + " AND CUSTOMERNAME='" + SqlStr(billcust) + "'";
                    List<ChfeeDetail.ChFeeDetail> bodyList = GetFeeDetailList(feesql);
                    if (bodyList != null)
                    {
                        foreach (ChfeeDetail.ChFeeDetail item in bodyList)
                        {
                            dbCommandBody.Parameters.Clear();
                            db.AddInParameter(dbCommandBody, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(dbCommandBody, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(dbCommandBody, "@BSNO", DbType.String, item.BSNO);
                            db.AddInParameter(dbCommandBody, "@MBLNO", DbType.String, "");
                            db.AddInParameter(dbCommandBody, "@HBLNO", DbType.String, "");
                            db.AddInParameter(dbCommandBody, "@CUSTOMERNAME", DbType.String, item.CustomerName);
                            // The BSTYPE rule is the same as in AddDetail: a BSNO shorter than
                            // seven characters makes Substring throw, and everything rolls back.
                            string dotype = item.BSNO.Substring(0, 7);
                            if (dotype == "topseae")
                                db.AddInParameter(dbCommandBody, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(dbCommandBody, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(dbCommandBody, "@FEEID", DbType.String, item.CH_ID);
                            db.AddInParameter(dbCommandBody, "@FEENAME", DbType.String, item.FeeName);
                            db.AddInParameter(dbCommandBody, "@CURRENCY", DbType.String, billcurr);
                            // A charge already in the bill currency is stored at rate 1, with
                            // AMOUNT equal to its open balance. Otherwise the rate comes from
                            // exratelist: with billcurr RMB, a USD balance of 100 and a USD entry
                            // of 7 in the list, AMOUNT is 700, EXCHANGERATE is 7 and ORIGAMOUNT
                            // stays 100. A currency missing from the list gives rate 0 and AMOUNT
                            // 0.
                            if (billcurr == item.Currency)
                            {
                                db.AddInParameter(dbCommandBody, "@AMOUNT", DbType.Decimal, item.StlAmount);
                                db.AddInParameter(dbCommandBody, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(dbCommandBody, "@EXCHANGERATE", DbType.Decimal, 1);
                            }
                            else
                            {
                                decimal exrate = GetExrate(item.Currency, exratelist);
                                db.AddInParameter(dbCommandBody, "@AMOUNT", DbType.Decimal, item.StlAmount*exrate);
                                db.AddInParameter(dbCommandBody, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(dbCommandBody, "@EXCHANGERATE", DbType.Decimal, exrate);

                            }
                            db.AddInParameter(dbCommandBody, "@FEETYPE", DbType.Int16, item.FeeType);
                            db.AddInParameter(dbCommandBody, "@ORIGCURRENCY", DbType.String, item.Currency);
                            db.AddInParameter(dbCommandBody, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
                            db.AddInParameter(dbCommandBody, "@CATEGORY", DbType.Int16, 10);
                            db.AddInParameter(dbCommandBody, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(dbCommandBody, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(dbCommandBody, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(dbCommandBody, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(dbCommandBody, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(dbCommandBody, tran);

                            //修改收付费用状态
                           
                            dbCommmand.Parameters.Clear();
                            db.AddInParameter(dbCommmand, "@GID", DbType.String, item.CH_ID);
                            // ORDERINVOICE grows by BalAmount, which equals the StlAmount stored
                            // as ORIGAMOUNT because both come from balamount. Take AMOUNT 1000,
                            // INVOICE 300 and ORDERINVOICE 200, a balance of 500. Afterwards
                            // ORDERINVOICE is 700 and balamount is 0, and if ORDERINVSETTLEMENT is
                            // 0 the charge no longer passes the GetFeeDetailList filter, so it
                            // cannot be attached twice.
                            db.AddInParameter(dbCommmand, "@ORDERINVOICE", DbType.Decimal, item.BalAmount);
                            db.ExecuteNonQuery(dbCommmand, tran);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        #endregion
        public static DBResult DelFeeDo(
            List<Chfee_do_detail.Chfee_do_detail> boday)
        {
            // Detaches the given detail rows, the reverse of AddDetail and AddBill. Each
            // ch_fee_do_invoice row is deleted by its FEEDOID, and the linked charge's
            // ORDERINVOICE is lowered by the row's ORIGAMOUNT. The items must come from
            // GetBodyList so that FEEDOID, FEEID and ORIGAMOUNT are filled, and a null list
            // changes nothing and still reports success.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    #region 删除明细
                    if (boday != null)
                    {
                        DbCommand dbCommand = db.GetSqlStringCommand("delete from ch_fee_do_invoice where GID=@FEEDOID");
                        // For a row with ORIGAMOUNT 500 on a charge whose ORDERINVOICE is 700,
                        // ORDERINVOICE becomes 200 and the charge's open balance grows by 500. The
                        // delete and the update for each item run in the same transaction.
                        DbCommand dbCommand2 = db.GetSqlStringCommand("update ch_fee set ORDERINVOICE=ORDERINVOICE-@ORIGAMOUNT where GID=@GID");
                        foreach (Chfee_do_detail.Chfee_do_detail item in boday)
                        {
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@FEEDOID", DbType.String, item.FEEDOID);
                            db.ExecuteNonQuery(dbCommand, tran);
                            dbCommand2.Parameters.Clear();
                            db.AddInParameter(dbCommand2, "@ORIGAMOUNT", DbType.Decimal, item.ORIGAMOUNT);
                            db.AddInParameter(dbCommand2, "@GID", DbType.String, item.FEEID);
                            db.ExecuteNonQuery(dbCommand2, tran);
                        }
                    }
                    #endregion
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功";
            return result;
        }



        /// <summary>
        /// 更新费用账单的日期和号码
        /// </summary>
        /// <param name="billno"></param>
        public static int p_update_Amount(string billno)
        {
            // Runs the stored procedure p_update_Invoicehexiao for bill billno outside any
            // transaction. It always returns 0, and a database error is thrown to the caller
            // rather than reported.
            Database dbSql = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbSql.GetStoredProcCommand("p_update_Invoicehexiao");
            dbSql.AddInParameter(dbCommand, "@con_no", System.Data.DbType.String, billno);
            dbSql.ExecuteNonQuery(dbCommand);
            return 0;
        }
        /// <summary>
        /// 统一修改费用发票税率
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult updateFeeTax(string billno, decimal taxrate)
        {
            DBResult result = new DBResult();
            // Applies one tax rate to every charge behind bill billno. The detail rows are read
            // first, outside the transaction, and then each linked CH_FEE row gets ACCTAXRATE set
            // to taxrate through the parameter named @INVOICE. A charge reached through two detail
            // rows is written twice with the same value.
            List<Chfee_do_detail.Chfee_do_detail> feelist = GetBodyList("BILLNO='" + SqlStr(billno) + "'");
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    #region 保存税率
                    DbCommand dbCommmand = db.GetSqlStringCommand("UPDATE CH_FEE SET ACCTAXRATE=@INVOICE WHERE GID=@GID ");
                    if (feelist != null)
                    {
                        foreach (Chfee_do_detail.Chfee_do_detail item in feelist)
                        {
                            dbCommmand.Parameters.Clear();
                            db.AddInParameter(dbCommmand, "@GID", DbType.String, item.FEEID);
                            db.AddInParameter(dbCommmand, "@INVOICE", DbType.Decimal, taxrate);
                            db.ExecuteNonQuery(dbCommmand, tran);
                        }
                    }
                    #endregion

                    // An empty detail list commits nothing and still returns success.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #region 发票核销审核提交流程
        /// <summary>
        /// 审核提交流程
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult SubmitAudit(string WorkFlowName, string USERID, string bill)
        {
            // Submits one bill for audit. Only the status update runs inside tran.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // WorkFlowStart gets names only and is not given tran, so whatever it records
                    // is not undone by the rollback below. Its Success decides whether the bill
                    // status changes, and islast tells whether starting the workflow already
                    // completed it.
                    Resultmb mymodel = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowStart(WorkFlowName, bill, USERID);
                    if (mymodel.Success)
                    {
                        // After submission the status is '提交审核', or '审核通过' when islast is true.
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='提交审核' where BILLNO=@BILLNO");
                        if (mymodel.islast)
                        {
                            dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='审核通过' where BILLNO=@BILLNO");
                        }
                        dbCommmand.Parameters.Clear();
                        db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(dbCommmand, tran);

                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    else
                    {
                        // When the workflow refuses, the empty transaction is still committed and
                        // the failure result is returned, with no row changed.
                        result.Success = false;
                        result.Message = "提交审核错误!";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }

            return result;
        }
        /// <summary>
        /// 批量审核提交流程
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult SubmitAuditList(string WorkFlowName, string USERID, string bills)
        {
            DBResult result = new DBResult();
            // bills is a comma-separated list of bill numbers split without trimming, so 'A1, A2'
            // passes ' A2' with its space. An empty string still yields one empty bill number.
            string[] billlist = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // Each bill is started and updated on its own, and a refused bill only sets
                    // failed. Bills that did start keep their new status because the transaction
                    // is committed either way, and the final result reports failure if any bill
                    // was refused.
                    bool failed = false;
                    foreach (string bill in billlist)
                    {
                        Resultmb mymodel = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowStart(WorkFlowName, bill, USERID);
                        if (mymodel.Success)
                        {
                            DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='提交审核' where BILLNO=@BILLNO");
                            if (mymodel.islast)
                            {
                                dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='审核通过' where BILLNO=@BILLNO");
                            }
                            dbCommmand.Parameters.Clear();
                            db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, bill);
                            db.ExecuteNonQuery(dbCommmand, tran);

                            result = new DBResult();
                            result.Success = true;
                            result.Message = "提交审核成功";
                        }
                        else
                        {
                            failed = true;
                            result.Success = false;
                            result.Message = "提交审核错误!";
                        }
                    }
                    if (failed)
                    {
                        result = new DBResult();
                        result.Success = false;
                        result.Message = "提交审核错误!";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }

            return result;

        }
        #endregion


        #region 发票核销审核撤销提交流程
        /// <summary>
        /// 撤销审核提交流程
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult SubmitAuditBack(string WorkFlowName, string USERID, string bill)
        {
            // Withdraws one bill's submission.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // WorkFlowReset withdraws the submission in the workflow, again without tran.
                    // On success the bill returns to '新建'; otherwise the bill is left unchanged
                    // and the fixed refusal message is returned.
                    Resultmb mymodel = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowReset(WorkFlowName, bill, USERID);
                    if (mymodel.Success)
                    {
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='新建' where BILLNO=@BILLNO");
                        dbCommmand.Parameters.Clear();
                        db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(dbCommmand, tran);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "撤销提交成功";
                    }
                    else
                    {
                        result = new DBResult();
                        result.Success = false;
                        result.Message = "已部分审核此业务,不允许撤回提交！";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 批量审核撤销提交流程
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult SubmitAuditBackList(string WorkFlowName, string USERID, string bills)
        {
            DBResult result = new DBResult();
            // Uses the same splitting and partial-success rule as SubmitAuditList. Bills that
            // reset successfully go back to '新建' and are committed, and a single refused bill
            // makes the overall result a failure.
            string[] billlist = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    bool failed = false;
                    foreach (string bill in billlist)
                    {
                        Resultmb mymodel = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowReset(WorkFlowName, bill, USERID);
                        if (mymodel.Success)
                        {
                            DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='新建' where BILLNO=@BILLNO");
                            dbCommmand.Parameters.Clear();
                            db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, bill);
                            db.ExecuteNonQuery(dbCommmand, tran);
                            result = new DBResult();
                            result.Success = true;
                            result.Message = "撤销提交成功";
                        }
                        else
                        {
                            failed = true;
                            result = new DBResult();
                            result.Success = false;
                            result.Message = "已部分审核此业务,不允许撤回提交！";
                        }
                    }
                    if (failed)
                    {
                        result = new DBResult();
                        result.Success = false;
                        result.Message = "已部分审核此业务,不允许撤回提交！";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;

        }
        #endregion

        #region 发票核销审核审核通过，完成驳回流程
        /// <summary>
        /// 批量审核通过流程
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult AuditList(List<ChInvoicehexiao> boday,
                    string USERID)
        {
            // Approves bills in bulk. Only items whose BILLSTATUS is '提交审核' or '驳回提交' are handled,
            // and that status is taken from the passed object, not re-read from the database.
            // Other items are skipped without affecting the result.
            DBResult result = new DBResult();
            bool failed = false;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='审核通过' where BILLNO=@BILLNO");
                        foreach (ChInvoicehexiao item in boday)
                        {
                            if (item.BILLSTATUS == "提交审核" || item.BILLSTATUS == "驳回提交")
                            {
                                // Detail rows are read through GetBodyList on a separate
                                // connection before this bill changes. InsertWorkFlowDo records
                                // the approval step under the fixed workflow name 'PayInvAudit'
                                // and, like the other workflow calls, is not given tran.
                                List<Chfee_do_detail.Chfee_do_detail> feelist = GetBodyList("BILLNO='" + SqlStr(item.BILLNO) + "'");
                                Resultmb mymodel = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.InsertWorkFlowDo("PayInvAudit", item.BILLNO, USERID);
                                if (mymodel.Success)
                                {
                                    #region 改变费用使用状态
                                    // Approval moves each detail row's ORIGAMOUNT from
                                    // ORDERINVOICE to INVOICE, so balamount in GetFeeDetailList
                                    // stays the same. With ORDERINVOICE 700, INVOICE 300 and
                                    // ORIGAMOUNT 500, the charge ends with ORDERINVOICE 200 and
                                    // INVOICE 800. INVOICENUM is overwritten with the row's
                                    // INVOICENO.
                                    DbCommand dbCommmandfee = db.GetSqlStringCommand("update ch_fee set ORDERINVOICE=ORDERINVOICE-@ORIGAMOUNT,INVOICE=ISNULL(INVOICE,0)+@ORDERINVOICE,INVOICENUM=@INVOICENUM where GID=@GID");
                                    if (feelist != null)
                                    {
                                        foreach (Chfee_do_detail.Chfee_do_detail itemfee in feelist)
                                        {
                                            dbCommmandfee.Parameters.Clear();
                                            db.AddInParameter(dbCommmandfee, "@ORIGAMOUNT", DbType.Decimal, itemfee.ORIGAMOUNT);
                                            db.AddInParameter(dbCommmandfee, "@ORDERINVOICE", DbType.Decimal, itemfee.ORIGAMOUNT);
                                            db.AddInParameter(dbCommmandfee, "@INVOICENUM", DbType.String, itemfee.INVOICENO);
                                            db.AddInParameter(dbCommmandfee, "@GID", DbType.String, itemfee.FEEID);
                                            db.ExecuteNonQuery(dbCommmandfee, tran);
                                        }
                                    }
                                    #endregion
                                    // The bill is set to '审核通过' only after all its charges are
                                    // updated. A refused workflow step leaves both the charges and
                                    // the status untouched and marks the call as failed.
                                    dbCommmand.Parameters.Clear();
                                    db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, item.BILLNO);
                                    db.ExecuteNonQuery(dbCommmand, tran);
                                }
                                else
                                {
                                    failed = true;
                                }
                            }
                        }
                    }
                    // The transaction is committed even when some bills failed, so approved bills
                    // stay approved; failed only changes the returned result.
                    result = new DBResult();
                    result.Success = !failed;
                    result.Message = failed ? "审核出现错误，请重试或联系系统管理员" : "审核通过";
                    tran.Commit();
                    if (failed)
                        return result;
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "审核出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            // These lines run only when no bill failed.
            result.Success = true;
            result.Message = "审核通过";
            return result;
        }
        
        /// <summary>
        /// 批量审核驳回流程
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult AuditBackList(List<ChInvoicehexiao> boday,
                    string USERID)
        {
            // Rejects bills in bulk. Items in '提交审核' or '审核通过' are handled: DeleteWorkFlowDo
            // removes the bill's 'PayInvAudit' workflow record and, on success, the bill becomes
            // '驳回提交'. Items in any other status are skipped.
            DBResult result = new DBResult();
            bool failed = false;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BILLSTATUS='驳回提交' where BILLNO=@BILLNO");
                        foreach (ChInvoicehexiao item in boday)
                        {
                            if (item.BILLSTATUS == "提交审核" || item.BILLSTATUS == "审核通过")
                            {
                                List<Chfee_do_detail.Chfee_do_detail> feelist = GetBodyList("BILLNO='" + SqlStr(item.BILLNO) + "'");
                                Resultmb mymodel = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.DeleteWorkFlowDo("PayInvAudit", item.BILLNO, USERID, "");
                                if (mymodel.Success)
                                {
                                    #region 改变费用使用状态
                                    // Charges change only when the bill had been approved,
                                    // reversing AuditList: ORDERINVOICE rises and INVOICE falls by
                                    // ORIGAMOUNT, and INVOICENUM is cleared. A bill still in
                                    // '提交审核' never had its amounts moved, so only its status
                                    // changes. ISNULL lets the addition work on a charge whose
                                    // ORDERINVOICE is NULL.
                                    if (item.BILLSTATUS == "审核通过")
                                    {
                                        DbCommand dbCommmandfee = db.GetSqlStringCommand("update ch_fee set ORDERINVOICE=ISNULL(ORDERINVOICE,0)+@ORIGAMOUNT,INVOICE=INVOICE-@ORDERINVOICE,INVOICENUM='' where GID=@GID");
                                        foreach (Chfee_do_detail.Chfee_do_detail itemfee in feelist)
                                        {
                                            dbCommmandfee.Parameters.Clear();
                                            db.AddInParameter(dbCommmandfee, "@ORIGAMOUNT", DbType.Decimal, itemfee.ORIGAMOUNT);
                                            db.AddInParameter(dbCommmandfee, "@ORDERINVOICE", DbType.Decimal, itemfee.ORIGAMOUNT);
                                            db.AddInParameter(dbCommmandfee, "@GID", DbType.String, itemfee.FEEID);
                                            db.ExecuteNonQuery(dbCommmandfee, tran);
                                        }
                                    }
                                    #endregion
                                    dbCommmand.Parameters.Clear();
                                    db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, item.BILLNO);
                                    db.ExecuteNonQuery(dbCommmand, tran);
                                }
                                else
                                {
                                    failed = true;
                                }
                            }
                        }
                    }
                    // The success set here is replaced after the using block by the failed flag.
                    // One refused bill therefore reports failure while the other bills stay
                    // committed.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "完成驳回";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "驳回出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = !failed;
            result.Message = failed ? "驳回出现错误，请重试或联系系统管理员" : "完成驳回";
            return result;
        }
        #endregion

        #region 付款申请单
        /// <summary>
        /// 取结算申请单列表
        /// </summary>
        /// <returns></returns>
        public static List<ChBalapplication> GetBalPayList(string strCondition, string userid = "", string usercode = "",
                                 string orgcode = "", string sort = null)
        {
            // Lists settlement applications from ch_fee_balapplication, filtered by applicant
            // through GetRangDAPayListStr when userid is not empty.
            string RangStr;
            if (userid != "")
            {
                RangStr = GetRangDAPayListStr("", userid, usercode, orgcode);
                if (!string.IsNullOrEmpty(RangStr))
                {
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strCondition = strCondition + " and " + RangStr;
                    }
                    else
                    {
                        strCondition = RangStr;
                    }
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Three scalar subqueries add display text to the table's columns: BILLSTATUSREF from
            // tSysEnumValue for enum type 97005 and language 0, plus the ShowName of the applicant
            // and of the auditor from [user]. Each gives NULL when nothing matches, which the
            // mapper turns into an empty string.
            strSql.Append(" SELECT [GID],[BILLNO],[BILLSTATUS],[CUSTOMERNAME],[AMOUNTRMB],[RATE],[AMOUNTUSD],[APPLICANT] ");
            strSql.Append(",[APPLYTIME],[ENTERTIME],[AUDITUSER],[AUDITTIME],[REMARK],[ISDELETE] ,[DELETEUSER]");
            strSql.Append(",[DELETETIME],[COMPANYID] ,[CURR],");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=ch_fee_balapplication.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_balapplication.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_balapplication.AUDITUSER) as AUDITUSERREF");
            strSql.Append(" FROM ch_fee_balapplication where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // Without a sort argument, the newest ENTERTIME comes first, and GetBalPayData
                // takes that first row.
                strSql.Append(" order by ENTERTIME DESC");
            }
            return SetBalPayData(strSql);
        }
        /// <summary>
        /// 获取单笔数据
        /// </summary>
        /// <returns></returns>
        public static ChBalapplication GetBalPayData(string condition)
        {
            // No user filter is applied. When nothing matches, an empty application object is
            // returned, never null.
            List<ChBalapplication> exList = GetBalPayList(condition);
            if (exList.Count > 0)
                return exList[0];
            return new ChBalapplication();
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChBalapplication> SetBalPayData(StringBuilder strSql)
        {
            // Maps application rows. APPLYTIME is stored as yyyy-MM-dd text, while ENTERTIME and
            // AUDITTIME keep full DateTime values, and each is set only when it is not NULL.
            List<ChBalapplication> DataList = new List<ChBalapplication>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChBalapplication tem = new ChBalapplication();
                    tem.GID = Convert.ToString(dr["GID"]);
                    tem.BILLNO = Convert.ToString(dr["BILLNO"]);
                    if (dr["BILLSTATUS"] != DBNull.Value)
                        tem.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    tem.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    tem.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["CURR"] != DBNull.Value)
                        tem.CURR = Convert.ToString(dr["CURR"]);
                    if (dr["AMOUNTRMB"] != DBNull.Value)
                        tem.AMOUNTRMB = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    if (dr["AMOUNTUSD"] != DBNull.Value)
                        tem.AMOUNTUSD = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    if (dr["RATE"] != DBNull.Value)
                        tem.RATE = Convert.ToDecimal(dr["RATE"]);
                    tem.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    tem.APPLICANTNAME = Convert.ToString(dr["APPLICANTNAME"]);
                    if (dr["APPLYTIME"] != DBNull.Value)
                        tem.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]).ToString("yyyy-MM-dd");
                    if (dr["ENTERTIME"] != DBNull.Value)
                        tem.ENTERTIME = Convert.ToDateTime(dr["ENTERTIME"]);
                    if (dr["AUDITTIME"] != DBNull.Value)
                        tem.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]);
                    // AUDITUSER receives the auditor's display name from AUDITUSERREF rather than
                    // the id kept in the table.
                    tem.AUDITUSER = Convert.ToString(dr["AUDITUSERREF"]);
                    tem.REMARK = Convert.ToString(dr["REMARK"]);
                    tem.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }

        /// <summary>
        /// 删除申请单对应明细
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult DeleteBalDetail(string billno)
        {
            // Unlinks every bill in ch_fee_invoicehexiao whose BALBILLNO is billno by setting
            // BALBILLNO to ''. Matching no row is not an error and still returns success.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand dbCommand = db.GetSqlStringCommand("UPDATE ch_fee_invoicehexiao SET BALBILLNO='' WHERE BALBILLNO=@BALBILLNO ");
                    dbCommand.Parameters.Clear();
                    db.AddInParameter(dbCommand, "@BALBILLNO", DbType.String, billno);
                    db.ExecuteNonQuery(dbCommand, tran);

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        /// <summary>
        /// 按申请单修改核销单数据
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult AddBalList(List<ChInvoicehexiao> boday, string billno)
        {
            // Links the listed bills to application billno. The normal statement fills BALBILLNO
            // only where it is NULL or empty, so a bill already linked to another application
            // keeps that link, and the call still succeeds.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BALBILLNO=@BALBILLNO where BILLNO=@BILLNO AND (BALBILLNO IS NULL OR BALBILLNO='')");
                        // An empty billno switches to the unconditional statement, which writes ''
                        // into BALBILLNO of every listed bill and so unlinks them all. A null
                        // billno keeps the conditional statement and writes '', which only turns a
                        // NULL BALBILLNO into ''.
                        if (billno == "")
                            dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set BALBILLNO=@BALBILLNO where BILLNO=@BILLNO ");

                        foreach (ChInvoicehexiao item in boday)
                        {
                            dbCommmand.Parameters.Clear();
                            db.AddInParameter(dbCommmand, "@BALBILLNO", DbType.String, billno ?? "");
                            db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, item.BILLNO);
                            db.ExecuteNonQuery(dbCommmand, tran);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核通过";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "审核出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "审核通过";
            return result;
        }
        //锁定解锁账单
        public static DBResult LockBalList(string bills, bool islock)
        {
            // Sets BILLSTATUS of each listed application to 0 when islock is true and to 1 when it
            // is false. bills is split on commas without trimming, and all rows change in one
            // transaction.
            DBResult result = new DBResult();
            string[] billlist = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string bill in billlist)
                    {
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_balapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                        if (!islock)
                            dbCommmand = db.GetSqlStringCommand("update ch_fee_balapplication set BILLSTATUS=1 where BILLNO=@BILLNO");

                        dbCommmand.Parameters.Clear();
                        db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(dbCommmand, tran);

                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }

            return result;

        }
        /// <summary>
        /// 更新账单金额
        /// </summary>
        /// <param name="billno"></param>
        public static int p_update_BalAmount(string billno)
        {
            // Runs the stored procedure p_update_BalApp for application billno outside any
            // transaction. It always returns 0 and lets database errors propagate.
            Database dbSql = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbSql.GetStoredProcCommand("p_update_BalApp");
            dbSql.AddInParameter(dbCommand, "@con_no", System.Data.DbType.String, billno);
            dbSql.ExecuteNonQuery(dbCommand);
            return 0;
        }
        #endregion
        #region 收款申请单对应账单
        /// <summary>
        /// 取账单数据列表
        /// </summary>
        /// <returns></returns>
        public static List<ChPayapplication> GetPayListData(string strCondition, string userid = "", string usercode = "",
                             string orgcode = "", string sort = null)
        {
            // Builds the applicant filter for payment applications. It is requested even when
            // userid is empty, and with no authority row the default level 4 then keeps only
            // applications whose APPLICANT is ''.
            string RangStr = GetRangDAListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(RangStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + RangStr;
                }
                else
                {
                    strCondition = RangStr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Application columns come from ch_fee_payapplication (cm), and the still-open invoice
            // amounts come from v_fee_do_payinvoice (i). IsAudit is the constant 0, and the
            // customer's bank name and account come from info_client_bank through CUSTACCOUNTGID.
            strSql.Append(" SELECT cm.GID,cm.BILLNO,cm.BILLSTATUS,cm.CUSTOMERNAME,cm.CURR,cm.CHEQUEPAYABLE,cm.SETTLETYPE,cm.PAYTYPE");
            strSql.Append(" ,cm.PAYABLETIME,cm.AMOUNTRMB,cm.RATE,cm.AMOUNTUSD,cm.SETTLERMB,cm.SETTLEUSD,cm.SETTLERATE");
            strSql.Append(" ,cm.APPLICANT,cm.APPLYTIME,cm.ENTERTIME,cm.SETTLEUSER,cm.SETTLETIME,cm.AUDITUSER,cm.AUDITTIME ");
            strSql.Append(" ,cm.REMARK,cm.COMPANYID,cm.ISAPP,cm.PAYAPPID,cm.CHEQUENUMREMARK,cm.INVDATE,cm.INVNO, ");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.AUDITUSER) as AUDITUSERREF");
            strSql.Append(",CUSTACCOUNTGID");
            // CUSTBANKNAME joins CODENAME and bankname with '_'. Under SQL Server's default null
            // handling, a NULL in either part makes the whole value NULL, and the property ends up
            // empty.
            strSql.Append(",(select CODENAME+'_'+bankname from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTBANKNAME");
            strSql.Append(",(select ACCOUNT from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTACCOUNT");
            strSql.Append(",cm.BS_CUSTOMERNAME,0 IsAudit,PREAMOUNTRMB,PREAMOUNTUSD ");
            strSql.Append(",i.BALINVRMBAMOUNT,i.BALINVUSDAMOUNT");
            // Only applications with a non-zero remaining RMB or USD amount in the view are
            // listed. Although the join is a left join, an application with no view row is dropped
            // as well, because its NULL amounts fail both comparisons.
            strSql.Append(" FROM ch_fee_payapplication cm left join v_fee_do_payinvoice i on (i.BILLNO=cm.BILLNO) where (i.BALINVRMBAMOUNT!=0 or i.BALINVUSDAMOUNT!=0) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }
            return SetPayInvData(strSql);
        }

        /// <summary>
        /// 创建数据实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChPayapplication> SetPayInvData(StringBuilder strSql)
        {
            // Maps payment applications for attachment. The remaining amounts BALINVRMBAMOUNT and
            // BALINVUSDAMOUNT become BALAMOUNTRMB and BALAMOUNTUSD.
            List<ChPayapplication> DataList = new List<ChPayapplication>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChPayapplication tem = new ChPayapplication();
                    tem.GID = Convert.ToString(dr["GID"]);
                    tem.BILLNO = Convert.ToString(dr["BILLNO"]);
                    if (dr["BILLSTATUS"] != DBNull.Value)
                        tem.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    tem.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    tem.PAYTYPE = Convert.ToString(dr["PAYTYPE"]);
                    tem.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["CURR"] != DBNull.Value)
                        tem.CURR = Convert.ToString(dr["CURR"]);
                    tem.CHEQUEPAYABLE = Convert.ToString(dr["CHEQUEPAYABLE"]);
                    if (dr["SETTLETYPE"] != DBNull.Value)
                        tem.SETTLETYPE = Convert.ToInt32(dr["SETTLETYPE"]);
                    // PAYABLETIME and INVDATE become yyyy-MM-dd text, while APPLYTIME, ENTERTIME,
                    // SETTLETIME and AUDITTIME stay DateTime.
                    if (dr["PAYABLETIME"] != DBNull.Value)
                        tem.PAYABLETIME = Convert.ToDateTime(dr["PAYABLETIME"]).ToString("yyyy-MM-dd");
                    if (dr["AMOUNTRMB"] != DBNull.Value)
                        tem.AMOUNTRMB = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    if (dr["AMOUNTUSD"] != DBNull.Value)
                        tem.AMOUNTUSD = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    if (dr["RATE"] != DBNull.Value)
                        tem.RATE = Convert.ToDecimal(dr["RATE"]);
                    if (dr["BALINVRMBAMOUNT"] != DBNull.Value)
                        tem.BALAMOUNTRMB = Convert.ToDecimal(dr["BALINVRMBAMOUNT"]);
                    if (dr["BALINVUSDAMOUNT"] != DBNull.Value)
                        tem.BALAMOUNTUSD = Convert.ToDecimal(dr["BALINVUSDAMOUNT"]);
                    // SETTLERMB and SETTLEUSD start equal to the remaining amounts, not to the
                    // table's own settle columns. AddPayBill treats SETTLE equal to BAL in both
                    // currencies as taking every open charge in full, so a list passed on
                    // unchanged attaches everything.
                    tem.SETTLERMB = tem.BALAMOUNTRMB;
                    tem.SETTLEUSD = tem.BALAMOUNTUSD;
                    if (dr["SETTLERATE"] != DBNull.Value)
                        tem.SETTLERATE = Convert.ToDecimal(dr["SETTLERATE"]);
                    tem.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    tem.APPLICANTNAME = Convert.ToString(dr["APPLICANTNAME"]);
                    if (dr["APPLYTIME"] != DBNull.Value)
                        tem.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);
                    if (dr["ENTERTIME"] != DBNull.Value)
                        tem.ENTERTIME = Convert.ToDateTime(dr["ENTERTIME"]);
                    if (dr["SETTLETIME"] != DBNull.Value)
                        tem.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]);
                    if (dr["AUDITTIME"] != DBNull.Value)
                        tem.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]);
                    tem.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    tem.AUDITUSER = Convert.ToString(dr["AUDITUSERREF"]);
                    tem.REMARK = Convert.ToString(dr["REMARK"]);
                    tem.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    if (dr["ISAPP"] != DBNull.Value)
                        tem.ISAPP = Convert.ToBoolean(dr["ISAPP"]);
                    tem.PAYAPPID = Convert.ToString(dr["PAYAPPID"]);
                    tem.CHEQUENUMREMARK = Convert.ToString(dr["CHEQUENUMREMARK"]);
                    tem.INVNO = Convert.ToString(dr["INVNO"]);
                    if (dr["INVDATE"] != DBNull.Value)
                        tem.INVDATE = Convert.ToDateTime(dr["INVDATE"]).ToString("yyyy-MM-dd");

                    tem.CUSTACCOUNTGID = Convert.ToString(dr["CUSTACCOUNTGID"]);
                    tem.CUSTBANKNAME = Convert.ToString(dr["CUSTBANKNAME"]);
                    tem.CUSTACCOUNT = Convert.ToString(dr["CUSTACCOUNT"]);
                    if (dr["IsAudit"] != DBNull.Value)
                        tem.IsAudit = Convert.ToString(dr["IsAudit"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion

        #region 申请单对应账单添加账单
        /// <summary>
        /// 添加账单费用
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult AddPayBill(string billno,
              List<Chfee_Payapplication.ChPayapplication> bodyList, string billcurr,
               List<Chfee_Exrate.ChFeeExrate> exratelist, string companyid)
        {
            // Attaches charges to bill billno from a list of payment applications, spending each
            // application's SETTLERMB and SETTLEUSD across that application's charges. Every read
            // and write shares one transaction, so when two applications reach the same charge,
            // the second sees the balance already reduced by the first.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand dbCommandBody = db.GetSqlStringCommand("insert into ch_fee_do_invoice (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY\r\n" +
                                 ",AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME\r\n" +
                                  ",EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) \r\n" +
                                  "values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY\r\n" +
                                 ",@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME\r\n" +
                                 ",@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");


                    DbCommand dbCommmand = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERINVOICE=ORDERINVOICE+@ORDERINVOICE WHERE GID=@GID ");

                    if (bodyList != null)
                    {
                        foreach (Chfee_Payapplication.ChPayapplication itembill in bodyList)
                        {
                            // The charges are those whose GID appears as FEEID in the
                            // application's CH_FEE_DO rows, further limited by GetFeeDetailList to
                            // charges that are still open. The transaction-bound overload is
                            // needed because this read falls between writes on the same
                            // connection.
                            string feesql = " f.GID IN (SELECT FEEID FROM CH_FEE_DO WHERE BILLNO='" + SqlStr(itembill.BILLNO) + "') ";
                            List<ChfeeDetail.ChFeeDetail> bodyfeeList = GetFeeDetailList(feesql, db, tran);
                            // curramount and usdamount are the remaining RMB and USD budgets for
                            // this application.
                            decimal curramount = itembill.SETTLERMB;
                            decimal usdamount = itembill.SETTLEUSD;


                            if (bodyfeeList != null)
                            {
                                foreach (ChfeeDetail.ChFeeDetail item in bodyfeeList)
                                {
                                    decimal amount1 = 0;
                                    decimal amount2 = 0;
                                    decimal stlamount = 0;
                                    decimal exrate = 0; ;
                                    // A charge is handled while either budget is non-zero. It is
                                    // always handled in a full run, where both settle amounts
                                    // equal the remaining amounts. Once both budgets reach 0 in a
                                    // partial run, later charges are skipped and get no row.
                                    if (curramount != 0 || usdamount != 0 || (itembill.BALAMOUNTRMB == itembill.SETTLERMB && itembill.BALAMOUNTUSD == itembill.SETTLEUSD))
                                    {

                                        // RMB charges draw on curramount. A charge that fits, or
                                        // any charge in a full run, is taken whole: fee type 2
                                        // lowers the budget and other types raise it. A charge
                                        // larger than the budget takes what is left and sets the
                                        // budget to 0. Example: with a budget of 800 and type 2
                                        // charges of 500 and 400, the first takes 500 leaving 300,
                                        // the second takes 300 leaving 0, and with usdamount also
                                        // 0 a third charge is skipped.
                                        if (item.Currency == "RMB")
                                        {
                                            if (item.BalAmount <= curramount || (itembill.BALAMOUNTRMB == itembill.SETTLERMB && itembill.BALAMOUNTUSD == itembill.SETTLEUSD))
                                            {
                                                amount2 = item.BalAmount;
                                                stlamount = item.BalAmount;
                                                if (item.FeeType == 2)
                                                    curramount = curramount - stlamount;
                                                else
                                                    curramount = curramount + stlamount;
                                            }
                                            else
                                            {
                                                stlamount = curramount;
                                                amount2 = curramount;
                                                curramount = 0;
                                            }
                                        }
                                        else if (item.Currency == "USD")
                                        {
                                            if (item.BalAmount <= usdamount || (itembill.BALAMOUNTRMB == itembill.SETTLERMB && itembill.BALAMOUNTUSD == itembill.SETTLEUSD))
                                            {
                                                amount2 = item.BalAmount;
                                                stlamount = item.BalAmount;
                                                if (item.FeeType == 2)
                                                    usdamount = usdamount - stlamount;
                                                else
                                                    usdamount = usdamount + stlamount;
                                            }
                                            else
                                            {
                                                stlamount = usdamount;
                                                amount2 = usdamount;
                                                usdamount = 0;
                                            }
                                        }
                                        else
                                        {
                                            if (item.BalAmount <= usdamount || (itembill.BALAMOUNTRMB == itembill.SETTLERMB && itembill.BALAMOUNTUSD == itembill.SETTLEUSD))
                                            {
                                                amount2 = item.BalAmount;
                                                stlamount = item.BalAmount;
                                                if (item.FeeType == 2)
                                                    usdamount = usdamount - stlamount;
                                                else
                                                    usdamount = usdamount + stlamount;
                                            }
                                            else
                                            {
                                                stlamount = usdamount;
                                                amount2 = usdamount;
                                                usdamount = 0;
                                            }
                                        }
                                        // amount2, the amount taken in the charge's own currency,
                                        // is stored as ORIGAMOUNT, and amount1 is its value in
                                        // billcurr. A charge in billcurr keeps rate 1. Otherwise
                                        // GetExrate supplies the rate, so 300 USD at 7 becomes
                                        // 2100 with EXCHANGERATE 7, and a currency missing from
                                        // exratelist becomes 0.
                                        if (item.Currency == billcurr)
                                        {
                                            amount1 = stlamount;
                                            exrate = 1;
                                        }
                                        else
                                        {
                                            if (item.Currency != billcurr)
                                            {
                                                exrate = GetExrate(item.Currency, exratelist);
                                                amount1 = amount2 * exrate;
                                            }
                                            else
                                            {
                                                amount1 = amount2;
                                                exrate = 1;
                                            }
                                        }
                                        // The inserted row has the same layout as in AddDetail and
                                        // AddBill, with MBLNO and HBLNO left empty.
                                        dbCommandBody.Parameters.Clear();
                                        db.AddInParameter(dbCommandBody, "@GID", DbType.String, Guid.NewGuid().ToString());
                                        db.AddInParameter(dbCommandBody, "@BILLNO", DbType.String, billno);
                                        db.AddInParameter(dbCommandBody, "@BSNO", DbType.String, item.BSNO);
                                        db.AddInParameter(dbCommandBody, "@MBLNO", DbType.String, "");
                                        db.AddInParameter(dbCommandBody, "@HBLNO", DbType.String, "");
                                        db.AddInParameter(dbCommandBody, "@CUSTOMERNAME", DbType.String, item.CustomerName);
                                        // The 'topseae' prefix test throws for a BSNO shorter than
                                        // seven characters, and every row attached by this call is
                                        // rolled back.
                                        string dotype = item.BSNO.Substring(0, 7);
                                        if (dotype == "topseae")
                                            db.AddInParameter(dbCommandBody, "@BSTYPE", DbType.Boolean, true);
                                        else
                                            db.AddInParameter(dbCommandBody, "@BSTYPE", DbType.Boolean, false);
                                        db.AddInParameter(dbCommandBody, "@FEEID", DbType.String, item.CH_ID);
                                        db.AddInParameter(dbCommandBody, "@FEENAME", DbType.String, item.FeeName);
                                        db.AddInParameter(dbCommandBody, "@CURRENCY", DbType.String, billcurr);
                                        db.AddInParameter(dbCommandBody, "@AMOUNT", DbType.Decimal, amount1);
                                        db.AddInParameter(dbCommandBody, "@DOAMOUNT", DbType.Decimal, 0);
                                        db.AddInParameter(dbCommandBody, "@EXCHANGERATE", DbType.Decimal, exrate);
                                        db.AddInParameter(dbCommandBody, "@FEETYPE", DbType.Int16, item.FeeType);
                                        db.AddInParameter(dbCommandBody, "@ORIGCURRENCY", DbType.String, item.Currency);
                                        db.AddInParameter(dbCommandBody, "@ORIGAMOUNT", DbType.Decimal, amount2);
                                        db.AddInParameter(dbCommandBody, "@CATEGORY", DbType.Int16, 10);
                                        db.AddInParameter(dbCommandBody, "@BILLSTATUS", DbType.Int16, 1);
                                        db.AddInParameter(dbCommandBody, "@ISDELETED", DbType.Boolean, false);
                                        db.AddInParameter(dbCommandBody, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                        db.AddInParameter(dbCommandBody, "@INVOICESETTLENO", DbType.String, "");
                                        db.AddInParameter(dbCommandBody, "@COMPANYID", DbType.String, companyid);
                                        db.ExecuteNonQuery(dbCommandBody, tran);

                                        //修改收付费用状态

                                        dbCommmand.Parameters.Clear();
                                        // ORDERINVOICE grows by amount2, the same figure stored as
                                        // ORIGAMOUNT, so DelFeeDo and the audit methods can later
                                        // move or remove exactly this amount.
                                        db.AddInParameter(dbCommmand, "@GID", DbType.String, item.CH_ID);
                                        db.AddInParameter(dbCommmand, "@ORDERINVOICE", DbType.Decimal, amount2);
                                        db.ExecuteNonQuery(dbCommmand, tran);
                                    }
                                }
                            }
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";

                    // One commit covers all applications, and any exception rolls back every row
                    // attached by this call.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        /// <summary>
        /// 取所有收支明细列表-以账单计算
        /// </summary>
        /// <returns></returns>
        public static List<ChfeeDetail.ChFeeDetail> GetFeeDetailList(string strCondition, Database db, DbTransaction tran)
        {
            // Runs the same open-charge query as the one-argument GetFeeDetailList, but on the
            // caller's transaction. Sharing that connection is what lets it see the transaction's
            // own uncommitted ORDERINVOICE changes.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.invoice,0)-isnull(f.ORDERINVOICE,0) as balamount,isnull(f.invoice,0)+isnull(f.ORDERINVOICE,0) as stlamount,f.currency,f.exChangerate");
            strSql.Append(" from ch_fee f  where f.FEESTATUS IN (0,8,9) and (f.AMOUNT<>(ISNULL(f.INVOICE,0)+ISNULL(f.ORDERINVOICE,0)-ISNULL(f.ORDERINVSETTLEMENT,0))) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetFeeDetailData(strSql, db, tran);
        }

        /// <summary>
        /// 取所有收支明细列表
        /// </summary>
        /// <returns></returns>
        private static List<ChfeeDetail.ChFeeDetail> SetFeeDetailData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            List<ChfeeDetail.ChFeeDetail> DataList = new List<ChfeeDetail.ChFeeDetail>();
            // The reader is read to the end and closed inside the using block before the caller
            // sends its next command. Without multiple active result sets, a connection cannot run
            // another command while a reader is open on it. The mapping is the same as in the
            // other SetFeeDetailData, including StlAmount taken from balamount.
            using (IDataReader dr = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChfeeDetail.ChFeeDetail tem = new ChfeeDetail.ChFeeDetail();
                    tem.BSNO = Convert.ToString(dr["BSNO"]);
                    tem.CH_ID = Convert.ToString(dr["CH_ID"]);
                    tem.FeeType = Convert.ToInt16(dr["FeeType"]);
                    tem.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    tem.FeeName = Convert.ToString(dr["feeName"]);
                    tem.CustomerName = Convert.ToString(dr["customerName"]);
                    tem.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        tem.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        tem.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    tem.Currency = Convert.ToString(dr["Currency"]);
                    tem.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    DataList.Add(tem);
                }
                dr.Close();
            }
            return DataList;
        }
        #endregion

        #region 付款申请付款币种汇率并且根据币种排序
        /// <summary>
        /// 历史汇率           
        /// </summary>
        /// <returns></returns>
        public static List<Chfee_Exrate.ChFeeExrate> GetAppCurrExrateData(List<Chfee_Payapplication.ChPayapplication> bodyList,string billcurr)
        {
            // Collects the distinct original currencies and CH_FEE rates behind the given payment
            // applications, leaving out the bill currency. Only CH_FEE_DO rows that are not
            // deleted and whose AMOUNT differs from DOAMOUNT count.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT c.ORIGCURRENCY CURRENCY,f.EXCHANGERATE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join ch_fee f on (f.GID=c.FEEID)");
            strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) AND c.AMOUNT<>c.DOAMOUNT and c.ORIGCURRENCY<>'" + SqlStr(billcurr) + "'");
            // i marks the first bill number, so the filter reads c.BILLNO='A' or c.BILLNO='B'
            // inside one pair of brackets. A null list adds no bill filter at all. A non-null list
            // must not be empty, because ' and ( )' is not valid SQL and the query would throw.
            int i = 1;
            if (bodyList != null)
            {
                strSql.Append(" and (");
                foreach (Chfee_Payapplication.ChPayapplication itembill in bodyList)
                {
                    if (i == 1)
                        strSql.Append(" c.BILLNO='" + SqlStr(itembill.BILLNO) + "' ");
                    else
                        strSql.Append(" or c.BILLNO='" + SqlStr(itembill.BILLNO) + "' ");
                    i++;
                }
                strSql.Append(" )");
            }
            // The rows go through SetCurrExrateData, so EXRATE is 0 and DFEXRATE holds the rate,
            // just as with GetCurrExrateData.
            return SetCurrExrateData(strSql);
        }
        #endregion




        /// <summary>
        /// 修改发票核销单申请标记
        /// </summary>
        /// <param name="bills"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DBResult UpdateApp(string bills, string type)
        {
            // Sets ISAPP on each comma-separated bill to type, which is sent as a string
            // parameter. All bills change in one transaction, and an empty bills string runs one
            // update for bill number ''.
            DBResult result = new DBResult();
            string[] billlist = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string bill in billlist)
                    {
                        DbCommand dbCommmand = db.GetSqlStringCommand("update ch_fee_invoicehexiao set ISAPP=@ISAPP where BILLNO=@BILLNO");

                        dbCommmand.Parameters.Clear();
                        db.AddInParameter(dbCommmand, "@ISAPP", DbType.String, type);
                        db.AddInParameter(dbCommmand, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(dbCommmand, tran);

                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交成功";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;

        }
        //取得权限范围
        #region 
        /// <summary>
        /// 取用户权限范围
        /// </summary>
        /// <param name="tb">表名</param>
        /// <param name="userid">userid</param>
        /// <param name="username">useronly</param>
        /// <param name="companyid">companyid</param>
        /// <returns></returns>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            // Builds the applicant filter for payment applications from the user's authority on
            // 'modPaySettleAppList'. The result is SQL text for callers to join with 'and', and an
            // empty result means no filter.
            string RangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The user id is sent as a parameter, and a null id is sent as ''. Only the first
            // matching row is used, and with no ORDER BY the database decides which row comes
            // first when there are several.
            strSql.Append("  where [NAME]='modPaySettleAppList' and USERID=@USERID and ISDELETE=0");
            // A user with no authority row gets level "4", the narrowest case below.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();
            }
            // Levels 4 and 3 keep the user's own applications, where APPLICANT equals userid.
            // Level 2 keeps applicants who belong to companyid and to the department that
            // RangeDA.GetDEPTNAME(userid) returns. Level 1 keeps every applicant of companyid, and
            // level 0 gives 1=1, which matches all rows.
            if (VISIBLERANGE == "4")
            {
                RangStr = " (APPLICANT='" + SqlStr(userid) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                RangStr = " (APPLICANT='" + SqlStr(userid) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                // The department name is looked up by user id and quoted through SqlStr, like the
                // company id.
                RangeDA RangeDA = new RangeDA();
                string deptname = RangeDA.GetDEPTNAME(userid);
                RangStr = " APPLICANT in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                RangStr = " APPLICANT in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "')";
            }
            else if (VISIBLERANGE == "0")
            {
                RangStr = " 1=1 ";
            }
            return RangStr;
        }

        /// <summary>
        /// 取用户权限范围
        /// </summary>
        /// <param name="tb">表名</param>
        /// <param name="userid">userid</param>
        /// <param name="username">useronly</param>
        /// <param name="companyid">companyid</param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Builds the bill-list filter from the user's authority on 'modChInvoicehexiaoList'.
            // Bills record their operator by display name in OP, so the comparison here uses
            // username, and levels 1 and 2 turn user ids into [user].showname values.
            string RangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modChInvoicehexiaoList' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();
            }
            // Levels 4 and 3 require OP to equal username. Level 2 requires OP to be the showname
            // of a user in companyid and in the caller's department, level 1 any showname of a
            // companyid user, and level 0 applies no restriction. For username a'b, the level 4
            // text is (OP='a''b').
            if (VISIBLERANGE == "4")
            {
                RangStr = " (OP='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                RangStr = " (OP='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA RangeDA = new RangeDA();
                string deptname = RangeDA.GetDEPTNAME(userid);
                RangStr = " OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "'))";
            }
            else if (VISIBLERANGE == "1")
            {
                RangStr = " OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "'))";
            }
            else if (VISIBLERANGE == "0")
            {
                RangStr = " 1=1 ";
            }
            return RangStr;
        }
        /// <summary>
        /// 取审核权限
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetAuditRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Uses the same lookup and levels as GetRangDAStr, also on 'modChInvoicehexiaoList',
            // but writes every column as i.OP to fit the aliased query in GetAuditDataList.
            string RangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modChInvoicehexiaoList' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();
            }
            if (VISIBLERANGE == "4")
            {
                RangStr = " (i.OP='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                RangStr = " (i.OP='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA RangeDA = new RangeDA();
                string deptname = RangeDA.GetDEPTNAME(userid);
                RangStr = " i.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "'))";
            }
            else if (VISIBLERANGE == "1")
            {
                RangStr = " i.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "'))";
            }
            else if (VISIBLERANGE == "0")
            {
                RangStr = " 1=1 ";
            }
            return RangStr;
        }
        /// <summary>
        /// 取用户权限范围-搜索页
        /// </summary>
        /// <param name="tb">表名</param>
        /// <param name="userid">userid</param>
        /// <param name="username">useronly</param>
        /// <param name="companyid">companyid</param>
        /// <returns></returns>
        public static string GetRangDASearchStr(string tb, string userid, string username, string companyid)
        {
            // Builds the search-page filter from the user's authority on
            // 'modChInvoicehexiaoSearch'. A record matches when any one of OP, INPUTBY, SALE or
            // CUSTSERVICE passes the level's test. The whole expression is wrapped in brackets so
            // the ORs stay together once it is joined with 'and'.
            string RangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modChInvoicehexiaoSearch' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();
            }
            // Levels 4 and 3 compare the four columns with username. Level 2 checks each column
            // against the shownames of users in companyid and the caller's department, level 1
            // against all shownames of companyid, and level 0 is 1=1.
            if (VISIBLERANGE == "4")
            {
                RangStr = " (OP='" + SqlStr(username) + "' OR INPUTBY='" + SqlStr(username) + "' OR SALE='" + SqlStr(username) + "' OR CUSTSERVICE='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                RangStr = " (OP='" + SqlStr(username) + "' OR INPUTBY='" + SqlStr(username) + "' OR SALE='" + SqlStr(username) + "' OR CUSTSERVICE='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA RangeDA = new RangeDA();
                string deptname = RangeDA.GetDEPTNAME(userid);
                RangStr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid)
                        + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid)
                        + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid)
                        + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid)
                        + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')))";
            }
            else if (VISIBLERANGE == "1")
            {
                RangStr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='"
                       + SqlStr(companyid) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='"
                       + SqlStr(companyid) + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='"
                       + SqlStr(companyid) + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='"
                       + SqlStr(companyid) + "')))";
            }
            else if (VISIBLERANGE == "0")
            {
                RangStr = " 1=1 ";
            }
            return RangStr;
        }

        /// <summary>
        /// 取用户权限范围-收付款申请单
        /// </summary>
        /// <param name="tb">表名</param>
        /// <param name="userid">userid</param>
        /// <param name="username">useronly</param>
        /// <param name="companyid">companyid</param>
        /// <returns></returns>
        public static string GetRangDAPayListStr(string tb, string userid, string username, string companyid)
        {
            // Uses the same authority name, lookup and applicant rules as GetRangDAListStr.
            // GetBalPayList uses this one for settlement applications.
            string RangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modPaySettleAppList' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();
            }
            if (VISIBLERANGE == "4")
            {
                RangStr = " (APPLICANT='" + SqlStr(userid) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                RangStr = " (APPLICANT='" + SqlStr(userid) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA RangeDA = new RangeDA();
                string deptname = RangeDA.GetDEPTNAME(userid);
                RangStr = " APPLICANT in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                RangStr = " APPLICANT in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "')";
            }
            else if (VISIBLERANGE == "0")
            {
                RangStr = " 1=1 ";
            }
            return RangStr;
        }
        #endregion
    }
}
