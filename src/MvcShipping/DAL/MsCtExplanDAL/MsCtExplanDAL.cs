/*
 * Reads explanation headers from ct_explan and their detail lines from ct_explan_detail. Each row
 * is enriched with the display name of the user who last modified it. The file also deletes a
 * header together with its details. Header queries are always restricted to one company by CORPID,
 * with single quotes doubled before the id is placed in the SQL text, while detail queries carry
 * no company filter and depend entirely on the caller's condition. Caller conditions are appended
 * after AND, and sort text comes from DatasetSort.Getsortstring with a fixed column as fallback.
 * Delete runs its two statements in one transaction, details first.
 */
using System.Collections.Generic;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCtExplan;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsCtExplanDAL
{
    public class MsCtExplanDAL
    {
        #region 生成表格数据--------------------------------

        /// <summary>
        /// 取得表格数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<MsCtExplan> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // MODIFIEDUSERNAME takes the SHOWNAME of a [user] row whose gid equals MODIFIEDUSER,
            // or NULL when none exists. The company id has single quotes doubled, so A'B is
            // emitted as 'A''B', and a null id becomes '' and matches only rows with an empty
            // CORPID.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_explan.MODIFIEDUSER) from ct_explan where CORPID='" + (companyid ?? "").Replace("'", "''") + "'");
            // The caller's condition is appended after AND, so it can only narrow results within
            // the company. It must be a complete predicate over ct_explan columns.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }


            // When Getsortstring yields nothing usable, rows fall back to EXPLANTYPE order.
            string sortStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                strSql.Append(" order by EXPLANTYPE");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 读取单一数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static MsCtExplan GetData(string condition, string companyid)
        {
            // This query has no ORDER BY, so when several rows match, the database decides which
            // one comes first.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_explan.MODIFIEDUSER) from ct_explan where CORPID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }

            // No match yields a new empty model rather than null.
            List<MsCtExplan> _temp = SetData(strSql);
            if (_temp.Count > 0)
                return _temp[0];
            else
                return new MsCtExplan();
        }

        /// <summary>
        /// 读取通用DataReader
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCtExplan> SetData(StringBuilder strSql)
        {
            List<MsCtExplan> _temp = new List<MsCtExplan>();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader reader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCtExplan _MsCtExplan = new MsCtExplan();



                    // SQL NULLs arrive as DBNull and Convert.ToString turns them into empty
                    // strings.
                    _MsCtExplan.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    _MsCtExplan.EXPLANTYPE = reader["EXPLANTYPE"] == null ? "" : Convert.ToString(reader["EXPLANTYPE"]);
                    _MsCtExplan.MODULETYPE = reader["MODULETYPE"] == null ? "" : Convert.ToString(reader["MODULETYPE"]);
                    _MsCtExplan.STARTGID = reader["STARTGID"] == null ? "" : Convert.ToString(reader["STARTGID"]);

                    _MsCtExplan.CORPID = reader["CORPID"] == null ? "" : Convert.ToString(reader["CORPID"]);

                    _MsCtExplan.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    // MODIFIEDTIME has no NULL handling, so a NULL value throws
                    // InvalidCastException and ends the whole read.
                    _MsCtExplan.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);

                    _MsCtExplan.MODIFIEDUSERNAME = reader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(reader["MODIFIEDUSERNAME"]);




                    _temp.Add(_MsCtExplan);
                }
                reader.Close();
            }
            return _temp;
        }
        #endregion 生成表格数据--------------------------------


        #region 生成表格数据--------------------------------
        /// <summary>
        /// 取得表格数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<MsCtExplanDetail> GetDataListDetail(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // "1=1" lets each optional filter be appended with a uniform " and ". Nothing in this
            // SQL limits rows to a company, so scoping must come from strCondition.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_explan_detail.MODIFIEDUSER) from ct_explan_detail where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }


            // As with headers, an empty sort string falls back to a fixed column, here EXPLAN.
            string sortStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                strSql.Append(" order by EXPLAN");
            }

            return SetDataDetail(strSql);
        }

        /// <summary>
        /// 读取单一数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static MsCtExplanDetail GetDataDetail(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // Same SQL as GetDataListDetail but unordered. The first returned row wins, and no
            // match yields an empty model.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_explan_detail.MODIFIEDUSER) from ct_explan_detail where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }

            List<MsCtExplanDetail> _temp = SetDataDetail(strSql);
            if (_temp.Count > 0)
                return _temp[0];
            else
                return new MsCtExplanDetail();
        }

        /// <summary>
        /// 读取通用DataReader
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCtExplanDetail> SetDataDetail(StringBuilder strSql)
        {
            List<MsCtExplanDetail> _temp = new List<MsCtExplanDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader reader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCtExplanDetail _MsCtExplanDetail = new MsCtExplanDetail();



                    _MsCtExplanDetail.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    // LINKGID is the column Delete matches against the header's GID when it
                    // removes a header's details.
                    _MsCtExplanDetail.LINKGID = reader["LINKGID"] == null ? "" : Convert.ToString(reader["LINKGID"]);
                    _MsCtExplanDetail.EXPLAN = reader["EXPLAN"] == null ? "" : Convert.ToString(reader["EXPLAN"]);

                    _MsCtExplanDetail.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    // A NULL MODIFIEDTIME throws here just as in the header mapper.
                    _MsCtExplanDetail.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);

                    _MsCtExplanDetail.MODIFIEDUSERNAME = reader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(reader["MODIFIEDUSERNAME"]);




                    _temp.Add(_MsCtExplanDetail);
                }
                reader.Close();
            }
            return _temp;
        }
        #endregion 生成表格数据--------------------------------

        /// <summary>
        /// 删除说明及其明细
        /// </summary>
        /// <param name="head"></param>
        /// <param name="strUSERID"></param>
        /// <returns></returns>
        public static DBResult Delete(MsCtExplan head, string strUSERID)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection Conn = db.CreateConnection())
            {
                Conn.Open();
                // Both deletes are passed Conntran, so either the header and its details disappear
                // together or nothing changes.
                System.Data.Common.DbTransaction Conntran = Conn.BeginTransaction();
                try
                {

                    #region 删除head



                    // Details go first so that no detail rows are left pointing at a removed
                    // header if the second statement fails and the transaction rolls back. A null
                    // head.GID throws inside the try and is reported as a failed delete.
                    System.Data.Common.DbCommand dbCommandd = db.GetSqlStringCommand("delete from ct_explan_detail where LINKGID=@GID");
                    db.AddInParameter(dbCommandd, "@GID", System.Data.DbType.String, head.GID.ToString().Trim());
                    db.ExecuteNonQuery(dbCommandd, Conntran);




                    // The variable is reassigned to a new command, so the earlier @GID parameter
                    // does not carry over.
                    dbCommandd = db.GetSqlStringCommand("delete from ct_explan where GID=@GID");
                    db.AddInParameter(dbCommandd, "@GID", System.Data.DbType.String, head.GID.ToString().Trim());
                    db.ExecuteNonQuery(dbCommandd, Conntran);
                    #endregion







                    Conntran.Commit();

                }
                catch (Exception)
                {
                    // Any exception rolls back both deletes and returns a failure result. The
                    // exception details are dropped.
                    Conntran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试!";
                    return dbResult;
                }
            }
            // Success is also reported when no rows matched the GID, because affected-row counts
            // are never checked.
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }

    }
}
