/*
 * Undoes a month-end carry-over by reading the current accounting period, stepping back one month
 * and deleting that month's carry-over rows inside one transaction. The returned result reports
 * success, or failure with a retry message if the delete throws.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsCwCarryOver;

namespace CalbeRo.MvcShipping.DAL.MsCwCarryOverDAL
{
    /// <summary>
    /// 结转处理DAL
    /// </summary>
    public partial class MsCwCarryOverDAL
    {
        public static DBResult SaveReturn(string strUserID, string companyid)
        {
            string ACCDATE = BasicDataRefDAL.GetACCDATE();
            #region 查找记录
			 T_ALL_DA da = new T_ALL_DA();
            #endregion
            DBResult d = new DBResult();
            #region 处理上个月账务记录
            // ACCDATE is treated as year and month; appending "-01" gives the first day of that
            // month, so stepping back from month 1 lands on month 12 of the year before.
            DateTime accdateMonth = System.DateTime.Parse(ACCDATE.Trim() + "-01");
            DateTime accdatePreMonth = accdateMonth.AddMonths(-1);
            string strAccdateYear = accdatePreMonth.Year.ToString();
            string strAccdateMonth = accdatePreMonth.Month.ToString();
            // Pads single-digit months so the key reads like "yyyy-MM", for example month 3
            // becomes "03".
            if (strAccdateMonth.Length == 1) { strAccdateMonth = "0" + strAccdateMonth; }
            #region 先删除上个月的账务记录
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string sqldel = "delete from [cw_carry_over] where ACCDATE='" + strAccdateYear + "-" + strAccdateMonth + "'";
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqldel);
                    tran.Commit();
                }
                catch (Exception e)
                {
                    // Any failure undoes the delete and returns at once, so the success message
                    // below is only reached after a commit.
                    tran.Rollback();
                    //事务处理--->回滚操作
                    d.Success = false;
                    d.Message = "操作出现错误，请重试!";
                    return d;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            #endregion
            #endregion
            d.Success = true;
            d.Message = "操作成功" + d.Message;
            return d;
        }

    }
}
