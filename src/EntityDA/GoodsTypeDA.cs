/*
 * Declares SQL text constants and a parameter-name constant for a data-access class. No method in
 * the class reads them.
 */
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    public class GoodsTypeDA
    {
        #region SQL CONST

        private const string SQL_SELECT_GoodsType_ALL = @"";

        private const string SQL_SELECT_SysDept_BYGID = @"";

        private const string SQL_DELETE_SysDept_BY_GID = @"";

        #endregion

        #region PARM CONST

        /// <summary>
        /// Name of the SQL parameter that carries the GID key value.
        /// </summary>
        private const string PARM_SysDept_GID = "@gid";

        #endregion
    }
}
