/*
 * Reads and maintains settlement bills of mode 5 in ch_fee_settlement, and the ch_fee_do lines
 * that tie each bill to fees in ch_fee. List reads are narrowed by a visibility clause that
 * GetRangDAListStr builds from the user's authority row, then mapped row by row into model
 * objects. AddBill and AddDetail insert lines and raise each fee's ORDERAMOUNT by the line's
 * original amount, and DelFeeDo subtracts it again. UpdateStatus with Audit moves that amount from
 * ORDERAMOUNT into SETTLEMENT, and CancelAudit moves it back. Nothing is kept in memory: each
 * method opens its own database handle, and each write call runs in one transaction.
 */
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Collections.Generic;
using HcUtility.Comm;
using System.Data.Common;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;

namespace CalbeRo.Areas.Account.DAL.Chfee_Recvprocess
{
    /// <summary>
    /// Holds only static methods, so no call order is enforced in memory. Within this class,
    /// ORDERAMOUNT in ch_fee is raised only by AddBill and AddDetail and lowered only by DelFeeDo
    /// or an Audit in UpdateStatus.
    /// </summary>
    public class ChrecvprocessDAL
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. A null input returns null, which string concatenation turns into an
        /// empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the mode-5 settlement bills matching strCondition, a raw SQL predicate over
        /// ch_fee_settlement columns (alias cm). With self set to 1, the rows are limited to bills
        /// whose SETTLEUSER is userid; otherwise the clause comes from the user's visibility range.
        /// usercode is handed on as GetRangDAListStr's username argument.
        /// </summary>
        public static List<ChSettlement> GetDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null, int self = 0)
        {
            string condition = "";
            // Example: strCondition "BILLNO='A1'" with self 1 and userid u1 becomes "BILLNO='A1'
            // and  SETTLEUSER='u1'". With an empty strCondition, only the user clause remains.
            if (self == 1)
                condition = " SETTLEUSER='" + EscapeSql(userid) + "'";
            else
                condition = GetRangDAListStr("modRecvprocess", userid, usercode, orgcode);
            // An empty range clause adds no restriction, and strCondition is used as given.
            // GetRangDAListStr returns one for an unrecognised range value.
            if (!string.IsNullOrEmpty(condition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + condition;
                }
                else
                {
                    strCondition = condition;
                }
            }
            // The column list must contain every column SetData reads by name; removing one here
            // makes that indexer lookup throw for the whole read.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLDATE,SETTLEMODE,CUSTOMERNAME,SETTLETYPE ,AMOUNTRMB,ACCOUNTRMB,RATE ");
            strSql.Append(" ,AMOUNTUSD,ACCOUNTUSD,BILLTYPE,VOUCHERNO,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME,CREATEUSER,CREATETIME");
            strSql.Append(" ,ISEXPORT,FINANCIALVOUCHER,BILLSTATUS,REMARK,COMPANYID,CUSTBANK,CUSTACCOUNT,VOUNO,ACCOUNTS_CURRENCY ");
            strSql.Append(" ,ACCOUNTS_RATE,ACCOUNTS_MONEY,PREPAY_CURRENCY,PREPAY_RATE,PREPAY_MONEY,AHSR_CURRENCY ");
            strSql.Append(" ,AHSR_RATE,AHSR_MONEY,FINANCIAL_CURRENCY,FINANCIAL_RATE,FINANCIAL_MONEY,ADVANCE_CURRENCY,ADVANCE_RATE,ADVANCE_MONEY,CURR ");
            // Each REF column is a correlated scalar subquery that turns a stored code or GID into
            // display text. When no row matches it yields NULL, which SetData reads as an empty
            // string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.SETTLEUSER) as SETTLEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select STLNAME from [code_stlmode] where STLCODE=cm.SETTLETYPE) as SETTLETYPEREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTRMB) as ACCOUNTRMBREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTUSD) as ACCOUNTUSDREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97007 and EnumValueID=cm.SETTLEMODE) as SETTLEMODEREF");
            // NOINVOICE sums amount minus invoiced amount over the fees linked to this bill
            // through ch_fee_do whose ISINVOICE is not 1. A NULL ISINVOICE is excluded too,
            // because the comparison is unknown for NULL. For fees of 1000 and 400 with 600 and 0
            // invoiced, the result is 400 + 400 = 800. The outer ISNULL gives 0 when no fee
            // qualifies.
            strSql.Append(",ISNULL((select sum(isnull(amount,0)-isnull(invoice,0)) as noinvoice from ch_fee where ISINVOICE<>1 and gid in (select feeid from ch_fee_do where BILLNO=cm.BILLNO)),0) as NOINVOICE"); 
            // SETTLEMODE=5 is fixed in the WHERE, and the caller's condition is always joined
            // after it with AND, so it can only narrow this set.
            strSql.Append(" FROM ch_fee_settlement cm where SETTLEMODE=5 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // When the sort helper returns a column list, SETTLETIME DESC is still appended as a
            // tie-breaker; otherwise the newest settlement time comes first.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) {
                strSql.Append(" order by " + sortstr+",SETTLETIME DESC");
            } else {
                strSql.Append(" order by SETTLETIME DESC");
            }
            // The built string runs as it is, with no parameters, so every value inside
            // strCondition must already be quoted and escaped by the caller.
            return SetData(strSql);
        }

        /// <summary>
        /// Builds the same query text as GetDataList and returns it without running it. It differs
        /// in one way: a custom sort gets no SETTLETIME tie-breaker here. A change to the column
        /// list or filters must be made in both methods to keep them returning the same rows.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null, int self = 0)
        {
            string condition = "";
            if (self == 1)
                condition = " SETTLEUSER='" + EscapeSql(userid) + "'";
            else
                condition = GetRangDAListStr("modRecvprocess", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(condition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + condition;
                }
                else
                {
                    strCondition = condition;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLDATE,SETTLEMODE,CUSTOMERNAME,SETTLETYPE ,AMOUNTRMB,ACCOUNTRMB,RATE ");
            strSql.Append(" ,AMOUNTUSD,ACCOUNTUSD,BILLTYPE,VOUCHERNO,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME,CREATEUSER,CREATETIME");
            strSql.Append(" ,ISEXPORT,FINANCIALVOUCHER,BILLSTATUS,REMARK,COMPANYID,CUSTBANK,CUSTACCOUNT,VOUNO,ACCOUNTS_CURRENCY ");
            strSql.Append(" ,ACCOUNTS_RATE,ACCOUNTS_MONEY,PREPAY_CURRENCY,PREPAY_RATE,PREPAY_MONEY,AHSR_CURRENCY ");
            strSql.Append(" ,AHSR_RATE,AHSR_MONEY,FINANCIAL_CURRENCY,FINANCIAL_RATE,FINANCIAL_MONEY,ADVANCE_CURRENCY,ADVANCE_RATE,ADVANCE_MONEY,CURR ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.SETTLEUSER) as SETTLEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select STLNAME from [code_stlmode] where STLCODE=cm.SETTLETYPE) as SETTLETYPEREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTRMB) as ACCOUNTRMBREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTUSD) as ACCOUNTUSDREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97007 and EnumValueID=cm.SETTLEMODE) as SETTLEMODEREF");
            strSql.Append(",ISNULL((select sum(isnull(amount,0)-isnull(invoice,0)) as noinvoice from ch_fee where ISINVOICE<>1 and gid in (select feeid from ch_fee_do where BILLNO=cm.BILLNO)),0) as NOINVOICE");
            strSql.Append(" FROM ch_fee_settlement cm where SETTLEMODE=5 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) {
                strSql.Append(" order by " + sortstr);
            } else {
                strSql.Append(" order by SETTLETIME DESC");
            }
            return strSql.ToString();
        }

        /// <summary>
        /// Returns the first visible bill matching condition. It always goes through the range
        /// clause, because self is passed as 0. When nothing matches, it returns a new
        /// ChSettlement, never null.
        /// </summary>
        public static ChSettlement GetData(string condition, string userid = "", string usercode = "", string orgcode = "")
        {
            List<ChSettlement> chfee_settlement = GetDataList(condition, userid, usercode, orgcode,null,0);
            if (chfee_settlement.Count > 0)
                return chfee_settlement[0];
            return new ChSettlement();
        }
        /// <summary>
        /// Runs the query and maps each row into a ChSettlement. Convert.ToString turns DBNull into
        /// an empty string, so text columns need no null check. Numeric and date columns are
        /// guarded only where a DBNull test is shown.
        /// </summary>
        private static List<ChSettlement> SetData(StringBuilder strSql)
        {
            List<ChSettlement> myItems = new List<ChSettlement>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader myReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    ChSettlement myItem = new ChSettlement();
                    myItem.GID = Convert.ToString(myReader["GID"]);
                    myItem.BILLNO = Convert.ToString(myReader["BILLNO"]);
                    if (myReader["BILLDATE"] != DBNull.Value)
                        myItem.BILLDATE = Convert.ToDateTime(myReader["BILLDATE"]);
                    myItem.SETTLEMODE = Convert.ToInt32(myReader["SETTLEMODE"]);
                    myItem.SETTLEMODEREF = Convert.ToString(myReader["SETTLEMODEREF"]);
                    myItem.CUSTOMERNAME = Convert.ToString(myReader["CUSTOMERNAME"]);
                    if (myReader["SETTLETYPE"] != DBNull.Value)
                        myItem.SETTLETYPE = Convert.ToInt32(myReader["SETTLETYPE"]);
                    myItem.SETTLETYPEREF = Convert.ToString(myReader["SETTLETYPEREF"]);
                    if (myReader["AMOUNTRMB"] != DBNull.Value)
                        myItem.AMOUNTRMB = Convert.ToDecimal(myReader["AMOUNTRMB"]);
                    myItem.ACCOUNTRMB = Convert.ToString(myReader["ACCOUNTRMB"]);
                    if (myReader["RATE"] != DBNull.Value)
                        myItem.RATE = Convert.ToDecimal(myReader["RATE"]);
                    if (myReader["AMOUNTUSD"] != DBNull.Value)
                        myItem.AMOUNTUSD = Convert.ToDecimal(myReader["AMOUNTUSD"]);
                    myItem.ACCOUNTUSD = Convert.ToString(myReader["ACCOUNTUSD"]);
                    myItem.CURR = Convert.ToString(myReader["CURR"]);
                    // The bill currency decides which side fills the generic AMOUNT, ACCOUNT and
                    // ACCOUNTREF. CURR "RMB" takes the RMB amount and bank account; any other
                    // value, including an empty or NULL currency, takes the USD ones.
                    if (myItem.CURR == "RMB") {
                        myItem.AMOUNT = myItem.AMOUNTRMB;
                        myItem.ACCOUNT = myItem.ACCOUNTRMB;
                        myItem.ACCOUNTREF = Convert.ToString(myReader["ACCOUNTRMBREF"]);
                    } else {
                        myItem.AMOUNT = myItem.AMOUNTUSD;
                        myItem.ACCOUNT = myItem.ACCOUNTUSD;
                        myItem.ACCOUNTREF = Convert.ToString(myReader["ACCOUNTUSDREF"]);
                    }
                    myItem.BILLTYPE = Convert.ToInt32(myReader["BILLTYPE"]);
                    myItem.VOUCHERNO = Convert.ToString(myReader["VOUCHERNO"]);
                    myItem.SETTLEUSER = Convert.ToString(myReader["SETTLEUSER"]);
                    myItem.SETTLEUSERREF = Convert.ToString(myReader["SETTLEUSERREF"]);
                    // SETTLETIME and CREATETIME are stored as yyyy-MM-dd strings without the time
                    // of day, while AUDITTIME below keeps its full DateTime.
                    if (myReader["SETTLETIME"] != DBNull.Value)
                        myItem.SETTLETIME = Convert.ToDateTime(myReader["SETTLETIME"]).ToString("yyyy-MM-dd");
                    myItem.CREATEUSER = Convert.ToString(myReader["CREATEUSER"]);
                    myItem.CREATEUSERREF = Convert.ToString(myReader["CREATEUSERREF"]);
                    if (myReader["CREATETIME"] != DBNull.Value)
                        myItem.CREATETIME = Convert.ToDateTime(myReader["CREATETIME"]).ToString("yyyy-MM-dd");
                    if (myReader["AUDITTIME"] != DBNull.Value)
                        myItem.AUDITTIME = Convert.ToDateTime(myReader["AUDITTIME"]);
                    myItem.AUDITUSER = Convert.ToString(myReader["AUDITUSER"]);
                    if (myReader["ISEXPORT"] != DBNull.Value)
                        myItem.ISEXPORT = Convert.ToBoolean(myReader["ISEXPORT"]);
                    myItem.FINANCIALVOUCHER = Convert.ToString(myReader["FINANCIALVOUCHER"]);
                    myItem.BILLSTATUS = Convert.ToInt32(myReader["BILLSTATUS"]);
                    myItem.BILLSTATUSREF = Convert.ToString(myReader["BILLSTATUSREF"]);
                    myItem.REMARK = Convert.ToString(myReader["REMARK"]);
                    myItem.COMPANYID = Convert.ToString(myReader["COMPANYID"]);
                    myItem.VOUNO = Convert.ToString(myReader["VOUNO"]);
                    myItem.CUSTBANK = Convert.ToString(myReader["CUSTBANK"]);
                    myItem.CUSTACCOUNT = Convert.ToString(myReader["CUSTACCOUNT"]);
                    myItem.ACCOUNTS_CURRENCY = Convert.ToString(myReader["ACCOUNTS_CURRENCY"]);
                    // The ACCOUNTS_, PREPAY_, AHSR_, FINANCIAL_ and ADVANCE_ rate and money
                    // columns, like SETTLEMODE, BILLTYPE and BILLSTATUS, are converted without a
                    // DBNull check. They must hold a value in every returned row, since Convert
                    // throws on DBNull.
                    myItem.ACCOUNTS_RATE = Convert.ToDecimal(myReader["ACCOUNTS_RATE"]);
                    myItem.ACCOUNTS_MONEY = Convert.ToDecimal(myReader["ACCOUNTS_MONEY"]);
                    myItem.PREPAY_CURRENCY = Convert.ToString(myReader["PREPAY_CURRENCY"]);
                    myItem.PREPAY_RATE = Convert.ToDecimal(myReader["PREPAY_RATE"]);
                    myItem.PREPAY_MONEY = Convert.ToDecimal(myReader["PREPAY_MONEY"]);
                    myItem.AHSR_CURRENCY = Convert.ToString(myReader["AHSR_CURRENCY"]);
                    myItem.AHSR_RATE = Convert.ToDecimal(myReader["AHSR_RATE"]);
                    myItem.AHSR_MONEY = Convert.ToDecimal(myReader["AHSR_MONEY"]);
                    myItem.FINANCIAL_CURRENCY = Convert.ToString(myReader["FINANCIAL_CURRENCY"]);
                    myItem.FINANCIAL_RATE = Convert.ToDecimal(myReader["FINANCIAL_RATE"]);
                    myItem.FINANCIAL_MONEY = Convert.ToDecimal(myReader["FINANCIAL_MONEY"]);
                    myItem.ADVANCE_CURRENCY = Convert.ToString(myReader["ADVANCE_CURRENCY"]);
                    myItem.ADVANCE_RATE = Convert.ToDecimal(myReader["ADVANCE_RATE"]);
                    myItem.ADVANCE_MONEY = Convert.ToDecimal(myReader["ADVANCE_MONEY"]);
                    // The decimal sum from the SQL is kept as its string form.
                    myItem.NOINVOICE = Convert.ToString(myReader["NOINVOICE"]);
                   
                    myItems.Add(myItem);
                }
                myReader.Close();
            }
            return myItems;
        }


        /// <summary>
        /// Returns ch_fee_do lines with business details from v_op_bill, joined on BSNO. Because
        /// the join is a left join, a line whose BSNO has no match still comes back, with the
        /// business columns NULL.
        /// </summary>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            // FEETYPEREF is one fixed label when FEETYPE is 1 and the other label for every other
            // value, including NULL.
            strSql.Append(",c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME,b.CUSTOMNO");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            // INVOICENO is a scalar subquery over invoices whose bill has a category-7 line for
            // the same fee. It must match at most one invoice row, or SQL Server rejects the
            // query; it is NULL when none matches.
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,(select INVOICENO from ch_fee_invoice where BILLNO IN (SELECT BILLNO FROM CH_FEE_DO WHERE FEEID=c.FEEID AND CATEGORY=7)) INVOICENO ");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            // The deletion filter is written only together with a caller condition: with an empty
            // strCondition there is no WHERE, and deleted lines come back too. strCondition may
            // use the aliases c and b.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            // Without a custom sort, the lines come back in the creation order of the ch_fee_do
            // rows.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) {
                strSql.Append(" order by " + sortstr);
            } else {
                strSql.Append(" order by c.CREATETIME ");
            }
            return BodySetData(strSql);
        }
        /// <summary>
        /// Maps each joined row into a Chfee_do_detail. The line's own GID goes into FEEDOID, which
        /// DelFeeDo and UpdateStatus use as the ch_fee_do key, while FEEID holds the GID of the
        /// ch_fee row those methods adjust.
        /// </summary>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            List<Chfee_do_detail> myItems = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader myReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    Chfee_do_detail myItem = new Chfee_do_detail();
                    myItem.BSNO = Convert.ToString(myReader["BSNO"]);
                    myItem.FEEDOID = Convert.ToString(myReader["GID"]);
                    myItem.FEEID = Convert.ToString(myReader["FEEID"]);
                    myItem.FEENAME = Convert.ToString(myReader["FEENAME"]);
                    // FEETYPE, AMOUNT, DOAMOUNT, EXCHANGERATE and BSSTATUS are converted without a
                    // DBNull check, so they must hold a value in every returned row.
                    myItem.FEETYPE = Convert.ToInt16(myReader["FEETYPE"]);
                    myItem.FEETYPEREF = Convert.ToString(myReader["FEETYPEREF"]);
                    myItem.CURRENCY = Convert.ToString(myReader["CURRENCY"]);
                    myItem.AMOUNT = Convert.ToDecimal(myReader["AMOUNT"]);
                    myItem.DOAMOUNT = Convert.ToDecimal(myReader["DOAMOUNT"]);
                    myItem.ORIGCURRENCY = Convert.ToString(myReader["ORIGCURRENCY"]);
                    // ORIGAMOUNT is assigned only when present; a NULL leaves the model's default.
                    // That value is what DelFeeDo and UpdateStatus later move in and out of the
                    // fee amounts.
                    if (myReader["ORIGAMOUNT"] != DBNull.Value)
                        myItem.ORIGAMOUNT = Convert.ToDecimal(myReader["ORIGAMOUNT"]);
                    myItem.EXCHANGERATE = Convert.ToDecimal(myReader["EXCHANGERATE"]);
                    if (myReader["ETD"] != DBNull.Value)
                        myItem.ETD = Convert.ToString(myReader["ETD"]);
                    myItem.ACCDATE = Convert.ToString(myReader["ACCDATE"]);
                    myItem.OPLBNAME = Convert.ToString(myReader["OPLBNAME"]);
                    myItem.MBLNO = Convert.ToString(myReader["MBLNO"]);
                    myItem.HBLNO = Convert.ToString(myReader["HBLNO"]);
                    myItem.CUSTNO = Convert.ToString(myReader["CUSTNO"]);
                    myItem.CUSTOMNO = Convert.ToString(myReader["CUSTOMNO"]);
                    myItem.CUSTOMERNAME = Convert.ToString(myReader["CUSTOMERNAME"]);
                   
                    myItem.VESSEL = Convert.ToString(myReader["VESSEL"]);
                    myItem.VOYNO = Convert.ToString(myReader["VOYNO"]);
                    myItem.PORTLOAD = Convert.ToString(myReader["PORTLOAD"]);
                    myItem.PORTDISCHARGE = Convert.ToString(myReader["PORTDISCHARGE"]);

                    myItem.INPUTBY = Convert.ToString(myReader["INPUTBY"]);
                    myItem.OP = Convert.ToString(myReader["OP"]);
                    myItem.CUSTSERVICE = Convert.ToString(myReader["CUSTSERVICE"]);
                    myItem.DOC = Convert.ToString(myReader["DOC"]);
                    myItem.SALE = Convert.ToString(myReader["SALE"]);
                    myItem.ENTERP = Convert.ToString(myReader["ENTERP"]);
                    myItem.INVOICENO = Convert.ToString(myReader["INVOICENO"]);
                    myItem.BSSTATUS = Convert.ToBoolean(myReader["BSSTATUS"]);
                    myItems.Add(myItem);
                }
                myReader.Close();
            }
            return myItems;
        }


        /// <summary>
        /// Reads fees from ch_fee with their outstanding balance. strCondition is written against
        /// alias f and becomes the whole WHERE, so an empty value returns every fee.
        /// </summary>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // balamount is amount minus SETTLEMENT minus ORDERAMOUNT plus ORDERSETTLEMENT. For
            // example, amount 1000, SETTLEMENT 300, ORDERAMOUNT 200 and ORDERSETTLEMENT 50 give
            // 1000 - 300 - 200 + 50 = 550. NULL parts count as 0, but a NULL amount makes the
            // balance NULL.
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.INVOICE");
            strSql.Append(" from ch_fee f  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetFeeDetailData(strSql);
        }
        /// <summary>
        /// The same balance fills both BalAmount and StlAmount, so each fee's amount to settle
        /// starts as its full outstanding balance; AddBill uses StlAmount as the line amount. When
        /// the balance is NULL, both keep the model defaults.
        /// </summary>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            List<ChFeeDetail> myItems = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader myReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    ChFeeDetail myItem = new ChFeeDetail();
                    myItem.BSNO = Convert.ToString(myReader["BSNO"]);
                    myItem.CH_ID = Convert.ToString(myReader["CH_ID"]);
                    myItem.FeeType = Convert.ToInt16(myReader["FeeType"]);
                    myItem.FeeType_Ref = Convert.ToString(myReader["FeeType_Ref"]);
                    myItem.FeeName = Convert.ToString(myReader["feeName"]);
                    myItem.CustomerName = Convert.ToString(myReader["customerName"]);
                    myItem.Amount = Convert.ToDecimal(myReader["Amount"]);
                    if (myReader["BalAmount"] != DBNull.Value)
                        myItem.BalAmount = Convert.ToDecimal(myReader["BalAmount"]);
                    if (myReader["BalAmount"] != DBNull.Value)
                        myItem.StlAmount = Convert.ToDecimal(myReader["BalAmount"]);
                    myItem.Currency = Convert.ToString(myReader["Currency"]);
                    myItem.ExChangerate = Convert.ToDecimal(myReader["exChangerate"]);
                    if (myReader["INVOICE"] != DBNull.Value)
                        myItem.Invoice = Convert.ToDecimal(myReader["INVOICE"]);
                    myItems.Add(myItem);
                }
                myReader.Close();
            }
            return myItems;
        }

        /// <summary>
        /// Lists the distinct currency and rate pairs of billcust's fees that are not in billcurr,
        /// narrowed by feesql. These are the currencies that need a rate in exratelist before
        /// AddBill converts their fees. A currency stored with two different rates appears once per
        /// rate.
        /// </summary>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust, string billcurr, string feesql)
        {
            StringBuilder strSql = new StringBuilder();
            // billcurr and billcust are escaped and quoted, while feesql is appended as raw SQL
            // and must be a complete predicate over ch_fee.
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            strSql.Append(" FROM ch_fee f where CURRENCY<>'" + EscapeSql(billcurr) + "' AND CUSTOMERNAME='" + EscapeSql(billcust) + "'");
            if (!string.IsNullOrEmpty(feesql))
            {
                strSql.Append(" and " + feesql);
            }
            return SetCurrExrateData(strSql);
        }

        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            List<ChFeeExrate> myItems = new List<ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader myReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    ChFeeExrate myItem = new ChFeeExrate();
                    myItem.CURR = Convert.ToString(myReader["CURRENCY"]);
                    // EXRATE starts at 0, and the stored fee rate goes into DFEXRATE. GetExrate
                    // reads EXRATE, so a currency whose EXRATE is still 0 when it reaches AddBill
                    // converts to an amount of 0.
                    myItem.EXRATE = 0;
                    if (myReader["EXCHANGERATE"] != DBNull.Value)                    
                        myItem.DFEXRATE = Convert.ToDecimal(myReader["EXCHANGERATE"]);
                    myItems.Add(myItem);
                }
                myReader.Close();
            }
            return myItems;
        }

        /// <summary>
        /// Creates one ch_fee_do line per item for bill billno, all in currency curr, and adds each
        /// item's StlAmount to its fee's ORDERAMOUNT. Amounts are taken as supplied, with no
        /// conversion here: DoAmount becomes AMOUNT, StlAmount becomes ORIGAMOUNT, and EXRATE
        /// becomes EXCHANGERATE. A null bodyList commits nothing and still reports success.
        /// </summary>
        public static DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList, string curr,string companyid)
        {

            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                // Both commands run on this transaction, so after any failure neither the lines
                // nor the ORDERAMOUNT changes remain.
                DbTransaction transaction = con.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    // ISNULL lets a fee with no ORDERAMOUNT yet start from 0. The added value
                    // equals the line's ORIGAMOUNT, which is what DelFeeDo later subtracts.
                    DbCommand cmd2 = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (BillChfeeDetail item in bodyList)
                        {
                            // The two commands are built once and reused, so their parameters are
                            // cleared before each item; otherwise the next item would add
                            // duplicate parameter names.
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, item.BSNO);
                            db.AddInParameter(cmd, "@MBLNO", DbType.String, item.MBLNO);
                            db.AddInParameter(cmd, "@HBLNO", DbType.String, item.HBLNO);
                            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, item.FeeObjName);
                            // BSTYPE is true only when the first seven characters of BSNO are
                            // exactly "topseae". A BSNO that is null or shorter than seven
                            // characters makes Substring throw, which rolls back every line of the
                            // call.
                            string bstype = item.BSNO.Substring(0, 7);
                            if (bstype == "topseae")
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@FEEID", DbType.String, item.CH_ID);
                            db.AddInParameter(cmd, "@FEENAME", DbType.String, item.FeeName);
                            db.AddInParameter(cmd, "@CURRENCY", DbType.String, curr);
                            db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, item.DoAmount);
                            db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);

                            db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, item.FeeType);
                            // New lines always get CATEGORY 15 and BILLSTATUS 1. UpdateStatus sets
                            // CATEGORY to 8 on Audit and back to 15 on CancelAudit.
                            db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 15);
                            db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, item.EXRATE);
                            db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, item.Currency);
                            db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
                            db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmd,transaction);

                            cmd2.Parameters.Clear();
                            db.AddInParameter(cmd2, "@GID", DbType.String, item.CH_ID);
                            db.AddInParameter(cmd2, "@ORDERAMOUNT", DbType.Decimal, item.StlAmount);
                            db.ExecuteNonQuery(cmd2, transaction);
                        }
                    }
                    transaction.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (Exception) {
                    // Any exception rolls back the transaction, whether it comes from a command or
                    // from reading an item. The exception is dropped, and only a fixed error text
                    // is returned.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result; 
                }
            }
        }

        
        /// <summary>
        /// Builds bill lines from fee data rather than from caller-supplied lines. It reads the
        /// fees matching feesql that belong to billcust, then creates one ch_fee_do line per fee
        /// for its whole outstanding balance. It also raises each fee's ORDERAMOUNT by that
        /// balance, converting fees in another currency with the rate from exratelist.
        /// </summary>
        public static DBResult AddBill(string billno,string billcust,string billcurr,string feesql,List<ChFeeExrate> exratelist,string companyid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction transaction = con.BeginTransaction();
                try
                {
                    // feesql is extended with AND, so it must already be a non-empty predicate.
                    // The customer name is escaped and quoted.
                    feesql = feesql + " AND CUSTOMERNAME='" + EscapeSql(billcust) + "'";
                    // GetFeeDetailList opens its own connection outside the transaction below, so
                    // the balances read are those committed before any insert of this call.
                    List<ChFeeDetail> bodyList = GetFeeDetailList(feesql);
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    DbCommand cmd2 = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (ChFeeDetail item in bodyList)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, item.BSNO);
                            db.AddInParameter(cmd, "@MBLNO", DbType.String, "");
                            db.AddInParameter(cmd, "@HBLNO", DbType.String, "");
                            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, item.CustomerName);
			                string bstype = item.BSNO.Substring(0, 7);
                            if(bstype == "topseae")
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
			                db.AddInParameter(cmd, "@FEEID", DbType.String, item.CH_ID);
                            db.AddInParameter(cmd, "@FEENAME", DbType.String, item.FeeName);
                            db.AddInParameter(cmd, "@CURRENCY", DbType.String, billcurr);
                            // Example: a 100 USD fee on an RMB bill, with USD at 7 in exratelist,
                            // gets AMOUNT 700 and EXCHANGERATE 7, while ORIGCURRENCY stays USD and
                            // ORIGAMOUNT stays 100. A fee already in billcurr keeps its amount
                            // with rate 1. Without a matching rate entry, GetExrate yields 0 and
                            // AMOUNT becomes 0.
                            if (billcurr == item.Currency) {
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, item.StlAmount);
                                db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, 1);
                            } else {
                                decimal exrate = GetExrate(item.Currency, exratelist);
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, item.StlAmount * exrate);
                                db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, exrate);
                            }
                            db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, item.FeeType);
                            db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, item.Currency);
                            // ORIGAMOUNT and the ORDERAMOUNT increase both use the unconverted
                            // StlAmount in the fee's own currency. This keeps them equal for
                            // DelFeeDo and UpdateStatus.
                            db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
			                db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 15);
                            db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmd, transaction);

                            cmd2.Parameters.Clear();
                            db.AddInParameter(cmd2, "@GID", DbType.String, item.CH_ID);
                            db.AddInParameter(cmd2, "@ORDERAMOUNT", DbType.Decimal, item.StlAmount);
                            db.ExecuteNonQuery(cmd2, transaction);
                        }
                    }
                    // The success result is filled before Commit, so a Commit that throws still
                    // reaches the catch, which replaces it with the error text.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                transaction.Commit();
                    
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            
            }
            // The success path leaves the try without returning, so these lines overwrite the
            // message set there; the error path has already returned.
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        /// <summary>
        /// Finds the rate for curr by exact, case-sensitive match on CURR and returns its EXRATE.
        /// If several entries share the currency, the last wins: USD 7.1 then USD 7.2 gives 7.2. No
        /// match or a null list gives 0.
        /// </summary>
        public static decimal GetExrate(string curr,List<ChFeeExrate> exratelist) {
            decimal ret = 0;
            if (exratelist != null) {
                foreach (ChFeeExrate item in exratelist) {
                    if (item.CURR == curr) {
                        ret=item.EXRATE;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Deletes the given ch_fee_do lines by FEEDOID and lowers each fee's ORDERAMOUNT by the
        /// line's ORIGAMOUNT, reversing what AddBill or AddDetail added, in one transaction. Each
        /// item needs FEEDOID, FEEID and ORIGAMOUNT filled, as GetBodyList provides.
        /// </summary>
        public static DBResult DelFeeDo(List<Chfee_do_detail> boday) {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction transaction = con.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
			            DbCommand cmd=db.GetSqlStringCommand("delete from ch_fee_do where GID=@FEEDOID");
                        // Both commands are created once for the whole list. A null list skips the
                        // loop, commits an empty transaction and reports success.
                        DbCommand cmd2 = db.GetSqlStringCommand("update ch_fee set ORDERAMOUNT=ORDERAMOUNT-@ORIGAMOUNT where GID=@GID"); 
                        foreach (Chfee_do_detail item in boday)
                        {   cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@FEEDOID", DbType.String, item.FEEDOID);
                            db.ExecuteNonQuery(cmd, transaction);

                            cmd2.Parameters.Clear();
                            db.AddInParameter(cmd2, "@ORIGAMOUNT", DbType.Decimal, item.ORIGAMOUNT);
                            db.AddInParameter(cmd2, "@GID", DbType.String, item.FEEID);
                            db.ExecuteNonQuery(cmd2, transaction);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    transaction.Commit();

                }
                catch (Exception)
                {
                    transaction.Rollback();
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
        /// Runs the stored procedure p_update_settlement_recv for one bill, outside any
        /// transaction. It returns 0 on completion, and any database exception goes to the caller.
        /// </summary>
        public static int p_update_Amount(string billno, int billtype) {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_update_settlement_recv");
            db.AddInParameter(cmd, "@con_no", DbType.String, billno);
            db.AddInParameter(cmd, "@billtype", DbType.Int16, billtype);
            db.ExecuteNonQuery(cmd);
            return 0;
        }

        /// <summary>
        /// Sets every bill in the comma-separated bills list to the BILLSTATUS for the action named
        /// in status, in one transaction. Audit and CancelAudit also rewrite each bill's lines and
        /// the fees behind them; the other actions change only the bill row.
        /// </summary>
        public static DBResult UpdateStatus(string bills, string status) {
            
            DBResult result = new DBResult();
            // Split does not trim, so "A1, A2" yields " A2" with a leading space, which matches no
            // BILLNO. An empty string yields one empty bill number, and a null bills throws before
            // any connection opens.
            string[] arrBills = bills.Split(',');
            // The status map is: submit 8, cancelsubmit 7, Confirm 9, CancelConfirm 8, SubmitAudit
            // 10, CancelSubmitAudit 9, Audit 1, CancelAudit 11. Comparisons are case-sensitive, so
            // an unknown value such as "Submit" keeps the default 7.
            string status2 = "7";
            if (status == "submit")
            {
                status2 = "8";
            }
            else if (status == "cancelsubmit")
            {
                status2 = "7";
            }
            else if (status == "Confirm")
            {
                status2 = "9";
            }
            else if (status == "CancelConfirm")
            {
                status2 = "8";
            }
            else if (status == "SubmitAudit")
            {
                status2 = "10";
            }
            else if (status == "CancelSubmitAudit")
            {
                status2 = "9";
            }
            else if (status == "Audit")
            {
                status2 = "1";
            }
            else if (status == "CancelAudit")
            {
                status2 = "11";
            }

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction transaction = con.BeginTransaction();
                try
                {
                    foreach (var item in arrBills)
                    {
                        if(status=="Audit" || status=="CancelAudit")
                        {
                            
                            // The bill number is escaped into the condition. Because the condition
                            // is non-empty, GetBodyList also applies its deletion filter, and it
                            // always returns a list, empty when the bill has no lines.
                            List<Chfee_do_detail> boday = GetBodyList("BILLNO='" + EscapeSql(item) + "'", null);
                            if (boday != null)
                            {
                                DbCommand cmd = db.GetSqlStringCommand("update ch_fee_do set CATEGORY=8 where GID=@FEEDOID");
                                // On Audit, the line moves to CATEGORY 8, and its ORIGAMOUNT
                                // leaves the fee's ORDERAMOUNT and joins SETTLEMENT. SQL Server
                                // evaluates every SET expression against the row before the
                                // update. So with AMOUNT 500 and SETTLEMENT 300, a 200 line gives
                                // 500 and FEESTATUS 9; a 100 line gives 400, non-zero and unequal,
                                // so FEESTATUS 8. Otherwise FEESTATUS is kept.
                                DbCommand cmd2 = db.GetSqlStringCommand("update ch_fee set ORDERAMOUNT=ORDERAMOUNT-@ORIGAMOUNT,SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) where GID=@GID");

                                if (status == "CancelAudit")
                                {
                                    cmd = db.GetSqlStringCommand("update ch_fee_do set CATEGORY=15 where GID=@FEEDOID");
                                    // CancelAudit reverses this: CATEGORY goes back to 15,
                                    // ORDERAMOUNT rises and SETTLEMENT falls by the line amount.
                                    // With AMOUNT 500 and SETTLEMENT 500, a 200 line leaves 300
                                    // and FEESTATUS 8, while a 500 line leaves 0 and FEESTATUS 0.
                                    // A NULL SETTLEMENT makes every CASE test unknown, so
                                    // FEESTATUS stays as it was.
                                    cmd2 = db.GetSqlStringCommand("update ch_fee set ORDERAMOUNT=ORDERAMOUNT+@ORIGAMOUNT,SETTLEMENT=ISNULL(SETTLEMENT,0)-@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(SETTLEMENT-@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(SETTLEMENT-@SETTLEMENT3) AND (SETTLEMENT-@SETTLEMENT4)<>0 THEN 8  WHEN AMOUNT<>0 AND (SETTLEMENT-@SETTLEMENT4)=0 THEN 0 ELSE FEESTATUS end) where GID=@GID");
                                     
                                }
                                foreach (Chfee_do_detail item2 in boday)
                                {
                                    cmd.Parameters.Clear();
                                    db.AddInParameter(cmd, "@FEEDOID", DbType.String, item2.FEEDOID);
                                    db.ExecuteNonQuery(cmd, transaction);

                                    cmd2.Parameters.Clear();
                                    db.AddInParameter(cmd2, "@ORIGAMOUNT", DbType.Decimal, item2.ORIGAMOUNT);
                                    // The same ORIGAMOUNT is bound under four names, because each
                                    // placeholder in the statement needs its own parameter.
                                    db.AddInParameter(cmd2, "@SETTLEMENT", DbType.Decimal, item2.ORIGAMOUNT);
                                    db.AddInParameter(cmd2, "@SETTLEMENT2", DbType.Decimal, item2.ORIGAMOUNT);
                                    db.AddInParameter(cmd2, "@SETTLEMENT3", DbType.Decimal, item2.ORIGAMOUNT);
                                    db.AddInParameter(cmd2, "@SETTLEMENT4", DbType.Decimal, item2.ORIGAMOUNT);
                                    db.AddInParameter(cmd2, "@GID", DbType.String, item2.FEEID);
                                    db.ExecuteNonQuery(cmd2, transaction);
                                }
                            }
                        }

                        // status2 is always one of the fixed digit strings chosen above and is
                        // written into the SQL text, while the bill number goes as a parameter. A
                        // bill number with no row updates nothing and raises no error.
                        DbCommand cmd3 = db.GetSqlStringCommand("update ch_fee_settlement set BILLSTATUS=" + status2 + " where BILLNO=@BILLNO");
                        cmd3.Parameters.Clear();
                        db.AddInParameter(cmd3, "@BILLNO", DbType.String, item);
                        db.ExecuteNonQuery(cmd3, transaction);
                        // The result is rebuilt for each bill, so it holds the success text after
                        // the loop; any failure goes to the catch instead.
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "更新成功";
                    }                    
                transaction.Commit();
                
            }
                catch (Exception)
                {
                    // A failure on any bill rolls back the whole batch, including the bills
                    // handled earlier in the loop.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "更新错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets SETTLEUSER and CUSTOMERNAME on every ch_fee_settlement row with this BILLNO, with
        /// no settlement mode filter. A bill number with no row changes nothing and still reports
        /// success.
        /// </summary>
        public static DBResult SaveInfo(string BILLNO, string CUSTOMERNAME,string SETTLEUSER) {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction transaction = con.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("update ch_fee_settlement set SETTLEUSER=@SETTLEUSER ,CUSTOMERNAME=@CUSTOMERNAME where BILLNO=@BILLNO");
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@BILLNO", DbType.String, BILLNO);
                    db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, CUSTOMERNAME);
                    db.AddInParameter(cmd, "@SETTLEUSER", DbType.String, SETTLEUSER);
                    db.ExecuteNonQuery(cmd, transaction);
                    
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "更新成功";
                    transaction.Commit();

                }
                catch (Exception)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "更新错误，请重试或联系系统管理员";
                    return result;
                }

            }
            return result;
        }

        /// <summary>
        /// Sets BILLSTATUS 6 in ch_fee_recvapplication, not in ch_fee_settlement, for every bill in
        /// the list, in one transaction. Only each item's BILLNO is used, and a null list commits
        /// nothing and reports success.
        /// </summary>
        public static DBResult AuditBackList(List<ChSettlement> boday) {
           DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction transaction = con.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_recvapplication set BILLSTATUS=6 where BILLNO=@BILLNO");
                        foreach (ChSettlement item in boday)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BILLNO", DbType.String,item.BILLNO);
                            db.ExecuteNonQuery(cmd, transaction);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "完成驳回";
                    transaction.Commit();

                }
                catch (Exception)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "驳回出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            // The success text is set again after the using block; it is the same text set before
            // Commit.
            result.Success = true;
            result.Message = "完成驳回" ;
            return result;
        }

        /// <summary>
        /// 获取访问规则权限
        /// </summary>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            // Builds the SQL fragment that limits rows by the user's visibility range in
            // VW_User_Authority. The fragment uses the unqualified columns CREATEUSER and
            // SETTLEUSER, so it only fits queries over a table that has both, such as
            // ch_fee_settlement in GetDataList.
            string ret = "";
            StringBuilder strSql1 = new StringBuilder();
            strSql1.Append("SELECT ");
            strSql1.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql1.Append("  from VW_User_Authority ");
            // The authority row is always looked up under the fixed name modRecvProcessList, with
            // userid escaped into the literal.
            strSql1.Append("  where [NAME]='modRecvProcessList' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            // Without a matching authority row, both ranges stay "4", the own-bills case below.
            // Only the first row read counts, because the loop breaks after it.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader myReader = db.ExecuteReader(CommandType.Text, strSql1.ToString()))
            {
                while (myReader.Read())
                {
                    visiblerange = Convert.ToString(myReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(myReader["OPERATERANGE"]);
                    break;
                }
                myReader.Close();
            }

            string safeUserid = EscapeSql(userid);
            string safeCompanyid = EscapeSql(companyid);
            // Range 4 and range 3 both give bills the user created or settles. Range 2 adds
            // company and department, range 1 gives bills whose creator or settler is in
            // companyid, and range 0 gives " 1=1 ", every bill. Any other value returns an empty
            // string, which GetDataList treats as no restriction.
            if (visiblerange == "4")
            {
                ret = " ((CREATEUSER='" + safeUserid + "') or (SETTLEUSER='" + safeUserid + "'))";
            }
            else if (visiblerange == "3")
            {
                ret = " ((CREATEUSER='" + safeUserid + "') or (SETTLEUSER='" + safeUserid + "')) ";
            }
            else if (visiblerange == "2")
            {
                // The department name comes from RangeDA.GetDEPTNAME for userid and is escaped
                // like the other values. Each half requires the same user column to satisfy both
                // company and department: a creator in the company but another department fails
                // the first half, yet the row still matches if its settler meets both.
                CalbeRo.EntityDA.RangeDA rangeda = new CalbeRo.EntityDA.RangeDA();
                string orgname = EscapeSql(rangeda.GetDEPTNAME(userid));
                ret = " ((CREATEUSER in (select USERID from user_company where COMPANYID='" + safeCompanyid + "') and CREATEUSER in (select userid from user_baseinfo where DEPTNAME='" + orgname + "')) ";
                ret = ret + " or (SETTLEUSER in (select USERID from user_company where COMPANYID='" + safeCompanyid + "') and SETTLEUSER in (select userid from user_baseinfo where DEPTNAME='" + orgname + "'))) ";
            }
            else if (visiblerange == "1")
            {
                ret =" (CREATEUSER in (select USERID from user_company where COMPANYID='" + safeCompanyid + "') or SETTLEUSER in (select USERID from user_company where COMPANYID='" + safeCompanyid + "'))";
            }
            else if (visiblerange == "0")
            {
                ret = " 1=1 ";
            }
            return ret;
        }
    }
}
