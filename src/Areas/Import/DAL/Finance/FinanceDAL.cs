/*
 * Reads and writes the financing records of the import module: a header in IMPORT_FINANCE, its
 * contract lines in Import_Finance_do, its fee lines in IMPORT_FINANCE_BODY, bank rows in
 * IMPORT_FINANCE_BANK with their settlement lines in Import_Finance_Bankdo, and the charge rows it
 * generates in ch_fee. The list readers build a SELECT, append a caller-supplied WHERE fragment
 * verbatim, and map rows through one shared Set...List helper per model. Most writers open one
 * connection and transaction, reuse prepared commands inside a loop, and on any exception roll
 * back and return a failed DBResult. The ch_fee generators use SqlHelper transactions and rethrow
 * instead. SubmitBankStl chains GetFinanceList and CreateBodyFeeFn into its own settlement run.
 */
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using WebSqlHelper;
using System.Data;
using System.Text;
using CalbeRo.Areas.Import.Models.Finance;

namespace CalbeRo.Areas.Import.DAL.Finance
{
    /// <summary>
    /// Every member is static and each call gets its own Database from DatabaseFactory, so calls
    /// share no in-memory state; they interact only through the tables they read and write.
    /// </summary>
    public class FinanceDAL
    {
        #region 常量
        private const string PARM_FEE_GID = "@gid";
        private const string PARM_FEE_BSNO = "@bsno";
        private const string PARM_FEE_TYPE = "@fee_type";
        private const string PARM_FEE_NAME = "@fee_name";
        private const string PARM_FEE_DESCRIPTION = "@fee_description";
        private const string PARM_FEE_CUSTOMER_TYPE = "@customer_type";
        private const string PARM_FEE_CUSTOMER_NAME = "@customer_name";
        private const string PARM_FEE_UNIT = "@unit";
        private const string PARM_FEE_UNIT_PRICE = "@unit_price";
        private const string PARM_FEE_TAXUNIT_PRICE = "@taxunit_price";
        private const string PARM_FEE_QUANTITY = "@quantity";
        private const string PARM_FEE_AMOUNT = "@amount";
        private const string PARM_FEE_CURRENCY = "@currency";
        private const string PARM_FEE_EXCHANGE_RATE = "@exchange_rate";
        private const string PARM_FEE_REASON = "@reason";
        private const string PARM_FEE_REMARK = "@remark";
        private const string PARM_FEE_COMMISSION_RATE = "@comm_rate";
        private const string PARM_FEE_SETTLEMENT = "@settlement";
        private const string PARM_FEE_INVOICE = "@invoice";
        private const string PARM_FEE_ORDER_AMOUNT = "@order_amount";
        private const string PARM_FEE_ORDER_INVOCE = "@order_invoice";
        private const string PARM_FEE_SUBMIT_DATE = "@submit_date";
        private const string PARM_FEE_AUDIT_OPERATOR = "@audit_operator";
        private const string PARM_FEE_AUDIT_DATE = "@audit_date";
        private const string PARM_FEE_ENTER_OPERATOR = "@enter_operator";
        private const string PARM_FEE_ENTER_DATE = "@enter_date";
        private const string PARM_FEE_DEBITNO = "@debitno";
        private const string PARM_FEE_ISDEBIT = "@is_debit";
        private const string PARM_FEE_ISOPEN = "@is_open";
        private const string PARM_FEE_ISADVANCEPAY = "@is_advance_pay";
        private const string PARM_FEE_SORT = "@sort";
        private const string PARM_FEE_ISINVOICE = "@is_invoice";
        private const string PARM_FEE_STATUS = "@fee_status";
        private const string PARM_FEE_FRT = "@fee_frt";
        private const string PARM_FEE_AUDIT_STATUS = "@audit_status";
        private const string PARM_FEE_AUDIT_WMSOUTBSNO = "@WMSOUTBSNO";
        private const string PARM_FEE_TAXRATE = "@taxrate";
        private const string PARM_FEE_NOTAXAMOUNT = "@notaxamount";
        private const string PARM_FEE_ACCTAXRATE = "@acctaxrate";
        private const string PARM_FEE_LINENUM = "@LINENUM";
        private const string PARM_FEE_MODIFIEDUSER = "@MODIFIEDUSER";
        private const string PARM_FEE_MODIFIEDTIME = "@MODIFIEDTIME";
        private const string PARM_FEE_F_NO = "@F_NO";

        /// <summary>
        /// Parameters bind by name, so the order of the VALUES list does not matter; every
        /// placeholder needs a matching entry in GetInsertParms. The generators fill F_NO with a
        /// fee-line GID, a bank row F_NO or a header F_NO, depending on which one is writing.
        /// </summary>
        private const string SQL_INSERT_FEE = " INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,  EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,   TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,F_NO,SETTLEMENT)  VALUES  (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency,  @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt,  @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@F_NO,@SETTLEMENT)";
        #endregion

        /// <summary>
        /// 获取插入语句参数
        /// </summary>
        /// <returns></returns>
        private static SqlParameter[] GetInsertParms()
        {
            // Returns a new array on every call, so each generated charge can set Value by index
            // without touching another charge's parameters. Callers rely on this exact order: 0
            // GID, 1 BSNO, 2 FEETYPE, 3 FEENAME, 6 CUSTOMERNAME, 7 UNIT, 8 UNITPRICE, 9 QUANTITY,
            // 10 AMOUNT, 11 CURRENCY, 12 EXCHANGERATE, 14 REMARK, 16-17 entry user and time, 20
            // SORT, 21 FEESTATUS, 24 NOTAXAMOUNT, 26 LINENUM, 27 TAXUNITPRICE, 28-29 modified user
            // and time, 30 F_NO, 31 SETTLEMENT. Inserting or moving an entry shifts every index
            // used below.
            SqlParameter[] parms = new SqlParameter[] {
				new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36),
				new SqlParameter(PARM_FEE_BSNO, SqlDbType.VarChar, 60),
				new SqlParameter(PARM_FEE_TYPE, SqlDbType.VarChar, 20),
				new SqlParameter(PARM_FEE_NAME, SqlDbType.VarChar, 100),
				new SqlParameter(PARM_FEE_DESCRIPTION, SqlDbType.VarChar, 100),
				new SqlParameter(PARM_FEE_CUSTOMER_TYPE, SqlDbType.VarChar, 50),
				new SqlParameter(PARM_FEE_CUSTOMER_NAME, SqlDbType.VarChar, 50),
				new SqlParameter(PARM_FEE_UNIT, SqlDbType.VarChar, 20),
				new SqlParameter(PARM_FEE_UNIT_PRICE, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_QUANTITY, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_AMOUNT, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_CURRENCY, SqlDbType.VarChar, 20),
				new SqlParameter(PARM_FEE_EXCHANGE_RATE, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_REASON, SqlDbType.VarChar, 50),
				new SqlParameter(PARM_FEE_REMARK, SqlDbType.VarChar, 100),
				new SqlParameter(PARM_FEE_COMMISSION_RATE, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_ENTER_OPERATOR, SqlDbType.VarChar, 50),
				new SqlParameter(PARM_FEE_ENTER_DATE, SqlDbType.SmallDateTime),
                new SqlParameter(PARM_FEE_ISOPEN, SqlDbType.VarChar, 1),
				new SqlParameter(PARM_FEE_ISADVANCEPAY, SqlDbType.VarChar, 1),
				new SqlParameter(PARM_FEE_SORT, SqlDbType.Int),
				new SqlParameter(PARM_FEE_STATUS, SqlDbType.VarChar, 20),
				new SqlParameter(PARM_FEE_FRT, SqlDbType.VarChar, 20),
                new SqlParameter(PARM_FEE_TAXRATE, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_NOTAXAMOUNT, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_ACCTAXRATE, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_LINENUM, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_TAXUNIT_PRICE, SqlDbType.Decimal, 18),
				new SqlParameter(PARM_FEE_MODIFIEDUSER, SqlDbType.VarChar, 50),
				new SqlParameter(PARM_FEE_MODIFIEDTIME, SqlDbType.DateTime),
				new SqlParameter(PARM_FEE_F_NO, SqlDbType.VarChar, 50),
                 new SqlParameter(PARM_FEE_SETTLEMENT, SqlDbType.Decimal, 18)
                };
            return parms;
        }

        /// <summary>
        /// 将逗号分隔的GID列表转换为参数化的IN子句
        /// </summary>
        private static string BuildGidInClause(string tempGId, List<SqlParameter> parms)
        {
            // A null list becomes one empty item. The clause therefore always has at least one
            // placeholder and matches GId = '' rather than producing an empty IN (), which SQL
            // Server rejects.
            string[] items = (tempGId ?? "").Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Accepts both plain and SQL-quoted lists. An item wrapped in single quotes loses
                // the outer quotes and has doubled quotes collapsed, because the value now travels
                // as a parameter. Example: "'a', 'b''c', d" yields the values a, b'c and d.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                // Placeholders are numbered by position (@gid0, @gid1, ...), so they are unique
                // within one call. The example above returns " GId in (@gid0,@gid1,@gid2)" and
                // adds three parameters to the caller's list, in the same order.
                string name = "@gid" + i;
                names.Add(name);
                parms.Add(new SqlParameter(name, item));
            }
            return " GId in (" + string.Join(",", names.ToArray()) + ")";
        }
          #region 融资列表
        //融资列表
        public static List<Financemb> GetDataList(string strCondition, string sort)
        {
            // Joins each header to its import contract through MAINNO = ContractNo. Because the
            // join is a LEFT JOIN, headers with no matching contract are still listed and their M
            // columns come back NULL.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select F_NO,F_CURRENCY,F_AMOUNT,CUSTOMER,f.REMARK,f.OP,dbo.trimtime(ENTERDATE) ENTERDATE ");
            strSql.Append(" ,dbo.trimdate(STARTDATE) STARTDATE,dbo.trimdate(ENDDATE) ENDDATE   ");
            strSql.Append(" ,DAYS,isnull(BANK_INTEREST_RATE,0) BANK_INTEREST_RATE,isnull(BANK_INTEREST,0) BANK_INTEREST ");
            strSql.Append(" ,isnull(CUST_INTEREST_RATE,0) CUST_INTEREST_RATE,isnull(CUST_INTEREST,0) CUST_INTEREST ");
            strSql.Append(" ,isnull(BANK_EXCHANGERATE,0) BANK_EXCHANGERATE,isnull(CUST_EXCHANGERATE,0) CUST_EXCHANGERATE   ");
            // HTH, seller, company, buyer, BillNo and ArrivalDate are selected, but SetDateList
            // maps only the columns it names, so they do not reach the Financemb objects.
            strSql.Append(" ,MAINNO,F_STATUS,FINANCE_BANK,M.[HTH],M.[seller],M.[company],M.[buyer], M.[BillNo],dbo.trimdate(BANKENDDATE) BANKENDDATE   ");
            // A stored 1900-01-01 is treated as no arrival date and becomes an empty string; any
            // other date is formatted with style 23 as yyyy-mm-dd text.
            strSql.Append(" ,case M.[ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.[ArrivalDate],23) end as ArrivalDate      ");
            // Scalar subqueries resolve display text: the port name from enum type 10 in language
            // 0, the company name and the operator's show name. Each yields NULL when nothing
            // matches, and the mapper turns that into an empty string.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef    ");
            strSql.Append(" ,(select Name from company where gid=M.company) as companyname    ,(select showname from [user] where gid=f.OP) as OPREF  ");
            // Settled amounts default to 0 through ISNULL, so each balance is F_AMOUNT minus what
            // has been settled. For F_AMOUNT 1000 and CUSTSTLAMOUNT 400 the customer balance is
            // 600.
            strSql.Append(" ,isnull(CUSTSTLAMOUNT,0) CUSTSTLAMOUNT,F_AMOUNT-isnull(CUSTSTLAMOUNT,0) AS CUSTBALAMOUNT   ");
            strSql.Append(" ,isnull(BANKSTLAMOUNT,0) BANKSTLAMOUNT,F_AMOUNT-isnull(BANKSTLAMOUNT,0) AS BANKBALAMOUNT    ");
            strSql.Append(" ,dbo.f_financeBank(f.F_NO) BANKNAME   ");
            // The status text comes from the same numbers. With F_AMOUNT 1000: 0 settled gives
            // 未还款, 400 gives 部分归还, and 1000 or more gives 全部归还. A negative settled amount, or a
            // NULL F_AMOUNT with a nonzero settled amount, matches no branch and yields NULL,
            // which is read back as an empty string.
            strSql.Append(" ,case when isnull(CUSTSTLAMOUNT,0)=0 then '未还款' when isnull(CUSTSTLAMOUNT,0)>=F_AMOUNT then '全部归还'  ");
            strSql.Append(" when isnull(CUSTSTLAMOUNT,0)>0 and isnull(CUSTSTLAMOUNT,0)<F_AMOUNT then '部分归还' end CUSTSTLSTATUS   ");
            strSql.Append(" from import_finance f left join [dbo].[Import_main] M on (M.ContractNo=f.MAINNO)  ");
            // strCondition is appended verbatim after WHERE. It must be a complete predicate
            // written against the aliases f and M, for example on f.F_NO.
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetDateList(strSql);
        }
        /// <summary>
        /// Never returns null. With no match it hands back a new empty Financemb, so callers must
        /// test a key such as F_NO to tell a miss from a hit. With several matches only the first
        /// row read is used.
        /// </summary>
        public static Financemb GetData(string condition, string sort)
        {
            List<Financemb> v_op_bills = GetDataList(condition, sort);
            if (v_op_bills.Count > 0)
                return v_op_bills[0];
            else
                return new Financemb();
        }
        /// <summary>
        /// 列表转换
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Financemb> SetDateList(StringBuilder strSql)
        {
            // Shared by GetDataList, GetAddBankFinalList and GetBankStlDetailList. Every query fed
            // to it must alias its columns to exactly these names, even when a column carries
            // other data: the bank lists put bank amounts into the interest-rate and interest
            // fields.
            List<Financemb> List = new List<Financemb>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when a conversion throws partway through
            // the rows. In that case the caller gets the exception and no partial list.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Financemb edt = new Financemb();
                    // Convert.ToString turns DBNull into an empty string, so text fields are never
                    // null after mapping. Numeric and date fields are guarded instead, because
                    // Convert.ToDecimal and Convert.ToDateTime throw on DBNull.
                    edt.F_NO = Convert.ToString(dr["F_NO"]);
                    if (dr["F_AMOUNT"] != DBNull.Value)
                        edt.F_AMOUNT = Convert.ToDecimal(dr["F_AMOUNT"]);
                    edt.F_CURRENCY = Convert.ToString(dr["F_CURRENCY"]);
                    edt.CUSTOMER = Convert.ToString(dr["CUSTOMER"]);
                    edt.REMARK = Convert.ToString(dr["REMARK"]);
                    edt.OP = Convert.ToString(dr["OP"]);
                    edt.OPREF = Convert.ToString(dr["OPREF"]);
                    // ENDDATE in the SELECT list is already text from dbo.trimtime, so it is
                    // copied as a string rather than parsed.
                    edt.ENTERDATE = Convert.ToString(dr["ENTERDATE"]);
                    // Dates are reformatted as yyyy-MM-dd text. A NULL leaves the field at its
                    // default value.
                    if (dr["STARTDATE"] != DBNull.Value)
                        edt.STARTDATE = Convert.ToDateTime(dr["STARTDATE"]).ToString("yyyy-MM-dd");
                    if (dr["ENDDATE"] != DBNull.Value)
                        edt.ENDDATE = Convert.ToDateTime(dr["ENDDATE"]).ToString("yyyy-MM-dd");
                    if (dr["BANKENDDATE"] != DBNull.Value)
                        edt.BANKENDDATE = Convert.ToDateTime(dr["BANKENDDATE"]).ToString("yyyy-MM-dd");
                    // DAYS is converted to Int16, so a stored value above 32767 throws
                    // OverflowException and aborts the whole list.
                    if (dr["DAYS"] != DBNull.Value)
                        edt.DAYS = Convert.ToInt16(dr["DAYS"]);
                    // Rates, interest and exchange rates are kept as strings. In GetDataList,
                    // ISNULL turns missing values into 0 rather than empty text. Later methods
                    // read some of these strings back with Convert.ToDecimal, which throws on
                    // empty text.
                    edt.BANK_INTEREST_RATE = Convert.ToString(dr["BANK_INTEREST_RATE"]);
                    edt.BANK_INTEREST = Convert.ToString(dr["BANK_INTEREST"]);
                    edt.CUST_INTEREST_RATE = Convert.ToString(dr["CUST_INTEREST_RATE"]);
                    edt.CUST_INTEREST = Convert.ToString(dr["CUST_INTEREST"]);
                    edt.BANK_EXCHANGERATE = Convert.ToString(dr["BANK_EXCHANGERATE"]);
                    edt.CUST_EXCHANGERATE = Convert.ToString(dr["CUST_EXCHANGERATE"]);
                    edt.MAINNO = Convert.ToString(dr["MAINNO"]);
                    edt.F_STATUS = Convert.ToString(dr["F_STATUS"]);
                    edt.FINANCE_BANK = Convert.ToString(dr["FINANCE_BANK"]);
                    // Settled and balance amounts keep their default when NULL. GetDataList cannot
                    // return NULL here because of ISNULL. The bank lists select CUSTSTLAMOUNT
                    // without ISNULL, so a NULL there leaves both it and its balance unset.
                    if (dr["CUSTSTLAMOUNT"] != DBNull.Value)
                        edt.CUSTSTLAMOUNT = Convert.ToDecimal(dr["CUSTSTLAMOUNT"]);
                    if (dr["BANKSTLAMOUNT"] != DBNull.Value)
                        edt.BANKSTLAMOUNT = Convert.ToDecimal(dr["BANKSTLAMOUNT"]);
                    if (dr["CUSTBALAMOUNT"] != DBNull.Value)
                        edt.CUSTBALAMOUNT = Convert.ToDecimal(dr["CUSTBALAMOUNT"]);
                    if (dr["BANKBALAMOUNT"] != DBNull.Value)
                        edt.BANKBALAMOUNT = Convert.ToDecimal(dr["BANKBALAMOUNT"]);
                    edt.BANKNAME = Convert.ToString(dr["BANKNAME"]);
                    edt.CUSTSTLSTATUS = Convert.ToString(dr["CUSTSTLSTATUS"]);
                    List.Add(edt);
                }
                dr.Close();
            }
            return List;
        }
        
        #endregion
        #region 融资费用
        //费用列表
        public static List<FinanceBodymb> GetFinanceList(string strCondition, string sort)
        {
            // Lists fee lines of IMPORT_FINANCE_BODY under alias b. ISFEEREF shows 锁定 when ISFEE
            // is 1 and 未锁定 otherwise; that is the same flag SaveBody(isfee) and SubmitBankStl set
            // to 1.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,F_NO,F_AMOUNT,F_CURRENCY,CUSTOMER,ISFEE,F_TYPE, ");
            strSql.Append(" ENDDATE,[DAYS],EXCHANGERATE,INTEREST_RATE,INTEREST,INTERESTUSD,REMARK,");
            strSql.Append(" RMBVALUE,HANDFEE,TELXFEE,OTFEE,RMBAMOUNT,FINEFEE,TTLAMOUNTRMB");
            // ENTERDATE is returned as text from dbo.trimtime. The operator name comes from a
            // scalar subquery on [user], which is NULL when no user matches.
            strSql.Append(" ,BANKID,OP,dbo.trimtime(ENTERDATE) ENTERDATE,(select showname from [user] where gid=b.OP) as OPREF  ");
            strSql.Append(",(CASE ISFEE WHEN 1 THEN '锁定' else '未锁定' end) as ISFEEREF  ");
            // CUSTNO is taken from v_op_bill by the line's BSNO. The subquery returns NULL when
            // there is no matching bill, and the mapper turns that into an empty string.
            strSql.Append(",b.BSNO,(select CUSTNO from v_op_bill where bsno=b.bsno) CUSTNO ");
            strSql.Append(" FROM IMPORT_FINANCE_BODY b");
            // strCondition must be a predicate on alias b. SubmitBankStl passes BANKID='...' here,
            // with single quotes in the value doubled.
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFinanceBodyList(strSql);
        }
        /// <summary>
        /// Same first-row-or-new-object behaviour as GetData: never null, and only the first
        /// matching line is used.
        /// </summary>
        public static FinanceBodymb GetFinanceData(string condition, string sort)
        {
            List<FinanceBodymb> List = GetFinanceList(condition, sort);
            if (List.Count > 0)
                return List[0];
            else
                return new FinanceBodymb();
        }
        /// <summary>
        /// 列表转换
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<FinanceBodymb> SetFinanceBodyList(StringBuilder strSql)
        {
            // Maps every column GetFinanceList selects, including the lookups OPREF, ISFEEREF and
            // CUSTNO, so a query passed in must provide all of them.
            List<FinanceBodymb> List = new List<FinanceBodymb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    FinanceBodymb edt = new FinanceBodymb();
                    // GID is the key that SaveBody updates by, that SubmitBankStl locks by, and
                    // that CreateBodyFeeFn writes into ch_fee.F_NO.
                    edt.GID = Convert.ToString(dr["GID"]);
                    edt.F_NO = Convert.ToString(dr["F_NO"]);
                    if (dr["F_AMOUNT"] != DBNull.Value)
                        edt.F_AMOUNT = Convert.ToDecimal(dr["F_AMOUNT"]);
                    edt.F_CURRENCY = Convert.ToString(dr["F_CURRENCY"]);
                    edt.CUSTOMER = Convert.ToString(dr["CUSTOMER"]);
                    // ISFEE stays a string. SubmitBankStl compares it with "1" to decide whether a
                    // line's charges must be rebuilt.
                    edt.ISFEE = Convert.ToString(dr["ISFEE"]);
                    edt.ISFEEREF = Convert.ToString(dr["ISFEEREF"]);
                    edt.F_TYPE = Convert.ToString(dr["F_TYPE"]);
                    // ENDDATE is converted without a DBNull check, so every row read must have an
                    // end date. A NULL makes Convert.ToDateTime throw and the caller gets no list
                    // at all.
                    edt.ENDDATE = Convert.ToDateTime(dr["ENDDATE"]).ToString("yyyy-MM-dd");
                    // DAYS is read as Int32 here, unlike the Int16 used for the header list.
                    if (dr["DAYS"] != DBNull.Value)
                        edt.DAYS = Convert.ToInt32(dr["DAYS"]);
                    if (dr["EXCHANGERATE"] != DBNull.Value)
                        edt.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["INTEREST_RATE"] != DBNull.Value)
                        edt.INTEREST_RATE = Convert.ToDecimal(dr["INTEREST_RATE"]);
                    if (dr["INTEREST"] != DBNull.Value)
                        edt.INTEREST = Convert.ToDecimal(dr["INTEREST"]);
                    if (dr["INTERESTUSD"] != DBNull.Value)
                        edt.INTERESTUSD = Convert.ToDecimal(dr["INTERESTUSD"]);
                    edt.REMARK = Convert.ToString(dr["REMARK"]);

                    // RMBVALUE and the fee amounts below decide which charge rows CreateBodyFeeFn
                    // writes; a NULL leaves the field at its default value.
                    if (dr["RMBVALUE"] != DBNull.Value)
                        edt.RMBVALUE = Convert.ToDecimal(dr["RMBVALUE"]);
                    if (dr["HANDFEE"] != DBNull.Value)
                        edt.HANDFEE = Convert.ToDecimal(dr["HANDFEE"]);
                    if (dr["TELXFEE"] != DBNull.Value)
                        edt.TELXFEE = Convert.ToDecimal(dr["TELXFEE"]);
                    if (dr["OTFEE"] != DBNull.Value)
                        edt.OTFEE = Convert.ToDecimal(dr["OTFEE"]);
                    if (dr["RMBAMOUNT"] != DBNull.Value)
                        edt.RMBAMOUNT = Convert.ToDecimal(dr["RMBAMOUNT"]);
                    if (dr["FINEFEE"] != DBNull.Value)
                        edt.FINEFEE = Convert.ToDecimal(dr["FINEFEE"]);
                    if (dr["TTLAMOUNTRMB"] != DBNull.Value)
                        edt.TTLAMOUNTRMB = Convert.ToDecimal(dr["TTLAMOUNTRMB"]);
                    // BANKID links the line to an IMPORT_FINANCE_BANK row by that row's GID. The
                    // settlement queries sum INTERESTUSD over it, and SubmitBankStl loads lines by
                    // it.
                    edt.BANKID = Convert.ToString(dr["BANKID"]);
                    edt.OP = Convert.ToString(dr["OP"]);
                    edt.OPREF = Convert.ToString(dr["OPREF"]);
                    edt.ENTERDATE = Convert.ToString(dr["ENTERDATE"]);
                    edt.BSNO = Convert.ToString(dr["BSNO"]);
                    edt.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    
                    List.Add(edt);
                }
                dr.Close();
            }
            return List;
        }

        //保存费用
        public static DBResult SaveBody(string F_NO, List<FinanceBodymb> bodyList, bool isfee)
        {
            // Saves fee lines for one financing in a single transaction, so any failure undoes
            // every line already written in this call.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every line. Clearing Parameters
                    // before each line is what stops a previous line's values from being added
                    // twice.
                    System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"insert into IMPORT_FINANCE_BODY (GID,F_NO,F_AMOUNT,F_CURRENCY,CUSTOMER,ISFEE,F_TYPE,ENDDATE,DAYS,EXCHANGERATE,INTEREST_RATE
                              ,INTEREST,INTERESTUSD,REMARK,RMBVALUE,HANDFEE,TELXFEE,OTFEE,RMBAMOUNT,FINEFEE,TTLAMOUNTRMB,BANKID,BSNO) 
                                   values (@GID,@F_NO,@F_AMOUNT,@F_CURRENCY,@CUSTOMER,@ISFEE,@F_TYPE,@ENDDATE,@DAYS,@EXCHANGERATE,@INTEREST_RATE
                              ,@INTEREST,@INTERESTUSD,@REMARK,@RMBVALUE,@HANDFEE,@TELXFEE,@OTFEE,@RMBAMOUNT,@FINEFEE,@TTLAMOUNTRMB,@BANKID,@BSNO) ");
                    System.Data.Common.DbCommand cmdUpdate = db.GetSqlStringCommand(@"update IMPORT_FINANCE_BODY set F_AMOUNT=@F_AMOUNT,F_CURRENCY=@F_CURRENCY,CUSTOMER=@CUSTOMER,ISFEE=@ISFEE,F_TYPE=@F_TYPE,ENDDATE=@ENDDATE 
                               ,DAYS=@DAYS,EXCHANGERATE=@EXCHANGERATE,INTEREST_RATE=@INTEREST_RATE,INTEREST=@INTEREST,INTERESTUSD=@INTERESTUSD,REMARK=@REMARK,RMBVALUE=@RMBVALUE,
                              HANDFEE=@HANDFEE,TELXFEE=@TELXFEE,OTFEE=@OTFEE,RMBAMOUNT=@RMBAMOUNT,FINEFEE=@FINEFEE,TTLAMOUNTRMB=@TTLAMOUNTRMB,BANKID=@BANKID,BSNO=@BSNO where GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (FinanceBodymb enumValue in bodyList)
                        {
                            // A line whose F_NO is "*" or empty is new and is inserted with its
                            // own GID under the F_NO argument. Any other line, including one whose
                            // F_NO is null, is updated by GID and keeps its stored F_NO.
                            if (enumValue.F_NO == "*" || enumValue.F_NO == "")
                            {
                                cmdInsert.Parameters.Clear();
                                db.AddInParameter(cmdInsert, "@GID", DbType.String, enumValue.GID);
                                // The stored F_NO comes from the method argument, not from the
                                // line, which only carries the "*" or empty marker.
                                db.AddInParameter(cmdInsert, PARM_FEE_F_NO, DbType.String, F_NO);
                                db.AddInParameter(cmdInsert, "@F_AMOUNT", DbType.Decimal, enumValue.F_AMOUNT);
                                db.AddInParameter(cmdInsert, "@F_CURRENCY", DbType.String, enumValue.F_CURRENCY);
                                db.AddInParameter(cmdInsert, "@CUSTOMER", DbType.String, enumValue.CUSTOMER);
                                // With isfee true, every saved line is written as locked ("1");
                                // otherwise the line's own ISFEE value is kept.
                                if (isfee)
                                    db.AddInParameter(cmdInsert, "@ISFEE", DbType.String, "1");
                                else
                                    db.AddInParameter(cmdInsert, "@ISFEE", DbType.String, enumValue.ISFEE);
                                db.AddInParameter(cmdInsert, "@F_TYPE", DbType.String, enumValue.F_TYPE);
                                // ENDDATE is passed as the string held by the model, so the
                                // database converts the text when it stores it.
                                db.AddInParameter(cmdInsert, "@ENDDATE", DbType.String, enumValue.ENDDATE);
                                db.AddInParameter(cmdInsert, "@DAYS", DbType.Int16, enumValue.DAYS);
                                db.AddInParameter(cmdInsert, "@EXCHANGERATE", DbType.Decimal, enumValue.EXCHANGERATE);
                                db.AddInParameter(cmdInsert, "@INTEREST_RATE", DbType.Decimal, enumValue.INTEREST_RATE);
                                db.AddInParameter(cmdInsert, "@INTEREST", DbType.Decimal, enumValue.INTEREST);
                                db.AddInParameter(cmdInsert, "@INTERESTUSD", DbType.Decimal, enumValue.INTERESTUSD);
                                db.AddInParameter(cmdInsert, "@REMARK", DbType.String, enumValue.REMARK);
                                db.AddInParameter(cmdInsert, "@RMBVALUE", DbType.Decimal, enumValue.RMBVALUE);
                                db.AddInParameter(cmdInsert, "@HANDFEE", DbType.Decimal, enumValue.HANDFEE);
                                db.AddInParameter(cmdInsert, "@OTFEE", DbType.Decimal, enumValue.OTFEE);
                                db.AddInParameter(cmdInsert, "@TELXFEE", DbType.Decimal, enumValue.TELXFEE);
                                db.AddInParameter(cmdInsert, "@RMBAMOUNT", DbType.Decimal, enumValue.RMBAMOUNT);
                                db.AddInParameter(cmdInsert, "@FINEFEE", DbType.Decimal, enumValue.FINEFEE);
                                db.AddInParameter(cmdInsert, "@TTLAMOUNTRMB", DbType.Decimal, enumValue.TTLAMOUNTRMB);
                                db.AddInParameter(cmdInsert, "@BANKID", DbType.String, enumValue.BANKID);
                                db.AddInParameter(cmdInsert, "@BSNO", DbType.String, enumValue.BSNO);
                                // Runs on trans, so nothing this call writes is visible to other
                                // connections until Commit.
                                db.ExecuteNonQuery(cmdInsert, trans);
                            }
                            else
                            {
                                cmdUpdate.Parameters.Clear();
                                // The update sets every column except GID and F_NO, so an existing
                                // line cannot be moved to another financing through this method.
                                db.AddInParameter(cmdUpdate, "@GID", DbType.String, enumValue.GID);
                                db.AddInParameter(cmdUpdate, "@F_AMOUNT", DbType.Decimal, enumValue.F_AMOUNT);
                                db.AddInParameter(cmdUpdate, "@F_CURRENCY", DbType.String, enumValue.F_CURRENCY);
                                db.AddInParameter(cmdUpdate, "@CUSTOMER", DbType.String, enumValue.CUSTOMER);
                                if(isfee)
                                    db.AddInParameter(cmdUpdate, "@ISFEE", DbType.String, "1");
                                else
                                    db.AddInParameter(cmdUpdate, "@ISFEE", DbType.String, enumValue.ISFEE);
                                db.AddInParameter(cmdUpdate, "@F_TYPE", DbType.String, enumValue.F_TYPE);
                                db.AddInParameter(cmdUpdate, "@ENDDATE", DbType.String, enumValue.ENDDATE);
                                db.AddInParameter(cmdUpdate, "@DAYS", DbType.Int16, enumValue.DAYS);
                                db.AddInParameter(cmdUpdate, "@EXCHANGERATE", DbType.Decimal, enumValue.EXCHANGERATE);
                                db.AddInParameter(cmdUpdate, "@INTEREST_RATE", DbType.Decimal, enumValue.INTEREST_RATE);
                                db.AddInParameter(cmdUpdate, "@INTEREST", DbType.Decimal, enumValue.INTEREST);
                                db.AddInParameter(cmdUpdate, "@INTERESTUSD", DbType.Decimal, enumValue.INTERESTUSD);
                                db.AddInParameter(cmdUpdate, "@REMARK", DbType.String, enumValue.REMARK);
                                db.AddInParameter(cmdUpdate, "@RMBVALUE", DbType.Decimal, enumValue.RMBVALUE);
                                db.AddInParameter(cmdUpdate, "@HANDFEE", DbType.Decimal, enumValue.HANDFEE);
                                db.AddInParameter(cmdUpdate, "@OTFEE", DbType.Decimal, enumValue.OTFEE);
                                db.AddInParameter(cmdUpdate, "@TELXFEE", DbType.Decimal, enumValue.TELXFEE);
                                db.AddInParameter(cmdUpdate, "@RMBAMOUNT", DbType.Decimal, enumValue.RMBAMOUNT);
                                db.AddInParameter(cmdUpdate, "@FINEFEE", DbType.Decimal, enumValue.FINEFEE);
                                db.AddInParameter(cmdUpdate, "@TTLAMOUNTRMB", DbType.Decimal, enumValue.TTLAMOUNTRMB);
                                db.AddInParameter(cmdUpdate, "@BANKID", DbType.String, enumValue.BANKID);
                                db.AddInParameter(cmdUpdate, "@BSNO", DbType.String, enumValue.BSNO);
                                db.ExecuteNonQuery(cmdUpdate, trans);
                            }
                        }
                    }
                    // Commit runs only after every line has succeeded. A null bodyList still
                    // commits an empty transaction and reports success.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the exception text goes into the message and the method returns
                    // early. The using block still closes the connection.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误," + ex.Message + ",请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        //生成费用
        public static int CreateBodyFee(string F_NO, List<FinanceBodymb> bodyList, string USERID)
        {
            // Each line goes through CreateBodyFeeFn, which uses its own transaction. If a later
            // line throws, earlier lines' charges stay committed and the exception reaches the
            // caller. On success the return value is the last line's result, or 0 when the list is
            // null or empty.
            int ret = 0;
            if (bodyList != null)
            {
                foreach (FinanceBodymb enumValue in bodyList)
                {            
                    ret=CreateBodyFeeFn(F_NO, enumValue, USERID);
                }
            }
            return ret;
        }

        /// <summary>
        /// Turns one fee line into ch_fee charge rows, one per nonzero component, inside one
        /// SqlHelper transaction. Every row gets a new GUID, BSNO = the F_NO argument, ch_fee F_NO
        /// = the line's GID, FEETYPE = the line's F_TYPE, quantity 1, unit and tax-unit price equal
        /// to the amount, fee status 0 and the line's customer. Returns 1 after commit. On failure
        /// it rolls back and rethrows.
        /// </summary>
        public static int CreateBodyFeeFn(string F_NO,FinanceBodymb enumValue,string USERID)
        {
            int result = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] _paramFeeGID = { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36) };
                    // Principal row when an RMB value is present. The row keeps the line currency
                    // and the line's exchange rate, and writes the RMB amount into REMARK;
                    // RMBAMOUNT 6500 gives "6500RMB".
                    if (enumValue.RMBVALUE != 0)
                    {
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "融资本金";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.F_AMOUNT;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.F_AMOUNT;
                        _paramFee[11].Value = enumValue.F_CURRENCY;
                        _paramFee[12].Value = enumValue.EXCHANGERATE;
                        _paramFee[13].Value = "";
                        // REMARK is filled by string concatenation, so it uses the decimal's
                        // default text form followed by RMB.
                        _paramFee[14].Value = enumValue.RMBAMOUNT + "RMB";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        // ENTERDATE receives a DateTime into a SmallDateTime parameter, which is
                        // stored to the minute. MODIFIEDTIME receives DateTime.Now as text.
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.F_AMOUNT;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.F_AMOUNT;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        // ch_fee.F_NO holds the fee line's GID. SubmitBankStl deletes and rebuilds
                        // charges by that value.
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }
                    else if (enumValue.RMBVALUE==0 && enumValue.F_AMOUNT!=0)
                    {

                        // With no RMB value but a nonzero amount, the principal row is written at
                        // exchange rate 1 with an empty remark. When both RMBVALUE and F_AMOUNT
                        // are 0, no principal row is written.
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "融资本金";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.F_AMOUNT;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.F_AMOUNT;
                        _paramFee[11].Value = enumValue.F_CURRENCY;
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.F_AMOUNT;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.F_AMOUNT;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }
                    // Interest row. RMB interest takes priority: only when INTEREST is 0 is
                    // INTERESTUSD used, and then in the line currency. Example: INTEREST 0 with
                    // INTERESTUSD 12 gives one interest row of 12 in F_CURRENCY.
                    if (enumValue.INTEREST != 0)
                    {
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "融资利息";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.INTEREST;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.INTEREST;
                        _paramFee[11].Value ="RMB";
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.INTEREST;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.INTEREST;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }
                    else if(enumValue.INTEREST==0 && enumValue.INTERESTUSD!=0)
                    {
                        // USD interest row at exchange rate 1 in the line currency; it is written
                        // only when INTEREST is 0, so a line never gets both interest rows.
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "融资利息";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.INTERESTUSD;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.INTERESTUSD;
                        _paramFee[11].Value = enumValue.F_CURRENCY;
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.INTERESTUSD;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.INTERESTUSD;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }
                    // The handling, telex, penalty and other fees each add an RMB row at rate 1
                    // when nonzero. A line with RMBVALUE 0, F_AMOUNT 1000, INTERESTUSD 12 and
                    // HANDFEE 5 therefore yields three rows.
                    if (enumValue.HANDFEE != 0)
                    {
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "手续费";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.HANDFEE;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.HANDFEE;
                        _paramFee[11].Value = "RMB";
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.HANDFEE;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.HANDFEE;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }
                    // Telex fee row, using the same layout as the handling fee.
                    if (enumValue.TELXFEE != 0)
                    {
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "电报费";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.TELXFEE;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.TELXFEE;
                        _paramFee[11].Value = "RMB";
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.TELXFEE;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.TELXFEE;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    
                        
                    }
                    // Penalty interest row, using the same layout as the handling fee.
                    if (enumValue.FINEFEE != 0)
                    {
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "罚息";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.FINEFEE;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.FINEFEE;
                        _paramFee[11].Value = "RMB";
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.FINEFEE;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.FINEFEE;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }  
                    // Other-fee row, using the same layout as the handling fee.
                    if (enumValue.OTFEE != 0)
                    {
                        SqlParameter[] _paramFee;
                        _paramFee = GetInsertParms();
                        _paramFee[0].Value = Guid.NewGuid().ToString();
                        _paramFee[1].Value = F_NO;
                        _paramFee[2].Value = enumValue.F_TYPE;
                        _paramFee[3].Value = "其他费用";
                        _paramFee[4].Value = "";
                        _paramFee[5].Value = "";
                        _paramFee[6].Value = enumValue.CUSTOMER;
                        _paramFee[7].Value = "票";
                        _paramFee[8].Value = enumValue.OTFEE;
                        _paramFee[9].Value = 1;
                        _paramFee[10].Value = enumValue.OTFEE;
                        _paramFee[11].Value = "RMB";
                        _paramFee[12].Value = 1;
                        _paramFee[13].Value = "";
                        _paramFee[14].Value = "";
                        _paramFee[15].Value = "0";
                        _paramFee[16].Value = USERID;
                        _paramFee[17].Value = DateTime.Now;
                        _paramFee[18].Value = "0";
                        _paramFee[19].Value = "0";
                        _paramFee[20].Value = 1;
                        _paramFee[21].Value = 0;
                        _paramFee[22].Value = "";
                        _paramFee[23].Value = 0;
                        _paramFee[24].Value = enumValue.OTFEE;
                        _paramFee[25].Value = 0;
                        _paramFee[26].Value = 1;
                        _paramFee[27].Value = enumValue.OTFEE;
                        _paramFee[28].Value = USERID;
                        _paramFee[29].Value = DateTime.Now.ToString();
                        _paramFee[30].Value = enumValue.GID;
                        _paramFee[31].Value = 0;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    }
                    // Commits only after all component rows succeed, so a line never keeps a
                    // partial set of charges.
                    trans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Rolls back every charge written for this line and rethrows. The finally
                    // block still asks SqlHelper to close its connection.
                    trans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    //关闭连接 
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        //删除费用
        public static int DeleteBody(string tempGId)
        {
            // Deletes every IMPORT_FINANCE_BODY row whose GID appears in the comma-separated list,
            // as one statement in one transaction. The ch_fee rows generated from those lines are
            // not touched here.
            int result = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder strSql = new StringBuilder();
                    List<SqlParameter> gidParms = new List<SqlParameter>();
                    strSql.Append("Delete from IMPORT_FINANCE_BODY where  ");
                    // BuildGidInClause adds a parameter to gidParms for each placeholder it
                    // writes, so the array passed to ExecuteNonQuery always matches the clause.
                    strSql.Append(BuildGidInClause(tempGId, gidParms));
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), gidParms.ToArray());
                    trans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    //关闭连接 
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
       #endregion
        #region 新建融资明细
        //列表
        public static List<FinanceTradeBody> GetBodyList(string condition)
        {
            // Lists contract lines already attached to a financing. Contract details come from
            // IMPORT_Main and the currency from the header. W_AMOUNT is the stored line amount and
            // S_AMOUNT is always 0.
            StringBuilder strSql=new StringBuilder();
          strSql.Append(" select c.GID,c.CUSTOMERNAME CUSTOMER,M.ID,M.contractno,c.F_NO,M.HTH,M.billno,M.BUYER,M.seller,ARRIVALDATE  ");
			strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef  ");
			strSql.Append(" ,(select NAME from [COMPANY] where GID=M.COMPANY) as COMPANYNAME  ");
			strSql.Append(" ,c.AMOUNT as W_AMOUNT   ");
			strSql.Append(" ,0 as S_AMOUNT   ");
            strSql.Append(" ,f.F_CURRENCY CURRENCY   ");
			strSql.Append("  from Import_Finance_do c left join IMPORT_Main M ON M.contractno=c.contractno ");
            strSql.Append("  left join Import_Finance f ON f.F_NO=c.F_NO ");
            // WHERE 1=1 lets the optional condition be appended with AND without checking whether
            // it is the first predicate.
            strSql.Append(" where 1=1 ");
            if (!String.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            return SetBodyAddList(strSql);
        }
        public static List<FinanceTradeBody> GetBodyAddList(string condition)
        {
            // Candidate contracts for a financing: ch_fee rows of type 1 in status 10, summed per
            // customer, contract and currency. GID and F_NO come back empty to mark the rows as
            // not yet attached. AddBill moves those fees to status 11, which removes the contract
            // from this list.
            StringBuilder strSql=new StringBuilder();
            strSql.Append(" select '' GID, c.CUSTOMERNAME as CUSTOMER,M.ID,M.contractno,'' F_NO,M.HTH,M.billno,M.BUYER,M.seller,M.ARRIVALDATE  ");
			strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef  ");
			strSql.Append(" ,sum(c.amount) as W_AMOUNT   ");
			strSql.Append(" ,c.CURRENCY   ");
			strSql.Append(" ,(select NAME from [COMPANY] where GID=m.COMPANY) as COMPANYNAME  ");
			strSql.Append("  from ch_fee c left join IMPORT_Main M ON M.contractno=c.BSNO ");
			strSql.Append(" where c.FEETYPE=1 AND c.FEESTATUS in (10)  ");
            if (!String.IsNullOrEmpty(condition))
            {
                // The condition is added before GROUP BY, so it filters individual fee rows before
                // summing. It can use aliases c and M but not aggregates.
                strSql.Append(" and " + condition);
            }
            strSql.Append(" group by c.CUSTOMERNAME,M.ID,M.contractno,M.HTH,M.billno,M.BUYER,M.seller,M.port,M.COMPANY,M.ARRIVALDATE,c.CURRENCY  ");
            return SetBodyAddList(strSql);
        }
        private static List<FinanceTradeBody> SetBodyAddList(StringBuilder strSql)
        {
            // Shared mapper for GetBodyList and GetBodyAddList, so both queries must supply every
            // column read here, including CURRENCY and ARRIVALDATE.
            Database db = DatabaseFactory.CreateDatabase();
            List<FinanceTradeBody> List = new List<FinanceTradeBody>();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    FinanceTradeBody financebody = new FinanceTradeBody();
                    financebody.GID = Convert.ToString(dr["GID"]);
                    financebody.F_NO = Convert.ToString(dr["F_NO"]);
                    financebody.CUSTOMER = Convert.ToString(dr["CUSTOMER"]);
                    financebody.CONTRACTNO = Convert.ToString(dr["CONTRACTNO"]);
                    financebody.HTH = Convert.ToString(dr["HTH"]);
                    financebody.SELLER = Convert.ToString(dr["SELLER"]);
                    financebody.BUYER = Convert.ToString(dr["BUYER"]);
                    financebody.BILLNO = Convert.ToString(dr["BILLNO"]);
                    financebody.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    financebody.PORTREF = Convert.ToString(dr["PORTREF"]);
                    financebody.CURR = Convert.ToString(dr["CURRENCY"]);
                    // ARRIVALDATE is reformatted to yyyy-MM-dd text. In these queries the
                    // 1900-01-01 value is not blanked out, so it appears as a real date.
                    if (dr["ARRIVALDATE"] != DBNull.Value)
                        financebody.ARRIVALDATE = Convert.ToDateTime(dr["ARRIVALDATE"]).ToString("yyyy-MM-dd");
                    if (dr["W_AMOUNT"] != DBNull.Value)
                        financebody.W_AMOUNT = Convert.ToDecimal(dr["W_AMOUNT"]);
                    // R_AMOUNT starts equal to W_AMOUNT. AddBill stores and sums R_AMOUNT, not
                    // W_AMOUNT, so any change a caller makes to R_AMOUNT is the amount that gets
                    // recorded.
                    if (dr["W_AMOUNT"] != DBNull.Value)
                        financebody.R_AMOUNT = Convert.ToDecimal(dr["W_AMOUNT"]);

                    List.Add(financebody);
                }
                dr.Close();
            }
            return List;
        }
        //添加明细
        public static DBResult AddBill(string billno, List<FinanceTradeBody> bodylist)
        {
            // Attaches contracts to financing billno in one transaction. For each contract it
            // inserts an Import_Finance_do line and takes over the contract's status-10 charges.
            // After the loop it adds the total to the header amount.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    // Three commands are prepared once and reused: the line insert, the header
                    // amount update and the fee status change.
                    System.Data.Common.DbCommand cmddo = db.GetSqlStringCommand(@"insert into Import_Finance_do (GID,F_NO,CONTRACTNO,CUSTOMERNAME,AMOUNT,DOAMOUNT) 
                                   values (@GID,@F_NO,@CONTRACTNO,@CUSTOMERNAME,@AMOUNT,@DOAMOUNT) ");
                    System.Data.Common.DbCommand cmdsetamt = db.GetSqlStringCommand(@"UPDATE IMPORT_FINANCE SET F_AMOUNT=ISNULL(F_AMOUNT,0)+@F_AMOUNT WHERE F_NO=@F_NO ");
                     System.Data.Common.DbCommand cmdfee = db.GetSqlStringCommand(@"update ch_fee set FEESTATUS=11,F_NO=@F_NO where BSNO=@CONTRACTNO AND FEESTATUS=10 ");
                    decimal famou = 0;
                    if (bodylist != null)
                    {
                        foreach (FinanceTradeBody enumValue in bodylist)
                        {
                            cmddo.Parameters.Clear();
                            // Each line gets a fresh GUID, and DOAMOUNT starts at 0.
                            db.AddInParameter(cmddo, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmddo, PARM_FEE_F_NO, DbType.String, billno);
                            db.AddInParameter(cmddo, "@CONTRACTNO", DbType.String, enumValue.CONTRACTNO);
                            db.AddInParameter(cmddo, "@CUSTOMERNAME", DbType.String, enumValue.CUSTOMER);
                            db.AddInParameter(cmddo, "@AMOUNT", DbType.Decimal, enumValue.R_AMOUNT);
                            db.AddInParameter(cmddo, "@DOAMOUNT", DbType.Decimal, 0);
                            db.ExecuteNonQuery(cmddo, trans);
                            // Running total for the header. Lines of 300 and 200 raise F_AMOUNT by
                            // 500.
                            famou = famou + enumValue.R_AMOUNT;

                            // Moves the contract's charges from status 10 to 11 and stamps them
                            // with billno. Rows in any other status are left as they are.
                            cmdfee.Parameters.Clear();
                            db.AddInParameter(cmdfee, "@CONTRACTNO", DbType.String, enumValue.CONTRACTNO);
                            db.AddInParameter(cmdfee, PARM_FEE_F_NO, DbType.String, billno);
                            db.ExecuteNonQuery(cmdfee, trans);
                        }
                    }
                    // The header update runs once, after the loop. ISNULL lets a header whose
                    // F_AMOUNT is NULL start from 0. With a null or empty list the update still
                    // runs with 0 and leaves the amount unchanged.
                    cmdsetamt.Parameters.Clear();
                    db.AddInParameter(cmdsetamt, PARM_FEE_F_NO, DbType.String, billno);
                    db.AddInParameter(cmdsetamt, "@F_AMOUNT", DbType.Decimal, famou);
                    db.ExecuteNonQuery(cmdsetamt, trans);
                    result=new DBResult();
                    result.Success=true;
                    result.Message = "成功";
                  
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure undoes the lines, the charge status changes and the header
                    // amount together.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
                
            }
            result.Success = true;
            result.Message = "保存成功";

            return result;

        }
        //减少明细
        public static DBResult DelBill(string billno, List<FinanceTradeBody> bodylist)
        {
            // Reverses AddBill for the given lines. It deletes each Import_Finance_do row by GID,
            // returns the contract's charges under billno to status 10, and subtracts the lines'
            // W_AMOUNT from the header.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmddo = db.GetSqlStringCommand(@"delete from Import_Finance_do where GID=@GID ");
                    System.Data.Common.DbCommand cmdsetamt = db.GetSqlStringCommand(@"UPDATE IMPORT_FINANCE SET F_AMOUNT=ISNULL(F_AMOUNT,0)-@F_AMOUNT WHERE F_NO=@F_NO ");
                    System.Data.Common.DbCommand cmdfee = db.GetSqlStringCommand(@"update ch_fee set FEESTATUS=10 where F_NO=@F_NO and BSNO=@CONTRACTNO ");
                    decimal famou = 0;
                    if (bodylist != null)
                    {
                        foreach (FinanceTradeBody enumValue in bodylist)
                        {
                            cmddo.Parameters.Clear();
                            db.AddInParameter(cmddo, "@GID", DbType.String, enumValue.GID);
                            db.ExecuteNonQuery(cmddo, trans);
                            // Uses W_AMOUNT, which GetBodyList fills from the stored line amount.
                            // For lines read through GetBodyList, removing a 300 line lowers
                            // F_AMOUNT by exactly 300.
                            famou = famou + enumValue.W_AMOUNT;

                            // The charges keep billno in F_NO and only their status returns to 10.
                            // That is enough for GetBodyAddList to offer the contract again.
                            cmdfee.Parameters.Clear();
                            db.AddInParameter(cmdfee, "@CONTRACTNO", DbType.String, enumValue.CONTRACTNO);
                            db.AddInParameter(cmdfee, PARM_FEE_F_NO, DbType.String, billno);
                            db.ExecuteNonQuery(cmdfee, trans);
                        }
                    }
                    // The header is reduced once by the total, on the same transaction as the
                    // deletions, so the amount and the lines change together or not at all.
                    cmdsetamt.Parameters.Clear();
                    db.AddInParameter(cmdsetamt, PARM_FEE_F_NO, DbType.String, billno);
                    db.AddInParameter(cmdsetamt, "@F_AMOUNT", DbType.Decimal, famou);
                    db.ExecuteNonQuery(cmdsetamt, trans);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            result.Success = true;
            result.Message = "保存成功";

            return result;

        }

        #region  操作
        //操作提交审核
        public static DBResult SubmitAudit(string USERID,string bill)
        {
            // Sets one header's F_STATUS to 提交融资 in a transaction. A bill that matches no row
            // still commits and reports success.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"update IMPORT_FINANCE set F_STATUS='提交融资' where F_NO=@F_NO");
                    cmdInsert.Parameters.Clear();
                    db.AddInParameter(cmdInsert, PARM_FEE_F_NO, DbType.String, bill);
                    db.ExecuteNonQuery(cmdInsert, trans);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "提交成功";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // The failure message includes the exception text, unlike the list version.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员" + "  " + ex.Message;
                    return result;
                }
            }
            return result;
        }
        //操作提交审核
        public static DBResult SubmitAuditList(string USERID, string bills)
        {
            // Applies the same status change to a comma-separated list in one transaction, so
            // either every listed bill changes or none does. Items are not trimmed, so "A, B"
            // looks up " B". A null bills argument throws at Split before any database work
            // starts.
            DBResult result = new DBResult();
            string[] billarr = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            // The connection is created outside a using block and disposed in finally, which also
            // covers the early return from the catch block.
            System.Data.Common.DbConnection dbConnection = db.CreateConnection();
            try
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    foreach (string bill in billarr)
                    {
                        // The command is rebuilt for each bill. The status text is fixed in the
                        // SQL, and only F_NO is bound.
                        System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"update IMPORT_FINANCE set F_STATUS='提交融资' where F_NO=@F_NO");
                        cmdInsert.Parameters.Clear();
                        db.AddInParameter(cmdInsert, PARM_FEE_F_NO, DbType.String, bill);
                        db.ExecuteNonQuery(cmdInsert, trans);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交成功";
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            finally
            {
                if (dbConnection != null)
                    dbConnection.Dispose();
            }
            return result;
        }
        //撤销提交审核
        public static DBResult SubmitAuditBack(string USERID,string bill)
        {
            // Returns one header to 新建融资. The current status is not checked first, so any header
            // can be reset.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"update IMPORT_FINANCE set F_STATUS='新建融资' where F_NO=@F_NO");
                    cmdInsert.Parameters.Clear();
                    db.AddInParameter(cmdInsert, PARM_FEE_F_NO, DbType.String, bill);
                    db.ExecuteNonQuery(cmdInsert, trans);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "撤销成功";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        //撤销提交审核
        public static DBResult SubmitAuditBackList(string USERID,string bills)
        {
            // List form of SubmitAuditBack, with the same splitting rules, disposal and
            // all-or-nothing transaction as SubmitAuditList.
            DBResult result = new DBResult();
            string[] billarr = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbConnection dbConnection = db.CreateConnection();
            try
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    foreach (string bill in billarr)
                    {
                        System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"update IMPORT_FINANCE set F_STATUS='新建融资' where F_NO=@F_NO");
                        cmdInsert.Parameters.Clear();
                        db.AddInParameter(cmdInsert, PARM_FEE_F_NO, DbType.String, bill);
                        db.ExecuteNonQuery(cmdInsert, trans);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "撤销提交成功";

                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            finally
            {
                if (dbConnection != null)
                    dbConnection.Dispose();
            }

            return result;
        }
        #endregion
        #endregion
        #region 融资去向

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<FinanceBank> GetBankList(string strCondition)
        {
            // Lists bank rows. strCondition is a predicate on IMPORT_FINANCE_BANK columns, such as
            // F_NO.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,F_NO,BANK,AMOUNT,DOAMOUNT ");
            strSql.Append(" FROM IMPORT_FINANCE_BANK ");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBankList(strSql);
        }

        /// <summary>
        /// 列表转换
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<FinanceBank> SetBankList(StringBuilder strSql)
        {
            // DOAMOUNT is set equal to AMOUNT by AddBankStlBill and back to 0 by DelBankStlBill. A
            // NULL in either column leaves that field at its default value.
            List<FinanceBank> List = new List<FinanceBank>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    FinanceBank edt = new FinanceBank();
                    edt.GID = Convert.ToString(dr["GID"]);
                    edt.F_NO = Convert.ToString(dr["F_NO"]);
                    edt.BANK = Convert.ToString(dr["BANK"]);
                    if (dr["AMOUNT"] != DBNull.Value)
                        edt.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    if (dr["DOAMOUNT"] != DBNull.Value)
                        edt.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    List.Add(edt);
                }
                dr.Close();
            }
            return List;
        }       
        //保存去向
        public static DBResult SaveBank(string F_NO, List<FinanceBank> bodyList)
        {
            // Saves bank rows with the same rule as SaveBody. A row whose F_NO is "*" or empty is
            // inserted under the F_NO argument with its own GID; any other row has AMOUNT,
            // DOAMOUNT and BANK updated by GID.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"insert into IMPORT_FINANCE_BANK (GID,F_NO,AMOUNT,DOAMOUNT,BANK) 
                                   values (@GID,@F_NO,@AMOUNT,@DOAMOUNT,@BANK) ");
                    System.Data.Common.DbCommand cmdUpdate = db.GetSqlStringCommand(@"update IMPORT_FINANCE_BANK set AMOUNT=@AMOUNT,DOAMOUNT=@DOAMOUNT,BANK=@BANK where GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (FinanceBank enumValue in bodyList)
                        {
                            if (enumValue.F_NO == "*" || enumValue.F_NO=="")
                            {
                                cmdInsert.Parameters.Clear();
                                db.AddInParameter(cmdInsert, "@GID", DbType.String, enumValue.GID);
                                // The stored F_NO comes from the argument. The row's F_NO only
                                // serves as the new-row marker.
                                db.AddInParameter(cmdInsert, PARM_FEE_F_NO, DbType.String, F_NO);
                                db.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, enumValue.AMOUNT);
                                db.AddInParameter(cmdInsert, "@DOAMOUNT", DbType.Decimal, enumValue.DOAMOUNT);
                                db.AddInParameter(cmdInsert, "@BANK", DbType.String, enumValue.BANK);
                                db.ExecuteNonQuery(cmdInsert, trans);
                            }
                            else
                            {
                                // Updates never change F_NO, so a bank row stays with the
                                // financing it was created under.
                                cmdUpdate.Parameters.Clear();
                                db.AddInParameter(cmdUpdate, "@GID", DbType.String, enumValue.GID);
                                db.AddInParameter(cmdUpdate, "@AMOUNT", DbType.Decimal, enumValue.AMOUNT);
                                db.AddInParameter(cmdUpdate, "@DOAMOUNT", DbType.Decimal, enumValue.DOAMOUNT);
                                db.AddInParameter(cmdUpdate, "@BANK", DbType.String, enumValue.BANK);
                                db.ExecuteNonQuery(cmdUpdate, trans);
                            }
                           
                        }
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        //生成去向费用
        public static int CreateBankFee(string F_NO, List<FinanceBank> bodyList, string USERID)
        {
            // Writes one ch_fee principal row per bank row, all in one transaction: FEETYPE 2,
            // currency USD at rate 1, the bank as customer, fee status 1, and BSNO = the F_NO
            // argument. Unlike CreateBodyFee, a failure on any row undoes the whole list.
            int ret = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    if (bodyList != null)
                    {
                        foreach (FinanceBank enumValue in bodyList)
                        {
                            SqlParameter[] _paramFeeGID = { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36) };
                            SqlParameter[] _paramFee;
                            _paramFee = GetInsertParms();
                            _paramFee[0].Value = Guid.NewGuid().ToString();
                            _paramFee[1].Value = F_NO;
                            _paramFee[2].Value = 2;
                            _paramFee[3].Value = "融资本金";
                            _paramFee[4].Value = "";
                            _paramFee[5].Value = "";
                            _paramFee[6].Value = enumValue.BANK;
                            _paramFee[7].Value = "票";
                            _paramFee[8].Value = enumValue.AMOUNT;
                            _paramFee[9].Value = 1;
                            _paramFee[10].Value = enumValue.AMOUNT;
                            _paramFee[11].Value = "USD";
                            _paramFee[12].Value = 1;
                            _paramFee[13].Value = "";
                            _paramFee[14].Value = "";
                            _paramFee[15].Value = "0";
                            _paramFee[16].Value = USERID;
                            _paramFee[17].Value = DateTime.Now;
                            _paramFee[18].Value = "0";
                            _paramFee[19].Value = "0";
                            _paramFee[20].Value = 1;
                            // Fee status 1 here, whereas CreateBodyFeeFn writes 0 for charges
                            // generated from fee lines.
                            _paramFee[21].Value = 1;
                            _paramFee[22].Value = "";
                            _paramFee[23].Value = 0;
                            _paramFee[24].Value = enumValue.AMOUNT;
                            _paramFee[25].Value = 0;
                            _paramFee[26].Value = 1;
                            _paramFee[27].Value = enumValue.AMOUNT;
                            _paramFee[28].Value = USERID;
                            _paramFee[29].Value = DateTime.Now.ToString();
                            // ch_fee.F_NO receives the bank row's F_NO, not its GID.
                            _paramFee[30].Value = enumValue.F_NO;
                            _paramFee[31].Value = 0;
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                        }
                    }
                    trans.Commit();
                    ret = 1;
                }
                catch (Exception ex)
                {
                    ret = -1;
                    trans.Rollback();
                    ret = -2;
                    throw ex;
                }
                finally
                {
                    //关闭连接 
                    SqlHelper.CloseConnection();
                }
            }
            return ret;
        }
        //删除去向
        public static int DeleteBank(string tempGId)
        {
            // Deletes bank rows whose GID is in a comma-separated list, using the same clause
            // builder as DeleteBody. Settlement lines in Import_Finance_Bankdo and ch_fee rows are
            // not touched here.
            int result = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder strSql = new StringBuilder();
                    List<SqlParameter> gidParms = new List<SqlParameter>();
                    strSql.Append("Delete from IMPORT_FINANCE_BANK where  ");
                    strSql.Append(BuildGidInClause(tempGId, gidParms));
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), gidParms.ToArray());
                    trans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    //关闭连接 
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
        #endregion
        #region 去向结算
        //列表
        public static List<Financemb> GetAddBankFinalList(string strCondition, string sort)
        {
            // Lists bank rows still open for settlement, mapped onto Financemb for SetDateList.
            // BANK_INTEREST_RATE carries the bank AMOUNT, CUST_INTEREST_RATE the settled DOAMOUNT,
            // CUST_INTEREST the remainder, MAINNO the bank row GID and FINANCE_BANK the bank name.
            // AddBankStlBill reads MAINNO and CUST_INTEREST from these rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select f.F_NO,f.F_CURRENCY,f.F_AMOUNT,f.CUSTOMER,f.REMARK,f.OP,dbo.trimtime(f.ENTERDATE) ENTERDATE,dbo.trimdate(f.STARTDATE) STARTDATE,dbo.trimdate(f.ENDDATE) ENDDATE ");
            strSql.Append(" ,f.DAYS,b.AMOUNT BANK_INTEREST_RATE,b.DOAMOUNT CUST_INTEREST_RATE,b.AMOUNT-b.DOAMOUNT CUST_INTEREST,f.BANK_EXCHANGERATE,f.CUST_EXCHANGERATE  ");
            strSql.Append(" ,b.GID MAINNO,f.F_STATUS,b.BANK FINANCE_BANK,M.[HTH],M.[seller],M.[company],M.[buyer], M.[BillNo],dbo.trimdate(BANKENDDATE) BANKENDDATE ");
            strSql.Append(" ,case M.[ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.[ArrivalDate],23) end as ArrivalDate     ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef   ");
            strSql.Append(" ,(select Name from company where gid=M.company) as companyname   ");
            strSql.Append(" ,(select showname from [user] where gid=f.OP) as OPREF  ");
            strSql.Append(" ,CUSTSTLAMOUNT,F_AMOUNT-CUSTSTLAMOUNT AS CUSTBALAMOUNT  ");
            strSql.Append(" ,BANKSTLAMOUNT,F_AMOUNT-BANKSTLAMOUNT AS BANKBALAMOUNT  ");
            // BANK_INTEREST is the sum of INTERESTUSD over all fee lines assigned to this bank
            // row. With no lines the sum is NULL and maps to an empty string.
            strSql.Append(" ,(select sum(isnull(INTERESTUSD,0)) from IMPORT_FINANCE_BODY where BANKID=b.GID) as  BANK_INTEREST ");
            strSql.Append(" ,dbo.f_financeBank(f.F_NO) BANKNAME   ");
            strSql.Append(" ,case when isnull(CUSTSTLAMOUNT,0)=0 then '未还款' when isnull(CUSTSTLAMOUNT,0)>=F_AMOUNT then '全部归还'  ");
            strSql.Append(" when isnull(CUSTSTLAMOUNT,0)>0 and isnull(CUSTSTLAMOUNT,0)<F_AMOUNT then '部分归还' end CUSTSTLSTATUS   ");
            strSql.Append(" from import_finance_bank b left join import_finance f on (f.F_NO=b.F_NO)");
            // Only rows where AMOUNT differs from DOAMOUNT are listed. Because AddBankStlBill sets
            // DOAMOUNT to AMOUNT, a settled row disappears. A NULL on either side makes the
            // difference NULL, which also excludes the row. The caller's condition is appended
            // with AND.
            strSql.Append(" left join [dbo].[Import_main] M on (M.ContractNo=f.MAINNO) where (b.AMOUNT-b.DOAMOUNT)<>0 ");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetDateList(strSql);
        }
        //去向结算列表
        public static List<Financemb> GetBankStlDetailList(string strCondition, string sort)
        {
            // Lists settlement lines from Import_Finance_Bankdo together with their bank row and
            // header. CUST_INTEREST_RATE is the line's settled amount, MAINNO the bank row GID and
            // BillNo the line's GID; the contract columns are empty strings. SubmitBankStl and
            // DelBankStlBill read MAINNO and CUST_INTEREST_RATE from these rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select f.F_NO,f.F_CURRENCY,f.F_AMOUNT,f.CUSTOMER,f.REMARK,f.OP,dbo.trimtime(f.ENTERDATE) ENTERDATE,dbo.trimdate(f.STARTDATE) STARTDATE,dbo.trimdate(f.ENDDATE) ENDDATE ");
            strSql.Append(" ,f.DAYS,b.AMOUNT BANK_INTEREST_RATE,d.DOAMOUNT CUST_INTEREST_RATE,b.AMOUNT-b.DOAMOUNT CUST_INTEREST,f.BANK_EXCHANGERATE,f.CUST_EXCHANGERATE  ");
            strSql.Append(" ,b.GID MAINNO,f.F_STATUS,b.BANK FINANCE_BANK,'' HTH,'' seller,'' company,'' buyer, d.GID BillNo,dbo.trimdate(f.BANKENDDATE) BANKENDDATE ");
            strSql.Append(" ,'' as ArrivalDate     ");
            strSql.Append(" ,'' as portRef   ");
            strSql.Append(" ,'' as companyname   ");
            strSql.Append(" ,(select showname from [user] where gid=f.OP) as OPREF  ");
            strSql.Append(" ,CUSTSTLAMOUNT,F_AMOUNT-CUSTSTLAMOUNT AS CUSTBALAMOUNT  ");
            strSql.Append(" ,BANKSTLAMOUNT,F_AMOUNT-BANKSTLAMOUNT AS BANKBALAMOUNT  ");
            strSql.Append(" ,(select sum(isnull(INTERESTUSD,0)) from IMPORT_FINANCE_BODY where BANKID=b.GID) as  BANK_INTEREST ");
            strSql.Append(" ,dbo.f_financeBank(f.F_NO) BANKNAME   ");
            strSql.Append(" ,case when isnull(CUSTSTLAMOUNT,0)=0 then '未还款' when isnull(CUSTSTLAMOUNT,0)>=F_AMOUNT then '全部归还'  ");
            strSql.Append(" when isnull(CUSTSTLAMOUNT,0)>0 and isnull(CUSTSTLAMOUNT,0)<F_AMOUNT then '部分归还' end CUSTSTLSTATUS   ");
            strSql.Append(" from Import_Finance_Bankdo d left join import_finance_bank b on (b.GID=d.BANKID)");
            strSql.Append("  left join import_finance f on (f.F_NO=b.F_NO)");
            if (!String.IsNullOrEmpty(strCondition))
            {
                // The condition is appended after WHERE and may use aliases d, b and f.
                strSql.Append(" where " + strCondition);
            }
            return SetDateList(strSql);
        }
        //添加明细
        public static DBResult AddBankStlBill(string billno, List<Financemb> bodylist)
        {
            // Records settlements for billno in one transaction. Each entry is expected to be a
            // row from GetAddBankFinalList.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmddo = db.GetSqlStringCommand(@"insert into Import_Finance_Bankdo (GID,F_NO,BANKID,DOAMOUNT) 
                                   values (@GID,@F_NO,@BANKID,@DOAMOUNT) ");
                    System.Data.Common.DbCommand cmdsetbank = db.GetSqlStringCommand(@"UPDATE Import_Finance_Bank SET DOAMOUNT=AMOUNT WHERE GID=@GID ");
                    System.Data.Common.DbCommand cmdsetamt = db.GetSqlStringCommand(@"UPDATE IMPORT_FINANCE_BODY SET F_AMOUNT=F_AMOUNT+@AMOUNT WHERE F_NO=@F_NO ");
                    decimal famou = 0;
                    string fno = "";
                    if (bodylist != null)
                    {
                        foreach (Financemb enumValue in bodylist)
                        {
                            cmddo.Parameters.Clear();
                            db.AddInParameter(cmddo, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmddo, PARM_FEE_F_NO, DbType.String, billno);
                            // BANKID takes MAINNO, which the list query filled with the bank row's
                            // GID.
                            db.AddInParameter(cmddo, "@BANKID", DbType.String, enumValue.MAINNO);
                            // Stores the open remainder (CUST_INTEREST) as the settled amount.
                            // Example: AMOUNT 10000 with DOAMOUNT 4000 gives a remainder of 6000.
                            // That produces a settlement line of 6000, raises the bank row's
                            // DOAMOUNT to 10000 and raises F_AMOUNT by 6000.
                            db.AddInParameter(cmddo, "@DOAMOUNT", DbType.Decimal, enumValue.CUST_INTEREST);
                            db.ExecuteNonQuery(cmddo, trans);
                            // CUST_INTEREST is a string, so empty or non-numeric text throws
                            // FormatException here and rolls back the whole call.
                            famou = famou + Convert.ToDecimal(enumValue.CUST_INTEREST);

                            // Marks the bank row fully settled, which removes it from
                            // GetAddBankFinalList.
                            cmdsetbank.Parameters.Clear();
                            db.AddInParameter(cmdsetbank, "@GID", DbType.String, enumValue.MAINNO);
                            db.ExecuteNonQuery(cmdsetbank, trans);
                            fno = enumValue.F_NO;
                        }
                    }
                    // One update after the loop adds the total to the IMPORT_FINANCE_BODY rows
                    // whose F_NO equals billno. Here billno identifies fee lines, not only a
                    // header.
                    cmdsetamt.Parameters.Clear();
                    db.AddInParameter(cmdsetamt, PARM_FEE_F_NO, DbType.String, billno);
                    db.AddInParameter(cmdsetamt, "@AMOUNT", DbType.Decimal, famou);
                    db.ExecuteNonQuery(cmdsetamt, trans);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            result.Success = true;
            result.Message = "保存成功";

            return result;

        }
        //减少明细
        public static DBResult DelBankStlBill(string billno, List<Financemb> bodylist)
        {
            // Undoes settlements for billno. For each bank row it deletes the settlement lines,
            // resets the bank row's DOAMOUNT to 0, and then recomputes the fee-line F_AMOUNT.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmddo = db.GetSqlStringCommand(@"delete from Import_Finance_Bankdo where F_NO=@F_NO and BANKID=@GID ");
                    // F_AMOUNT is rebuilt from the remaining settlement lines rather than
                    // decremented, so it does not depend on the amounts passed in. Example: with
                    // lines of 6000 and 3000, removing the 6000 one leaves 3000; removing both
                    // gives 0 through ISNULL.
                    System.Data.Common.DbCommand cmdsetamt = db.GetSqlStringCommand(@"UPDATE IMPORT_FINANCE_BODY SET F_AMOUNT=ISNULL((select sum(DOAMOUNT) from Import_Finance_Bankdo where F_NO=@F_NO),0) WHERE F_NO=@F_NO ");
                    // The bank row returns to DOAMOUNT 0 as a whole, which puts it back into
                    // GetAddBankFinalList even if settlement lines from other bills still refer to
                    // it.
                    System.Data.Common.DbCommand cmdsetbank = db.GetSqlStringCommand(@"UPDATE Import_Finance_Bank SET DOAMOUNT=0 WHERE GID=@GID ");

                    decimal famou = 0;
                    string fno = "";
                    if (bodylist != null)
                    {
                        foreach (Financemb enumValue in bodylist)
                        {
                            cmddo.Parameters.Clear();
                            // The delete matches both billno and the bank row GID from MAINNO, so
                            // settlements of the same bank row under other bills are kept.
                            db.AddInParameter(cmddo, "@GID", DbType.String, enumValue.MAINNO);
                            db.AddInParameter(cmddo, PARM_FEE_F_NO, DbType.String, billno);

                            db.ExecuteNonQuery(cmddo, trans);
                            // Convert.ToDecimal on the CUST_INTEREST_RATE text throws on empty
                            // text, which rolls back the whole call.
                            famou = famou + Convert.ToDecimal(enumValue.CUST_INTEREST_RATE);

                            cmdsetbank.Parameters.Clear();
                            db.AddInParameter(cmdsetbank, "@GID", DbType.String, enumValue.MAINNO);
                            db.ExecuteNonQuery(cmdsetbank, trans);

                        }
                    }
                    cmdsetamt.Parameters.Clear();
                    db.AddInParameter(cmdsetamt, PARM_FEE_F_NO, DbType.String, billno);
                    db.AddInParameter(cmdsetamt, "@F_AMOUNT", DbType.Decimal, famou);
                    db.ExecuteNonQuery(cmdsetamt, trans);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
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

        #region 融资结算
        //提交结算
        public static DBResult SubmitBankStl(FinanceBodymb head, List<Financemb> bodyList, string USERID)
        {
            // Settles interest for fee line head against its bank rows and rebuilds the affected
            // charges. For each bank row with a nonzero settled amount, provided head has USD
            // interest, it stores a prorated bank interest, reprices the fee lines assigned to
            // that bank row at head's exchange rate and rebuilds their charges. Finally it locks
            // head with ISFEE=1. Only the bank and fee-line updates run on trans.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    // Deletes the type-2 charges of one fee line, where ch_fee F_NO = the line's
                    // GID as CreateBodyFeeFn writes it. Rows in status 8 or 9 are kept.
                    System.Data.Common.DbCommand cmddel = db.GetSqlStringCommand(@"delete from ch_fee where FEETYPE=2 AND FEESTATUS not in (8,9) AND f_no=@f_no ");
                    System.Data.Common.DbCommand cmdupdatebank = db.GetSqlStringCommand(@"update IMPORT_FINANCE_BANK set BANKINTEREST=@INTEREST where GID=@GID ");
                    System.Data.Common.DbCommand cmdupdate = db.GetSqlStringCommand(@"update IMPORT_FINANCE_BODY set EXCHANGERATE=@EXCHANGERATE,RMBVALUE=@RMBVALUE,HANDFEE=@HANDFEE,INTEREST=@INTEREST where GID=@GID ");
                    System.Data.Common.DbCommand cmdsetfeestl = db.GetSqlStringCommand(@"update IMPORT_FINANCE_BODY set ISFEE=1 where GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (Financemb enumValue in bodyList)
                        {
                            
                            // Skips bank rows whose settled amount is 0, which also avoids
                            // dividing by zero on the next line. When head has no USD interest, no
                            // bank row is processed at all.
                            if (Convert.ToDecimal(enumValue.CUST_INTEREST_RATE) != 0 && head.INTERESTUSD != 0)
                            {
                                // Bank interest share = head.INTERESTUSD × head.F_AMOUNT ÷ settled
                                // amount. Example: 50 of USD interest, F_AMOUNT 2000 and settled
                                // 8000 give 50 × 0.25 = 12.5.
                                decimal inter = head.INTERESTUSD*(head.F_AMOUNT / Convert.ToDecimal(enumValue.CUST_INTEREST_RATE));
                               if(inter !=0)
                               {
                                   cmdupdatebank.Parameters.Clear();
                                   db.AddInParameter(cmdupdatebank, "@GID", DbType.String, enumValue.MAINNO);
                                   db.AddInParameter(cmdupdatebank, "@INTEREST", DbType.Decimal, inter);
                                  
                                   db.ExecuteNonQuery(cmdupdatebank, trans);
                               }

                               // Loads the fee lines assigned to this bank row through
                               // GetFinanceList, with the GID embedded as a quoted literal and its
                               // single quotes doubled. This read runs on its own connection,
                               // outside trans.
                               List<FinanceBodymb> databodylist =  FinanceDAL.GetFinanceList("BANKID='" + Convert.ToString(enumValue.MAINNO).Replace("'", "''") + "'","");
                               if (databodylist != null)
                               {
                                   foreach (FinanceBodymb enumValues in databodylist)
                                   {
                                        // Only lines priced at a different rate are recomputed.
                                        // Lines already at head's rate keep their stored values.
                                        if(enumValues.EXCHANGERATE!=head.EXCHANGERATE)
                                        {
                                            cmdupdate.Parameters.Clear();
                                            db.AddInParameter(cmdupdate, "@GID", DbType.String, enumValues.GID);
                                            db.AddInParameter(cmdupdate, "@EXCHANGERATE", DbType.Decimal, head.EXCHANGERATE);

                                            // RMB value = F_AMOUNT × rate; handling fee = 0.1% of
                                            // that; interest = (RMB value + handling + telex +
                                            // other) × INTEREST_RATE ÷ 30 × DAYS. Example: 10000
                                            // at rate 7 gives 70000 and a handling fee of 70. With
                                            // telex 100 and other 30 the base is 70200, and a rate
                                            // of 0.015 over 60 days gives 70200 × 0.0005 × 60 =
                                            // 2106.
                                            db.AddInParameter(cmdupdate, "@RMBVALUE", DbType.Decimal, enumValues.F_AMOUNT*head.EXCHANGERATE);
                                            // The model is also updated in memory, because
                                            // CreateBodyFeeFn below builds the charges from these
                                            // fields.
                                            enumValues.RMBVALUE = enumValues.F_AMOUNT * head.EXCHANGERATE;
                                            decimal hand= enumValues.F_AMOUNT*head.EXCHANGERATE*(Convert.ToDecimal(0.001));
                                            enumValues.HANDFEE=hand;
                                            db.AddInParameter(cmdupdate, "@HANDFEE", DbType.Decimal, hand);
                                            
                                            enumValues.INTEREST = (enumValues.F_AMOUNT * head.EXCHANGERATE + hand + enumValues.TELXFEE + enumValues.OTFEE) * (enumValues.INTEREST_RATE / 30) * (decimal)enumValues.DAYS;

                                            db.AddInParameter(cmdupdate, "@INTEREST", DbType.Decimal, enumValues.INTEREST);
                                            db.ExecuteNonQuery(cmdupdate, trans);
                                        }
                                        

                                        // Charges are rebuilt for unlocked lines and for every
                                        // repriced line. The model's EXCHANGERATE still holds the
                                        // old rate, so a line repriced above always passes this
                                        // test.
                                        if (enumValues.ISFEE != "1" || enumValues.EXCHANGERATE != head.EXCHANGERATE)
                                        {
                                            cmddel.Parameters.Clear();
                                            db.AddInParameter(cmddel, "@f_no", DbType.String, enumValues.GID);
                                            db.ExecuteNonQuery(cmddel, trans);
                                            // Passes the line's own F_NO as BSNO. CreateBodyFeeFn
                                            // opens its own SqlHelper transaction rather than
                                            // using trans, and commits on its own. If it throws,
                                            // the catch below rolls back only trans.
                                            FinanceDAL.CreateBodyFeeFn(enumValues.F_NO, enumValues, USERID);
                                        }
                                   }
                               }
                            }
                        }
                    }
                    // head is locked whether or not any bank row qualified, including when
                    // bodyList is null.
                    cmdsetfeestl.Parameters.Clear();
                    db.AddInParameter(cmdsetfeestl, "@GID", DbType.String, head.GID);
                    
                    db.ExecuteNonQuery(cmdsetfeestl, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        //撤销结算
        public static DBResult SubmitBackBankStl(FinanceBodymb head )
        {
            // Unlocks head by setting ISFEE to 0. The charges and recomputed amounts written by
            // SubmitBankStl remain as they are.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdInsert = db.GetSqlStringCommand(@"update IMPORT_FINANCE_BODY set ISFEE=0 where GID=@GID ");
                    cmdInsert.Parameters.Clear();
                    db.AddInParameter(cmdInsert, "@GID", DbType.String, head.GID);
                    db.ExecuteNonQuery(cmdInsert, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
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
        #region 操作公共方法
        /// <summary>
        /// 操作判断
        /// </summary>
        /// <param name="BSNO"></param>
        /// <returns></returns>
        public static bool GetFeeCount(string BSNO)
        {
            // Returns true when ch_fee has at least one row for BSNO; a null BSNO is searched as
            // an empty string. COUNT(*) always returns exactly one row, so the loop body runs
            // once.
            bool success = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO=@BSNO");
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    int cc = Convert.ToInt32(dr["count"]);
                    if (cc > 0)
                    {
                        success = true;
                    }
                }
                dr.Close();
            }
            return success;
        }
        //删除操作
        public static DBResult DeleteDetail(string bsno)
        {
            // Removes a financing's fee lines and bank rows by F_NO in one transaction. The
            // header, contract lines, settlement lines and ch_fee rows are not deleted here.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdIn = db.GetSqlStringCommand(@"delete from IMPORT_FINANCE_BODY where F_NO=@F_NO");
                    db.AddInParameter(cmdIn, PARM_FEE_F_NO, DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmdIn, trans);
                    System.Data.Common.DbCommand cmdIn1 = db.GetSqlStringCommand(@"delete from Import_Finance_Bank where F_NO=@F_NO");
                    db.AddInParameter(cmdIn1, PARM_FEE_F_NO, DbType.String, bsno ?? "");
                   db.ExecuteNonQuery(cmdIn1, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        //融资完结操作
        public static DBResult CancelFinancel(string bsno)
        {
            // Sets the contract's FinanceStatus to '0'. updateFinancel writes '1' and
            // AuditFinancelStatus writes '2'; these are the only values this class writes to that
            // column.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdIn = db.GetSqlStringCommand(@"update Import_main set FinanceStatus='0' where contractno=@contractno");
                    db.AddInParameter(cmdIn, "@contractno", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmdIn, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        //融资审核
        public static DBResult AuditFinancelStatus(string F_NO)
        {
            // Runs one batch of two statements that share @F_NO. Contracts linked through
            // Import_Finance_do get FinanceStatus '2', and ch_fee rows stamped with this F_NO get
            // status 11. Both run on trans, so they commit or roll back together.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdIn = db.GetSqlStringCommand(@" update Import_main set FinanceStatus='2' where contractno in (select CONTRACTNO from Import_Finance_do where F_NO=@F_NO) update ch_fee set feestatus=11 where F_NO=@F_NO");
                    // A null F_NO is sent as an empty string, which matches only rows whose stored
                    // F_NO is empty.
                    db.AddInParameter(cmdIn, PARM_FEE_F_NO, DbType.String, F_NO ?? "");
                    db.ExecuteNonQuery(cmdIn, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        /// <summary>
        /// Writes a single principal charge for a header: FEETYPE 1, fee status 1, rate 1 in the
        /// header currency, and the header F_NO used as both BSNO and ch_fee F_NO. Returns 1 after
        /// commit. On failure it rolls back, rethrows and still closes the SqlHelper connection in
        /// finally.
        /// </summary>
        public static int SaveFinanceFee(Financemb Finance, string tempUserID)
        {
            int result = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] _paramFeeGID = { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36) };
                    SqlParameter[] _paramFee;
                    _paramFee = GetInsertParms();
                    _paramFee[0].Value = Guid.NewGuid().ToString();
                    _paramFee[1].Value = Finance.F_NO;
                    _paramFee[2].Value = 1;
                    _paramFee[3].Value = "融资本金";
                    _paramFee[4].Value = "";
                    _paramFee[5].Value = "";
                    _paramFee[6].Value = Finance.CUSTOMER;
                    _paramFee[7].Value = "票";
                    _paramFee[8].Value = Finance.F_AMOUNT;
                    _paramFee[9].Value = 1;
                    _paramFee[10].Value = Finance.F_AMOUNT;
                    _paramFee[11].Value = Finance.F_CURRENCY;
                    _paramFee[12].Value = 1;
                    _paramFee[13].Value = "";
                    _paramFee[14].Value = "";
                    _paramFee[15].Value = "0";
                    _paramFee[16].Value = tempUserID;
                    _paramFee[17].Value = DateTime.Now;
                    _paramFee[18].Value = "0";
                    _paramFee[19].Value = "0";
                    _paramFee[20].Value = 1;
                    _paramFee[21].Value = 1;
                    _paramFee[22].Value = "";
                    _paramFee[23].Value = 0;
                    _paramFee[24].Value = Finance.F_AMOUNT;
                    _paramFee[25].Value = 0;
                    _paramFee[26].Value = 1;
                    _paramFee[27].Value = Finance.F_AMOUNT;
                    _paramFee[28].Value = tempUserID;
                    _paramFee[29].Value = DateTime.Now.ToString();
                    _paramFee[30].Value = Finance.F_NO;
                    _paramFee[31].Value = 0;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, _paramFee);
                    trans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    //关闭连接 
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
        /// <summary>
        /// Sets the contract's FinanceStatus to '1' in its own transaction. A contract number that
        /// matches nothing still reports success.
        /// </summary>
        public static DBResult updateFinancel(string bsno)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction trans = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand cmdIn = db.GetSqlStringCommand(@"update Import_main set FinanceStatus='1' where contractno=@contractno");
                    db.AddInParameter(cmdIn, "@contractno", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmdIn, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        public static int p_update_Finance(string billno)
        {
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("p_update_Finance");
            //截获参数
            db.AddInParameter(cmd, "@con_no", DbType.String, billno);
            //执行存储过程
            db.ExecuteNonQuery(cmd);
            return 0;
        }
        /// <summary>
        /// 修改操作状态
        /// </summary>
        /// <param name="ContractNo"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static int ChangeStatus(string ContractNo, string status)
        {
            // Sets the status of a contract's type-1 ch_fee rows, leaving rows in status 8 or 9
            // unchanged. Returns the number of rows changed, or 0 when none match.
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(" update ch_fee set feestatus=@status where feetype=1 and feestatus<>8 and feestatus<>9 and bsno=@bsno");
            db.AddInParameter(cmd, "@status", DbType.String, status);
            db.AddInParameter(cmd, "@bsno", DbType.String, ContractNo ?? "");
            return db.ExecuteNonQuery(cmd);
        }
        private static int setStatus(StringBuilder strSql)
        {
            // Executes the given text as-is, without a transaction, and returns the affected row
            // count reported by the database.
            int effectRows = 0;
            Database db = DatabaseFactory.CreateDatabase();
            effectRows = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            return effectRows;
        }
        #endregion
    }
}
