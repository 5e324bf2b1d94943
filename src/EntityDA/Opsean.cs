using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the barge businesses (table op_brinolor, key BSNO). This part holds what
    /// the fee pages and the fee audit use; Opsean.Pages.cs holds what the BrinolorInfo pages use.
    /// </summary>
    public partial class Opsean
    {
        private const string SQL_SELECT_BY_BSNO = "SELECT * FROM op_brinolor WHERE BSNO = @bsno";
        private const string SQL_SET_FEESTATUS = "UPDATE op_brinolor SET FEESTATUS = @feestatus WHERE BSNO = @bsno";

        /// <summary>
        /// 取业务; 不存在时返回BSNO为空的实体
        /// </summary>
        public OpseanEntity GetAllBrinolorInfo(string strBSNO)
        {
            return EntityRowMapper.ReadOne<OpseanEntity>(SQL_SELECT_BY_BSNO, new SqlParameter("@bsno", (object)strBSNO ?? DBNull.Value));
        }

        /// <summary>
        /// 费用锁定 (FEESTATUS = 1); 成功返回1
        /// </summary>
        public int LockBrinolorFeeStatus(string strBSNO)
        {
            return SetFeeStatus(strBSNO, true);
        }

        /// <summary>
        /// 费用解锁 (FEESTATUS = 0); 成功返回1
        /// </summary>
        public int UnLockBrinolorFeeStatus(string strBSNO)
        {
            return SetFeeStatus(strBSNO, false);
        }

        private int SetFeeStatus(string strBSNO, bool locked)
        {
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@feestatus", SqlDbType.Bit),
                new SqlParameter("@bsno", SqlDbType.VarChar, 100)
            };
            parms[0].Value = locked;
            parms[1].Value = (object)strBSNO ?? DBNull.Value;
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SET_FEESTATUS, parms) > 0 ? 1 : -1;
        }
    }
}
