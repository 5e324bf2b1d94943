/*
 * Records settlement work in SQL Server through SqlHelper. Three readers load ch_fee_do bill lines
 * for a bill number into FeeDoEntity lists. Four writers each open one transaction that inserts
 * ch_fee_do lines, adds their amounts to the linked ch_fee rows and inserts ch_fee_settlement
 * rows; depending on the method, they also flag an invoice, advance claimed receipts in
 * ch_fee_recvamount and log ch_fee_verification rows. Every writer must insert a ch_fee_do row
 * before running SQL_UPDATE_FEE, because that update finds its fee by joining on the new row's
 * GID. The writers either commit everything and return 1, or roll back and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 核销DA层
    /// </summary>

    public class FeeDoDA
    {
        #region 参数
        //核销主表
        #region 主表
        string PARM_FEE_DO_GID                = "@gid";                  //GID
        string PARM_FEE_DO_BILL_NO            = "@bill_no";              //账单号
        string PARM_FEE_DO_BSNO               = "@bsno";                 //BSNO
        string PARM_FEE_DO_MBL_NO             = "@mbl_no";               //MBL_NO
        string PARM_FEE_DO_HBL_NO             = "@nbl_no";               //NBL_NO
        string PARM_FEE_DO_CUSTOMER_NAME      = "@customer_name";        //客户名称
        string PARM_FEE_DO_BSTYPE             = "@bs_type";              //BS类型
        /// <summary>
        /// The fee ID stored on a ch_fee_do row is what SQL_UPDATE_FEE joins to ch_fee.GID. A wrong
        /// value here means the update finds no fee and changes nothing.
        /// </summary>
        string PARM_FEE_DO_FEE_ID             = "@fee_id";               //费用ID
        string PARM_FEE_DO_FEE_NAME           = "@fee_name";             //费用名称
        string PARM_FEE_DO_CURRENCY           = "@currency";             //货币
        /// <summary>
        /// The writers fill this placeholder from FeeDoEntity.OriginalFeeCSTL, not from
        /// FeeDoEntity.Amount, so the AMOUNT column of a new ch_fee_do row holds the original
        /// amount.
        /// </summary>
        string PARM_FEE_DO_AMOUNT             = "@amount";               //金额
        /// <summary>
        /// DOAMOUNT is written from FeeDoEntity.DoAmount. The CR/DR exclusion query treats a row as
        /// fully done only when AMOUNT equals DOAMOUNT.
        /// </summary>
        string PARM_FEE_DO_DO_AMOUNT          = "@do_amount";            //核销金额
        string PARM_FEE_DO_FEE_TYPE           = "@fee_type";             //费用类型
        string PARM_FEE_DO_CATEGORY           = "@category";             //付款/ 请款
        string PARM_FEE_DO_BILL_STATUS        = "@bill_status";          //账单状态
        string PARM_FEE_DO_REMARK             = "@remark";               //备注
        /// <summary>
        /// InsertFeeDo and DoVerifyRecvAmountByRecvSettle always bind an empty string here. Only
        /// the two invoice-settlement methods pass FeeDoEntity.InvoiceSettleNO.
        /// </summary>
        string PARM_FEE_DO_INVOICE_SETTLE_NO  = "@invoice_settle_no";    //发票结算编号
        #endregion

        //结算主表
        #region 结算主表
        string PARM_FEE_SETTLEMENT_GID              = "@gid";               //GID
        /// <summary>
        /// These names bind the first seventeen placeholders of the ch_fee_settlement insert that
        /// each writer builds. The fifteen currency, rate and money parameters after them are
        /// written as string literals inside each method.
        /// </summary>
        string PARM_FEE_SETTLEMENT_BILL_NO          = "@bill_no";           //账单号
        string PARM_FEE_SETTLEMENT_SETTLE_MODE      = "@settle_mode";       //结算方式
        string PARM_FEE_SETTLEMENT_CUSTOMER_NAME    = "@customer_name";     //客户名称
        string PARM_FEE_SETTLEMENT_SETTLE_TYPE      = "@settle_type";       //结算类型
        string PARM_FEE_SETTLEMENT_AMOUNT_RMB       = "@amount_rmb";        //金额人民币
        string PARM_FEE_SETTLEMENT_ACCOUNT_RMB      = "@account_rmb";       //账户名称人民币
        string PARM_FEE_SETTLEMENT_RATE             = "@rate";              //汇率
        string PARM_FEE_SETTLEMENT_AMOUNT_USD       = "@amount_usd";        //金额美金
        string PARM_FEE_SETTLEMENT_ACCOUNT_USD      = "@account_usd";       //账户名称美金
        string PARM_FEE_SETTLEMENT_BILL_TYPE        = "@bill_type";         //单据类型
        string PARM_FEE_SETTLEMENT_VOUCHER_NO       = "@voucher_no";        //收款凭证号
        string PARM_FEE_SETTLEMENT_SETTLE_USER      = "@settle_user";       //结算人
        string PARM_FEE_SETTLEMENT_IS_EXPORT        = "@is_export";         //是否已导出、
        /// <summary>
        /// This is a separate column (FINANCIALVOUCHER) from VOUCHERNO, even though the two inline
        /// labels read the same. Each is bound from its own entity property.
        /// </summary>
        string PARM_FEE_SETTLEMENT_FINANCIAL_VOUCHER= "@financial_voucher"; //收款凭证号
        string PARM_FEE_SETTLEMENT_BILL_STATUS      = "@bill_status";       //账单状态
        string PARM_FEE_SETTLEMENT_REMARK           = "@remark";            //备注
        #endregion

        //核销提收(付)
        string PARM_FEE_SETTLEMENT                  = "@settlement";        //核销金额
        /// <summary>
        /// The same value goes into CHEQUENUM for every fee touched in one call. The receipt paths
        /// take it from the first settlement entity, and the invoice paths take the invoice number.
        /// The value overwrites the column rather than appending to it.
        /// </summary>
        string PARM_FEE_CHEQUE_NUM                  = "@cheque_num";        //支票号
        string PARM_INVOICE_GID                     = "@gid";               //发票GID
        /// <summary>
        /// SQL_UPDATE_INVOICE binds this as a bit. Both invoice methods always pass 1.
        /// </summary>
        string PARM_INVOICE_IS_NEED_FEE             = "@is_need_fee";       //已计提费用
        //收款核销参数
        string PARM_RECEIVE_AMOUNT_GID              = "@gid";               //收款认领GID
        /// <summary>
        /// This value is added to the running DOAMOUNT of a ch_fee_recvamount row, not assigned.
        /// Calling twice with 300 raises DOAMOUNT by 600.
        /// </summary>
        string PARM_RECEIVE_AMOUNT_DO_AMOUNT        = "@do_amount";         //费用核销金额
        string PARM_RECEIVE_AMOUNT_SETTLE_USER      = "@settle_user";       //核销人GID

        //核销记录表设置
        string PARM_VERIFICATION_GID                = "@gid";               //GID
        /// <summary>
        /// These names bind SQL_INSERT_CH_FEE_VERIFICATION. That statement has no settle-time
        /// placeholder, because it writes SETTLETIME with GETDATE() in SQL, so
        /// PARM_VERIFICATION_SETTLE_TIME is never bound.
        /// </summary>
        string PARM_VERIFICATION_BILL_NO            = "@bill_no";           //账单号
        string PARM_VERIFICATION_SETTLE_TIME        = "@settle_time";       //核销时间
        string PARM_VERIFICATION_RECV_AMOUNT_ID     = "@recvamount_id";     //认领ID
        string PARM_VERIFICATION_SETTLE_USER        = "@settle_user";       //核销人

        #endregion

        #region SQL

        //获取当前DB server时间
        string SQL_SELECT_GETDATE = "SELECT GETDATE()";

        //插入费用 账单表
        string SQL_INSERT_FEE_DO = " INSERT INTO ch_fee_do(GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,REMARK,INVOICESETTLENO) "
                                 + " VALUES(@gid,@bill_no,@bsno,@mbl_no,@nbl_no,@customer_name,@bs_type,@fee_id,@fee_name,@currency,@amount,@do_amount,@fee_type,@category,@bill_status,@remark,@invoice_settle_no) ";

        //通过账单号获取账单List
        string SQL_SELECT_FEE_DO_BY_BILLNO = "SELECT GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,REMARK,ORIGCURRENCY,EXCHANGERATE,ISDELETED,INVOICESETTLENO,COMPANYID,ORIGAMOUNT FROM ch_fee_do WHERE BILLNO = @bill_no AND CATEGORY <> 7 order by bsno,feename";


        //通过账单号获取CR,才用
        string SQL_SELECT_FEE_DO_BY_BILLNO2 = "SELECT GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,REMARK,ORIGCURRENCY,EXCHANGERATE,ISDELETED,INVOICESETTLENO,COMPANYID,ORIGAMOUNT FROM ch_fee_do WHERE BILLNO = @bill_no AND CATEGORY = 7";


        //核销提收付
        string SQL_UPDATE_FEE = " UPDATE ch_fee SET ch_fee.SETTLEMENT = ch_fee.SETTLEMENT+@settlement,ch_fee.FEESTATUS = C.FEESTATUS,ch_fee.CHEQUENUM = @cheque_num "
                              + " FROM   (SELECT A.GID,CASE WHEN B.AMOUNT < A.AMOUNT THEN CASE WHEN B.AMOUNT+A.SETTLEMENT = A.AMOUNT THEN 9 ELSE 8 END "
                              + "                                                   ELSE  CASE WHEN B.AMOUNT = A.AMOUNT OR B.AMOUNT+A.SETTLEMENT = A.AMOUNT THEN 9 ELSE 8 END "
                              + "                                                   END as FEESTATUS FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID WHERE B.GID = @gid) as C " 
                              + " WHERE C.GID = ch_fee.GID ";
        //更新发票
        string SQL_UPDATE_INVOICE = "UPDATE ch_fee_invoice SET ISNEEDFEE = @is_need_fee WHERE GID = @gid";

        //收款认领产生费用账单核销
        string SQL_UPDATE_RECEIVE_AMOUNT = " UPDATE ch_fee_recvamount SET DOAMOUNT = ISNULL(DOAMOUNT,0)+@do_amount,SETTLETIME = GETDATE(),SETTLEUSER = @settle_user WHERE GID = @gid ";

        /// <summary>
        /// Sets ISFINISH to 1 only when RECVAMOUNT equals DOAMOUNT, with NULLs read as 0; otherwise
        /// it sets 0. It reads DOAMOUNT as already raised by SQL_UPDATE_RECEIVE_AMOUNT in the same
        /// transaction, so it must run after that update. Example: RECVAMOUNT 500 and DOAMOUNT
        /// NULL, apply 300, giving 300 and 0; apply 200, giving 500 and 1; a further 100 gives 600,
        /// which is no longer equal, so 0.
        /// </summary>
        string SQL_UPDATE_RECEIVE_AMOUNT_FINISH = " UPDATE ch_fee_recvamount SET ISFINISH = A.ISFINISH FROM (SELECT GID,CASE WHEN ISNULL(RECVAMOUNT,0) = ISNULL(DOAMOUNT,0) THEN 1 ELSE 0 END AS ISFINISH "
                                                + " FROM ch_fee_recvamount WHERE GID = @gid) as A WHERE ch_fee_recvamount.GID = A.GID ";

        //收款认领核销记录
        string SQL_INSERT_CH_FEE_VERIFICATION = " INSERT INTO ch_fee_verification(GID,BILLNO,SETTLETIME,RECVAMOUNTID,SETTLEUSER) VALUES(@gid,@bill_no,GETDATE(),@recvamount_id,@settle_user)";

        #endregion


        /// <summary>
        /// 服务器时间
        /// </summary>
        /// <returns></returns>
        public DateTime getServerDateTime()
        {
            // Starts at default(DateTime), the year-0001 value, which is returned unchanged when
            // the query yields no row or a NULL.
            DateTime dtServerTime = default(DateTime);

            // The server's GETDATE() is read so timestamps come from the database clock, not the
            // web host's. No parameters are needed, so null is passed. The using block disposes
            // the reader on every exit path.
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_GETDATE, null))
            {
                try
                {
                    // A single-value SELECT gives one row. If there were more, the loop would keep
                    // the last non-NULL value.
                    while (sdr.Read())
                    {
                        if (!sdr.IsDBNull(0))
                        { dtServerTime = sdr.GetDateTime(0); }
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows the same exception object, so a read or cast failure reaches the
                    // caller after the using block has disposed the reader.
                    throw ex;
                }
            }

            // Callers cannot tell "no row" from a real timestamp except by comparing with
            // default(DateTime).
            return dtServerTime;
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The empty DataSet created here is immediately replaced by the one SqlHelper returns,
            // so the result is whatever ExecuteDataset yields for the statement.
            DataSet ds = new DataSet();
            // The text is run as-is, as CommandType.Text with no parameters, on the shared
            // connection string. Callers must supply a complete statement with any values already
            // embedded.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }

        /// <summary>
        /// 通过账单号获取账单集
        /// </summary>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        public IList<FeeDoEntity> GetFeeDoByBillNO_DelCRDR(string tempBillNO)
        {
            // Loads the non-category-7 lines of one bill, like GetFeeDoByBillNO, but also drops
            // any line whose fee is already fully covered by completed lines on CR/DR bills. The
            // result is ordered by BSNO and then fee name, and is empty when nothing matches.
            IList<FeeDoEntity> feeDoList = new List<FeeDoEntity>();
            SqlParameter[] parms =
                     { new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar), };
            // A null bill number is sent as an empty string, so the query runs and matches only
            // rows whose BILLNO is empty. The VarChar parameter has no size cap here, unlike the
            // 20-character parameters of the other readers.
            parms[0].Value = tempBillNO ?? "";

            // The inner query sums AMOUNT per fee over non-deleted rows on bills whose number
            // contains "CR" or "DR" anywhere and whose AMOUNT equals DOAMOUNT. It then keeps the
            // fees whose ch_fee.AMOUNT equals that sum, and those fees are excluded. Example: fee
            // amount 100 with CR rows of 60 and 40 gives a sum of 100, so the fee is excluded;
            // with only the 60 row it stays. The WHERE on f.AMOUNT also drops unmatched LEFT JOIN
            // rows, so no NULL reaches NOT IN.
            string sql = "SELECT GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,REMARK,ORIGCURRENCY,EXCHANGERATE,ISDELETED,INVOICESETTLENO,COMPANYID,ORIGAMOUNT FROM ch_fee_do WHERE BILLNO = @bill_no AND CATEGORY <> 7 " +
                " and feeid not in (select f.gid from (select feeid,sum(AMOUNT) as AMOUNT from (select feeid,AMOUNT from ch_fee_do where (billno like '%CR%' or billno like '%DR%') and (ISDELETED is null or ISDELETED=0) and AMOUNT=DOAMOUNT ) as a group by a.feeid) as d "+
                " LEFT OUTER JOIN ch_fee as f on f.gid=d.feeid where f.AMOUNT=d.AMOUNT) "+
                " order by bsno,feename";

            // Disposing the reader at the end of the using block releases it even when a cast
            // inside the loop throws.
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, parms))
            {
                try
                {
                    // Each column is read by its position in the SELECT list (0 = GID … 21 =
                    // ORIGAMOUNT). Reordering or inserting columns in the SQL shifts every index,
                    // so the two must change together.
                    while (sdr.Read())
                    {
                        // A fresh entity per row; columns that are NULL leave the corresponding
                        // property at whatever default FeeDoEntity gives it.
                        FeeDoEntity feeDo = new FeeDoEntity();
                        if (!sdr.IsDBNull(0))
                        { feeDo.GID = sdr.GetString(0); }
                        if (!sdr.IsDBNull(1))
                        { feeDo.BillNO = sdr.GetString(1); }
                        if (!sdr.IsDBNull(2))
                        { feeDo.BSNO = sdr.GetString(2); }
                        if (!sdr.IsDBNull(3))
                        { feeDo.MBLNO = sdr.GetString(3); }
                        if (!sdr.IsDBNull(4))
                        { feeDo.HBLNO = sdr.GetString(4); }
                        if (!sdr.IsDBNull(5))
                        { feeDo.CustomerName = sdr.GetString(5); }
                        // GetInt32 requires the column to be a SQL int. Any other stored type
                        // throws InvalidCastException, which the catch rethrows.
                        if (!sdr.IsDBNull(6))
                        { feeDo.BSType = sdr.GetInt32(6); }
                        if (!sdr.IsDBNull(7))
                        { feeDo.FeeID = sdr.GetString(7); }
                        if (!sdr.IsDBNull(8))
                        { feeDo.FeeName = sdr.GetString(8); }
                        if (!sdr.IsDBNull(9))
                        { feeDo.Currency = sdr.GetString(9); }
                        // GetDecimal is used for AMOUNT and DOAMOUNT, so these columns must be SQL
                        // decimal/numeric; float or money would need a different getter.
                        if (!sdr.IsDBNull(10))
                        { feeDo.Amount = sdr.GetDecimal(10); }
                        if (!sdr.IsDBNull(11))
                        { feeDo.DoAmount = sdr.GetDecimal(11); }
                        if (!sdr.IsDBNull(12))
                        { feeDo.FeeType = sdr.GetInt32(12); }
                        if (!sdr.IsDBNull(13))
                        { feeDo.Category = sdr.GetInt32(13); }
                        if (!sdr.IsDBNull(14))
                        { feeDo.BillStatus = sdr.GetInt32(14); }
                        if (!sdr.IsDBNull(15))
                        { feeDo.Remark = sdr.GetString(15); }
                        if (!sdr.IsDBNull(16))
                        { feeDo.OrigCurrency = sdr.GetString(16); }
                        if (!sdr.IsDBNull(17))
                        { feeDo.ExchangeRate = sdr.GetDecimal(17); }
                        // ISDELETED is read as a bit via GetBoolean. The CR/DR filter above treats
                        // both NULL and 0 as "not deleted".
                        if (!sdr.IsDBNull(18))
                        { feeDo.IsDeleted = sdr.GetBoolean(18); }
                        if (!sdr.IsDBNull(19))
                        { feeDo.InvoiceSettleNO = sdr.GetString(19); }
                        if (!sdr.IsDBNull(20))
                        { feeDo.CompanyID = sdr.GetString(20); }
                        // ORIGAMOUNT lands in OriginalFeeCSTL. The writers send this property both
                        // as the new row's AMOUNT and as the increment to ch_fee.SETTLEMENT.
                        if (!sdr.IsDBNull(21))
                        { feeDo.OriginalFeeCSTL = sdr.GetDecimal(21); }//原始金额

                        // Rows are appended in reader order, so the list keeps the SQL's BSNO,
                        // fee-name ordering.
                        feeDoList.Add(feeDo);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            // Returns an empty, non-null list when the bill has no qualifying lines.
            return feeDoList;
        }

        /// <summary>
        /// 通过账单号获取账单集
        /// </summary>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        public IList<FeeDoEntity> GetFeeDoByBillNO(string tempBillNO)
        {
            // Loads every ch_fee_do line of one bill except category 7, ordered by BSNO then fee
            // name, with the same column-to-property mapping as the other readers.
            IList<FeeDoEntity> feeDoList = new List<FeeDoEntity>();
            SqlParameter[] parms =
                     { new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20),};
            // The value is passed without a null check. The 20-character size on the parameter
            // caps the text SqlClient sends, so longer bill numbers are cut before the comparison.
            parms[0].Value = tempBillNO;

            // SQL_SELECT_FEE_DO_BY_BILLNO filters on CATEGORY <> 7. Together with
            // GetFeeDoByBillNO2's CATEGORY = 7, the two readers split a bill's rows into two
            // disjoint sets, with rows whose CATEGORY is NULL in neither.
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_DO_BY_BILLNO, parms))
            {
                try
                {
                    while (sdr.Read())
                    {
                        // Same positional mapping as the method above; keep the three readers
                        // aligned if the column list changes.
                        FeeDoEntity feeDo = new FeeDoEntity();
                        if (!sdr.IsDBNull(0))
                        { feeDo.GID = sdr.GetString(0); }
                        if (!sdr.IsDBNull(1))
                        { feeDo.BillNO = sdr.GetString(1); }
                        if (!sdr.IsDBNull(2))
                        { feeDo.BSNO = sdr.GetString(2); }
                        if (!sdr.IsDBNull(3))
                        { feeDo.MBLNO = sdr.GetString(3); }
                        if (!sdr.IsDBNull(4))
                        { feeDo.HBLNO = sdr.GetString(4); }
                        if (!sdr.IsDBNull(5))
                        { feeDo.CustomerName = sdr.GetString(5); }
                        if (!sdr.IsDBNull(6))
                        { feeDo.BSType = sdr.GetInt32(6); }
                        if (!sdr.IsDBNull(7))
                        { feeDo.FeeID = sdr.GetString(7); }
                        if (!sdr.IsDBNull(8))
                        { feeDo.FeeName = sdr.GetString(8); }
                        if (!sdr.IsDBNull(9))
                        { feeDo.Currency = sdr.GetString(9); }
                        if (!sdr.IsDBNull(10))
                        { feeDo.Amount = sdr.GetDecimal(10); }
                        if (!sdr.IsDBNull(11))
                        { feeDo.DoAmount = sdr.GetDecimal(11); }
                        if (!sdr.IsDBNull(12))
                        { feeDo.FeeType = sdr.GetInt32(12); }
                        if (!sdr.IsDBNull(13))
                        { feeDo.Category = sdr.GetInt32(13); }
                        if (!sdr.IsDBNull(14))
                        { feeDo.BillStatus = sdr.GetInt32(14); }
                        if (!sdr.IsDBNull(15))
                        { feeDo.Remark = sdr.GetString(15); }
                        if (!sdr.IsDBNull(16))
                        { feeDo.OrigCurrency = sdr.GetString(16); }
                        if (!sdr.IsDBNull(17))
                        { feeDo.ExchangeRate = sdr.GetDecimal(17); }
                        if (!sdr.IsDBNull(18))
                        { feeDo.IsDeleted = sdr.GetBoolean(18); }
                        if (!sdr.IsDBNull(19))
                        { feeDo.InvoiceSettleNO = sdr.GetString(19); }
                        if (!sdr.IsDBNull(20))
                        { feeDo.CompanyID = sdr.GetString(20); }
                        if (!sdr.IsDBNull(21))
                        { feeDo.OriginalFeeCSTL = sdr.GetDecimal(21); }//原始金额

                        // Appended in the SQL's BSNO, fee-name order.
                        feeDoList.Add(feeDo);
                    }
                }
                catch (Exception ex)
                {
                    // Cast or read failures are passed on to the caller unchanged.
                    throw ex;
                }
            }

            // Empty but non-null when nothing matches.
            return feeDoList;
        }

        /// <summary>
        /// 通过账单号获取账单集,CR账单
        /// </summary>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        public IList<FeeDoEntity> GetFeeDoByBillNO2(string tempBillNO)
        {
            // Counterpart of GetFeeDoByBillNO that returns only the category-7 lines of a bill.
            // Its SQL has no ORDER BY, so row order is whatever the server returns.
            IList<FeeDoEntity> feeDoList = new List<FeeDoEntity>();
            SqlParameter[] parms =
                     { new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20),};
            // Same 20-character cap and no null guard as GetFeeDoByBillNO.
            parms[0].Value = tempBillNO;

            // SQL_SELECT_FEE_DO_BY_BILLNO2 selects the same 22 columns in the same order, so the
            // positional reads below line up with the other readers.
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_DO_BY_BILLNO2, parms))
            {

                try
                {
                    while (sdr.Read())
                    {
                        // Built column by column as in the other readers; NULL columns leave the
                        // property unset.
                        FeeDoEntity feeDo = new FeeDoEntity();
                        if (!sdr.IsDBNull(0))
                        { feeDo.GID = sdr.GetString(0); }
                        if (!sdr.IsDBNull(1))
                        { feeDo.BillNO = sdr.GetString(1); }
                        if (!sdr.IsDBNull(2))
                        { feeDo.BSNO = sdr.GetString(2); }
                        if (!sdr.IsDBNull(3))
                        { feeDo.MBLNO = sdr.GetString(3); }
                        if (!sdr.IsDBNull(4))
                        { feeDo.HBLNO = sdr.GetString(4); }
                        if (!sdr.IsDBNull(5))
                        { feeDo.CustomerName = sdr.GetString(5); }
                        if (!sdr.IsDBNull(6))
                        { feeDo.BSType = sdr.GetInt32(6); }
                        if (!sdr.IsDBNull(7))
                        { feeDo.FeeID = sdr.GetString(7); }
                        if (!sdr.IsDBNull(8))
                        { feeDo.FeeName = sdr.GetString(8); }
                        if (!sdr.IsDBNull(9))
                        { feeDo.Currency = sdr.GetString(9); }
                        if (!sdr.IsDBNull(10))
                        { feeDo.Amount = sdr.GetDecimal(10); }
                        if (!sdr.IsDBNull(11))
                        { feeDo.DoAmount = sdr.GetDecimal(11); }
                        if (!sdr.IsDBNull(12))
                        { feeDo.FeeType = sdr.GetInt32(12); }
                        if (!sdr.IsDBNull(13))
                        { feeDo.Category = sdr.GetInt32(13); }
                        if (!sdr.IsDBNull(14))
                        { feeDo.BillStatus = sdr.GetInt32(14); }
                        if (!sdr.IsDBNull(15))
                        { feeDo.Remark = sdr.GetString(15); }
                        if (!sdr.IsDBNull(16))
                        { feeDo.OrigCurrency = sdr.GetString(16); }
                        if (!sdr.IsDBNull(17))
                        { feeDo.ExchangeRate = sdr.GetDecimal(17); }
                        if (!sdr.IsDBNull(18))
                        { feeDo.IsDeleted = sdr.GetBoolean(18); }
                        if (!sdr.IsDBNull(19))
                        { feeDo.InvoiceSettleNO = sdr.GetString(19); }

                        if (!sdr.IsDBNull(20))
                        { feeDo.CompanyID = sdr.GetString(20); }
                        if (!sdr.IsDBNull(21))
                        { feeDo.OriginalFeeCSTL = sdr.GetDecimal(21); }//原始金额

                        // Each mapped row is added as it is read.
                        feeDoList.Add(feeDo);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }

            // An empty list means the bill has no category-7 lines.
            return feeDoList;
        }

        /// <summary>
        /// 插入账单和结算信息
        /// </summary>
        /// <param name="tempFeeDoEntities"></param>
        /// <param name="tempFeeSettlementEntities"></param>
        /// <returns></returns>
        public int InsertFeeDo(IList<FeeDoEntity> tempFeeDoEntities, IList<FeeSettlementEntity> tempFeeSettlementEntities)
        {
            // Writes a batch of bill lines and their settlement rows as one unit. For each line it
            // inserts a ch_fee_do row and then raises the linked ch_fee's settled amount. It then
            // inserts each settlement with its currency follow-up. ret only reaches the caller as
            // 1; any failure rolls back and rethrows.
            int ret = 0;


            // All statements share this one transaction, so the inserts, fee updates and
            // FeePaySettleDA.SetCurr calls commit or roll back together.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Processes the lines in list order. An empty list skips straight to the
                    // settlement inserts, and an empty settlement list as well leaves only an
                    // empty commit.
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {//循环执行要核销账单的插入,修改

                        // Parameters bind by name, so the array order only matters for the index
                        // assignments below; indexes 0–16 must match this declaration order.
                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),                 //GID
                            new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20),             //账单号
                            new SqlParameter(PARM_FEE_DO_BSNO,SqlDbType.VarChar,100),               //BSNO
                            new SqlParameter(PARM_FEE_DO_MBL_NO,SqlDbType.VarChar,30),              //MBL_NO
                            new SqlParameter(PARM_FEE_DO_HBL_NO,SqlDbType.VarChar,30),              //NBL_NO
                            new SqlParameter(PARM_FEE_DO_CUSTOMER_NAME,SqlDbType.VarChar,20),       //客户名称
                            new SqlParameter(PARM_FEE_DO_BSTYPE,SqlDbType.Int),                     //BS类型
                            new SqlParameter(PARM_FEE_DO_FEE_ID,SqlDbType.VarChar,36),              //费用ID
                            new SqlParameter(PARM_FEE_DO_FEE_NAME,SqlDbType.VarChar,100),           //费用名称
                            new SqlParameter(PARM_FEE_DO_CURRENCY,SqlDbType.VarChar,20),            //货币
                            new SqlParameter(PARM_FEE_DO_AMOUNT,SqlDbType.Decimal,40),              //金额
                            new SqlParameter(PARM_FEE_DO_DO_AMOUNT,SqlDbType.Decimal,40),           //核销金额
                            new SqlParameter(PARM_FEE_DO_FEE_TYPE,SqlDbType.Int),                   //费用类型
                            new SqlParameter(PARM_FEE_DO_CATEGORY,SqlDbType.Int),                   //付款/ 请款
                            new SqlParameter(PARM_FEE_DO_BILL_STATUS,SqlDbType.Int),                //账单状态
                            new SqlParameter(PARM_FEE_DO_REMARK,SqlDbType.VarChar,100),             //备注
                            new SqlParameter(PARM_FEE_DO_INVOICE_SETTLE_NO,SqlDbType.VarChar,20)    //发票结算编号
                        };

                        parms[0].Value = feeDo.GID;
                        parms[1].Value = feeDo.BillNO;
                        parms[2].Value = feeDo.BSNO;
                        parms[3].Value = feeDo.MBLNO;
                        parms[4].Value = feeDo.HBLNO;
                        parms[5].Value = feeDo.CustomerName;
                        parms[6].Value = feeDo.BSType;
                        parms[7].Value = feeDo.FeeID;
                        parms[8].Value = feeDo.FeeName;
                        parms[9].Value = feeDo.Currency;
                        // AMOUNT is filled from OriginalFeeCSTL, not from feeDo.Amount.
                        // SQL_UPDATE_FEE later compares this stored value with the fee's total.
                        parms[10].Value = feeDo.OriginalFeeCSTL;
                        parms[11].Value = feeDo.DoAmount;
                        parms[12].Value = feeDo.FeeType;
                        parms[13].Value = feeDo.Category;
                        parms[14].Value = feeDo.BillStatus;
                        parms[15].Value = feeDo.Remark;
                        // The invoice settlement number is always blank on this path.
                        parms[16].Value = "";

                        // The insert must come first: SQL_UPDATE_FEE locates the fee through this
                        // row's GID, so without it the update matches nothing and the fee stays
                        // unsettled.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO, parms);

                        // A second, smaller parameter set for the fee update: the new line's GID,
                        // the increment and the cheque number.
                        SqlParameter[] parms1 = { 
                                                    new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),             //GID
                                                    new SqlParameter(PARM_FEE_SETTLEMENT,SqlDbType.Decimal,20),         //本次核销金额
                                                    new SqlParameter(PARM_FEE_CHEQUE_NUM,SqlDbType.VarChar,200)         //核销提收(付)
                                           };
                        parms1[0].Value = feeDo.GID;
                        // The increment equals the AMOUNT just stored, so the status test in
                        // SQL_UPDATE_FEE and the added SETTLEMENT use the same figure.
                        parms1[1].Value = feeDo.OriginalFeeCSTL;
                        // Every line takes the cheque number of the first settlement entity. A
                        // non-empty line list with an empty settlement list throws here, and the
                        // whole transaction rolls back.
                        parms1[2].Value = tempFeeSettlementEntities[0].ChequeNo;

                        // SQL_UPDATE_FEE adds @settlement to SETTLEMENT and sets FEESTATUS from
                        // the old SETTLEMENT. If this line's AMOUNT is below the fee total, the
                        // status is 9 when old SETTLEMENT + AMOUNT equals the total, otherwise 8.
                        // Otherwise it is 9 when AMOUNT equals the total or the sum does. Example:
                        // total 1000, settled 600, this 400 gives 9 and SETTLEMENT 1000; this 300
                        // gives 8 and 900. SETTLEMENT is assumed non-NULL, since NULL plus a
                        // number is NULL in SQL.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE, parms1);
                    }

                    // Settlements are inserted after all fee lines; nothing below reads the fee
                    // rows, so this order only groups the work.
                    foreach (FeeSettlementEntity feeSettlement in tempFeeSettlementEntities)
                    {//插入结算信息
                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_SETTLEMENT_GID,SqlDbType.VarChar,36),                   //GID
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_NO,SqlDbType.VarChar,20),               //账单号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_MODE,SqlDbType.Int),                  //结算方式
                            new SqlParameter(PARM_FEE_SETTLEMENT_CUSTOMER_NAME,SqlDbType.VarChar,20),         //客户名称
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_TYPE,SqlDbType.Int),                  //结算类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_RMB,SqlDbType.Decimal,20),            //金额人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_RMB,SqlDbType.VarChar,36),           //账户名称人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_RATE,SqlDbType.Decimal,20),                  //汇率
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_USD,SqlDbType.Decimal,20),            //金额美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_USD,SqlDbType.VarChar,36),           //账户名称美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_TYPE,SqlDbType.Int),                    //单据类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_VOUCHER_NO,SqlDbType.VarChar,50),            //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_USER,SqlDbType.VarChar,36),           //结算人
                            new SqlParameter(PARM_FEE_SETTLEMENT_IS_EXPORT,SqlDbType.Bit),                    //是否已导出
                            new SqlParameter(PARM_FEE_SETTLEMENT_FINANCIAL_VOUCHER,SqlDbType.VarChar,50),     //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_STATUS,SqlDbType.Int),                  //账单状态
                            new SqlParameter(PARM_FEE_SETTLEMENT_REMARK,SqlDbType.VarChar,100) ,              //备注
                            new SqlParameter("@ACCOUNTS_CURRENCY",SqlDbType.VarChar,20),                      //应收单币
                            new SqlParameter("@ACCOUNTS_RATE",SqlDbType.Decimal,9),                           //应收汇率
                            new SqlParameter("@ACCOUNTS_MONEY",SqlDbType.Decimal,9),                          //应收人民币
                            new SqlParameter("@PREPAY_CURRENCY",SqlDbType.VarChar,20),                        //预收币种
                            new SqlParameter("@PREPAY_RATE",SqlDbType.Decimal,9),                             //预收汇率
                            new SqlParameter("@PREPAY_MONEY",SqlDbType.Decimal,9),                            //预收转入金额
                            new SqlParameter("@AHSR_CURRENCY",SqlDbType.VarChar,20),                          //其他收入币种
                            new SqlParameter("@AHSR_RATE",SqlDbType.Decimal,9),                               //其他收入汇率
                            new SqlParameter("@AHSR_MONEY",SqlDbType.Decimal,9),                              //其他收入人民币
                            new SqlParameter("@FINANCIAL_CURRENCY",SqlDbType.VarChar,20),                     //财务费用币种
                            new SqlParameter("@FINANCIAL_RATE",SqlDbType.Decimal,9),                          //财务费用汇率
                            new SqlParameter("@FINANCIAL_MONEY",SqlDbType.Decimal,9),                         //财务费用
                            new SqlParameter("@ADVANCE_CURRENCY",SqlDbType.VarChar,20),                       //抹平差额币种
                            new SqlParameter("@ADVANCE_RATE",SqlDbType.Decimal,9),                            //抹平差额汇率
                            new SqlParameter("@ADVANCE_MONEY",SqlDbType.Decimal,9)                            //抹平差额
                        };

                        // Indexes 0–31 follow the declaration order above; the settle time is not
                        // a parameter but is spliced into the SQL text.
                        parms[0].Value = feeSettlement.GID;               //GID
                        parms[1].Value = feeSettlement.BillNO;            //账单号
                        parms[2].Value = feeSettlement.SettleMode;        //结算方式
                        parms[3].Value = feeSettlement.CustomerName;      //客户名称
                        parms[4].Value = feeSettlement.SettleType;              //结算类型
                        parms[5].Value = feeSettlement.AmountRMB;               //金额人民币
                        parms[6].Value = feeSettlement.AccountRMB;              //账户名称人民币
                        parms[7].Value = feeSettlement.Rate;                    //汇率
                        parms[8].Value = feeSettlement.AmountUSD;               //金额美金
                        parms[9].Value = feeSettlement.AccountUSD;              //账户名称美金
                        parms[10].Value = feeSettlement.BillType;               //单据类型
                        parms[11].Value = feeSettlement.VoucherNO;              //收款凭证号
                        parms[12].Value = feeSettlement.SettleUser;             //结算人
                        parms[13].Value = feeSettlement.IsExport;               //是否已导出、
                        parms[14].Value = feeSettlement.FinancialVoucher;       //收款凭证号
                        parms[15].Value = feeSettlement.BillStatus;             //账单状态
                        parms[16].Value = feeSettlement.Remark;                 //备注
                        parms[17].Value = feeSettlement.ACCOUNTS_CURRENCY;      //应收单币
                        parms[18].Value = feeSettlement.ACCOUNTS_RATE;          //应收汇率
                        parms[19].Value = feeSettlement.ACCOUNTS_MONEY;         //应收人民币
                        parms[20].Value = feeSettlement.PREPAY_CURRENCY;        //预收币种
                        parms[21].Value = feeSettlement.PREPAY_RATE;            //预收汇率
                        parms[22].Value = feeSettlement.PREPAY_MONEY;           //预收转入金额
                        parms[23].Value = feeSettlement.AHSR_CURRENCY;          //其他收入币种
                        parms[24].Value = feeSettlement.AHSR_RATE;              //其他收入汇率
                        parms[25].Value = feeSettlement.AHSR_MONEY;             //其他收入人民币
                        parms[26].Value = feeSettlement.FINANCIAL_CURRENCY;     //财务费用币种
                        parms[27].Value = feeSettlement.FINANCIAL_RATE;         //财务费用汇率
                        parms[28].Value = feeSettlement.FINANCIAL_MONEY;        //财务费用
                        parms[29].Value = feeSettlement.ADVANCE_CURRENCY;       //抹平差额币种
                        parms[30].Value = feeSettlement.ADVANCE_RATE;           //抹平差额汇率
                        parms[31].Value = feeSettlement.ADVANCE_MONEY;          //抹平差额

                        // A SettleTime whose text contains "0001" (the year of an unset DateTime)
                        // gets the server's getdate(). Any other value is written as a quoted
                        // literal in the current culture's DateTime.ToString format, which SQL
                        // Server must then convert.
                        string tempSettleTimeSql = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "getdate()," : "'" + feeSettlement.SettleTime.ToString() + "',";
                        // Both branches produce "SETTLETIME,", so the column is always listed and
                        // only its value source differs.
                        string tempSettleTimeFiled = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "SETTLETIME," : "SETTLETIME,";

                        // {0} and {1} add the SETTLETIME column and its value between SETTLEUSER
                        // and ISEXPORT. BILLDATE always takes the server's GETDATE(). That gives
                        // 34 columns for 32 parameters plus these two expressions.
                        string sql = string.Format("INSERT INTO ch_fee_settlement(" +
                                                                       "GID,"+
                                                                       "BILLNO,"+
                                                                       "BILLDATE,"+
                                                                       "SETTLEMODE,"+
                                                                       "CUSTOMERNAME,"+
                                                                       "SETTLETYPE,"+
                                                                       "AMOUNTRMB,"+
                                                                       "ACCOUNTRMB,"+
                                                                       "RATE,"+
                                                                       "AMOUNTUSD,"+
                                                                       "ACCOUNTUSD,"+
                                                                       "BILLTYPE,"+
                                                                       "VOUCHERNO,"+
                                                                       "SETTLEUSER,"+
                                                                       "{0}"+
                                                                       "ISEXPORT,"+
                                                                       "FINANCIALVOUCHER,"+
                                                                       "BILLSTATUS,"+
                                                                       "REMARK,"+
                                                                       "ACCOUNTS_CURRENCY," +
                                                                       "ACCOUNTS_RATE," +
                                                                       "ACCOUNTS_MONEY," +
                                                                       "PREPAY_CURRENCY," +
                                                                       "PREPAY_RATE," +
                                                                       "PREPAY_MONEY," +
                                                                       "AHSR_CURRENCY," +
                                                                       "AHSR_RATE," +
                                                                       "AHSR_MONEY," +
                                                                       "FINANCIAL_CURRENCY," +
                                                                       "FINANCIAL_RATE," +
                                                                       "FINANCIAL_MONEY," +
                                                                       "ADVANCE_CURRENCY," +
                                                                       "ADVANCE_RATE," +
                                                                       "ADVANCE_MONEY) VALUES(" +
                                                                       "@gid," +
                                                                       "@bill_no," +
                                                                       "GETDATE(),"+
                                                                       "@settle_mode,"+
                                                                       "@customer_name,"+
                                                                       "@settle_type,"+
                                                                       "@amount_rmb,"+
                                                                       "@account_rmb,"+
                                                                       "@rate,"+
                                                                       "@amount_usd,"+
                                                                       "@account_usd,"+
                                                                       "@bill_type,"+
                                                                       "@voucher_no,"+
                                                                       "@settle_user,"+
                                                                       "{1}"+
                                                                       "@is_export,"+
                                                                       "@financial_voucher,"+
                                                                       "@bill_status,"+
                                                                       "@remark," +
                                                                       "@ACCOUNTS_CURRENCY," +
                                                                       "@ACCOUNTS_RATE," +
                                                                       "@ACCOUNTS_MONEY," +
                                                                       "@PREPAY_CURRENCY," +
                                                                       "@PREPAY_RATE," +
                                                                       "@PREPAY_MONEY," +
                                                                       "@AHSR_CURRENCY," +
                                                                       "@AHSR_RATE," +
                                                                       "@AHSR_MONEY," +
                                                                       "@FINANCIAL_CURRENCY," +
                                                                       "@FINANCIAL_RATE," +
                                                                       "@FINANCIAL_MONEY," +
                                                                       "@ADVANCE_CURRENCY," +
                                                                       "@ADVANCE_RATE," +
                                                                       "@ADVANCE_MONEY)", tempSettleTimeFiled, tempSettleTimeSql);

                        // Inserts one ch_fee_settlement row inside the shared transaction.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, parms);
                        // FeePaySettleDA.SetCurr receives the same transaction and settlement, so
                        // whatever it writes is committed or rolled back with this batch. It runs
                        // once per settlement, after that settlement's insert.
                        FeePaySettleDA.SetCurr(tran, feeSettlement);
                    }

                    // Commit only after every line, fee update, settlement and SetCurr call has
                    // succeeded.
                    tran.Commit();
                    // 1 is the only value the caller ever receives from this method; failure is
                    // reported by the rethrown exception.
                    ret = 1;
                }
                catch (Exception ex)
                {
                    // The -1 and -2 assignments are never returned, because the block ends by
                    // rethrowing.
                    ret = -1;
                    // Undoes every insert and update made so far in this call.
                    tran.Rollback();
                    ret = -2;
                    // The original exception object reaches the caller after the rollback.
                    throw ex;
                }
                finally
                {
                    // Runs on both the commit and the failure path, after the transaction has
                    // ended.
                    SqlHelper.CloseConnection();
                }
            }

            // Reached only after a successful commit, with ret = 1.
            return ret;
        }

        /// <summary>
        /// 认领收款核销收付费用账单
        /// </summary>
        /// <param name="tempFeeDoEntities"></param>
        /// <param name="tempFeeSettlementEntities"></param>
        /// <returns></returns>
        public int DoVerifyRecvAmountByRecvSettle(
                    IList<FeeDoEntity> tempFeeDoEntities, IList<FeeSettlementEntity> tempFeeSettlementEntities,
                    IList<ReceiveAmountEntity> recvAmountEntities, IList<VerificationEntity> verificationEntities)
        {
            // Settles fee lines against claimed receipts in one transaction. For each line it
            // inserts a ch_fee_do row, updates the fee and adds a copy of the line under the
            // verification bill number. It then inserts settlements without the SetCurr step used
            // by InsertFeeDo, raises each receipt's applied amount and its finish flag, and writes
            // verification records.
            int ret = 0;

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Per line, three statements run in a fixed order: insert the original row,
                    // update the fee through that row's GID, then insert the copy.
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {//循环执行要核销账单的插入,修改

                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),                 //GID
                            new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20),             //账单号
                            new SqlParameter(PARM_FEE_DO_BSNO,SqlDbType.VarChar,100),               //BSNO
                            new SqlParameter(PARM_FEE_DO_MBL_NO,SqlDbType.VarChar,30),              //MBL_NO
                            new SqlParameter(PARM_FEE_DO_HBL_NO,SqlDbType.VarChar,30),              //NBL_NO
                            new SqlParameter(PARM_FEE_DO_CUSTOMER_NAME,SqlDbType.VarChar,20),       //客户名称
                            new SqlParameter(PARM_FEE_DO_BSTYPE,SqlDbType.Int),                     //BS类型
                            new SqlParameter(PARM_FEE_DO_FEE_ID,SqlDbType.VarChar,36),              //费用ID
                            new SqlParameter(PARM_FEE_DO_FEE_NAME,SqlDbType.VarChar,100),           //费用名称
                            new SqlParameter(PARM_FEE_DO_CURRENCY,SqlDbType.VarChar,20),            //货币
                            new SqlParameter(PARM_FEE_DO_AMOUNT,SqlDbType.Decimal,40),              //金额
                            new SqlParameter(PARM_FEE_DO_DO_AMOUNT,SqlDbType.Decimal,40),           //核销金额
                            new SqlParameter(PARM_FEE_DO_FEE_TYPE,SqlDbType.Int),                   //费用类型
                            new SqlParameter(PARM_FEE_DO_CATEGORY,SqlDbType.Int),                   //付款/ 请款
                            new SqlParameter(PARM_FEE_DO_BILL_STATUS,SqlDbType.Int),                //账单状态
                            new SqlParameter(PARM_FEE_DO_REMARK,SqlDbType.VarChar,100),             //备注
                            new SqlParameter(PARM_FEE_DO_INVOICE_SETTLE_NO,SqlDbType.VarChar,20),   //发票结算编号
                        };

                        parms[0].Value = feeDo.GID;
                        parms[1].Value = feeDo.BillNO;
                        parms[2].Value = feeDo.BSNO;
                        parms[3].Value = feeDo.MBLNO;
                        parms[4].Value = feeDo.HBLNO;
                        parms[5].Value = feeDo.CustomerName;
                        parms[6].Value = feeDo.BSType;
                        parms[7].Value = feeDo.FeeID;
                        parms[8].Value = feeDo.FeeName;
                        parms[9].Value = feeDo.Currency;
                        // As in InsertFeeDo, AMOUNT stores OriginalFeeCSTL, which is also the
                        // settlement increment below.
                        parms[10].Value = feeDo.OriginalFeeCSTL;
                        parms[11].Value = feeDo.DoAmount;
                        parms[12].Value = feeDo.FeeType;
                        parms[13].Value = feeDo.Category;
                        parms[14].Value = feeDo.BillStatus;
                        parms[15].Value = feeDo.Remark;
                        // No invoice settlement number on this path.
                        parms[16].Value = "";

                        // This first insert gives SQL_UPDATE_FEE the row it joins on to find the
                        // fee.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO, parms);

                        SqlParameter[] parms1 = { 
                                                    new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),             //GID
                                                    new SqlParameter(PARM_FEE_SETTLEMENT,SqlDbType.Decimal,20),         //本次核销金额
                                                    new SqlParameter(PARM_FEE_CHEQUE_NUM,SqlDbType.VarChar,200)         //核销提收(付)
                                           };
                        parms1[0].Value = feeDo.GID;
                        // The increment added to ch_fee.SETTLEMENT, equal to the AMOUNT just
                        // stored.
                        parms1[1].Value = feeDo.OriginalFeeCSTL;
                        // Reads the first settlement entity; an empty settlement list with a
                        // non-empty line list throws here and rolls everything back.
                        parms1[2].Value = tempFeeSettlementEntities[0].ChequeNo;

                        // Runs before the copy below, so the subquery's B.GID = @gid picks out
                        // exactly the row inserted first.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE, parms1);


                        // The same parameter values are reused for a second ch_fee_do row with a
                        // fresh GUID. Every column except GID and BILLNO repeats the first row.
                        parms[0].Value = System.Guid.NewGuid().ToString();
                        // The copy is filed under the first verification entity's bill number. An
                        // empty verificationEntities list throws here once any line is processed.
                        parms[1].Value = verificationEntities[0].BillNO;
                        // No fee update follows this copy, so the fee's SETTLEMENT is raised once
                        // per line, not twice.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO, parms);
                    }

                    // Settlement rows are inserted with the same column layout as in InsertFeeDo.
                    foreach (FeeSettlementEntity feeSettlement in tempFeeSettlementEntities)
                    {//插入结算信息
                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_SETTLEMENT_GID,SqlDbType.VarChar,36),                   //GID
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_NO,SqlDbType.VarChar,20),               //账单号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_MODE,SqlDbType.Int),                  //结算方式
                            new SqlParameter(PARM_FEE_SETTLEMENT_CUSTOMER_NAME,SqlDbType.VarChar,20),         //客户名称
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_TYPE,SqlDbType.Int),                  //结算类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_RMB,SqlDbType.Decimal,20),            //金额人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_RMB,SqlDbType.VarChar,36),           //账户名称人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_RATE,SqlDbType.Decimal,20),                  //汇率
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_USD,SqlDbType.Decimal,20),            //金额美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_USD,SqlDbType.VarChar,36),           //账户名称美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_TYPE,SqlDbType.Int),                    //单据类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_VOUCHER_NO,SqlDbType.VarChar,50),            //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_USER,SqlDbType.VarChar,36),           //结算人
                            new SqlParameter(PARM_FEE_SETTLEMENT_IS_EXPORT,SqlDbType.Bit),                    //是否已导出
                            new SqlParameter(PARM_FEE_SETTLEMENT_FINANCIAL_VOUCHER,SqlDbType.VarChar,50),     //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_STATUS,SqlDbType.Int),                  //账单状态
                            new SqlParameter(PARM_FEE_SETTLEMENT_REMARK,SqlDbType.VarChar,100) ,              //备注
                            new SqlParameter("@ACCOUNTS_CURRENCY",SqlDbType.VarChar,20),                      //应收单币
                            new SqlParameter("@ACCOUNTS_RATE",SqlDbType.Decimal,9),                           //应收汇率
                            new SqlParameter("@ACCOUNTS_MONEY",SqlDbType.Decimal,9),                          //应收人民币
                            new SqlParameter("@PREPAY_CURRENCY",SqlDbType.VarChar,20),                        //预收币种
                            new SqlParameter("@PREPAY_RATE",SqlDbType.Decimal,9),                             //预收汇率
                            new SqlParameter("@PREPAY_MONEY",SqlDbType.Decimal,9),                            //预收转入金额
                            new SqlParameter("@AHSR_CURRENCY",SqlDbType.VarChar,20),                          //其他收入币种
                            new SqlParameter("@AHSR_RATE",SqlDbType.Decimal,9),                               //其他收入汇率
                            new SqlParameter("@AHSR_MONEY",SqlDbType.Decimal,9),                              //其他收入人民币
                            new SqlParameter("@FINANCIAL_CURRENCY",SqlDbType.VarChar,20),                     //财务费用币种
                            new SqlParameter("@FINANCIAL_RATE",SqlDbType.Decimal,9),                          //财务费用汇率
                            new SqlParameter("@FINANCIAL_MONEY",SqlDbType.Decimal,9),                         //财务费用
                            new SqlParameter("@ADVANCE_CURRENCY",SqlDbType.VarChar,20),                       //抹平差额币种
                            new SqlParameter("@ADVANCE_RATE",SqlDbType.Decimal,9),                            //抹平差额汇率
                            new SqlParameter("@ADVANCE_MONEY",SqlDbType.Decimal,9)                            //抹平差额
                        };

                        parms[0].Value = feeSettlement.GID;               //GID
                        parms[1].Value = feeSettlement.BillNO;            //账单号
                        parms[2].Value = feeSettlement.SettleMode;        //结算方式
                        parms[3].Value = feeSettlement.CustomerName;      //客户名称
                        parms[4].Value = feeSettlement.SettleType;              //结算类型
                        parms[5].Value = feeSettlement.AmountRMB;               //金额人民币
                        parms[6].Value = feeSettlement.AccountRMB;              //账户名称人民币
                        parms[7].Value = feeSettlement.Rate;                    //汇率
                        parms[8].Value = feeSettlement.AmountUSD;               //金额美金
                        parms[9].Value = feeSettlement.AccountUSD;              //账户名称美金
                        parms[10].Value = feeSettlement.BillType;               //单据类型
                        parms[11].Value = feeSettlement.VoucherNO;              //收款凭证号
                        parms[12].Value = feeSettlement.SettleUser;             //结算人
                        parms[13].Value = feeSettlement.IsExport;               //是否已导出、
                        parms[14].Value = feeSettlement.FinancialVoucher;       //收款凭证号
                        parms[15].Value = feeSettlement.BillStatus;             //账单状态
                        parms[16].Value = feeSettlement.Remark;                 //备注
                        parms[17].Value = feeSettlement.ACCOUNTS_CURRENCY;      //应收单币
                        parms[18].Value = feeSettlement.ACCOUNTS_RATE;          //应收汇率
                        parms[19].Value = feeSettlement.ACCOUNTS_MONEY;         //应收人民币
                        parms[20].Value = feeSettlement.PREPAY_CURRENCY;        //预收币种
                        parms[21].Value = feeSettlement.PREPAY_RATE;            //预收汇率
                        parms[22].Value = feeSettlement.PREPAY_MONEY;           //预收转入金额
                        parms[23].Value = feeSettlement.AHSR_CURRENCY;          //其他收入币种
                        parms[24].Value = feeSettlement.AHSR_RATE;              //其他收入汇率
                        parms[25].Value = feeSettlement.AHSR_MONEY;             //其他收入人民币
                        parms[26].Value = feeSettlement.FINANCIAL_CURRENCY;     //财务费用币种
                        parms[27].Value = feeSettlement.FINANCIAL_RATE;         //财务费用汇率
                        parms[28].Value = feeSettlement.FINANCIAL_MONEY;        //财务费用
                        parms[29].Value = feeSettlement.ADVANCE_CURRENCY;       //抹平差额币种
                        parms[30].Value = feeSettlement.ADVANCE_RATE;           //抹平差额汇率
                        parms[31].Value = feeSettlement.ADVANCE_MONEY;          //抹平差额

                        // The "0001" text test chooses between server time and the entity's own
                        // settle time, as in the other writers.
                        string tempSettleTimeSql = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "getdate()," : "'" + feeSettlement.SettleTime.ToString() + "',";
                        string tempSettleTimeFiled = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "SETTLETIME," : "SETTLETIME,";

                        string sql = string.Format("INSERT INTO ch_fee_settlement(" +
                                                                       "GID," +
                                                                       "BILLNO," +
                                                                       "BILLDATE," +
                                                                       "SETTLEMODE," +
                                                                       "CUSTOMERNAME," +
                                                                       "SETTLETYPE," +
                                                                       "AMOUNTRMB," +
                                                                       "ACCOUNTRMB," +
                                                                       "RATE," +
                                                                       "AMOUNTUSD," +
                                                                       "ACCOUNTUSD," +
                                                                       "BILLTYPE," +
                                                                       "VOUCHERNO," +
                                                                       "SETTLEUSER," +
                                                                       "{0}" +
                                                                       "ISEXPORT," +
                                                                       "FINANCIALVOUCHER," +
                                                                       "BILLSTATUS," +
                                                                       "REMARK," +
                                                                       "ACCOUNTS_CURRENCY," +
                                                                       "ACCOUNTS_RATE," +
                                                                       "ACCOUNTS_MONEY," +
                                                                       "PREPAY_CURRENCY," +
                                                                       "PREPAY_RATE," +
                                                                       "PREPAY_MONEY," +
                                                                       "AHSR_CURRENCY," +
                                                                       "AHSR_RATE," +
                                                                       "AHSR_MONEY," +
                                                                       "FINANCIAL_CURRENCY," +
                                                                       "FINANCIAL_RATE," +
                                                                       "FINANCIAL_MONEY," +
                                                                       "ADVANCE_CURRENCY," +
                                                                       "ADVANCE_RATE," +
                                                                       "ADVANCE_MONEY) VALUES(" +
                                                                       "@gid," +
                                                                       "@bill_no," +
                                                                       "GETDATE()," +
                                                                       "@settle_mode," +
                                                                       "@customer_name," +
                                                                       "@settle_type," +
                                                                       "@amount_rmb," +
                                                                       "@account_rmb," +
                                                                       "@rate," +
                                                                       "@amount_usd," +
                                                                       "@account_usd," +
                                                                       "@bill_type," +
                                                                       "@voucher_no," +
                                                                       "@settle_user," +
                                                                       "{1}" +
                                                                       "@is_export," +
                                                                       "@financial_voucher," +
                                                                       "@bill_status," +
                                                                       "@remark," +
                                                                       "@ACCOUNTS_CURRENCY," +
                                                                       "@ACCOUNTS_RATE," +
                                                                       "@ACCOUNTS_MONEY," +
                                                                       "@PREPAY_CURRENCY," +
                                                                       "@PREPAY_RATE," +
                                                                       "@PREPAY_MONEY," +
                                                                       "@AHSR_CURRENCY," +
                                                                       "@AHSR_RATE," +
                                                                       "@AHSR_MONEY," +
                                                                       "@FINANCIAL_CURRENCY," +
                                                                       "@FINANCIAL_RATE," +
                                                                       "@FINANCIAL_MONEY," +
                                                                       "@ADVANCE_CURRENCY," +
                                                                       "@ADVANCE_RATE," +
                                                                       "@ADVANCE_MONEY)", tempSettleTimeFiled, tempSettleTimeSql);

                        // Only the insert runs per settlement here.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, parms);

                    }

                    // Receipts are processed after the settlements. Each gets two updates in a
                    // fixed order, so the finish test sees the new DOAMOUNT.
                    foreach (ReceiveAmountEntity amount in recvAmountEntities)
                    {

                        SqlParameter[] parms = { 
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_DO_AMOUNT,SqlDbType.Decimal,20),   //核销金额
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_SETTLE_USER,SqlDbType.VarChar,36), //核销人
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_GID,SqlDbType.VarChar,36),         //GID
                                               };

                        // Bound to "@do_amount", which SQL_UPDATE_RECEIVE_AMOUNT adds to
                        // ISNULL(DOAMOUNT,0); a NULL starting value counts as 0.
                        parms[0].Value = amount.DoAmount;
                        parms[1].Value = amount.SettleUser;
                        parms[2].Value = amount.GID;
                        // Also stamps SETTLETIME with the server's GETDATE() and records the
                        // settling user on the receipt row.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_RECEIVE_AMOUNT, parms);

                        SqlParameter[] parms1 = { 
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_GID,SqlDbType.VarChar,36),         //GID
                                               };
                        parms1[0].Value = amount.GID;
                        // Recomputes ISFINISH from the totals updated just above in the same
                        // transaction.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_RECEIVE_AMOUNT_FINISH, parms1);
                    }

                    // One verification record per entity, linking a bill number to a receipt ID
                    // and user; SETTLETIME comes from GETDATE() in the SQL.
                    foreach (VerificationEntity verification in verificationEntities)
                    {//插入核销记录表

                        SqlParameter[] parms = { 
                                                    new SqlParameter(PARM_VERIFICATION_GID,SqlDbType.VarChar,36),           //GID
                                                    new SqlParameter(PARM_VERIFICATION_BILL_NO,SqlDbType.VarChar,20),       //账单号
                                                    new SqlParameter(PARM_VERIFICATION_RECV_AMOUNT_ID,SqlDbType.VarChar,36),//收款认领ID
                                                    new SqlParameter(PARM_VERIFICATION_SETTLE_USER,SqlDbType.VarChar,36),   //核销人
                                               };

                        // The entity supplies the GID, so duplicate GIDs in the list would produce
                        // duplicate inserts, with the outcome set by the table's keys.
                        parms[0].Value = verification.GID;
                        parms[1].Value = verification.BillNO;
                        parms[2].Value = verification.RecvAmountGID;
                        parms[3].Value = verification.SettleUser;

                        // SQL_INSERT_CH_FEE_VERIFICATION takes four bound values; the time is not
                        // a parameter.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_CH_FEE_VERIFICATION, parms);
                    }

                    // Commits lines, fee updates, copies, settlements, receipt updates and
                    // verification records together.
                    tran.Commit();
                    ret = 1;
                }
                catch (Exception ex)
                {
                    // Never returned; the rethrow below ends the method.
                    ret = -1;
                    // Rolls back every statement of this call.
                    tran.Rollback();
                    ret = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either commit or rollback.
                    SqlHelper.CloseConnection();
                }
            }

            // Only 1 reaches the caller.
            return ret;
        }

        /// <summary>
        /// 发票结算设置已核销
        /// </summary>
        /// <param name="tempFeeDoEntities"></param>
        /// <param name="tempFeeSettlementEntities"></param>
        /// <param name="tempInvoicID"></param>
        /// <returns></returns>
        public int SettleInvoice(IList<FeeDoEntity> tempFeeDoEntities, IList<FeeSettlementEntity> tempFeeSettlementEntities, string tempInvoicID, string tempInvoiceNum)
        {
            // Settles bill lines under an invoice. Each line gets a ch_fee_do row carrying its
            // invoice settlement number, and the fee update records the invoice number in
            // CHEQUENUM. Settlements are then inserted, and finally ISNEEDFEE on the invoice row
            // is set to 1, all in one transaction.
            int ret = 0;

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Each line follows the same order as the other writers: insert the row, then
                    // update its fee through that row's GID.
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {//循环执行要结算的DebitMemo,CreditMemo的插入

                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),                 //GID
                            new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20),             //账单号
                            new SqlParameter(PARM_FEE_DO_BSNO,SqlDbType.VarChar,100),               //BSNO
                            new SqlParameter(PARM_FEE_DO_MBL_NO,SqlDbType.VarChar,30),              //MBL_NO
                            new SqlParameter(PARM_FEE_DO_HBL_NO,SqlDbType.VarChar,30),              //NBL_NO
                            new SqlParameter(PARM_FEE_DO_CUSTOMER_NAME,SqlDbType.VarChar,20),       //客户名称
                            new SqlParameter(PARM_FEE_DO_BSTYPE,SqlDbType.Int),                     //BS类型
                            new SqlParameter(PARM_FEE_DO_FEE_ID,SqlDbType.VarChar,36),              //费用ID
                            new SqlParameter(PARM_FEE_DO_FEE_NAME,SqlDbType.VarChar,100),           //费用名称
                            new SqlParameter(PARM_FEE_DO_CURRENCY,SqlDbType.VarChar,20),            //货币
                            new SqlParameter(PARM_FEE_DO_AMOUNT,SqlDbType.Decimal,40),              //金额
                            new SqlParameter(PARM_FEE_DO_DO_AMOUNT,SqlDbType.Decimal,40),           //核销金额
                            new SqlParameter(PARM_FEE_DO_FEE_TYPE,SqlDbType.Int),                   //费用类型
                            new SqlParameter(PARM_FEE_DO_CATEGORY,SqlDbType.Int),                   //付款/ 请款
                            new SqlParameter(PARM_FEE_DO_BILL_STATUS,SqlDbType.Int),                //账单状态
                            new SqlParameter(PARM_FEE_DO_REMARK,SqlDbType.VarChar,100),             //备注
                            new SqlParameter(PARM_FEE_DO_INVOICE_SETTLE_NO,SqlDbType.VarChar,20)    //发票结算编号
                        };

                        parms[0].Value = feeDo.GID;
                        parms[1].Value = feeDo.BillNO;
                        parms[2].Value = feeDo.BSNO;
                        parms[3].Value = feeDo.MBLNO;
                        parms[4].Value = feeDo.HBLNO;
                        parms[5].Value = feeDo.CustomerName;
                        parms[6].Value = feeDo.BSType;
                        parms[7].Value = feeDo.FeeID;
                        parms[8].Value = feeDo.FeeName;
                        parms[9].Value = feeDo.Currency;
                        // The original amount doubles as the stored AMOUNT and the settlement
                        // increment.
                        parms[10].Value = feeDo.OriginalFeeCSTL;//原始金额
                        parms[11].Value = feeDo.DoAmount;
                        parms[12].Value = feeDo.FeeType;
                        parms[13].Value = feeDo.Category;
                        parms[14].Value = feeDo.BillStatus;
                        parms[15].Value = feeDo.Remark;
                        // Unlike the receipt paths, the entity's own invoice settlement number is
                        // stored.
                        parms[16].Value = feeDo.InvoiceSettleNO;


                        // The fee update below depends on this row existing first.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO, parms);

                        SqlParameter[] parms1 = { 
                                                    new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),             //GID
                                                    new SqlParameter(PARM_FEE_SETTLEMENT,SqlDbType.Decimal,20),         //本次核销金额
                                                    new SqlParameter(PARM_FEE_CHEQUE_NUM,SqlDbType.VarChar,200)         //核销提收(付)
                                           };
                        parms1[0].Value = feeDo.GID;
                        parms1[1].Value = feeDo.OriginalFeeCSTL;
                        // The invoice number replaces CHEQUENUM on every fee touched, instead of a
                        // cheque number from the settlement list. This path therefore does not
                        // need tempFeeSettlementEntities to be non-empty.
                        parms1[2].Value = tempInvoiceNum;

                        // Uses the same status rule as the other writers: 9 when this amount
                        // completes the fee total, otherwise 8.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE, parms1);
                    }

                    // Settlement rows are inserted after all lines; no SetCurr call follows them
                    // here.
                    foreach (FeeSettlementEntity feeSettlement in tempFeeSettlementEntities)
                    {//插入结算信息
                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_SETTLEMENT_GID,SqlDbType.VarChar,36),                   //GID
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_NO,SqlDbType.VarChar,20),               //账单号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_MODE,SqlDbType.Int),                  //结算方式
                            new SqlParameter(PARM_FEE_SETTLEMENT_CUSTOMER_NAME,SqlDbType.VarChar,20),         //客户名称
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_TYPE,SqlDbType.Int),                  //结算类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_RMB,SqlDbType.Decimal,20),            //金额人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_RMB,SqlDbType.VarChar,36),           //账户名称人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_RATE,SqlDbType.Decimal,20),                  //汇率
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_USD,SqlDbType.Decimal,20),            //金额美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_USD,SqlDbType.VarChar,36),           //账户名称美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_TYPE,SqlDbType.Int),                    //单据类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_VOUCHER_NO,SqlDbType.VarChar,50),            //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_USER,SqlDbType.VarChar,36),           //结算人
                            new SqlParameter(PARM_FEE_SETTLEMENT_IS_EXPORT,SqlDbType.Bit),                    //是否已导出
                            new SqlParameter(PARM_FEE_SETTLEMENT_FINANCIAL_VOUCHER,SqlDbType.VarChar,50),     //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_STATUS,SqlDbType.Int),                  //账单状态
                            new SqlParameter(PARM_FEE_SETTLEMENT_REMARK,SqlDbType.VarChar,100),               //备注
                            new SqlParameter("@ACCOUNTS_CURRENCY",SqlDbType.VarChar,20),                      //应收单币
                            new SqlParameter("@ACCOUNTS_RATE",SqlDbType.Decimal,9),                           //应收汇率
                            new SqlParameter("@ACCOUNTS_MONEY",SqlDbType.Decimal,9),                          //应收人民币
                            new SqlParameter("@PREPAY_CURRENCY",SqlDbType.VarChar,20),                        //预收币种
                            new SqlParameter("@PREPAY_RATE",SqlDbType.Decimal,9),                             //预收汇率
                            new SqlParameter("@PREPAY_MONEY",SqlDbType.Decimal,9),                            //预收转入金额
                            new SqlParameter("@AHSR_CURRENCY",SqlDbType.VarChar,20),                          //其他收入币种
                            new SqlParameter("@AHSR_RATE",SqlDbType.Decimal,9),                               //其他收入汇率
                            new SqlParameter("@AHSR_MONEY",SqlDbType.Decimal,9),                              //其他收入人民币
                            new SqlParameter("@FINANCIAL_CURRENCY",SqlDbType.VarChar,20),                     //财务费用币种
                            new SqlParameter("@FINANCIAL_RATE",SqlDbType.Decimal,9),                          //财务费用汇率
                            new SqlParameter("@FINANCIAL_MONEY",SqlDbType.Decimal,9),                         //财务费用
                            new SqlParameter("@ADVANCE_CURRENCY",SqlDbType.VarChar,20),                       //抹平差额币种
                            new SqlParameter("@ADVANCE_RATE",SqlDbType.Decimal,9),                            //抹平差额汇率
                            new SqlParameter("@ADVANCE_MONEY",SqlDbType.Decimal,9)                            //抹平差额
                        };

                        parms[0].Value = feeSettlement.GID;               //GID
                        parms[1].Value = feeSettlement.BillNO;            //账单号
                        parms[2].Value = feeSettlement.SettleMode;        //结算方式
                        parms[3].Value = feeSettlement.CustomerName;      //客户名称
                        parms[4].Value = feeSettlement.SettleType;              //结算类型
                        parms[5].Value = feeSettlement.AmountRMB;               //金额人民币
                        parms[6].Value = feeSettlement.AccountRMB;              //账户名称人民币
                        parms[7].Value = feeSettlement.Rate;                    //汇率
                        parms[8].Value = feeSettlement.AmountUSD;               //金额美金
                        parms[9].Value = feeSettlement.AccountUSD;              //账户名称美金
                        parms[10].Value = feeSettlement.BillType;               //单据类型
                        parms[11].Value = feeSettlement.VoucherNO;              //收款凭证号
                        parms[12].Value = feeSettlement.SettleUser;             //结算人
                        parms[13].Value = feeSettlement.IsExport;               //是否已导出、
                        parms[14].Value = feeSettlement.FinancialVoucher;       //收款凭证号
                        parms[15].Value = feeSettlement.BillStatus;             //账单状态
                        parms[16].Value = feeSettlement.Remark;                 //备注
                        parms[17].Value = feeSettlement.ACCOUNTS_CURRENCY;      //应收单币
                        parms[18].Value = feeSettlement.ACCOUNTS_RATE;          //应收汇率
                        parms[19].Value = feeSettlement.ACCOUNTS_MONEY;         //应收人民币
                        parms[20].Value = feeSettlement.PREPAY_CURRENCY;        //预收币种
                        parms[21].Value = feeSettlement.PREPAY_RATE;            //预收汇率
                        parms[22].Value = feeSettlement.PREPAY_MONEY;           //预收转入金额
                        parms[23].Value = feeSettlement.AHSR_CURRENCY;          //其他收入币种
                        parms[24].Value = feeSettlement.AHSR_RATE;              //其他收入汇率
                        parms[25].Value = feeSettlement.AHSR_MONEY;             //其他收入人民币
                        parms[26].Value = feeSettlement.FINANCIAL_CURRENCY;     //财务费用币种
                        parms[27].Value = feeSettlement.FINANCIAL_RATE;         //财务费用汇率
                        parms[28].Value = feeSettlement.FINANCIAL_MONEY;        //财务费用
                        parms[29].Value = feeSettlement.ADVANCE_CURRENCY;       //抹平差额币种
                        parms[30].Value = feeSettlement.ADVANCE_RATE;           //抹平差额汇率
                        parms[31].Value = feeSettlement.ADVANCE_MONEY;          //抹平差额

                        // Server time is used when SettleTime's text contains "0001"; otherwise
                        // its text is quoted into the SQL.
                        string tempSettleTimeSql = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "getdate()," : "'" + feeSettlement.SettleTime.ToString() + "',";
                        string tempSettleTimeFiled = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "SETTLETIME," : "SETTLETIME,";

                        string sql = string.Format("INSERT INTO ch_fee_settlement(" +
                                                                       "GID," +
                                                                       "BILLNO," +
                                                                       "BILLDATE," +
                                                                       "SETTLEMODE," +
                                                                       "CUSTOMERNAME," +
                                                                       "SETTLETYPE," +
                                                                       "AMOUNTRMB," +
                                                                       "ACCOUNTRMB," +
                                                                       "RATE," +
                                                                       "AMOUNTUSD," +
                                                                       "ACCOUNTUSD," +
                                                                       "BILLTYPE," +
                                                                       "VOUCHERNO," +
                                                                       "SETTLEUSER," +
                                                                       "{0}" +
                                                                       "ISEXPORT," +
                                                                       "FINANCIALVOUCHER," +
                                                                       "BILLSTATUS," +
                                                                       "REMARK," +
                                                                       "ACCOUNTS_CURRENCY," +
                                                                       "ACCOUNTS_RATE," +
                                                                       "ACCOUNTS_MONEY," +
                                                                       "PREPAY_CURRENCY," +
                                                                       "PREPAY_RATE," +
                                                                       "PREPAY_MONEY," +
                                                                       "AHSR_CURRENCY," +
                                                                       "AHSR_RATE," +
                                                                       "AHSR_MONEY," +
                                                                       "FINANCIAL_CURRENCY," +
                                                                       "FINANCIAL_RATE," +
                                                                       "FINANCIAL_MONEY," +
                                                                       "ADVANCE_CURRENCY," +
                                                                       "ADVANCE_RATE," +
                                                                       "ADVANCE_MONEY) VALUES(" +
                                                                       "@gid," +
                                                                       "@bill_no," +
                                                                       "GETDATE()," +
                                                                       "@settle_mode," +
                                                                       "@customer_name," +
                                                                       "@settle_type," +
                                                                       "@amount_rmb," +
                                                                       "@account_rmb," +
                                                                       "@rate," +
                                                                       "@amount_usd," +
                                                                       "@account_usd," +
                                                                       "@bill_type," +
                                                                       "@voucher_no," +
                                                                       "@settle_user," +
                                                                       "{1}" +
                                                                       "@is_export," +
                                                                       "@financial_voucher," +
                                                                       "@bill_status," +
                                                                       "@remark," +
                                                                       "@ACCOUNTS_CURRENCY," +
                                                                       "@ACCOUNTS_RATE," +
                                                                       "@ACCOUNTS_MONEY," +
                                                                       "@PREPAY_CURRENCY," +
                                                                       "@PREPAY_RATE," +
                                                                       "@PREPAY_MONEY," +
                                                                       "@AHSR_CURRENCY," +
                                                                       "@AHSR_RATE," +
                                                                       "@AHSR_MONEY," +
                                                                       "@FINANCIAL_CURRENCY," +
                                                                       "@FINANCIAL_RATE," +
                                                                       "@FINANCIAL_MONEY," +
                                                                       "@ADVANCE_CURRENCY," +
                                                                       "@ADVANCE_RATE," +
                                                                       "@ADVANCE_MONEY)", tempSettleTimeFiled, tempSettleTimeSql);

                        // Inserts one settlement row within the invoice transaction.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, parms);

                    }

                    // The invoice flag update runs once, after all lines and settlements, so it is
                    // only committed together with them.
                    SqlParameter[] parms0 = 
                        { 
                         new SqlParameter(PARM_INVOICE_GID,SqlDbType.VarChar,36),               //GID
                         new SqlParameter(PARM_INVOICE_IS_NEED_FEE,SqlDbType.Bit),              //已计提费用
                        };

                    parms0[0].Value = tempInvoicID;
                    // Always 1, sent as a bit.
                    parms0[1].Value = 1;

                    // Updates only the invoice whose GID is tempInvoicID. If no row matches,
                    // nothing changes and no error is raised, so the commit still happens.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_INVOICE, parms0);

                    // Commits lines, fee updates, settlements and the invoice flag together.
                    tran.Commit();
                    ret = 1;
                }
                catch (Exception ex)
                {
                    // These values are overwritten before the rethrow and never returned.
                    ret = -1;
                    // A failure anywhere leaves the invoice flag and all inserts as they were
                    // before the call.
                    tran.Rollback();
                    ret = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on both commit and rollback paths.
                    SqlHelper.CloseConnection();
                }
            }

            // Returns 1 after a successful commit.
            return ret;
        }

        /// <summary>
        /// 发票结算设置已核销
        /// </summary>
        /// <param name="tempFeeDoEntities"></param>
        /// <param name="tempFeeSettlementEntities"></param>
        /// <param name="tempInvoicID"></param>
        /// <returns></returns>
        public int SettleInvoiceForRecvAmount(
                        IList<FeeDoEntity> tempFeeDoEntities, IList<FeeSettlementEntity> tempFeeSettlementEntities, 
                        string tempInvoicID, string tempInvoiceNum,
                        IList<ReceiveAmountEntity> recviveAmountEntities, IList<VerificationEntity> verificationEntities)
        {
            // Combines SettleInvoice with the receipt steps of DoVerifyRecvAmountByRecvSettle in
            // one transaction. It inserts lines with invoice numbers, updates fees with the
            // invoice number and copies each line under the verification bill number. It then
            // inserts settlements, sets the invoice's ISNEEDFEE flag, raises receipt DOAMOUNT and
            // ISFINISH, and records verifications.
            int ret = 0;

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Per line: insert the row, update the fee through it, then insert the copy,
                    // in that order.
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {//循环执行要结算的DebitMemo,CreditMemo的插入

                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),                 //GID
                            new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20),             //账单号
                            new SqlParameter(PARM_FEE_DO_BSNO,SqlDbType.VarChar,100),               //BSNO
                            new SqlParameter(PARM_FEE_DO_MBL_NO,SqlDbType.VarChar,30),              //MBL_NO
                            new SqlParameter(PARM_FEE_DO_HBL_NO,SqlDbType.VarChar,30),              //NBL_NO
                            new SqlParameter(PARM_FEE_DO_CUSTOMER_NAME,SqlDbType.VarChar,20),       //客户名称
                            new SqlParameter(PARM_FEE_DO_BSTYPE,SqlDbType.Int),                     //BS类型
                            new SqlParameter(PARM_FEE_DO_FEE_ID,SqlDbType.VarChar,36),              //费用ID
                            new SqlParameter(PARM_FEE_DO_FEE_NAME,SqlDbType.VarChar,100),           //费用名称
                            new SqlParameter(PARM_FEE_DO_CURRENCY,SqlDbType.VarChar,20),            //货币
                            new SqlParameter(PARM_FEE_DO_AMOUNT,SqlDbType.Decimal,40),              //金额
                            new SqlParameter(PARM_FEE_DO_DO_AMOUNT,SqlDbType.Decimal,40),           //核销金额
                            new SqlParameter(PARM_FEE_DO_FEE_TYPE,SqlDbType.Int),                   //费用类型
                            new SqlParameter(PARM_FEE_DO_CATEGORY,SqlDbType.Int),                   //付款/ 请款
                            new SqlParameter(PARM_FEE_DO_BILL_STATUS,SqlDbType.Int),                //账单状态
                            new SqlParameter(PARM_FEE_DO_REMARK,SqlDbType.VarChar,100),             //备注
                            new SqlParameter(PARM_FEE_DO_INVOICE_SETTLE_NO,SqlDbType.VarChar,20)    //发票结算编号
                        };

                        parms[0].Value = feeDo.GID;
                        parms[1].Value = feeDo.BillNO;
                        parms[2].Value = feeDo.BSNO;
                        parms[3].Value = feeDo.MBLNO;
                        parms[4].Value = feeDo.HBLNO;
                        parms[5].Value = feeDo.CustomerName;
                        parms[6].Value = feeDo.BSType;
                        parms[7].Value = feeDo.FeeID;
                        parms[8].Value = feeDo.FeeName;
                        parms[9].Value = feeDo.Currency;
                        parms[10].Value = feeDo.OriginalFeeCSTL;//原始金额
                        parms[11].Value = feeDo.DoAmount;
                        parms[12].Value = feeDo.FeeType;
                        parms[13].Value = feeDo.Category;
                        parms[14].Value = feeDo.BillStatus;
                        parms[15].Value = feeDo.Remark;
                        // The invoice settlement number from the entity is kept on both the
                        // original row and its copy.
                        parms[16].Value = feeDo.InvoiceSettleNO;

                        // Must come before SQL_UPDATE_FEE, which joins on this row's GID.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO, parms);

                        SqlParameter[] parms1 = { 
                                                    new SqlParameter(PARM_FEE_DO_GID,SqlDbType.VarChar,36),             //GID
                                                    new SqlParameter(PARM_FEE_SETTLEMENT,SqlDbType.Decimal,20),         //本次核销金额
                                                    new SqlParameter(PARM_FEE_CHEQUE_NUM,SqlDbType.VarChar,200)         //核销提收(付)
                                           };
                        parms1[0].Value = feeDo.GID;
                        parms1[1].Value = feeDo.OriginalFeeCSTL;
                        // CHEQUENUM receives the invoice number for every fee in the batch.
                        parms1[2].Value = tempInvoiceNum;
                        // Updates the fee found through the first row. The copy inserted next has
                        // a different GID, so this update never matches it.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE, parms1);


                        // Reuses the filled parameter set with a new GUID; all other columns
                        // repeat the original row.
                        parms[0].Value = System.Guid.NewGuid().ToString();
                        // Files the copy under the first verification entity's bill number; an
                        // empty verification list throws here when lines are present.
                        parms[1].Value = verificationEntities[0].BillNO;
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO, parms);
                    }

                    // Settlement rows follow all line work, with the same column layout as the
                    // other writers.
                    foreach (FeeSettlementEntity feeSettlement in tempFeeSettlementEntities)
                    {//插入结算信息
                        SqlParameter[] parms = 
                        { 
                            new SqlParameter(PARM_FEE_SETTLEMENT_GID,SqlDbType.VarChar,36),                   //GID
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_NO,SqlDbType.VarChar,20),               //账单号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_MODE,SqlDbType.Int),                  //结算方式
                            new SqlParameter(PARM_FEE_SETTLEMENT_CUSTOMER_NAME,SqlDbType.VarChar,20),         //客户名称
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_TYPE,SqlDbType.Int),                  //结算类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_RMB,SqlDbType.Decimal,20),            //金额人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_RMB,SqlDbType.VarChar,36),           //账户名称人民币
                            new SqlParameter(PARM_FEE_SETTLEMENT_RATE,SqlDbType.Decimal,20),                  //汇率
                            new SqlParameter(PARM_FEE_SETTLEMENT_AMOUNT_USD,SqlDbType.Decimal,20),            //金额美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_ACCOUNT_USD,SqlDbType.VarChar,36),           //账户名称美金
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_TYPE,SqlDbType.Int),                    //单据类型
                            new SqlParameter(PARM_FEE_SETTLEMENT_VOUCHER_NO,SqlDbType.VarChar,50),            //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_SETTLE_USER,SqlDbType.VarChar,36),           //结算人
                            new SqlParameter(PARM_FEE_SETTLEMENT_IS_EXPORT,SqlDbType.Bit),                    //是否已导出
                            new SqlParameter(PARM_FEE_SETTLEMENT_FINANCIAL_VOUCHER,SqlDbType.VarChar,50),     //收款凭证号
                            new SqlParameter(PARM_FEE_SETTLEMENT_BILL_STATUS,SqlDbType.Int),                  //账单状态
                            new SqlParameter(PARM_FEE_SETTLEMENT_REMARK,SqlDbType.VarChar,100),               //备注
                            new SqlParameter("@ACCOUNTS_CURRENCY",SqlDbType.VarChar,20),                      //应收单币
                            new SqlParameter("@ACCOUNTS_RATE",SqlDbType.Decimal,9),                           //应收汇率
                            new SqlParameter("@ACCOUNTS_MONEY",SqlDbType.Decimal,9),                          //应收人民币
                            new SqlParameter("@PREPAY_CURRENCY",SqlDbType.VarChar,20),                        //预收币种
                            new SqlParameter("@PREPAY_RATE",SqlDbType.Decimal,9),                             //预收汇率
                            new SqlParameter("@PREPAY_MONEY",SqlDbType.Decimal,9),                            //预收转入金额
                            new SqlParameter("@AHSR_CURRENCY",SqlDbType.VarChar,20),                          //其他收入币种
                            new SqlParameter("@AHSR_RATE",SqlDbType.Decimal,9),                               //其他收入汇率
                            new SqlParameter("@AHSR_MONEY",SqlDbType.Decimal,9),                              //其他收入人民币
                            new SqlParameter("@FINANCIAL_CURRENCY",SqlDbType.VarChar,20),                     //财务费用币种
                            new SqlParameter("@FINANCIAL_RATE",SqlDbType.Decimal,9),                          //财务费用汇率
                            new SqlParameter("@FINANCIAL_MONEY",SqlDbType.Decimal,9),                         //财务费用
                            new SqlParameter("@ADVANCE_CURRENCY",SqlDbType.VarChar,20),                       //抹平差额币种
                            new SqlParameter("@ADVANCE_RATE",SqlDbType.Decimal,9),                            //抹平差额汇率
                            new SqlParameter("@ADVANCE_MONEY",SqlDbType.Decimal,9)                            //抹平差额
                        };

                        parms[0].Value = feeSettlement.GID;               //GID
                        parms[1].Value = feeSettlement.BillNO;            //账单号
                        parms[2].Value = feeSettlement.SettleMode;        //结算方式
                        parms[3].Value = feeSettlement.CustomerName;      //客户名称
                        parms[4].Value = feeSettlement.SettleType;              //结算类型
                        parms[5].Value = feeSettlement.AmountRMB;               //金额人民币
                        parms[6].Value = feeSettlement.AccountRMB;              //账户名称人民币
                        parms[7].Value = feeSettlement.Rate;                    //汇率
                        parms[8].Value = feeSettlement.AmountUSD;               //金额美金
                        parms[9].Value = feeSettlement.AccountUSD;              //账户名称美金
                        parms[10].Value = feeSettlement.BillType;               //单据类型
                        parms[11].Value = feeSettlement.VoucherNO;              //收款凭证号
                        parms[12].Value = feeSettlement.SettleUser;             //结算人
                        parms[13].Value = feeSettlement.IsExport;               //是否已导出、
                        parms[14].Value = feeSettlement.FinancialVoucher;       //收款凭证号
                        parms[15].Value = feeSettlement.BillStatus;             //账单状态
                        parms[16].Value = feeSettlement.Remark;                 //备注
                        parms[17].Value = feeSettlement.ACCOUNTS_CURRENCY;      //应收单币
                        parms[18].Value = feeSettlement.ACCOUNTS_RATE;          //应收汇率
                        parms[19].Value = feeSettlement.ACCOUNTS_MONEY;         //应收人民币
                        parms[20].Value = feeSettlement.PREPAY_CURRENCY;        //预收币种
                        parms[21].Value = feeSettlement.PREPAY_RATE;            //预收汇率
                        parms[22].Value = feeSettlement.PREPAY_MONEY;           //预收转入金额
                        parms[23].Value = feeSettlement.AHSR_CURRENCY;          //其他收入币种
                        parms[24].Value = feeSettlement.AHSR_RATE;              //其他收入汇率
                        parms[25].Value = feeSettlement.AHSR_MONEY;             //其他收入人民币
                        parms[26].Value = feeSettlement.FINANCIAL_CURRENCY;     //财务费用币种
                        parms[27].Value = feeSettlement.FINANCIAL_RATE;         //财务费用汇率
                        parms[28].Value = feeSettlement.FINANCIAL_MONEY;        //财务费用
                        parms[29].Value = feeSettlement.ADVANCE_CURRENCY;       //抹平差额币种
                        parms[30].Value = feeSettlement.ADVANCE_RATE;           //抹平差额汇率
                        parms[31].Value = feeSettlement.ADVANCE_MONEY;          //抹平差额

                        // Settle time comes from the server clock for an unset value, otherwise
                        // from the entity's formatted text.
                        string tempSettleTimeSql = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "getdate()," : "'" + feeSettlement.SettleTime.ToString() + "',";
                        string tempSettleTimeFiled = feeSettlement.SettleTime.ToString().IndexOf("0001") > -1 ? "SETTLETIME," : "SETTLETIME,";

                        string sql = string.Format("INSERT INTO ch_fee_settlement(" +
                                                                       "GID," +
                                                                       "BILLNO," +
                                                                       "BILLDATE," +
                                                                       "SETTLEMODE," +
                                                                       "CUSTOMERNAME," +
                                                                       "SETTLETYPE," +
                                                                       "AMOUNTRMB," +
                                                                       "ACCOUNTRMB," +
                                                                       "RATE," +
                                                                       "AMOUNTUSD," +
                                                                       "ACCOUNTUSD," +
                                                                       "BILLTYPE," +
                                                                       "VOUCHERNO," +
                                                                       "SETTLEUSER," +
                                                                       "{0}" +
                                                                       "ISEXPORT," +
                                                                       "FINANCIALVOUCHER," +
                                                                       "BILLSTATUS," +
                                                                       "REMARK," +
                                                                       "ACCOUNTS_CURRENCY," +
                                                                       "ACCOUNTS_RATE," +
                                                                       "ACCOUNTS_MONEY," +
                                                                       "PREPAY_CURRENCY," +
                                                                       "PREPAY_RATE," +
                                                                       "PREPAY_MONEY," +
                                                                       "AHSR_CURRENCY," +
                                                                       "AHSR_RATE," +
                                                                       "AHSR_MONEY," +
                                                                       "FINANCIAL_CURRENCY," +
                                                                       "FINANCIAL_RATE," +
                                                                       "FINANCIAL_MONEY," +
                                                                       "ADVANCE_CURRENCY," +
                                                                       "ADVANCE_RATE," +
                                                                       "ADVANCE_MONEY) VALUES(" +
                                                                       "@gid," +
                                                                       "@bill_no," +
                                                                       "GETDATE()," +
                                                                       "@settle_mode," +
                                                                       "@customer_name," +
                                                                       "@settle_type," +
                                                                       "@amount_rmb," +
                                                                       "@account_rmb," +
                                                                       "@rate," +
                                                                       "@amount_usd," +
                                                                       "@account_usd," +
                                                                       "@bill_type," +
                                                                       "@voucher_no," +
                                                                       "@settle_user," +
                                                                       "{1}" +
                                                                       "@is_export," +
                                                                       "@financial_voucher," +
                                                                       "@bill_status," +
                                                                       "@remark," +
                                                                       "@ACCOUNTS_CURRENCY," +
                                                                       "@ACCOUNTS_RATE," +
                                                                       "@ACCOUNTS_MONEY," +
                                                                       "@PREPAY_CURRENCY," +
                                                                       "@PREPAY_RATE," +
                                                                       "@PREPAY_MONEY," +
                                                                       "@AHSR_CURRENCY," +
                                                                       "@AHSR_RATE," +
                                                                       "@AHSR_MONEY," +
                                                                       "@FINANCIAL_CURRENCY," +
                                                                       "@FINANCIAL_RATE," +
                                                                       "@FINANCIAL_MONEY," +
                                                                       "@ADVANCE_CURRENCY," +
                                                                       "@ADVANCE_RATE," +
                                                                       "@ADVANCE_MONEY)", tempSettleTimeFiled, tempSettleTimeSql);

                        // One settlement insert per entity; no SetCurr call on this path.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, parms);

                    }

                    // The invoice is flagged once, after lines and settlements and before the
                    // receipt updates.
                    SqlParameter[] parms0 = 
                        { 
                         new SqlParameter(PARM_INVOICE_GID,SqlDbType.VarChar,36),               //GID
                         new SqlParameter(PARM_INVOICE_IS_NEED_FEE,SqlDbType.Bit),              //已计提费用
                        };

                    parms0[0].Value = tempInvoicID;
                    parms0[1].Value = 1;

                    // A GID that matches no invoice updates zero rows without error.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_INVOICE, parms0);


                    // Each receipt's applied amount is raised before its finish flag is
                    // recomputed, so the flag reflects this call's amount.
                    foreach (ReceiveAmountEntity amount in recviveAmountEntities)
                    {

                        SqlParameter[] parms = { 
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_DO_AMOUNT,SqlDbType.Decimal,20),   //核销金额
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_SETTLE_USER,SqlDbType.VarChar,36), //核销人
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_GID,SqlDbType.VarChar,36),         //GID
                                               };

                        // Added to the receipt's existing DOAMOUNT, with NULL counted as 0.
                        parms[0].Value = amount.DoAmount;
                        parms[1].Value = amount.SettleUser;
                        parms[2].Value = amount.GID;
                        // Also records the settling user and the server time on the receipt.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_RECEIVE_AMOUNT, parms);

                        SqlParameter[] parms1 = { 
                                                 new SqlParameter(PARM_RECEIVE_AMOUNT_GID,SqlDbType.VarChar,36),         //GID
                                               };
                        parms1[0].Value = amount.GID;
                        // ISFINISH becomes 1 only when DOAMOUNT now exactly equals RECVAMOUNT.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_RECEIVE_AMOUNT_FINISH, parms1);
                    }

                    // Writes one verification record per entity; the server supplies SETTLETIME.
                    foreach (VerificationEntity verification in verificationEntities)
                    {//插入核销记录表

                        SqlParameter[] parms = { 
                                                    new SqlParameter(PARM_VERIFICATION_GID,SqlDbType.VarChar,36),           //GID
                                                    new SqlParameter(PARM_VERIFICATION_BILL_NO,SqlDbType.VarChar,20),       //账单号
                                                    new SqlParameter(PARM_VERIFICATION_RECV_AMOUNT_ID,SqlDbType.VarChar,36),//收款认领ID
                                                    new SqlParameter(PARM_VERIFICATION_SETTLE_USER,SqlDbType.VarChar,36),   //核销人
                                               };

                        parms[0].Value = verification.GID;
                        parms[1].Value = verification.BillNO;
                        parms[2].Value = verification.RecvAmountGID;
                        parms[3].Value = verification.SettleUser;

                        // Each record links a bill number, a receipt ID and a user.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_CH_FEE_VERIFICATION, parms);
                    }

                    // Commits every step of the call as one unit.
                    tran.Commit();
                    ret = 1;
                }
                catch (Exception ex)
                {
                    // Overwritten and then discarded by the rethrow.
                    ret = -1;
                    tran.Rollback();
                    ret = -2;
                    throw ex;
                }
                finally
                {
                    // Runs whether the transaction committed or rolled back.
                    SqlHelper.CloseConnection();
                }
            }

            // Only the success value 1 is ever returned.
            return ret;
        }
    }
}
