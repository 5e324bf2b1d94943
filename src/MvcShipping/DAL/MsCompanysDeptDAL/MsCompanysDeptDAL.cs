/*
 * Reads and deletes rows of the sys_Dept table. GetDataList and GetData build a SELECT text and
 * pass it to SetData, which runs it on the configured default database and turns each row into a
 * MsCompanysDept. Delete first counts users who are linked both to the department's name and to
 * the given company id, and refuses when any exist. Only then does it remove the row by GID inside
 * a transaction. Every outcome is reported in a DBResult rather than thrown.
 */
using System;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.MsCompanysDept;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsCompanysDeptDAL
{
    public class MsCompanysDeptDAL
    {
        #region 查询操作
        /// <summary>
        /// 获取LIST
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsCompanysDept> GetDataList(string strCondition,string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            // "1=1" is always true, so an optional condition can be added with a leading " and "
            // without checking whether a WHERE clause is already there. strCondition is inserted
            // verbatim, so it must be a complete predicate fragment such as DEPTNO='01'.
            strSql.Append("SELECT * from sys_Dept where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            string SortString = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(SortString))
            {
                strSql.Append(" order by " + SortString);
            }
            else
            {
                strSql.Append(" order by DEPTNO,MODIFIEDTIME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MsCompanysDept GetData(string condition,string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from sys_Dept where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            // Only the first row is used, and no ORDER BY is added here, so with several matches
            // the database decides which row comes back. When nothing matches, an empty
            // MsCompanysDept is returned instead of null, so callers cannot test for null to
            // detect "not found".
            List<MsCompanysDept> dataList = SetData(strSql);
            if (dataList.Count > 0)
                return dataList[0];
            else
                return new MsCompanysDept();
        }

        /// <summary>
        /// 根据sql获取数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        private static List<MsCompanysDept> SetData(StringBuilder strSql)
        {
            List<MsCompanysDept> dataList = new List<MsCompanysDept>();

            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if mapping a row throws, so the connection
            // is released on failure too.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCompanysDept data = new MsCompanysDept();
                    data.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    data.LINKID = dataReader["LINKID"] == null ? "" : Convert.ToString(dataReader["LINKID"]);
                    data.DEPTNO = dataReader["DEPTNO"] == null ? "" : Convert.ToString(dataReader["DEPTNO"]);
                    data.DEPTNAME = dataReader["DEPTNAME"] == null ? "" : Convert.ToString(dataReader["DEPTNAME"]);
                    data.FINANCESOFTCODE = dataReader["FINANCESOFTCODE"] == null ? "" : Convert.ToString(dataReader["FINANCESOFTCODE"]);
                    data.MANAGE1 = dataReader["MANAGE1"] == null ? "" : Convert.ToString(dataReader["MANAGE1"]);
                    data.MANAGE2 = dataReader["MANAGE2"] == null ? "" : Convert.ToString(dataReader["MANAGE2"]);
                    data.REMARK = dataReader["REMARK"] == null ? "" : Convert.ToString(dataReader["REMARK"]);
                    data.CREATEUSER = dataReader["CREATEUSER"] == null ? "" : Convert.ToString(dataReader["CREATEUSER"]);
                    data.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);
                    data.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    data.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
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
        public static DBResult Delete(MsCompanysDept headData, string LINKID)
        {
            DBResult db = new DBResult();
            T_ALL_DA dal = new T_ALL_DA();
            // Counts users whose GID appears both in user_baseinfo rows with this department name
            // and in user_company rows for company LINKID. Matching is by DEPTNAME, not GID, so
            // headData must carry the department name, and a null DEPTNAME or LINKID throws at
            // this point. Single quotes are doubled so a name like O'Neil stays inside the string
            // literal.
            string SQL = "SELECT count(*) as inum from [user] where GID in (select USERID from [user_baseinfo] where DEPTNAME='" + headData.DEPTNAME.ToString().Trim().Replace("'", "''") + "') and GID in (select USERID from [user_company] where COMPANYID='" + LINKID.Trim().Replace("'", "''") + "')";
            
            int i = int.Parse(dal.GetStrSQL("inum", SQL));
            // Any linked user blocks the delete, with a message asking that the department's staff
            // be removed first. No transaction has been opened yet, so nothing needs rolling back.
            if (i > 0)
            {
                db.Success = false;
                db.Message = "此部门拥有人员信息，请先删除！";
                return db;
            }

            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection Conn = database.CreateConnection())
            {
                Conn.Open();
                // The single delete runs in a transaction so that any exception rolls it back and
                // returns a failure message instead of propagating.
                DbTransaction Trans = Conn.BeginTransaction();
                try
                {
                    DbCommand cmd = database.GetSqlStringCommand("delete from [sys_dept] where GID=@GID");
                    // A null GID is sent as an empty string, so the statement still runs and only
                    // removes rows whose GID is empty.
                    database.AddInParameter(cmd, "@GID", DbType.String, headData.GID ?? "");

                    database.ExecuteNonQuery(cmd, Trans);
                    Trans.Commit();
                }
                catch (Exception)
                {
                    Trans.Rollback();
                    db.Success = false;
                    db.Message = "删除出现错误，请重试";
                    return db;
                }
            }
            // Success is reported whenever no exception occurred, even when zero rows matched the
            // GID.
            db.Success = true;
            db.Message = "操作成功";
            return db;
        }
        #endregion

        
        #endregion
    }
}
