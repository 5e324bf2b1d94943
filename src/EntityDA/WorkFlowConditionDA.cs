/*
 * Loads one workflow start condition by its GID from the workflow_condition table into a
 * WorkFlowConditionEntity. The single method binds the ID as the @gid parameter of a fixed SELECT
 * and runs it through SqlHelper on the local-transaction connection string. It then copies each
 * non-null column into the entity by ordinal position. The reader is disposed when the using block
 * ends.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 流程起始条件数据库操作（数据层）
    /// </summary>
    public class WorkFlowConditionDA
    {
        private const string PARM_WORKFLOW_CONDITION_GID = "@gid";
        private const string PARM_WORKFLOW_CONDITION_NAME = "@name";
        private const string PARM_WORKFLOW_CONDITION_DESCRIPTION = "@description";
        private const string PARM_WORKFLOW_CONDITION_QUERY_TABLE = "@query_table";
        private const string PARM_WORKFLOW_CONDITION_QUERY_SQL_STR = "@query_sql_str";
        private const string PARM_WORKFLOW_CONDITION_CREATE_USER = "@create_user";
        private const string PARM_WORKFLOW_CONDITION_CREATE_TIME = "@create_time";
        private const string PARM_WORKFLOW_CONDITION_MODIFIED_USER = "@modified_user";
        private const string PARM_WORKFLOW_CONDITION_MODIFIED_TIME = "@modified_time";
        private const string PARM_WORKFLOW_CONDITION_STATE = "@state";
        private const string PARM_WORKFLOW_CONDITION_REMARK = "@remark";

        //根据流程起始条件ID查询流程起始条件信息
        private const string SQL_SELECT_WORKFLOW_CONDITION_BY_GID = " SELECT GID, NAME, DESCRIPTION, QUERYTABLE, QUERYSQLSTR, CREATEUSER, CREATETIME,   MODIFIEDUSER, MODIFIEDTIME, STATE, REMARK FROM workflow_condition WHERE GID = @gid ";
        /// <summary>
        /// 根据流程起始条件ID查询流程起始条件信息
        /// </summary>
        public WorkFlowConditionEntity GetWorkFlowCondition(string tempConditionID)
        {
            WorkFlowConditionEntity tempWorkFlowCondition = null;
            //添加"GID"参数
            SqlParameter parmConditionGID = new SqlParameter(PARM_WORKFLOW_CONDITION_GID, SqlDbType.VarChar, 36);
            // The ID is sent as a typed parameter and not spliced into the SQL text.
            parmConditionGID.Value = tempConditionID;

            using (SqlDataReader tempReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_CONDITION_BY_GID, parmConditionGID))
            {
                try
                {
                    // The entity is created before any row is read, so a GID with no match returns
                    // an empty entity with default field values, not null; callers must check a
                    // field such as GID to detect a miss.
                    tempWorkFlowCondition = new WorkFlowConditionEntity();
                    // If several rows share the GID, each row overwrites the fields of the one
                    // before, so the last row wins; a null column in a later row leaves the
                    // earlier row's value in place.
                    while (tempReader.Read())
                    {
                        // 流程起始条件ID
                        if (!tempReader.IsDBNull(0))
                        {
                            // Ordinals 0 to 10 follow the column order of the SELECT, so
                            // reordering that column list without updating these indexes maps
                            // values into the wrong fields.
                            tempWorkFlowCondition.GID = tempReader.GetString(0);
                        }
                        // 名称
                        if (!tempReader.IsDBNull(1))
                        {
                            tempWorkFlowCondition.Name = tempReader.GetString(1);
                        }
                        // 描述
                        if (!tempReader.IsDBNull(2))
                        {
                            tempWorkFlowCondition.Description = tempReader.GetString(2);
                        }
                        // 查询表
                        if (!tempReader.IsDBNull(3))
                        {
                            tempWorkFlowCondition.QueryTable = tempReader.GetString(3);
                        }
                        // Sql
                        if (!tempReader.IsDBNull(4))
                        {
                            tempWorkFlowCondition.QuerySqlStr = tempReader.GetString(4);
                        }
                        // 创建用户
                        if (!tempReader.IsDBNull(5))
                        {
                            tempWorkFlowCondition.CreateUser = tempReader.GetString(5);
                        }
                        // 创建日期
                        if (!tempReader.IsDBNull(6))
                        {
                            // GetDateTime and GetInt32 need matching database types; a column of
                            // another type throws InvalidCastException here.
                            tempWorkFlowCondition.CreateTime = tempReader.GetDateTime(6);
                        }
                        // 修改用户
                        if (!tempReader.IsDBNull(7))
                        {
                            tempWorkFlowCondition.ModifiedUser = tempReader.GetString(7);
                        }
                        // 修改日期
                        if (!tempReader.IsDBNull(8))
                        {
                            tempWorkFlowCondition.ModifiedTime = tempReader.GetDateTime(8);
                        }
                        // 状态
                        if (!tempReader.IsDBNull(9))
                        {
                            tempWorkFlowCondition.State = tempReader.GetInt32(9);
                        }
                        // 备注
                        if (!tempReader.IsDBNull(10))
                        {
                            tempWorkFlowCondition.Remark = tempReader.GetString(10);
                        }
                    }
                }
                catch (Exception ec)
                {
                    // Errors raised while reading reach the caller, and the using block still
                    // disposes the reader first.
                    throw ec;
                }
            }
            // Only reached when the query ran without error, so the value returned is never null.
            return tempWorkFlowCondition;
        }
    }
}
