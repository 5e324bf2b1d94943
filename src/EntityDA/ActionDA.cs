/*
 * Loads one row of the action table by GID into an ActionEntity through a parameterized query.
 * Columns are read by position, in the order of the SELECT list. Null columns leave the matching
 * properties unset. When no row matches, the caller gets an entity whose values are all unset
 * instead of null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the actions of the modules (table [action]).
    /// </summary>
    public class ActionDA
    {
        private const string SQL_SELECT_ACTION_BY_GID = " SELECT GID,NAME,DESCRIPTION,MODULEID,CREATEUSER FROM [action] WHERE GID = @gid ";

        /// <summary>
        /// 依照ID查询动作
        /// </summary>
        /// <param name="strGID">动作ID</param>
        /// <returns>动作, 没有时各值为空</returns>
        public ActionEntity GetActionByGID(string strGID)
        {
            ActionEntity actionEntity = new ActionEntity();
            // The parameter is typed as varchar(36), matching the GID length used across these
            // tables.
            SqlParameter parmGID = new SqlParameter("@gid", SqlDbType.VarChar, 36);
            parmGID.Value = strGID;

            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_ACTION_BY_GID, parmGID))
            {
                // Only the first row is read; the using block disposes the reader even if
                // GetString throws.
                if (objReader.Read())
                {
                    if (!objReader.IsDBNull(0))
                    {
                        actionEntity.GID = objReader.GetString(0);
                    }
                    if (!objReader.IsDBNull(1))
                    {
                        actionEntity.ActionName = objReader.GetString(1);
                    }
                    if (!objReader.IsDBNull(2))
                    {
                        actionEntity.Description = objReader.GetString(2);
                    }
                    if (!objReader.IsDBNull(3))
                    {
                        actionEntity.ModuleID = objReader.GetString(3);
                    }
                    if (!objReader.IsDBNull(4))
                    {
                        actionEntity.CreateUserID = objReader.GetString(4);
                    }
                }
            }
            return actionEntity;
        }
    }
}
