using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the CRM clients (table crm_info_client, key GID). ISJHCU: 0 not yet a
    /// regular client, 1 applied for, 2 regular.
    /// </summary>
    public class CRMInfoClientDA
    {
        private const string TABLE = "crm_info_client";
        private const string SQL_SELECT_BY_GID = "SELECT * FROM crm_info_client WHERE GID = @gid";
        private const string SQL_SELECT_TOP1 = "SELECT TOP 1 * FROM crm_info_client ORDER BY OPTIME DESC";
        private const string SQL_DELETE = "DELETE FROM crm_info_client WHERE GID = @gid";
        private const string SQL_ASSIGN = "UPDATE crm_info_client SET SALE = @sale,MODIFIEDUSER = @user,MODIFIEDTIME = GETDATE() WHERE GID = @gid";

        /// <summary>
        /// 取客户; 不存在时返回null
        /// </summary>
        public CRMInfoClientEntity GetModel(string strGID)
        {
            return EntityRowMapper.ReadOneOrNull<CRMInfoClientEntity>(SQL_SELECT_BY_GID, new SqlParameter("@gid", (object)strGID ?? DBNull.Value));
        }

        /// <summary>
        /// 取最近录入的客户; 没有客户时返回null
        /// </summary>
        public CRMInfoClientEntity GetModelTop1()
        {
            return EntityRowMapper.ReadOneOrNull<CRMInfoClientEntity>(SQL_SELECT_TOP1);
        }

        /// <summary>
        /// 新增客户; 成功返回1, 失败返回-1
        /// </summary>
        public int Add(CRMInfoClientEntity entity)
        {
            return EntityRowMapper.Insert(TABLE, entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改客户; 成功返回1, 失败返回-1
        /// </summary>
        public int Update(CRMInfoClientEntity entity)
        {
            return EntityRowMapper.Update(TABLE, "GID", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除客户; 成功返回1, 失败返回-1
        /// </summary>
        public int Delete(string strGID)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE, new SqlParameter("@gid", (object)strGID ?? DBNull.Value)) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除多个客户. strGIDs is the callers' quoted list: 'gid1','gid2'
        /// </summary>
        public bool DeleteList(string strGIDs)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "DELETE FROM crm_info_client WHERE GID IN (" + strGIDs + ")", null) > 0;
        }

        /// <summary>
        /// 执行更新语句; 有记录更新时返回true
        /// </summary>
        public bool updateList(string strSql)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, null) > 0;
        }

        /// <summary>
        /// 客户转正 (ISJHCU = 2: the assignment list approves clients applied for, none in the pool); strGIDs is the callers' quoted list. 返回更新的记录数
        /// </summary>
        public int SetIsJHCU(string strGIDs, string strUser)
        {
            return SetIsJHCU(strGIDs, strUser, 2);
        }

        /// <summary>
        /// 客户转正, overwriting the pool's record (ISJHCU = 2); strGIDs is the callers' quoted list. 返回更新的记录数
        /// </summary>
        public int SetIsJHCUupdate(string strGIDs, string strUser)
        {
            return SetIsJHCU(strGIDs, strUser, 2);
        }

        private int SetIsJHCU(string strGIDs, string strUser, int iState)
        {
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@state", SqlDbType.Int),
                new SqlParameter("@user", SqlDbType.VarChar, 50)
            };
            parms[0].Value = iState;
            parms[1].Value = (object)strUser ?? DBNull.Value;
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "UPDATE crm_info_client SET ISJHCU = @state,MODIFIEDUSER = @user,MODIFIEDTIME = GETDATE() WHERE GID IN (" + strGIDs + ")", parms);
        }

        /// <summary>
        /// 分配客户给业务员; 成功返回空串, 失败返回该客户的ID
        /// </summary>
        public string SetAssign(string strGID, string strSale, string strUser)
        {
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@gid", SqlDbType.VarChar, 50),
                new SqlParameter("@sale", SqlDbType.VarChar, 50),
                new SqlParameter("@user", SqlDbType.VarChar, 50)
            };
            parms[0].Value = (object)strGID ?? DBNull.Value;
            parms[1].Value = (object)strSale ?? DBNull.Value;
            parms[2].Value = (object)strUser ?? DBNull.Value;
            int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_ASSIGN, parms);
            return rows > 0 ? "" : strGID;
        }

        /// <summary>
        /// 查询语句第一行的一个栏位; 没有行时为空串
        /// </summary>
        public string GetStrSQL(string strfield, string strSQL)
        {
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][strfield].ToString();
            }
            return "";
        }
    }
}
