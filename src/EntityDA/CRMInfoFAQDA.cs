using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the CRM questions and answers (table crm_info_faq, key GID).
    /// </summary>
    public class CRMInfoFAQDA
    {
        private const string TABLE = "crm_info_faq";
        private const string SQL_SELECT_BY_GID = "SELECT * FROM crm_info_faq WHERE GID = @gid";

        /// <summary>
        /// 取问答; 不存在时返回null
        /// </summary>
        public CRMInfoFAQEntity GetModel(string strGID)
        {
            return EntityRowMapper.ReadOneOrNull<CRMInfoFAQEntity>(SQL_SELECT_BY_GID, new SqlParameter("@gid", (object)strGID ?? DBNull.Value));
        }

        /// <summary>
        /// 新增问答; 成功返回1, 失败返回-1
        /// </summary>
        public int Add(CRMInfoFAQEntity entity)
        {
            return EntityRowMapper.Insert(TABLE, entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除问答. strGIDs is the callers' quoted list: 'gid1','gid2'
        /// </summary>
        public bool Deletes(string strGIDs)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "DELETE FROM crm_info_faq WHERE GID IN (" + strGIDs + ")", null) > 0;
        }
    }
}
