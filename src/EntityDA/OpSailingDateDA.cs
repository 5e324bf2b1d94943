/*
 * Reads, inserts and updates sailing-schedule notices in op_sailingdate, adds their attachment
 * rows to op_sailingdateurl, and flags notices as deleted. The insert and update methods open a
 * transaction and write the notice row. They then hand the same transaction to InsertUrl, so the
 * notice and its attachment commit or roll back together. InsertUrl quietly does nothing when
 * there is no attachment. The read and the bulk statements run on their own connections without a
 * transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 船期公告(op_sailingdate)及其附件(op_sailingdateurl)
    /// </summary>
    public class OpSailingDateDA
    {
        #region SqlParameter
        private const string PARM_MODULE_GID = "@GID";
        #endregion

        #region SQL
        /// <summary>
        /// GetID reads these fourteen columns by position, so their order here must match the
        /// ordinals used there.
        /// </summary>
        private const string SQL_SELECT_INFO = "select GID,TITLE,CONTENTS,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETE,DELETETIME,DELETEUSER,ISISSUE,BEGINTIME,ENDTIME,CORPID from op_sailingdate where GID=@GID";

        /// <summary>
        /// The server supplies every timestamp, and new notices start as not deleted and not
        /// issued. BEGINTIME and ENDTIME are not written by this statement.
        /// </summary>
        private const string SQL_INSERT_INFO = "insert into op_sailingdate(GID,TITLE,CONTENTS,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETE,DELETETIME,DELETEUSER,ISISSUE,CORPID) values(@GID,@TITLE,@CONTENTS,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),0,getdate(),@DELETEUSER,0,@CORPID)";

        /// <summary>
        /// Only the title, the contents and the modifier change; the creation, deletion and issue
        /// fields are kept.
        /// </summary>
        private const string SQL_UPDATE_INFO = "update op_sailingdate set TITLE=@TITLE,CONTENTS=@CONTENTS,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=getdate() where GID=@GID";

        private const string SQL_INSERT_URL = "insert into op_sailingdateurl(GID,LINKGID,AFFIXNAME,AFFIXURL,AFFIXSIZE,TABLENAME) values(@GID,@LINKGID,@AFFIXNAME,@AFFIXURL,@AFFIXSIZE,@TABLENAME)";
        #endregion

        /// <summary>
        /// 得到实体对象
        /// </summary>
        /// <param name="strGID">船期公告GID</param>
        /// <returns></returns>
        public OpSailingDateEntity GetID(string strGID)
        {
            // A new entity is returned even when no row matches, so callers get an object with
            // unset fields rather than null.
            OpSailingDateEntity opSailingDateEntity = new OpSailingDateEntity();
            // This parameter is declared 100 characters wide, while the writers below declare GID
            // as 36 or 50.
            SqlParameter parm = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 100);
            parm.Value = strGID;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INFO, new SqlParameter[] { parm }))
            {
                // GID is the lookup key; should several rows match, the fields of the last row
                // read win.
                while (dr.Read())
                {
                    if (!dr.IsDBNull(0)) opSailingDateEntity.GID = dr.GetString(0);
                    if (!dr.IsDBNull(1)) opSailingDateEntity.TITLE = dr.GetString(1);
                    if (!dr.IsDBNull(2)) opSailingDateEntity.CONTENTS = dr.GetString(2);
                    if (!dr.IsDBNull(3)) opSailingDateEntity.CREATEUSER = dr.GetString(3);
                    if (!dr.IsDBNull(4)) opSailingDateEntity.CREATETIME = dr.GetDateTime(4);
                    if (!dr.IsDBNull(5)) opSailingDateEntity.MODIFIEDUSER = dr.GetString(5);
                    if (!dr.IsDBNull(6)) opSailingDateEntity.MODIFIEDTIME = dr.GetDateTime(6);
                    // ISDELETE and ISISSUE are read with GetBoolean, so these columns must come
                    // back as bit values.
                    if (!dr.IsDBNull(7)) opSailingDateEntity.ISDELETE = dr.GetBoolean(7);
                    if (!dr.IsDBNull(8)) opSailingDateEntity.DELETETIME = dr.GetDateTime(8);
                    if (!dr.IsDBNull(9)) opSailingDateEntity.DELETEUSER = dr.GetString(9);
                    if (!dr.IsDBNull(10)) opSailingDateEntity.ISISSUE = dr.GetBoolean(10);
                    if (!dr.IsDBNull(11)) opSailingDateEntity.BEGINTIME = dr.GetDateTime(11);
                    if (!dr.IsDBNull(12)) opSailingDateEntity.ENDTIME = dr.GetDateTime(12);
                    if (!dr.IsDBNull(13)) opSailingDateEntity.CORPID = dr.GetString(13);
                }
            }
            return opSailingDateEntity;
        }

        /// <summary>
        /// 插入船期公告,有附件时同时插入附件
        /// </summary>
        /// <returns>1成功,负数失败</returns>
        public int InserInfo(OpSailingDateEntity infoEntity, OpSailingDateUrlEntity urlEntity)
        {
            // Stays 0 until the commit succeeds; a failure leaves through the rethrow below.
            int strRlt = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[] {
                        new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36),
                        new SqlParameter("@TITLE", SqlDbType.VarChar, 100),
                        new SqlParameter("@CONTENTS", SqlDbType.VarChar),
                        new SqlParameter("@CREATEUSER", SqlDbType.VarChar, 36),
                        new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                        new SqlParameter("@DELETEUSER", SqlDbType.VarChar, 36),
                        new SqlParameter("@CORPID", SqlDbType.VarChar, 36)
                    };
                    // GID is passed as given, without the DBNull substitution that the other
                    // fields get.
                    parms[0].Value = infoEntity.GID;
                    parms[1].Value = (object)infoEntity.TITLE ?? DBNull.Value;
                    parms[2].Value = (object)infoEntity.CONTENTS ?? DBNull.Value;
                    parms[3].Value = (object)infoEntity.CREATEUSER ?? DBNull.Value;
                    parms[4].Value = (object)infoEntity.MODIFIEDUSER ?? DBNull.Value;
                    parms[5].Value = (object)infoEntity.DELETEUSER ?? DBNull.Value;
                    parms[6].Value = (object)infoEntity.CORPID ?? DBNull.Value;
                    // The notice row is written before the attachment, both inside trans, so a
                    // failing attachment insert also undoes the notice.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_INFO, parms);
                    InsertUrl(trans, urlEntity);
                    trans.Commit();
                    strRlt = 1;
                }
                catch (Exception ex)
                {
                    // Rolling back before rethrowing leaves neither row behind, and the caller
                    // then receives the exception instead of a return value.
                    trans.Rollback();
                    strRlt = -2;
                    throw ex;
                }
                finally
                {
                    // This sits in finally, so it runs after either the commit or the rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return strRlt;
        }

        /// <summary>
        /// 只插入附件
        /// </summary>
        /// <returns>1成功,负数失败</returns>
        public int InserInfo(OpSailingDateUrlEntity urlEntity)
        {
            int strRlt = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Only the attachment is written. When urlEntity is null or has an empty GID,
                    // InsertUrl writes nothing, an empty transaction commits, and 1 is still
                    // returned.
                    InsertUrl(trans, urlEntity);
                    trans.Commit();
                    strRlt = 1;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    strRlt = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return strRlt;
        }

        /// <summary>
        /// 更新船期公告,有附件时同时插入附件
        /// </summary>
        /// <returns>1成功,负数失败</returns>
        public int UpdateInfo(OpSailingDateEntity infoEntity, OpSailingDateUrlEntity urlEntity)
        {
            int strRlt = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[] {
                        new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36),
                        new SqlParameter("@TITLE", SqlDbType.VarChar, 100),
                        new SqlParameter("@CONTENTS", SqlDbType.VarChar),
                        new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36)
                    };
                    parms[0].Value = infoEntity.GID;
                    parms[1].Value = (object)infoEntity.TITLE ?? DBNull.Value;
                    parms[2].Value = (object)infoEntity.CONTENTS ?? DBNull.Value;
                    parms[3].Value = (object)infoEntity.MODIFIEDUSER ?? DBNull.Value;
                    // The update's row count is not checked: if no notice has this GID, the
                    // attachment is still inserted and 1 is returned.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_INFO, parms);
                    InsertUrl(trans, urlEntity);
                    trans.Commit();
                    strRlt = 1;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    strRlt = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return strRlt;
        }

        /// <summary>
        /// 附件(页面未上传文件时附件GID为空,不插入)
        /// </summary>
        private void InsertUrl(SqlTransaction trans, OpSailingDateUrlEntity urlEntity)
        {
            // A missing attachment is not an error, so all three public writers can pass one
            // unconditionally.
            if (urlEntity == null || String.IsNullOrEmpty(urlEntity.GID))
                return;
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 50),
                new SqlParameter("@LINKGID", SqlDbType.VarChar, 50),
                new SqlParameter("@AFFIXNAME", SqlDbType.VarChar, 200),
                new SqlParameter("@AFFIXURL", SqlDbType.VarChar, 500),
                new SqlParameter("@AFFIXSIZE", SqlDbType.VarChar, 50),
                new SqlParameter("@TABLENAME", SqlDbType.VarChar, 50)
            };
            parms[0].Value = urlEntity.GID;
            parms[1].Value = (object)urlEntity.LINKGID ?? DBNull.Value;
            parms[2].Value = (object)urlEntity.AFFIXNAME ?? DBNull.Value;
            parms[3].Value = (object)urlEntity.AFFIXURL ?? DBNull.Value;
            parms[4].Value = (object)urlEntity.AFFIXSIZE ?? DBNull.Value;
            parms[5].Value = (object)urlEntity.TABLENAME ?? DBNull.Value;
            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_URL, parms);
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="strSql">更新语句</param>
        /// <param name="strUserID">用户GID</param>
        /// <returns>1有记录被更新,-1无记录被更新</returns>
        public int UpdateInfoCNTRTOTAL(string strSql, string strUserID)
        {
            // Runs the caller's statement as given, on its own connection and outside any
            // transaction, and reports only whether any row changed: 3 rows gives 1, 0 rows gives
            // -1.
            int count = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, null);
            return count > 0 ? 1 : -1;
        }

        /// <summary>
        /// 批量删除(置删除标记)
        /// </summary>
        /// <param name="strSel">条件(" or gid='...'")</param>
        /// <param name="strUserID">用户GID</param>
        /// <returns>空串成功,否则错误信息</returns>
        public string GetOpSailingDateDel(string strSel, string strUserID)
        {
            // The base condition 1=0 matches nothing, so only the appended terms select rows. For
            // example, strSel " or gid='A' or gid='B'" flags those two notices, and an empty
            // strSel flags none. Single quotes in the user id are doubled so the id stays inside
            // its string literal, and a null id is written as an empty string.
            string strSql = "update op_sailingdate set ISDELETE=1,DELETETIME=getdate(),DELETEUSER='" + (strUserID ?? "").Replace("'", "''") + "' where 1=0 " + strSel;
            bool deleted = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            return deleted ? "" : "船期公告信息表op_sailingdate删除操作出错！";
        }
    }
}
