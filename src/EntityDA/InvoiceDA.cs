/*
 * Records invoices in ch_fee_invoice and keeps the fee amounts in ch_fee in step with them. Each
 * issuing method opens one transaction and calls InsertInvoice first, which fills in the invoice's
 * GID and BillNO. It then writes one ch_fee_do line per fee under that BillNO and raises the fee's
 * amounts. Voiding and deleting run ReturnInvoiced first, which reads the still-active lines and
 * subtracts the same amounts before those lines are marked or removed. All helpers take the
 * caller's SqlTransaction, so an exception rolls every step back and the public method returns -1
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:ch_fee_invoice（发票）；发票的费用明细在 ch_fee_do（BILLNO 为发票单号），
    /// 开票金额记在 ch_fee.INVOICE 和 ORDERINVSETTLEMENT，发票号记在 ch_fee.INVOICENUM；不经申请开出的也记在申请开票金额 ch_fee.ORDERINVOICE（选费用时减去的）
    /// </summary>
    public class InvoiceDA
    {
        /// <summary>
        /// EXCHANGERATE is selected twice, the second time as Rate, and PRINTCAPITAL comes back
        /// under the name PrintCaptial, so the result also carries columns under those names; the
        /// trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string SQL_SELECT_INVOICE = "SELECT GID,INVOICENO,BILLNO,CUSTOMERNAME,INVOICECUSTNAME,INVOICEMAKETIME,BANK,ACCOUNT,BSNO,VESSELVOYAGE,ETD,POL,POD,"
            + "FEEITEM,AMOUNTLIST,AMOUNT,AMOUNTCAPITAL,CURRENCY,REMARK,APPLICANT,APPLYTIME,OPERATOR,LICENSECODE,TAXCODE,INVOICETYPE,ISDELETE,DELETEOPERATOR,DELETETIME,"
            + "ISNEEDPRINT,ISNEEDFEE,MBLNO,EXCHANGERATE,EXCHANGERATE as Rate,PRINTCAPITAL as PrintCaptial,PRINTAMOUNT,PRINTTITLE,COMPANYID FROM ch_fee_invoice ";

        /// <summary>
        /// ISDELETED is always written as 0 and CREATETIME comes from the server clock, so every
        /// new line starts active and is picked up by the ISDELETED = 0 queries in
        /// ReturnFeeAmounts.
        /// </summary>
        private const string SQL_INSERT_FEE_DO = "INSERT INTO ch_fee_do(GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,"
            + "BILLSTATUS,REMARK,INVOICESETTLENO,ISDELETED,CREATETIME,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,COMPANYID) VALUES(@gid,@bill_no,@bsno,@mbl_no,@hbl_no,@customer_name,"
            + "@bs_type,@fee_id,@fee_name,@currency,@amount,@do_amount,@fee_type,@category,@bill_status,@remark,@invoice_settle_no,0,GETDATE(),@exchange_rate,@orig_currency,"
            + "@orig_amount,@company_id)";

        /// <summary>
        /// 执行sql命令
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            // Runs the given text as it stands, on its own connection and outside any transaction.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 按GID取发票；没有时各字段为空
        /// </summary>
        public InvoiceEntity GetInvoiceByGID(string tempInvoiceID)
        {
            // A null id is sent as an empty string rather than as NULL.
            return EntityRowMapper.ReadOne<InvoiceEntity>(SQL_SELECT_INVOICE + " WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceID ?? ""));
        }

        /// <summary>
        /// 按发票单号取发票；没有时各字段为空
        /// </summary>
        public InvoiceEntity GetInvoiceByBillNO(string tempBillNO)
        {
            return EntityRowMapper.ReadOne<InvoiceEntity>(SQL_SELECT_INVOICE + " WHERE BILLNO = @bill_no", new SqlParameter("@bill_no", tempBillNO ?? ""));
        }

        /// <summary>
        /// 直接开票：发票，费用明细，费用的开票金额(INVOICE, ORDERINVSETTLEMENT)、发票号(INVOICENUM)和申请开票金额(ORDERINVOICE)
        /// </summary>
        /// <returns>1 成功，-3/-4 发票号不可用（见 InsertInvoice），-1 失败（全部回滚）</returns>
        public int InsertInvoiceDirect(InvoiceEntity tempInvoice, IList<FeeDoEntity> tempFeeDoEntities)
        {
            // One transaction covers the invoice row, the invoice-book update and every fee line,
            // so a failure on any line leaves nothing behind.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Must run before the loop: it fills tempInvoice.BillNO and GID when they are
                    // empty, and the lines below take that BillNO.
                    int made = InsertInvoice(tran, tempInvoice);
                    // -3 and -4 are returned before InsertInvoice writes anything, so the rollback
                    // only ends the transaction.
                    if (made != 1)
                    {
                        tran.Rollback();
                        return made;
                    }
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {
                        // Overwrites whatever BillNO the caller set on the line, which ties the
                        // line to this invoice.
                        feeDo.BillNO = tempInvoice.BillNO;
                        InsertFeeDo(tran, feeDo);
                        // Fees invoiced without an application also have their applied amount
                        // raised. ReturnInvoiced undoes this only for lines whose INVOICESETTLENO
                        // is empty, and InsertFeeDo stores a null InvoiceSettleNO as ''. Example:
                        // a line with DoAmount 200 raises ORDERINVOICE, INVOICE and
                        // ORDERINVSETTLEMENT of its fee by 200 each.
                        AddFeeAmount(tran, "ORDERINVOICE", feeDo.FeeID, feeDo.DoAmount);
                        AddInvoiced(tran, feeDo.FeeID, feeDo.DoAmount, tempInvoice.InvoiceNO);
                    }
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    // The exception is swallowed, so callers only see -1.
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 分客户开票（导入费用）：发票，费用明细，费用的开票金额(INVOICE, ORDERINVSETTLEMENT)、发票号(INVOICENUM)和申请开票金额(ORDERINVOICE)，一个事务内
        /// </summary>
        /// <returns>1 成功，-3/-4 发票号不可用（见 InsertInvoice），-1 失败（全部回滚）</returns>
        public int InsertImportInvoice(InvoiceEntity tempInvoice, IList<FeeDoEntity> tempFeeDoEntities)
        {
            // Runs the same sequence as InsertInvoiceDirect: the invoice first, then per line the
            // fee line, ORDERINVOICE and the invoiced amounts, all in one transaction.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int made = InsertInvoice(tran, tempInvoice);
                    if (made != 1)
                    {
                        tran.Rollback();
                        return made;
                    }
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {
                        feeDo.BillNO = tempInvoice.BillNO;
                        InsertFeeDo(tran, feeDo);
                        AddFeeAmount(tran, "ORDERINVOICE", feeDo.FeeID, feeDo.DoAmount);
                        AddInvoiced(tran, feeDo.FeeID, feeDo.DoAmount, tempInvoice.InvoiceNO);
                    }
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 按发票申请开票：发票；申请的费用明细(CATEGORY 6)复制为发票的(7)，费用加上开票金额(INVOICE, ORDERINVSETTLEMENT)、记上发票号(INVOICENUM)，申请开票金额(ORDERINVOICE)仍由申请记着；申请置为已开出(3)
        /// </summary>
        /// <returns>1 成功，-3/-4 发票号不可用（见 InsertInvoice），-1 失败（全部回滚）</returns>
        public int InsertInvoiceByApplication(InvoiceEntity tempInvoice, string tempInvoiceAppID, string tempInvoiceAppBillNO)
        {
            // The invoice, the copied lines, the fee updates and the application status change
            // commit or roll back together.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int made = InsertInvoice(tran, tempInvoice);
                    if (made != 1)
                    {
                        tran.Rollback();
                        return made;
                    }
                    // Reads the application's active lines inside the same transaction, after the
                    // invoice row is inserted. An application with no active lines still produces
                    // the invoice and the status change.
                    DataTable dt = SqlHelper.ExecuteDataset(tran, CommandType.Text,
                        "SELECT * FROM ch_fee_do WHERE BILLNO = @bill_no AND ISNULL(ISDELETED,0) = 0", new SqlParameter("@bill_no", tempInvoiceAppBillNO ?? "")).Tables[0];
                    foreach (DataRow row in dt.Rows)
                    {
                        FeeDoEntity feeDo = new FeeDoEntity();
                        // A fresh GID per copy leaves the application's own lines in place
                        // alongside the new invoice lines.
                        feeDo.GID = Guid.NewGuid().ToString();
                        feeDo.BillNO = tempInvoice.BillNO;
                        feeDo.BSNO = row["BSNO"].ToString();
                        feeDo.MBLNO = row["MBLNO"].ToString();
                        feeDo.HBLNO = row["HBLNO"].ToString();
                        feeDo.CustomerName = row["CUSTOMERNAME"].ToString();
                        feeDo.BSType = ToInt(row["BSTYPE"]);
                        feeDo.FeeID = row["FEEID"].ToString();
                        feeDo.FeeName = row["FEENAME"].ToString();
                        feeDo.Currency = row["CURRENCY"].ToString();
                        // InsertFeeDo writes OriginalFeeCSTL to both AMOUNT and ORIGAMOUNT, so the
                        // copy's ORIGAMOUNT is the source line's AMOUNT.
                        feeDo.OriginalFeeCSTL = ToDecimal(row["AMOUNT"]);
                        feeDo.DoAmount = ToDecimal(row["DOAMOUNT"]);
                        feeDo.FeeType = ToInt(row["FEETYPE"]);
                        // Category 7 marks the copy as an invoice line, while the application line
                        // it came from has 6.
                        feeDo.Category = 7;
                        feeDo.BillStatus = ToInt(row["BILLSTATUS"]);
                        feeDo.Remark = row["REMARK"].ToString();
                        // A non-empty INVOICESETTLENO makes ReturnInvoiced skip ORDERINVOICE for
                        // these lines, because the application still holds that amount.
                        feeDo.InvoiceSettleNO = tempInvoiceAppBillNO;
                        feeDo.ExchangeRate = ToDecimal(row["EXCHANGERATE"]);
                        feeDo.OrigCurrency = row["ORIGCURRENCY"].ToString();
                        feeDo.CompanyID = row["COMPANYID"].ToString();
                        InsertFeeDo(tran, feeDo);
                        // ORDERINVOICE is not raised here; only INVOICE, ORDERINVSETTLEMENT and
                        // INVOICENUM change.
                        AddInvoiced(tran, feeDo.FeeID, feeDo.DoAmount, tempInvoice.InvoiceNO);
                    }
                    // Status 3 together with INVBILLNO lets ReturnInvoiced find this application
                    // later and set it back to 1.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_invoiceapplication SET BILLSTATUS = 3, INVBILLNO = @inv_bill_no, INVOICENO = @invoice_no WHERE GID = @gid",
                        new SqlParameter("@inv_bill_no", tempInvoice.BillNO), Parm("@invoice_no", tempInvoice.InvoiceNO), new SqlParameter("@gid", tempInvoiceAppID ?? ""));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 打印发票：记为已打印
        /// </summary>
        /// <returns>改到的行数</returns>
        public int PrintInvoiceByGID(string tempInvoiceID)
        {
            // Returns 0 when no invoice has that GID.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "UPDATE ch_fee_invoice SET ISNEEDPRINT = 1 WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceID ?? ""));
        }

        /// <summary>
        /// 作废发票：发票置为作废，费用明细置为删除，退回费用的开票金额（不经申请开出的明细连同申请开票金额）和发票号，开出它的申请退回未提交(1)
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int VoidInvoiceByGID(string tempInvoiceID, string strUserID)
        {
            // Returning the amounts and flagging the invoice and its lines commit or roll back
            // together.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The BillNO is read inside the transaction, and a GID with no invoice yields
                    // an empty string.
                    string strBillNO = GetBillNO(tran, tempInvoiceID);
                    // Must come before the two updates below. ReturnInvoiced only reads lines with
                    // ISDELETED 0, so flagging the lines first would leave the fee amounts in
                    // place.
                    ReturnInvoiced(tran, strBillNO);
                    // The lines are kept but flagged, so they drop out of every ISDELETED = 0
                    // query.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_do SET ISDELETED = 1, DELETEUSER = @user, DELETETIME = GETDATE() WHERE BILLNO = @bill_no",
                        new SqlParameter("@user", strUserID ?? ""), new SqlParameter("@bill_no", strBillNO));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_invoice SET ISDELETE = 1, DELETEOPERATOR = @user, DELETETIME = GETDATE() WHERE GID = @gid",
                        new SqlParameter("@user", strUserID ?? ""), new SqlParameter("@gid", tempInvoiceID ?? ""));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 删除未打印的发票和它的费用明细，退回费用的开票金额（不经申请开出的明细连同申请开票金额）和发票号，开出它的申请退回未提交(1)
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int DeleteInvoiceByGID(string tempInvoiceID, string tempBillNO, string strUserID)
        {
            // Returning the amounts and removing the rows commit or roll back together.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Runs before the deletes because it reads the lines and the invoice row that
                    // are removed next.
                    ReturnInvoiced(tran, tempBillNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM ch_fee_do WHERE BILLNO = @bill_no", new SqlParameter("@bill_no", tempBillNO ?? ""));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM ch_fee_invoice WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceID ?? ""));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 删除只有开票明细(CATEGORY 7)的未打印发票：和 DeleteInvoiceByGID 一样删去明细，退回费用的开票金额
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int DeleteInvoiceByGID2(string tempInvoiceID, string tempBillNO, string strUserID)
        {
            // Calls DeleteInvoiceByGID with the same arguments, so the transaction and result
            // codes are the same.
            return DeleteInvoiceByGID(tempInvoiceID, tempBillNO, strUserID);
        }

        /// <returns>1 开出；-3 发票号已有未作废的发票；-4 发票册中这张发票已开出、删除或锁定（发票册中的发票开出时记为已开出）</returns>
        private static int InsertInvoice(SqlTransaction tran, InvoiceEntity invoice)
        {
            // With no invoice number, both checks and the invoice-book update are skipped, so the
            // invoice is stored without a number.
            if (!string.IsNullOrEmpty(invoice.InvoiceNO))
            {
                // Voided invoices (ISDELETE 1) are not counted by this check.
                if (Convert.ToInt32(SqlHelper.ExecuteScalar(tran, CommandType.Text, "SELECT COUNT(*) FROM ch_fee_invoice WHERE INVOICENO = @invoice_no AND ISNULL(ISDELETE,0) = 0",
                    new SqlParameter("@invoice_no", invoice.InvoiceNO))) > 0)
                    return -3;
                // Any invoice-book row for the number that is already made out, deleted or locked
                // blocks it. A number that is absent from ch_fee_invoiceitems passes.
                if (Convert.ToInt32(SqlHelper.ExecuteScalar(tran, CommandType.Text, "SELECT COUNT(*) FROM ch_fee_invoiceitems WHERE INVOICENUM = @invoice_no "
                    + "AND (ISNULL(ISMAKEOUT,0) = 1 OR ISNULL(ISDELETE,0) = 1 OR ISNULL(ISLOCK,0) = 1)", new SqlParameter("@invoice_no", invoice.InvoiceNO))) > 0)
                    return -4;
                // Marks the number as made out, so issuing it a second time returns -4.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee_invoiceitems SET ISMAKEOUT = 1 WHERE INVOICENUM = @invoice_no", new SqlParameter("@invoice_no", invoice.InvoiceNO));
            }
            // GID and BillNO are written back onto the caller's entity; the callers then use
            // BillNO for the fee lines and the application update.
            if (string.IsNullOrEmpty(invoice.GID))
                invoice.GID = Guid.NewGuid().ToString();
            if (string.IsNullOrEmpty(invoice.BillNO))
                invoice.BillNO = NewBillNO(tran, "ch_fee_invoice", "IN");
            string strSql = "INSERT INTO ch_fee_invoice(GID,INVOICENO,BILLNO,CUSTOMERNAME,INVOICECUSTNAME,INVOICEMAKETIME,BANK,ACCOUNT,BSNO,VESSELVOYAGE,ETD,POL,POD,FEEITEM,"
                + "AMOUNTLIST,AMOUNT,AMOUNTCAPITAL,CURRENCY,REMARK,APPLICANT,APPLYTIME,OPERATOR,OPERATETIME,LICENSECODE,TAXCODE,INVOICETYPE,ISDELETE,ISNEEDPRINT,ISNEEDFEE,MBLNO,"
                + "EXCHANGERATE,PRINTCAPITAL,PRINTAMOUNT,PRINTTITLE,COMPANYID) VALUES(@gid,@invoice_no,@bill_no,@customer_name,@invoice_cust_name,@invoice_make_time,@bank,@account,"
                + "@bsno,@vessel_voyage,@etd,@pol,@pod,@fee_item,@amount_list,@amount,@amount_capital,@currency,@remark,@applicant,@apply_time,@operator,GETDATE(),@license_code,"
                + "@tax_code,@invoice_type,0,@is_need_print,@is_need_fee,@mbl_no,@exchange_rate,@print_capital,@print_amount,@print_title,@company_id)";
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql,
                new SqlParameter("@gid", invoice.GID), Parm("@invoice_no", invoice.InvoiceNO), new SqlParameter("@bill_no", invoice.BillNO),
                Parm("@customer_name", invoice.CustomerName), Parm("@invoice_cust_name", invoice.InvoiceCustName),
                Parm("@invoice_make_time", invoice.InvoiceMakeTime == DateTime.MinValue ? DateTime.Now : invoice.InvoiceMakeTime),
                Parm("@bank", invoice.Bank), Parm("@account", invoice.Account), Parm("@bsno", invoice.BSNO), Parm("@vessel_voyage", invoice.VesselVoyage),
                Parm("@etd", invoice.ETD), Parm("@pol", invoice.POL), Parm("@pod", invoice.POD), Parm("@fee_item", invoice.FeeItem),
                Parm("@amount_list", invoice.AmountList), new SqlParameter("@amount", invoice.Amount), Parm("@amount_capital", invoice.AmountCapital),
                Parm("@currency", invoice.Currency), Parm("@remark", invoice.Remark), Parm("@applicant", invoice.Applicant),
                Parm("@apply_time", invoice.ApplyTime == DateTime.MinValue ? DateTime.Now : invoice.ApplyTime), Parm("@operator", invoice.Operator),
                Parm("@license_code", invoice.LicenseCode), Parm("@tax_code", invoice.TaxCode), new SqlParameter("@invoice_type", invoice.InvoiceType),
                new SqlParameter("@is_need_print", invoice.IsNeedPrint), new SqlParameter("@is_need_fee", invoice.IsNeedFee), Parm("@mbl_no", invoice.MBLNO),
                new SqlParameter("@exchange_rate", invoice.ExchangeRate), Parm("@print_capital", invoice.PrintCaptial),
                new SqlParameter("@print_amount", invoice.PrintAmount), Parm("@print_title", invoice.PrintTitle), Parm("@company_id", invoice.CompanyID));
            // Database errors surface as exceptions rather than codes, and the caller's catch
            // handles them.
            return 1;
        }

        private static string GetBillNO(SqlTransaction tran, string tempInvoiceID)
        {
            object obj = SqlHelper.ExecuteScalar(tran, CommandType.Text, "SELECT BILLNO FROM ch_fee_invoice WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceID ?? ""));
            // NULL and a missing row both give "".
            return obj == null || obj == DBNull.Value ? "" : obj.ToString();
        }

        /// <summary>
        /// 新单号：前缀+年月(yyyyMM)+三位顺序号，顺序号接着表里本月已有的最大号
        /// </summary>
        internal static string NewBillNO(SqlTransaction tran, string table, string prefix)
        {
            // The prefix and the month form the head shared by all numbers of the month. The
            // sequence starts again each month because LIKE matches only that head.
            string head = prefix + DateTime.Now.ToString("yyyyMM");
            object obj = SqlHelper.ExecuteScalar(tran, CommandType.Text,
                "SELECT MAX(BILLNO) FROM " + table + " WHERE BILLNO LIKE @head", new SqlParameter("@head", head + "%"));
            int seq = 0;
            // MAX compares strings. Example: if the largest number ends in 007, seq is 7 and the
            // new number ends in 008. An unparseable tail leaves seq at 0, which gives 001. After
            // 999 the sequence has four digits.
            if (obj != null && obj != DBNull.Value)
                int.TryParse(obj.ToString().Substring(Math.Min(head.Length, obj.ToString().Length)), out seq);
            return head + (seq + 1).ToString("000");
        }

        /// <summary>
        /// 费用明细一行
        /// </summary>
        internal static void InsertFeeDo(SqlTransaction tran, FeeDoEntity feeDo)
        {
            // An empty GID gets a new one here, but the generated value is not written back to
            // feeDo.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_DO,
                new SqlParameter("@gid", string.IsNullOrEmpty(feeDo.GID) ? Guid.NewGuid().ToString() : feeDo.GID),
                Parm("@bill_no", feeDo.BillNO), Parm("@bsno", feeDo.BSNO), Parm("@mbl_no", feeDo.MBLNO), Parm("@hbl_no", feeDo.HBLNO),
                Parm("@customer_name", feeDo.CustomerName), new SqlParameter("@bs_type", feeDo.BSType), Parm("@fee_id", feeDo.FeeID),
                Parm("@fee_name", feeDo.FeeName), Parm("@currency", feeDo.Currency), new SqlParameter("@amount", feeDo.OriginalFeeCSTL),
                new SqlParameter("@do_amount", feeDo.DoAmount), new SqlParameter("@fee_type", feeDo.FeeType), new SqlParameter("@category", feeDo.Category),
                new SqlParameter("@bill_status", feeDo.BillStatus), Parm("@remark", feeDo.Remark), Parm("@invoice_settle_no", feeDo.InvoiceSettleNO ?? ""),
                new SqlParameter("@exchange_rate", feeDo.ExchangeRate), Parm("@orig_currency", string.IsNullOrEmpty(feeDo.OrigCurrency) ? feeDo.Currency : feeDo.OrigCurrency),
                new SqlParameter("@orig_amount", feeDo.OriginalFeeCSTL), Parm("@company_id", feeDo.CompanyID));
        }

        /// <summary>
        /// 费用(ch_fee)的一个金额列加上 amount
        /// </summary>
        internal static void AddFeeAmount(SqlTransaction tran, string column, string feeID, decimal amount)
        {
            // ISNULL treats a NULL column as 0 before adding. A negative amount subtracts, which
            // is how ReturnFeeAmounts undoes earlier additions.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                "UPDATE ch_fee SET " + column + " = ISNULL(" + column + ",0) + @amount WHERE GID = @gid",
                new SqlParameter("@amount", amount), new SqlParameter("@gid", feeID ?? ""));
        }

        /// <summary>
        /// 费用开出 amount：开票金额(INVOICE)和 ORDERINVSETTLEMENT 加上 amount，记上发票号
        /// </summary>
        private static void AddInvoiced(SqlTransaction tran, string feeID, decimal amount, string invoiceNO)
        {
            // INVOICENUM is overwritten with the latest number, so a fee invoiced in parts carries
            // only the last one. A null number is stored as NULL through Parm.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                "UPDATE ch_fee SET INVOICE = ISNULL(INVOICE,0) + @amount, ORDERINVSETTLEMENT = ISNULL(ORDERINVSETTLEMENT,0) + @amount, INVOICENUM = @invoice_no WHERE GID = @gid",
                new SqlParameter("@amount", amount), Parm("@invoice_no", invoiceNO), new SqlParameter("@gid", feeID ?? ""));
        }

        /// <summary>
        /// 发票的有效明细退回：费用的 INVOICE、ORDERINVSETTLEMENT（不经申请开出的连同 ORDERINVOICE），还记着这张发票号的费用清去发票号；开出它的申请退回未提交(1)
        /// </summary>
        private static void ReturnInvoiced(SqlTransaction tran, string billNO)
        {
            // INVOICE and ORDERINVSETTLEMENT come back for every active line. ORDERINVOICE comes
            // back only for lines with an empty INVOICESETTLENO, that is, lines not copied from an
            // application.
            ReturnFeeAmounts(tran, "INVOICE", billNO);
            ReturnFeeAmounts(tran, "ORDERINVSETTLEMENT", billNO);
            ReturnFeeAmounts(tran, "ORDERINVOICE", billNO, " AND ISNULL(INVOICESETTLENO,'') = ''");
            // Clears the number only on fees that still carry this invoice's number, so a fee
            // invoiced again under another number keeps that number. When the invoice has no
            // number, the comparison matches nothing.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee SET INVOICENUM = '' WHERE INVOICENUM = (SELECT INVOICENO FROM ch_fee_invoice WHERE BILLNO = @bill_no) "
                + "AND GID IN (SELECT FEEID FROM ch_fee_do WHERE BILLNO = @bill_no AND ISNULL(ISDELETED,0) = 0)", new SqlParameter("@bill_no", billNO ?? ""));
            // Sets any application that issued this invoice back to status 1 and unlinks it from
            // the invoice.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee_invoiceapplication SET BILLSTATUS = 1, INVBILLNO = NULL, INVOICENO = NULL WHERE INVBILLNO = @bill_no",
                new SqlParameter("@bill_no", billNO ?? ""));
        }

        /// <summary>
        /// 单据的有效费用明细（lines 为另加的明细条件）记在费用上的金额退回（减去 DOAMOUNT）
        /// </summary>
        internal static void ReturnFeeAmounts(SqlTransaction tran, string column, string billNO, string lines = "")
        {
            // lines is appended to the WHERE clause unchanged, so it must begin with AND.
            DataTable dt = SqlHelper.ExecuteDataset(tran, CommandType.Text,
                "SELECT FEEID, DOAMOUNT FROM ch_fee_do WHERE BILLNO = @bill_no AND ISNULL(ISDELETED,0) = 0" + lines, new SqlParameter("@bill_no", billNO ?? "")).Tables[0];
            // There is one update per line. Example: a fee on two lines of 100 and 50 is reduced
            // by 150 in two steps.
            foreach (DataRow row in dt.Rows)
                AddFeeAmount(tran, column, row["FEEID"].ToString(), -ToDecimal(row["DOAMOUNT"]));
        }

        /// <summary>
        /// 参数；null 和没有日期(DateTime.MinValue)记为 NULL
        /// </summary>
        internal static SqlParameter Parm(string name, object value)
        {
            // The check on a boxed DateTime makes unset dates reach SQL Server as NULL instead of
            // a value below the datetime range.
            if (value == null || (value is DateTime && (DateTime)value == DateTime.MinValue))
                value = DBNull.Value;
            return new SqlParameter(name, value);
        }

        private static int ToInt(object value)
        {
            // null and DBNull become 0, as in ToDecimal below.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        private static decimal ToDecimal(object value)
        {
            return value == null || value == DBNull.Value ? 0M : Convert.ToDecimal(value);
        }
    }
}
