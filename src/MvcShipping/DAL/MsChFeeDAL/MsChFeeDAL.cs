/*
 * Reads and writes fee rows in ch_fee and ch_fee_order, and builds the lookup lists, unit
 * quantities, exchange rates and profit summaries that fee screens use. Each save runs in one
 * transaction per call. An entity whose BsNo is "*" or empty is inserted under the caller's
 * business number, every other entity updates its row by GID, and any failure rolls the whole
 * batch back. User-scoped reads first get a visibility predicate from GetRangDAStr or
 * GetSumRangDAStr, AND it onto the caller's condition, and then hand the SQL text to a Set* method
 * that maps reader rows onto model objects. Small helpers at the end turn comma-separated id lists
 * into parameters and escape strings and table names before they are concatenated into SQL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using WebSqlHelper;

using Microsoft.Practices.EnterpriseLibrary.Data;

using HcUtility;
using HcUtility.Comm;

using CalbeRo.MvcShipping.Models.MsChFee;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using CalbeRo.MvcShipping.Models.MsOpAmend;

using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsChFeeDAL
{
    /// <summary>
    /// Every member is static and no field holds runtime state, so methods can be called in any
    /// order. Each call creates its own Database, connection, reader or transaction and releases it
    /// before returning.
    /// </summary>
    public class MsChFeeDAL
    {
        #region 参数

        /// <summary>
        /// Placeholder names used by the insert and update statements. Each constant must match a
        /// placeholder in the SQL text, because parameters are bound by name. Several constants
        /// exist for columns that no statement here writes.
        /// </summary>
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
        private const string PARM_WMSOUTBSNO = "@WMSOUTBSNO";
        private const string PARM_PREAMOUNT = "@PREAMOUNT";
        private const string PARM_ISINVOICE = "@ISINVOICE";
        private const string PARM_INPUTMODE = "@INPUTMODE";

        #endregion 参数

        #region 保存方法
        /// <summary>
        /// The column list and the VALUES list are positional: the n-th column receives the n-th
        /// placeholder. Adding a column means adding it to both lists and adding a matching entry
        /// to GetInsertParms. FEESTATUS, ENTEROPERATOR and SORT come from the entity here, unlike
        /// SaveFee, which fixes the status and takes the operator from its userid argument.
        /// </summary>
        private const string SQL_INSERT_FEE = " INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, "
                                 + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,  "
                                 + " TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO,PREAMOUNT,ISINVOICE,INPUTMODE) "
                                 + " VALUES "
                                 + " (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, "
                                 + " @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt, "
                                 + " @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO,@PREAMOUNT,@ISINVOICE,@INPUTMODE)";

        /// <summary>
        /// Only the listed columns change. BSNO, FEETYPE, REASON, SORT, FEESTATUS, ENTEROPERATOR,
        /// ENTERDATE and INPUTMODE keep their stored values, so this statement cannot move a fee to
        /// another business or change its type or status. GID in the WHERE clause selects at most
        /// one row, and an unknown GID updates nothing and raises no error.
        /// </summary>
        private const string SQL_UPDATE_CH_FE = " UPDATE ch_fee SET FEENAME = @fee_name,FEEDESCRIPTION=@fee_description,CUSTOMERTYPE=@customer_type,CUSTOMERNAME = @customer_name,UNIT = @unit,UNITPRICE = @unit_price,QUANTITY = @quantity,COMMISSIONRATE = @comm_rate, AMOUNT = @amount,CURRENCY = @currency,EXCHANGERATE = @exchange_rate,FEEFRT = @fee_frt,REMARK = @remark,ISADVANCEDPAY = @is_advance_pay, WMSOUTBSNO=@WMSOUTBSNO,LINENUM=@LINENUM,TaxRate=@TAXRATE,NoTaxAmount=@NOTAXAMOUNT,AccTaxRate=@ACCTAXRATE,TAXUNITPRICE=@TAXUNITPRICE,PREAMOUNT=@PREAMOUNT,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=@MODIFIEDTIME,ISOPEN = @ISOPEN,IsInvoice=@IsInvoice WHERE GID = @gid ";

        private static SqlParameter[] GetInsertParms()
        {
            SqlParameter[] parameters = 
            {
            new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar,36) ,
			new SqlParameter(PARM_FEE_BSNO, SqlDbType.VarChar,60) , 
			new SqlParameter(PARM_FEE_TYPE, SqlDbType.VarChar,20) , 
			new SqlParameter(PARM_FEE_NAME, SqlDbType.VarChar,100) , 
			new SqlParameter(PARM_FEE_DESCRIPTION, SqlDbType.VarChar,100) , 
			new SqlParameter(PARM_FEE_CUSTOMER_TYPE, SqlDbType.VarChar,50) , 
			new SqlParameter(PARM_FEE_CUSTOMER_NAME, SqlDbType.VarChar,50) , 
			new SqlParameter(PARM_FEE_UNIT, SqlDbType.VarChar,20) , 
            new SqlParameter(PARM_FEE_UNIT_PRICE, SqlDbType.Decimal,18), 
            new SqlParameter(PARM_FEE_QUANTITY, SqlDbType.Decimal,18), 
            new SqlParameter(PARM_FEE_AMOUNT, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_CURRENCY, SqlDbType.VarChar,20) , 
			new SqlParameter(PARM_FEE_EXCHANGE_RATE, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_REASON, SqlDbType.VarChar,50) , 
			new SqlParameter(PARM_FEE_REMARK, SqlDbType.VarChar,100) , 
			new SqlParameter(PARM_FEE_COMMISSION_RATE, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_ENTER_OPERATOR, SqlDbType.VarChar,50) , 
            new SqlParameter(PARM_FEE_ENTER_DATE, SqlDbType.SmallDateTime), 
			new SqlParameter(PARM_FEE_ISOPEN, SqlDbType.VarChar,1) , 
			new SqlParameter(PARM_FEE_ISADVANCEPAY, SqlDbType.VarChar,1) , 
			new SqlParameter(PARM_FEE_SORT, SqlDbType.Int), 
			new SqlParameter(PARM_FEE_STATUS, SqlDbType.VarChar,20) , 
			new SqlParameter(PARM_FEE_FRT, SqlDbType.VarChar,20), 
			new SqlParameter(PARM_FEE_TAXRATE, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_NOTAXAMOUNT, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_ACCTAXRATE, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_LINENUM, SqlDbType.Decimal,18), 
			new SqlParameter(PARM_FEE_TAXUNIT_PRICE, SqlDbType.Decimal,18),
			new SqlParameter(PARM_FEE_MODIFIEDUSER, SqlDbType.VarChar,50),
			new SqlParameter(PARM_FEE_MODIFIEDTIME, SqlDbType.DateTime),
			new SqlParameter(PARM_WMSOUTBSNO, SqlDbType.VarChar,50),
			new SqlParameter(PARM_PREAMOUNT, SqlDbType.Decimal,18),
			new SqlParameter(PARM_ISINVOICE, SqlDbType.VarChar,1) ,
			new SqlParameter(PARM_INPUTMODE, SqlDbType.VarChar,40) 
            };
            return parameters;
        }

        //保存费用对象
        public static int SaveUpdateFee(IList<MsChFee> tempFeeEntities, string tempBSNO, string tempUserID)
        {
            // Returns 1 once every row has been committed. On any exception the transaction is
            // rolled back and the exception is rethrown, so a caller sees either 1 or an
            // exception, never another value. tempBSNO is written only onto inserted rows.
            // tempUserID becomes MODIFIEDUSER on both inserts and updates, while ENTEROPERATOR for
            // new rows comes from each entity.
            int intResult = 0;
            // The transaction object supplies its connection to every ExecuteNonQuery below. All
            // inserts and updates of this call therefore commit together or are undone together.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    #region 添加和更新
                    SqlParameter[] parmsExits = new SqlParameter[]{
						new SqlParameter(PARM_FEE_GID,SqlDbType.VarChar,36)};

                    #region 更新
                    // Entities are processed in list order, so with duplicate GIds a later update
                    // overwrites an earlier one. A null list throws as soon as the loop starts,
                    // which rolls back and rethrows before anything is written.
                    foreach (MsChFee insertFeeEntity in tempFeeEntities)
                    {
                        // The BsNo value marks a row that has never been saved. "*" or an empty
                        // string takes the insert path, and any other value, including a business
                        // number that differs from tempBSNO, is treated as an existing row keyed
                        // by GId. A null BsNo also takes the update path.
                        if (insertFeeEntity.BsNo == "*" || insertFeeEntity.BsNo == "")
                        {
                            // The caller supplies GId for new rows and no GUID is generated here,
                            // unlike SaveFee. A duplicate GId reaches the database as given and
                            // fails the whole batch if the key is unique.
                            SqlParameter[] parms = GetInsertParms();
                            parms[0].Value = insertFeeEntity.GId;
                            parms[1].Value = tempBSNO;
                            parms[2].Value = insertFeeEntity.FeeType;
                            parms[3].Value = insertFeeEntity.FeeName;
                            parms[4].Value = insertFeeEntity.FeeDescription;
                            parms[5].Value = insertFeeEntity.CustomerType;
                            parms[6].Value = insertFeeEntity.CustomerName;
                            parms[7].Value = insertFeeEntity.Unit;
                            parms[8].Value = insertFeeEntity.UnitPrice;
                            parms[9].Value = insertFeeEntity.Quantity;
                            parms[10].Value = insertFeeEntity.Amount;
                            parms[11].Value = insertFeeEntity.Currency;
                            parms[12].Value = insertFeeEntity.ExChangerate;
                            parms[13].Value = insertFeeEntity.Reason;
                            parms[14].Value = insertFeeEntity.Remark;
                            parms[15].Value = insertFeeEntity.Commissionrate;
                            parms[16].Value = insertFeeEntity.EnteroPerator;
                            // ENTERDATE is the web server's clock at the moment of saving, not a
                            // value carried by the entity.
                            parms[17].Value = DateTime.Now;
                            // Flag columns are stored as "0" or "1" text. "0" and "1" pass through
                            // unchanged. Any other non-null text goes through Convert.ToBoolean,
                            // which accepts "True" or "false" in any letter case and throws
                            // FormatException for anything else, rolling back the whole save. Null
                            // becomes "0". Example: "true" gives "1", null gives "0", and "yes"
                            // aborts the batch.
                            if (insertFeeEntity.IsOpen != null)
                            {
                                if (insertFeeEntity.IsOpen == "0" || insertFeeEntity.IsOpen == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[18].Value = insertFeeEntity.IsOpen;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(insertFeeEntity.IsOpen) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[18].Value = "1";
                                    }
                                    else
                                    {
                                        parms[18].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[18].Value = "0";
                            // The advance-payment flag at index 19 follows the same normalisation
                            // as IsOpen above, with the same exception for text other than 0, 1,
                            // true or false.
                            if (insertFeeEntity.IsAdvancedpay != null)
                            {
                                if (insertFeeEntity.IsAdvancedpay == "0" || insertFeeEntity.IsAdvancedpay == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[19].Value = insertFeeEntity.IsAdvancedpay;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(insertFeeEntity.IsAdvancedpay) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[19].Value = "1";
                                    }
                                    else
                                    {
                                        parms[19].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[19].Value = "0";
                            // Sort and FeeStatus are written as the entity holds them. Inserted
                            // fees keep whatever status the caller set, which the transition
                            // checks in Audit later read.
                            parms[20].Value = insertFeeEntity.Sort;
                            parms[21].Value = insertFeeEntity.FeeStatus;
                            parms[22].Value = insertFeeEntity.FeeFrt;
                            parms[23].Value = insertFeeEntity.TaxRate;
                            parms[24].Value = insertFeeEntity.NoTaxAmount;
                            parms[25].Value = insertFeeEntity.AccTaxRate;
                            parms[26].Value = insertFeeEntity.LineNum;
                            parms[27].Value = insertFeeEntity.TaxUnitPrice;
                            // MODIFIEDUSER is the caller's user id, not a property of the entity.
                            // MODIFIEDTIME is the current time as text, bound to a DateTime
                            // parameter.
                            parms[28].Value = tempUserID;
                            parms[29].Value = DateTime.Now.ToString();
                            // WmsOutBsNo is dereferenced, so it must be non-null for every entity
                            // or the save throws and rolls back. The stored value is the trimmed
                            // text.
                            parms[30].Value = insertFeeEntity.WmsOutBsNo.ToString().Trim().Equals(null) ? "" : insertFeeEntity.WmsOutBsNo.ToString().Trim();
                            parms[31].Value = insertFeeEntity.PreAmount;
                            // INPUTMODE at index 33 is filled before IsInvoice at index 32. The
                            // order of assignment does not matter, because each slot is addressed
                            // by index.
                            parms[33].Value = insertFeeEntity.INPUTMODE;
                            // IsInvoice follows the same flag rule with one extra case: the single
                            // letter "t" also counts as true. It is tested before
                            // Convert.ToBoolean, so "t" does not throw.
                            if (insertFeeEntity.IsInvoice != null)
                            {
                                if (insertFeeEntity.IsInvoice == "0" || insertFeeEntity.IsInvoice == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[32].Value = insertFeeEntity.IsInvoice;
                                }
                                else
                                {
                                    if (insertFeeEntity.IsInvoice=="t" || Convert.ToBoolean(insertFeeEntity.IsInvoice) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[32].Value = "1";
                                    }
                                    else
                                    {
                                        parms[32].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[32].Value = "0";
                            // Runs inside the shared transaction. A constraint or conversion error
                            // here jumps to the catch block, which undoes every earlier row of
                            // this batch.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, parms);

                        }
                        else
                        {
                            // The update uses its own array in the order the values are assigned
                            // below: 0 @gid, 14 @is_advance_pay, 15 @WMSOUTBSNO, 16 @LINENUM, 21
                            // @MODIFIEDUSER, 23 @ISOPEN, 24 @PREAMOUNT and 25 @IsInvoice. The
                            // names must match the placeholders in SQL_UPDATE_CH_FE. A new array
                            // is built for every row for the same ownership reason as
                            // GetInsertParms.
                            SqlParameter[] parms = {
                                new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar,36),                                        
                                new SqlParameter(PARM_FEE_NAME, SqlDbType.VarChar,100),
                                new SqlParameter(PARM_FEE_DESCRIPTION, SqlDbType.VarChar,100),
                                new SqlParameter(PARM_FEE_CUSTOMER_TYPE, SqlDbType.VarChar,50),
                                new SqlParameter(PARM_FEE_CUSTOMER_NAME, SqlDbType.VarChar,50),
                                new SqlParameter(PARM_FEE_UNIT, SqlDbType.VarChar,20),
                                new SqlParameter(PARM_FEE_UNIT_PRICE, SqlDbType.Decimal,20),
                                new SqlParameter(PARM_FEE_QUANTITY, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_COMMISSION_RATE, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_AMOUNT, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_CURRENCY, SqlDbType.VarChar, 20), 
                                new SqlParameter(PARM_FEE_EXCHANGE_RATE, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_FRT, SqlDbType.VarChar, 20), 
                                new SqlParameter(PARM_FEE_REMARK, SqlDbType.VarChar), 
                                new SqlParameter(PARM_FEE_ISADVANCEPAY, SqlDbType.VarChar, 1), 
                                new SqlParameter(PARM_WMSOUTBSNO, SqlDbType.VarChar,100),
                                new SqlParameter(PARM_FEE_LINENUM, SqlDbType.Int),
                                new SqlParameter("@TAXRATE", SqlDbType.Decimal,20), 
                                new SqlParameter("@NOTAXAMOUNT", SqlDbType.Decimal,20), 
                                new SqlParameter("@ACCTAXRATE", SqlDbType.Decimal,20), 
                                new SqlParameter("@TAXUNITPRICE", SqlDbType.Decimal,20), 
                                new SqlParameter(PARM_FEE_MODIFIEDUSER, SqlDbType.VarChar,50),
						new SqlParameter(PARM_FEE_MODIFIEDTIME, SqlDbType.DateTime),
						new SqlParameter("@ISOPEN", SqlDbType.VarChar,1) ,
						new SqlParameter(PARM_PREAMOUNT, SqlDbType.Decimal,20),
						new SqlParameter("@IsInvoice", SqlDbType.VarChar,1) 
                            };

                            // The GId is the only key of the update. FEETYPE and BSNO are not
                            // bound, so changing them on the entity has no effect on this path.
                            parms[0].Value = insertFeeEntity.GId;
                            parms[1].Value = insertFeeEntity.FeeName;
                            parms[2].Value = insertFeeEntity.FeeDescription;
                            parms[3].Value = insertFeeEntity.CustomerType;
                            parms[4].Value = insertFeeEntity.CustomerName;
                            parms[5].Value = insertFeeEntity.Unit;
                            parms[6].Value = insertFeeEntity.UnitPrice;
                            parms[7].Value = insertFeeEntity.Quantity;
                            parms[8].Value = insertFeeEntity.Commissionrate;
                            parms[9].Value = insertFeeEntity.Amount;
                            parms[10].Value = insertFeeEntity.Currency;
                            parms[11].Value = insertFeeEntity.ExChangerate;
                            parms[12].Value = insertFeeEntity.FeeFrt;
                            parms[13].Value = insertFeeEntity.Remark;
                            // Advance-payment normalisation is identical to the insert path, with
                            // the result going into index 14.
                            if (insertFeeEntity.IsAdvancedpay != null)
                            {
                                if (insertFeeEntity.IsAdvancedpay == "0" || insertFeeEntity.IsAdvancedpay == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[14].Value = insertFeeEntity.IsAdvancedpay;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(insertFeeEntity.IsAdvancedpay) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[14].Value = "1";
                                    }
                                    else
                                    {
                                        parms[14].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[14].Value = "0";
                            // The same non-null requirement and trimming as on insert apply to
                            // WmsOutBsNo here.
                            parms[15].Value = insertFeeEntity.WmsOutBsNo.ToString().Trim().Equals(null) ? "" : insertFeeEntity.WmsOutBsNo.ToString().Trim();
                            parms[16].Value = insertFeeEntity.LineNum;
                            parms[17].Value = insertFeeEntity.TaxRate;
                            parms[18].Value = insertFeeEntity.NoTaxAmount;
                            parms[19].Value = insertFeeEntity.AccTaxRate;
                            parms[20].Value = insertFeeEntity.TaxUnitPrice;
                            parms[21].Value = tempUserID;
                            // Every update re-stamps MODIFIEDUSER and MODIFIEDTIME, even when no
                            // other value changed.
                            parms[22].Value = DateTime.Now.ToString();
                            // ISOPEN is normalised exactly as on insert and lands in index 23.
                            if (insertFeeEntity.IsOpen != null)
                            {
                                if (insertFeeEntity.IsOpen == "0" || insertFeeEntity.IsOpen == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[23].Value = insertFeeEntity.IsOpen;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(insertFeeEntity.IsOpen) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[23].Value = "1";
                                    }
                                    else
                                    {
                                        parms[23].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[23].Value = "0";
                            // PREAMOUNT is copied as held by the entity.
                            parms[24].Value = insertFeeEntity.PreAmount;
                            // IsInvoice uses the same "t", "0", "1" and Convert.ToBoolean handling
                            // as on insert, into index 25.
                            if (insertFeeEntity.IsInvoice != null)
                            {
                                if (insertFeeEntity.IsInvoice == "0" || insertFeeEntity.IsInvoice == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[25].Value = insertFeeEntity.IsInvoice;
                                }
                                else
                                {
                                    if (insertFeeEntity.IsInvoice == "t" || Convert.ToBoolean(insertFeeEntity.IsInvoice) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[25].Value = "1";
                                    }
                                    else
                                    {
                                        parms[25].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[25].Value = "0";
                            // An update whose GID matches no row affects zero rows and is not
                            // treated as an error, so a deleted or stale GID is skipped without
                            // notice.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_CH_FE, parms);
                        }
                    }
                    #endregion
                    #endregion

                    //提交事务
                    trans.Commit();
                    // Set only after Commit has returned, so 1 always means every row of the batch
                    // is stored.
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    // Rollback undoes every insert and update of this call before the exception is
                    // passed to the caller.
                    trans.Rollback();
                    intResult = -2;
                    throw (ex);
                }
                finally
                {
                    // Runs after both commit and rollback, and also when the exception is
                    // rethrown.
                    SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }

        //以Database方式操作
        public static DBResult SaveFee(List<MsChFee> bodyList, string bsno, string userid, string dbname = "")
        {
            // Returns a DBResult instead of throwing. Any failure rolls back and yields Success
            // false with a fixed user message, and the exception detail is discarded. Success
            // yields Success true with a fixed message text in front of the result's existing
            // Message.
            DBResult returnvalue = new DBResult();
            //执行sql语句
            Database database = DatabaseFactory.CreateDatabase();
            // A non-empty dbname selects a named database from configuration for this call. An
            // empty name keeps the default database created on the previous line.
            if (dbname != "") database = DatabaseFactory.CreateDatabase(dbname);

            // The connection is disposed when the using block ends, including on the early return
            // from the catch block. The transaction opened on it is rolled back there first.
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();

                // One transaction covers every row in bodyList, so the list is saved entirely or
                // not at all.
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // Both commands are created once and reused for every row. That works because
                    // the parameter collection is cleared before each row, so values from the
                    // previous row cannot carry into the next.
                    DbCommand command = database.GetSqlStringCommand(@"INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                                             EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,  
                                             TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO,PREAMOUNT,INPUTMODE,IsInvoice) 
                                             VALUES 
                                             (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, 
                                             @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt, 
                                             @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO,@PREAMOUNT,@INPUTMODE,@IsInvoice) ");
                    DbCommand commandupdate = database.GetSqlStringCommand(@"UPDATE ch_fee SET FEENAME = @fee_name,FEEDESCRIPTION=@fee_description,CUSTOMERTYPE=@customer_type,CUSTOMERNAME = @customer_name,UNIT = @unit,UNITPRICE = @unit_price,QUANTITY = @quantity,COMMISSIONRATE = @comm_rate,
                             AMOUNT = @amount,CURRENCY = @currency,EXCHANGERATE = @exchange_rate,FEEFRT = @fee_frt,REMARK = @remark,ISADVANCEDPAY = @is_advance_pay,
                             WMSOUTBSNO=@WMSOUTBSNO,LINENUM=@LINENUM,TaxRate=@taxrate,NoTaxAmount=@notaxamount,AccTaxRate=@acctaxrate,TAXUNITPRICE=@taxunit_price,PREAMOUNT=@PREAMOUNT
                             ,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=@MODIFIEDTIME,ISOPEN = @is_open,IsInvoice=@IsInvoice WHERE GID = @gid ");
                    // A null list writes nothing but still commits and reports success.
                    if (bodyList != null)
                    {
                        foreach (MsChFee h in bodyList)
                        {


                            // Same new-row marker as SaveUpdateFee. Here, however, the GID is
                            // always a new GUID, so the entity's GId is ignored on insert and is
                            // not updated with the key that was stored.
                            if (h.BsNo == "*" || h.BsNo == "")
                            {
                                command.Parameters.Clear();
                                database.AddInParameter(command, PARM_FEE_GID, DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(command, PARM_FEE_BSNO, DbType.String, bsno);
                                // FeeType, Sort and LineNum are bound as Int16. Their values must
                                // fit a 16-bit integer or the row fails and the batch rolls back.
                                database.AddInParameter(command, PARM_FEE_TYPE, DbType.Int16, h.FeeType);
                                database.AddInParameter(command, PARM_FEE_NAME, DbType.String, h.FeeName);
                                database.AddInParameter(command, PARM_FEE_CUSTOMER_TYPE, DbType.String, h.CustomerType);
                                database.AddInParameter(command, PARM_FEE_CUSTOMER_NAME, DbType.String, h.CustomerName);
                                database.AddInParameter(command, PARM_FEE_UNIT, DbType.String, h.Unit);
                                database.AddInParameter(command, PARM_FEE_UNIT_PRICE, DbType.Decimal, h.UnitPrice);
                                database.AddInParameter(command, PARM_FEE_DESCRIPTION, DbType.String, h.FeeDescription);
                                database.AddInParameter(command, PARM_FEE_QUANTITY, DbType.Decimal, h.Quantity);
                                database.AddInParameter(command, PARM_FEE_AMOUNT, DbType.Decimal, h.Amount);
                                database.AddInParameter(command, PARM_FEE_CURRENCY, DbType.String, h.Currency);
                                database.AddInParameter(command, PARM_FEE_EXCHANGE_RATE, DbType.Decimal, h.ExChangerate);
                                database.AddInParameter(command, PARM_FEE_REASON, DbType.String, h.Reason);
                                database.AddInParameter(command, PARM_FEE_REMARK, DbType.String, h.Remark);
                                database.AddInParameter(command, PARM_FEE_COMMISSION_RATE, DbType.Decimal, h.Commissionrate);
                                // ENTEROPERATOR and MODIFIEDUSER both come from the userid
                                // argument, not from the entity.
                                database.AddInParameter(command, PARM_FEE_ENTER_OPERATOR, DbType.String, userid);
                                // ENTERDATE and MODIFIEDTIME are sent as year-month-day 24-hour
                                // text, bound as strings, and the database converts them into the
                                // column type.
                                database.AddInParameter(command, PARM_FEE_ENTER_DATE, DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                // IsOpen, IsAdvancedpay and IsInvoice pass through unchanged.
                                // There is no "0"/"1" normalisation as in SaveUpdateFee, so the
                                // stored value is whatever text the entity holds.
                                database.AddInParameter(command, PARM_FEE_ISOPEN, DbType.String, h.IsOpen);
                                database.AddInParameter(command, PARM_FEE_ISADVANCEPAY, DbType.String, h.IsAdvancedpay);
                                database.AddInParameter(command, PARM_FEE_SORT, DbType.Int16, h.Sort);
                                // Every fee inserted here starts with FEESTATUS 1, whatever the
                                // entity's status is. Audit accepts 1 as a status from which a fee
                                // may be submitted with new status 2.
                                database.AddInParameter(command, PARM_FEE_STATUS, DbType.Int16, 1);
                                database.AddInParameter(command, PARM_FEE_FRT, DbType.String, h.FeeFrt);
                                database.AddInParameter(command, PARM_FEE_TAXRATE, DbType.Decimal, h.TaxRate);
                                database.AddInParameter(command, PARM_FEE_NOTAXAMOUNT, DbType.Decimal, h.NoTaxAmount);
                                database.AddInParameter(command, PARM_FEE_ACCTAXRATE, DbType.Decimal, h.AccTaxRate);
                                database.AddInParameter(command, PARM_FEE_LINENUM, DbType.Int16, h.LineNum);
                                database.AddInParameter(command, PARM_FEE_TAXUNIT_PRICE, DbType.Decimal, h.TaxUnitPrice);
                                database.AddInParameter(command, PARM_FEE_MODIFIEDUSER, DbType.String, userid);
                                database.AddInParameter(command, PARM_FEE_MODIFIEDTIME, DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                // WmsOutBsNo is passed as is, so null is allowed on this path,
                                // unlike in SaveUpdateFee.
                                database.AddInParameter(command, PARM_WMSOUTBSNO, DbType.String, h.WmsOutBsNo);
                                database.AddInParameter(command, PARM_PREAMOUNT, DbType.Decimal, h.PreAmount);
                                database.AddInParameter(command, PARM_INPUTMODE, DbType.String, h.INPUTMODE);
                                database.AddInParameter(command, "@IsInvoice", DbType.String, h.IsInvoice);
                                database.ExecuteNonQuery(command, trans);
                            }
                            else
                            {
                                // Parameters are added by name, so their order does not need to
                                // follow the SET clause. @gid feeds the WHERE clause, so an
                                // unknown GId updates nothing and raises no error.
                                commandupdate.Parameters.Clear();
                                database.AddInParameter(commandupdate, PARM_FEE_NAME, DbType.String, h.FeeName);
                                database.AddInParameter(commandupdate, PARM_FEE_DESCRIPTION, DbType.String, h.FeeDescription);
                                database.AddInParameter(commandupdate, PARM_FEE_CUSTOMER_TYPE, DbType.String, h.CustomerType);
                                database.AddInParameter(commandupdate, PARM_FEE_CUSTOMER_NAME, DbType.String, h.CustomerName);
                                database.AddInParameter(commandupdate, PARM_FEE_UNIT, DbType.String, h.Unit);
                                database.AddInParameter(commandupdate, PARM_FEE_UNIT_PRICE, DbType.Decimal, h.UnitPrice);
                                database.AddInParameter(commandupdate, PARM_FEE_QUANTITY, DbType.Decimal, h.Quantity);
                                database.AddInParameter(commandupdate, PARM_FEE_COMMISSION_RATE, DbType.Decimal, h.Commissionrate);
                                database.AddInParameter(commandupdate, PARM_FEE_AMOUNT, DbType.Decimal, h.Amount);
                                database.AddInParameter(commandupdate, PARM_FEE_CURRENCY, DbType.String, h.Currency);
                                database.AddInParameter(commandupdate, PARM_FEE_EXCHANGE_RATE, DbType.Decimal, h.ExChangerate);
                                database.AddInParameter(commandupdate, PARM_FEE_FRT, DbType.String, h.FeeFrt);
                                database.AddInParameter(commandupdate, PARM_FEE_REMARK, DbType.String, h.Remark);
                                database.AddInParameter(commandupdate, PARM_FEE_ISADVANCEPAY, DbType.String, h.IsAdvancedpay);
                                database.AddInParameter(commandupdate, PARM_WMSOUTBSNO, DbType.String, h.WmsOutBsNo);
                                database.AddInParameter(commandupdate, PARM_FEE_LINENUM, DbType.Int16, h.LineNum);
                                database.AddInParameter(commandupdate, PARM_FEE_TAXRATE, DbType.Decimal, h.TaxRate);
                                database.AddInParameter(commandupdate, PARM_FEE_NOTAXAMOUNT, DbType.Decimal, h.NoTaxAmount);
                                database.AddInParameter(commandupdate, PARM_FEE_ACCTAXRATE, DbType.Decimal, h.AccTaxRate);
                                database.AddInParameter(commandupdate, PARM_FEE_TAXUNIT_PRICE, DbType.Decimal, h.TaxUnitPrice);
                                database.AddInParameter(commandupdate, PARM_PREAMOUNT, DbType.Decimal, h.PreAmount);
                                database.AddInParameter(commandupdate, PARM_FEE_MODIFIEDUSER, DbType.String, userid);
                                database.AddInParameter(commandupdate, PARM_FEE_MODIFIEDTIME, DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                // ISOPEN and IsInvoice are updated here as well, again without
                                // normalisation.
                                database.AddInParameter(commandupdate, PARM_FEE_ISOPEN, DbType.String, h.IsOpen);
                                database.AddInParameter(commandupdate, "@IsInvoice", DbType.String, h.IsInvoice);
                                database.AddInParameter(commandupdate, PARM_FEE_GID, DbType.String, h.GId);
                                // Runs on the shared transaction, so an error on any row undoes
                                // all earlier rows.
                                database.ExecuteNonQuery(commandupdate, trans);
                            }
                        }
                    }

                    //提交事务
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Rollback runs inside the using block, before the connection is disposed. The
                    // early return means the success assignments below are never reached after a
                    // failure.
                    trans.Rollback();
                    returnvalue.Success = false;
                    returnvalue.Message = "保存出现错误，请重试或联系系统管理员";
                    return returnvalue;
                }

            }

            // Reached only when Commit succeeded, because the catch block returns on its own.
            returnvalue.Success = true;
            returnvalue.Message = "保存成功" + returnvalue.Message;
            return returnvalue;
        }

        #endregion

        //删除费用对象
        public static int DeleteFee(string tempGId)
        {
            // Deletes the given fees, and the ch_fee_do_service rows whose FEEID matches, in one
            // transaction. tempGId is a comma-separated list of GIDs, each optionally wrapped in
            // single quotes. Returns 1 after commit. On error it rolls back and rethrows.
            int intResult = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    List<SqlParameter> gidParms = new List<SqlParameter>();
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("Delete from ch_fee where  ");
                    // GetIdInList turns the list into @gid0, @gid1, … placeholders. Example:
                    // "'a','b'" gives "GId in (@gid0,@gid1)". With no usable id it yields NULL,
                    // and IN (NULL) matches no row, so an empty input deletes nothing.
                    strSql.Append(" GId in (" + GetIdInList(tempGId, gidParms) + ")");
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), gidParms.ToArray());
                    // A second parameter list is built from the same ids. The parameters of the
                    // first command are already owned by its collection and cannot be attached to
                    // a second command.
                    List<SqlParameter> feeIdParms = new List<SqlParameter>();
                    StringBuilder strSql2 = new StringBuilder();
                    strSql2.Append("Delete from ch_fee_do_service where  ");
                    strSql2.Append(" FEEID in (" + GetIdInList(tempGId, feeIdParms) + ")");
                    // Service rows are removed after the fee rows but in the same transaction, so
                    // a failure in either delete leaves both tables unchanged.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql2.ToString(), feeIdParms.ToArray());
                    //提交事务
                    trans.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    trans.Rollback();
                    intResult = -2;
                    throw (ex);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }

        public static int  p_op_gain(string bsno,string userId)
        {
          
            // Calls the p_op_gain stored procedure for one business number and user, outside any
            // transaction. The return value is always 0, and errors surface only as exceptions
            // from ExecuteNonQuery.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetStoredProcCommand("p_op_gain");
            database.AddInParameter(command, "@con_no", DbType.String, bsno);
            database.AddInParameter(command, "@userid", DbType.String, userId);
            database.ExecuteNonQuery(command);

            return 0;

        }
        #region 详细查询方法

        /// <summary>
        /// 返回数据库中满足指定查询条件的对象列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsChFee> GetDataList(string strCondition, int type, string optype, string userid, string username, string companyid)
        {
            // Combines up to three filters with AND: the caller's condition, the visibility
            // predicate from GetRangDAStr, and, for users without the modFeenotopen module, a rule
            // that limits fees entered by other users. Example: user U without the module and with
            // visibility 4 gets ENTEROPERATOR='U' and (ENTEROPERATOR='U' or another user's fee
            // with ISOPEN 0 or NULL).
            string strRang = GetRangDAStr(type, optype, userid, username, companyid);
            // The module check runs on every call. A false result adds the ISOPEN predicate built
            // below.
            bool isenabled = MsBaseInfoDAL.MsBaseInfoDAL.GetUserModuleEnable("modFeenotopen", userid);
            string openRang = "";
            if (!isenabled)
            {
                // A user always sees their own fees. Fees entered by others are kept only when
                // ISOPEN is 0 or NULL, so any other ISOPEN value hides them from this user.
                openRang = " ( ENTEROPERATOR='" + EscapeSql(userid) + "' OR ( ENTEROPERATOR<>'" + EscapeSql(userid) + "' AND (ISOPEN=0 OR ISOPEN IS NULL))) ";
                if (!string.IsNullOrEmpty(strRang))
                    strRang = strRang + " and " + openRang;
                else
                    strRang = openRang;
            }
            // strCondition is inserted verbatim, so it must be a complete SQL predicate over
            // ch_fee columns. If both the range and strCondition are empty strings, no WHERE
            // clause is added. A null strCondition combined with an empty range throws at Trim
            // below.
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,FeeStatus,");
            // Status and type display names come from tSysEnumValue through correlated subqueries,
            // keyed on an enum type id and language 0. A code without an enum row yields NULL,
            // which SetData turns into an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("FeeDescription,CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen");
            // OpName is the display name of the entering user. ENTEROPERATOR itself is still
            // returned as the stored id.
            strSql.Append(",(select ShowName from [user] where GID=ch_fee.EnteroPerator) as OpName");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            // MODIFIEDUSER is returned as the user's display name, not the stored id. An entity
            // read here and saved back through SaveUpdateFee gets MODIFIEDUSER overwritten with
            // the saving user's id anyway.
            strSql.Append(",ChequeNum,WmsOutBsNo,LineNum,(select showname from [user] where gid=ch_fee.MODIFIEDUSER) MODIFIEDUSER,MODIFIEDTIME ");
            // UNINVOICE treats NULL as 0 on both sides. Example: Amount 500 with Invoice NULL
            // gives 500, and Amount NULL with Invoice 100 gives -100.
            strSql.Append(",isnull(Amount,0)-isnull(INVOICE,0) UNINVOICE,PREAMOUNT,INPUTMODE ");
            // SetData reads the auditor's display name from this column, so every query passed to
            // SetData must return an Auditoperatorref column.
            strSql.Append(",(select showname from [user] where gid=ch_fee.Auditoperator) Auditoperatorref ");
            strSql.Append(" from ch_fee  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            //加排序
            strSql.Append(" order by sort,LineNum  ");
            // SetData reads columns by name, so the SELECT above and the mapping must stay in step
            // when a column is added or renamed.
            return SetData(strSql);
        }

        /// <summary>
        /// 返回数据库中满足指定查询条件的对象列表
        /// </summary>
        public static List<MsChFee> GetAllDataList(string strCondition)
        {
            // Same columns and ordering as GetDataList, but without the permission and open-fee
            // filters. Only the caller's condition restricts the rows, and a null condition throws
            // at Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("FeeDescription,CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee.EnteroPerator) as OpName");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            strSql.Append(",ChequeNum,WmsOutBsNo,LineNum,(select showname from [user] where gid=ch_fee.MODIFIEDUSER) MODIFIEDUSER,MODIFIEDTIME ");
            strSql.Append(",isnull(Amount,0)-isnull(INVOICE,0) UNINVOICE,PREAMOUNT,INPUTMODE ");
            strSql.Append(",(select showname from [user] where gid=ch_fee.Auditoperator) Auditoperatorref ");
            strSql.Append(" from ch_fee  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            //加排序
            strSql.Append(" order by sort,LineNum  ");
            return SetData(strSql);
        }

        /// <summary>
        /// Maps every row of any query that returns the full ch_fee column set, by column name.
        /// This is why GetModifyData, GetModifyAllData and GetOrderDataList supply constant
        /// placeholders for columns their tables lack. NULL numeric and date columns leave the
        /// model's default in place, and NULL strings become empty strings.
        /// </summary>
        private static List<MsChFee> SetData(StringBuilder strSql)
        {
            List<MsChFee> list = new List<MsChFee>();
            Database db = DatabaseFactory.CreateDatabase();
            // The query runs without parameters. All filtering must already be inside the SQL text
            // built by the caller.
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsChFee info = new MsChFee();
                    info.GId = Convert.ToString(idr["GId"]);
                    info.BsNo = Convert.ToString(idr["BsNo"]);
                    // FeeStatus is converted to Int16 and FeeType to decimal. The status codes
                    // compared in Audit and GetFeeCount therefore arrive here as small integers.
                    if (idr["FeeStatus"] != System.DBNull.Value)
                        info.FeeStatus = Convert.ToInt16(idr["FeeStatus"]);
                    info.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    if (idr["FeeType"] != System.DBNull.Value)
                        info.FeeType = Convert.ToDecimal(idr["FeeType"]);
                    info.FeeName = Convert.ToString(idr["FeeName"]);
                    info.FeeDescription = Convert.ToString(idr["FeeDescription"]);
                    info.CustomerType = Convert.ToString(idr["CustomerType"]);
                    info.CustomerName = Convert.ToString(idr["CustomerName"]);
                    info.Unit = Convert.ToString(idr["Unit"]);
                    if (idr["UnitPrice"] != System.DBNull.Value)
                        info.UnitPrice = Convert.ToDecimal(idr["UnitPrice"]);
                    if (idr["TaxUnitPrice"] != System.DBNull.Value)
                        info.TaxUnitPrice = Convert.ToDecimal(idr["TaxUnitPrice"]);
                    if (idr["Quantity"] != System.DBNull.Value)
                        info.Quantity = Convert.ToDecimal(idr["Quantity"]);
                    if (idr["TaxRate"] != System.DBNull.Value)
                        info.TaxRate = Convert.ToDecimal(idr["TaxRate"]);
                    if (idr["NoTaxAmount"] != System.DBNull.Value)
                        info.NoTaxAmount = Convert.ToDecimal(idr["NoTaxAmount"]);
                    if (idr["Amount"] != System.DBNull.Value)
                        info.Amount = Convert.ToDecimal(idr["Amount"]);
                    if (idr["AccTaxRate"] != System.DBNull.Value)
                        info.AccTaxRate = Convert.ToDecimal(idr["AccTaxRate"]);
                    info.Currency = Convert.ToString(idr["Currency"]);
                    if (idr["ExChangerate"] != System.DBNull.Value)
                        info.ExChangerate = Convert.ToDecimal(idr["ExChangerate"]);
                    info.Reason = Convert.ToString(idr["Reason"]);
                    info.Remark = Convert.ToString(idr["Remark"]);
                    if (idr["Commissionrate"] != System.DBNull.Value)
                        info.Commissionrate = Convert.ToDecimal(idr["Commissionrate"]);
                    if (idr["Settlement"] != System.DBNull.Value)
                        info.Settlement = Convert.ToDecimal(idr["Settlement"]);
                    if (idr["Invoice"] != System.DBNull.Value)
                        info.Invoice = Convert.ToDecimal(idr["Invoice"]);
                    if (idr["OrderAmount"] != System.DBNull.Value)
                        info.OrderAmount = Convert.ToDecimal(idr["OrderAmount"]);
                    if (idr["OrderInvoice"] != System.DBNull.Value)
                        info.OrderInvoice = Convert.ToDecimal(idr["OrderInvoice"]);
                    if (idr["SubmitDate"] != System.DBNull.Value)
                        info.SubmitDate = Convert.ToDateTime(idr["SubmitDate"]);
                    // Auditoperator receives the display name from Auditoperatorref, not the
                    // stored operator id. The property holds a name after reading.
                    info.Auditoperator = Convert.ToString(idr["Auditoperatorref"]);
                    if (idr["AuditDate"] != System.DBNull.Value)
                        info.AuditDate = Convert.ToDateTime(idr["AuditDate"]);
                    info.EnteroPerator = Convert.ToString(idr["EnteroPerator"]);
                    info.OpName = Convert.ToString(idr["OpName"]);
                    if (idr["EnterDate"] != System.DBNull.Value)
                        info.EnterDate = Convert.ToDateTime(idr["EnterDate"]);
                    info.DebitNo = Convert.ToString(idr["DebitNo"]);
                    info.IsDebit = Convert.ToString(idr["IsDebit"]);
                    // Boolean-like columns set "1" only when the value is true. False or NULL
                    // leaves the property as the model initialises it, and "0" is never written
                    // here.
                    if (idr["IsOpen"] != System.DBNull.Value)
                        if (Convert.ToBoolean(idr["IsOpen"]) == true)
                            info.IsOpen = "1";
                    if (idr["IsAdvancedpay"] != System.DBNull.Value)
                        if (Convert.ToBoolean(idr["IsAdvancedpay"]) == true)
                            info.IsAdvancedpay = "1";
                    // Sort is kept as text, and only when it is not NULL.
                    if (idr["Sort"] != System.DBNull.Value)
                        info.Sort = Convert.ToString(idr["Sort"]);
                    if (idr["IsInvoice"] != System.DBNull.Value)
                        if (Convert.ToBoolean(idr["IsInvoice"]) == true)
                            info.IsInvoice = "1";
                    info.FeeFrt = Convert.ToString(idr["FeeFrt"]);
                    if (idr["IsCrmOrderFee"] != System.DBNull.Value)
                        info.IsCrmOrderFee = Convert.ToString(idr["IsCrmOrderFee"]);
                    if (idr["AuditStatus"] != System.DBNull.Value)
                        info.AuditStatus = Convert.ToDecimal(idr["AuditStatus"]);
                    info.InvoiceNum = Convert.ToString(idr["InvoiceNum"]);
                    info.ChequeNum = Convert.ToString(idr["ChequeNum"]);
                    // WmsOutBsNo becomes an empty string when NULL, which satisfies the non-null
                    // requirement of SaveUpdateFee when entities read here are saved again.
                    info.WmsOutBsNo = Convert.ToString(idr["WmsOutBsNo"]);
                    if (idr["LineNum"] != System.DBNull.Value)
                        info.LineNum = Convert.ToDecimal(idr["LineNum"]);
                    info.MODIFIEDUSER = Convert.ToString(idr["MODIFIEDUSER"]);
                    if (idr["MODIFIEDTIME"] != System.DBNull.Value)
                        info.MODIFIEDTIME = Convert.ToDateTime(idr["MODIFIEDTIME"]);
                    if (idr["UNINVOICE"] != System.DBNull.Value)
                        info.UNINVOICE = Convert.ToDecimal(idr["UNINVOICE"]);
                    if (idr["PREAMOUNT"] != System.DBNull.Value)
                        info.PreAmount = Convert.ToDecimal(idr["PREAMOUNT"]);
                    info.INPUTMODE = Convert.ToString(idr["INPUTMODE"]);
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }

        /// <summary>
        /// Like GetDataList but without the open-fee rule. It also returns SALESNO and DELIVERYNO
        /// instead of PREAMOUNT, INPUTMODE and Auditoperatorref, mapped by SetImportData onto
        /// MsChFeeImport.
        /// </summary>
        public static List<MsChFeeImport> GetImportDataList(string strCondition, int type, string optype, string userid, string username, string companyid)
        {
            string strRang = GetRangDAStr(type, optype, userid, username, companyid);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("FeeDescription,CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee.EnteroPerator) as OpName");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            strSql.Append(",ChequeNum,WmsOutBsNo,LineNum,(select showname from [user] where gid=ch_fee.MODIFIEDUSER) MODIFIEDUSER,MODIFIEDTIME ");
            strSql.Append(",isnull(Amount,0)-isnull(INVOICE,0) UNINVOICE,SALESNO,DELIVERYNO ");
            strSql.Append(" from ch_fee  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            //加排序
            strSql.Append(" order by sort,LineNum  ");
            return SetImportData(strSql);
        }
        /// <summary>
        /// Unlike SetData, many numeric columns are converted without a NULL check, and Convert
        /// throws InvalidCastException on DBNull. FeeStatus, FeeType, UnitPrice, Quantity, Amount,
        /// ExChangerate, Commissionrate, Settlement, OrderAmount, OrderInvoice, AuditStatus and
        /// LineNum must therefore be non-NULL in every row, or the whole read fails.
        /// </summary>
        private static List<MsChFeeImport> SetImportData(StringBuilder strSql)
        {
            List<MsChFeeImport> list = new List<MsChFeeImport>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsChFeeImport info = new MsChFeeImport();
                    info.GId = Convert.ToString(idr["GId"]);
                    info.BsNo = Convert.ToString(idr["BsNo"]);
                    info.FeeStatus = Convert.ToInt16(idr["FeeStatus"]);
                    info.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    info.FeeType = Convert.ToDecimal(idr["FeeType"]);
                    info.FeeName = Convert.ToString(idr["FeeName"]);
                    info.FeeDescription = Convert.ToString(idr["FeeDescription"]);
                    info.CustomerType = Convert.ToString(idr["CustomerType"]);
                    info.CustomerName = Convert.ToString(idr["CustomerName"]);
                    info.Unit = Convert.ToString(idr["Unit"]);
                    info.UnitPrice = Convert.ToDecimal(idr["UnitPrice"]);
                    if (idr["TaxUnitPrice"] != System.DBNull.Value)
                        info.TaxUnitPrice = Convert.ToDecimal(idr["TaxUnitPrice"]);
                    info.Quantity = Convert.ToDecimal(idr["Quantity"]);
                    if (idr["TaxRate"] != System.DBNull.Value)
                        info.TaxRate = Convert.ToDecimal(idr["TaxRate"]);
                    if (idr["NoTaxAmount"] != System.DBNull.Value)
                        info.NoTaxAmount = Convert.ToDecimal(idr["NoTaxAmount"]);
                    info.Amount = Convert.ToDecimal(idr["Amount"]);
                    if (idr["AccTaxRate"] != System.DBNull.Value)
                        info.AccTaxRate = Convert.ToDecimal(idr["AccTaxRate"]);
                    info.Currency = Convert.ToString(idr["Currency"]);
                    info.ExChangerate = Convert.ToDecimal(idr["ExChangerate"]);
                    info.Reason = Convert.ToString(idr["Reason"]);
                    info.Remark = Convert.ToString(idr["Remark"]);
                    info.Commissionrate = Convert.ToDecimal(idr["Commissionrate"]);
                    info.Settlement = Convert.ToDecimal(idr["Settlement"]);
                    if (idr["Invoice"] != System.DBNull.Value)
                        info.Invoice = Convert.ToDecimal(idr["Invoice"]);
                    info.OrderAmount = Convert.ToDecimal(idr["OrderAmount"]);
                    info.OrderInvoice = Convert.ToDecimal(idr["OrderInvoice"]);
                    if (idr["SubmitDate"] != System.DBNull.Value)
                        info.SubmitDate = Convert.ToDateTime(idr["SubmitDate"]);
                    // Auditoperator here holds the stored operator value, because this query
                    // returns no display-name column for it.
                    info.Auditoperator = Convert.ToString(idr["Auditoperator"]);
                    if (idr["AuditDate"] != System.DBNull.Value)
                        info.AuditDate = Convert.ToDateTime(idr["AuditDate"]);
                    info.EnteroPerator = Convert.ToString(idr["EnteroPerator"]);
                    info.OpName = Convert.ToString(idr["OpName"]);
                    if (idr["EnterDate"] != System.DBNull.Value)
                        info.EnterDate = Convert.ToDateTime(idr["EnterDate"]);
                    info.DebitNo = Convert.ToString(idr["DebitNo"]);
                    info.IsDebit = Convert.ToString(idr["IsDebit"]);
                    // IsOpen, IsAdvancedpay and IsInvoice keep the textual form of the column
                    // value rather than the "1" marker that SetData produces.
                    info.IsOpen = Convert.ToString(idr["IsOpen"]);
                    info.IsAdvancedpay = Convert.ToString(idr["IsAdvancedpay"]);
                    info.Sort = Convert.ToString(idr["Sort"]);
                    info.IsInvoice = Convert.ToString(idr["IsInvoice"]);
                    info.FeeFrt = Convert.ToString(idr["FeeFrt"]);
                    info.IsCrmOrderFee = Convert.ToString(idr["IsCrmOrderFee"]);
                    info.AuditStatus = Convert.ToDecimal(idr["AuditStatus"]);
                    info.InvoiceNum = Convert.ToString(idr["InvoiceNum"]);
                    info.ChequeNum = Convert.ToString(idr["ChequeNum"]);
                    info.WmsOutBsNo = Convert.ToString(idr["WmsOutBsNo"]);
                    info.LineNum = Convert.ToDecimal(idr["LineNum"]);
                    info.MODIFIEDUSER = Convert.ToString(idr["MODIFIEDUSER"]);
                    if (idr["MODIFIEDTIME"] != System.DBNull.Value)
                        info.MODIFIEDTIME = Convert.ToDateTime(idr["MODIFIEDTIME"]);
                    // UNINVOICE is computed with ISNULL in the query, so it is never NULL and
                    // converts without a check.
                    info.UNINVOICE = Convert.ToDecimal(idr["UNINVOICE"]);
                    info.SALESNO = Convert.ToString(idr["SALESNO"]);
                    info.DELIVERYNO = Convert.ToString(idr["DELIVERYNO"]);
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }

        /// <summary>
        /// Builds a profit grid from v_ch_fee_gain: one row per business number and customer, plus
        /// one total row per business number. It uses the same open-fee rule as GetDataList, but
        /// with the visibility predicate from GetSumRangDAStr.
        /// </summary>
        public static List<MsChFeeGain> GetDataGainList(string strCondition, string userid, string username, string companyid)
        {
            string strRang = GetSumRangDAStr(userid, username, companyid);
            bool isenabled = MsBaseInfoDAL.MsBaseInfoDAL.GetUserModuleEnable("modFeenotopen", userid);
            string openRang = "";
            if (!isenabled)
            {
                openRang = " ( ENTEROPERATOR='" + EscapeSql(userid) + "' OR ( ENTEROPERATOR<>'" + EscapeSql(userid) + "' AND (ISOPEN=0 OR ISOPEN IS NULL))) ";
                if (!string.IsNullOrEmpty(strRang))
                    strRang = strRang + " and " + openRang;
                else
                    strRang = openRang;
            }
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Detail rows carry GId '' and, in DRC, the number of FEETYPE 2 rows. Total rows carry
            // GId '1', a fixed label as CUSTOMERNAME and DRC 100. ORDER BY GId,DRC therefore lists
            // every detail row before every total row.
            strSql.Append(" '' GId,BsNo,CUSTOMERNAME,");
            // FEETYPE 1 amounts are summed into the DR columns and FEETYPE 2 into the CR columns.
            // Each is split into RMB, USD and all other currencies. Example: FEETYPE 1 rows of 100
            // RMB and 10 USD give RMBDR 100, USDDR 10 and OTDR 0.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTCR,");
            // The TTL columns sum amount times exchange rate across all currencies, and a NULL
            // rate counts as 0. Rates of 1 and 7 in the example above give TTLDR 100 + 70 = 170.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN 1 ELSE 0 END),0) AS DRC");
            strSql.Append(" from v_ch_fee_gain  ");
            // The caller's condition is appended to both halves of the UNION, so it may only name
            // columns of v_ch_fee_gain and must be a valid predicate for both.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append("Group by BsNo,CUSTOMERNAME ");
            // UNION rather than UNION ALL removes exact duplicate rows. Detail and total rows
            // always differ in GId, so neither half removes rows of the other.
            strSql.Append("UNION SELECT ");
            strSql.Append(" '1' GId,BsNo,'合计' CUSTOMERNAME,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("100 AS DRC");
            strSql.Append(" from v_ch_fee_gain  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append("Group by BsNo ORDER BY GId,DRC ");
            return SetGainData(strSql);
        }
        /// <summary>
        /// Copies the sums, rounds the converted totals to two places and derives each profit
        /// column as DR minus CR. Example: TTLDR 170.456 rounds to 170.46, and with TTLCR 100.00
        /// the TTLPROFIT is 70.46. The currency profits use the unrounded sums.
        /// </summary>
        private static List<MsChFeeGain> SetGainData(StringBuilder strSql)
        {
            List<MsChFeeGain> list = new List<MsChFeeGain>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsChFeeGain info = new MsChFeeGain();
                    info.GId = Convert.ToString(idr["GId"]);
                    info.BsNo = Convert.ToString(idr["BsNo"]);
                    info.CUSTOMERNAME = Convert.ToString(idr["CUSTOMERNAME"]);
                    info.RMBDR = Convert.ToDecimal(idr["RMBDR"]);
                    info.RMBCR = Convert.ToDecimal(idr["RMBCR"]);
                    info.USDDR = Convert.ToDecimal(idr["USDDR"]);
                    info.USDCR = Convert.ToDecimal(idr["USDCR"]);
                    info.OTDR = Convert.ToDecimal(idr["OTDR"]);
                    info.OTCR = Convert.ToDecimal(idr["OTCR"]);
                    info.TTLDR = Math.Round(Convert.ToDecimal(idr["TTLDR"]), 2);
                    info.TTLCR = Math.Round(Convert.ToDecimal(idr["TTLCR"]), 2);
                    info.RMBPROFIT = info.RMBDR - info.RMBCR;
                    info.USDPROFIT = info.USDDR - info.USDCR;
                    info.OTPROFIT = info.OTDR - info.OTCR;
                    info.TTLPROFIT = info.TTLDR - info.TTLCR;
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }
        /// <summary>
        /// Produces one aggregate row per business number, with tax-inclusive AMOUNT sums and
        /// tax-exclusive NOTAXAMOUNT sums per currency bucket. SetOPGainData expands each aggregate
        /// into four display rows. Filtering follows GetDataGainList.
        /// </summary>
        public static List<MsOpGain> GetOPGainList(string strCondition, string userid, string username, string companyid)
        {
            string strRang = GetSumRangDAStr(userid, username, companyid);
            bool isenabled = MsBaseInfoDAL.MsBaseInfoDAL.GetUserModuleEnable("modFeenotopen", userid);
            string openRang = "";
            if (!isenabled)
            {
                openRang = " ( ENTEROPERATOR='" + EscapeSql(userid) + "' OR ( ENTEROPERATOR<>'" + EscapeSql(userid) + "' AND (ISOPEN=0 OR ISOPEN IS NULL))) ";
                if (!string.IsNullOrEmpty(strRang))
                    strRang = strRang + " and " + openRang;
                else
                    strRang = openRang;
            }
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BsNo,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDDR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDCR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTDR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTCR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS DRTTL");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS CRTTL");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXRMBDR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXRMBCR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXUSDDR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXUSDCR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(NOTAXAMOUNT,0) END) END) ELSE 0 END),0) AS NOTAXOTDR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(NOTAXAMOUNT,0) END) END) ELSE 0 END),0) AS NOTAXOTCR");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(NOTAXAMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS NOTAXDRTTL");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(NOTAXAMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS NOTAXCRTTL");
            strSql.Append(" from v_ch_fee_gain  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" GROUP BY BsNo  ");
            return SetOPGainData(strSql);
        }
        /// <summary>
        /// Expands each aggregate row into four MsOpGain rows in a fixed order: RMB, USD, other
        /// currencies, total. PR is DR minus CR, and NORATEPR is the same on the tax-exclusive
        /// sums. With several business numbers the groups of four repeat in reader order.
        /// </summary>
        private static List<MsOpGain> SetOPGainData(StringBuilder strSql)
        {
            List<MsOpGain> list = new List<MsOpGain>();
            Database db = DatabaseFactory.CreateDatabase();
            // The system parameter PROFITRATEDR chooses the base of the profit rate on the total
            // row. It is read once per call, before the reader opens.
            SysParamSet sysprofit = MsSysParamSetDAL.GetData("PARAMNAME='PROFITRATEDR'");
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsOpGain rmbinfo = new MsOpGain();
                    rmbinfo.CURR = "人民币";
                    if (idr["NOTAXRMBDR"] != System.DBNull.Value)
                        rmbinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXRMBDR"]);
                    rmbinfo.DR = Convert.ToDecimal(idr["RMBDR"]);
                    if (idr["NOTAXRMBCR"] != System.DBNull.Value)
                        rmbinfo.NORATECR = Convert.ToDecimal(idr["NOTAXRMBCR"]);
                    rmbinfo.CR = Convert.ToDecimal(idr["RMBCR"]);
                    rmbinfo.NORATEPR = rmbinfo.NORATEDR - rmbinfo.NORATECR;
                    rmbinfo.PR = rmbinfo.DR - rmbinfo.CR;
                    list.Add(rmbinfo);
                    MsOpGain usdinfo = new MsOpGain();
                    usdinfo.CURR = "美元";
                    if (idr["NOTAXUSDDR"] != System.DBNull.Value)
                        usdinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXUSDDR"]);
                    usdinfo.DR = Convert.ToDecimal(idr["USDDR"]);
                    if (idr["NOTAXUSDCR"] != System.DBNull.Value)
                        usdinfo.NORATECR = Convert.ToDecimal(idr["NOTAXUSDCR"]);
                    usdinfo.CR = Convert.ToDecimal(idr["USDCR"]);
                    usdinfo.NORATEPR = usdinfo.NORATEDR - usdinfo.NORATECR;
                    usdinfo.PR = usdinfo.DR - usdinfo.CR;
                    list.Add(usdinfo);
                    MsOpGain otinfo = new MsOpGain();
                    otinfo.CURR = "其他币别";
                    if (idr["NOTAXOTDR"] != System.DBNull.Value)
                        otinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXOTDR"]);
                    otinfo.DR = Convert.ToDecimal(idr["OTDR"]);
                    if (idr["NOTAXOTCR"] != System.DBNull.Value)
                        otinfo.NORATECR = Convert.ToDecimal(idr["NOTAXOTCR"]);
                    otinfo.CR = Convert.ToDecimal(idr["OTCR"]);
                    otinfo.NORATEPR = otinfo.NORATEDR - otinfo.NORATECR;
                    otinfo.PR = otinfo.DR - otinfo.CR;
                    list.Add(otinfo);
                    MsOpGain ttlinfo = new MsOpGain();
                    ttlinfo.CURR = "合计";
                    if (idr["NOTAXDRTTL"] != System.DBNull.Value)
                        ttlinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXDRTTL"]);
                    ttlinfo.DR = Convert.ToDecimal(idr["DRTTL"]);
                    if (idr["NOTAXCRTTL"] != System.DBNull.Value)
                        ttlinfo.NORATECR = Convert.ToDecimal(idr["NOTAXCRTTL"]);
                    ttlinfo.CR = Convert.ToDecimal(idr["CRTTL"]);
                    ttlinfo.NORATEPR = ttlinfo.NORATEDR - ttlinfo.NORATECR;
                    ttlinfo.PR = ttlinfo.DR - ttlinfo.CR;
                    // A parameter value of "1" divides profit by CR, and any other value divides
                    // by DR. Either way the result is a percentage rounded to two places, and 0
                    // when the divisor is 0. Example: DR 1000, CR 800 and PR 200 give 20.00 by DR
                    // and 25.00 by CR.
                    if (sysprofit.PARAMVALUE != "1")
                    {
                        if (ttlinfo.DR == 0)
                            ttlinfo.PROFITRATE = 0;
                        else
                            ttlinfo.PROFITRATE = Math.Round((ttlinfo.PR / ttlinfo.DR) * 100, 2);
                    }
                    else
                    {
                        if (ttlinfo.CR == 0)
                            ttlinfo.PROFITRATE = 0;
                        else
                            ttlinfo.PROFITRATE = Math.Round((ttlinfo.PR / ttlinfo.CR) * 100, 2);
                    }
                    list.Add(ttlinfo);
                }
                idr.Close();
            }
            // An empty result still yields four zero rows, so the grid always shows every currency
            // line. PROFITRATE is not set on these rows and keeps the model default.
            if (list.Count == 0)
            {
                MsOpGain rmbinfo = new MsOpGain();
                rmbinfo.CURR = "人民币";
                rmbinfo.NORATEDR = 0;
                rmbinfo.DR = 0;
                rmbinfo.NORATECR = 0;
                rmbinfo.CR = 0;
                rmbinfo.NORATEPR = 0;
                rmbinfo.PR = 0;
                list.Add(rmbinfo);
                MsOpGain usdinfo = new MsOpGain();
                usdinfo.CURR = "美元";
                usdinfo.NORATEDR = 0;
                usdinfo.DR = 0;
                usdinfo.NORATECR = 0;
                usdinfo.CR = 0;
                usdinfo.NORATEPR = 0;
                usdinfo.PR = 0;
                list.Add(usdinfo);
                MsOpGain otinfo = new MsOpGain();
                otinfo.CURR = "其他币别";
                otinfo.NORATEDR = 0;
                otinfo.DR = 0;
                otinfo.NORATECR = 0;
                otinfo.CR = 0;
                otinfo.NORATEPR = 0;
                otinfo.PR = 0;
                list.Add(otinfo);
                MsOpGain ttlinfo = new MsOpGain();
                ttlinfo.CURR = "合计";
                ttlinfo.NORATEDR = 0;
                ttlinfo.DR = 0;
                ttlinfo.NORATECR = 0;
                ttlinfo.CR = 0;
                ttlinfo.NORATEPR = 0;
                ttlinfo.PR = 0;
                list.Add(ttlinfo);
            }
            return list;
        }
        #endregion

        ///<summary>
        ///获得费用修改申请数据
        ///</summary>
        public static List<MsChFee> GetModifyData(string FeeID, string ApplyType)
        {
            // Reads change requests with APPLYSTATUS 1 for one fee and apply type from
            // ch_fee_modify. It shapes them like ch_fee rows so SetData can map them: TYPE is
            // aliased to FeeType, Frt to FeeFrt, and the columns the table lacks are filled with
            // constants.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,0 as FeeStatus,");
            strSql.Append(" '' as FeeStatus_Ref");
            strSql.Append(",TYPE as FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee_modify.TYPE) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append(" '' as FeeDescription,'' as CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            // The constant columns satisfy SetData's reads by name. A NULL constant leaves the
            // model default, and 0 in IsOpen, IsAdvancedpay or IsInvoice leaves the flags unset.
            strSql.Append(",Remark,Commissionrate,0 Settlement,0 Invoice,0 OrderAmount,0 OrderInvoice,null SubmitDate");
            strSql.Append(",'' Auditoperator,null AuditDate,'' EnteroPerator,null EnterDate,'' DebitNo,'' IsDebit,0 IsOpen");
            strSql.Append(",'' as OpName");
            strSql.Append(",0 IsAdvancedpay,0 Sort,0 IsInvoice,Frt FeeFrt,'' IsCrmOrderFee,0 AuditStatus,0 InvoiceNum");
            strSql.Append(",'' ChequeNum,'' WmsOutBsNo,0 LineNum");
            strSql.Append(",'' MODIFIEDUSER,null MODIFIEDTIME,0 UNINVOICE,0 PREAMOUNT,'' INPUTMODE ");
            strSql.Append(",'' Auditoperatorref ");
            strSql.Append(" from ch_fee_modify  ");
            // Both values are escaped before being quoted into the literal, so a quote inside
            // FeeID or ApplyType stays part of the value.
            strSql.Append(" where APPLYSTATUS=1 AND APPLYTYPE='" + EscapeSql(ApplyType) + "' AND FEEID='" + EscapeSql(FeeID) + "'");
            return SetData(strSql);
        }

        /// <summary>
        /// 不考虑审核状态，获得费用申请所有数据
        /// </summary>
        /// <param name="FeeID"></param>
        /// <param name="ApplyType"></param>
        /// <returns></returns>
        public static List<MsChFee> GetModifyAllData(string FeeID, string ApplyType)
        {
            // Same shape and mapping as GetModifyData, but without the APPLYSTATUS filter, so
            // requests in every state are returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,0 as FeeStatus,");
            strSql.Append(" '' as FeeStatus_Ref");
            strSql.Append(",TYPE as FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee_modify.TYPE) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append(" '' as FeeDescription,'' as CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,0 Settlement,0 Invoice,0 OrderAmount,0 OrderInvoice,null SubmitDate");
            strSql.Append(",'' Auditoperator,null AuditDate,'' EnteroPerator,null EnterDate,'' DebitNo,'' IsDebit,0 IsOpen");
            strSql.Append(",'' as OpName");
            strSql.Append(",0 IsAdvancedpay,0 Sort,0 IsInvoice,Frt FeeFrt,'' IsCrmOrderFee,0 AuditStatus,'' InvoiceNum");
            strSql.Append(",'' ChequeNum,'' WmsOutBsNo,0 LineNum");
            strSql.Append(",'' MODIFIEDUSER,null MODIFIEDTIME,0 UNINVOICE,0 PREAMOUNT,'' INPUTMODE");
            strSql.Append(",'' Auditoperatorref ");
            strSql.Append(" from ch_fee_modify  ");
            strSql.Append(" where APPLYTYPE='" + EscapeSql(ApplyType) + "' AND FEEID='" + EscapeSql(FeeID) + "'");
            return SetData(strSql);
        }

        /// <summary>
        /// 返回数据库中满足指定查询条件的调账记录列表
        /// </summary>
        public static List<MsOpAmend> GetAmendList(string strCondition)
        {
            // Reads adjustment records from op_amend, ordered by creation time. FEESTATUSREF is a
            // lock label computed in SQL: FEESTATUS 1 gives one label, and any other value,
            // including NULL, gives the other. strCondition is appended verbatim and must not be
            // null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,BSNO,PARENTID,FEESTATUS,ACCDATE,CREATEUSER,CREATETIME,REASON,REMARKS");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '已锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(" from op_amend  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            //加排序
            strSql.Append(" order by CREATETIME  ");
            return SetAmendData(strSql);
        }
        private static List<MsOpAmend> SetAmendData(StringBuilder strSql)
        {
            List<MsOpAmend> list = new List<MsOpAmend>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsOpAmend info = new MsOpAmend();
                    info.GID = Convert.ToString(idr["GID"]);
                    info.BSNO = Convert.ToString(idr["BSNO"]);
                    info.PARENTID = Convert.ToString(idr["PARENTID"]);
                    // FEESTATUS goes through Convert.ToBoolean, so it must be non-NULL in every
                    // row. ACCDATE and CREATETIME are kept as their text form rather than parsed.
                    info.FEESTATUS = Convert.ToBoolean(idr["FEESTATUS"]);
                    info.FEESTATUSREF = Convert.ToString(idr["FEESTATUSREF"]);
                    info.ACCDATE = Convert.ToString(idr["ACCDATE"]);
                    info.REASON = Convert.ToString(idr["REASON"]);
                    info.REMARKS = Convert.ToString(idr["REMARKS"]);
                    if (idr["CREATETIME"] != System.DBNull.Value)
                        info.CREATETIME = Convert.ToString(idr["CREATETIME"]);
                    info.CREATEUSER = Convert.ToString(idr["CREATEUSER"]);
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }

        ///<summary>
        ///返回费用单件数单位数据
        ///</summary>
        public static List<MsFeeUnit> GetCtnUnitList(string bsno, string bstype)
        {
            // Returns the units and quantities offered when pricing a fee for one business. The
            // first seven characters of bsno, or else bstype, choose the source tables, and the
            // matching Set*CtnUnitData method builds the list. bsno must have at least seven
            // characters, or Substring throws.
            StringBuilder strSql = new StringBuilder();
            string seaetype = bsno.Substring(0, 7);
            // Escaping happens after the prefix is taken, so the prefix test sees the raw value.
            // Every literal below uses the escaped value.
            bsno = EscapeSql(bsno);
            // The union returns one header row with PKGS, KGS and CBM from op_seae, and one row
            // per distinct container type from OP_CTN with zeros in those columns. ORDER BY PKGS
            // desc is what puts the header first, and SetSeaeCtnUnitData takes the weights from
            // whichever row arrives first.
            if (seaetype == "topseae" || bstype == "op_Seae")
            {
                strSql.Append("SELECT PKGS,KGS,CBM,KGS AS NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,0 AS CTNNUM,0 AS TEU,'' AS CTNALL");
                strSql.Append(" from op_seae ");
                strSql.Append(" where bsno='" + bsno + "'");
                strSql.Append(" union ");
                strSql.Append("SELECT 0 AS PKGS,0 AS KGS,0 AS CBM,0 AS NETWEIGHT,");
                strSql.Append("P.SIZE,P.CTN,SUM(P.CTNNUM) AS CTNNUM,SUM(P.TEU) AS TEU,P.CTNALL");
                strSql.Append(" from OP_CTN P ");
                strSql.Append(" where p.bsno='" + bsno + "'");
                //用于操作管理箱型改变，则箱型合并
                strSql.Append(" GROUP BY P.SIZE,P.CTN,P.CTNALL");
                strSql.Append("  order by PKGS desc");
                return SetSeaeCtnUnitData(strSql);
            }
            else if (seaetype == "topseai" || bstype == "op_Zenmerio")
            {
                // Same union shape, but the header row comes from op_zenmerio and carries its own
                // NETWEIGHT column instead of repeating KGS.
                strSql.Append("SELECT PKGS,KGS,CBM,NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,0 AS CTNNUM,0 AS TEU,'' AS CTNALL");
                strSql.Append(" from op_zenmerio ");
                strSql.Append(" where bsno='" + bsno + "'");
                strSql.Append(" union ");
                strSql.Append("SELECT 0 AS PKGS,0 AS KGS,0 AS CBM,0 AS NETWEIGHT,");
                strSql.Append("P.SIZE,P.CTN,SUM(P.CTNNUM) AS CTNNUM,SUM(P.TEU) AS TEU,P.CTNALL");
                strSql.Append(" from OP_CTN P ");
                strSql.Append(" where p.bsno='" + bsno + "'");
                //用于操作管理箱型改变，则箱型合并
                strSql.Append(" GROUP BY P.SIZE,P.CTN,P.CTNALL");
                strSql.Append("  order by PKGS desc");
                return SetSeaeCtnUnitData(strSql);
            }
            else if (bstype == "apply")
            {
                // The apply business has no container part, so only the header row is read and no
                // container entries are produced.
                strSql.Append("SELECT PKGS,KGS,CBM,NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,0 AS CTNNUM,0 AS TEU,'' AS CTNALL");
                strSql.Append(" from op_apply ");
                strSql.Append(" where bsno='" + bsno + "'");
                return SetSeaeCtnUnitData(strSql);
            }
            else if (bstype == "op_SeaeOrder")
            {
                // For sea orders the container rows come from crm_seaeorderctn, keyed by ordno.
                // CTNNUM is summed per CTNALL and TEU is always 0, so the TEU total in the result
                // stays 0.
                strSql.Append("SELECT PKGS,KGS,CBM,0 AS NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,0 AS CTNNUM,0 AS TEU,'' AS CTNALL");
                strSql.Append(" from crm_seaeorder ");
                strSql.Append(" where bsno='" + bsno + "'");
                strSql.Append(" union ");
                strSql.Append("SELECT 0 AS PKGS,0 AS KGS,0 AS CBM,0 AS NETWEIGHT,");
                strSql.Append("'' as SIZE,'' as CTN,SUM(P.CTNNUM) AS CTNNUM,0 AS TEU,P.CTNALL");
                strSql.Append(" from crm_seaeorderctn P ");
                strSql.Append(" where p.ordno='" + bsno + "'");
                //用于操作管理箱型改变，则箱型合并
                strSql.Append(" GROUP BY P.CTNALL ");
                strSql.Append("  order by PKGS desc ");
                return SetSeaeCtnUnitData(strSql);
            }
            else if (bstype == "op_other")
            {
                // op_other returns a single row that carries CTNALL and CTNNUM itself. When CTNALL
                // is filled, that one row yields both the weight entries and a container entry.
                strSql.Append("SELECT PKGS,KGS,CBM,NETWEIGHT,");
                strSql.Append("'' as SIZE,CTNALL AS CTN,CTNNUM,0 AS TEU,CTNALL");
                strSql.Append(" from op_other ");
                strSql.Append(" where bsno='" + bsno + "'");
                return SetSeaeCtnUnitData(strSql);
            }
            else if (bstype == "op_railway")
            {
                // Railway uses the same union shape, but SetRailwayCtnUnitData adds wagon units
                // and applies its own chargeable-ton rule.
                strSql.Append("SELECT PKGS,KGS,CBM,KGS as NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,CTNNUM,0 AS TEU,CTNALL");
                strSql.Append(" from op_railway ");
                strSql.Append(" where bsno='" + bsno + "'");
                strSql.Append(" union ");
                strSql.Append("SELECT 0 AS PKGS,0 AS KGS,0 AS CBM,0 AS NETWEIGHT,");
                strSql.Append("P.SIZE,P.CTN,SUM(P.CTNNUM) AS CTNNUM,SUM(P.TEU) AS TEU,P.CTNALL");
                strSql.Append(" from OP_CTN P ");
                strSql.Append(" where p.bsno='" + bsno + "'");
                //用于操作管理箱型改变，则箱型合并
                strSql.Append(" GROUP BY P.SIZE,P.CTN,P.CTNALL");
                strSql.Append("  order by PKGS desc");
                return SetRailwayCtnUnitData(strSql);
            }
            else if (bstype == "op_aire")
            {
                // Air business uses FEEKGS both as gross weight and as net weight, and returns no
                // container data.
                strSql.Append("SELECT PKGS,FEEKGS KGS,CBM,FEEKGS NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,0 CTNNUM,0 AS TEU,'' CTNALL");
                strSql.Append(" from op_aire ");
                strSql.Append(" where bsno='" + bsno + "'");
                return SetSeaeCtnUnitData(strSql);
            }
            else if (bstype == "op_airi")
            {
                strSql.Append("SELECT PKGS,FEEKGS KGS,CBM,FEEKGS NETWEIGHT,");
                strSql.Append("'' as SIZE,'' AS CTN,0 CTNNUM,0 AS TEU,'' CTNALL");
                strSql.Append(" from op_airi");
                strSql.Append(" where bsno='" + bsno + "'");
                return SetSeaeCtnUnitData(strSql);

            }

            // Any other business type reaches this point with strSql still empty. SetCtnUnitData
            // does not read it and returns a generic unit list.
            return SetCtnUnitData(strSql);
        }
        /// <summary>
        /// 返回费用单件数单位数据
        /// </summary>
        private static List<MsFeeUnit> SetCtnUnitData(StringBuilder strSql)
        {
            // Builds a fixed list: every code_ctn container code with quantity 1, then the
            // single-ticket unit with 1, then the remaining generic units with 0 for the user to
            // fill in. The result does not depend on the business.
            List<MsFeeUnit> list = new List<MsFeeUnit>();
            //箱信息
            StringBuilder strCtnSql = new StringBuilder();
            strCtnSql.Append("SELECT CTN from code_ctn");
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strCtnSql.ToString()))
            {
                while (idr.Read())
                {
                    MsFeeUnit newinfo = new MsFeeUnit();
                    newinfo.SUNIT = Convert.ToString(idr["CTN"]);
                    newinfo.UNIT = Convert.ToString(idr["CTN"]);
                    newinfo.QUANTITY = 1;
                    list.Add(newinfo);

                }
                idr.Close();
            }
            MsFeeUnit pNewInfo = new MsFeeUnit();
            pNewInfo.SUNIT = "P-单票";
            pNewInfo.UNIT = "单票";
            pNewInfo.QUANTITY = 1;
            list.Add(pNewInfo);
            MsFeeUnit jNewInfo = new MsFeeUnit();
            jNewInfo.SUNIT = "J-件";
            jNewInfo.UNIT = "件数";
            jNewInfo.QUANTITY = 0;
            list.Add(jNewInfo);
            MsFeeUnit zNewInfo = new MsFeeUnit();
            zNewInfo.SUNIT = "Z-重量";
            zNewInfo.UNIT = "重量";
            zNewInfo.QUANTITY = 0;
            list.Add(zNewInfo);
            MsFeeUnit tNewInfo = new MsFeeUnit();
            tNewInfo.SUNIT = "T-TEU";
            tNewInfo.UNIT = "TEU";
            tNewInfo.QUANTITY = 0;
            list.Add(tNewInfo);
            MsFeeUnit cNewInfo = new MsFeeUnit();
            cNewInfo.SUNIT = "C-CMB";
            cNewInfo.UNIT = "CMB";
            cNewInfo.QUANTITY = 0;
            list.Add(cNewInfo);
            MsFeeUnit xNewInfo = new MsFeeUnit();
            xNewInfo.SUNIT = "X-箱型";
            xNewInfo.UNIT = "箱型";
            xNewInfo.QUANTITY = 0;
            list.Add(xNewInfo);
            MsFeeUnit bNewInfo = new MsFeeUnit();
            bNewInfo.SUNIT = "B-BILL";
            bNewInfo.UNIT = "BILL";
            bNewInfo.QUANTITY = 0;
            list.Add(bNewInfo);
            MsFeeUnit vNewInfo = new MsFeeUnit();
            vNewInfo.SUNIT = "V-车";
            vNewInfo.UNIT = "车";
            vNewInfo.QUANTITY = 0;
            list.Add(vNewInfo);
            MsFeeUnit newInfo = new MsFeeUnit();
            newInfo.SUNIT = "T-天";
            newInfo.UNIT = "天";
            newInfo.QUANTITY = 0;
            list.Add(newInfo);
            MsFeeUnit gNewInfo = new MsFeeUnit();
            gNewInfo.SUNIT = "G-个";
            gNewInfo.UNIT = "个";
            gNewInfo.QUANTITY = 0;
            list.Add(gNewInfo);
            MsFeeUnit sNewInfo = new MsFeeUnit();
            sNewInfo.SUNIT = "S-小时";
            sNewInfo.UNIT = "小时";
            sNewInfo.QUANTITY = 0;
            list.Add(sNewInfo);
            return list;
        }
        /// <summary>
        /// 返回费用单件数单位数据
        /// </summary>
        private static List<MsFeeUnit> SetSeaeCtnUnitData(StringBuilder strSql)
        {
            // Reads the union built by GetCtnUnitList. The first row supplies pieces, gross
            // weight, volume and net weight, and produces the ticket, weight, volume, piece,
            // net-weight and chargeable-ton entries. Every row with a non-empty CTNALL adds a
            // container entry and feeds the TEU and natural-container totals added after the loop.
            List<MsFeeUnit> list = new List<MsFeeUnit>();
            decimal dcTEU = 0;
            decimal dcPkgs = 0;
            decimal dcKGS = 0;
            decimal dcCBM = 0;
            decimal dcNerWeight = 0;
            decimal dcCtnNum = 0;
            int istart = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    if (istart == 0)
                    {
                        MsFeeUnit pNewInfo = new MsFeeUnit();
                        pNewInfo.SUNIT = "P-单票";
                        pNewInfo.UNIT = "单票";
                        pNewInfo.QUANTITY = 1;
                        list.Add(pNewInfo);
                        // These conversions have no NULL check, so PKGS, KGS, CBM and NETWEIGHT of
                        // the first row must be non-NULL, or the call throws.
                        dcPkgs = Convert.ToDecimal(idr["PKGS"]);
                        dcKGS = Convert.ToDecimal(idr["KGS"]);
                        dcCBM = Convert.ToDecimal(idr["CBM"]);
                        dcNerWeight = Convert.ToDecimal(idr["NETWEIGHT"]);
                        MsFeeUnit zNewInfo = new MsFeeUnit();
                        zNewInfo.SUNIT = "Z-重量";
                        zNewInfo.UNIT = "重量";
                        zNewInfo.QUANTITY = dcKGS;
                        list.Add(zNewInfo);
                        MsFeeUnit cNewInfo = new MsFeeUnit();
                        cNewInfo.SUNIT = "C-尺码";
                        cNewInfo.UNIT = "尺码";
                        cNewInfo.QUANTITY = dcCBM;
                        list.Add(cNewInfo);
                        MsFeeUnit jNewInfo = new MsFeeUnit();
                        jNewInfo.SUNIT = "J-件数";
                        jNewInfo.UNIT = "件数";
                        jNewInfo.QUANTITY = dcPkgs;
                        list.Add(jNewInfo);
                        MsFeeUnit wNewInfo = new MsFeeUnit();
                        wNewInfo.SUNIT = "N-净重";
                        wNewInfo.UNIT = "净重";
                        wNewInfo.QUANTITY = dcNerWeight;
                        list.Add(wNewInfo);
                        // The chargeable ton is the larger of tonnes (KGS / 1000) and CBM, rounded
                        // to two places, with a floor of 1. Example: 2500 kg and 1.8 CBM give 2.5
                        // > 1.8, so 2.50. 300 kg and 0.4 CBM give 0.3, not greater than 0.4, so
                        // 0.40, raised to 1. Equal values take the CBM branch.
                        decimal DCFEE = dcKGS / 1000;
                        if (DCFEE > dcCBM)
                        {

                            decimal DCJFD = Math.Round(dcKGS / 1000, 2);
                            if (DCJFD < 1)
                                DCJFD = 1;
                            MsFeeUnit jfdNewInfo = new MsFeeUnit();
                            jfdNewInfo.SUNIT = "JF-计费吨";
                            jfdNewInfo.UNIT = "计费吨";
                            jfdNewInfo.QUANTITY = DCJFD;
                            list.Add(jfdNewInfo);
                        }
                        else
                        {
                            decimal DCJFD = Math.Round(dcCBM, 2);
                            if (DCJFD < 1)
                                DCJFD = 1;
                            MsFeeUnit jfdNewInfo = new MsFeeUnit();
                            jfdNewInfo.SUNIT = "JF-计费吨";
                            jfdNewInfo.UNIT = "计费吨";
                            jfdNewInfo.QUANTITY = DCJFD;
                            list.Add(jfdNewInfo);
                        }
                    }
                    // Header rows from the unions carry an empty CTNALL and are skipped here. Only
                    // real container rows, or the single op_other row, become container entries.
                    if (Convert.ToString(idr["CTNALL"]) != "")
                    {
                        MsFeeUnit newinfo = new MsFeeUnit();
                        newinfo.SUNIT = Convert.ToString(idr["CTNALL"]);
                        newinfo.UNIT = Convert.ToString(idr["CTNALL"]);
                        if (idr["CTNNUM"] != System.DBNull.Value)
                            newinfo.QUANTITY = Convert.ToDecimal(idr["CTNNUM"]);
                        // The natural-container total adds each container entry's quantity. TEU is
                        // summed separately from the TEU column, and a NULL TEU adds nothing.
                        dcCtnNum += newinfo.QUANTITY;
                        if (idr["TEU"] != System.DBNull.Value)
                            dcTEU += Convert.ToDecimal(idr["TEU"]);
                        list.Add(newinfo);
                    }
                    istart++;
                }
                // These entries are added after the loop even when no row was read. An empty
                // result therefore still returns TEU and natural-container entries of 0, plus the
                // day, piece and hour units, but no ticket or weight entries.
                MsFeeUnit nINICCI = new MsFeeUnit();
                nINICCI.SUNIT = "TEU";
                nINICCI.UNIT = "TEU";
                nINICCI.QUANTITY = dcTEU;
                list.Add(nINICCI);
                MsFeeUnit newinfoctn = new MsFeeUnit();
                newinfoctn.SUNIT = "自然箱";
                newinfoctn.UNIT = "自然箱";
                newinfoctn.QUANTITY = dcCtnNum;
                list.Add(newinfoctn);


                MsFeeUnit tNewInfo = new MsFeeUnit();
                tNewInfo.SUNIT = "T-天";
                tNewInfo.UNIT = "天";
                tNewInfo.QUANTITY = 0;
                list.Add(tNewInfo);
                MsFeeUnit gNewInfo = new MsFeeUnit();
                gNewInfo.SUNIT = "G-个";
                gNewInfo.UNIT = "个";
                gNewInfo.QUANTITY = 0;
                list.Add(gNewInfo);
                MsFeeUnit sNewInfo = new MsFeeUnit();
                sNewInfo.SUNIT = "S-小时";
                sNewInfo.UNIT = "小时";
                sNewInfo.QUANTITY = 0;
                list.Add(sNewInfo);
                idr.Close();
            }
            return list;
        }
        /// <summary>
        /// 返回费用单件数单位数据
        /// </summary>
        private static List<MsFeeUnit> SetRailwayCtnUnitData(StringBuilder strSql)
        {
            // Railway variant. It uses the same first-row handling, plus wagon-type units each
            // with quantity 1, container entries from rows with CTNALL, and a closing TEU total.
            // It adds no natural-container or time units.
            List<MsFeeUnit> list = new List<MsFeeUnit>();
            decimal dcTEU = 0;
            decimal dcPkgs = 0;
            decimal dcKGS = 0;
            decimal dcCBM = 0;
            decimal dcNerWeight = 0;
            int istart = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    if (istart == 0)
                    {
                        MsFeeUnit pNewInfo = new MsFeeUnit();
                        pNewInfo.SUNIT = "P-单票";
                        pNewInfo.UNIT = "单票";
                        pNewInfo.QUANTITY = 1;
                        list.Add(pNewInfo);
                        dcPkgs = Convert.ToDecimal(idr["PKGS"]);
                        dcKGS = Convert.ToDecimal(idr["KGS"]);
                        dcCBM = Convert.ToDecimal(idr["CBM"]);
                        dcNerWeight = Convert.ToDecimal(idr["NETWEIGHT"]);
                        MsFeeUnit zNewInfo = new MsFeeUnit();
                        zNewInfo.SUNIT = "Z-重量";
                        zNewInfo.UNIT = "重量";
                        zNewInfo.QUANTITY = dcKGS;
                        list.Add(zNewInfo);
                        MsFeeUnit cNewInfo = new MsFeeUnit();
                        cNewInfo.SUNIT = "C-尺码";
                        cNewInfo.UNIT = "尺码";
                        cNewInfo.QUANTITY = dcCBM;
                        list.Add(cNewInfo);
                        MsFeeUnit jNewInfo = new MsFeeUnit();
                        jNewInfo.SUNIT = "J-件数";
                        jNewInfo.UNIT = "件数";
                        jNewInfo.QUANTITY = dcPkgs;
                        list.Add(jNewInfo);
                        MsFeeUnit wNewInfo = new MsFeeUnit();
                        wNewInfo.SUNIT = "N-净重";
                        wNewInfo.UNIT = "净重";
                        wNewInfo.QUANTITY = dcNerWeight;
                        list.Add(wNewInfo);
                        MsFeeUnit pcNewInfo = new MsFeeUnit();
                        pcNewInfo.SUNIT = "P-棚车";
                        pcNewInfo.UNIT = "棚车";
                        pcNewInfo.QUANTITY = 1;
                        list.Add(pcNewInfo);
                        MsFeeUnit ppcNewInfo = new MsFeeUnit();
                        ppcNewInfo.SUNIT = "P-敞车";
                        ppcNewInfo.UNIT = "敞车";
                        ppcNewInfo.QUANTITY = 1;
                        list.Add(ppcNewInfo);
                        MsFeeUnit gNewInfo = new MsFeeUnit();
                        gNewInfo.SUNIT = "G-罐车";
                        gNewInfo.UNIT = "罐车";
                        gNewInfo.QUANTITY = 1;
                        list.Add(gNewInfo);
                        MsFeeUnit pNewInfo2 = new MsFeeUnit();
                        pNewInfo2.SUNIT = "P-平车";
                        pNewInfo2.UNIT = "平车";
                        pNewInfo2.QUANTITY = 1;
                        list.Add(pNewInfo2);
                        MsFeeUnit lcrNewInfo = new MsFeeUnit();
                        lcrNewInfo.SUNIT = "LCR";
                        lcrNewInfo.UNIT = "LCR";
                        lcrNewInfo.QUANTITY = 1;
                        list.Add(lcrNewInfo);
                        MsFeeUnit shrNewInfo = new MsFeeUnit();
                        shrNewInfo.SUNIT = "SH-散货车";
                        shrNewInfo.UNIT = "散货车";
                        shrNewInfo.QUANTITY = 1;
                        list.Add(shrNewInfo);
                        // The chargeable ton here has no floor of 1, and the CBM branch is not
                        // rounded. Example: 2500 kg and 1.8 CBM give 2.50, while 300 kg and 0.4
                        // CBM give 0.4.
                        decimal DCFEE = dcKGS / 1000;
                        if (DCFEE > dcCBM)
                        {
                            MsFeeUnit jfdNewInfo = new MsFeeUnit();
                            jfdNewInfo.SUNIT = "JF-计费吨";
                            jfdNewInfo.UNIT = "计费吨";
                            jfdNewInfo.QUANTITY = Math.Round(dcKGS / 1000, 2);
                            list.Add(jfdNewInfo);
                        }
                        else
                        {
                            MsFeeUnit jfdNewInfo = new MsFeeUnit();
                            jfdNewInfo.SUNIT = "JF-计费吨";
                            jfdNewInfo.UNIT = "计费吨";
                            jfdNewInfo.QUANTITY = dcCBM;
                            list.Add(jfdNewInfo);
                        }
                    }
                    if (Convert.ToString(idr["CTNALL"]) != "")
                    {
                        MsFeeUnit newinfo = new MsFeeUnit();
                        newinfo.SUNIT = Convert.ToString(idr["CTNALL"]);
                        newinfo.UNIT = Convert.ToString(idr["CTNALL"]);
                        if (idr["CTNNUM"] != System.DBNull.Value)
                            newinfo.QUANTITY = Convert.ToDecimal(idr["CTNNUM"]);
                        if (idr["TEU"] != System.DBNull.Value)
                            dcTEU += Convert.ToDecimal(idr["TEU"]);
                        list.Add(newinfo);
                    }
                    istart++;
                }
                MsFeeUnit nINICCI = new MsFeeUnit();
                nINICCI.SUNIT = "TEU";
                nINICCI.UNIT = "TEU";
                nINICCI.QUANTITY = dcTEU;
                list.Add(nINICCI);
                idr.Close();
            }
            return list;
        }

        private static List<MsFeeUnit> SetZenmerioCtnUnitData(StringBuilder strSql)
        {
            List<MsFeeUnit> list = new List<MsFeeUnit>();
            decimal dcTEU = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                MsFeeUnit newinfo = new MsFeeUnit();
                while (idr.Read())
                {
                    newinfo.UNIT = Convert.ToString(idr["CTNALL"]);
                    newinfo.QUANTITY = Convert.ToDecimal(idr["CTNNUM"]);
                    dcTEU += Convert.ToDecimal(idr["TEU"]);
                    list.Add(newinfo);
                }
                newinfo.UNIT = "TEU";
                newinfo.QUANTITY = dcTEU;
                idr.Close();
            }
            return list;
        }

        ///<summary>
        ///返回费用单币种数据
        ///</summary>
        public static List<MsFeeCurr> GetFeeCurrList()
        {
            // Unfiltered overload. An empty condition means no WHERE clause is added.
            return GetFeeCurrList(string.Empty);
        }

        ///<summary>
        ///返回费用单币种数据
        ///</summary>
        public static List<MsFeeCurr> GetFeeCurrList(string sCondition)
        {
            // Lists every currency in code_currency, ordered by code. The default rate serves as
            // both the receivable rate and the payable rate. sCondition, when given, is appended
            // verbatim as the WHERE clause. A NULL DEFAULTRATE makes the conversion throw.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select GID,CODENAME,DEFAULTRATE ");
            strSql.Append(" from code_currency ");
            if (!string.IsNullOrEmpty(sCondition))
            {
                strSql.Append(" where " + sCondition);
            }
            strSql.Append(" order by CODENAME");
            Database db = DatabaseFactory.CreateDatabase();
            List<MsFeeCurr> list = new List<MsFeeCurr>();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsFeeCurr newinfo = new MsFeeCurr();
                    newinfo.GID = Convert.ToString(idr["GID"]);
                    newinfo.CURR = Convert.ToString(idr["CODENAME"]);
                    newinfo.DEFRATE = Convert.ToDecimal(idr["DEFAULTRATE"]);
                    newinfo.CRDEFRATE = Convert.ToDecimal(idr["DEFAULTRATE"]);
                    list.Add(newinfo);
                }
                idr.Close();
            }
            return list;
        }

        ///<summary>
        ///返回费用单币种数据
        ///</summary>
        public static List<MsFeeCurr> GetFeeDateCurrList(string type, string bsno, string userid)
        {
            //费用单币种支持多公司
            string sCondition = GetCompanyCurrSet(userid);

            // GetCompanyCurrSet returns a company attribute value, which is passed to GetopDate as
            // the date kind ("shipping", "account" or "common"). Any other value, including the
            // empty string returned when the user's companies lack the attribute, yields
            // DateTime.MinValue and therefore an empty list.
            DateTime OPDATE = GetopDate(sCondition, bsno);
            List<MsFeeCurr> list = new List<MsFeeCurr>();
            if (OPDATE != DateTime.MinValue)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE,CRVALUE,");
                strSql.Append("(select CodeName from code_currency where GID=currency_exchange.CURRENCYID) as CODENAME");
                strSql.Append(" from currency_exchange ");
                // A rate is listed when its validity range covers the business date. The date is
                // written in the current culture's short date format and compared as a literal by
                // the database.
                strSql.Append(" where STARTTIME<='" + OPDATE.ToShortDateString().ToString() + "' and ENDTIME>='" + OPDATE.ToShortDateString().ToString() + "'");
                Database db = DatabaseFactory.CreateDatabase();
                IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString());
                try
                {
                    while (idr.Read())
                    {
                        MsFeeCurr newinfo = new MsFeeCurr();
                        newinfo.CURR = Convert.ToString(idr["CODENAME"]);
                        newinfo.DEFRATE = Convert.ToDecimal(idr["VALUE"]);
                        // A NULL CRVALUE leaves CRDEFRATE at the model default instead of copying
                        // VALUE.
                        if (idr["CRVALUE"] != System.DBNull.Value)
                            newinfo.CRDEFRATE = Convert.ToDecimal(idr["CRVALUE"]);
                        list.Add(newinfo);
                    }
                    idr.Close();
                }
                finally
                {
                    if (idr != null) idr.Dispose();
                }
            }
            return list;
        }

        /// <summary>
        /// 取现汇率
        /// </summary>
        /// <returns></returns>
        public static List<MsFeeCurr> GetFeeNowCurrList()
        {
            // Same lookup as GetFeeDateCurrList, but for today's date and with no company or
            // business filter. Every currency with a rate valid today is listed, and overlapping
            // ranges give more than one entry for the same currency.
            DateTime OPDATE = System.DateTime.Now;
            List<MsFeeCurr> list = new List<MsFeeCurr>();
            if (OPDATE != DateTime.MinValue)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE,CRVALUE,");
                strSql.Append("(select CodeName from code_currency where GID=currency_exchange.CURRENCYID) as CODENAME");
                strSql.Append(" from currency_exchange ");
                strSql.Append(" where STARTTIME<='" + OPDATE.ToShortDateString().ToString() + "' and ENDTIME>=");
                strSql.Append(" '" + OPDATE.ToShortDateString().ToString() + "' ");
                Database db = DatabaseFactory.CreateDatabase();
                using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
                {
                    while (idr.Read())
                    {
                        MsFeeCurr newinfo = new MsFeeCurr();
                        newinfo.CURR = Convert.ToString(idr["CODENAME"]);
                        newinfo.DEFRATE = Convert.ToDecimal(idr["VALUE"]);
                        if (idr["CRVALUE"] != System.DBNull.Value)
                            newinfo.CRDEFRATE = Convert.ToDecimal(idr["CRVALUE"]);
                        list.Add(newinfo);
                    }
                    idr.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// 取现汇率(发票币种汇率-系统设定)
        /// </summary>
        /// <returns></returns>
        public static List<MsFeeCurr> GetFeeNowInvCurrList()
        {
            // Reads the invoice rate table, which has no separate payable column, so only DEFRATE
            // is filled.
            DateTime OPDATE = System.DateTime.Now;
            List<MsFeeCurr> list = new List<MsFeeCurr>();
            if (OPDATE != DateTime.MinValue)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE,");
                strSql.Append("(select CodeName from code_currency where GID=currency_exchange_inv.CURRENCYID) as CODENAME");
                strSql.Append(" from currency_exchange_inv ");
                strSql.Append(" where STARTTIME<='" + OPDATE.ToShortDateString().ToString() + "' and ENDTIME>=");
                strSql.Append(" '" + OPDATE.ToShortDateString().ToString() + "' ");
                Database db = DatabaseFactory.CreateDatabase();
                using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
                {
                    while (idr.Read())
                    {
                        MsFeeCurr newinfo = new MsFeeCurr();
                        newinfo.CURR = Convert.ToString(idr["CODENAME"]);
                        newinfo.DEFRATE = Convert.ToDecimal(idr["VALUE"]);
                        list.Add(newinfo);
                    }
                    idr.Close();
                }
            }
            return list;
        }
        /// <summary>
        /// 获取币种汇率
        /// </summary>
        /// <returns></returns>
        public static decimal GetUsdExrate(string currdate, string curr)
        {
            // Returns the rate for curr on currdate from currency_exchange, falling back to the
            // USD default rate in code_currency. Example: an empty currdate returns the USD
            // DEFAULTRATE whatever curr is. A date with no matching range also falls back to the
            // USD default. Without a USD row the result is 1 in the first case and -1 in the
            // second.
            decimal ext = 1;
            if (currdate == "")//没日期
            {
                StringBuilder strSqlDefault = new StringBuilder();
                strSqlDefault.Append("Select CODENAME,DEFAULTRATE ");
                strSqlDefault.Append(" from code_currency where CODENAME='USD'");
                Database dbdefault = DatabaseFactory.CreateDatabase();
                IDataReader idrdefault = dbdefault.ExecuteReader(CommandType.Text, strSqlDefault.ToString());
                try
                {
                    while (idrdefault.Read())
                    {
                        ext = Convert.ToDecimal(idrdefault["DEFAULTRATE"]);
                    }
                    idrdefault.Close();
                }
                finally
                {
                    if (idrdefault != null) idrdefault.Dispose();
                }
            }
            else
            {
                // -1 is the not-found marker that the fallback check below tests.
                ext = -1;
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE ");
                strSql.Append(" from currency_exchange ");
                strSql.Append(" left join code_currency c on (c.GID=currency_exchange.CURRENCYID) ");
                strSql.Append(" where c.CODENAME='" + EscapeSql(curr) + "' and STARTTIME<='" + EscapeSql(currdate) + "' and ENDTIME>='" + EscapeSql(currdate) + "'");
                Database db = DatabaseFactory.CreateDatabase();
                IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString());
                try
                {
                    // With several matching ranges the last row read wins, because each row
                    // overwrites ext.
                    while (idr.Read())
                    {
                        ext = Convert.ToDecimal(idr["VALUE"]);
                    }
                    idr.Close();
                }
                finally
                {
                    if (idr != null) idr.Dispose();
                }
                if (ext == -1)//没找到+日期取默认
                {
                    strSql.Clear();
                    strSql.Append("Select CODENAME,DEFAULTRATE ");
                    strSql.Append(" from code_currency where CODENAME='USD'");
                    IDataReader idrdefault = db.ExecuteReader(CommandType.Text, strSql.ToString());
                    try
                    {
                        while (idrdefault.Read())
                        {
                            ext = Convert.ToDecimal(idrdefault["DEFAULTRATE"]);
                        }
                        idrdefault.Close();
                    }
                    finally
                    {
                        if (idrdefault != null) idrdefault.Dispose();
                    }
                }
            }
            return ext;
        }

        /// <summary>
        /// 取现汇率
        /// </summary>
        /// <returns></returns>
        public static List<MsFeeCurr> GetFeeNowCurrList2(string COMPANYID)
        {
            // Like GetFeeNowCurrList, but limited to rates recorded for one company, and it also
            // returns the currency id as GID.
            DateTime OPDATE = System.DateTime.Now;
            List<MsFeeCurr> list = new List<MsFeeCurr>();
            if (OPDATE != DateTime.MinValue)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE,CRVALUE,");
                strSql.Append("(select CodeName from code_currency where GID=currency_exchange.CURRENCYID) as CODENAME");
                strSql.Append(" from currency_exchange ");
                strSql.Append(" where STARTTIME<='" + OPDATE.ToShortDateString().ToString() + "' and ENDTIME>=");
                strSql.Append(" '" + OPDATE.ToShortDateString().ToString() + "' and COMPANYID='" + EscapeSql(COMPANYID) + "'");
                Database db = DatabaseFactory.CreateDatabase();
                IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString());
                try
                {
                    while (idr.Read())
                    {
                        MsFeeCurr newinfo = new MsFeeCurr();
                        newinfo.GID = Convert.ToString(idr["CURRENCYID"]);
                        newinfo.CURR = Convert.ToString(idr["CODENAME"]);
                        newinfo.DEFRATE = Convert.ToDecimal(idr["VALUE"]);
                        if (idr["CRVALUE"] != System.DBNull.Value)
                            newinfo.CRDEFRATE = Convert.ToDecimal(idr["CRVALUE"]);
                        list.Add(newinfo);
                    }
                    idr.Close();
                }
                finally
                {
                    if (idr != null) idr.Dispose();
                }
            }
            return list;
        }


        //带公司获取汇率
        public static string GetCompanyCurrSet(string userid)
        {
            // Returns the refSubCompanyExchangeRate attribute value for a company the user belongs
            // to, skipping deleted attribute rows. If several of the user's companies have the
            // attribute, the last row read wins, and none yields an empty string.
            string COMPANYID = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select VALUE ");
            strSql.Append(" from company_attribute ");
            strSql.Append(" where (ISDELETE=0 or ISDELETE is null) and ATTRIBUTEID in " +
                          "(select GID from attribute where name='refSubCompanyExchangeRate')");
            strSql.Append(" and COMPANYID in (select COMPANYID from user_company where userid='" + EscapeSql(userid) + "')");
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    COMPANYID = Convert.ToString(idr["VALUE"]);
                }
                idr.Close();
            }

            return COMPANYID;
        }

        public static DateTime GetopDate(string datetype, string bsno)
        {
            // datetype chooses the column. "shipping" reads opdate. "account" reads accdate as
            // year-month text and appends "-01" to parse the first day of that month. "common"
            // reads createtime. An unknown kind, a missing row or a NULL column leaves
            // DateTime.MinValue, which GetFeeDateCurrList treats as no date. With several rows the
            // last one wins.
            DateTime OPDATE = DateTime.MinValue;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select accdate,opdate,createtime ");
            strSql.Append(" from opdate ");
            strSql.Append(" where bsno='" + EscapeSql(bsno) + "'");
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    if (datetype == "shipping")
                    {
                        if (idr["opdate"] != System.DBNull.Value)
                            OPDATE = Convert.ToDateTime(idr["opdate"]);
                    }
                    else if (datetype == "account")
                    {
                        if (idr["accdate"] != System.DBNull.Value)
                            OPDATE = Convert.ToDateTime(Convert.ToString(idr["accdate"]) + "-01");
                    }
                    else if (datetype == "common")
                    {
                        if (idr["createtime"] != System.DBNull.Value)
                            OPDATE = Convert.ToDateTime(idr["createtime"]);
                    }

                }
                idr.Close();
            }
            return OPDATE;
        }

        ///<summary>
        ///返回费用类型数据
        ///</summary>
        public static List<FeeTypeRefModel> GetFeeTypeRefList()
        {
            return GetFeeTypeRefList(string.Empty);
        }

        /// <summary>
        /// 返回查询数据
        /// </summary>
        public static List<FeeTypeRefModel> GetFeeTypeRefList(string sCondition)
        {
            // Lists fee codes from code_fee ordered by code. sCondition is appended verbatim when
            // present. A blank entry with RMB as default currency and FEETYPE "1" is always added
            // as the last item, even when the query returns nothing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select FeeCode,Name,FEECODE + '-' + NAME AS CodeAndName,DEFAULTCURR,DEFAULTDEBIT,DEFAULTCREDIT,feetype,Description,DefaultUnit ");
            strSql.Append(" from code_fee ");
            if (!string.IsNullOrEmpty(sCondition))
            {
                strSql.Append(" where " + sCondition);
            }
            strSql.Append(" order by FeeCode");
            Database db = DatabaseFactory.CreateDatabase();
            List<FeeTypeRefModel> list = new List<FeeTypeRefModel>();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    FeeTypeRefModel info = new FeeTypeRefModel();
                    info.FeeCode = Convert.ToString(idr["FeeCode"]);
                    info.Name = Convert.ToString(idr["Name"]);
                    info.DefaultCurr = Convert.ToString(idr["DEFAULTCURR"]);
                    info.Description = Convert.ToString(idr["Description"]);
                    info.CodeAndName = Convert.ToString(idr["CodeAndName"]);
                    info.DefaultDebit = Convert.ToString(idr["DEFAULTDEBIT"]);
                    info.DefaultCredit = Convert.ToString(idr["DEFAULTCREDIT"]);
                    info.DefaultUnit = Convert.ToString(idr["DefaultUnit"]);
                    info.FEETYPE = Convert.ToString(idr["FEETYPE"]);
                    list.Add(info);
                }
                idr.Close();
                //增加一个空白
                FeeTypeRefModel sinfo = new FeeTypeRefModel();
                sinfo.FeeCode = "";
                sinfo.Name = "";
                sinfo.DefaultCurr = "RMB";
                sinfo.Description = "";
                sinfo.CodeAndName = "";
                sinfo.DefaultDebit = "";
                sinfo.DefaultCredit = "";
                sinfo.DefaultUnit = "";
                sinfo.FEETYPE = "1";
                list.Add(sinfo);
            }
            return list;
        }

        /// <summary>
        /// 返回查询人
        /// </summary>
        public static List<OPCODE> GetFeeOpRang(string optype, string userid)
        {
            // Runs the user-id query from GetRangDASQLStr and returns the OPCODE column of each
            // row. The list holds at least the user when their range is 4 or 3 and their user row
            // exists.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(GetRangDASQLStr(optype, userid));
            Database db = DatabaseFactory.CreateDatabase();
            List<OPCODE> list = new List<OPCODE>();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    OPCODE info = new OPCODE();
                    info.OPID = Convert.ToString(idr["OPCODE"]);
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }
        public static string GetRangDASQLStr(string tb, string userid)
        {
            // Turns the user's OPERATERANGE for module tb into a SELECT of user ids. 4 and 3 give
            // the user alone, 2 gives users of the user's company in the same department, 1 gives
            // all users of that company, and any other value gives every user. Without an
            // authority row the default 4 applies.
            string RangDA = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='" + EscapeSql(tb) + "' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString());
            try
            {
                while (idr.Read())
                {
                    VISIBLERANGE = Convert.ToString(idr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(idr["OPERATERANGE"]);
                    // Only the first matching authority row is used, even if the view returns
                    // several.
                    break;
                }
                idr.Close();
            }
            finally
            {
                if (idr != null) idr.Dispose();
            }
            if (OPERATERANGE == "4")
            {
                RangDA = "select GID AS OPCODE from [user] where GID='" + EscapeSql(userid) + "'";
            }
            else if (OPERATERANGE == "3")
            {
                RangDA = "select GID AS OPCODE from [user] where GID='" + EscapeSql(userid) + "'";
            }
            else if (OPERATERANGE == "2")
            {
                RangeDA da = new RangeDA();
                string CORPID = da.GetCORPID(userid);
                string DEPTNAME = da.GetDEPTNAME(userid);
                RangDA = " select USERID AS OPCODE from user_company where COMPANYID='" + EscapeSql(CORPID) + "' and USERID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(DEPTNAME) + "')";
            }
            else if (OPERATERANGE == "1")
            {
                RangeDA da = new RangeDA();
                string CORPID = da.GetCORPID(userid);
                RangDA = " select USERID AS OPCODE from user_company where COMPANYID='" + EscapeSql(CORPID) + "'";
            }
            else
            {
                RangDA = "select GID AS OPCODE from [user] ";
            }
            return RangDA;
        }

        internal static DBResult Audit(int newStatus, List<MsChFee> chfeeList)
        {
            // Moves the FeeStatus of the given fees to newStatus after three checks. Every fee's
            // current status must allow the move. For a rejection, no owning business may have its
            // fees locked. Inside the transaction, each stored status must still equal the status
            // the caller holds. Any failure returns Success false with a message and changes
            // nothing. Success returns the new status's display name in Data.
            DBResult result = new DBResult();

            //检查此次审定的所有单据的状态是否允许操作
            int feeStatus;
            bool allowAlter;
            // The allowed moves are: to 2 from 1 or 6, to 0 from 2, to 6 from 0 or 2, and to 8 or
            // 9 from 0. Any other newStatus is not restricted here. Example: newStatus 0 with fees
            // in status 2 and 1 stops at the second fee and nothing is written. The check uses the
            // statuses the caller sent, not the stored ones.
            foreach (MsChFee info in chfeeList)
            {
                feeStatus = info.FeeStatus;
                allowAlter = true ;

                if (newStatus == 2) //提交审核
                {
                    allowAlter = feeStatus == 1 || feeStatus == 6; //录入|驳回提交
                }
                else if (newStatus == 0)  //审核通过
                {
                    allowAlter = feeStatus == 2;
                }
                else if (newStatus == 6)  //审核驳回
                {
                    allowAlter = feeStatus == 0 || feeStatus == 2;
                }
                else if (newStatus == 8 || newStatus == 9) //取消审核、费用审核
                {
                    allowAlter = feeStatus == 0;
                }

                if (!allowAlter)
                {
                    result.Success = false;
                    if (newStatus == 2)
                        result.Message =  "只有在'录入状态'和'驳回提交'状态下才能提交审核操作";
                    else if (newStatus == 0)
                        result.Message = "只有在‘提交审核’状态下才能进行此操作";
                    else if (newStatus == 6)
                        result.Message = "只有在‘审核通过’或‘提交审核’状态下才能进行此操作";
                    else if (newStatus == 8 || newStatus==9)
                        result.Message = "只有在‘审核通过’状态下才能进行此操作";
                    return result;
                }
            }

            // 取此次选择的费用所属单据的清单
            List<string> bsnos = new List<string>();
            // Collects the distinct business numbers in first-seen order, so each header is
            // checked once.
            foreach (MsChFee info in chfeeList)
            {
                string bsNo = info.BsNo;
                if (!bsnos.Contains(bsNo))
                {
                    bsnos.Add(bsNo);
                }
            }

            //检查费用所在的单据是否已经被锁定
            Database db = DatabaseFactory.CreateDatabase();
            foreach (string strBsNo in bsnos)
            {
                string bsNo = strBsNo;

                if (newStatus == 6) //审核驳回
                {
                    string sql = string.Empty;

                    // Business numbers starting with TMSBS are looked up in tValreRelBsHead, all
                    // others in tValreRelPcHead. A missing header yields an empty string and does
                    // not block the rejection.
                    if (bsNo.StartsWith("TMSBS"))
                    {
                        sql = "select FeeStatus from tValreRelBsHead where Gid=@gid";
                    }
                    else
                    {
                        sql = "select FeeStatus from tValreRelPcHead where Gid=@gid";
                    }

                    DbCommand cmdSelect = db.GetSqlStringCommand(sql);
                    db.AddInParameter(cmdSelect, PARM_FEE_GID, DbType.String, bsNo);

                    string feestatus = Convert.ToString(db.ExecuteScalar(cmdSelect));

                    if (feestatus == "1")  //已经锁定
                    {
                        result.Success = false;
                        result.Message = "单据的费用已经锁定，不允许驳回费用";
                        return result;
                    }

                }
            }

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                try
                {
                    //取此次修改的网络的描述作为执行结果返回客户端
                    DbCommand dbCmd1 = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID");
                    db.AddInParameter(dbCmd1, "@EnumValueID", DbType.Int32, newStatus);
                    string bzShortName = Convert.ToString(db.ExecuteScalar(dbCmd1)); //网络描述
                
                    //改变选择的费用的状态
                    DbTransaction trans = conn.BeginTransaction();
                    try
                    {
                        foreach (MsChFee info in chfeeList)
                        {
                            // Re-reading the status inside the transaction detects a fee that was
                            // deleted or changed since the caller loaded it. Either case throws
                            // MsChFeeDealException, which rolls back fees already updated in this
                            // loop and passes its message to the caller.
                            DbCommand dbCmd = db.GetSqlStringCommand("select FeeStatus from ch_fee where gid=@gid");
                            db.AddInParameter(dbCmd, PARM_FEE_GID, DbType.String, info.GId);
                            object o = db.ExecuteScalar(dbCmd, trans);
                            if (o == null)
                            {
                                throw new MsChFeeDealException("'" + info.FeeName + "'数据还没有保存，不想允许提交，请保存后重试！");
                            }

                            else if (Convert.ToInt32(o) != info.FeeStatus)
                            {
                                throw new MsChFeeDealException("'" + info.FeeName + "'费用状态已经改变，不想允许提交，请刷新后重试！");
                            }

                            //更改费用的状态
                            DbCommand dbCmd2 = db.GetSqlStringCommand("update ch_fee set FeeStatus=@FeeStatus, Auditdate=getdate() where gid=@gid");
                            db.AddInParameter(dbCmd2, "@FeeStatus", DbType.Int32, newStatus);
                            db.AddInParameter(dbCmd2, PARM_FEE_GID, DbType.String, info.GId);
                            db.ExecuteNonQuery(dbCmd2,trans);
                        }
                        trans.Commit();
                        result.Success = true;
                        result.Message = "提交成功";
                        result.Data = bzShortName;
                    }
                    catch (Exception fe)
                    {
                        trans.Rollback();
                        result.Success = false;
                        // Only MsChFeeDealException messages are passed through. Any other error
                        // gets a generic message, and its detail is discarded.
                        if (fe is MsChFeeDealException)
                            result.Message = fe.Message;
                        else
                            result.Message = "执行提交发生未知错误，请重试";
                    }
                }
                finally
                {
                    // The connection closes whether the transaction committed, rolled back, or the
                    // status lookup threw.
                    conn.Close();
                }
            }
            return result;
        }

        private static int GetFeeStatusRecordCount(Database db, string bsNo, int feeStatus, DbTransaction transaction)
        {
            DbCommand cm2 = db.GetSqlStringCommand("select count(*) from ch_fee where BsNo=@BsNo and FeeStatus=@FeeStatus");
            db.AddInParameter(cm2, "@BsNo", DbType.String, bsNo);
            db.AddInParameter(cm2, "@FeeStatus", DbType.Int32, feeStatus);
            int count = Convert.ToInt32(db.ExecuteScalar(cm2,transaction));
            return count;
        }

        /// <summary>
        /// 返回费用关联操作信息 
        /// </summary>
        public static List<MsChFeeDo> GetChFeeDo(string condition)
        {
            // Joins ch_fee_do with its fee for display. An empty condition returns an empty list
            // without querying, so rows are only ever read under a caller filter, and a null
            // condition throws at Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select fd.gid,f.bsno,f.customername,f.feeid,f.feename,fd.Doamount,f.feetype, ");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(", fd.createtime from ch_fee_do fd ");
            strSql.Append(" left join ch_fee f on f.gid=fd.feeid   ");
            if (condition.Trim() != string.Empty)
            {
                strSql.Append(" where " + condition);
            }
            else
            {
                strSql.Clear();
                return new List<MsChFeeDo>();
            }
            return SetChFeeDo(strSql);
        }
        
        private static List<MsChFeeDo> SetChFeeDo(StringBuilder strSql)
        {
            List<MsChFeeDo> list = new List<MsChFeeDo>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    // Amount and creation time are kept as text, in the form Convert.ToString
                    // gives them.
                    MsChFeeDo info = new MsChFeeDo();
                    info.Gid = Convert.ToString(idr["Gid"]);
                    info.bsno = Convert.ToString(idr["bsno"]);
                    info.customername = Convert.ToString(idr["customername"]);
                    info.feeid = Convert.ToString(idr["feeid"]);
                    info.feename = Convert.ToString(idr["feename"]);
                    info.Doamount = Convert.ToString(idr["Doamount"]);
                    info.feetype = Convert.ToString(idr["feetype"]);
                    info.createtime = Convert.ToString(idr["createtime"]);
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }

        /// <summary>
        /// 打印核算单，修改打印标志，同时修改费用 
        /// </summary>
        public static DBResult GetGainPrint(string bsno, string oplb)
        {
            // Marks the business row in table oplb as printed and, depending on two system
            // parameters, may also lock its fees. The print-flag update commits on every path that
            // does not throw, including the path that reports unaudited fees as a failure.
            SysParamSet isstaus1 = MsSysParamSetDAL.GetData("PARAMNAME='PrintProfitafterAudit'");
            // GetFeeCount runs on its own connection before the transaction starts, so its answer
            // is fixed before any update here.
            bool blfeeds = GetFeeCount(bsno);
            DBResult returnValue = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // oplb is a table name and is bracket-quoted by QuoteName. BSNO is bound as a
                    // parameter.
                    DbCommand cm = db.GetSqlStringCommand("update " + QuoteName(oplb) + " set ISPRINTPR='1' where BSNO=@BSNO");
                    cm.Parameters.Clear();
                    db.AddInParameter(cm, "@BSNO", DbType.String, bsno);
                    db.ExecuteNonQuery(cm, trans);
                    // With PrintProfitafterAudit "1", unaudited fees make the call report failure.
                    // Otherwise closeafterPrintProfit "1" sets FEESTATUS 1 on the business row and
                    // reports success, and any other value leaves returnValue as first
                    // constructed. With PrintProfitafterAudit not "1", the call always reports
                    // success.
                    if (isstaus1.PARAMVALUE == "1")
                    {
                        if (blfeeds)
                        {
                            returnValue.Success = false;
                            returnValue.Message = "此票业务存在未审核通过的费用，请审核通过后再打印核算单";
                        }
                        else
                        {
                            SysParamSet isstaus2 = MsSysParamSetDAL.GetData("PARAMNAME='closeafterPrintProfit'");
                            if (isstaus2.PARAMVALUE == "1")
                            {
                                DbCommand cm2 = db.GetSqlStringCommand("update " + QuoteName(oplb) + " set FEESTATUS=1 where BSNO=@BSNO");
                                cm2.Parameters.Clear();
                                db.AddInParameter(cm2, "@BSNO", DbType.String, bsno);
                                db.ExecuteNonQuery(cm2, trans);
                                returnValue = new DBResult();
                                returnValue.Success = true;
                                returnValue.Message = "成功";
                            }
                        }
                    }
                    else
                    {
                        returnValue = new DBResult();
                        returnValue.Success = true;
                        returnValue.Message = "成功";
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Rollback undoes the print flag and the lock together, and the caller gets a
                    // fixed message.
                    trans.Rollback();
                    returnValue.Success = false;
                    returnValue.Message = "打印核算单出现错误，请重试或联系系统管理员";
                }
            }
            return returnValue;

        }

        /// <summary>
        /// 打印核算单，判断是否录入状态
        /// </summary>
        public static bool GetFeeCount(string BSNO)
        {
            // Returns true when the business has at least one fee whose status is outside 0, 8, 9,
            // 10 and 11. GetGainPrint treats such fees as not yet audited. A business with no fees
            // returns false.
            bool returnValue = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where FEESTATUS not in (0,8,9,10,11) and BSNO='" + EscapeSql(BSNO) + "'");
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    int iCount = Convert.ToInt32(idr["count"]);
                    if (iCount > 0)
                    {
                        returnValue = true;
                    }
                }
                idr.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// 费用查询取得权限
        /// </summary>
        public static string GetRangDAStr(int type, string optype, string userid, string username, string companyid)
        {
            // Picks the permission module from type (1 selects the Recv modules, 2 the Pay
            // modules) and optype, then reads VISIBLERANGE for the user and returns a predicate on
            // ENTEROPERATOR. 4 or 3 gives the user's own fees, 2 gives users of companyid in the
            // user's department, 1 gives users of companyid, and 0 gives no restriction. Any other
            // value returns an empty string, which callers treat as no filter.
            string RangDA = "";
            string strname = "";
            //应收应付分开
            if (type == 1)
            {
                if (optype == "op_Seae")
                {
                    strname = "modRecvFeeManagement";
                }
                else if (optype == "op_Apply")
                {
                    strname = "modApplyRecvFeeManagement";
                }
                else if (optype == "op_Zenmerio")
                {
                    strname = "modZenmerioRecvFeeManagement";
                }
                else if (optype == "op_Aire")
                {
                    strname = "modAireRecvFeeManagement";
                }
                else if (optype == "op_Airi")
                {
                    strname = "modAiriRecvFeeManagement";
                }
                else if (optype == "op_Seailcl")
                {
                    strname = "modZenmerioLCLRecvFeeManagement";
                }
                else if (optype == "op_other" || optype == "tValreRelPcHead" || optype == "OpCtnBsCard")
                {
                    strname = "modOtherRecvFeeManagement";
                }
                else if (optype == "op_Bulk")
                {
                    strname = "modBulkRecvFeeManagement";
                }
                else if (optype == "op_railway")
                {
                    strname = "modRailwayRecvFeeManagement";
                }
            }
            else if (type == 2)
            {
                if (optype == "op_Seae")
                {
                    strname = "modPayFeeManagement";
                }
                else if (optype == "op_Apply")
                {
                    strname = "modApplyPayFeeManagement";
                }
                else if (optype == "op_Zenmerio")
                {
                    strname = "modZenmerioPayFeeManagement";
                }
                else if (optype == "op_Aire")
                {
                    strname = "modAirePayFeeManagement";
                }
                else if (optype == "op_Airi")
                {
                    strname = "modAiriPayFeeManagement";
                }
                else if (optype == "op_Seailcl")
                {
                    strname = "modZenmerioLCLPayFeeManagement";
                }
                else if (optype == "op_other" || optype == "tValreRelPcHead" || optype == "OpCtnBsCard")
                {
                    strname = "modOtherPayFeeManagement";
                }
                else if (optype == "op_Bulk")
                {
                    strname = "modBulkPayFeeManagement";
                }
                  else if (optype == "op_railway")
                {
                    strname = "modRailwayPayFeeManagement";
                }
            }
            // An unmatched type or optype leaves strname empty. The lookup then normally finds no
            // row, and the default visibility of 4 limits the user to their own fees.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // strname is always one of the fixed literals above, so it is concatenated without
            // escaping. userid is escaped.
            strSql.Append("  where [NAME]='" + strname + "' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString());
            try
            {
                while (idr.Read())
                {
                    VISIBLERANGE = Convert.ToString(idr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(idr["OPERATERANGE"]);
                    break;
                }
                idr.Close();
            }
            finally
            {
                if (idr != null) idr.Dispose();
            }

            if (VISIBLERANGE == "4")
            {
                RangDA = " ENTEROPERATOR='" + EscapeSql(userid) + "'";
            }
            else if (VISIBLERANGE == "3")
            {
                RangDA = " ENTEROPERATOR='" + EscapeSql(userid) + "'";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA da = new RangeDA();
                string DEPTNAME = da.GetDEPTNAME(userid);
                // The department comes from the user's profile, but the company comes from the
                // companyid argument, so the two must describe the same user context.
                RangDA = " ENTEROPERATOR in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and ENTEROPERATOR in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(DEPTNAME) + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                RangDA = " ENTEROPERATOR in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') ";
            }
            else if (VISIBLERANGE == "0")
            {

                RangDA = " 1=1 ";
            }
            return RangDA;
        }
        /// <summary>
        /// 应收币种统计取得权限
        /// </summary>
        public static string GetSumRangDAStr(string userid, string username, string companyid)
        {
            // Same mapping from VISIBLERANGE to an ENTEROPERATOR predicate as GetRangDAStr, but
            // fixed to the modchfeeSum module. GetDataGainList and GetOPGainList use it.
            string RangDA = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modchfeeSum' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    VISIBLERANGE = Convert.ToString(idr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(idr["OPERATERANGE"]);
                    break;
                }
                idr.Close();
            }
            if (VISIBLERANGE == "4")
            {
                RangDA = " ENTEROPERATOR='" + EscapeSql(userid) + "'";
            }
            else if (VISIBLERANGE == "3")
            {
                RangDA = " ENTEROPERATOR='" + EscapeSql(userid) + "'";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA da = new RangeDA();
                string DEPTNAME = da.GetDEPTNAME(userid);
                RangDA = " ENTEROPERATOR in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and ENTEROPERATOR in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(DEPTNAME) + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                RangDA = " ENTEROPERATOR in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') ";
            }
            else if (VISIBLERANGE == "0")
            {

                RangDA = " 1=1 ";
            }
            return RangDA;
        }

        #region 委托费用详细查询方法

        /// <summary>
        /// 返回数据库中满足指定查询条件的委托费用
        /// </summary>
        public static List<MsChFee> GetOrderDataList(string strCondition, int type, string optype, string userid, string username, string companyid)
        {
            // Reads order fees from ch_fee_order in the ch_fee column shape that SetData expects.
            // The columns the order table does not hold are returned as constants. strCondition is
            // appended verbatim and must not be null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee_order.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee_order.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("FeeDescription,CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_order.EnteroPerator) as OpName");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            strSql.Append(",ChequeNum,WmsOutBsNo,LineNum");
            // Constant columns satisfy SetData's reads by name. They give empty modifier data,
            // zero uninvoiced and pre-amount values, and an empty auditor name.
            strSql.Append(",'' MODIFIEDUSER,null MODIFIEDTIME,0 UNINVOICE,0 PREAMOUNT,'' INPUTMODE ");
            strSql.Append(",'' Auditoperatorref ");
            strSql.Append(" from ch_fee_order  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            //加排序
            strSql.Append(" order by sort,LineNum  ");
            return SetData(strSql);
        }
        #endregion

        #region 保存委托费用方法
        private const string SQL_INSERT_ORDERFEE = " INSERT INTO ch_fee_order(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, "
                                + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,  "
                                + " TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE) "
                                + " VALUES "
                                + " (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, "
                                + " @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt, "
                                + " @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price)";

        /// <summary>
        /// The update writes WMSOUTBSNO even though the insert leaves it out, and it does not touch
        /// modifier, flag or status columns other than ISADVANCEDPAY.
        /// </summary>
        private const string SQL_UPDATE_ORDERCH_FE = " UPDATE ch_fee_order SET FEENAME = @fee_name,FEEDESCRIPTION=@fee_description,CUSTOMERTYPE=@customer_type,CUSTOMERNAME = @customer_name,UNIT = @unit,UNITPRICE = @unit_price,QUANTITY = @quantity,COMMISSIONRATE = @comm_rate, AMOUNT = @amount,CURRENCY = @currency,EXCHANGERATE = @exchange_rate,FEEFRT = @fee_frt,REMARK = @remark,ISADVANCEDPAY = @is_advance_pay, WMSOUTBSNO=@WMSOUTBSNO,LINENUM=@LINENUM,TaxRate=@TAXRATE,NoTaxAmount=@NOTAXAMOUNT,AccTaxRate=@ACCTAXRATE,TAXUNITPRICE=@TAXUNITPRICE WHERE GID = @gid ";

        //保存委托费用对象
        public static int SaveUpdateOrderFee(IList<MsChFee> tempFeeEntities, string tempBSNO, string tempUserID)
        {
            // Same insert-or-update loop, transaction and error handling as SaveUpdateFee, against
            // ch_fee_order. It returns 1 after commit and rethrows after rollback. The insert
            // reuses GetInsertParms but fills only indices 0 to 27, matching the placeholders of
            // SQL_INSERT_ORDERFEE.
            int intResult = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    #region 添加和更新
                    SqlParameter[] parmsExits = new SqlParameter[]{
						new SqlParameter(PARM_FEE_GID,SqlDbType.VarChar,36)};

                    #region 更新
                    foreach (MsChFee insertFeeEntity in tempFeeEntities)
                    {
                        if (insertFeeEntity.BsNo == "*" || insertFeeEntity.BsNo == "")
                        {
                            SqlParameter[] parms = GetInsertParms();
                            parms[0].Value = insertFeeEntity.GId;
                            parms[1].Value = tempBSNO;
                            parms[2].Value = insertFeeEntity.FeeType;
                            parms[3].Value = insertFeeEntity.FeeName;
                            parms[4].Value = insertFeeEntity.FeeDescription;
                            parms[5].Value = insertFeeEntity.CustomerType;
                            parms[6].Value = insertFeeEntity.CustomerName;
                            parms[7].Value = insertFeeEntity.Unit;
                            parms[8].Value = insertFeeEntity.UnitPrice;
                            parms[9].Value = insertFeeEntity.Quantity;
                            parms[10].Value = insertFeeEntity.Amount;
                            parms[11].Value = insertFeeEntity.Currency;
                            parms[12].Value = insertFeeEntity.ExChangerate;
                            parms[13].Value = insertFeeEntity.Reason;
                            parms[14].Value = insertFeeEntity.Remark;
                            parms[15].Value = insertFeeEntity.Commissionrate;
                            parms[16].Value = insertFeeEntity.EnteroPerator;
                            parms[17].Value = DateTime.Now;
                            // IsOpen is stored exactly as given, without the normalisation applied
                            // to the advance-payment flag below.
                            parms[18].Value = insertFeeEntity.IsOpen;
                            if (insertFeeEntity.IsAdvancedpay != null)
                            {
                                if (insertFeeEntity.IsAdvancedpay == "0" || insertFeeEntity.IsAdvancedpay == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[19].Value = insertFeeEntity.IsAdvancedpay;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(insertFeeEntity.IsAdvancedpay) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[19].Value = "1";
                                    }
                                    else
                                    {
                                        parms[19].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[19].Value = "0";
                            parms[20].Value = insertFeeEntity.Sort;
                            parms[21].Value = insertFeeEntity.FeeStatus;
                            parms[22].Value = insertFeeEntity.FeeFrt;
                            parms[23].Value = insertFeeEntity.TaxRate;
                            parms[24].Value = insertFeeEntity.NoTaxAmount;
                            parms[25].Value = insertFeeEntity.AccTaxRate;
                            parms[26].Value = insertFeeEntity.LineNum;
                            parms[27].Value = insertFeeEntity.TaxUnitPrice;
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_ORDERFEE, parms);

                        }
                        else
                        {
                            SqlParameter[] parms = {
                                new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar,36),                                        
                                new SqlParameter(PARM_FEE_NAME, SqlDbType.VarChar,100),
                                new SqlParameter(PARM_FEE_DESCRIPTION, SqlDbType.VarChar,100),
                                new SqlParameter(PARM_FEE_CUSTOMER_TYPE, SqlDbType.VarChar,50),
                                new SqlParameter(PARM_FEE_CUSTOMER_NAME, SqlDbType.VarChar,50),
                                new SqlParameter(PARM_FEE_UNIT, SqlDbType.VarChar,20),
                                new SqlParameter(PARM_FEE_UNIT_PRICE, SqlDbType.Decimal,20),
                                new SqlParameter(PARM_FEE_QUANTITY, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_COMMISSION_RATE, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_AMOUNT, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_CURRENCY, SqlDbType.VarChar, 20), 
                                new SqlParameter(PARM_FEE_EXCHANGE_RATE, SqlDbType.Decimal, 20), 
                                new SqlParameter(PARM_FEE_FRT, SqlDbType.VarChar, 20), 
                                new SqlParameter(PARM_FEE_REMARK, SqlDbType.VarChar), 
                                new SqlParameter(PARM_FEE_ISADVANCEPAY, SqlDbType.VarChar, 1), 
                                new SqlParameter(PARM_FEE_AUDIT_WMSOUTBSNO, SqlDbType.VarChar,100),
                                new SqlParameter(PARM_FEE_LINENUM, SqlDbType.Int),
                                new SqlParameter("@TAXRATE", SqlDbType.Decimal,20), 
                                new SqlParameter("@NOTAXAMOUNT", SqlDbType.Decimal,20), 
                                new SqlParameter("@ACCTAXRATE", SqlDbType.Decimal,20), 
                                new SqlParameter("@TAXUNITPRICE", SqlDbType.Decimal,20) 
                            };

                            parms[0].Value = insertFeeEntity.GId;
                            parms[1].Value = insertFeeEntity.FeeName;
                            parms[2].Value = insertFeeEntity.FeeDescription;
                            parms[3].Value = insertFeeEntity.CustomerType;
                            parms[4].Value = insertFeeEntity.CustomerName;
                            parms[5].Value = insertFeeEntity.Unit;
                            parms[6].Value = insertFeeEntity.UnitPrice;
                            parms[7].Value = insertFeeEntity.Quantity;
                            parms[8].Value = insertFeeEntity.Commissionrate;
                            parms[9].Value = insertFeeEntity.Amount;
                            parms[10].Value = insertFeeEntity.Currency;
                            parms[11].Value = insertFeeEntity.ExChangerate;
                            parms[12].Value = insertFeeEntity.FeeFrt;
                            parms[13].Value = insertFeeEntity.Remark;
                            if (insertFeeEntity.IsAdvancedpay != null)
                            {
                                if (insertFeeEntity.IsAdvancedpay == "0" || insertFeeEntity.IsAdvancedpay == "1")  //数据库有这个字段就直接赋值
                                {
                                    parms[14].Value = insertFeeEntity.IsAdvancedpay;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(insertFeeEntity.IsAdvancedpay) == true)  //若是非常规的true,false则进行转化
                                    {
                                        parms[14].Value = "1";
                                    }
                                    else
                                    {
                                        parms[14].Value = "0";
                                    }
                                }
                            }
                            else
                                parms[14].Value = "0";
                            // WmsOutBsNo must be non-null on the update path, and its trimmed text
                            // is stored.
                            parms[15].Value = insertFeeEntity.WmsOutBsNo.ToString().Trim().Equals(null) ? "" : insertFeeEntity.WmsOutBsNo.ToString().Trim();
                            parms[16].Value = insertFeeEntity.LineNum;
                            parms[17].Value = insertFeeEntity.TaxRate;
                            parms[18].Value = insertFeeEntity.NoTaxAmount;
                            parms[19].Value = insertFeeEntity.AccTaxRate;
                            parms[20].Value = insertFeeEntity.TaxUnitPrice;
                            // An unknown GID updates nothing and raises no error, as on the ch_fee
                            // path.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERCH_FE, parms);
                        }
                    }
                    #endregion
                    #endregion

                    //提交事务
                    trans.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    trans.Rollback();
                    intResult = -2;
                    throw (ex);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }
        #endregion

        //删除委托费用
        public static int DeleteOrderFee(string tempGId)
        {
            // Deletes order fees by a comma-separated GID list in one transaction, using the same
            // id parsing as DeleteFee. Unlike DeleteFee, it removes no linked service rows.
            // Returns 1 after commit and rethrows after rollback.
            int intResult = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    List<SqlParameter> gidParms = new List<SqlParameter>();
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("Delete from ch_fee_order where  ");
                    strSql.Append(" GId in (" + GetIdInList(tempGId, gidParms) + ")");
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), gidParms.ToArray());
                    //提交事务
                    trans.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    trans.Rollback();
                    intResult = -2;
                    throw (ex);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }

        /// <summary>
        /// 返回委托费用统计表数据
        /// </summary>
        public static List<MsOpGain> GetOrderGainList(string strCondition)
        {
            // Same per-business aggregation as GetOPGainList, but read from ch_fee_order, filtered
            // only by the caller's condition, with no permission or open-fee predicate. The
            // condition must not be null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BsNo,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXRMBDR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDDR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXUSDDR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS NOTAXUSDCR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTDR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTCR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(NOTAXAMOUNT,0) END) END) ELSE 0 END),0) AS NOTAXOTDR,  ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(NOTAXAMOUNT,0) END) END) ELSE 0 END),0) AS NOTAXOTCR, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS DRTTL,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS CRTTL, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(NOTAXAMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS NOTAXDRTTL, ");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(NOTAXAMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS NOTAXCRTTL ");
            strSql.Append(" from ch_fee_order  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" Group by Bsno  ");
            return SetOrderGainData(strSql);
        }
        private static List<MsOpGain> SetOrderGainData(StringBuilder strSql)
        {
            // Same four-row expansion as SetOPGainData, but without a profit rate. Each profit is
            // computed from the reader values as DR minus CR.
            List<MsOpGain> list = new List<MsOpGain>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsOpGain rmbinfo = new MsOpGain();
                    rmbinfo.CURR = "人民币";
                    if (idr["NOTAXRMBDR"] != System.DBNull.Value)
                        rmbinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXRMBDR"]);
                    rmbinfo.DR = Convert.ToDecimal(idr["RMBDR"]);
                    if (idr["NOTAXRMBCR"] != System.DBNull.Value)
                        rmbinfo.NORATECR = Convert.ToDecimal(idr["NOTAXRMBCR"]);
                    rmbinfo.CR = Convert.ToDecimal(idr["RMBCR"]);
                    if (idr["NOTAXRMBDR"] != System.DBNull.Value && idr["NOTAXRMBCR"] != System.DBNull.Value)
                        rmbinfo.NORATEPR = (Convert.ToDecimal(idr["NOTAXRMBDR"]) - Convert.ToDecimal(idr["NOTAXRMBCR"]));
                    rmbinfo.PR = (Convert.ToDecimal(idr["RMBDR"]) - Convert.ToDecimal(idr["RMBCR"]));
                    list.Add(rmbinfo);
                    MsOpGain usdinfo = new MsOpGain();
                    usdinfo.CURR = "美元";
                    if (idr["NOTAXUSDDR"] != System.DBNull.Value)
                        usdinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXUSDDR"]);
                    usdinfo.DR = Convert.ToDecimal(idr["USDDR"]);
                    if (idr["NOTAXUSDCR"] != System.DBNull.Value)
                        usdinfo.NORATECR = Convert.ToDecimal(idr["NOTAXUSDCR"]);
                    usdinfo.CR = Convert.ToDecimal(idr["USDCR"]);
                    if (idr["NOTAXUSDDR"] != System.DBNull.Value && idr["NOTAXUSDCR"] != System.DBNull.Value)
                        usdinfo.NORATEPR = (Convert.ToDecimal(idr["NOTAXUSDDR"]) - Convert.ToDecimal(idr["NOTAXUSDCR"]));
                    usdinfo.PR = (Convert.ToDecimal(idr["USDDR"]) - Convert.ToDecimal(idr["USDCR"]));
                    list.Add(usdinfo);
                    MsOpGain otinfo = new MsOpGain();
                    otinfo.CURR = "其他币别";
                    if (idr["NOTAXOTDR"] != System.DBNull.Value)
                        otinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXOTDR"]);
                    otinfo.DR = Convert.ToDecimal(idr["OTDR"]);
                    if (idr["NOTAXOTCR"] != System.DBNull.Value)
                        otinfo.NORATECR = Convert.ToDecimal(idr["NOTAXOTCR"]);
                    otinfo.CR = Convert.ToDecimal(idr["OTCR"]);
                    if (idr["NOTAXOTDR"] != System.DBNull.Value && idr["NOTAXOTCR"] != System.DBNull.Value)
                        otinfo.NORATEPR = (Convert.ToDecimal(idr["NOTAXOTDR"]) - Convert.ToDecimal(idr["NOTAXOTCR"]));
                    otinfo.PR = (Convert.ToDecimal(idr["OTDR"]) - Convert.ToDecimal(idr["OTCR"]));
                    list.Add(otinfo);
                    MsOpGain ttlinfo = new MsOpGain();
                    ttlinfo.CURR = "合计";
                    if (idr["NOTAXDRTTL"] != System.DBNull.Value)
                        ttlinfo.NORATEDR = Convert.ToDecimal(idr["NOTAXDRTTL"]);
                    ttlinfo.DR = Convert.ToDecimal(idr["DRTTL"]);
                    if (idr["NOTAXCRTTL"] != System.DBNull.Value)
                        ttlinfo.NORATECR = Convert.ToDecimal(idr["NOTAXCRTTL"]);
                    ttlinfo.CR = Convert.ToDecimal(idr["CRTTL"]);
                    if (idr["NOTAXDRTTL"] != System.DBNull.Value && idr["NOTAXCRTTL"] != System.DBNull.Value)
                        ttlinfo.NORATEPR = (Convert.ToDecimal(idr["NOTAXDRTTL"]) - Convert.ToDecimal(idr["NOTAXCRTTL"]));
                    ttlinfo.PR = (Convert.ToDecimal(idr["DRTTL"]) - Convert.ToDecimal(idr["CRTTL"]));
                    list.Add(ttlinfo);
                }
                idr.Close();
            }
            // An empty result yields four zero rows so the grid keeps its fixed currency lines.
            if (list.Count == 0)
            {
                MsOpGain rmbinfo = new MsOpGain();
                rmbinfo.CURR = "人民币";
                rmbinfo.NORATEDR = 0;
                rmbinfo.DR = 0;
                rmbinfo.NORATECR = 0;
                rmbinfo.CR = 0;
                rmbinfo.NORATEPR = 0;
                rmbinfo.PR = 0;
                list.Add(rmbinfo);
                MsOpGain usdinfo = new MsOpGain();
                usdinfo.CURR = "美元";
                usdinfo.NORATEDR = 0;
                usdinfo.DR = 0;
                usdinfo.NORATECR = 0;
                usdinfo.CR = 0;
                usdinfo.NORATEPR = 0;
                usdinfo.PR = 0;
                list.Add(usdinfo);
                MsOpGain otinfo = new MsOpGain();
                otinfo.CURR = "其他币别";
                otinfo.NORATEDR = 0;
                otinfo.DR = 0;
                otinfo.NORATECR = 0;
                otinfo.CR = 0;
                otinfo.NORATEPR = 0;
                otinfo.PR = 0;
                list.Add(otinfo);
                MsOpGain ttlinfo = new MsOpGain();
                ttlinfo.CURR = "合计";
                ttlinfo.NORATEDR = 0;
                ttlinfo.DR = 0;
                ttlinfo.NORATECR = 0;
                ttlinfo.CR = 0;
                ttlinfo.NORATEPR = 0;
                ttlinfo.PR = 0;
                list.Add(ttlinfo);
            }
            return list;
        }

        ///<summary>
        ///返回费用默认单位数据
        ///</summary>
        public static List<FeeDefaultUnitmb> GetFeeDefaultUnitList(string BSNO, string FEENAME)
        {
            // Finds the business type (OPLB) of BSNO in vw_settlement. It returns the weight, the
            // TEU total, one container type and count, and the FEETYPE of the named fee from
            // code_fee. BSNO must exist in vw_settlement, because ExecuteScalar returns null for a
            // missing row and ToString then throws.
            Database db = DatabaseFactory.CreateDatabase();
            string strOPLB = " select OPLB from vw_settlement where BSNO= '" + EscapeSql(BSNO) + "' ";
            object OPLB = SqlHelper.ExecuteScalar(db.ConnectionString, CommandType.Text, strOPLB);
            string oplb = OPLB.ToString();
            // BSNO and FEENAME are escaped once here and then used inside every quoted literal
            // below.
            BSNO = EscapeSql(BSNO);
            FEENAME = EscapeSql(FEENAME);
            StringBuilder strSql = new StringBuilder();
            if (oplb == "op_seae")
            {
                // TEU is the sum over all OP_CTN rows of the business. CTNALL and CTNNUM come from
                // a single container row chosen by TOP 1 without ORDER BY, so with several
                // container types which one is returned is not fixed.
                strSql.Append(" select 'op_seae' OPLB ,KGS,0 NETWEIGHT,(select isnull(sum(teu),0) from op_ctn where bsno=op_seae.bsno) teu " +
                    " ,(select top 1 ctnall from op_ctn where bsno='" + BSNO + "') CTNALL,(select feetype from code_fee where name='" + FEENAME + "') FEETYPE");
                strSql.Append(" ,(select top 1 CTNNUM from op_ctn where bsno='" + BSNO + "') CTNNUM ");
                strSql.Append(" from op_seae");
                strSql.Append(" where BSNO='" + BSNO + "'");
            }
            else if (oplb == "op_zenmerio")
            {
                strSql.Append(" select 'op_zenmerio' OPLB ,KGS,NETWEIGHT,(select isnull(sum(teu),0) from op_ctn where bsno=op_zenmerio.bsno) teu " +
                    " ,(select top 1 ctnall from op_ctn where bsno='" + BSNO + "') CTNALL,(select feetype from code_fee where name='" + FEENAME + "') FEETYPE");
                strSql.Append(" ,(select top 1 CTNNUM from op_ctn where bsno='" + BSNO + "') CTNNUM ");
                strSql.Append(" from op_zenmerio");
                strSql.Append(" where BSNO='" + BSNO + "'");
            }
            else
            {
                // Business types other than the two ocean ones get zero weights and empty
                // container data. Only FEETYPE is looked up.
                strSql.Append(" select '" + EscapeSql(oplb) + "' OPLB ,0 KGS,0 NETWEIGHT,0 teu,'' CTNALL,'' CTNNUM,(select feetype from code_fee where name='" + FEENAME + "') FEETYPE from op_zenmerio");
            }
            return SetFeeDefaultUnitList(strSql);
        }
        /// <summary>
        /// 返回查询数据
        /// </summary>
        private static List<FeeDefaultUnitmb> SetFeeDefaultUnitList(StringBuilder strSql)
        {
            // Every value is kept as text, so a NULL column becomes an empty string rather than a
            // number.
            List<FeeDefaultUnitmb> list = new List<FeeDefaultUnitmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    FeeDefaultUnitmb info = new FeeDefaultUnitmb();
                    info.OPLB = Convert.ToString(idr["OPLB"]);
                    info.KGS = Convert.ToString(idr["KGS"]);
                    info.WEIGHT = Convert.ToString(idr["NETWEIGHT"]);
                    info.TEU = Convert.ToString(idr["TEU"]);
                    info.CTNALL = Convert.ToString(idr["CTNALL"]);
                    info.FEETYPE = Convert.ToString(idr["FEETYPE"]);
                    info.CTNNUM = Convert.ToString(idr["CTNNUM"]);
                    list.Add(info);
                }
                idr.Close();
            }
            return list;
        }

        //将逗号分隔的GID列表转换为参数占位符列表
        private static string GetIdInList(string idList, List<SqlParameter> parms)
        {
            // Adds one VarChar parameter per id to parms and returns the placeholder names joined
            // by commas. Example: "'A1', 'B''2',,C3" yields @gid0, @gid1 and @gid2 with the values
            // A1, B'2 and C3, and the empty item is skipped. Names continue from parms.Count, so
            // they stay unique within one list.
            List<string> names = new List<string>();
            foreach (string item in (idList ?? "").Split(','))
            {
                string id = item.Trim();
                // An id wrapped in single quotes loses the outer quotes, and doubled quotes inside
                // it become single quotes. Input in the old quoted-literal style therefore binds
                // the bare value.
                if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                    id = id.Substring(1, id.Length - 2).Replace("''", "'");
                if (id.Length == 0) continue;
                string name = "@gid" + parms.Count;
                parms.Add(new SqlParameter(name, SqlDbType.VarChar) { Value = id });
                names.Add(name);
            }
            // NULL makes IN (NULL) match no row, which keeps the statement valid when no id is
            // left.
            return names.Count == 0 ? "NULL" : string.Join(",", names.ToArray());
        }

        //字符串值拼入SQL前转义单引号
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value stays inside a quoted SQL literal. Null
            // stays null and concatenates as nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        //表名拼入SQL前加方括号并转义
        private static string QuoteName(string name)
        {
            // Wraps an identifier in square brackets and doubles any closing bracket, so the whole
            // name is read as one identifier. Null becomes [].
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

    }
}
