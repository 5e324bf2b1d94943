/*
 * Declares only private constant SQL parameter names (@gid, @type, @settle_id, @relation_sub_id,
 * @create_user, @create_time); the class has no methods.
 */
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Web;

namespace CalbeRo.EntityDA
{
    public class FeeSettleLinkDA
    {

        #region  SQL SELECT 语句定义
        private const string PARM_CH_FEE_SETTLE_LINK = "@gid";
        private const string PARM_CH_FEE_SETTLE_TYPE = "@type";
        private const string PARM_CH_FEE_SETTLE_SETTLE_ID = "@settle_id";
        private const string PARM_CH_FEE_SETTLE_RELATION_SUB_ID = "@relation_sub_id";
        private const string PARM_CH_FEE_SETTLE_CREATE_USER = "@create_user";
        private const string PARM_CH_FEE_SETTLE_CREATE_TIME = "@create_time";
        #endregion
    }
}
