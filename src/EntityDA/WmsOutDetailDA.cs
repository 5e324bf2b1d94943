using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:wms_out_detail (the members that the storage fee calculation calls)
    /// </summary>
    public class WmsOutDetailDA
    {
        public WmsOutDetailDA()
        { }

        /// <summary>
        /// The number of whole days ("day") or months ("month") from strBegin to strEnd, as DATEDIFF counts them.
        /// </summary>
        public int GetDaysCount(string strUnit, string strBegin, string strEnd)
        {
            string strPart = strUnit != null && strUnit.Trim().ToLower() == "month" ? "month" : "day";
            string strSql = "select DATEDIFF(" + strPart + ", @BEGINDATE, @ENDDATE)";
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql,
                new SqlParameter("@BEGINDATE", Convert.ToDateTime(strBegin)),
                new SqlParameter("@ENDDATE", Convert.ToDateTime(strEnd)));
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        }
    }
}
