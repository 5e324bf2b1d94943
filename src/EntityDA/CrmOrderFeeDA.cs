/*
 * Reads and writes fee rows in crm_orderfee, copies them into ch_fee, and keeps the per-BSNO
 * profit summary in fee_gain in step with them, all on SQL Server through the SqlHelper wrapper.
 * The readers run one SELECT with a fixed column list and map each column by ordinal into a
 * CrmOrderFeeEntity, skipping NULLs. The writers bind values to named parameters. Where several
 * tables must change together, every statement runs on one SqlTransaction so that a failure rolls
 * all of them back. DoFee and DeleteFeeByGid are the multi-step paths: the first inserts or edits
 * fees and then inserts or replaces the fee_gain row; the second subtracts a fee from fee_gain,
 * recomputes the profit percentage and deletes the fee.
 */
using CalbeRo.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds nothing but constants, so any instance behaves like any other. Every public method
    /// gets its own connection or transaction through SqlHelper from
    /// ConnectionStringLocalTransaction, so calls share no state.
    /// </summary>
    public class CrmOrderFeeDA
    {
        /// <summary>
        /// Parameter names for crm_orderfee statements. SqlParameter binds by name, not by
        /// position, so each name must match an @ placeholder spelled in the SQL constants below.
        /// Their values are the same strings as the PARM_FEE_ set, so the two sets are
        /// interchangeable when binding.
        /// </summary>
        private const string PARM_CRM_ORDER_FEE_GID = "@gid";
        private const string PARM_CRM_ORDER_FEE_BSNO = "@bsno";
        private const string PARM_CRM_ORDER_FEE_TYPE = "@fee_type";
        private const string PARM_CRM_ORDER_FEE_NAME = "@fee_name";
        private const string PARM_CRM_ORDER_FEE_DESCRIPTION = "@fee_description";
        private const string PARM_CRM_ORDER_FEE_CUSTOMER_TYPE = "@customer_type";
        private const string PARM_CRM_ORDER_FEE_CUSTOMER_NAME = "@customer_name";
        private const string PARM_CRM_ORDER_FEE_UNIT = "@unit";
        private const string PARM_CRM_ORDER_FEE_UNIT_PRICE = "@unit_price";
        private const string PARM_CRM_ORDER_FEE_QUANTITY = "@quantity";
        private const string PARM_CRM_ORDER_FEE_AMOUNT = "@amount";
        private const string PARM_CRM_ORDER_FEE_CURRENCY = "@currency";
        private const string PARM_CRM_ORDER_FEE_EXCHANGE_RATE = "@exchange_rate";
        private const string PARM_CRM_ORDER_FEE_REASON = "@reason";
        private const string PARM_CRM_ORDER_FEE_REMARK = "@remark";
        private const string PARM_CRM_ORDER_FEE_COMMISSION_RATE = "@comm_rate";
        private const string PARM_CRM_ORDER_FEE_SETTLEMENT = "@settlement";
        private const string PARM_CRM_ORDER_FEE_INVOICE = "@invoice";
        private const string PARM_CRM_ORDER_FEE_ORDER_AMOUNT = "@order_amount";
        private const string PARM_CRM_ORDER_FEE_ORDER_INVOCE = "@order_invoice";
        private const string PARM_CRM_ORDER_FEE_SUBMIT_DATE = "@submit_date";
        private const string PARM_CRM_ORDER_FEE_AUDIT_OPERATOR = "@audit_operator";
        private const string PARM_CRM_ORDER_FEE_AUDIT_DATE = "@audit_date";
        private const string PARM_CRM_ORDER_FEE_ENTER_OPERATOR = "@enter_operator";
        private const string PARM_CRM_ORDER_FEE_ENTER_DATE = "@enter_date";
        private const string PARM_CRM_ORDER_FEE_DEBITNO = "@debitno";
        private const string PARM_CRM_ORDER_FEE_ISDEBIT = "@is_debit";
        private const string PARM_CRM_ORDER_FEE_ISOPEN = "@is_open";
        private const string PARM_CRM_ORDER_FEE_ISADVANCEPAY = "@is_advance_pay";
        private const string PARM_CRM_ORDER_FEE_SORT = "@sort";
        private const string PARM_CRM_ORDER_FEE_ISINVOICE = "@is_invoice";
        private const string PARM_CRM_ORDER_FEE_STATUS = "@fee_status";
        private const string PARM_CRM_ORDER_FEE_FRT = "@fee_frt";
        private const string PARM_CRM_ORDER_FEE_AUDIT_STATUS = "@audit_status";
        /// <summary>
        /// Placeholder for the ISSUBMIT2FEE flag. The full insert takes it from the entity, and
        /// InsertOpSeaeFee sets it to 1 after copying a fee into ch_fee.
        /// </summary>
        private const string PARM_CRM_ORDER_FEE_IS_SUBMIT2_FEE = "@is_submit2fee";
        private const string PARM_FEE_GID = "@gid";
        private const string PARM_FEE_BSNO = "@bsno";
        private const string PARM_FEE_TYPE = "@fee_type";
        private const string PARM_FEE_NAME = "@fee_name";
        private const string PARM_FEE_DESCRIPTION = "@fee_description";
        private const string PARM_FEE_CUSTOMER_TYPE = "@customer_type";
        private const string PARM_FEE_CUSTOMER_NAME = "@customer_name";
        private const string PARM_FEE_UNIT = "@unit";
        private const string PARM_FEE_UNIT_PRICE = "@unit_price";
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
        private const string PARM_FEE_IS_CRM_ORDER_FEE = "@is_crm_orderfee";
        /// <summary>
        /// Parameter names for the fee_gain summary row: the per-currency DR and CR amounts (RMB,
        /// USD, other), their totals, the per-currency and total profit, the profit-rate text and
        /// the user fields. Creation and modification times come from GETDATE() inside the SQL
        /// rather than from a bound value.
        /// </summary>
        private const string PARM_FEEPROFIT_GID = "@gid";
        private const string PARM_FEEPROFIT_BSNO = "@bsno";
        private const string PARM_FEEPROFIT_RMB_DR = "@rmb_dr";
        private const string PARM_FEEPROFIT_USD_DR = "@usd_dr";
        private const string PARM_FEEPROFIT_OTHER_DR = "@other_dr";
        private const string PARM_FEEPROFIT_RMB_CR = "@rmb_cr";
        private const string PARM_FEEPROFIT_USD_CR = "@usd_cr";
        private const string PARM_FEEPROFIT_OTHER_CR = "@other_cr";
        private const string PARM_FEEPROFIT_DR_TOTAL = "@dr_total";
        private const string PARM_FEEPROFIT_CR_TOTAL = "@cr_total";
        private const string PARM_FEEPROFIT_STL_DR_RMB = "@stl_dr_rmb";
        private const string PARM_FEEPROFIT_STL_DR_USD = "@stl_dr_usd";
        private const string PARM_FEEPROFIT_STL_DR_OTHER = "@stl_dr_other";
        private const string PARM_FEEPROFIT_STL_CR_RMB = "@stl_cr_rmb";
        private const string PARM_FEEPROFIT_STL_CR_USD = "@stl_cr_usd";
        private const string PARM_FEEPROFIT_STL_CR_OTHER = "@stl_cr_other";
        private const string PARM_FEEPROFIT_STL_DR_TOTAL = "@stl_dr_total";
        private const string PARM_FEEPROFIT_STL_CR_TOTAL = "@stl_cr_total";
        private const string PARM_FEEPROFIT_RMB_PROFIT = "@rmb_profit";
        private const string PARM_FEEPROFIT_USD_PROFIT = "@usd_profit";
        private const string PARM_FEEPROFIT_OTHER_PROFIT = "@other_profit";
        private const string PARM_FEEPROFIT_PROFIT_TOTAL = "@profit_total";
        private const string PARM_FEEPROFIT_PROFIT_RATE = "@profit_rate";
        private const string PARM_FEEPROFIT_CREATE_USER = "@create_user";
        private const string PARM_FEEPROFIT_CREATE_TIME = "@create_time";
        private const string PARM_FEEPROFIT_MODIFIED_USER = "@modified_user";
        private const string PARM_FEEPROFIT_MODIFIED_TIME = "@modified_time";

        #region SQL personalized
        /// <summary>
        /// The column order here sets the reader ordinals 0 to 34 in GetFeeByID. Inserting or
        /// removing a column shifts every later GetXxx index, which would put values into the wrong
        /// properties or throw an InvalidCastException.
        /// </summary>
        private const string SQL_SELECT_FEE_BY_GID = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, " +
                                                     " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " +
                                                     " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT,AUDITSTATUS,ISSUBMIT2FEE " +
                                                     " FROM crm_orderfee WHERE GID = @gid ";
        /// <summary>
        /// Same column list as the GID query but filtered by BSNO, so one BSNO can return many fee
        /// rows. GetFeeByBSNO uses the same ordinals.
        /// </summary>
        private const string SQL_SELECT_FEE_BY_BSNO = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, " +
                                                     " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " +
                                                     " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT,AUDITSTATUS,ISSUBMIT2FEE " +
                                                     " FROM crm_orderfee WHERE BSNO = @bsno ";
        /// <summary>
        /// Copies a fee into ch_fee. The column list ends with FEEFRT and then ISCRMORDERFEE and
        /// has no AUDITSTATUS or ISSUBMIT2FEE, so those two crm_orderfee fields are not carried
        /// over into ch_fee.
        /// </summary>
        private const string SQL_INSERT_CH_FEE = " INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, " +
                                                " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " +
                                                " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT,ISCRMORDERFEE ) " +
                                                " VALUES " +
                                                " (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, " +
                                                " @exchange_rate,@reason,@remark,@comm_rate,@settlement,@invoice,@order_amount,@order_invoice,@submit_date,@audit_operator, " +
                                                " @audit_date,@enter_operator,@enter_date,@debitno,@is_debit,@is_open,@is_advance_pay,@sort,@is_invoice,@fee_status,@fee_frt,@is_crm_orderfee)";
        /// <summary>
        /// Full insert of every crm_orderfee column, used by InsertCrmOrderFee. Each of the 35
        /// placeholders needs a bound parameter, or SQL Server rejects the statement.
        /// </summary>
        private const string SQL_INSERT_CRM_ORDER_FEE = " INSERT INTO crm_orderfee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, " +
                                                " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " +
                                                " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT,AUDITSTATUS,ISSUBMIT2FEE) " +
                                                " VALUES " +
                                                " (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, " +
                                                " @exchange_rate,@reason,@remark,@comm_rate,@settlement,@invoice,@order_amount,@order_invoice,@submit_date,@audit_operator, " +
                                                " @audit_date,@enter_operator,@enter_date,@debitno,@is_debit,@is_open,@is_advance_pay,@sort,@is_invoice,@fee_status,@fee_frt,@audit_status,@is_submit2fee)";
        /// <summary>
        /// Marks a crm_orderfee row as submitted. InsertOpSeaeFee runs it on the same transaction
        /// as the ch_fee insert so that the flag and the copy are committed together.
        /// </summary>
        private const string SQL_UPDATE_CRM_ORDER_FEE_IS_SUBMIT = "UPDATE crm_orderfee SET ISSUBMIT2FEE = @is_submit2fee WHERE GID = @gid ";
        /// <summary>
        /// Deletes one fee by GID. DeleteFeeByGid runs it last, after fee_gain has been adjusted
        /// with the amount the caller passes in.
        /// </summary>
        private const string SQL_DELETE_CRM_ORDER_FEE = "DELETE FROM crm_orderfee WHERE GID = @gid ";
        /// <summary>
        /// Sets only FEESTATUS. A GID with no row updates nothing and raises no error.
        /// </summary>
        private const string SQL_UPDATE_CRM_FEE_STATUS_BY_GID = "UPDATE crm_orderfee SET FEESTATUS = @fee_status WHERE GID = @gid";
        /// <summary>
        /// Partial insert that DoFee uses for new fees. ENTERDATE comes from the server clock
        /// through GETDATE(). Columns outside this list, such as the description, customer type,
        /// audit, invoice and ISSUBMIT2FEE fields, get the table defaults or NULL.
        /// </summary>
        private const string SQL_INSERT_CRM_ORDER_FEE_OPERATE = " INSERT INTO crm_orderfee(GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE,FEESTATUS) " +
                                                 " VALUES(@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount,@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type, " +
                                                 " @bsno,@enter_operator,GETDATE(),@fee_status) ";
        /// <summary>
        /// Edit that DoFee uses for fees whose FEESTATUS is 1. BSNO, FEETYPE, FEESTATUS and the
        /// entry fields are left as stored, so an edit cannot move a fee to another order or change
        /// its type.
        /// </summary>
        private const string SQL_UPDATE_CRM_ORDER_FEE_OPERATE = " UPDATE crm_orderfee SET FEENAME = @fee_name,CUSTOMERNAME = @customer_name,UNIT = @unit,UNITPRICE = @unit_price,QUANTITY = @quantity,COMMISSIONRATE = @comm_rate, " +
                                                  " AMOUNT = @amount,CURRENCY = @currency,EXCHANGERATE = @exchange_rate,FEEFRT = @fee_frt,REMARK = @remark,ISADVANCEDPAY = @is_advance_pay WHERE GID = @gid ";
        /// <summary>
        /// Scalar lookup that DoFee uses to choose between insert and update. ExecuteScalar yields
        /// null when no row matches the GID.
        /// </summary>
        private const string SQL_SELECT_CRM_ORDER_FEE_STATUS = "SELECT FEESTATUS FROM crm_orderfee WHERE GID = @gid";
        /// <summary>
        /// Existence test for a fee_gain row. Only whether the scalar is null matters, not the BSNO
        /// it returns.
        /// </summary>
        private const string SQL_SELECT_FEE_PROFIT_BY_BSNO = "SELECT BSNO FROM fee_gain WHERE BSNO = @bsno ";
        /// <summary>
        /// Creates the fee_gain row with a GID supplied by the caller and stamps CREATETIME with
        /// GETDATE(). The MODIFIEDUSER and MODIFIEDTIME columns are not set here.
        /// </summary>
        private const string SQL_INSERT_FEE_PROFIT = " INSERT INTO fee_gain(GID, BSNO, RMBDR, USDDR, OTDR, RMBCR, USDCR, OTCR, DRTTL, CRTTL," +
                                               "RMBPROFIT, USDPROFIT,OTPROFIT, TTLPROFIT, PROFITRATE,CREATEUSER,CREATETIME ) VALUES (@gid, @bsno, @rmb_dr, @usd_dr, @other_dr, @rmb_cr," +
                                               " @usd_cr, @other_cr, @dr_total, @cr_total, @rmb_profit, @usd_profit, @other_profit, @profit_total, @profit_rate, @create_user, GETDATE())";
        /// <summary>
        /// Overwrites every amount in the fee_gain row for a BSNO with the caller's values rather
        /// than adding to them, and stamps MODIFIEDTIME from the server clock.
        /// </summary>
        private const string SQL_UPDATE_FEE_PROFIT_BY_BSNO = " UPDATE fee_gain SET RMBDR = @rmb_dr,USDDR = @usd_dr,OTDR = @other_dr,RMBCR = @rmb_cr,USDCR = @usd_cr,OTCR = @other_cr, " +
                                                "DRTTL = @dr_total,CRTTL = @cr_total,RMBPROFIT = @rmb_profit,USDPROFIT = @usd_profit,OTPROFIT = @other_profit,TTLPROFIT = @profit_total, " +
                                                "PROFITRATE = @profit_rate,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() WHERE BSNO = @bsno ";
        /// <summary>
        /// Recomputes PROFITRATE as text from the stored TTLPROFIT and CRTTL: TTLPROFIT/CRTTL is
        /// rounded to four places, multiplied by 100, cast to decimal(18,2) and followed by '%'.
        /// For TTLPROFIT 100 and CRTTL 300, ROUND(0.3333…,4) gives 0.3333, times 100 gives 33.33,
        /// and '33.33%' is stored. When CRTTL is 0 the CASE yields '0.00%' instead of dividing by
        /// zero. Joining to derived table A on BSNO limits the update to the single order.
        /// </summary>
        private const string SQL_UPDATE_FEE_PROFIT_PRECENT = " UPDATE fee_gain SET PROFITRATE = A.PROFITRATE " +
                                                            "FROM ( " +
                                                            "SELECT BSNO" +
                                                            ",(CAST(CAST(CASE WHEN CRTTL = 0 THEN 0 ELSE (ROUND(TTLPROFIT/CRTTL,4))*100 END as decimal(18,2)) as varchar(20))+'%')as PROFITRATE" +
                                                            " FROM fee_gain WHERE BSNO = @bsno " +
                                                            ") as A WHERE fee_gain.BSNO = A.BSNO";
        #endregion

        /// <summary>
        /// Returns the fee whose GID matches, or null when no row does. The reader loop replaces
        /// tempCrmOrderFeeEntity on every row, so if a GID occurred twice, the last row read would
        /// be returned.
        /// </summary>
        public CrmOrderFeeEntity GetFeeByID(string strGID)
        {
            // Starts as null and is assigned only inside the read loop, which is how callers tell
            // a missing GID from a found one.
            CrmOrderFeeEntity tempCrmOrderFeeEntity = null;
            // Size 36 fits a GUID in its standard hyphenated text form. The name resolves to @gid
            // in the SELECT.
            SqlParameter[] arrParm = { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36) };
            arrParm[0].Value = strGID;
            // ExecuteReader hands back an open reader. The using block disposes it once mapping
            // ends, even when a GetXxx call throws partway through a row.
            using (SqlDataReader objDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                                                                CommandType.Text, SQL_SELECT_FEE_BY_GID,
                                                                                arrParm))
            {
                try
                {
                    // The loop reads every row, and each pass builds a new entity instead of
                    // merging into the previous one.
                    while (objDataReader.Read())
                    {
                        tempCrmOrderFeeEntity = new CrmOrderFeeEntity();
                        // Each column is read only when it is not DBNull, so a NULL leaves the
                        // property at whatever the CrmOrderFeeEntity constructor gave it. Calling
                        // GetString or GetDecimal on a NULL would throw SqlNullValueException.
                        if (!objDataReader.IsDBNull(0))
                        {
                            tempCrmOrderFeeEntity.GID = objDataReader.GetString(0);
                        }
                        if (!objDataReader.IsDBNull(1))
                        {
                            tempCrmOrderFeeEntity.BSNO = objDataReader.GetString(1);
                        }
                        if (!objDataReader.IsDBNull(2))
                        {
                            // GetInt32 does no conversion, so FEETYPE must be a SQL int column. A
                            // varchar, smallint or bigint column would throw InvalidCastException
                            // here.
                            tempCrmOrderFeeEntity.FeeType = objDataReader.GetInt32(2);
                        }
                        if (!objDataReader.IsDBNull(3))
                        {
                            tempCrmOrderFeeEntity.FeeName = objDataReader.GetString(3);
                        }
                        if (!objDataReader.IsDBNull(4))
                        {
                            tempCrmOrderFeeEntity.FeeDescription = objDataReader.GetString(4);
                        }
                        if (!objDataReader.IsDBNull(5))
                        {
                            tempCrmOrderFeeEntity.CustomerType = objDataReader.GetString(5);
                        }
                        if (!objDataReader.IsDBNull(6))
                        {
                            tempCrmOrderFeeEntity.CustomerName = objDataReader.GetString(6);
                        }
                        if (!objDataReader.IsDBNull(7))
                        {
                            tempCrmOrderFeeEntity.Unit = objDataReader.GetString(7);
                        }
                        if (!objDataReader.IsDBNull(8))
                        {
                            // GetDecimal requires a decimal-family column such as decimal, numeric
                            // or money. The same holds for every amount, rate and quantity read
                            // below.
                            tempCrmOrderFeeEntity.UnitPrice = objDataReader.GetDecimal(8);
                        }
                        if (!objDataReader.IsDBNull(9))
                        {
                            tempCrmOrderFeeEntity.Quantity = objDataReader.GetDecimal(9);
                        }
                        if (!objDataReader.IsDBNull(10))
                        {
                            tempCrmOrderFeeEntity.Amount = objDataReader.GetDecimal(10);
                        }
                        if (!objDataReader.IsDBNull(11))
                        {
                            // DeleteFeeByGid branches on an exact, case-sensitive "RMB" match of
                            // the currency it is given, so the stored spelling matters whenever
                            // this value is passed there.
                            tempCrmOrderFeeEntity.Currency = objDataReader.GetString(11);
                        }
                        if (!objDataReader.IsDBNull(12))
                        {
                            tempCrmOrderFeeEntity.ExchangeRate = objDataReader.GetDecimal(12);
                        }
                        if (!objDataReader.IsDBNull(13))
                        {
                            tempCrmOrderFeeEntity.Reason = objDataReader.GetString(13);
                        }
                        if (!objDataReader.IsDBNull(14))
                        {
                            tempCrmOrderFeeEntity.Remark = objDataReader.GetString(14);
                        }
                        if (!objDataReader.IsDBNull(15))
                        {
                            tempCrmOrderFeeEntity.CommissionRate = objDataReader.GetDecimal(15);
                        }
                        if (!objDataReader.IsDBNull(16))
                        {
                            tempCrmOrderFeeEntity.Settlement = objDataReader.GetDecimal(16);
                        }
                        if (!objDataReader.IsDBNull(17))
                        {
                            tempCrmOrderFeeEntity.Invoice = objDataReader.GetDecimal(17);
                        }
                        if (!objDataReader.IsDBNull(18))
                        {
                            tempCrmOrderFeeEntity.OrderAmount = objDataReader.GetDecimal(18);
                        }
                        if (!objDataReader.IsDBNull(19))
                        {
                            tempCrmOrderFeeEntity.OrderInvoice = objDataReader.GetDecimal(19);
                        }
                        if (!objDataReader.IsDBNull(20))
                        {
                            tempCrmOrderFeeEntity.SubmitDate = objDataReader.GetDateTime(20);
                        }
                        if (!objDataReader.IsDBNull(21))
                        {
                            tempCrmOrderFeeEntity.AuditOperator = objDataReader.GetString(21);
                        }
                        if (!objDataReader.IsDBNull(22))
                        {
                            tempCrmOrderFeeEntity.AuditDate = objDataReader.GetDateTime(22);
                        }
                        if (!objDataReader.IsDBNull(23))
                        {
                            tempCrmOrderFeeEntity.EnterOperator = objDataReader.GetString(23);
                        }
                        if (!objDataReader.IsDBNull(24))
                        {
                            tempCrmOrderFeeEntity.EnterDate = objDataReader.GetDateTime(24);
                        }
                        if (!objDataReader.IsDBNull(25))
                        {
                            tempCrmOrderFeeEntity.DebitNO = objDataReader.GetString(25);
                        }
                        if (!objDataReader.IsDBNull(26))
                        {
                            // GetBoolean needs a bit column. An int flag column would throw rather
                            // than convert 0 and 1.
                            tempCrmOrderFeeEntity.IsDebit = objDataReader.GetBoolean(26);
                        }
                        if (!objDataReader.IsDBNull(27))
                        {
                            tempCrmOrderFeeEntity.IsOpen = objDataReader.GetBoolean(27);
                        }
                        if (!objDataReader.IsDBNull(28))
                        {
                            tempCrmOrderFeeEntity.IsAdvancePay = objDataReader.GetBoolean(28);
                        }
                        if (!objDataReader.IsDBNull(29))
                        {
                            tempCrmOrderFeeEntity.Sort = objDataReader.GetInt32(29);
                        }
                        if (!objDataReader.IsDBNull(30))
                        {
                            tempCrmOrderFeeEntity.IsInvoice = objDataReader.GetBoolean(30);
                        }
                        if (!objDataReader.IsDBNull(31))
                        {
                            // FEESTATUS is read as an int here, and DoFee unboxes its scalar as
                            // int. DoFee treats status 1 as the only state whose fee may be
                            // edited.
                            tempCrmOrderFeeEntity.FeeStatus = objDataReader.GetInt32(31);
                        }
                        if (!objDataReader.IsDBNull(32))
                        {
                            tempCrmOrderFeeEntity.FeeFrt = objDataReader.GetString(32);
                        }
                        if (!objDataReader.IsDBNull(33))
                        {
                            // AUDITSTATUS sits at ordinal 33 in this query.
                            // GetCrmOrderFeeByBSNOAndType leaves it out of its column list, which
                            // moves ISSUBMIT2FEE down to 33 there.
                            tempCrmOrderFeeEntity.AuditStatus = objDataReader.GetInt32(33);
                        }
                        if (!objDataReader.IsDBNull(34))
                        {
                            tempCrmOrderFeeEntity.IsSubmitToFee = objDataReader.GetBoolean(34);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows to the caller; the finally block and the using disposal still run
                    // on the way out.
                    throw ex;
                }
                finally
                {
                    if (objDataReader != null)
                        objDataReader.Dispose();
                }
            }
            // Still null when the query found nothing, so callers must check before reading
            // properties.
            return tempCrmOrderFeeEntity;
        }

        /// <summary>
        /// Returns every fee for a BSNO as a list. The list is never null and is empty when nothing
        /// matches.
        /// </summary>
        public IList<CrmOrderFeeEntity> GetFeeByBSNO(string strBSNO)
        {
            IList<CrmOrderFeeEntity> arrCrmOrderFeeEntities = new List<CrmOrderFeeEntity>();
            // BSNO is bound as VarChar 100 here, while the ch_fee insert binds it at 36. A string
            // value longer than a parameter's Size is cut to that length when sent.
            SqlParameter[] arrParm = { new SqlParameter(PARM_FEE_BSNO, SqlDbType.VarChar, 100) };
            arrParm[0].Value = strBSNO;
            using (SqlDataReader objDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                                                                CommandType.Text, SQL_SELECT_FEE_BY_BSNO,
                                                                                arrParm))
            {
                try
                {
                    // Every matching row becomes its own entity, so duplicate rows appear as
                    // separate list entries. List order follows the order in which rows come back,
                    // which the query does not set with ORDER BY.
                    while (objDataReader.Read())
                    {
                        CrmOrderFeeEntity tempCrmOrderFeeEntity = new CrmOrderFeeEntity();
                        if (!objDataReader.IsDBNull(0))
                        {
                            tempCrmOrderFeeEntity.GID = objDataReader.GetString(0);
                        }
                        if (!objDataReader.IsDBNull(1))
                        {
                            tempCrmOrderFeeEntity.BSNO = objDataReader.GetString(1);
                        }
                        if (!objDataReader.IsDBNull(2))
                        {
                            // Ordinals follow SQL_SELECT_FEE_BY_BSNO, which matches
                            // SQL_SELECT_FEE_BY_GID column for column, so a change to one query's
                            // column list must be made in both queries and both mappings.
                            tempCrmOrderFeeEntity.FeeType = objDataReader.GetInt32(2);
                        }
                        if (!objDataReader.IsDBNull(3))
                        {
                            tempCrmOrderFeeEntity.FeeName = objDataReader.GetString(3);
                        }
                        if (!objDataReader.IsDBNull(4))
                        {
                            tempCrmOrderFeeEntity.FeeDescription = objDataReader.GetString(4);
                        }
                        if (!objDataReader.IsDBNull(5))
                        {
                            tempCrmOrderFeeEntity.CustomerType = objDataReader.GetString(5);
                        }
                        if (!objDataReader.IsDBNull(6))
                        {
                            tempCrmOrderFeeEntity.CustomerName = objDataReader.GetString(6);
                        }
                        if (!objDataReader.IsDBNull(7))
                        {
                            tempCrmOrderFeeEntity.Unit = objDataReader.GetString(7);
                        }
                        if (!objDataReader.IsDBNull(8))
                        {
                            tempCrmOrderFeeEntity.UnitPrice = objDataReader.GetDecimal(8);
                        }
                        if (!objDataReader.IsDBNull(9))
                        {
                            tempCrmOrderFeeEntity.Quantity = objDataReader.GetDecimal(9);
                        }
                        if (!objDataReader.IsDBNull(10))
                        {
                            tempCrmOrderFeeEntity.Amount = objDataReader.GetDecimal(10);
                        }
                        if (!objDataReader.IsDBNull(11))
                        {
                            tempCrmOrderFeeEntity.Currency = objDataReader.GetString(11);
                        }
                        if (!objDataReader.IsDBNull(12))
                        {
                            tempCrmOrderFeeEntity.ExchangeRate = objDataReader.GetDecimal(12);
                        }
                        if (!objDataReader.IsDBNull(13))
                        {
                            tempCrmOrderFeeEntity.Reason = objDataReader.GetString(13);
                        }
                        if (!objDataReader.IsDBNull(14))
                        {
                            tempCrmOrderFeeEntity.Remark = objDataReader.GetString(14);
                        }
                        if (!objDataReader.IsDBNull(15))
                        {
                            tempCrmOrderFeeEntity.CommissionRate = objDataReader.GetDecimal(15);
                        }
                        if (!objDataReader.IsDBNull(16))
                        {
                            tempCrmOrderFeeEntity.Settlement = objDataReader.GetDecimal(16);
                        }
                        if (!objDataReader.IsDBNull(17))
                        {
                            tempCrmOrderFeeEntity.Invoice = objDataReader.GetDecimal(17);
                        }
                        if (!objDataReader.IsDBNull(18))
                        {
                            tempCrmOrderFeeEntity.OrderAmount = objDataReader.GetDecimal(18);
                        }
                        if (!objDataReader.IsDBNull(19))
                        {
                            tempCrmOrderFeeEntity.OrderInvoice = objDataReader.GetDecimal(19);
                        }
                        if (!objDataReader.IsDBNull(20))
                        {
                            tempCrmOrderFeeEntity.SubmitDate = objDataReader.GetDateTime(20);
                        }
                        if (!objDataReader.IsDBNull(21))
                        {
                            tempCrmOrderFeeEntity.AuditOperator = objDataReader.GetString(21);
                        }
                        if (!objDataReader.IsDBNull(22))
                        {
                            tempCrmOrderFeeEntity.AuditDate = objDataReader.GetDateTime(22);
                        }
                        if (!objDataReader.IsDBNull(23))
                        {
                            tempCrmOrderFeeEntity.EnterOperator = objDataReader.GetString(23);
                        }
                        if (!objDataReader.IsDBNull(24))
                        {
                            tempCrmOrderFeeEntity.EnterDate = objDataReader.GetDateTime(24);
                        }
                        if (!objDataReader.IsDBNull(25))
                        {
                            tempCrmOrderFeeEntity.DebitNO = objDataReader.GetString(25);
                        }
                        if (!objDataReader.IsDBNull(26))
                        {
                            tempCrmOrderFeeEntity.IsDebit = objDataReader.GetBoolean(26);
                        }
                        if (!objDataReader.IsDBNull(27))
                        {
                            tempCrmOrderFeeEntity.IsOpen = objDataReader.GetBoolean(27);
                        }
                        if (!objDataReader.IsDBNull(28))
                        {
                            tempCrmOrderFeeEntity.IsAdvancePay = objDataReader.GetBoolean(28);
                        }
                        if (!objDataReader.IsDBNull(29))
                        {
                            tempCrmOrderFeeEntity.Sort = objDataReader.GetInt32(29);
                        }
                        if (!objDataReader.IsDBNull(30))
                        {
                            tempCrmOrderFeeEntity.IsInvoice = objDataReader.GetBoolean(30);
                        }
                        if (!objDataReader.IsDBNull(31))
                        {
                            tempCrmOrderFeeEntity.FeeStatus = objDataReader.GetInt32(31);
                        }
                        if (!objDataReader.IsDBNull(32))
                        {
                            tempCrmOrderFeeEntity.FeeFrt = objDataReader.GetString(32);
                        }
                        if (!objDataReader.IsDBNull(33))
                        {
                            tempCrmOrderFeeEntity.AuditStatus = objDataReader.GetInt32(33);
                        }
                        if (!objDataReader.IsDBNull(34))
                        {
                            tempCrmOrderFeeEntity.IsSubmitToFee = objDataReader.GetBoolean(34);
                        }
                        arrCrmOrderFeeEntities.Add(tempCrmOrderFeeEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (objDataReader != null)
                        objDataReader.Dispose();
                }
            }
            // Returns an empty list rather than null when no rows match, so callers can iterate
            // without a null check.
            return arrCrmOrderFeeEntities;
        }

        /// <summary>
        /// Copies a crm_orderfee entity into ch_fee and marks the source row as submitted, both on
        /// one transaction: either the ch_fee row exists and ISSUBMIT2FEE is 1, or neither change
        /// is kept. Returns 1 after commit. Any failure rolls back and rethrows, so a caller sees
        /// either 1 or an exception.
        /// </summary>
        public int InsertOpSeaeFee(CrmOrderFeeEntity tempCrmOrderFeeEntity)
        {
            int iRetVal = 0;
            // Parameters are matched to placeholders by name, so this array need not follow the
            // INSERT column order. It only has to line up with the index-based value assignments
            // below, where @is_crm_orderfee is slot 32 and @fee_frt is slot 33.
            SqlParameter[] arrCrmOrderFeeParm = {   new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36), 
                                                    new SqlParameter(PARM_FEE_BSNO, SqlDbType.VarChar, 36),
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
                                                    new SqlParameter(PARM_FEE_SETTLEMENT, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_FEE_INVOICE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_FEE_ORDER_AMOUNT, SqlDbType.Decimal, 18), 
                                                    new SqlParameter(PARM_FEE_ORDER_INVOCE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_FEE_SUBMIT_DATE, SqlDbType.SmallDateTime), 
                                                    new SqlParameter(PARM_FEE_AUDIT_OPERATOR, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_FEE_AUDIT_DATE, SqlDbType.SmallDateTime), 
                                                    new SqlParameter(PARM_FEE_ENTER_OPERATOR, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_FEE_ENTER_DATE, SqlDbType.SmallDateTime), 
                                                    new SqlParameter(PARM_FEE_DEBITNO, SqlDbType.VarChar, 36),
                                                    new SqlParameter(PARM_FEE_ISDEBIT, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_FEE_ISOPEN, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_FEE_ISADVANCEPAY, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_FEE_SORT, SqlDbType.Int),
                                                    new SqlParameter(PARM_FEE_ISINVOICE, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_FEE_STATUS, SqlDbType.VarChar, 20),
                                                    new SqlParameter(PARM_FEE_IS_CRM_ORDER_FEE, SqlDbType.Bit),
                                                    new SqlParameter(PARM_FEE_FRT, SqlDbType.VarChar, 20) };
            // String properties must not be null. A parameter whose Value is null counts as not
            // supplied, and SQL Server rejects the statement; only DBNull.Value sends a NULL.
            arrCrmOrderFeeParm[0].Value = tempCrmOrderFeeEntity.GID;
            arrCrmOrderFeeParm[1].Value = tempCrmOrderFeeEntity.BSNO;
            arrCrmOrderFeeParm[2].Value = tempCrmOrderFeeEntity.FeeType;
            arrCrmOrderFeeParm[3].Value = tempCrmOrderFeeEntity.FeeName;
            arrCrmOrderFeeParm[4].Value = tempCrmOrderFeeEntity.FeeDescription;
            arrCrmOrderFeeParm[5].Value = tempCrmOrderFeeEntity.CustomerType;
            arrCrmOrderFeeParm[6].Value = tempCrmOrderFeeEntity.CustomerName;
            arrCrmOrderFeeParm[7].Value = tempCrmOrderFeeEntity.Unit;
            arrCrmOrderFeeParm[8].Value = tempCrmOrderFeeEntity.UnitPrice;
            arrCrmOrderFeeParm[9].Value = tempCrmOrderFeeEntity.Quantity;
            arrCrmOrderFeeParm[10].Value = tempCrmOrderFeeEntity.Amount;
            arrCrmOrderFeeParm[11].Value = tempCrmOrderFeeEntity.Currency;
            arrCrmOrderFeeParm[12].Value = tempCrmOrderFeeEntity.ExchangeRate;
            arrCrmOrderFeeParm[13].Value = tempCrmOrderFeeEntity.Reason;
            arrCrmOrderFeeParm[14].Value = tempCrmOrderFeeEntity.Remark;
            arrCrmOrderFeeParm[15].Value = tempCrmOrderFeeEntity.CommissionRate;
            arrCrmOrderFeeParm[16].Value = tempCrmOrderFeeEntity.Settlement;
            arrCrmOrderFeeParm[17].Value = tempCrmOrderFeeEntity.Invoice;
            arrCrmOrderFeeParm[18].Value = tempCrmOrderFeeEntity.OrderAmount;
            arrCrmOrderFeeParm[19].Value = tempCrmOrderFeeEntity.OrderInvoice;
            // Dates go out as SmallDateTime, which keeps whole minutes only, so the seconds in
            // SubmitDate, AuditDate and EnterDate are rounded to the nearest minute in ch_fee.
            arrCrmOrderFeeParm[20].Value = tempCrmOrderFeeEntity.SubmitDate;
            arrCrmOrderFeeParm[21].Value = tempCrmOrderFeeEntity.AuditOperator;
            arrCrmOrderFeeParm[22].Value = tempCrmOrderFeeEntity.AuditDate;
            arrCrmOrderFeeParm[23].Value = tempCrmOrderFeeEntity.EnterOperator;
            arrCrmOrderFeeParm[24].Value = tempCrmOrderFeeEntity.EnterDate;
            arrCrmOrderFeeParm[25].Value = tempCrmOrderFeeEntity.DebitNO;
            arrCrmOrderFeeParm[26].Value = tempCrmOrderFeeEntity.IsDebit;
            arrCrmOrderFeeParm[27].Value = tempCrmOrderFeeEntity.IsOpen;
            arrCrmOrderFeeParm[28].Value = tempCrmOrderFeeEntity.IsAdvancePay;
            arrCrmOrderFeeParm[29].Value = tempCrmOrderFeeEntity.Sort;
            arrCrmOrderFeeParm[30].Value = tempCrmOrderFeeEntity.IsInvoice;
            arrCrmOrderFeeParm[31].Value = tempCrmOrderFeeEntity.FeeStatus;
            // Hard-coded 1 marks the ch_fee row as coming from crm_orderfee, whatever the entity
            // holds.
            arrCrmOrderFeeParm[32].Value = 1;
            arrCrmOrderFeeParm[33].Value = tempCrmOrderFeeEntity.FeeFrt;
            // The flag update gets its own two parameters for the same GID. It writes 1 whatever
            // IsSubmitToFee held before.
            SqlParameter[] arrCrmOrderFeekParm = {  new SqlParameter(PARM_CRM_ORDER_FEE_GID, SqlDbType.VarChar, 36),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_IS_SUBMIT2_FEE,SqlDbType.Bit)};
            arrCrmOrderFeekParm[0].Value = tempCrmOrderFeeEntity.GID;
            arrCrmOrderFeekParm[1].Value = 1;
            // Both statements below must pass objSqlTransaction to take part in this transaction,
            // so that a failure in either undoes both.
            using (SqlTransaction objSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The insert runs first. If ch_fee rejects the row, the flag update never
                    // executes and the rollback leaves crm_orderfee untouched.
                    SqlHelper.ExecuteNonQuery(objSqlTransaction,CommandType.Text, SQL_INSERT_CH_FEE, arrCrmOrderFeeParm);
                    // Updates zero rows without error if the GID is absent from crm_orderfee. In
                    // that case the ch_fee insert still commits.
                    SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQL_UPDATE_CRM_ORDER_FEE_IS_SUBMIT, arrCrmOrderFeekParm);
                    objSqlTransaction.Commit();
                    // Set only after Commit returns.
                    iRetVal = 1;
                }
                catch (Exception ex)
                {
                    iRetVal = -1;
                    // The rollback undoes the ch_fee insert when the flag update or the commit
                    // failed. The exception is then rethrown to the caller.
                    objSqlTransaction.Rollback();
                    iRetVal = -2;
                    throw ex;
                }
                finally { SqlHelper.CloseConnection(); }
            }
            return iRetVal;
        }

        /// <summary>
        /// Inserts one complete crm_orderfee row from the entity. It runs a single statement, so no
        /// transaction is opened. Returns 1 when at least one row was affected and -1 otherwise.
        /// Database errors such as a duplicate key propagate as exceptions.
        /// </summary>
        public int InsertCrmOrderFee(CrmOrderFeeEntity tempCrmOrderFeeEntity)
        {
            int iRetVal = 0;
            SqlParameter[] arrCrmOrderFeeParm = {   new SqlParameter(PARM_CRM_ORDER_FEE_GID, SqlDbType.VarChar, 36),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_BSNO, SqlDbType.VarChar, 36),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_TYPE, SqlDbType.VarChar, 20),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_NAME, SqlDbType.VarChar, 100),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_DESCRIPTION, SqlDbType.VarChar, 100),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CUSTOMER_TYPE, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CUSTOMER_NAME, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_UNIT, SqlDbType.VarChar, 20),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_UNIT_PRICE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_QUANTITY, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_AMOUNT, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CURRENCY, SqlDbType.VarChar, 20),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_EXCHANGE_RATE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_REASON, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_REMARK, SqlDbType.VarChar, 100),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_COMMISSION_RATE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_SETTLEMENT, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_INVOICE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ORDER_AMOUNT, SqlDbType.Decimal, 18), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ORDER_INVOCE, SqlDbType.Decimal, 18),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_SUBMIT_DATE, SqlDbType.SmallDateTime), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_AUDIT_OPERATOR, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_AUDIT_DATE, SqlDbType.SmallDateTime), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ENTER_OPERATOR, SqlDbType.VarChar, 50),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ENTER_DATE, SqlDbType.SmallDateTime), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_DEBITNO, SqlDbType.VarChar, 36),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ISDEBIT, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ISOPEN, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ISADVANCEPAY, SqlDbType.Bit), 
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_SORT, SqlDbType.Int),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ISINVOICE, SqlDbType.Bit),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_STATUS, SqlDbType.VarChar, 20),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_FRT, SqlDbType.VarChar, 20),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_AUDIT_STATUS, SqlDbType.Int),
                                                    new SqlParameter(PARM_CRM_ORDER_FEE_IS_SUBMIT2_FEE, SqlDbType.Bit)};
            // Every entity property is sent as it stands, including AuditStatus and IsSubmitToFee;
            // nothing is given a default here, so callers set these before inserting.
            arrCrmOrderFeeParm[0].Value = tempCrmOrderFeeEntity.GID;
            arrCrmOrderFeeParm[1].Value = tempCrmOrderFeeEntity.BSNO;
            arrCrmOrderFeeParm[2].Value = tempCrmOrderFeeEntity.FeeType;
            arrCrmOrderFeeParm[3].Value = tempCrmOrderFeeEntity.FeeName;
            arrCrmOrderFeeParm[4].Value = tempCrmOrderFeeEntity.FeeDescription;
            arrCrmOrderFeeParm[5].Value = tempCrmOrderFeeEntity.CustomerType;
            arrCrmOrderFeeParm[6].Value = tempCrmOrderFeeEntity.CustomerName;
            arrCrmOrderFeeParm[7].Value = tempCrmOrderFeeEntity.Unit;
            arrCrmOrderFeeParm[8].Value = tempCrmOrderFeeEntity.UnitPrice;
            arrCrmOrderFeeParm[9].Value = tempCrmOrderFeeEntity.Quantity;
            arrCrmOrderFeeParm[10].Value = tempCrmOrderFeeEntity.Amount;
            arrCrmOrderFeeParm[11].Value = tempCrmOrderFeeEntity.Currency;
            arrCrmOrderFeeParm[12].Value = tempCrmOrderFeeEntity.ExchangeRate;
            arrCrmOrderFeeParm[13].Value = tempCrmOrderFeeEntity.Reason;
            arrCrmOrderFeeParm[14].Value = tempCrmOrderFeeEntity.Remark;
            arrCrmOrderFeeParm[15].Value = tempCrmOrderFeeEntity.CommissionRate;
            arrCrmOrderFeeParm[16].Value = tempCrmOrderFeeEntity.Settlement;
            arrCrmOrderFeeParm[17].Value = tempCrmOrderFeeEntity.Invoice;
            arrCrmOrderFeeParm[18].Value = tempCrmOrderFeeEntity.OrderAmount;
            arrCrmOrderFeeParm[19].Value = tempCrmOrderFeeEntity.OrderInvoice;
            arrCrmOrderFeeParm[20].Value = tempCrmOrderFeeEntity.SubmitDate;
            arrCrmOrderFeeParm[21].Value = tempCrmOrderFeeEntity.AuditOperator;
            arrCrmOrderFeeParm[22].Value = tempCrmOrderFeeEntity.AuditDate;
            arrCrmOrderFeeParm[23].Value = tempCrmOrderFeeEntity.EnterOperator;
            arrCrmOrderFeeParm[24].Value = tempCrmOrderFeeEntity.EnterDate;
            arrCrmOrderFeeParm[25].Value = tempCrmOrderFeeEntity.DebitNO;
            arrCrmOrderFeeParm[26].Value = tempCrmOrderFeeEntity.IsDebit;
            arrCrmOrderFeeParm[27].Value = tempCrmOrderFeeEntity.IsOpen;
            arrCrmOrderFeeParm[28].Value = tempCrmOrderFeeEntity.IsAdvancePay;
            arrCrmOrderFeeParm[29].Value = tempCrmOrderFeeEntity.Sort;
            arrCrmOrderFeeParm[30].Value = tempCrmOrderFeeEntity.IsInvoice;
            arrCrmOrderFeeParm[31].Value = tempCrmOrderFeeEntity.FeeStatus;
            arrCrmOrderFeeParm[32].Value = tempCrmOrderFeeEntity.FeeFrt;
            arrCrmOrderFeeParm[33].Value = tempCrmOrderFeeEntity.AuditStatus;
            // IsSubmitToFee is stored as given. InsertOpSeaeFee later sets the flag to 1 when the
            // fee is copied into ch_fee.
            arrCrmOrderFeeParm[34].Value = tempCrmOrderFeeEntity.IsSubmitToFee;
            // The connection is created here and disposed by the using block once SqlHelper has
            // run the insert on it.
            using (SqlConnection objSqlConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int iResult = SqlHelper.ExecuteNonQuery(objSqlConnection, CommandType.Text, SQL_INSERT_CRM_ORDER_FEE, arrCrmOrderFeeParm);
                // The rows-affected count decides the result. A normal single-row insert returns
                // 1; a count of zero without an error maps to -1.
                if (iResult > 0)
                {
                    iRetVal = 1;
                }
                else
                {
                    iRetVal = -1;
                }
            }
            return iRetVal;
        }

        /// <summary>
        /// Runs the caller's SQL text as given and returns all of its result sets in one DataSet.
        /// No parameters are bound, so any values in the query are already part of the text the
        /// caller built.
        /// </summary>
        public DataSet GetFeeListByCondition(string strSql)
        {
            DataSet temDataSet = new DataSet();
            temDataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction,CommandType.Text, strSql);
            return temDataSet;
        }

        /// <summary>
        /// Runs each item of sqlList, through ToString(), as a separate statement on one
        /// transaction and commits only after all of them succeed. An empty list commits an empty
        /// transaction and returns 1. A null item or a failing statement rolls back every earlier
        /// statement and rethrows.
        /// </summary>
        public int UpdateFeeFromGrid(ArrayList sqlList)
        {
            int iRetVal = 0;
            using (SqlTransaction objSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Statements run strictly in list order. A failure at index i leaves the later
                    // items unexecuted, and the rollback undoes the earlier ones.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string SQLString = sqlList[i].ToString();
                        // No parameters are passed, so every value must already be inside the SQL
                        // string.
                        SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQLString, null);
                    }
                    objSqlTransaction.Commit();
                    iRetVal = 1;
                }
                catch (Exception ex)
                {
                    iRetVal = -1;
                    objSqlTransaction.Rollback();
                    iRetVal = -2;
                    throw ex;
                }
                finally { SqlHelper.CloseConnection(); }
            }
            return iRetVal;
        }
        
        /// <summary>
        /// Behaves exactly like UpdateFeeFromGrid: ordered execution on one transaction, all or
        /// nothing, 1 on commit and a rethrow on failure. The two differ only in name.
        /// </summary>
        public int InsertFeeFromGrid(ArrayList sqlList)
        {
            int iRetVal = 0;
            using (SqlTransaction objSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string SQLString = sqlList[i].ToString();
                        // All statements share one uncommitted transaction, so a later statement
                        // sees rows inserted by earlier ones. Put dependent inserts after the rows
                        // they rely on.
                        SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQLString, null);
                    }
                    objSqlTransaction.Commit();
                    iRetVal = 1;
                }
                catch (Exception ex)
                {
                    iRetVal = -1;
                    objSqlTransaction.Rollback();
                    iRetVal = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRetVal;
        }
        
        /// <summary>
        /// Removes one fee and reverses its effect on the fee_gain totals for tempBSNO, all in one
        /// transaction. The method does not read the fee row, so the caller's amount, currency,
        /// type and rate must describe the fee as stored. The steps are, in order: adjust the
        /// amounts, recompute PROFITRATE from the adjusted totals, then delete the fee. They commit
        /// together or roll back together.
        /// </summary>
        public int DeleteFeeByGid(string tempGid, string tempCurrency, int tempFeeType, decimal tempAmount, decimal tempRate, string tempBSNO)
        {
            int iRetVal = 0;
            using (SqlTransaction objSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Every FeeType and currency pair reaches one of the four branches below, so
                    // this string is always replaced before it runs.
                    string SQLString = "";
                    // FeeType 1 is treated as the DR side: the amount is taken off DR and off
                    // profit. Any other FeeType is treated as CR: the amount is taken off CR and
                    // added back to profit.
                    if (tempFeeType == 1)
                    {
                        // Exact, case-sensitive match on "RMB". Every other currency string, not
                        // only USD, goes to the USD columns, and its totals are scaled by
                        // tempRate.
                        if (tempCurrency == "RMB")
                        {
                            // RMB amounts move the totals one for one. Example: an amount of 500
                            // lowers RMBDR, DRTTL, RMBPROFIT and TTLPROFIT by 500 each.
                            SQLString = string.Format(" UPDATE fee_gain SET RMBDR = RMBDR - {0},DRTTL = DRTTL - {0}," +
                                                      "RMBPROFIT = RMBPROFIT - {0},TTLPROFIT = TTLPROFIT - {0} WHERE BSNO = @bsno ", tempAmount);
                        }
                        else
                        {
                            // {0} is the raw amount for USDDR and USDPROFIT, and {1} is amount
                            // times rate for DRTTL and TTLPROFIT. Example: amount 100 at rate 7.1
                            // lowers USDDR and USDPROFIT by 100, and DRTTL and TTLPROFIT by 710.
                            SQLString = string.Format(" UPDATE fee_gain SET USDDR = USDDR - {0},DRTTL = DRTTL - {1}," +
                                                      "USDPROFIT = USDPROFIT - {0},TTLPROFIT = TTLPROFIT - {1} WHERE BSNO = @bsno ", tempAmount, tempAmount * tempRate);
                        }
                    } 
                    else
                    {
                        if (tempCurrency == "RMB")
                        {
                            // Removing a CR fee raises profit. Example: an RMB amount of 500
                            // lowers RMBCR and CRTTL by 500 and raises RMBPROFIT and TTLPROFIT by
                            // 500.
                            SQLString = string.Format(" UPDATE fee_gain SET RMBCR = RMBCR - {0},CRTTL = CRTTL - {0}," +
                                                      "RMBPROFIT = RMBPROFIT + {0},TTLPROFIT = TTLPROFIT + {0} WHERE BSNO = @bsno ", tempAmount);
                        }
                        else
                        {
                            // Amount 100 at rate 7.1 lowers USDCR by 100 and CRTTL by 710, and
                            // raises USDPROFIT by 100 and TTLPROFIT by 710.
                            SQLString = string.Format(" UPDATE fee_gain SET USDCR = USDCR - {0},CRTTL = CRTTL - {1}," +
                                                      "USDPROFIT = USDPROFIT + {0},TTLPROFIT = TTLPROFIT + {1} WHERE BSNO = @bsno ", tempAmount,tempAmount * tempRate);
                        }
                    }
                    // Only BSNO is a parameter here; string.Format wrote the amounts into the SQL
                    // text above. If no fee_gain row has this BSNO, the update touches nothing and
                    // the steps below still run.
                    SqlParameter[] arrBsnoParm = { new SqlParameter(PARM_FEEPROFIT_BSNO, SqlDbType.VarChar, 100) };
                    arrBsnoParm[0].Value = tempBSNO;
                    SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQLString, arrBsnoParm);

                    //更新百分比
                    SqlParameter[] parmFeeProfit = { new SqlParameter(PARM_FEEPROFIT_BSNO, SqlDbType.VarChar, 100) };
                    parmFeeProfit[0].Value = tempBSNO;
                    // Must run after the amount update, because it reads CRTTL and TTLPROFIT as
                    // just changed inside this transaction. Running it first would store the old
                    // percentage.
                    SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQL_UPDATE_FEE_PROFIT_PRECENT, parmFeeProfit);

                    //删除费用
                    SqlParameter[] arrCrmOrderFeeParm = { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36) };
                    arrCrmOrderFeeParm[0].Value = tempGid;
                    // The fee row is removed last. A GID with no row deletes nothing, but the
                    // fee_gain adjustment above is still committed.
                    SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQL_DELETE_CRM_ORDER_FEE, arrCrmOrderFeeParm);
                    // Set before Commit. If Commit throws, the catch rolls back and rethrows, so
                    // this value is never returned in that case.
                    iRetVal = 1;
                    objSqlTransaction.Commit();
                }
                catch (Exception ex)
                {
                    iRetVal = -1;
                    objSqlTransaction.Rollback();
                    iRetVal = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRetVal;
        }
        
        /// <summary>
        /// Sets FEESTATUS on one crm_orderfee row. Returns 1 once the update and commit complete,
        /// whether or not a row matched, and rethrows on failure.
        /// </summary>
        public int UpdateFeeStatus(int iStatus, string strGID)
        {
            int iRetVal = 0;
            // DoFee edits only fees whose stored status is 1, so writing any other value here
            // takes a fee out of DoFee's edit path.
            SqlParameter[] arrParm = { new SqlParameter(PARM_FEE_STATUS, SqlDbType.Int), new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar, 36) };
            arrParm[0].Value = iStatus;
            arrParm[1].Value = strGID;
            using (SqlTransaction objSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_UPDATE_CRM_FEE_STATUS_BY_GID, arrParm);
                    iRetVal = 1;
                    objSqlTransaction.Commit();
                }
                catch (Exception ex)
                {
                    iRetVal = -1;
                    objSqlTransaction.Rollback();
                    iRetVal = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRetVal;
        }
        
        /// <summary>
        /// Returns the first crm_orderfee row with this BSNO and FEETYPE, or null when there is
        /// none. TOP 1 without ORDER BY leaves the choice among several matching rows to the
        /// database.
        /// </summary>
        public CrmOrderFeeEntity GetCrmOrderFeeByBSNOAndType(string strBSNO, int iType)
        {
            CrmOrderFeeEntity tempCrmOrderFeeEntity = null;
            // iType is an int, so it is appended to the text as digits, while BSNO stays a
            // parameter. This column list has no AUDITSTATUS, so AuditStatus is never filled, and
            // ISSUBMIT2FEE is read from ordinal 33 below.
            string strSQL = " SELECT TOP 1 GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, " +
                                                     " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " +
                                                     " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT,ISSUBMIT2FEE " +
                                                     " FROM crm_orderfee WHERE BSNO = @bsno AND FEETYPE = " + iType;
            SqlParameter[] arrParm = { new SqlParameter(PARM_FEE_BSNO, SqlDbType.VarChar, 100) };
            arrParm[0].Value = strBSNO;
            using (SqlDataReader objDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,CommandType.Text,strSQL,arrParm))
            {
                try
                {
                    // Because of TOP 1, this loop runs at most once.
                    while (objDataReader.Read())
                    {
                        tempCrmOrderFeeEntity = new CrmOrderFeeEntity();
                        if (!objDataReader.IsDBNull(0))
                        {
                            tempCrmOrderFeeEntity.GID = objDataReader.GetString(0);
                        }
                        if (!objDataReader.IsDBNull(1))
                        {
                            tempCrmOrderFeeEntity.BSNO = objDataReader.GetString(1);
                        }
                        if (!objDataReader.IsDBNull(2))
                        {
                            tempCrmOrderFeeEntity.FeeType = objDataReader.GetInt32(2);
                        }
                        if (!objDataReader.IsDBNull(3))
                        {
                            tempCrmOrderFeeEntity.FeeName = objDataReader.GetString(3);
                        }
                        if (!objDataReader.IsDBNull(4))
                        {
                            tempCrmOrderFeeEntity.FeeDescription = objDataReader.GetString(4);
                        }
                        if (!objDataReader.IsDBNull(5))
                        {
                            tempCrmOrderFeeEntity.CustomerType = objDataReader.GetString(5);
                        }
                        if (!objDataReader.IsDBNull(6))
                        {
                            tempCrmOrderFeeEntity.CustomerName = objDataReader.GetString(6);
                        }
                        if (!objDataReader.IsDBNull(7))
                        {
                            tempCrmOrderFeeEntity.Unit = objDataReader.GetString(7);
                        }
                        if (!objDataReader.IsDBNull(8))
                        {
                            tempCrmOrderFeeEntity.UnitPrice = objDataReader.GetDecimal(8);
                        }
                        if (!objDataReader.IsDBNull(9))
                        {
                            tempCrmOrderFeeEntity.Quantity = objDataReader.GetDecimal(9);
                        }
                        if (!objDataReader.IsDBNull(10))
                        {
                            tempCrmOrderFeeEntity.Amount = objDataReader.GetDecimal(10);
                        }
                        if (!objDataReader.IsDBNull(11))
                        {
                            tempCrmOrderFeeEntity.Currency = objDataReader.GetString(11);
                        }
                        if (!objDataReader.IsDBNull(12))
                        {
                            tempCrmOrderFeeEntity.ExchangeRate = objDataReader.GetDecimal(12);
                        }
                        if (!objDataReader.IsDBNull(13))
                        {
                            tempCrmOrderFeeEntity.Reason = objDataReader.GetString(13);
                        }
                        if (!objDataReader.IsDBNull(14))
                        {
                            tempCrmOrderFeeEntity.Remark = objDataReader.GetString(14);
                        }
                        if (!objDataReader.IsDBNull(15))
                        {
                            tempCrmOrderFeeEntity.CommissionRate = objDataReader.GetDecimal(15);
                        }
                        if (!objDataReader.IsDBNull(16))
                        {
                            tempCrmOrderFeeEntity.Settlement = objDataReader.GetDecimal(16);
                        }
                        if (!objDataReader.IsDBNull(17))
                        {
                            tempCrmOrderFeeEntity.Invoice = objDataReader.GetDecimal(17);
                        }
                        if (!objDataReader.IsDBNull(18))
                        {
                            tempCrmOrderFeeEntity.OrderAmount = objDataReader.GetDecimal(18);
                        }
                        if (!objDataReader.IsDBNull(19))
                        {
                            tempCrmOrderFeeEntity.OrderInvoice = objDataReader.GetDecimal(19);
                        }
                        if (!objDataReader.IsDBNull(20))
                        {
                            tempCrmOrderFeeEntity.SubmitDate = objDataReader.GetDateTime(20);
                        }
                        if (!objDataReader.IsDBNull(21))
                        {
                            tempCrmOrderFeeEntity.AuditOperator = objDataReader.GetString(21);
                        }
                        if (!objDataReader.IsDBNull(22))
                        {
                            tempCrmOrderFeeEntity.AuditDate = objDataReader.GetDateTime(22);
                        }
                        if (!objDataReader.IsDBNull(23))
                        {
                            tempCrmOrderFeeEntity.EnterOperator = objDataReader.GetString(23);
                        }
                        if (!objDataReader.IsDBNull(24))
                        {
                            tempCrmOrderFeeEntity.EnterDate = objDataReader.GetDateTime(24);
                        }
                        if (!objDataReader.IsDBNull(25))
                        {
                            tempCrmOrderFeeEntity.DebitNO = objDataReader.GetString(25);
                        }
                        if (!objDataReader.IsDBNull(26))
                        {
                            tempCrmOrderFeeEntity.IsDebit = objDataReader.GetBoolean(26);
                        }
                        if (!objDataReader.IsDBNull(27))
                        {
                            tempCrmOrderFeeEntity.IsOpen = objDataReader.GetBoolean(27);
                        }
                        if (!objDataReader.IsDBNull(28))
                        {
                            tempCrmOrderFeeEntity.IsAdvancePay = objDataReader.GetBoolean(28);
                        }
                        if (!objDataReader.IsDBNull(29))
                        {
                            tempCrmOrderFeeEntity.Sort = objDataReader.GetInt32(29);
                        }
                        if (!objDataReader.IsDBNull(30))
                        {
                            tempCrmOrderFeeEntity.IsInvoice = objDataReader.GetBoolean(30);
                        }
                        if (!objDataReader.IsDBNull(31))
                        {
                            tempCrmOrderFeeEntity.FeeStatus = objDataReader.GetInt32(31);
                        }
                        if (!objDataReader.IsDBNull(32))
                        {
                            tempCrmOrderFeeEntity.FeeFrt = objDataReader.GetString(32);
                        }
                        // Ordinal 33 is ISSUBMIT2FEE in this query, unlike GetFeeByID, where 33 is
                        // AUDITSTATUS. Keep the ordinals in step with this query's own column
                        // list.
                        if (!objDataReader.IsDBNull(33))
                        {
                            tempCrmOrderFeeEntity.IsSubmitToFee = objDataReader.GetBoolean(33);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (objDataReader != null)
                        objDataReader.Dispose();
                }
            }
            // Null when no fee of this type exists for the BSNO.
            return tempCrmOrderFeeEntity;
        }

        //完成操作端费用新增修改以及利润
        public int DoFee(IList<CrmOrderFeeEntity> tempCrmOrderFeeEntities, FeeProfitEntity feeProfitEntity, string tempBSNO)
        {
            // Saves a batch of fees for an order and then its fee_gain row, all on one
            // transaction. For each entity, the stored FEESTATUS picks the action: no row means
            // insert, status 1 means update the editable columns, and any other status leaves the
            // row unchanged. The profit row for tempBSNO is then inserted or overwritten from
            // feeProfitEntity. Returns 1 after commit; any failure rolls back every fee and profit
            // change and rethrows.
            int iRetVal = 0;
            using (SqlTransaction objSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // One GID parameter is created once, and only its Value changes on each pass
                    // of the loop. It is used for the status lookup only.
                    SqlParameter[] arrCrmOrderFeeParm = { new SqlParameter(PARM_CRM_ORDER_FEE_GID, SqlDbType.VarChar, 36) };
                    foreach (CrmOrderFeeEntity tempCrmOrderFeeEntity in tempCrmOrderFeeEntities)
                    {
                        // Reset for every entity so that one fee's status never carries over to
                        // the next.
                        int iStatus = 0;
                        //查询当前的状态
                        arrCrmOrderFeeParm[0].Value = tempCrmOrderFeeEntity.GID;
                        // The lookup runs on the transaction, so a fee inserted earlier in this
                        // loop is already visible. A GID repeated in the list is inserted once and
                        // then handled according to the status it was inserted with.
                        object objStatus = SqlHelper.ExecuteScalar(objSqlTransaction, CommandType.Text, SQL_SELECT_CRM_ORDER_FEE_STATUS,arrCrmOrderFeeParm);
                        // ExecuteScalar returns null when no row matches. That case is treated as
                        // a new fee and mapped to -1.
                        if (objStatus == null)
                        {
                            iStatus = -1;
                        }
                        else
                        {
                            // Unboxing cast: FEESTATUS must come back as a SQL int. A NULL status
                            // arrives as DBNull rather than null, and a smallint arrives as short;
                            // either one makes this cast throw, which rolls back the whole batch.
                            iStatus = (int)objStatus;
                        }
                        // Status 1 is the only stored state that gets edited. Rows in any other
                        // existing state, such as 0 or 2, match neither branch and are left as
                        // they are without error.
                        if (iStatus == 1)
                        {
                            //已审核的状态
                            SqlParameter[] arrCrmOrderFeekParm = {  new SqlParameter(PARM_CRM_ORDER_FEE_GID, SqlDbType.VarChar, 36),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_NAME, SqlDbType.VarChar, 100),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CUSTOMER_NAME, SqlDbType.VarChar, 50),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_UNIT, SqlDbType.VarChar, 20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_UNIT_PRICE,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_QUANTITY,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_COMMISSION_RATE,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_AMOUNT,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CURRENCY,SqlDbType.VarChar,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_EXCHANGE_RATE,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_FRT,SqlDbType.VarChar,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_REMARK,SqlDbType.VarChar),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ISADVANCEPAY,SqlDbType.Bit)};
                            // Only the columns in SQL_UPDATE_CRM_ORDER_FEE_OPERATE are bound. The
                            // entity's FeeType, BSNO and FeeStatus are ignored on this path.
                            arrCrmOrderFeekParm[0].Value = tempCrmOrderFeeEntity.GID;
                            arrCrmOrderFeekParm[1].Value = tempCrmOrderFeeEntity.FeeName;
                            arrCrmOrderFeekParm[2].Value = tempCrmOrderFeeEntity.CustomerName;
                            arrCrmOrderFeekParm[3].Value = tempCrmOrderFeeEntity.Unit;
                            arrCrmOrderFeekParm[4].Value = tempCrmOrderFeeEntity.UnitPrice;
                            arrCrmOrderFeekParm[5].Value = tempCrmOrderFeeEntity.Quantity;
                            arrCrmOrderFeekParm[6].Value = tempCrmOrderFeeEntity.CommissionRate;
                            arrCrmOrderFeekParm[7].Value = tempCrmOrderFeeEntity.Amount;
                            arrCrmOrderFeekParm[8].Value = tempCrmOrderFeeEntity.Currency;
                            arrCrmOrderFeekParm[9].Value = tempCrmOrderFeeEntity.ExchangeRate;
                            arrCrmOrderFeekParm[10].Value = tempCrmOrderFeeEntity.FeeFrt;
                            arrCrmOrderFeekParm[11].Value = tempCrmOrderFeeEntity.Remark;
                            arrCrmOrderFeekParm[12].Value = tempCrmOrderFeeEntity.IsAdvancePay;
                            SqlHelper.ExecuteNonQuery(objSqlTransaction,CommandType.Text,SQL_UPDATE_CRM_ORDER_FEE_OPERATE,arrCrmOrderFeekParm);
                        }
                        else if (iStatus < 0)
                        {
                            //新增的状态
                            SqlParameter[] arrCrmOrderFeekParm = {  new SqlParameter(PARM_CRM_ORDER_FEE_GID, SqlDbType.VarChar, 36),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_NAME, SqlDbType.VarChar, 100),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CUSTOMER_NAME, SqlDbType.VarChar, 50),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_UNIT, SqlDbType.VarChar, 20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_UNIT_PRICE,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_QUANTITY,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_COMMISSION_RATE,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_AMOUNT,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_CURRENCY,SqlDbType.VarChar,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_EXCHANGE_RATE,SqlDbType.Decimal,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_FRT,SqlDbType.VarChar,20),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_REMARK,SqlDbType.VarChar),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ISADVANCEPAY,SqlDbType.Bit),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_TYPE,SqlDbType.Int),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_BSNO,SqlDbType.VarChar,100),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_ENTER_OPERATOR,SqlDbType.VarChar,50),
                                                                    new SqlParameter(PARM_CRM_ORDER_FEE_STATUS, SqlDbType.Int)};
                            // The insert path also binds FEETYPE, BSNO, ENTEROPERATOR and
                            // FEESTATUS, so a new fee starts with whatever status the entity
                            // carries. ENTERDATE is filled by GETDATE() in the SQL.
                            arrCrmOrderFeekParm[0].Value = tempCrmOrderFeeEntity.GID;
                            arrCrmOrderFeekParm[1].Value = tempCrmOrderFeeEntity.FeeName;
                            arrCrmOrderFeekParm[2].Value = tempCrmOrderFeeEntity.CustomerName;
                            arrCrmOrderFeekParm[3].Value = tempCrmOrderFeeEntity.Unit;
                            arrCrmOrderFeekParm[4].Value = tempCrmOrderFeeEntity.UnitPrice;
                            arrCrmOrderFeekParm[5].Value = tempCrmOrderFeeEntity.Quantity;
                            arrCrmOrderFeekParm[6].Value = tempCrmOrderFeeEntity.CommissionRate;
                            arrCrmOrderFeekParm[7].Value = tempCrmOrderFeeEntity.Amount;
                            arrCrmOrderFeekParm[8].Value = tempCrmOrderFeeEntity.Currency;
                            arrCrmOrderFeekParm[9].Value = tempCrmOrderFeeEntity.ExchangeRate;
                            arrCrmOrderFeekParm[10].Value = tempCrmOrderFeeEntity.FeeFrt;
                            arrCrmOrderFeekParm[11].Value = tempCrmOrderFeeEntity.Remark;
                            arrCrmOrderFeekParm[12].Value = tempCrmOrderFeeEntity.IsAdvancePay;
                            arrCrmOrderFeekParm[13].Value = tempCrmOrderFeeEntity.FeeType;
                            // The fee's own BSNO is used here, while the profit row below uses
                            // tempBSNO. They are independent inputs, so the profit row is written
                            // for tempBSNO even if the entities carry other BSNO values.
                            arrCrmOrderFeekParm[14].Value = tempCrmOrderFeeEntity.BSNO;
                            arrCrmOrderFeekParm[15].Value = tempCrmOrderFeeEntity.EnterOperator;
                            arrCrmOrderFeekParm[16].Value = tempCrmOrderFeeEntity.FeeStatus;
                            SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQL_INSERT_CRM_ORDER_FEE_OPERATE, arrCrmOrderFeekParm);
                        }
                    }
                    //插入或更新利润
                    SqlParameter[] arrCrmOrderFeeProfitParm = { new SqlParameter(PARM_CRM_ORDER_FEE_BSNO, SqlDbType.VarChar, 100) };
                    // The profit row is handled once, after the loop, and is keyed by tempBSNO.
                    arrCrmOrderFeeProfitParm[0].Value = tempBSNO;
                    object objProfit = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_PROFIT_BY_BSNO, arrCrmOrderFeeProfitParm);
                    // With no fee_gain row yet, a new one is created; otherwise the existing row
                    // is overwritten.
                    if (objProfit == null)
                    {
                        SqlParameter[] arrCrmOrderFeeProfitKParm = {  new SqlParameter("@gid", SqlDbType.VarChar, 36),
                                                                      new SqlParameter(PARM_FEEPROFIT_BSNO, SqlDbType.VarChar, 100),
                                                                      new SqlParameter(PARM_FEEPROFIT_RMB_DR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_USD_DR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_OTHER_DR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_RMB_CR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_USD_CR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_OTHER_CR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_DR_TOTAL, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_CR_TOTAL, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_RMB_PROFIT, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_USD_PROFIT, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_OTHER_PROFIT, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_PROFIT_TOTAL, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_PROFIT_RATE, SqlDbType.VarChar, 12),
                                                                      new SqlParameter(PARM_FEEPROFIT_CREATE_USER, SqlDbType.VarChar, 12)};
                        // The fee_gain key is a new GUID string of 36 characters made here. No
                        // identifier from feeProfitEntity is used.
                        arrCrmOrderFeeProfitKParm[0].Value = Guid.NewGuid().ToString();
                        arrCrmOrderFeeProfitKParm[1].Value = tempBSNO;
                        arrCrmOrderFeeProfitKParm[2].Value = feeProfitEntity.RMBDR;
                        arrCrmOrderFeeProfitKParm[3].Value = feeProfitEntity.USDDR;
                        arrCrmOrderFeeProfitKParm[4].Value = feeProfitEntity.OTHERDR;
                        arrCrmOrderFeeProfitKParm[5].Value = feeProfitEntity.RMBCR;
                        arrCrmOrderFeeProfitKParm[6].Value = feeProfitEntity.USDCR;
                        arrCrmOrderFeeProfitKParm[7].Value = feeProfitEntity.OTHERCR;
                        arrCrmOrderFeeProfitKParm[8].Value = feeProfitEntity.DRTTL;
                        arrCrmOrderFeeProfitKParm[9].Value = feeProfitEntity.CRTTL;
                        arrCrmOrderFeeProfitKParm[10].Value = feeProfitEntity.RMBProfit;
                        arrCrmOrderFeeProfitKParm[11].Value = feeProfitEntity.USDProfit;
                        arrCrmOrderFeeProfitKParm[12].Value = feeProfitEntity.OTHERProfit;
                        arrCrmOrderFeeProfitKParm[13].Value = feeProfitEntity.TTLProfit;
                        // ProfitRate is sent as the text the caller built. The percentage query
                        // that DeleteFeeByGid uses is not run on this path, so the stored rate is
                        // whatever feeProfitEntity holds.
                        arrCrmOrderFeeProfitKParm[14].Value = feeProfitEntity.ProfitRate;
                        // CreateUser is bound with Size 12, so a longer name is cut to 12
                        // characters when sent. ModifiedUser on the update path has the same
                        // limit.
                        arrCrmOrderFeeProfitKParm[15].Value = feeProfitEntity.CreateUser;
                        // The insert runs on the transaction, so a failure here also undoes the
                        // fee inserts and edits made in the loop.
                        SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQL_INSERT_FEE_PROFIT,arrCrmOrderFeeProfitKParm);
                    }
                    else
                    {
                        SqlParameter[] arrCrmOrderFeeProfitKParm = {  new SqlParameter(PARM_FEEPROFIT_BSNO, SqlDbType.VarChar, 100),
                                                                      new SqlParameter(PARM_FEEPROFIT_RMB_DR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_USD_DR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_OTHER_DR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_RMB_CR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_USD_CR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_OTHER_CR, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_DR_TOTAL, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_CR_TOTAL, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_RMB_PROFIT, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_USD_PROFIT, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_OTHER_PROFIT, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_PROFIT_TOTAL, SqlDbType.Decimal, 20),
                                                                      new SqlParameter(PARM_FEEPROFIT_PROFIT_RATE, SqlDbType.VarChar, 12),
                                                                      new SqlParameter(PARM_FEEPROFIT_MODIFIED_USER, SqlDbType.VarChar, 12)};
                        // The update replaces every amount with feeProfitEntity's values, so the
                        // entity must hold the full totals for the order, not just the change from
                        // this batch.
                        arrCrmOrderFeeProfitKParm[0].Value = tempBSNO;
                        arrCrmOrderFeeProfitKParm[1].Value = feeProfitEntity.RMBDR;
                        arrCrmOrderFeeProfitKParm[2].Value = feeProfitEntity.USDDR;
                        arrCrmOrderFeeProfitKParm[3].Value = feeProfitEntity.OTHERDR;
                        arrCrmOrderFeeProfitKParm[4].Value = feeProfitEntity.RMBCR;
                        arrCrmOrderFeeProfitKParm[5].Value = feeProfitEntity.USDCR;
                        arrCrmOrderFeeProfitKParm[6].Value = feeProfitEntity.OTHERCR;
                        arrCrmOrderFeeProfitKParm[7].Value = feeProfitEntity.DRTTL;
                        arrCrmOrderFeeProfitKParm[8].Value = feeProfitEntity.CRTTL;
                        arrCrmOrderFeeProfitKParm[9].Value = feeProfitEntity.RMBProfit;
                        arrCrmOrderFeeProfitKParm[10].Value = feeProfitEntity.USDProfit;
                        arrCrmOrderFeeProfitKParm[11].Value = feeProfitEntity.OTHERProfit;
                        arrCrmOrderFeeProfitKParm[12].Value = feeProfitEntity.TTLProfit;
                        arrCrmOrderFeeProfitKParm[13].Value = feeProfitEntity.ProfitRate;
                        // The update path uses ModifiedUser rather than CreateUser, so CREATEUSER
                        // and CREATETIME keep their values from the first insert.
                        arrCrmOrderFeeProfitKParm[14].Value = feeProfitEntity.ModifiedUser;
                        SqlHelper.ExecuteNonQuery(objSqlTransaction, CommandType.Text, SQL_UPDATE_FEE_PROFIT_BY_BSNO, arrCrmOrderFeeProfitKParm);
                    }
                    // The commit covers every fee insert and edit from the loop together with the
                    // profit write.
                    objSqlTransaction.Commit();
                    iRetVal = 1;
                }
                catch (Exception ex)
                {
                    iRetVal = -1;
                    // The rollback undoes all fee changes from the loop and the profit write
                    // together before the exception is rethrown.
                    objSqlTransaction.Rollback();
                    iRetVal = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after a commit or a rollback alike.
                    SqlHelper.CloseConnection();
                }
            }
            return iRetVal;
        }
    }
}
