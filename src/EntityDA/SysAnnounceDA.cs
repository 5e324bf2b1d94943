using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the announcements (table sys_announce, key GID). TYPE 1 is an internal
    /// announcement, 2 an external one (for clients); an announcement shows once ISISSUE = 1, and
    /// deleting marks it ISDELETE = 1. A user has read an announcement once sys_announce_set holds a
    /// row for it with CLIENTGID = the user.
    /// </summary>
    public class SysAnnounceDA
    {
        private const string TABLE = "sys_announce";
        private const string SQL_SELECT_BY_GID = "SELECT * FROM sys_announce WHERE GID = @gid";
        private const string SQL_IS_USER = "SELECT COUNT(*) FROM [user] WHERE GID = @user";
        private const string SQL_SELECT_ISSUED = "SELECT * FROM sys_announce WHERE ISISSUE = 1 AND ISDELETE = 0 {0} ORDER BY CREATETIME DESC";
        private const string SQL_COUNT_UNREAD = "SELECT COUNT(*) FROM sys_announce WHERE ISISSUE = 1 AND ISDELETE = 0 {0} " +
                                                " AND GID NOT IN (SELECT ANNOUNCEGID FROM sys_announce_set WHERE CLIENTGID = @user)";

        /// <summary>
        /// 取公告; 不存在时返回GID为空的实体
        /// </summary>
        public SysAnnounceEntity GetID(string strGID)
        {
            return EntityRowMapper.ReadOne<SysAnnounceEntity>(SQL_SELECT_BY_GID, new SqlParameter("@gid", (object)strGID ?? DBNull.Value));
        }

        /// <summary>
        /// 新增公告; 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(SysAnnounceEntity entity)
        {
            if (entity.CREATETIME == DateTime.MinValue) entity.CREATETIME = DateTime.Now; // the column's default, getdate(), for a form that leaves it unset
            return EntityRowMapper.Insert(TABLE, entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改公告; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfo(SysAnnounceEntity entity)
        {
            return EntityRowMapper.Update(TABLE, "GID", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行更新语句; 有记录更新返回1, 否则返回-1 (as its callers check)
        /// </summary>
        public int UpdateInfoCNTRTOTAL(string strSql, string strUserID)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除公告 (ISDELETE = 1). strWhere is the callers' list of " or GID='...'" conditions.
        /// </summary>
        /// <returns>空串为成功, 否则为错误信息</returns>
        public string GetSysAnnounceDel(string strWhere, string strUserID)
        {
            try
            {
                SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                    "UPDATE sys_announce SET ISDELETE = 1,DELETEUSER = @user,DELETETIME = GETDATE() WHERE 1=0 " + strWhere,
                    new SqlParameter("@user", (object)strUserID ?? DBNull.Value));
                return "";
            }
            catch (SqlException ex)
            {
                return ex.Message.Replace("'", "").Replace("\r", " ").Replace("\n", " ");
            }
        }

        /// <summary>
        /// iKind 1: 用户未读的已发布公告数. iKind 2: 用户可见的公告类型, "0" for all (a system user),
        /// "2" (external) for anyone else.
        /// </summary>
        public string GetTYPENUM(string strUserID, int iKind)
        {
            string typeFilter = VisibleType(strUserID) == 0 ? "" : " AND TYPE = 2";
            if (iKind == 2)
            {
                return VisibleType(strUserID).ToString();
            }
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                string.Format(SQL_COUNT_UNREAD, typeFilter), new SqlParameter("@user", (object)strUserID ?? DBNull.Value));
            return Convert.ToInt32(count).ToString();
        }

        /// <summary>
        /// 用户可见的全部已发布公告, 最新的在前
        /// </summary>
        public IList<SysAnnounceEntity> GetALLTYPE(string strUserID)
        {
            string typeFilter = VisibleType(strUserID) == 0 ? "" : " AND TYPE = 2";
            IList<SysAnnounceEntity> list = new List<SysAnnounceEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, string.Format(SQL_SELECT_ISSUED, typeFilter), null))
            {
                while (reader.Read())
                {
                    SysAnnounceEntity entity = new SysAnnounceEntity();
                    EntityRowMapper.Fill(entity, reader);
                    list.Add(entity);
                }
            }
            return list;
        }

        private int VisibleType(string strUserID)
        {
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_IS_USER, new SqlParameter("@user", (object)strUserID ?? DBNull.Value));
            return Convert.ToInt32(count) > 0 ? 0 : 2;
        }
    }
}
