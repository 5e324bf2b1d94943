/*
 * Reads and writes rows of the workflow_step table with parameterized SQL text held in the
 * constants below, run through SqlHelper. The read methods copy each result row onto a
 * WorkFlowStepEntity by fixed column position, so the SELECT column lists and the reader ordinals
 * must change together. The guard methods return counts: isExistSameNameStep looks for name or
 * description clashes inside one workflow, and isRunningWorkFlowStep and UpdateStepAuditor look
 * for unfinished workflow_do rows before a change is allowed. SaveWorkFlowStep and
 * UpdateStepAuditor run all their statements in one transaction, so a failure leaves no partial
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CalbeRo.Models;
using WebSqlHelper;
using System.Data;
using System.Data.SqlClient;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Keeps no per-call state besides the SQL text, so each method opens its own connection or
    /// transaction and can be called on its own. SaveWorkFlowStep checks neither duplicate names
    /// nor running instances, so those checks happen only where a caller runs the guard methods
    /// first.
    /// </summary>
    public class WorkFlowStepDA
    {
        #region SQL参数

        /// <summary>
        /// These names must match the @ placeholders in the SQL constants exactly; SqlClient binds
        /// by name, so the order inside a parameter array does not matter.
        /// </summary>
        private const string PARM_WORKFLOW_STEP_GID = "@gid";
        private const string PARM_WORKFLOW_STEP_NAME = "@name";
        private const string PARM_WORKFLOW_STEP_DESCRIPTION = "@description";
        private const string PARM_WORKFLOW_STEP_WORKFLOW_ID = "@workflow_id";
        private const string PARM_WORKFLOW_STEP_STEP_NO = "@step_no";
        private const string PARM_WORKFLOW_STEP_DEFAULT_AUDITOR = "@default_audit";
        private const string PARM_WORKFLOW_STEP_AUDITOR = "@auditor";
        private const string PARM_WORKFLOW_STEP_CREATE_USER = "@create_user";
        private const string PARM_WORKFLOW_STEP_CREATE_TIME = "@create_time";
        private const string PARM_WORKFLOW_STEP_MODIFIED_USER = "@modified_user";
        private const string PARM_WORKFLOW_STEP_MODIFIED_TIME = "@modified_time";
        private const string PARM_WORKFLOW_STEP_STATE = "@state";
        private const string PARM_WORKFLOW_STEP_REMARK = "@remark";
        private const string PARM_WORKFLOW_STEP_IS_MUST = "@is_must";
        private const string PARM_WORKFLOW_STEP_IS_LAST = "@is_last";
        private const string PARM_WORKFLOW_STEP_IS_DEPARTMENT = "@is_department";
        private const string PARM_WORKFLOW_STEP_IS_PARALLEL = "@is_parallel";
        private const string PARM_WORKFLOW_STEP_DEPARTMENT_ID = "@department_id";
        #endregion

        #region SQL语句

        /// <summary>
        /// This column order fixes the ordinals read in GetWorkFlowSteps and
        /// GetSimpleWorkFlowStepByID (0 = GID through 18 = DEPARTMENTID); adding or moving a column
        /// shifts every index after it. ORDER BY stepno makes the returned list follow step number.
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_STEP_BY_WORKFLOW_ID = " SELECT GID, NAME, DESCRIPTION, WORKFLOWID, STEPNO, DEFAULTAUDITOR, AUDITOR,CONDITIONID, ISMUST, ISLAST, GROUPID, CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,ISDEPARTMENT,ISPARALLEL,DEPARTMENTID FROM workflow_step WHERE WORKFLOWID = @workflow_id order by stepno";//根据工作流ID，查询工作流步骤
        /// <summary>
        /// Same column list as the workflow query, filtered to one GID, so the same ordinal mapping
        /// applies.
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_STEP_BY_STEP_ID = " SELECT GID, NAME, DESCRIPTION, WORKFLOWID, STEPNO, DEFAULTAUDITOR, AUDITOR,CONDITIONID, ISMUST, ISLAST, GROUPID, CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,ISDEPARTMENT,ISPARALLEL,DEPARTMENTID FROM workflow_step WHERE GID = @gid";//根据步骤ID,查询步骤
        private const string SQL_SELECT_WORKFLOW_STEP_EXIST_SAME_NAME = " SELECT COUNT(*) FROM workflow_step WHERE WORKFLOWID = @workflow_id AND ((NAME = @name AND GID <> @gid) OR (DESCRIPTION = @description AND GID <> @gid)) ";//判断是否同一工作流下存在相同的名称
        /// <summary>
        /// Counts unfinished workflow_do rows for the workflow; a LEFT JOIN keeps every workflow_do
        /// row, so the join does not narrow the count. Rows whose ISFINISH is NULL are not counted,
        /// since NULL &lt;&gt; 1 is not true.
        /// </summary>
        private const string SQL_SELECT_RUNNING_WORKFLOW_STEP = " SELECT COUNT(*) FROM workflow_do as A LEFT JOIN workflow_step as B ON A.STEPID = B.GID WHERE A.ISFINISH <> 1 AND A.WORKFLOWID = @workflow_id";//判断是否存在运行中工作流步骤
        /// <summary>
        /// CREATETIME comes from the server clock via GETDATE(); MODIFIEDUSER, MODIFIEDTIME,
        /// CONDITIONID and GROUPID are not set on insert.
        /// </summary>
        private const string SQL_INSERT_WORKFLOW_STEP = " INSERT INTO workflow_step(GID,NAME,DESCRIPTION,WORKFLOWID,STEPNO,DEFAULTAUDITOR,AUDITOR,ISMUST,ISLAST,CREATEUSER,CREATETIME,REMARK,ISDEPARTMENT,ISPARALLEL,DEPARTMENTID) " +
                                                        " VALUES(@gid,@name,@description,@workflow_id,@step_no,@default_audit,@auditor,@is_must,@is_last,@create_user,GETDATE(),@remark,@is_department,@is_parallel,@department_id) ";//添加工作流步骤
        /// <summary>
        /// Changes only name, description, the four flags, step number and the modifier;
        /// WORKFLOWID, both auditors, DEPARTMENTID and REMARK keep their stored values, and
        /// MODIFIEDTIME is stamped by the server.
        /// </summary>
        private const string SQL_UPDATE_WORKFLOW_STEP = " UPDATE workflow_step SET NAME = @name,DESCRIPTION = @description,ISMUST = @is_must,ISLAST = @is_last,ISDEPARTMENT = @is_department,ISPARALLEL = @is_parallel,STEPNO = @step_no,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() " +
                                                        " WHERE GID = @gid ";//修改工作流步骤
        /// <summary>
        /// Yields 0 or the number of rows with this GID; SaveWorkFlowStep uses it to choose between
        /// update and insert.
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_STEP_IS_EXIST = " SELECT COUNT(*) FROM workflow_step WHERE GID = @gid ";
        /// <summary>
        /// Changes only AUDITOR and the modification stamp; DEFAULTAUDITOR keeps the value written
        /// at insert.
        /// </summary>
        private const string SQL_UPDATE_WORKFLOW_STEP_AUDITOR = " UPDATE workflow_step SET AUDITOR = @auditor,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() WHERE GID = @gid";
        /// <summary>
        /// Counts the steps of one workflow; GetExistWorkFlowID turns that count into 1 or 0.
        /// </summary>
        private string SQL_SELECT_WORKFLOW_Step_Exist_WorkflowID = "select count(GID) from workflow_step where workflowid=@workflow_id ";
        /// <summary>
        /// Deletes by GID alone; no running-instance check is made here, so a caller that needs one
        /// runs isRunningWorkFlowStep first.
        /// </summary>
        private const string SQL_DELETE_WORKFLOW_STEP_BY_STEPID = "delete FROM workflow_step WHERE GID = @gid ";
        #endregion
        /// <summary>
        /// 根据工作流步骤的ID，对步骤删除
        /// </summary>
        public  int  DeletetWorkFlowStepByID(string strWorkFlowStepID)
        {
            // Holds the value SqlHelper.ExecuteNonQuery returns; if the call throws, the catch
            // swallows the exception and 0 is returned, so a failed delete looks the same as a
            // delete that matched no row.
            int result = 0;
            SqlParameter parmWorkFlowStepID = new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36);
            parmWorkFlowStepID.Value = strWorkFlowStepID;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    result = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_DELETE_WORKFLOW_STEP_BY_STEPID, parmWorkFlowStepID);
                }
                catch
                {
                    // Closes the connection ahead of the using block's dispose; the exception is
                    // not rethrown.
                    conn.Close();
                }
            }
            return result;
        }
        /*判断工作流下是否存在步骤*/
        public int GetExistWorkFlowID(string tempWorkFlowID)
        {
            int result = 0;
            int existwldonum = 0;
            SqlParameter parmWorkFlowStepID = new SqlParameter(PARM_WORKFLOW_STEP_WORKFLOW_ID, SqlDbType.VarChar, 36);
            parmWorkFlowStepID.Value = tempWorkFlowID;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // COUNT yields an int, so the boxed scalar casts directly; a count of 3
                    // becomes result 1 and a count of 0 stays 0.
                    existwldonum = (int)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_WORKFLOW_Step_Exist_WorkflowID, parmWorkFlowStepID);
                    if (existwldonum > 0)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                catch
                {
                    // Any failure leaves result at 0, the same answer as a workflow with no steps.
                    conn.Close();
                }
            }
            return result;
        }
        /*
         * 功能：更新工作流步骤的审核人，判断是否存在运行中工作流步骤，如果存在运行中工作流步骤，不允许更新
         */
        public int UpdateStepAuditor(string tempWorkFlowID, string tempWorkFlowStepID, string tempAuditor, string tempOperator)
        {
            // Return codes: 1 when the auditor was updated, -3 when the workflow has unfinished
            // workflow_do rows and nothing was written; exceptions are rethrown after rollback
            // rather than turned into a code.
            int result = 0;
            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //首先判断是否存在运行中的工作流步骤，如果存在运行中的工作流步骤，则返回
                    int runningWorkFlowStep = 0;
                    SqlParameter parmWorkFlowID = new SqlParameter(PARM_WORKFLOW_STEP_WORKFLOW_ID, SqlDbType.VarChar, 36);
                    parmWorkFlowID.Value = tempWorkFlowID;
                    // The running check and the update share one transaction, so the count is read
                    // on the same connection that then writes.
                    runningWorkFlowStep = (int)SqlHelper.ExecuteScalar(sqlTransaction, CommandType.Text, SQL_SELECT_RUNNING_WORKFLOW_STEP, parmWorkFlowID);
                    if (runningWorkFlowStep > 0)
                    {
                        // -3 passes the later result >= 0 test unchanged, so the caller can tell a
                        // blocked update from a successful one.
                        result = -3;
                    }
                    else
                    {
                        // Bound by name, so the order here need not follow the SET clause.
                        SqlParameter[] workFlowStepParmKeys = new SqlParameter[]{new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_MODIFIED_USER, SqlDbType.VarChar, 36),
                                                        new SqlParameter(PARM_WORKFLOW_STEP_AUDITOR, SqlDbType.VarChar, 36)};
                        workFlowStepParmKeys[0].Value = tempWorkFlowStepID;
                        workFlowStepParmKeys[1].Value = tempOperator;
                        workFlowStepParmKeys[2].Value = tempAuditor;
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_UPDATE_WORKFLOW_STEP_AUDITOR, workFlowStepParmKeys);
                    }
                    // Commit runs on both branches; in the -3 branch the transaction holds only
                    // the SELECT.
                    sqlTransaction.Commit();
                    // Maps the success path, where result is still 0, to 1 and leaves -3 as it is.
                    if (result >= 0)
                    {
                        result = 1;
                    }
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Rollback undoes the auditor update; the exception then reaches the caller,
                    // so this method returns a value only on the non-throwing path.
                    sqlTransaction.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either the commit or the rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
        /// <summary>
        /// 查询输入工作流下的所有步骤
        /// </summary>
        public IList<WorkFlowStepEntity> GetWorkFlowSteps(string tempWorkFlowGID)
        {
            // Starts empty, so a workflow with no steps yields an empty list rather than null.
            IList<WorkFlowStepEntity> result = new List<WorkFlowStepEntity>();
            SqlParameter parmWorkFlowGID = new SqlParameter(PARM_WORKFLOW_STEP_WORKFLOW_ID, System.Data.SqlDbType.VarChar, 36);
            parmWorkFlowGID.Value = tempWorkFlowGID;
            // The using block disposes the reader even when a row fails to map.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_STEP_BY_WORKFLOW_ID, parmWorkFlowGID))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        WorkFlowStepEntity tempEntity = new WorkFlowStepEntity();
                        // Each column is read by its ordinal in
                        // SQL_SELECT_WORKFLOW_STEP_BY_WORKFLOW_ID; a NULL column skips the
                        // assignment, so the entity keeps that property's default. The typed
                        // getters (GetInt32 for STEPNO, GetBoolean for the bit flags, GetDateTime
                        // for the times) throw InvalidCastException if a column's type differs.
                        if (!dataReader.IsDBNull(0))
                            tempEntity.GID = dataReader.GetString(0);
                        if (!dataReader.IsDBNull(1))
                            tempEntity.Name= dataReader.GetString(1);
                        if (!dataReader.IsDBNull(2))
                            tempEntity.Description= dataReader.GetString(2);
                        if (!dataReader.IsDBNull(3))
                            tempEntity.WorkFlowID = dataReader.GetString(3);
                        if (!dataReader.IsDBNull(4))
                            tempEntity.StepNO = dataReader.GetInt32(4);
                        if (!dataReader.IsDBNull(5))
                            tempEntity.DefaultAuditor = dataReader.GetString(5);
                        if (!dataReader.IsDBNull(6))
                            tempEntity.Auditor = dataReader.GetString(6);
                        if (!dataReader.IsDBNull(7))
                            tempEntity.ConditionID = dataReader.GetString(7);
                        if (!dataReader.IsDBNull(8))
                            tempEntity.IsMust = dataReader.GetBoolean(8);
                        if (!dataReader.IsDBNull(9))
                            tempEntity.IsLast = dataReader.GetBoolean(9);
                        if (!dataReader.IsDBNull(10))
                            tempEntity.GroupID = dataReader.GetString(10);
                        if (!dataReader.IsDBNull(11))
                            tempEntity.CreateUser = dataReader.GetString(11);
                        if (!dataReader.IsDBNull(12))
                            tempEntity.CreateTime = dataReader.GetDateTime(12);
                        if (!dataReader.IsDBNull(13))
                            tempEntity.ModifiedUser = dataReader.GetString(13);
                        if (!dataReader.IsDBNull(14))
                            tempEntity.ModifiedTime = dataReader.GetDateTime(14);
                        if (!dataReader.IsDBNull(15))
                            tempEntity.Remark = dataReader.GetString(15);
                        if (!dataReader.IsDBNull(16))
                            tempEntity.IsDepartment = dataReader.GetBoolean(16);
                        if (!dataReader.IsDBNull(17))
                            tempEntity.IsParallel = dataReader.GetBoolean(17);
                        if (!dataReader.IsDBNull(18))
                            tempEntity.DepartmentID = dataReader.GetString(18);
                        result.Add(tempEntity);
                    }
                }
                catch (Exception ex)
                {
                    // Passes read or mapping errors to the caller; the rows already added are
                    // dropped with the list.
                    throw ex;
                }
            }
            return result;
        }

        public WorkFlowStepEntity GetSimpleWorkFlowStepByID(string tempWorkFlowStepID)
        {
            // Stays null when no row has the given GID, so callers must check for null.
            WorkFlowStepEntity result = null;
            SqlParameter parmWorkFlowStepID = new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36);
            parmWorkFlowStepID.Value = tempWorkFlowStepID;
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_STEP_BY_STEP_ID, parmWorkFlowStepID))
            {
                try
                {
                    // Because this is a loop, if more than one row matched, the entity built from
                    // the last row would be returned.
                    while (dataReader.Read())
                    {
                        // A fresh entity for the row, mapped with the same ordinals as
                        // GetWorkFlowSteps; both mappings follow the same column list and must be
                        // changed together.
                        result = new WorkFlowStepEntity();
                        if (!dataReader.IsDBNull(0))
                            result.GID = dataReader.GetString(0);
                        if (!dataReader.IsDBNull(1))
                            result.Name = dataReader.GetString(1);
                        if (!dataReader.IsDBNull(2))
                            result.Description = dataReader.GetString(2);
                        if (!dataReader.IsDBNull(3))
                            result.WorkFlowID = dataReader.GetString(3);
                        if (!dataReader.IsDBNull(4))
                            result.StepNO = dataReader.GetInt32(4);
                        if (!dataReader.IsDBNull(5))
                            result.DefaultAuditor = dataReader.GetString(5);
                        if (!dataReader.IsDBNull(6))
                            result.Auditor = dataReader.GetString(6);
                        if (!dataReader.IsDBNull(7))
                            result.ConditionID = dataReader.GetString(7);
                        if (!dataReader.IsDBNull(8))
                            result.IsMust = dataReader.GetBoolean(8);
                        if (!dataReader.IsDBNull(9))
                            result.IsLast = dataReader.GetBoolean(9);
                        if (!dataReader.IsDBNull(10))
                            result.GroupID = dataReader.GetString(10);
                        if (!dataReader.IsDBNull(11))
                            result.CreateUser = dataReader.GetString(11);
                        if (!dataReader.IsDBNull(12))
                            result.CreateTime = dataReader.GetDateTime(12);
                        if (!dataReader.IsDBNull(13))
                            result.ModifiedUser = dataReader.GetString(13);
                        if (!dataReader.IsDBNull(14))
                            result.ModifiedTime = dataReader.GetDateTime(14);
                        if (!dataReader.IsDBNull(15))
                            result.Remark = dataReader.GetString(15);
                        if (!dataReader.IsDBNull(16))
                            result.IsDepartment = dataReader.GetBoolean(16);
                        if (!dataReader.IsDBNull(17))
                            result.IsParallel = dataReader.GetBoolean(17);
                        if (!dataReader.IsDBNull(18))
                            result.DepartmentID = dataReader.GetString(18);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return result;
        }

        public DataSet GetDataSetBySql(string strSql)
        {
            // Runs the caller's SQL text as given, with no parameters, on the same connection
            // string; the DataSet created here is replaced by the helper's result on the next
            // line.
            DataSet tempDataSet = new DataSet();
            tempDataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return tempDataSet;
        }
        /// <summary>
        /// 同1工作流下，存在与当前输入步骤名称或者说明相同的步骤
        /// </summary>
        /// <param name="tempWorkFlowID">工作流ID</param>
        /// <param name="tempName">步骤名称</param>
        /// <param name="tempDescription">步骤说明</param>
        /// <param name="tempStepID">步骤ID</param>
        /// <returns>返回大于零，存在结果，否则无相同结果</returns>
        public int isExistSameNameStep(string tempWorkFlowID, string tempName, string tempDescription, string tempStepID)
        {
            // Count of clashing steps; 0 means neither the name nor the description is used by
            // another step in this workflow. If the query throws, the catch swallows it and 0 is
            // returned, which reads as no clash.
            int result = 0;
            // Name and description are sized 50; SqlParameter sends at most Size characters of a
            // longer string.
            SqlParameter[] parmKeys = new SqlParameter[]{new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_NAME, SqlDbType.VarChar, 50),
                                                        new SqlParameter(PARM_WORKFLOW_STEP_DESCRIPTION, SqlDbType.VarChar, 50),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_WORKFLOW_ID, SqlDbType.VarChar, 36)
                                                      };
            // If tempStepID matches no stored row, every step of the workflow is compared.
            // Example: editing step S with its name unchanged leaves S out by GID and returns 0,
            // while another step already holding that name makes it return 1.
            parmKeys[0].Value = tempStepID;
            parmKeys[1].Value = tempName;
            parmKeys[2].Value = tempDescription;
            parmKeys[3].Value = tempWorkFlowID;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    result = (int)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_WORKFLOW_STEP_EXIST_SAME_NAME, parmKeys);
                }
                catch
                {
                    conn.Close();
                }
            }
            return result;
        }
        /*
         * 功能：判断是否存在运行中的工作流，如果存在运行中的工作流，则不允许编辑工作流步骤
         */
        public int  isRunningWorkFlowStep(string tempWorkFlowID)
        {
            // Unlike the other count methods, failures are rethrown here, so a returned 0 always
            // comes from the query itself.
            int result = 0;
            SqlParameter[] parmKeys = new SqlParameter[]{
                                                      new SqlParameter(PARM_WORKFLOW_STEP_WORKFLOW_ID, SqlDbType.VarChar, 36)
                                                      };
            parmKeys[0].Value = tempWorkFlowID;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    result = (int)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_RUNNING_WORKFLOW_STEP, parmKeys);
                }
                catch
                {
                    conn.Close();
                    // The bare throw keeps the original stack trace.
                    throw;
                }
            }
            return result;
        }
        /// <summary>
        /// 保存工作流步骤
        /// </summary>
        public int  SaveWorkFlowStep(IList<WorkFlowStepEntity> workFlowStepEntities)
        {
            // 1 after every entity is written and committed; an empty list commits nothing and
            // still returns 1. Any failure rolls back every row in the batch and is rethrown.
            int result = 0;
            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int ifExist;
                    foreach (var entity in workFlowStepEntities)
                    {
                        // Reset for each entity so one step's count never decides the next.
                        ifExist = 0;
                        SqlParameter workFlowStepGIDKey = new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36);
                        workFlowStepGIDKey.Value = entity.GID;
                        // The existence check runs in the same transaction, so a row inserted
                        // earlier in this batch is seen, and a later entity with the same GID
                        // becomes an update.
                        ifExist = (int)SqlHelper.ExecuteScalar(sqlTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_STEP_IS_EXIST, workFlowStepGIDKey);

                        // Existing rows go through SQL_UPDATE_WORKFLOW_STEP, so WorkFlowID, the
                        // auditors, DepartmentID, Remark and CreateUser on such an entity are not
                        // written.
                        if (ifExist > 0)
                        {
                            SqlParameter[] workFlowStepParmKeys = new SqlParameter[]{new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_NAME, SqlDbType.VarChar, 50),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_DESCRIPTION, SqlDbType.VarChar, 50),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_IS_MUST, SqlDbType.Bit),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_IS_LAST, SqlDbType.Bit),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_IS_DEPARTMENT, SqlDbType.Bit),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_IS_PARALLEL, SqlDbType.Bit),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_STEP_NO, SqlDbType.Int),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_MODIFIED_USER, SqlDbType.VarChar, 36)                        
                            };
                            workFlowStepParmKeys[0].Value = entity.GID;
                            workFlowStepParmKeys[1].Value = entity.Name;
                            workFlowStepParmKeys[2].Value = entity.Description;
                            workFlowStepParmKeys[3].Value = entity.IsMust;
                            workFlowStepParmKeys[4].Value = entity.IsLast;
                            workFlowStepParmKeys[5].Value = entity.IsDepartment;
                            workFlowStepParmKeys[6].Value = entity.IsParallel;
                            workFlowStepParmKeys[7].Value = entity.StepNO;
                            workFlowStepParmKeys[8].Value = entity.ModifiedUser;
                            SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_UPDATE_WORKFLOW_STEP, workFlowStepParmKeys);
                        }
                        else
                        {

                            // New rows take every insertable field from the entity; ModifiedUser
                            // is not written on insert.
                            SqlParameter[] workFlowStepParmKeys = new SqlParameter[]{new SqlParameter(PARM_WORKFLOW_STEP_GID, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_NAME, SqlDbType.VarChar, 50),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_DESCRIPTION, SqlDbType.VarChar, 50),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_WORKFLOW_ID, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_STEP_NO, SqlDbType.Int),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_DEFAULT_AUDITOR, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_AUDITOR, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_IS_MUST, SqlDbType.Bit),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_IS_LAST, SqlDbType.Bit),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_CREATE_USER, SqlDbType.VarChar, 36),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_REMARK, SqlDbType.VarChar, 100),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_IS_DEPARTMENT, SqlDbType.Bit),
                                                       new SqlParameter(PARM_WORKFLOW_STEP_IS_PARALLEL, SqlDbType.Bit),
                                                      new SqlParameter(PARM_WORKFLOW_STEP_DEPARTMENT_ID, SqlDbType.VarChar, 36)
                                                    };
                            workFlowStepParmKeys[0].Value = entity.GID;
                            workFlowStepParmKeys[1].Value = entity.Name;
                            workFlowStepParmKeys[2].Value = entity.Description;
                            workFlowStepParmKeys[3].Value = entity.WorkFlowID;
                            workFlowStepParmKeys[4].Value = entity.StepNO;
                            workFlowStepParmKeys[5].Value = entity.DefaultAuditor;
                            workFlowStepParmKeys[6].Value = entity.Auditor;
                            workFlowStepParmKeys[7].Value = entity.IsMust;
                            workFlowStepParmKeys[8].Value = entity.IsLast;
                            workFlowStepParmKeys[9].Value = entity.CreateUser;
                            // Remark is sized 100, the widest parameter in this insert.
                            workFlowStepParmKeys[10].Value = entity.Remark;
                            workFlowStepParmKeys[11].Value = entity.IsDepartment;
                            workFlowStepParmKeys[12].Value = entity.IsParallel;
                            workFlowStepParmKeys[13].Value = entity.DepartmentID;
                            SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_INSERT_WORKFLOW_STEP, workFlowStepParmKeys);
                        }
                    }
                    // Commit comes after the whole loop, so the batch is stored together or not at
                    // all.
                    sqlTransaction.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Rollback discards every insert and update made earlier in the loop; the
                    // exception then reaches the caller.
                    sqlTransaction.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Same cleanup as in UpdateStepAuditor, run after either the commit or the
                    // rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
    }
}
