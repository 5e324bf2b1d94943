/*
 * Manages outbound orders in wms_out and their posting to the fee table ch_fee. setislock2 locks
 * each unlocked order named in a comma-separated list and records its receivable fee against the
 * customer and its payable fee against the trucker through InsertFee. setnotlock2 deletes those
 * fees and unlocks the orders. Both handle all orders in one transaction and report the failing
 * step as a negative code. SplitGids cleans up the input list for both.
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
    /// 数据访问类:wms_out（出库单）
    /// </summary>
    public class WmsOutDA
    {
        public WmsOutDA()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(WmsOutEntity model, string strShowName)
        {
            return EntityRowMapper.InsertColumns("wms_out", model, null) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(WmsOutEntity model, string strShowName)
        {
            return EntityRowMapper.UpdateColumns("wms_out", "GID", model, null) > 0;
        }

        /// <summary>
        /// 得到一个对象实体（按GID，或按出库单号BSNO）
        /// </summary>
        public WmsOutEntity GetModel(string GID, string strShowName)
        {
            // The same value is matched against GID and against the order number BSNO; a null
            // argument is sent as "".
            return EntityRowMapper.ReadOneOrNull<WmsOutEntity>("select * from wms_out where GID=@GID or BSNO=@GID", new SqlParameter("@GID", GID ?? ""));
        }

        /// <summary>
        /// 出库单入账：锁定出库单，并把它的应收、应付出库费(ARFEE/APFEE)记入费用(ch_fee)
        /// </summary>
        /// <param name="sGids">逗号分隔的出库单GID或出库单号</param>
        /// <returns>1 成功，小于0 失败（全部回滚）</returns>
        public int setislock2(string sGids, string strUserID)
        {
            // num records the step under way: -3 querying, -4 locking, -5 writing fees. If locking
            // the second order fails, the whole batch rolls back and -4 is returned.
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // An empty or null list queries nothing, commits and returns 1.
                    foreach (string gid in SplitGids(sGids))
                    {
                        num = -3;
                        // Only unlocked orders are selected, so an order that is already locked is
                        // skipped without error and its fees are never posted twice. isnull turns
                        // missing fee amounts into 0.
                        DataSet ds = SqlHelper.ExecuteDataset(transaction, CommandType.Text,
                            "select GID,BSNO,CUSTOMERNAME,TRUCKNAME,isnull(ARFEE,0) ARFEE,isnull(APFEE,0) APFEE from wms_out where (GID=@GID or BSNO=@GID) and isnull(ISLOCK,0)=0",
                            new SqlParameter("@GID", gid));
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            num = -4;
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text,
                                "update wms_out set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where GID=@GID",
                                new SqlParameter("@LOCKUSER", strUserID ?? ""), new SqlParameter("@GID", row["GID"].ToString()));
                            num = -5;
                            // The receivable fee, FEETYPE 1, goes to the customer; the payable
                            // fee, FEETYPE 2, goes to the trucker.
                            InsertFee(transaction, row, "ARFEE", 1, row["CUSTOMERNAME"].ToString(), strUserID);
                            InsertFee(transaction, row, "APFEE", 2, row["TRUCKNAME"].ToString(), strUserID);
                        }
                    }
                    transaction.Commit();
                    num = 1;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    // Only 0 is still non-negative here, which happens when no step code has been
                    // set yet; it becomes -1. The step codes are kept as they are.
                    if (num >= 0)
                        num = -1;
                }
            }
            return num;
        }

        /// <summary>
        /// 取消出库单入账：删除入账时记入的费用并解锁
        /// </summary>
        /// <returns>1 成功，小于0 失败（全部回滚）</returns>
        public int setnotlock2(string strgids, string strUserID)
        {
            // Unlike locking, no ISLOCK filter is applied, so an order that is not locked is still
            // cleared and its unlock stamps rewritten. Note the codes run in reverse order: -5 for
            // deleting, -4 for unlocking.
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (string gid in SplitGids(strgids))
                    {
                        DataSet ds = SqlHelper.ExecuteDataset(transaction, CommandType.Text,
                            "select GID,BSNO from wms_out where GID=@GID or BSNO=@GID", new SqlParameter("@GID", gid));
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            num = -5;
                            // These are the two keys InsertFee writes, so posted fees are removed;
                            // any other ch_fee row carrying the order's GID as BSNO, or its order
                            // number as WMSOUTBSNO, is deleted too.
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text,
                                "delete from ch_fee where BSNO=@GID or WMSOUTBSNO=@BSNO",
                                new SqlParameter("@GID", row["GID"].ToString()), new SqlParameter("@BSNO", row["BSNO"].ToString()));
                            num = -4;
                            // LOCKUSER and LOCKTIME are overwritten with the user who unlocked the
                            // order and the time.
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text,
                                "update wms_out set ISLOCK=0,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where GID=@GID",
                                new SqlParameter("@LOCKUSER", strUserID ?? ""), new SqlParameter("@GID", row["GID"].ToString()));
                        }
                    }
                    transaction.Commit();
                    num = 1;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    if (num >= 0)
                        num = -1;
                }
            }
            return num;
        }

        /// <summary>
        /// 记一条出库费（金额为0时不记）；FEETYPE 1 应收，2 应付
        /// </summary>
        private static void InsertFee(SqlTransaction transaction, DataRow row, string strColumn, int iFeeType, string strCustomer, string strUserID)
        {
            // The query's isnull guarantees a number here, never DBNull.
            decimal amount = Convert.ToDecimal(row[strColumn]);
            // Only a zero amount is skipped; negative amounts are recorded.
            if (amount == 0M)
                return;
            // The amount fills both UNITPRICE and AMOUNT, with QUANTITY 1 and RMB at rate 1; e.g.
            // ARFEE 250 gives price 250 × 1 = 250. BSNO takes the order's GID and WMSOUTBSNO takes
            // its order number, the keys setnotlock2 deletes by.
            string strSql = "INSERT INTO ch_fee (GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE,FEESTATUS,WMSOUTBSNO)"
                + " VALUES(@gid,@fee_name,@customer_name,@unit,@amount,1,1,@amount,'RMB',1,'','',0,@fee_type,@bsno,@enter_operator,GETDATE(),0,@WMSOUTBSNO)";
            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql,
                new SqlParameter("@gid", Guid.NewGuid().ToString()),
                new SqlParameter("@fee_name", "出库费"),
                new SqlParameter("@customer_name", strCustomer.Trim()),
                new SqlParameter("@unit", "重量"),
                new SqlParameter("@amount", amount),
                new SqlParameter("@fee_type", iFeeType),
                new SqlParameter("@bsno", row["GID"].ToString()),
                new SqlParameter("@enter_operator", strUserID ?? ""),
                new SqlParameter("@WMSOUTBSNO", row["BSNO"].ToString()));
        }

        /// <summary>
        /// Empty items are dropped and spaces and single quotes are stripped: "'A1', B2,,'' " gives
        /// A1 and B2, and null gives an empty list.
        /// </summary>
        private static List<string> SplitGids(string gids)
        {
            List<string> list = new List<string>();
            foreach (string item in (gids ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string gid = item.Trim().Trim('\'');
                if (gid != "")
                    list.Add(gid);
            }
            return list;
        }
    }
}
