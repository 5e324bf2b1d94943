/*
 * Maintains ct_design_startusing rows, each pairing a start month with a cw_design_startusing
 * record for one company. Both read methods keep only rows with ISDELETE=0 for the given company
 * and the start record returned by BasicDataRefDAL.GetCwSTARTGID, and both map rows through
 * SetData. Delete flags a row only if the balance, journal and deploy tables do not reference it.
 * onISENABLE makes one row the enabled one, and both of these run inside a transaction and report
 * through DBResult. GetSTARTGID lists the start records themselves, and GetInitData builds a
 * display string from a start name and the accounting date.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsCtDesignStartusing;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.MsCtDesignStartusingDAL
{
    /// <summary>
    /// 财务年份启用表数据操作类
    /// </summary>
    public class MsCtDesignStartusingDAL
    {
        public static List<MsCtDesignStartusing> GetDataList(string strCondition, string userid, string usercode, string companyid,string sort = null)
        {
            // Every query is tied to the start record chosen by GetCwSTARTGID, so rows of other
            // start records never appear in the result.
            string gid = BasicDataRefDAL.GetCwSTARTGID();

            StringBuilder strSql = new StringBuilder();
            // MODIFIEDUSERNAME and STARTNAME are not table columns but top 1 subquery results;
            // SetData reads both names, so any SELECT passed to it must produce them.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_design_startusing.MODIFIEDUSER),STARTNAME=(select top 1 STARTNAME from [cw_design_startusing] where gid=ct_design_startusing.STARTGID) from ct_design_startusing where ISDELETE=0 and CORPID='" + (companyid ?? "").Replace("'", "''") + "' and STARTGID='" + gid + "'");

            //判断是否存在过滤条件，存在的话加入到查询语句中
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            //排序
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                // The default order is by start month, and by creation time within the same month.
                strSql.Append(" order by STARTMONTH,CREATETIME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 取得符合条件的第一条信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="companyid">公司ID</param>
        /// <returns></returns>
        public static MsCtDesignStartusing GetData(string condition,string companyid)
        {
            // Builds the same filtered SELECT as GetDataList but adds no ORDER BY, so the row
            // returned first is whichever one the database yields first.
            string gid = BasicDataRefDAL.GetCwSTARTGID();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_design_startusing.MODIFIEDUSER),STARTNAME=(select top 1 STARTNAME from [cw_design_startusing] where gid=ct_design_startusing.STARTGID) from ct_design_startusing where ISDELETE=0 and CORPID='" + (companyid ?? "").Replace("'", "''") + "' and STARTGID='" + gid + "'");

            //判断是否存在过滤条件，存在的话加入到查询语句中
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }

            List<MsCtDesignStartusing> list = SetData(strSql);

            // An empty result gives a new object instead of null, so callers must check a field
            // such as GID to know whether anything matched.
            if (list.Count > 0)
                return list[0];
            else
                return new MsCtDesignStartusing();
        }

        /// <summary>
        /// 取出财务年份启用表数据
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>启用实体列表</returns>
        private static List<MsCtDesignStartusing> SetData(StringBuilder strSql)
        {
            var resEntities = new List<MsCtDesignStartusing>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    var resEntity = new MsCtDesignStartusing();
                    // Convert.ToString maps a DBNull value to an empty string, so NULL text
                    // columns arrive as empty strings.
                    resEntity.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    resEntity.STARTMONTH = dataReader["STARTMONTH"] == null ? "" : Convert.ToString(dataReader["STARTMONTH"]);
                    resEntity.STARTGID = dataReader["STARTGID"] == null ? "" : Convert.ToString(dataReader["STARTGID"]);
                    resEntity.STARTNAME = dataReader["STARTNAME"] == null ? "" : Convert.ToString(dataReader["STARTNAME"]);
                    resEntity.ISENABLE = dataReader["ISENABLE"] != null && Convert.ToBoolean(dataReader["ISENABLE"]);
                    resEntity.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    resEntity.ISDELETE = dataReader["ISDELETE"] != null && Convert.ToBoolean(dataReader["ISDELETE"]);
                    resEntity.DELETEUSER = dataReader["DELETEUSER"] == null ? "" : Convert.ToString(dataReader["DELETEUSER"]);
                    // A NULL DELETETIME is replaced by the current time at load, so ISDELETE, not
                    // DELETETIME, shows whether a row was deleted.
                    resEntity.DELETETIME = (dataReader["DELETETIME"] == null || dataReader["DELETETIME"] == DBNull.Value) ? DateTime.Now : Convert.ToDateTime(dataReader["DELETETIME"]);
                    resEntity.CREATEUSER = dataReader["CREATEUSER"] == null ? "" : Convert.ToString(dataReader["CREATEUSER"]);
                    resEntity.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);
                    resEntity.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    resEntity.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    resEntity.MODIFIEDUSERNAME = dataReader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSERNAME"]);

                    resEntities.Add(resEntity);
                }
                dataReader.Close();
            }
            return resEntities;
        }

        /// <summary>
        /// 删除（置ISDELETE为true）指定账期信息
        /// </summary>
        /// <param name="strUSERID">操作人ID</param>
        /// <returns>成功true，失败false</returns>
        public static DBResult Delete(MsCtDesignStartusing head, string strUSERID)
        {
            DBResult dBResult = new DBResult();

            T_ALL_DA ICL = new T_ALL_DA();
            // Looks for the row's GID as STARTGID in ct_initial_balance, ct_bank_journal and
            // ct_bank_deploy; union drops duplicates, and any hit means the period is already in
            // use.
            string strSql = "select STARTGID from ct_initial_balance where STARTGID='" + head.GID.ToString().Trim().Replace("'", "''") + "' union select STARTGID from ct_bank_journal where STARTGID='" + head.GID.ToString().Trim().Replace("'", "''") + "' union select STARTGID from ct_bank_deploy where STARTGID='" + head.GID.ToString().Trim().Replace("'", "''") + "'";
            string strValue = ICL.GetStrSQL("STARTGID", strSql);

            // Blank lookup text means no table references the period, so the soft delete can go
            // ahead. Otherwise the method returns the in-use message without writing anything.
            if (strValue.Trim() == "")
            {
                Database database = DatabaseFactory.CreateDatabase();

                using (DbConnection connection = database.CreateConnection())
                {
                    connection.Open();
                    DbTransaction tran = connection.BeginTransaction();
                    try
                    {
                        // The row is only flagged, not removed: ISDELETE=1 hides it from every
                        // read in this class, and the deleting user and server time are recorded.
                        DbCommand command = database.GetSqlStringCommand("update ct_design_startusing set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=getdate() where GID=@GID");
                        database.AddInParameter(command, "@DELETEUSER", DbType.String, strUSERID ?? "");
                        database.AddInParameter(command, "@GID", DbType.String, head.GID.ToString().Trim());
                        database.ExecuteNonQuery(command, tran);

                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any failure rolls back and returns a generic message, and the exception
                        // itself is not passed to the caller.
                        tran.Rollback();
                        dBResult.Success = false;
                        dBResult.Message = "操作错误，请重试!";
                        return dBResult;
                    }
                }

                dBResult.Success = true;
                dBResult.Message = "操作成功";
                return dBResult;
            }
            else
            {
                dBResult.Success = false;
                dBResult.Message = "账期已经使用，不允许操作！";
                return dBResult;
            }
        }

        /// <summary>
        /// Makes the given row the only enabled one, and because both updates share one
        /// transaction, a failure leaves the earlier flags as they were.
        /// </summary>
        public static DBResult onISENABLE(MsCtDesignStartusing head, string strUSERID)
        {
            DBResult dBResult = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = database.CreateConnection())
            {
                connection.Open();
                DbTransaction tran = connection.BeginTransaction();
                try
                {
                    // This update has no WHERE clause, so it clears ISENABLE on every row of the
                    // table, across all companies and start records. For example, with rows A=1
                    // and B=0 and a call for B, this step leaves both at 0 and the next step sets
                    // B to 1.
                    DbCommand command = database.GetSqlStringCommand("update ct_design_startusing set ISENABLE=0");
                    database.ExecuteNonQuery(command, tran);

                    // This must run after the reset so that exactly one row ends up enabled; if
                    // the GID matches no row, no row is left enabled.
                    command = database.GetSqlStringCommand("update ct_design_startusing set ISENABLE=1 where GID=@GID");
                    database.AddInParameter(command, "@GID", DbType.String, head.GID.ToString().Trim());
                    database.ExecuteNonQuery(command, tran);

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dBResult.Success = false;
                    dBResult.Message = "操作错误，请重试!";
                    return dBResult;
                }
            }
            dBResult.Success = true;
            dBResult.Message = "操作成功";
            return dBResult;

        }

        /// <summary>
        /// Lists start records from cw_design_startusing, not ct_design_startusing, mapped into the
        /// same entity type with only GID and STARTNAME filled.
        /// </summary>
        public static List<MsCtDesignStartusing> GetSTARTGID(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,STARTNAME from cw_design_startusing where ISDELETE=0");

            //判断是否存在过滤条件，存在的话加入到查询语句中
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" order by STARTNAME");
            return SetSTARTGIDData(strSql);
        }

        /// <summary>
        /// 取出财务年份启用名称数据
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>启用实体列表</returns>
        private static List<MsCtDesignStartusing> SetSTARTGIDData(StringBuilder strSql)
        {
            // A separate mapper is needed because this SELECT returns only GID and STARTNAME, and
            // reading a missing column by name from the reader throws.
            var resEntities = new List<MsCtDesignStartusing>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    var resEntity = new MsCtDesignStartusing();
                    resEntity.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    resEntity.STARTNAME= dataReader["STARTNAME"] == null ? "" : Convert.ToString(dataReader["STARTNAME"]);

                    resEntities.Add(resEntity);
                }
                dataReader.Close();
            }
            return resEntities;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public static string GetInitData(string condition, string strCompanyID)
        {
            string strReturn = null;

            T_ALL_DA ICL = new T_ALL_DA();
            // Takes any one undeleted start name, with no ordering and a NOLOCK hint, so when
            // there are several start records the name picked is not fixed.
            strReturn = ICL.GetStrSQL("STARTNAME", "select top 1 STARTNAME from cw_design_startusing WITH(NOLOCK) where ISDELETE=0");

            // An empty start name or an empty accounting date both produce "-1", which callers get
            // instead of the joined text.
            if (strReturn == "")
            {
                return "-1";
            }

            string strReturn2 = BasicDataRefDAL.GetACCDATE();

            if (strReturn2 == "")
            {
                return "-1";
            }

            // Joins the two values with a full-width comma; for the name X and the date text Y the
            // result is "X，Y".
            return strReturn + "，" + strReturn2;
        }

    }
}
