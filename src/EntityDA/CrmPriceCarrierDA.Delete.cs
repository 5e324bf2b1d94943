/*
 * Deletes freight rates that match a condition built by the caller and reports failure as a
 * message.
 */
using CalbeRo.DataAccess;

namespace CalbeRo.EntityDA
{
    public partial class CrmPriceCarrierDA
    {
        /// <summary>
        /// 批量删除运价
        /// </summary>
        /// <param name="strSel">条件(" or GID='...'")</param>
        /// <param name="strUserID">用户GID</param>
        /// <returns>空串成功,否则错误信息</returns>
        public string GetCrmPriceCarrierDel(string strSel, string strUserID)
        {
            // 1=0 is false, so only the or-clauses in strSel select rows; an empty strSel deletes
            // nothing.
            string strSql = "delete from crm_price_carrier where 1=0 " + strSel;
            bool deleted = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            return deleted ? "" : "运价信息表crm_price_carrier删除操作出错！";
        }
    }
}
