/*
 * Reads tMsLsKc rows into MsLsKc models, each carrying display names looked up by subqueries, and
 * limits them to the rows the given user may see. GetDataList first asks GetRangDAStr for a
 * visibility predicate built from the user's VW_User_Authority row for 'modTruckPj'. It ANDs that
 * predicate onto the caller's condition, adds an ordering, and hands the SQL text to SetData,
 * which maps reader columns onto model fields. GetData reuses GetDataList and keeps only the first
 * row. GetOrgCodeList and GetCkCodeList both return the whole vMsTruckOrg list. Every method opens
 * its own Database from DatabaseFactory, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using CalbeRo.Areas.TruckMng.Models.MsLsKc;  //MsLsKc 

namespace CalbeRo.Areas.TruckMng.DAL.MsLsKc
{
    /// <summary>
    /// 增、改、查、判断。。。dbo.tMsLsKc数据层
    /// </summary>
    public class MsLsKcDAL   //MsLsKcDA
    {
        /// <summary>
        /// 获取 实体列表
        /// </summary>
        /// <param name="strCondition">附加查询条件</param>
        /// <param name="userid">用户id，权限使用</param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // The visibility predicate is merged before the SQL is built, so it applies to every
            // caller, GetData included; an empty predicate adds no filter.
            string strRang = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The caller's text is joined as is, without parentheses, so a condition with
                    // a top-level OR must be parenthesised by the caller. Example: "PluCode='A'"
                    // plus " UPPER(OrgCode)='X'" gives "PluCode='A' and  UPPER(OrgCode)='X'".
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("SerialNo,OrgCode,");
            // Each _Ref column is a correlated subquery giving display text; OrgCode and CkCode
            // are both looked up in vMsTruckOrg. A code with no match yields NULL, which SetData
            // turns into an empty string.
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsLsKc.OrgCode) as OrgCode_Ref");
            strSql.Append(",CkCode,");
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsLsKc.CkCode) as CkCode_Ref");
            strSql.Append(",PluCode,JxCount,JxTotal,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tMsLsKc.PluCode) as PluCode_Ref");
            strSql.Append(" from tMsLsKc  ");
            // Callers pass an empty string, not null, when they have no condition of their own,
            // because Trim is called on it here whenever the range string was empty.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // The sort argument goes through DatasetSort.Getsortstring. An empty result falls back
            // to SerialNo, so the list always has a defined order.
            string pagesort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(pagesort))
            {
                strSql.Append(" order by " + pagesort);
            }
            else
            {
                strSql.Append(" order by SerialNo");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 获取 实体
        /// </summary>
        /// <param name="condition">附加查询条件</param>
        /// <param name="userid">用户id，权限使用</param>
        /// <returns></returns>
        public static CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc GetData(string condition, string userid, string usercode, string orgcode)
        {
            // sort is null here, so the first row is taken after whatever ordering Getsortstring
            // gives for null, or after SerialNo when that is empty.
            List<CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc> list = GetDataList(condition, userid, usercode, orgcode, null);
            // When nothing matches, a new blank model is returned instead of null, so callers must
            // check its fields rather than test for null.
            if (list.Count > 0)
                return list[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc();
        }

        /// <summary>
        /// Reads every row of the query. SerialNo, JxCount and JxTotal go through Convert.ToDecimal
        /// with no DBNull check, so a NULL in any of them throws. The string columns turn NULL into
        /// an empty string.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc> list = new List<CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc model = new CalbeRo.Areas.TruckMng.Models.MsLsKc.MsLsKc();
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgCode_Ref = Convert.ToString(dr["OrgCode_Ref"]);
                    model.CkCode = Convert.ToString(dr["CkCode"]);
                    model.CkCode_Ref = Convert.ToString(dr["CkCode_Ref"]);
                    model.PluCode = Convert.ToString(dr["PluCode"]);
                    model.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
                    model.JxCount = Convert.ToDecimal(dr["JxCount"]);
                    model.JxTotal = Convert.ToDecimal(dr["JxTotal"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// The CodeAndName column is rebuilt as OrgCode + '-' + CodeAndName; OrgCode "01" with
        /// CodeAndName "X" gives "01-X". There is no filter and no ORDER BY, so row order is
        /// whatever the server returns.
        /// </summary>
        internal static List<MsLsKcRefMsTruckOrg> GetOrgCodeList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");
            List<MsLsKcRefMsTruckOrg> list = new List<MsLsKcRefMsTruckOrg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsLsKcRefMsTruckOrg model = new MsLsKcRefMsTruckOrg();
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// Runs the same query as GetOrgCodeList. Warehouse codes come from the same view, which
        /// matches the CkCode_Ref subquery in GetDataList.
        /// </summary>
        internal static List<MsLsKcRefMsTruckOrg> GetCkCodeList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");
            List<MsLsKcRefMsTruckOrg> list = new List<MsLsKcRefMsTruckOrg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsLsKcRefMsTruckOrg model = new MsLsKcRefMsTruckOrg();
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// userid is sent as a parameter, and null becomes an empty string. Only the first matching
        /// row counts. With no row, VISIBLERANGE stays "4" and the result is "1=2", which matches
        /// nothing. Values "1", "2" and "3" all give the same OrgCode clause, and tb does not
        /// change it.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            //查询范围
            string strVisibleRange = "";

            //查询相关权限，在数据库里查询范围
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@userid and ISDELETE=0");
            // These defaults apply when the user has no undeleted 'modTruckPj' authority row.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@userid", DbType.String, userid ?? string.Empty);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Stops after the first row, so duplicate authority rows have no effect.
                    break;
                }
                dr.Close();
            }

            //判断范围，查看
            if (VISIBLERANGE == "4")
            {
                //只能查看自己
                strVisibleRange = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {
                //查看所有
                strVisibleRange = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            else if (VISIBLERANGE == "2")
            {
                //查看同部门
                strVisibleRange = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            else if (VISIBLERANGE == "1")
            {
                //查看自己网点
                strVisibleRange = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            // Any VISIBLERANGE outside "1" to "4" leaves the string empty, and GetDataList then
            // adds no restriction. Example: range "2" with orgcode "A'B" gives "
            // UPPER(OrgCode)='A''B'".
            return strVisibleRange;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a T-SQL string literal. null stays
        /// null, and "'" + null + "'" then yields the empty literal ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
