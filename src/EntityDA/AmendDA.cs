/*
 * Reads and writes rows of the op_amend table through SqlHelper and maps each row to an
 * AmendEntity. Both readers use the same nine-column SELECT list and map the columns by ordinal 0
 * to 8 in that order, so any change to the column list must be matched in both mapping blocks.
 * Lookups are single reader calls on the local-transaction connection string. The batch insert
 * opens a transaction, runs one INSERT per entity on it and commits only after all of them
 * succeed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    public class AmendDA
    {
        private const String PARM_AMEND_GID = "@gid";
        private const String PARM_AMEND_BSNO = "@bsno";
        private const String PARM_AMEND_PARENT_ID = "@parent_id";
        private const String PARM_AMEND_FEE_STATUS = "@fee_status";
        private const String PARM_AMEND_ACC_DATE = "@acc_date";
        private const String PARM_AMEND_CREATE_USER = "@create_user";
        private const String PARM_AMEND_CREATE_TIME = "@create_time";
        private const String PARM_AMEND_REASON = "@reason";
        private const String PARM_AMEND_REMARKS = "@remarks";

        private const String SQL_SELECT_AMEND_BY_PARENT_ID = "SELECT GID, BSNO, PARENTID, FEESTATUS, ACCDATE, CREATEUSER, CREATETIME, REASON, REMARKS FROM op_amend WHERE PARENTID = @parent_id";
        private const String SQL_SELECT_AMEND_BY_GID = "SELECT GID, BSNO, PARENTID, FEESTATUS, ACCDATE, CREATEUSER, CREATETIME, REASON, REMARKS FROM op_amend WHERE GID = @gid";
        private const String SQL_SELECT_AMEND_BY_BSNO = "SELECT GID, BSNO, PARENTID, FEESTATUS, ACCDATE, CREATEUSER, CREATETIME, REASON, REMARKS FROM op_amend WHERE BSNO = @bsno";
        /// <summary>
        /// ACCDATE is not among the inserted columns, so an entity's ACCDate is never written here,
        /// and CREATETIME comes from the server's getdate() rather than from the entity's
        /// CreateTime.
        /// </summary>
        private const String SQL_INSERT_AMEND = "INSERT INTO op_amend(GID, BSNO, PARENTID, FEESTATUS, CREATEUSER, CREATETIME, REASON, REMARKS) "
          + " VALUES(@gid,@bsno,@parent_id,@fee_status,@create_user,getdate(),@reason,@remarks)";

        /// <summary>
        /// 根据GID获取修改原因记录
        /// </summary>
        /// <returns></returns>
        public CalbeRo.Models.AmendEntity GetAmendByGID(string tempGID)
        {
            // Stays null when no row matches, and that null is what the caller gets back for an
            // unknown GID.
            CalbeRo.Models.AmendEntity tempAmend = null;
            SqlParameter parm = new SqlParameter(PARM_AMEND_GID, SqlDbType.VarChar, 36);
            parm.Value = tempGID;

            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_AMEND_BY_GID, parm))
            {
                
                try
                {
                    // Each row replaces tempAmend, so if several rows share the GID, the last one
                    // read is returned.
                    while (rdr.Read())
                    {
                        tempAmend = new CalbeRo.Models.AmendEntity();

                        // A NULL column leaves the property at its default: null for strings, 0
                        // for FeeStatus and DateTime.MinValue for the dates. GetInt32 and
                        // GetDateTime need the stored columns to be int and datetime, or they
                        // throw InvalidCastException.
                        if (!rdr.IsDBNull(0)) { tempAmend.GID = rdr.GetString(0); }
                        if (!rdr.IsDBNull(1)) { tempAmend.BSNO = rdr.GetString(1); }

                        if (!rdr.IsDBNull(2)) { tempAmend.ParentID= rdr.GetString(2); }
                        if (!rdr.IsDBNull(3)) { tempAmend.FeeStatus = rdr.GetInt32(3); }
                        if (!rdr.IsDBNull(4)) { tempAmend.ACCDate = rdr.GetDateTime(4); }
                        if (!rdr.IsDBNull(5)) { tempAmend.CreateUser = rdr.GetString(5); }
                        if (!rdr.IsDBNull(6)) { tempAmend.CreateTime = rdr.GetDateTime(6); }
                        if (!rdr.IsDBNull(7)) { tempAmend.Reason = rdr.GetString(7); }
                        if (!rdr.IsDBNull(8)) { tempAmend.Remarks = rdr.GetString(8); }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using

            return tempAmend;
        }

        /// <summary>
        /// 根据GroupID获取修改原因列表
        /// </summary>
        /// <returns></returns>
        public IList<CalbeRo.Models.AmendEntity> GetAmendsByGroupID(string tempParentID)
        {

            // Starts empty, so a parent ID with no amendment rows yields an empty list rather than
            // null.
            IList<CalbeRo.Models.AmendEntity> amends = new List<CalbeRo.Models.AmendEntity>();
            SqlParameter parm = new SqlParameter(PARM_AMEND_PARENT_ID, SqlDbType.VarChar, 100);
            parm.Value = tempParentID;

            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_AMEND_BY_PARENT_ID, parm))
            {
                 
                try
                {
                    while (rdr.Read())
                    {
                        // A fresh entity for each row keeps the list elements independent of each
                        // other.
                        CalbeRo.Models.AmendEntity tempAmend = new CalbeRo.Models.AmendEntity();

                        if (!rdr.IsDBNull(0)) { tempAmend.GID = rdr.GetString(0); }
                        if (!rdr.IsDBNull(1)) { tempAmend.BSNO = rdr.GetString(1); }

                        if (!rdr.IsDBNull(2)) { tempAmend.ParentID = rdr.GetString(2); }
                        if (!rdr.IsDBNull(3)) { tempAmend.FeeStatus = rdr.GetInt32(3); }
                        if (!rdr.IsDBNull(4)) { tempAmend.ACCDate= rdr.GetDateTime(4); }
                        if (!rdr.IsDBNull(5)) { tempAmend.CreateUser = rdr.GetString(5); }
                        if (!rdr.IsDBNull(6)) { tempAmend.CreateTime = rdr.GetDateTime(6); }
                        if (!rdr.IsDBNull(7)) { tempAmend.Reason = rdr.GetString(7); }
                        if (!rdr.IsDBNull(8)) { tempAmend.Remarks = rdr.GetString(8); }

                        amends.Add(tempAmend);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using

            return amends;
        }

        /// <summary>
        /// 批量创建修改原因记录
        /// </summary>
        /// <returns></returns>
        public int InsertAmends(IList<CalbeRo.Models.AmendEntity> tempAmendEntities)
        {

            int resutl = 0;

            // Only the first entity's GID is checked. A null there skips the whole batch and
            // returns 0, while later entities are sent whatever their GID holds. The list needs at
            // least one element, because reading index 0 of an empty list throws
            // ArgumentOutOfRangeException.
            if (tempAmendEntities[0].GID != null)
            {
                //获取本地数据库连接
                using (SqlTransaction localTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                {
                    try
                    {
                        //更新实体,参数就无需重复定义，取动态数组中元素的值即可
                        SqlParameter[] parms = null;

                        foreach (CalbeRo.Models.AmendEntity mdl in tempAmendEntities)
                        {

                            // A new parameter array is built for each entity, so no SqlParameter
                            // object is shared between the executed commands.
                            parms = new SqlParameter[] { 
                                new SqlParameter(PARM_AMEND_GID,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_AMEND_BSNO,SqlDbType.VarChar,100), 
                                new SqlParameter(PARM_AMEND_PARENT_ID,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_AMEND_FEE_STATUS,SqlDbType.Int),
                                new SqlParameter(PARM_AMEND_CREATE_USER,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_AMEND_REASON,SqlDbType.VarChar,100),
                                new SqlParameter(PARM_AMEND_REMARKS,SqlDbType.VarChar,100)
                            };

                            parms[0].Value = mdl.GID;
                            parms[1].Value = mdl.BSNO;
                            parms[2].Value = mdl.ParentID;
                            parms[3].Value = mdl.FeeStatus;
                            parms[4].Value = mdl.CreateUser;
                            parms[5].Value = mdl.Reason;
                            parms[6].Value = mdl.Remarks;

                            // Every insert runs on localTrans, so none of the rows is committed
                            // until the Commit after the loop.
                            SqlHelper.ExecuteNonQuery(localTrans, CommandType.Text, SQL_INSERT_AMEND, parms);
                        }
                       
                        // The commit comes after the loop, so a failure on, say, the third of five
                        // entities also rolls back the first two. A result of 1 means the whole
                        // batch was stored.
                        localTrans.Commit();
                        resutl = 1;

                    }
                    catch (Exception e)
                    {
                        //回滚并记录日志
                        resutl = -1;
                        // After the rollback the exception is rethrown, so the caller sees the
                        // exception instead of a return value, and the method only ever returns 0
                        // or 1.
                        localTrans.Rollback();
                        resutl = -2;
                        //将错误涌出
                        throw e;
                    }
                    finally
                    {
                        // Runs after both commit and rollback, including when the exception is
                        // being rethrown.
                        SqlHelper.CloseConnection();
                    }
                }
            }

            return resutl;
        }
    }
}
