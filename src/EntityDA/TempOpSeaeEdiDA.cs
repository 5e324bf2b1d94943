using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the sea export businesses read from an EDI file before they are taken in
    /// (table temp_op_seae_edi); DOCGID groups the rows of one file.
    /// </summary>
    public class TempOpSeaeEdiDA
    {
        private const string TABLE = "temp_op_seae_edi";
        private const string SQL_SELECT_BY_DOCGID = "SELECT * FROM temp_op_seae_edi WHERE DOCGID = @docgid";

        /// <summary>
        /// 新增一条导入记录; 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(TempOpSeaeEdiEntity entity)
        {
            return EntityRowMapper.Insert(TABLE, entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 一个EDI文件导入的全部记录
        /// </summary>
        public IList<TempOpSeaeEdiEntity> GetByGroupID(string strDOCGID)
        {
            IList<TempOpSeaeEdiEntity> list = new List<TempOpSeaeEdiEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_DOCGID, new SqlParameter("@docgid", (object)strDOCGID ?? DBNull.Value)))
            {
                while (reader.Read())
                {
                    TempOpSeaeEdiEntity entity = new TempOpSeaeEdiEntity();
                    EntityRowMapper.Fill(entity, reader);
                    list.Add(entity);
                }
            }
            return list;
        }
    }
}
