/*
 * Reads and writes wms_out_detail rows and asks the database for date differences, on the
 * SqlHelper.ConnectionStringLocalTransaction connection string. GetList and GetRateListByCondition
 * run SQL text that the caller builds. getWmsRate only hands its arguments, together with the
 * caller's open transaction, to WMSDAL.getWmsRate. No method keeps state, so they can be called in
 * any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:wms_out_detail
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
            // Any unit other than "month" (case and surrounding spaces ignored), null included,
            // becomes "day". So only one of these two literals is ever spliced into the SQL,
            // because DATEDIFF's datepart cannot be passed as a parameter.
            string strPart = strUnit != null && strUnit.Trim().ToLower() == "month" ? "month" : "day";
            string strSql = "select DATEDIFF(" + strPart + ", @BEGINDATE, @ENDDATE)";
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql,
                new SqlParameter("@BEGINDATE", Convert.ToDateTime(strBegin)),
                new SqlParameter("@ENDDATE", Convert.ToDateTime(strEnd)));
            // DATEDIFF counts the boundaries crossed: from the last day of one month to the first
            // day of the next it gives 1, whether counting days or months. A NULL result gives 0.
            // Both strings must parse as dates before the query runs, or Convert.ToDateTime
            // throws.
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(WmsOutDetailEntity model, string strShowName)
        {
            // Returns true when the insert touched at least one row.
            return EntityRowMapper.InsertColumns("wms_out_detail", model, null) > 0;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // strWhere is appended as raw SQL after " where ". Blank or whitespace-only text
            // selects the whole table. A null strWhere throws when Trim is called.
            string strSql = "select * FROM wms_out_detail" + (strWhere.Trim() != "" ? " where " + strWhere : "");
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 按调用者给出的查询语句取费率列表
        /// </summary>
        public DataSet GetRateListByCondition(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 计算出库明细的仓储费（费率阶梯、免费天数），记费率明细；
        /// 返回 "费用，天数"（全角逗号分隔）。计算本身在 WMSDAL.getWmsRate。
        /// </summary>
        public string getWmsRate(SqlTransaction sqlTran, string strSTARTBILLINGDATE, string strOLDCUSTFEEDATE, string strINBSNO, string strCUSTOMERNAME, decimal outnums, string strASSOCIATEDNO, int strFEETYPE, string strUserID, string strShowName, string sBillno, bool ck_jsfee, bool isKuCun)
        {
            // The fee work runs on the caller's sqlTran, so the caller decides whether it is
            // committed or rolled back.
            return CalbeRo.MvcShipping.DAL.WMS.WMSDAL.getWmsRate(sqlTran, strSTARTBILLINGDATE, strOLDCUSTFEEDATE, strINBSNO, strCUSTOMERNAME, outnums, strASSOCIATEDNO, strFEETYPE, strUserID, strShowName, sBillno, ck_jsfee, isKuCun);
        }
    }
}
