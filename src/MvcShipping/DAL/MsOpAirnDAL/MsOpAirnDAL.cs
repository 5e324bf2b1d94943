/*
 * Builds SQL text for domestic air-freight business records in op_airn and its cargo table, runs
 * it through ModelReader, and returns typed models. List queries first pass the caller's condition
 * through AddRange, which ANDs on the user's visibility clause. They then add the lock labels and
 * latest status from SelectFields. Model lists also get per-row fee status codes, which
 * FeeStatusNames turns into names. Sorting goes through AppendSort, and counts, fee checks and
 * air-bill lookups are handed straight to MsOpAirn_FreightDAL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpAirn;
using CalbeRo.MvcShipping.Models.MsOpAireBill;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsOpAirnDAL
{
    /// <summary>
    /// 国内空运业务(op_airn)：主单、分单、货物明细。
    /// 权限范围、记录数、费用、分单提单取自MsOpAirn_FreightDAL中的同一批方法。
    /// </summary>
    public class MsOpAirnDAL
    {
        /// <summary>
        /// The constant must begin with exactly "SELECT " (seven characters), because GetDataList
        /// cuts those seven off to insert "top 200". OPSTATUS is the newest OP_STATUS row for the
        /// business, ordered by COMPTIME and then INPUTTIME.
        /// </summary>
        private const string SelectFields = "SELECT B.*"
            + ",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF"
            + ",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF"
            + ",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS";

        /// <summary>
        /// 业务列表，加上用户的可见范围；load为"true"时只取前200条
        /// </summary>
        public static List<MsOpAirn> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null, string load = null)
        {
            // Done before the SQL is built, so the WHERE clause below carries both the caller's
            // condition and the user's range.
            strCondition = AddRange(strCondition, userid, usercode, companyid);
            StringBuilder strSql = new StringBuilder();
            // For example, with load "true" the text starts "SELECT top 200 B.*,(CASE ..."; any
            // other value, null included, keeps every row.
            strSql.Append(load == "true" ? "SELECT top 200 " + SelectFields.Substring(7) : SelectFields);
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS");
            strSql.Append(" from op_airn B");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            // The sort is mapped through Getsortstring; an empty mapping falls back to the newest
            // BSDATE first.
            AppendSort(strSql, sort, "BSDATE desc");
            // The fee status columns hold codes from the SQL functions until FeeStatusNames
            // replaces them in place.
            return FeeStatusNames(ModelReader.GetList<MsOpAirn>(strSql.ToString()));
        }

        /// <summary>
        /// 列表查询的SQL文本(导出用)，加上用户的可见范围
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            strCondition = AddRange(strCondition, userid, usercode, companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            strSql.Append(" from op_airn B");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            // The sort text goes into the SQL as given, without Getsortstring. With no sort the
            // export is ordered by ETD, then MBLNO, and it has no fee status columns and no row
            // cap.
            if (!string.IsNullOrEmpty(sort))
                strSql.Append(" order by " + sort);
            else
                strSql.Append(" order by ETD,MBLNO");
            return strSql.ToString();
        }

        /// <summary>
        /// 分单列表，加上用户的可见范围
        /// </summary>
        public static List<MsOpAirn> GetFenList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            strCondition = AddRange(strCondition, userid, usercode, companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS");
            strSql.Append(" from op_airn B");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            AppendSort(strSql, sort, "BSDATE desc");
            return FeeStatusNames(ModelReader.GetList<MsOpAirn>(strSql.ToString()));
        }

        /// <summary>
        /// 取一票业务；没有时为null
        /// </summary>
        public static MsOpAirn GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            // Empty fee status columns keep the column set of the list queries without calling the
            // fee functions. No visibility range is added here, so the caller's condition alone
            // picks the row.
            strSql.Append(",'' DRFEESTATUS,'' CRFEESTATUS");
            strSql.Append(" from op_airn B");
            if (!string.IsNullOrEmpty(condition))
                strSql.Append(" where " + condition);
            List<MsOpAirn> list = ModelReader.GetList<MsOpAirn>(strSql.ToString());
            // When several rows match, the first one the database returns is used, since no ORDER
            // BY is added.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 货物明细(OP_AIRN_CARGO)
        /// </summary>
        public static List<MsOpAirn_Cargomb> GetCargoList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from OP_AIRN_CARGO");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            strSql.Append(" order by SEQUENCE");
            return ModelReader.GetList<MsOpAirn_Cargomb>(strSql.ToString());
        }

        /// <summary>
        /// 执行一条更新语句
        /// </summary>
        public static int ExecSql(string sql)
        {
            // CreateDatabase with no name uses the default database from the Enterprise Library
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // Returns the number of rows affected.
            return db.ExecuteNonQuery(CommandType.Text, sql);
        }

        public static int GetRdCount(string strCondition)
        {
            return MsOpAirn_FreightDAL.GetRdCount(strCondition);
        }

        public static bool GetFeeCount(string BSNO)
        {
            return MsOpAirn_FreightDAL.GetFeeCount(BSNO);
        }

        public static List<MsOpAireBill> GetBillList(string strCondition, string sort = null)
        {
            return MsOpAirn_FreightDAL.GetBillList(strCondition, sort);
        }

        public static MsOpAireBill GetBillData(string condition)
        {
            return MsOpAirn_FreightDAL.GetBillData(condition);
        }

        private static string AddRange(string strCondition, string userid, string usercode, string companyid)
        {
            // An empty range string means no extra restriction, and the condition comes back
            // unchanged.
            string temp = MsOpAirn_FreightDAL.GetRangDAStr("index", userid, usercode, companyid);
            if (string.IsNullOrEmpty(temp))
                return strCondition;
            // For example, condition "A=1" with range "B=2" gives "A=1 and B=2", and an empty
            // condition gives just "B=2".
            return string.IsNullOrEmpty(strCondition) ? temp : strCondition + " and " + temp;
        }

        /// <summary>
        /// 应收、应付费用状态(F_GetBillDrFeeStatus/F_GetBillCrFeeStatus的状态码)转成名称
        /// </summary>
        private static List<MsOpAirn> FeeStatusNames(List<MsOpAirn> list)
        {
            foreach (MsOpAirn item in list)
            {
                // A null code is passed as an empty string, so getfeestatus always receives a
                // string.
                item.DRFEESTATUS = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.getfeestatus(item.DRFEESTATUS ?? "");
                item.CRFEESTATUS = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.getfeestatus(item.CRFEESTATUS ?? "");
            }
            return list;
        }

        private static void AppendSort(StringBuilder strSql, string sort, string defaultSort)
        {
            string strSort = DatasetSort.Getsortstring(sort);
            strSql.Append(" order by " + (string.IsNullOrEmpty(strSort) ? defaultSort : strSort));
        }
    }
}
