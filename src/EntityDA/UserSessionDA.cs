/*
 * Looks up user_session rows for one user ID and session type, using a parameterized text query
 * run through SqlHelper against its local-transaction connection string. Each column is copied
 * onto a UserSessionEntity by ordinal position only when it is not NULL, so NULL columns leave the
 * entity's existing values unchanged. The entity is returned inside a list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
using System.Collections;

namespace CalbeRo.EntityDA
{
    public class UserSessionDA
    {
        /// <summary>
        /// The parameter names here must match the placeholders in the SQL text below, or the query
        /// fails to bind.
        /// </summary>
        string PARM_USER_SESSION_CREATE_USER = "@create_user";
        string PARM_USER_SEESION_TYPE = "@type";

        string SQL_SELECT_USER_SESSION_BY_USERID = @"SELECT  GID, SESSIONID, CREATETIME, CREATEUSER, ISDELETE, DELETETIME, EXPIRESMINS, TYPE FROM  user_session WHERE USERID = @create_user AND TYPE = @type";

        public UserSessionDA()
        {

        }

        /// <summary>
        /// 获取 所有的 user_session
        /// </summary>
        /// <returns></returns>
        public IList<UserSessionEntity> GetUserSessionByUserID(string tempUserID, int tempType)
        {
            IList<UserSessionEntity> tempList = new List<UserSessionEntity>();
            // The user ID parameter is declared as VarChar of size 36 and the type as Int,
            // matching the order of the Value assignments that follow.
            SqlParameter[] parms = new SqlParameter[] {   
                    new SqlParameter(PARM_USER_SESSION_CREATE_USER, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_USER_SEESION_TYPE, SqlDbType.Int)  
            };
            parms[0].Value = tempUserID;
            parms[1].Value = tempType;
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_SESSION_BY_USERID, parms))
            {
                try
                {
                    UserSessionEntity user_session = new UserSessionEntity();
                    while (reader.Read())
                    {
                        // The typed Get methods throw on a database NULL, so each column is
                        // checked before it is read.
                        if (!reader.IsDBNull(0))//判断是否为空
                        {
                            user_session.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            user_session.SessionID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            // Each typed getter must match the column's SQL type (datetime, bit,
                            // int), or the read throws an InvalidCastException.
                            user_session.CreateTime = reader.GetDateTime(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            user_session.CreateUser = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            user_session.IsDelete = reader.GetBoolean(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            user_session.DeleteTime = reader.GetDateTime(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            user_session.ExpiresMinutes = reader.GetInt32(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            user_session.Type = reader.GetInt32(7);
                        }
                    }
                    tempList.Add(user_session);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return tempList;
        }
    }
}
