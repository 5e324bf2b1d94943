/*
 * Saves one freight settlement header and all of its fee detail rows as a single unit, together
 * with a sys_log entry. InsertRunSettle opens one transaction and inserts the header through
 * EntityRowMapper.InsertColumns. It then runs SQL_INSERT_RUN_FEE_DO once per detail, pointing
 * RUNSETTLEID at the header's GID, and writes the log row last. Any exception at any step rolls
 * everything back and returns -1.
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
    /// 数据访问类:run_fee_do（运费结算单的费用明细）
    /// </summary>
    public class RunFeeDoDA
    {
        /// <summary>
        /// The parameter names here must match the ten SqlParameter names built in InsertRunSettle,
        /// because values are bound by name and not by position.
        /// </summary>
        private const string SQL_INSERT_RUN_FEE_DO = "INSERT INTO run_fee_do(gid,RUNSETTLEID,BSNO,mblno,CUSTOMERNAME,FEEID,FEENAME,FEETYPE,EXCHANGERATE,ORIGAMOUNT) "
            + " VALUES(@gid,@run_settle_id,@bsno,@mbl_no,@customer_name,@fee_id,@fee_name,@fee_type,@exchange_rate,@orig_amount)";

        /// <summary>
        /// 保存运费结算单(run_fee_settlement)和它的费用明细，一个事务内；并记日志
        /// </summary>
        /// <param name="tempType">结算单类别（UNPAYSETTLE 未付结算，UNPAYAPP 未付申请），记入日志</param>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int InsertRunSettle(IList<RunFeeDoEntity> tempRunFeeDoEntities, RunFeeSettlementEntity tempRunFeeSettlement, string strUserID, string strShowName, string tempType)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // DateTime.MinValue is the default of an unset DateTime, so a creation time
                    // the caller supplies is kept and only a missing one becomes the web server's
                    // current time.
                    if (tempRunFeeSettlement.CreateTime == DateTime.MinValue)
                        tempRunFeeSettlement.CreateTime = DateTime.Now;
                    EntityRowMapper.InsertColumns("run_fee_settlement", tempRunFeeSettlement, tran);
                    // With an empty detail list, the header and the log row are still committed
                    // and the method returns 1.
                    foreach (RunFeeDoEntity feeDo in tempRunFeeDoEntities)
                    {
                        // RUNSETTLEID comes from the header's GID, which is not generated here, so
                        // the header must carry its key before the call. A blank detail GID is
                        // replaced by a new GUID string. Null text fields go in as DBNull, because
                        // a SqlParameter whose Value is null is treated as not supplied.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_RUN_FEE_DO,
                            new SqlParameter("@gid", string.IsNullOrEmpty(feeDo.GID) ? Guid.NewGuid().ToString() : feeDo.GID),
                            new SqlParameter("@run_settle_id", tempRunFeeSettlement.GID),
                            new SqlParameter("@bsno", (object)feeDo.BSNO ?? DBNull.Value),
                            new SqlParameter("@mbl_no", (object)feeDo.MBLNO ?? DBNull.Value),
                            new SqlParameter("@customer_name", (object)feeDo.CustomerName ?? DBNull.Value),
                            new SqlParameter("@fee_id", (object)feeDo.FeeID ?? DBNull.Value),
                            new SqlParameter("@fee_name", (object)feeDo.FeeName ?? DBNull.Value),
                            new SqlParameter("@fee_type", feeDo.FeeType),
                            new SqlParameter("@exchange_rate", feeDo.ExchangeRate),
                            new SqlParameter("@orig_amount", feeDo.OriginalFeeCSTL));
                    }
                    // The log row is written inside the same transaction, so it exists only when
                    // the header and all details were saved.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('运费结算单','INSERT 插入操作',@LOGCONTENT,@CREATEUSER)",
                        new SqlParameter("@LOGCONTENT", strShowName + " " + tempType + " 结算单：" + tempRunFeeSettlement.GID),
                        new SqlParameter("@CREATEUSER", strUserID ?? ""));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    // Every exception type is caught, including those from the mapper, so the
                    // caller sees only -1 and no error detail.
                    tran.Rollback();
                    return -1;
                }
            }
        }
    }
}
