/*
 * Reads and deletes ct_bank_deploy rows, and every query is limited to one company through CORPID.
 * The two query methods build a SELECT with correlated subqueries. These look up the account name
 * in cw_accitems_gl through ACCGID and the modifier's display name in user through MODIFIEDUSER.
 * The methods then add any caller condition and sort, and hand the text to SetData, which maps
 * each row into a MsCtBankDeploy. Delete removes one row by GID inside a transaction and reports
 * the outcome in a DBResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCtBankDeploy;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsCtBankDeployDAL
{
    public class MsCtBankDeployDAL
    {
        /// <summary>
        /// Every other member is static, so this constructor has no work to do.
        /// </summary>
        public MsCtBankDeployDAL()
        {

        }

        #region 查询操作
        /// <summary>
        /// 获取LIST
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsCtBankDeploy> GetDataList(string strCondition, 
            string userid,
            string usercode, 
            string companyid,
            string sort=null)
        {
            StringBuilder strSql = new StringBuilder();

            // A null companyid becomes an empty string, so only rows with an empty CORPID match,
            // and single quotes are doubled. "top 1" keeps each subquery to a single value even
            // when several account or user rows share a gid, and a missing match yields NULL.
            strSql.Append("SELECT *,ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_deploy.ACCGID),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_deploy.MODIFIEDUSER) from ct_bank_deploy where CORPID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The caller's condition is appended after the company filter, so it can only
                // narrow results within that company. It must be a predicate fragment.
                strSql.Append(" and " + strCondition);
            }
            // With no usable sort text, rows are ordered by CREATETIME.
            string SortString = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(SortString))
            {
                strSql.Append(" order by " + SortString);
            }
            else
            {
                strSql.Append(" order by CREATETIME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MsCtBankDeploy GetData(string condition,string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // This repeats the GetDataList query with one extra ACCID subquery but no ORDER BY, so
            // with several matches the row returned depends on the database.
            strSql.Append("SELECT *,ACCID=(select top 1 ACCID from [cw_accitems_gl] where gid=ct_bank_deploy.ACCGID),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_deploy.ACCGID),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_deploy.MODIFIEDUSER) from ct_bank_deploy where CORPID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCtBankDeploy> dataList = SetData(strSql);
            // A missing record gives an empty MsCtBankDeploy, not null.
            if (dataList.Count > 0)
                return dataList[0];
            else
                return new MsCtBankDeploy();
        }

        /// <summary>
        /// 根据sql获取数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        private static List<MsCtBankDeploy> SetData(StringBuilder strSql)
        {
            List<MsCtBankDeploy> dataList = new List<MsCtBankDeploy>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCtBankDeploy data = new MsCtBankDeploy();
                    // Any SQL passed here must supply every column read below, including the
                    // computed ACCNAME and MODIFIEDUSERNAME aliases; otherwise the reader's
                    // indexer throws for the missing column.
                    data.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    data.ACCGID = dataReader["ACCGID"] == null ? "" : Convert.ToString(dataReader["ACCGID"]);
                    // The subquery column ACCNAME is stored in the ACCNAME2 property.
                    data.ACCNAME2 = dataReader["ACCNAME"] == null ? "" : Convert.ToString(dataReader["ACCNAME"]);
                    data.FCYNO = dataReader["FCYNO"] == null ? "" : Convert.ToString(dataReader["FCYNO"]);
                    // VOUDATE and VOUTIME are kept as strings, produced by Convert.ToString from
                    // whatever type the column holds.
                    data.VOUDATE = dataReader["VOUDATE"] == null ? "" : Convert.ToString(dataReader["VOUDATE"]);
                    data.VOUTIME = dataReader["VOUTIME"] == null ? "" : Convert.ToString(dataReader["VOUTIME"]);
                    data.STARTROW = dataReader["STARTROW"] == null ? "" : Convert.ToString(dataReader["STARTROW"]);
                    data.EXPLAN = dataReader["EXPLAN"] == null ? "" : Convert.ToString(dataReader["EXPLAN"]);
                    data.DR = dataReader["DR"] == null ? "" : Convert.ToString(dataReader["DR"]);
                    data.CR = dataReader["CR"] == null ? "" : Convert.ToString(dataReader["CR"]);
                    data.BLC = dataReader["BLC"] == null ? "" : Convert.ToString(dataReader["BLC"]);
                    data.STARTGID = dataReader["STARTGID"] == null ? "" : Convert.ToString(dataReader["STARTGID"]);
                    data.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    data.CREATEUSER = dataReader["CREATEUSER"] == null ? "" : Convert.ToString(dataReader["CREATEUSER"]);
                    // Unlike the text columns, the two timestamps are converted directly rather
                    // than given an empty default.
                    data.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);
                    data.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    data.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    data.MODIFIEDUSERNAME = dataReader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSERNAME"]);
                    dataList.Add(data);
                }
                dataReader.Close();
            }
            return dataList;
        }
        #endregion

        #region 编辑操作
        #region 删除操作
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="OrderCode"></param>
        /// <returns></returns>
        public static DBResult Delete(MsCtBankDeploy head, string strUSERID)
        {
            DBResult db = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection Conn = database.CreateConnection())
            {
                Conn.Open();
                // Wrapping the delete in a transaction lets any exception roll it back and return
                // a failure result.
                DbTransaction Trans = Conn.BeginTransaction();
                try
                {
                    DbCommand cmd = database.GetSqlStringCommand("delete ct_bank_deploy where GID=@GID");
                    // If head.GID is null, ToString throws inside the try. The catch then rolls
                    // back and returns the "please retry" failure instead of an exception.
                    database.AddInParameter(cmd, "@GID", DbType.String, head.GID.ToString().Trim());
                    database.ExecuteNonQuery(cmd, Trans);
                    Trans.Commit();
                }
                catch (Exception)
                {
                    Trans.Rollback();
                    db.Success = false;
                    db.Message = "删除出现错误，请重试!";
                    return db;
                }
            }
            // Success is reported whenever no exception occurred, even when no row had that GID.
            db.Success = true;
            db.Message = "操作成功";
            return db;
        }
        #endregion
        #endregion
    }
}
