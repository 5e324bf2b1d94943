/*
 * Reads and saves the modules shown on a user's main page. GetDataList lists enabled modules.
 * GetUserDataList lists a user's saved module choices joined with each module's details.
 * GetUserMainList adds enabled system modules the user has not saved, at sort 0. Both user queries
 * map their rows through SetUserModuleData. SaveUserSetDetail replaces a user's whole set in one
 * transaction by deleting and then reinserting, and DeleteDetail removes a single saved row by its
 * GID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsMainForm;
using System.Data.Common;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsMainForm
{
    public class MsMainFormDAL
    {
        /// <summary>
        /// 得到列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="companyid">公司</param>
        /// <param name="sort">当前排序</param>
        public static List<Mainmodule> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("[GID],[MODULENAME],[MODULETITLE],[MODULEURL],[MODULEWIDTH],[ISUSE],[ISSYS]");
            // ISUSE<>0 leaves out disabled modules.
            strSql.Append(" from main_module where ISUSE<>0 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended as raw SQL text.
                strSql.Append(" and " + strCondition);
            }
            // When the requested sort gives no usable string, rows fall back to creation order.
            string strSort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by CREATETIME ");
            };

            return SetData(strSql);
        }

        /// <summary>
        /// Text columns go through Convert.ToString, so NULL becomes an empty string. MODULEWIDTH
        /// and ISSYS keep their model defaults when NULL.
        /// </summary>
        private static List<Mainmodule> SetData(StringBuilder strSql)
        {
            List<Mainmodule> tps = new List<Mainmodule>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Mainmodule tp = new Mainmodule();
                    tp.GID = Convert.ToString(reader["GID"]);
                    tp.MODULENAME = Convert.ToString(reader["MODULENAME"]);
                    tp.MODULETITLE = Convert.ToString(reader["MODULETITLE"]);
                    tp.MODULEURL = Convert.ToString(reader["MODULEURL"]);
                    if (reader["MODULEWIDTH"] != DBNull.Value) tp.MODULEWIDTH = Convert.ToInt16(reader["MODULEWIDTH"]);
                    if (reader["ISSYS"] != DBNull.Value) tp.ISSYS = Convert.ToBoolean(reader["ISSYS"]);
                    tps.Add(tp);
                }
                reader.Close();
            }
            return tps;
        }

        /// <summary>
        /// 得到列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="userid">用户名</param>
        /// <param name="sort">当前排序</param>
        public static List<UserMainmoduleSet> GetUserDataList(string strCondition, string userid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("U.GID,U.MODULEID,U.USERID,U.MODULEWIDTH,U.SORT,M.MODULENAME,M.MODULETITLE,M.MODULEURL,M.ISSYS");
            // The left join keeps saved rows whose module no longer exists. Their module columns
            // come back NULL and map to empty strings.
            strSql.Append(" from user_mainmd_set U left join main_module m on (m.GID=U.MODULEID) where U.userid='" + SqlQuote(userid) + "'");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string strSort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                // Without an explicit sort, modules appear in the user's saved order.
                strSql.Append(" order by SORT ");
            };

            return SetUserModuleData(strSql);
        }

        /// <summary>
        /// 得到列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="userid">用户名</param>
        /// <param name="sort">当前排序</param>
        public static List<UserMainmoduleSet> GetUserMainList(string strCondition, string userid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("U.GID,U.MODULEID,U.USERID,U.MODULEWIDTH,U.SORT,M.MODULENAME,M.MODULETITLE,M.MODULEURL,M.ISSYS");
            strSql.Append(" from user_mainmd_set U left join main_module m on (m.GID=U.MODULEID) where U.userid='" + SqlQuote(userid) + "'");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // UNION adds every enabled system module the user has no saved row for, so those
            // modules always show. UNION also removes duplicate rows.
            strSql.Append(" UNION SELECT ");
            // For the added rows, the module GID serves as both the row GID and the MODULEID. The
            // user id is written in as a quoted literal, and the sort is fixed at 0.
            strSql.Append(" GID,GID AS MODULEID,'"+SqlQuote(userid)+"' AS USERID,MODULEWIDTH,0 SORT,MODULENAME,MODULETITLE,MODULEURL,ISSYS");
            strSql.Append(" from main_module WHERE ISSYS=1 AND ISUSE=1 AND GID NOT IN (SELECT MODULEID from user_mainmd_set WHERE userid='"+SqlQuote(userid)+"')");
            // This ORDER BY applies to the whole union. Added system modules have SORT 0, so they
            // come before saved rows with a positive sort.
            strSql.Append(" order by SORT ");

            return SetUserModuleData(strSql);
        }

        /// <summary>
        /// Shared mapper for both user queries. NULL SORT, MODULEWIDTH or ISSYS keeps the model
        /// default. A value outside the Int16 range throws.
        /// </summary>
        private static List<UserMainmoduleSet> SetUserModuleData(StringBuilder strSql)
        {
            List<UserMainmoduleSet> tps = new List<UserMainmoduleSet>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    UserMainmoduleSet tp = new UserMainmoduleSet();
                    tp.GID = Convert.ToString(reader["GID"]);
                    tp.MODULEID = Convert.ToString(reader["MODULEID"]);
                    tp.USERID = Convert.ToString(reader["USERID"]);
                    tp.MODULENAME = Convert.ToString(reader["MODULENAME"]);
                    tp.MODULETITLE = Convert.ToString(reader["MODULETITLE"]);
                    tp.MODULEURL = Convert.ToString(reader["MODULEURL"]);
                    if (reader["SORT"] != DBNull.Value) tp.SORT = Convert.ToInt16(reader["SORT"]);
                    if (reader["MODULEWIDTH"] != DBNull.Value) tp.MODULEWIDTH = Convert.ToInt16(reader["MODULEWIDTH"]);
                    if (reader["ISSYS"] != DBNull.Value) tp.ISSYS = Convert.ToBoolean(reader["ISSYS"]);
                    tps.Add(tp);
                }
                reader.Close();
            }
            return tps;
        }

        /// <summary>
        /// 保存对数据库的更改
        /// </summary>
        public static DBResult SaveUserSetDetail(List<UserMainmoduleSet> bodyList, string userid)
        {
            DBResult rst = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Every existing row for the user is deleted before the new list is inserted.
                    // Because both steps run in one transaction, a failure keeps the old set.
                    DbCommand dcDel = db.GetSqlStringCommand("delete from user_mainmd_set where USERID=@USERID");
                    db.AddInParameter(dcDel, "@USERID", DbType.String, userid);
                    db.ExecuteNonQuery(dcDel, trans);
                    DbCommand dcInsert = db.GetSqlStringCommand(@"insert into user_mainmd_set (GID, MODULEID, USERID,MODULEWIDTH,SORT,CREATEUSER,CREATETIME) 
                                   values (@GID, @MODULEID, @USERID,@MODULEWIDTH,@SORT,@CREATEUSER,@CREATETIME) ");

                    // A null list still runs the delete, so it clears the user's settings.
                    if (bodyList != null)
                    {
                        foreach (UserMainmoduleSet detail in bodyList)
                        {
                            // The same command is reused for every row, so the previous row's
                            // parameters must be cleared first.
                            dcInsert.Parameters.Clear();
                            db.AddInParameter(dcInsert, "@GID", DbType.String, detail.GID);
                            db.AddInParameter(dcInsert, "@MODULEID", DbType.String, detail.MODULEID);
                            // USERID and CREATEUSER come from the argument, not from
                            // detail.USERID, so every inserted row belongs to that user.
                            db.AddInParameter(dcInsert, "@USERID", DbType.String, userid);
                            db.AddInParameter(dcInsert, "@MODULEWIDTH", DbType.Int16, detail.MODULEWIDTH);
                            db.AddInParameter(dcInsert, "@SORT", DbType.Int16, detail.SORT);
                            db.AddInParameter(dcInsert, "@CREATEUSER", DbType.String, userid);
                            db.AddInParameter(dcInsert, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.ExecuteNonQuery(dcInsert, trans);
                        }
                    }

                    trans.Commit();

                }
                catch (Exception)
                {
                    // Any exception rolls back the delete as well as the inserts. The method
                    // returns a failure result instead of rethrowing, and the exception details
                    // are not kept.
                    trans.Rollback();
                    rst.Success = false;
                    rst.Message = "保存出现错误，请重试或联系系统管理员";
                    return rst;
                }
            }
            // This point is reached only after the commit succeeds.
            rst.Success = true;
            rst.Message = "保存成功";
            return rst;
        }

        /// <summary>
        /// 删除用户的模块设置
        /// </summary>
        public static DBResult DeleteDetail(string gid)
        {
            DBResult rst = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The delete is by row GID. Matching no rows still counts as success.
                    DbCommand dcDel = db.GetSqlStringCommand("delete from user_mainmd_set where GID=@GID");
                    db.AddInParameter(dcDel, "@GID", DbType.String, gid);
                    db.ExecuteNonQuery(dcDel, trans);
                    trans.Commit();

                }
                catch (Exception)
                {
                    trans.Rollback();
                    rst.Success = false;
                    rst.Message = "删除出现错误，请重试或联系系统管理员";
                    return rst;
                }
            }
            rst.Success = true;
            rst.Message = "删除成功";
            return rst;
        }

        private static string SqlQuote(string value)
        {
            // Single quotes are doubled so the user id can sit inside a SQL string literal. Null
            // becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
