/*
 * Reads and writes the workflow_do approval rows, which record which auditor must act at which
 * step of a workflow for a bill, and updates the ch_fee and ch_fee_payapplication rows that change
 * with those approvals. Each query method runs one fixed parameterized SELECT and copies the
 * columns into WorkFlowDoEntity objects, either as a list or folded into a single entity. Each
 * write method runs its statements in one WebSqlHelper.SqlHelper transaction, commits, and on an
 * exception rolls back and rethrows. A bill's open rows are those with ISALLFINISH = 0. FeeAudit
 * creates the step-1 rows, UpdateWorkFlowDoStep closes a step and inserts the next one, and
 * ExcuteRejectWorkFlowDo closes the open rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 工作流步骤（工作流审批）
    /// </summary>
    public class WorkFlowDoDA
    {
        #region 参数

        /// <summary>
        /// Parameters are bound by name inside the SQL text, so each constant must match the @
        /// token spelled in the statement that uses it. Where these parameters are built, ids are
        /// declared VarChar(36), BSNO VarChar(100) and DOQUERYSQL VarChar(200).
        /// </summary>
        private const string PARM_WORKFLOW_DO_GID = "@gid";
        private const string PARM_WORKFLOW_DO_WORKFLOW_ID = "@workflow_id";
        private const string PARM_WORKFLOW_DO_BILL_NO = "@bill_no";
        private const string PARM_WORKFLOW_DO_STEP_ID = "@step_id";
        private const string PARM_WORKFLOW_DO_AUDITOR = "@auditor";
        private const string PARM_WORKFLOW_DO_AUDIT_TIME = "@audit_time";
        private const string PARM_WORKFLOW_DO_BSNO = "@bsno";
        private const string PARM_WORKFLOW_DO_FEE_ID = "@fee_id";
        private const string PARM_WORKFLOW_DO_FEE_STATUS = "@fee_status";
        private const string PARM_WORKFLOW_DO_DO_QUERY_SQL = "@do_query_sql";
        private const string PARM_WORKFLOW_DO_STEP_NO = "@step_no";
        private const string PARM_WORKFLOW_DO_IS_FINISH = "@is_finish";
        private const string PARM_WORKFLOW_DO_IS_DELETED = "@is_deleted";
        private const string PARM_WORKFLOW_DO_DELETE_STEP = "@delete_step";
        private const string PARM_WORKFLOW_DO_DELETE_OPERATOR = "@delete_operator";
        private const string PARM_WORKFLOW_DO_DELETE_STEP_NO = "@delete_stepno";
        private const string PARM_WORKFLOW_DO_DELETE_APPLICANT = "@applicant";

        /// <summary>
        /// The settle-application, fee and fee-do gid constants hold the same text as
        /// PARM_WORKFLOW_DO_GID. Each statement binds by name, so the choice of constant only shows
        /// which table the value belongs to.
        /// </summary>
        private const string PARM_SETTLE_APPL_GID = "@gid";
        private const string PARM_SETTLE_APPL_BILL_NO = "@bill_no";
        private const string PARM_SETTLE_APPL_BILL_STATUS = "@bill_status";
        private const string PARM_SETTLE_APPL_COMPANY_ID = "@company_id";

        private const string PARM_FEE_GID = "@gid";
        private const string PARM_FEE_ORDER_AMOUNT = "@order_amount";

        /// <summary>
        /// Binds the GID of the ch_fee_do row that a payment-settlement rejection marks ISDELETED =
        /// 1.
        /// </summary>
        private const string PARM_CH_FEE_DO_GID = "@gid";
        #endregion
        #region 查询语句

        /// <summary>
        /// 根据GID查询工作流步骤
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_BY_GID = "SELECT GID, WORKFLOWID, BILLNO, STEPID, " +
                                                              "AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO," +
                                                              "ISFINISH " +
                                                              "FROM workflow_do " +
                                                              "WHERE GID = @gid ";

        /// <summary>
        /// 根据工作流ID查询工作流步骤
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_BY_WORKFLOW_ID = "SELECT GID, WORKFLOWID," +
                                                               "BILLNO, STEPID, " +
                                                               "AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                               "FEESTATUS, DOQUERYSQL, STEPNO," +
                                                               "ISFINISH " +
                                                               "FROM workflow_do " +
                                                               "WHERE WORKFLOWID = @workflow_id";

        /// <summary>
        /// 根据费用ID和工作流ID查询工作流步骤
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_BY_FEEID_AND_WORKFLOWID = "SELECT GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE WORKFLOWID = @workflow_id " +
                                                              "AND FEEID = @fee_id";

        /// <summary>
        /// 根据业务NO和工作流ID查询工作流步骤
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_BY_BILLNO_AND_WORKFLOWID = "SELECT GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE ISALLFINISH = 0 AND BILLNO = @bill_no AND WORKFLOWID =@workflow_id " +
                                                              "ORDER BY STEPNO DESC ";

        /// <summary>
        /// 根据审批人ID和工作流ID查询工作流步骤
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_BY_AUDITORID_AND_WORKFLOWID = "SELECT GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE WORKFLOWID = @workflow_id " +
                                                              "AND AUDITOR = @auditor " +
                                                              "ORDER BY STEPNO DESC ";

        /// <summary>
        /// 根据BillNO
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_BY_BILLNO = "SELECT GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE BILLNO = @bill_no " +
                                                              "ORDER BY STEPNO DESC ";

        /// <summary>
        /// 根据工作流ID和单据编号查询未结束且未删除的工作流记录（提示消息用）
        /// </summary>
        private string SQL_SELECT_WORKFLOW_DO_BY_BILLNO_FOR_MSG = "SELECT GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE WORKFLOWID = @workflow_id AND BILLNO = @bill_no " +
                                                              "AND ISNULL(ISALLFINISH,0) <> 1 AND ISNULL(ISDELETE,0) <> 1 ";

        /// <summary>
        /// 根据工作流ID和单据编号查询未删除的工作流记录（审核通过提示消息用）
        /// </summary>
        private string SQL_SELECT_WORKFLOW_DO_FEEAUDIT_PASS_FOR_MSG = "SELECT GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE WORKFLOWID = @workflow_id AND BILLNO = @bill_no  " +
                                                              "AND ISNULL(ISDELETE,0) <> 1 ";

        /// <summary>
        /// 根据工作流ID和单据编号查询最近一条工作流记录（审核驳回提示消息用）
        /// </summary>
        private string SQL_SELECT_WORKFLOW_DO_FEEAUDIT_REJECT_FOR_MSG = "SELECT TOP 1 GID, WORKFLOWID, BILLNO, " +
                                                              "STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, " +
                                                              "FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                                              "FROM workflow_do " +
                                                              "WHERE WORKFLOWID = @workflow_id AND BILLNO = @bill_no " +
                                                              "ORDER BY AUDITTIME DESC ";

        /// <summary>
        /// 根据工作流ID统计工作流记录数
        /// </summary>
        private string SQL_SELECT_WORKFLOW_DO_Exist_WorkflowID = "select count(GID) from workflow_do where workflowid=@workflow_id ";

        /// <summary>
        /// 根据工作流步骤ID统计工作流记录数
        /// </summary>
        private string SQL_SELECT_WORKFLOW_DO_Exist_WorkflowStepID = "select count(GID) from workflow_do where stepid=@step_id ";
        #endregion

        #region 插入语句

        /// <summary>
        /// 插入工作流审批记录
        /// </summary>
        private const string SQL_INSERT_WORKFLOW_DO = "INSERT INTO workflow_do (GID, WORKFLOWID, BILLNO, STEPID, " +
                                               "AUDITOR, AUDITTIME, BSNO, FEEID, FEESTATUS, DOQUERYSQL, STEPNO," +
                                               "ISFINISH,APPLICANT) " +
                                               "VALUES(@gid,@workflow_id,@bill_no,@step_id,@auditor,GETDATE(), " +
                                               "@bsno,@fee_id,@fee_status,@do_query_sql,@step_no," +
                                               "@is_finish,@applicant)";
        #endregion

        #region 更新语句

        /// <summary>
        /// 更新工作流步骤
        /// </summary>
        private const string SQL_UPDATE_WORKFLOW_DO_STEP = " UPDATE workflow_do SET ISFINISH = 1," +
                                                            "AUDITTIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// 更新支付申请的状态
        /// </summary>
        private string SQL_UPDATE_PAY_APPLICATION_STATUS = "UPDATE ch_fee_payapplication SET BILLSTATUS = @bill_status " +
                                                     "WHERE BILLNO = @bill_no AND COMPANYID = @company_id ";

        /// <summary>
        /// 根据单据编号更新支付申请的状态
        /// </summary>
        private const string SQL_UPDATE_CH_FEE_PAY_APP = "UPDATE ch_fee_payapplication " +
                                                         "SET BILLSTATUS = @bill_status " +
                                                         "WHERE BILLNO = @bill_no";

        /// <summary>
        /// 驳回时回撤费用的已下单金额
        /// </summary>
        private string SQL_UPDATE_CH_FEE_FOR_REJECT = "UPDATE ch_fee SET ORDERAMOUNT = ORDERAMOUNT - @order_amount " +
                                                     "WHERE GID = @gid";

        /// <summary>
        /// 更新费用的计划订单记录为删除
        /// </summary>
        private string SQL_UPDATE_CH_FEE_DO_FOR_DELETE = "UPDATE ch_fee_do SET ISDELETED = 1 " +
                                                     "WHERE GID = @gid";

        /// <summary>
        /// 更新该InstID的所有工作流记录（驳回时）
        /// </summary>
        private const string SQL_UPDATE_WORKFLOW_DO_RECORD_REJECT_STEP = "UPDATE workflow_do " +
                                          "SET ISDELETE = @is_deleted,DELETESTEP = @delete_step,DELETEOPERATOR = @delete_operator," +
                                          "DELETESTEPNO = @delete_stepno,ISFINISH = @is_finish,ISALLFINISH = 1 " +
                                          "WHERE WORKFLOWID = @workflow_id AND BILLNO = @bill_no AND ISALLFINISH = 0 ";
        #endregion

        /// <summary>
        /// 根据GID查询审批人及步骤号
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_DO_STEP_NO = " SELECT AUDITOR+'#'+CAST(STEPNO as varchar) FROM workflow_do " +
                                                              "WHERE GID = @gid ";
        /// <summary>
        /// 更新同一步骤下的相同权限人员（只有一人通过即可）
        /// </summary>
        private const string SQL_UPDATE_WORKFLOW_DO_SAME_STEP = "UPDATE workflow_do SET ISFINISH = 1 " +
                                                     "WHERE WORKFLOWID = @workflow_id AND ISFINISH = 0 " +
                                                     " AND STEPNO = @step_no AND BILLNO = @bill_no";

        #region 公共方法

        /// <summary>
        /// Returns 1 when at least one workflow_do row refers to the given step id and 0 otherwise,
        /// so a caller can tell whether a step definition is already in use. The value comes from
        /// count(GID) filtered on stepid. An exception inside the query is caught, the connection
        /// is closed and result stays 0, so a failed query also returns 0 rather than raising an
        /// error.
        /// </summary>
        public int GetExistWorkFlowStepID(string tempWorkFlowStepID)
        {
            int result = 0;
            int count = 0;
            // The id is declared VarChar(36), the length of a Guid string such as the ones
            // FeeAudit creates with Guid.NewGuid().ToString().
            SqlParameter parmStepID = new SqlParameter(PARM_WORKFLOW_DO_STEP_ID, System.Data.SqlDbType.VarChar, 36);
            parmStepID.Value = tempWorkFlowStepID;
            using (SqlConnection SqlTransaction = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // COUNT returns a SQL int, so the boxed scalar unboxes straight to int.
                    // Example: three matching rows give count = 3 and result = 1, and no rows give
                    // count = 0 and result = 0.
                    count = (int)(WebSqlHelper.SqlHelper.ExecuteScalar(SqlTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_Exist_WorkflowStepID, new SqlParameter[] { parmStepID }));
                    if (count > 0)
                    {
                        result = 1;
                    }
                }
                catch
                {
                    SqlTransaction.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Has the same shape as GetExistWorkFlowStepID but counts rows by WORKFLOWID. Any row for
        /// the workflow returns 1, none returns 0, and a caught exception also returns 0.
        /// </summary>
        public int GetExistWorkFlowID(string tempWorkFlowID)
        {
            int result = 0;
            int count = 0;
            SqlParameter parmWorkFlowID = new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar, 36);
            parmWorkFlowID.Value = tempWorkFlowID;
            using (SqlConnection SqlTransaction = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // count(GID) skips rows whose GID is NULL, so only rows that have a GID can
                    // turn the result into 1.
                    count = (int)(WebSqlHelper.SqlHelper.ExecuteScalar(SqlTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_Exist_WorkflowID, new SqlParameter[] { parmWorkFlowID }));
                    if (count > 0)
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
                    SqlTransaction.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// 根据工作流主档Gid和单据编号查询出审核驳回的信息用于提示消息
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流主档Gid</param>
        /// <param name="tempBillNO">单据编号</param>
        /// <returns></returns>
        public IList<WorkFlowDoEntity> GetWorkFlowDoAuditRejectForMessage(string tempWorkFlowGID, string tempBillNO)
        {
            // Uses the TOP 1 query ordered by AUDITTIME DESC, so the list holds at most one
            // entity: the most recently audited workflow_do row for this workflow and bill. That
            // row is chosen whatever its ISFINISH, ISALLFINISH or ISDELETE values are. An empty
            // list means the bill has no row under this workflow.
            IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();
            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar,36)
            };

            // Both values are sent as VarChar(36). For rows created by FeeAudit the bill number is
            // the fee GID, because FeeAudit stores strGid as BILLNO.
            parms[0].Value = tempWorkFlowGID;
            parms[1].Value = tempBillNO;
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_FEEAUDIT_REJECT_FOR_MSG, parms))
            {
                try
                {
                    // The TOP 1 query ends the loop after at most one pass. Each pass builds a
                    // fresh entity, so no value carries over between rows.
                    while (dr.Read())
                    {
                        WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                        // Column ordinals follow the SELECT list: GID, WORKFLOWID, BILLNO, STEPID,
                        // AUDITOR, AUDITTIME, BSNO, FEEID, FEESTATUS, DOQUERYSQL, STEPNO,
                        // ISFINISH, APPLICANT. A NULL column is skipped and the property keeps its
                        // default, so a null or 0 on the entity may stand for NULL in the table.
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            // AUDITTIME is read as a DateTime. Rows inserted by this class always
                            // have one, because the INSERT writes GETDATE().
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            // GetInt32 and GetBoolean do no conversion. FEESTATUS and STEPNO must
                            // come back as int and ISFINISH as bit, or the read throws and the
                            // exception leaves the method.
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            // STEPNO is the position of the step in the workflow. The queries that
                            // sort by it put the highest step first.
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            // UpdateWorkFlowDoStep sets ISFINISH to 1 when a step is approved, and
                            // also on the other auditors' rows at that step. The reject update
                            // writes the caller's value instead.
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            // APPLICANT holds the submitting user id that FeeAudit stores on the
                            // step-1 rows.
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                        workFlowDoEntities.Add(workFlowDo);
                    }
                }
                catch (Exception w)
                {
                    // Rethrows whatever the read raised. The using block still disposes the reader
                    // on the way out.
                    throw w;
                }
            }
            // When nothing matched, the result is an empty list, not null.
            return workFlowDoEntities;
        }

        /// <summary>
        /// 根据工作流主档Gid和单据编号查询出审核通过的信息用于提示消息
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流主档Gid</param>
        /// <param name="tempBillNO">单据编号</param>
        /// <returns></returns>
        public IList<WorkFlowDoEntity> GetWorkFlowDoAuditPassForMessage(string tempWorkFlowGID, string tempBillNO)
        {
            // Reads every row for this workflow and bill whose ISDELETE is not 1, with NULL
            // counted as 0. Finished steps and closed submissions are included. Rows closed by a
            // rejection stay in the list unless that rejection set ISDELETE to 1, so the list can
            // mix rows from several submissions of the same bill. The query has no ORDER BY, so
            // callers must not rely on the row order.
            IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();
            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar,36)
            };

            parms[0].Value = tempWorkFlowGID;
            parms[1].Value = tempBillNO;
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_FEEAUDIT_PASS_FOR_MSG, parms))
            {
                try
                {
                    // Every row becomes its own entity, mapped by the same column ordinals as in
                    // the reject-message lookup.
                    while (dr.Read())
                    {
                        WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                        workFlowDoEntities.Add(workFlowDo);
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }

            // When nothing matched, the result is an empty list, not null.
            return workFlowDoEntities;
        }

        /// <summary>
        /// 根据BillNO查询工作流记录(用作提示消息使用)
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流主档Gid</param>
        /// <param name="tempBillNO">单据编号</param>
        /// <returns></returns>
        public IList<WorkFlowDoEntity> GetWorkFlowDoForMessage(string tempWorkFlowGID, string tempBillNO)
        {
            // Selects the rows whose ISALLFINISH and ISDELETE are each 0 or NULL. Rows that the
            // reject update closed, with ISALLFINISH = 1, drop out of this list. Unlike the
            // ISALLFINISH = 0 filter used by GetSigleWorkFlowDoByBillNO, GetAllWorkFlowDoByBillNO
            // and FeeAudit, ISNULL here also admits rows whose ISALLFINISH is NULL.
            IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();

            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar,36)
            };

            // The order of the parameters in the array has no effect, because the text command
            // binds @workflow_id and @bill_no by name.
            parms[0].Value = tempWorkFlowGID;
            parms[1].Value = tempBillNO;
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_BY_BILLNO_FOR_MSG, parms))
            {
                try
                {
                    // The query has no ORDER BY, so the entities appear in whatever order SQL
                    // Server returns the rows.
                    while (dr.Read())
                    {
                        WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                        workFlowDoEntities.Add(workFlowDo);
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }

            return workFlowDoEntities;
        }

        /// <summary>
        /// 根据工作流Gid和费用Gid查询出该工作流实例下的工作计划Do
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流Gid</param>
        /// <param name="tempFeeGID">费用Gid</param>
        /// <returns></returns>
        public WorkFlowDoEntity GetSigleWorkFlowDo(string tempWorkFlowGID, string tempFeeGID)
        {
            // The method never returns null. If ExecuteReader throws, the exception propagates.
            // Otherwise an entity is created before any row is read, so no matching row gives an
            // empty entity.
            WorkFlowDoEntity workFlowDo = null;


            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_FEE_ID, System.Data.SqlDbType.VarChar,36)
            };

            parms[0].Value = tempWorkFlowGID;
            parms[1].Value = tempFeeGID;
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_BY_FEEID_AND_WORKFLOWID, parms))
            {
                try
                {
                    workFlowDo = new WorkFlowDoEntity();

                    // The query has no ORDER BY, and every row read writes into the same entity.
                    // With several matches, the result holds the last row's non-NULL values, and
                    // any column that is NULL in that row keeps an earlier row's value. Example:
                    // row A with Auditor u1, then row B with a NULL Auditor, give B's GID with
                    // Auditor u1.
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }
            return workFlowDo;
        }
        /// <summary>
        /// 根据工作流Gid和单据号NO查询出该工作流实例下的工作计划Do
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流Gid</param>
        /// <param name="tempBillNO">单据编号</param>
        /// <returns></returns>
        public WorkFlowDoEntity GetSigleWorkFlowDoByBillNO(string tempWorkFlowGID, string tempBillNO)
        {
            WorkFlowDoEntity workFlowDo = null;

            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36)
            };

            // BILLNO is bound first here, unlike in the other methods. Binding is by name, so this
            // order has no effect on the query.
            parms[0].Value = tempBillNO;
            parms[1].Value = tempWorkFlowGID;
            // The query sorts by STEPNO DESC, and only the first row is read. The returned
            // values therefore come from the open row with the highest step number. With
            // no open rows the result is an empty entity, not null.
            workFlowDo = new WorkFlowDoEntity();
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_BY_BILLNO_AND_WORKFLOWID, parms))
            {
                try
                {
                    if (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }
            return workFlowDo;
        }

        /// <summary>
        /// 根据工作流Gid和审批人GID查询出该工作流实例下的工作计划Do
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流Gid</param>
        /// <param name="tempUserID">审批人GID</param>
        /// <returns></returns>
        public WorkFlowDoEntity GetSigleWorkFlowDoByAuditor(string tempWorkFlowGID, string tempUserID)
        {
            // Matches every row for the workflow whose AUDITOR equals the given user, across all
            // bills and regardless of ISFINISH, ISALLFINISH or ISDELETE. The query sorts by STEPNO
            // DESC, but the loop reads every row into one entity. The values that survive
            // therefore come from the last row read, which has the lowest step number.
            WorkFlowDoEntity workFlowDo = null;

            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_AUDITOR, System.Data.SqlDbType.VarChar,36)
            };

            parms[0].Value = tempWorkFlowGID;
            parms[1].Value = tempUserID;
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_BY_AUDITORID_AND_WORKFLOWID, parms))
            {
                try
                {
                    workFlowDo = new WorkFlowDoEntity();

                    // Worked example: rows with STEPNO 3, 2 and 1 are read in that order. The
                    // entity ends with the STEPNO 1 row's values, and any column that is NULL in
                    // that row keeps the STEPNO 2 value. No matching rows give an empty, non-null
                    // entity.
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }
            return workFlowDo;
        }


        /// <summary>
        /// 根据工作流主档Gid和单据编号查询出该工作流实例下的工作计划Do(包含所有历史记录)
        /// </summary>
        /// <param name="tempWorkFlowGID">工作流主档Gid</param>
        /// <param name="tempBillNO">单据编号</param>
        /// <returns></returns>
        public IList<WorkFlowDoEntity> GetAllWorkFlowDoByBillNO(string tempWorkFlowGID, string tempBillNO)
        {
            // Only rows with ISALLFINISH = 0 are returned, so rows closed by a rejection and rows
            // whose ISALLFINISH is NULL are left out. Rows come ordered by STEPNO descending, so
            // index 0 holds the highest step, the same row that GetSigleWorkFlowDoByBillNO
            // returns.
            IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();

            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar,36)
            };

            parms[0].Value = tempWorkFlowGID;
            parms[1].Value = tempBillNO;
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_BY_BILLNO_AND_WORKFLOWID, parms))
            {
                try
                {
                    while (dr.Read())
                    {
                        WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                        // Several auditors at one step each have their own row, so the list can
                        // hold several adjacent entries with the same StepNO.
                        workFlowDoEntities.Add(workFlowDo);
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }
            return workFlowDoEntities;
        }

        /// <summary>
        /// 根据单据编号查询出该工作流实例下的工作计划Do
        /// </summary>
        /// <param name="tempBillNO">单据编号</param>
        /// <returns></returns>
        public IList<WorkFlowDoEntity> GetWorkFlowDoByBillNO(string tempBillNO)
        {
            // Returns every workflow_do row for the bill under any workflow, with no filter on
            // ISFINISH, ISALLFINISH or ISDELETE, ordered by STEPNO descending. It is the only
            // lookup in this class that spans workflows. Rows from earlier rejected submissions
            // therefore appear next to the open ones, and equal step numbers from different
            // submissions sit together.
            IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();

            SqlParameter parmBillNO = new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar, 36);
            parmBillNO.Value = tempBillNO;

            // The single parameter is passed directly rather than wrapped in an array.
            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WORKFLOW_DO_BY_BILLNO, parmBillNO))
            {
                try
                {
                    while (dr.Read())
                    {
                        WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                        if (!dr.IsDBNull(0))
                        {
                            workFlowDo.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            workFlowDo.WorkFlowID = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            workFlowDo.BillNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            workFlowDo.StepID = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            workFlowDo.Auditor = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            workFlowDo.AuditTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            workFlowDo.BSNO = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            workFlowDo.FeeID = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            workFlowDo.FeeStatus = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            workFlowDo.DoQuerySql = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            workFlowDo.StepNO = dr.GetInt32(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            workFlowDo.IsFinish = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            workFlowDo.Applicant = dr.GetString(12);
                        }
                        workFlowDoEntities.Add(workFlowDo);
                    }
                }
                catch (Exception w)
                {
                    throw w;
                }
            }

            return workFlowDoEntities;
        }

        /// <summary>
        /// 插入多笔工作流明晰记录
        /// </summary>
        /// <param name="tempWorkFlowDoEntities"></param>
        /// <returns></returns>
        public int InsertWorkFlowDo(IList<WorkFlowDoEntity> tempWorkFlowDoEntities)
        {
            // Inserts the given rows in one transaction. Either all of them are committed, or an
            // exception on any insert rolls back the earlier ones from this call and is rethrown,
            // so a normal return always gives 1. An empty list commits an empty transaction and
            // still returns 1. AUDITTIME is not taken from the entity: the INSERT writes
            // GETDATE(), so each row carries the server time of its own insert.
            int result = 0;
            using (SqlTransaction SqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // One parameter array is built and reused for every row. All twelve values are
                    // overwritten before each ExecuteNonQuery, so no value from one row reaches
                    // the next.
                    SqlParameter[] sqlParameter = new SqlParameter[]{ 
                            new SqlParameter(PARM_WORKFLOW_DO_GID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_STEP_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_AUDITOR, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_BSNO, SqlDbType.VarChar, 100),
                            new SqlParameter(PARM_WORKFLOW_DO_FEE_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_FEE_STATUS, SqlDbType.Int),
                            new SqlParameter(PARM_WORKFLOW_DO_DO_QUERY_SQL, SqlDbType.VarChar, 200),
                            new SqlParameter(PARM_WORKFLOW_DO_STEP_NO, SqlDbType.Int),
                            new SqlParameter(PARM_WORKFLOW_DO_IS_FINISH, SqlDbType.Bit),
                            new SqlParameter(PARM_WORKFLOW_DO_DELETE_APPLICANT, SqlDbType.VarChar, 36)
                    };

                    foreach (WorkFlowDoEntity tempEntity in tempWorkFlowDoEntities)
                    {
                        // A string property that is null is assigned as a plain null, and ADO.NET
                        // treats such a parameter as having no value. That insert then fails, and
                        // the whole batch rolls back.
                        sqlParameter[0].Value = tempEntity.GID;
                        sqlParameter[1].Value = tempEntity.WorkFlowID;
                        sqlParameter[2].Value = tempEntity.BillNO;
                        sqlParameter[3].Value = tempEntity.StepID;
                        sqlParameter[4].Value = tempEntity.Auditor;
                        sqlParameter[5].Value = tempEntity.BSNO;
                        sqlParameter[6].Value = tempEntity.FeeID;
                        sqlParameter[7].Value = tempEntity.FeeStatus;
                        sqlParameter[8].Value = tempEntity.DoQuerySql;
                        sqlParameter[9].Value = tempEntity.StepNO;
                        sqlParameter[10].Value = tempEntity.IsFinish;
                        sqlParameter[11].Value = tempEntity.Applicant;

                        WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_INSERT_WORKFLOW_DO, sqlParameter);
                    }

                    // Commit runs only after every row has been inserted without an exception.
                    SqlTransaction.Commit();

                    result = 1;
                }
                catch (Exception w)
                {
                    result = -1;
                    SqlTransaction.Rollback();
                    result = -2;
                    throw w;
                }
                finally
                {
                    // CloseConnection runs after the commit on success and after the rollback on
                    // failure.
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary>
        /// 点击下一步时，更新原先的工作流记录（如果不是最后一步则插入下一步的工作流记录）
        /// </summary>
        /// <param name="tempWorkFlowDoEntities">原先的工作流记录</param>
        /// <param name="tempNextWorkFlowDoEntities">新的工作流记录</param>
        /// <param name="tempIsLastStep">判断是否是最后一步</param>
        /// <param name="tempWorkFlowStepEntities">该工作流实例下所有工作流步骤</param>
        /// <returns></returns>
        public int UpdateWorkFlowDoStep(IList<WorkFlowDoEntity> tempWorkFlowDoEntities,
            IList<WorkFlowDoEntity> tempNextWorkFlowDoEntities, bool tempIsLastStep, IList<WorkFlowStepEntity> tempWorkFlowStepEntities)
        {
            // Advances an approval in one transaction. It closes every open row at the current
            // step, marks the approved row finished, sets the payment application status and,
            // unless this is the last step, inserts the next step's rows. tempWorkFlowDoEntities
            // must hold at least one entity, and its first GID must match a workflow_do row. That
            // row's auditor and step number are read back from the database rather than taken from
            // the entity.
            int result = 0;

            // parmUpdate feeds the statement that sets ISFINISH = 1 and AUDITTIME = GETDATE() for
            // one workflow_do GID.
            SqlParameter[] parmUpdate = new SqlParameter[]{ 
                                                              new SqlParameter(PARM_WORKFLOW_DO_IS_FINISH, SqlDbType.Bit), 
                                                              new SqlParameter(PARM_WORKFLOW_DO_GID, SqlDbType.VarChar, 36) 
                                                          };
            // These are the insert parameters for the next step's rows, in the same order
            // InsertWorkFlowDo uses.
            SqlParameter[] SqlParameter = new SqlParameter[]{ 
                                                              new SqlParameter(PARM_WORKFLOW_DO_GID, SqlDbType.VarChar, 36),
                                                              new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, SqlDbType.VarChar, 36),
                                                              new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, SqlDbType.VarChar, 36),
                                                              new SqlParameter(PARM_WORKFLOW_DO_STEP_ID, SqlDbType.VarChar, 36),
                                                              new SqlParameter(PARM_WORKFLOW_DO_AUDITOR, SqlDbType.VarChar, 36),
                                                              new SqlParameter(PARM_WORKFLOW_DO_BSNO, SqlDbType.VarChar, 100),
                                                              new SqlParameter(PARM_WORKFLOW_DO_FEE_ID, SqlDbType.VarChar, 36),
                                                              new SqlParameter(PARM_WORKFLOW_DO_FEE_STATUS, SqlDbType.Int),
                                                              new SqlParameter(PARM_WORKFLOW_DO_DO_QUERY_SQL, SqlDbType.VarChar, 200),
                                                              new SqlParameter(PARM_WORKFLOW_DO_STEP_NO, SqlDbType.Int),
                                                              new SqlParameter(PARM_WORKFLOW_DO_IS_FINISH, SqlDbType.Bit),
                                                              new SqlParameter(PARM_WORKFLOW_DO_DELETE_APPLICANT, SqlDbType.VarChar, 36)
                                                          };


            // The status update for ch_fee_payapplication matches on BILLNO only. Its bill_no is
            // declared VarChar(20), while workflow_do bill numbers are declared VarChar(36).
            SqlParameter[] parmUpdatePayOrderStatus = new SqlParameter[]{
                                                         new SqlParameter(PARM_SETTLE_APPL_BILL_STATUS,SqlDbType.Int), 
                                                         new SqlParameter(PARM_SETTLE_APPL_BILL_NO,SqlDbType.VarChar,20)  
                                                          };


            // Every statement below runs in this one transaction, so a failure at any point leaves
            // workflow_do and ch_fee_payapplication as they were before the call.
            using (SqlTransaction SqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter parmWorkFlowDoGid = new SqlParameter(PARM_WORKFLOW_DO_GID, SqlDbType.VarChar, 36);
                    parmWorkFlowDoGid.Value = tempWorkFlowDoEntities[0].GID;

                    // The query joins AUDITOR, '#' and STEPNO into one string, for example u1#2,
                    // so a single scalar carries both values.
                    string objStr = (string)WebSqlHelper.SqlHelper.ExecuteScalar(SqlTransaction, CommandType.Text,
                        SQL_SELECT_WORKFLOW_DO_STEP_NO,
                        new SqlParameter[] { parmWorkFlowDoGid });

                    // A GID with no row gives a null scalar. The plain Exception thrown here is
                    // caught below, which rolls back and rethrows it.
                    if (objStr == null)
                    {
                        throw new Exception();
                    }

                    // Splitting u1#2 on '#' gives u1 and 2, so tempUserID is u1 and stepNo is 2.
                    // If the second piece is not a number, int.Parse throws FormatException and
                    // everything rolls back.
                    string[] stringList = objStr.Split('#'); //审批人
                    string tempUserID = stringList[0].ToString();//审批人
                    int stepNo = int.Parse(stringList[1].ToString());

                    // This runs once for each step definition at the same step number whose
                    // auditor differs from the one who acted. Each run sets ISFINISH = 1 on every
                    // unfinished row at that step for this bill and workflow, so one approval
                    // closes the step for all its auditors. Example: step 2 is defined for u1, u2
                    // and u3, and u1 approves. The update runs twice: the first run closes the u2
                    // and u3 rows, and the second changes nothing. With a single auditor at the
                    // step, no update runs.
                    foreach (WorkFlowStepEntity wStepEntity in tempWorkFlowStepEntities)
                    {
                        if (wStepEntity.StepNO == stepNo && wStepEntity.Auditor != tempUserID)
                        {
                            SqlParameter[] parmList = new SqlParameter[]
                    {
                        new SqlParameter(PARM_WORKFLOW_DO_STEP_NO,System.Data.SqlDbType.Int),
                        new SqlParameter(PARM_WORKFLOW_DO_BILL_NO,System.Data.SqlDbType.VarChar,36),
                        new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID,System.Data.SqlDbType.VarChar,36)
                    };
                            // The update matches workflow, bill and step number taken from entity
                            // [0]. It is not limited to the other auditor, so it also closes the
                            // acting auditor's own row if that row is still open.
                            parmList[0].Value = stepNo;
                            parmList[1].Value = tempWorkFlowDoEntities[0].BillNO;
                            parmList[2].Value = tempWorkFlowDoEntities[0].WorkFlowID;

                            WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text,
                          SQL_UPDATE_WORKFLOW_DO_SAME_STEP, parmList);
                        }
                    }


                    // Only values left by the last loop pass reach the two statements below.
                    // parmUpdate holds the GID of the last entity whose IsFinish is true, and the
                    // status parameter holds the last entity's BillNO. Status is 3 when
                    // tempIsLastStep is false and 0 when it is true, in both branches. Example:
                    // entities A (finished) and B (unfinished), not the last step, give GID = A,
                    // status 3 and B's BillNO.
                    foreach (WorkFlowDoEntity wfdEntity in tempWorkFlowDoEntities)
                    {
                        //如果是当前步骤已经N之间通过审批
                        if (wfdEntity.IsFinish)
                        {
                            parmUpdate[0].Value = 1;
                            parmUpdate[1].Value = wfdEntity.GID;

                            //如果是最后一步
                            if (tempIsLastStep)
                            {
                                parmUpdatePayOrderStatus[0].Value = 0;
                            }
                            else
                            {
                                parmUpdatePayOrderStatus[0].Value = 3; //3为审批中
                            }
                            parmUpdatePayOrderStatus[1].Value = wfdEntity.BillNO;
                        }
                        else
                        {
                            if (!tempIsLastStep)
                            {
                                parmUpdatePayOrderStatus[0].Value = 3; //3为审批中
                                parmUpdatePayOrderStatus[1].Value = wfdEntity.BillNO;
                            }
                            else
                            {
                                parmUpdatePayOrderStatus[0].Value = 0;
                                parmUpdatePayOrderStatus[1].Value = wfdEntity.BillNO;
                            }
                        }
                    }

                    //原先的工作流步骤标记为已完毕
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text,
                           SQL_UPDATE_WORKFLOW_DO_STEP, parmUpdate);
                    // The payment application status is written by BILLNO alone, without the
                    // company filter the reject path uses, so every application with that bill
                    // number changes.
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text,
                           SQL_UPDATE_CH_FEE_PAY_APP, parmUpdatePayOrderStatus);

                    //下一步不是最后一步
                    if (!tempIsLastStep)
                    {
                        // Next-step rows are inserted only when this is not the last step. On the
                        // last step, tempNextWorkFlowDoEntities is never read.
                        foreach (WorkFlowDoEntity wfdEntity in tempNextWorkFlowDoEntities)
                        {
                            // tempSqlParameter refers to the same array as SqlParameter, not to a
                            // copy. Filling it fills the array passed to the insert, and each row
                            // overwrites all twelve values before its own insert.
                            SqlParameter[] tempSqlParameter = SqlParameter;
                            tempSqlParameter[0].Value = wfdEntity.GID;
                            tempSqlParameter[1].Value = wfdEntity.WorkFlowID;
                            tempSqlParameter[2].Value = wfdEntity.BillNO;
                            tempSqlParameter[3].Value = wfdEntity.StepID;
                            tempSqlParameter[4].Value = wfdEntity.Auditor;
                            tempSqlParameter[5].Value = wfdEntity.BSNO;
                            tempSqlParameter[6].Value = wfdEntity.FeeID;
                            tempSqlParameter[7].Value = wfdEntity.FeeStatus;
                            tempSqlParameter[8].Value = wfdEntity.DoQuerySql;
                            tempSqlParameter[9].Value = wfdEntity.StepNO;
                            tempSqlParameter[10].Value = wfdEntity.IsFinish;
                            tempSqlParameter[11].Value = wfdEntity.Applicant;
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text,
                               SQL_INSERT_WORKFLOW_DO, SqlParameter);
                        }
                    }

                    // Commit follows the step closing, the status update and any next-step
                    // inserts, so these changes are committed or rolled back together.
                    SqlTransaction.Commit();

                    result = 1;
                }
                catch (Exception w)
                {
                    result = -1;
                    SqlTransaction.Rollback();
                    result = -2;
                    throw w;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// 执行不通过情况下的DO表操作
        /// </summary>
        /// <param name="tempWorkFlowDoEntity"></param>
        /// <returns></returns>
        public int ExcuteRejectWorkFlowDo(WorkFlowDoEntity tempWorkFlowDoEntity, WorkFlow.WorkFlowType workFlowType
, IList<FeeDoEntity> feeDoEntities, string tempBillNO, string tempCompanyID)
        {
            // Closes the current submission of a bill after a rejection and, for payment
            // settlement audits, reverses what that submission reserved, all in one transaction.
            // The workflow_do update touches only rows with ISALLFINISH = 0 and sets ISALLFINISH =
            // 1 on them. Afterwards GetSigleWorkFlowDoByBillNO, GetAllWorkFlowDoByBillNO and
            // FeeAudit's open-row check find nothing for this bill under this workflow, so the
            // next FeeAudit call inserts fresh step-1 rows.
            int result = 0;
            using (SqlTransaction SqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter(PARM_WORKFLOW_DO_IS_DELETED, System.Data.SqlDbType.Bit),
            new SqlParameter(PARM_WORKFLOW_DO_DELETE_STEP, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_DELETE_OPERATOR, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, System.Data.SqlDbType.VarChar,36),
            new SqlParameter(PARM_WORKFLOW_DO_DELETE_STEP_NO, System.Data.SqlDbType.Int),
            new SqlParameter(PARM_WORKFLOW_DO_IS_FINISH, System.Data.SqlDbType.Bit)
            };

                    // ISDELETE, DELETESTEP, DELETEOPERATOR, DELETESTEPNO and ISFINISH all take the
                    // caller's values, and the same values land on every open row. Only
                    // ISALLFINISH is fixed at 1 by the statement itself.
                    parms[0].Value = tempWorkFlowDoEntity.IsDelete;
                    parms[1].Value = tempWorkFlowDoEntity.DeleteStep;
                    parms[2].Value = tempWorkFlowDoEntity.DeleteOperator;
                    parms[3].Value = tempWorkFlowDoEntity.WorkFlowID;
                    parms[4].Value = tempWorkFlowDoEntity.BillNO;
                    parms[5].Value = tempWorkFlowDoEntity.DeleteStepNO;
                    parms[6].Value = tempWorkFlowDoEntity.IsFinish;

                    // This runs first, inside the same transaction as the fee changes. A bill with
                    // no open rows updates nothing here, but the per-type steps below still run.
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_UPDATE_WORKFLOW_DO_RECORD_REJECT_STEP, parms);

                    // Only PAYSETTLEAUDIT does more than the workflow_do update. FEEAUDIT,
                    // FEEMODIFYAUDIT and any type without a case go straight to the commit.
                    switch (workFlowType)
                    {
                        case WorkFlow.WorkFlowType.PAYSETTLEAUDIT:

                            #region 付款预算的结算审批

                            // The loop runs once per reserved fee record. With an empty
                            // feeDoEntities list nothing in it runs, and that includes the payment
                            // application status update.
                            foreach (FeeDoEntity feeDoEntity in feeDoEntities)
                            {
                                //更新支付申请状态
                                SqlParameter[] parmPayStatus = new SqlParameter[]{
                                                                     new SqlParameter(PARM_SETTLE_APPL_BILL_STATUS,SqlDbType.Int),
                                                                     new SqlParameter(PARM_SETTLE_APPL_BILL_NO,SqlDbType.VarChar,20),
                                                                     new SqlParameter(PARM_SETTLE_APPL_COMPANY_ID,SqlDbType.VarChar,36)
                                                                };
                                // The status update uses the method's tempBillNO and tempCompanyID
                                // rather than the fee record. It therefore writes status 6 to the
                                // same application once per pass, and the repeats leave the same
                                // result.
                                parmPayStatus[0].Value = 6;
                                parmPayStatus[1].Value = tempBillNO;
                                parmPayStatus[2].Value = tempCompanyID;

                                WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_UPDATE_PAY_APPLICATION_STATUS, parmPayStatus);

                                SqlParameter[] parmFeeDoDB = new SqlParameter[]{
                                                                               new SqlParameter(PARM_CH_FEE_DO_GID,SqlDbType.VarChar, 36)
                                                                               };
                                parmFeeDoDB[0].Value = feeDoEntity.GID;

                                // Marks the fee record ISDELETED = 1 by its own GID. The row
                                // itself stays in ch_fee_do.
                                WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_UPDATE_CH_FEE_DO_FOR_DELETE, parmFeeDoDB);

                                SqlParameter[] parmFee = new SqlParameter[]{
                                                                            new SqlParameter(PARM_FEE_GID,SqlDbType.VarChar, 36),
                                                                            new SqlParameter(PARM_FEE_ORDER_AMOUNT,SqlDbType.Decimal,20)
                                                                           };
                                // The fee row is found through feeDoEntity.FeeID, and the record's
                                // Amount is subtracted from its ORDERAMOUNT. Example: ORDERAMOUNT
                                // 500 and two records of 120 and 80 for that fee leave 300 after
                                // the loop. A NULL ORDERAMOUNT stays NULL, because subtracting
                                // from NULL yields NULL.
                                parmFee[0].Value = feeDoEntity.FeeID;
                                parmFee[1].Value = feeDoEntity.Amount;

                                //费用表中已下单金额回撤
                                WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_UPDATE_CH_FEE_FOR_REJECT, parmFee);
                            }
                            #endregion

                            break;
                        case WorkFlow.WorkFlowType.FEEAUDIT:
                            break;
                        case WorkFlow.WorkFlowType.FEEMODIFYAUDIT:
                            break;
                    }

                    // Commit follows the workflow_do update and every per-record statement. A
                    // failure in any of them rolls all of them back, and the exception is
                    // rethrown.
                    SqlTransaction.Commit();

                    result = 1;
                }
                catch (Exception w)
                {
                    result = -1;
                    SqlTransaction.Rollback();
                    result = -2;
                    throw w;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            return result;
        }


        /// <summary>
        /// 提交审核流程
        /// </summary>
        /// <param name="workFlowEntity"></param>
        /// <param name="strGid"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public int FeeAudit(WorkFlowEntity workFlowEntity, string strGid, string strUserID)
        {
            // Submits a fee for approval in one transaction. It looks up the submitter's
            // department, sets the fee's FEESTATUS to 2, and checks whether the fee already has an
            // open approval under this workflow. If none is open, it inserts one workflow_do row
            // per matching step-1 definition. Finally it sets AUDITSTATUS = 1. strGid serves both
            // as the ch_fee GID and as the BILLNO of the inserted rows.
            int result = 0;

            FeeDA feeDA = new FeeDA();

            using (SqlTransaction SqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The department is found by matching the user's DEPTNAME against
                    // sys_dept.DEPTNAME, and the user must also have a user_company row. With
                    // several matches, ExecuteScalar takes the GID of the first row returned, and
                    // with no match it returns null.
                    string cmdTextDepartmentid = " SELECT B.GID FROM user_baseinfo as A INNER JOIN sys_dept as B ON A.DEPTNAME = B.DEPTNAME INNER JOIN user_company as C ON A.USERID = C.USERID WHERE A.USERID = @user_id ";
                    // @user_id is declared VarChar without a size, so ADO.NET infers the size from
                    // the value assigned to it.
                    SqlParameter[] parmUserID = new SqlParameter[] { new SqlParameter("@user_id", SqlDbType.VarChar) };
                    parmUserID[0].Value = strUserID ?? "";
                    object departmentIDObj = WebSqlHelper.SqlHelper.ExecuteScalar(SqlTransaction, CommandType.Text, cmdTextDepartmentid, parmUserID);
                    string deptmentID;
                    // No row gives null, and deptmentID becomes an empty string. That value can
                    // never match a department step, because a match also needs a non-empty
                    // DepartmentID. A DBNull scalar would likewise turn into an empty string
                    // through ToString.
                    if (departmentIDObj == null)
                    {
                        deptmentID = "";
                    }
                    else
                    {
                        deptmentID = departmentIDObj.ToString().Trim();
                    }

                    result = -3;
                    // FEESTATUS is set to 2 before the open-row check, so it is written on every
                    // call, including calls that find an approval already open.
                    string cmdText = "UPDATE ch_fee SET FEESTATUS=2 WHERE GID=@gid";
                    SqlParameter[] parmFeeGid = new SqlParameter[] { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar) };
                    parmFeeGid[0].Value = strGid ?? "";
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, cmdText, parmFeeGid);

                    WorkFlowDoDA workFlowDoDA = new WorkFlowDoDA();

                    //判断该单据编号是否已经存在未审批的审批记录
                    string strSelectCmdText = "SELECT GID, WORKFLOWID, BILLNO, STEPID, AUDITOR, AUDITTIME, BSNO, FEEID, FEESTATUS, DOQUERYSQL, STEPNO, ISFINISH,APPLICANT " +
                                              "FROM workflow_do " +
                                              "WHERE ISALLFINISH = 0 AND BILLNO=@bill_no AND WORKFLOWID=@workflow_id " +
                                              "ORDER BY STEPNO DESC ";
                    // This query uses the same filter as GetSigleWorkFlowDoByBillNO: only rows
                    // whose ISALLFINISH is exactly 0 count as open.
                    SqlParameter[] parmSelect = new SqlParameter[] { 
                        new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, SqlDbType.VarChar),
                        new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, SqlDbType.VarChar)
                    };
                    // strGid and workFlowEntity.GID must be non-null here, because Trim is called
                    // on both. A null raises NullReferenceException, which rolls back the
                    // FEESTATUS change.
                    parmSelect[0].Value = strGid.Trim();
                    parmSelect[1].Value = workFlowEntity.GID.ToString().Trim();
                    // ExecuteScalar returns only the first column (GID) of the first row, which is
                    // the open row with the highest STEPNO, or null when the bill has no open row
                    // for this workflow. The else branch inserts no step-1 rows, since open rows
                    // already exist, and sets the same AUDITSTATUS.
                    object objStr = WebSqlHelper.SqlHelper.ExecuteScalar(SqlTransaction, CommandType.Text, strSelectCmdText, parmSelect);

                    IList<WorkFlowDoEntity> workFlowDooEntities;
                    // Null means this bill has no open row under the workflow, either because it
                    // has never been submitted or because a rejection closed the earlier rows.
                    if (objStr == null)
                    {
                        workFlowDooEntities = new List<WorkFlowDoEntity>();

                        // Only step definitions with StepNO 1 produce rows here. Later steps are
                        // inserted by UpdateWorkFlowDoStep from the rows its caller passes in.
                        foreach (WorkFlowStepEntity workFlowStep in workFlowEntity.WorkFlowSteps)
                        {
                            if (workFlowStep.StepNO == 1)
                            {
                                // A department step yields a row only when the submitter's
                                // department GID exactly equals the step's non-empty, untrimmed
                                // DepartmentID. A non-department step always yields a row.
                                // Example: for a user in D1, step-1 definitions for D1, for D2 and
                                // for no department give two rows, one for the D1 step and one for
                                // the non-department step.
                                if (workFlowStep.IsDepartment)
                                {
                                    // A null DepartmentID becomes an empty string, and an empty id
                                    // never matches because of the non-empty check.
                                    string tempDepartmentID = (workFlowStep.DepartmentID == null ? "" : workFlowStep.DepartmentID);
                                    if (tempDepartmentID.Trim() != null)
                                    {
                                        SysDeptDA deptDA = new SysDeptDA();

                                        if (deptmentID.Trim().Equals(tempDepartmentID) && tempDepartmentID != "")
                                        {
                                            WorkFlowDoEntity tempEntity = new WorkFlowDoEntity();
                                            // Each row gets a new Guid string of 36 characters,
                                            // which fits the VarChar(36) GID parameter.
                                            tempEntity.GID = System.Guid.NewGuid().ToString();
                                            tempEntity.WorkFlowID = workFlowEntity.GID;
                                            tempEntity.StepID = workFlowStep.GID;
                                            tempEntity.StepNO = workFlowStep.StepNO;
                                            // A step whose Auditor is null falls back to
                                            // DefaultAuditor. An empty-string Auditor is kept as
                                            // it is.
                                            tempEntity.Auditor = (workFlowStep.Auditor == null ? workFlowStep.DefaultAuditor : workFlowStep.Auditor);
                                            // The fee id, BSNO and query text are stored as empty
                                            // strings and FeeStatus as 0, so these columns are
                                            // non-NULL on rows created here.
                                            tempEntity.FeeID = "";
                                            tempEntity.BSNO = "";
                                            tempEntity.FeeStatus = 0;
                                            tempEntity.DoQuerySql = "";
                                            tempEntity.BillNO = strGid;
                                            // New rows start unfinished. AUDITTIME comes from
                                            // GETDATE() in the INSERT, and Applicant records the
                                            // submitting user id.
                                            tempEntity.IsFinish = false;
                                            tempEntity.Applicant = strUserID;
                                            workFlowDooEntities.Add(tempEntity);
                                        }
                                    }


                                }
                                else
                                {
                                    WorkFlowDoEntity tempEntity = new WorkFlowDoEntity();
                                    tempEntity.GID = System.Guid.NewGuid().ToString();
                                    tempEntity.WorkFlowID = workFlowEntity.GID;
                                    tempEntity.StepID = workFlowStep.GID;
                                    tempEntity.StepNO = workFlowStep.StepNO;
                                    tempEntity.Auditor = (workFlowStep.Auditor == null ? workFlowStep.DefaultAuditor : workFlowStep.Auditor);
                                    tempEntity.FeeID = "";
                                    tempEntity.BSNO = "";
                                    tempEntity.FeeStatus = 0;
                                    tempEntity.DoQuerySql = "";
                                    tempEntity.BillNO = strGid;
                                    tempEntity.IsFinish = false;
                                    tempEntity.Applicant = strUserID;
                                    workFlowDooEntities.Add(tempEntity);
                                }
                            }
                        }

                        // The parameters follow the same layout as InsertWorkFlowDo. They run
                        // inside this transaction, so the inserts commit or roll back together
                        // with the ch_fee updates.
                        SqlParameter[] sqlParameter = new SqlParameter[]{ 
                            new SqlParameter(PARM_WORKFLOW_DO_GID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_STEP_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_AUDITOR, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_BSNO, SqlDbType.VarChar, 100),
                            new SqlParameter(PARM_WORKFLOW_DO_FEE_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_FEE_STATUS, SqlDbType.Int),
                            new SqlParameter(PARM_WORKFLOW_DO_DO_QUERY_SQL, SqlDbType.VarChar, 200),
                            new SqlParameter(PARM_WORKFLOW_DO_STEP_NO, SqlDbType.Int),
                            new SqlParameter(PARM_WORKFLOW_DO_IS_FINISH, SqlDbType.Bit),
                            new SqlParameter(PARM_WORKFLOW_DO_DELETE_APPLICANT, SqlDbType.VarChar, 36)
                        };


                        // With no matching step-1 definitions the list is empty, and no insert
                        // runs.
                        foreach (WorkFlowDoEntity tempEntity in workFlowDooEntities)
                        {
                            sqlParameter[0].Value = tempEntity.GID;
                            sqlParameter[1].Value = tempEntity.WorkFlowID;
                            sqlParameter[2].Value = tempEntity.BillNO;
                            sqlParameter[3].Value = tempEntity.StepID;
                            sqlParameter[4].Value = tempEntity.Auditor;
                            sqlParameter[5].Value = tempEntity.BSNO;
                            sqlParameter[6].Value = tempEntity.FeeID;
                            sqlParameter[7].Value = tempEntity.FeeStatus;
                            sqlParameter[8].Value = tempEntity.DoQuerySql;
                            sqlParameter[9].Value = tempEntity.StepNO;
                            sqlParameter[10].Value = tempEntity.IsFinish;
                            sqlParameter[11].Value = tempEntity.Applicant;

                            result = -4;
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_INSERT_WORKFLOW_DO, sqlParameter);
                        }

                        result = -5;
                        // AUDITSTATUS = 1 is set even when no row was inserted, for example when
                        // every step-1 definition is a department step for some other department.
                        cmdText = "UPDATE ch_fee SET AUDITSTATUS=1 WHERE GID=@gid";
                        SqlParameter[] parmAuditGid = new SqlParameter[] { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar) };
                        parmAuditGid[0].Value = strGid ?? "";
                        WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, cmdText, parmAuditGid);
                    }
                    else
                    {
                        workFlowDooEntities = new List<WorkFlowDoEntity>();

                        foreach (WorkFlowStepEntity workFlowStep in workFlowEntity.WorkFlowSteps)
                        {
                            if (workFlowStep.StepNO == 1 && objStr == null)
                            {
                                if (workFlowStep.IsDepartment)
                                {
                                    string tempDepartmentID = (workFlowStep.DepartmentID == null ? "" : workFlowStep.DepartmentID);
                                    if (tempDepartmentID.Trim() != null)
                                        if (deptmentID.Trim().Equals(tempDepartmentID) && tempDepartmentID != "")
                                        {
                                            WorkFlowDoEntity tempEntity = new WorkFlowDoEntity();
                                            tempEntity.GID = System.Guid.NewGuid().ToString();
                                            tempEntity.WorkFlowID = workFlowEntity.GID;
                                            tempEntity.StepID = workFlowStep.GID;
                                            tempEntity.StepNO = workFlowStep.StepNO;
                                            tempEntity.Auditor = (workFlowStep.Auditor == null ? workFlowStep.DefaultAuditor : workFlowStep.Auditor);
                                            tempEntity.FeeID = "";
                                            tempEntity.BSNO = "";
                                            tempEntity.FeeStatus = 0;
                                            tempEntity.DoQuerySql = "";
                                            tempEntity.BillNO = strGid;
                                            tempEntity.IsFinish = false;
                                            tempEntity.Applicant = strUserID;
                                            workFlowDooEntities.Add(tempEntity);
                                        }
                                }
                                else
                                {
                                    WorkFlowDoEntity tempEntity = new WorkFlowDoEntity();
                                    tempEntity.GID = System.Guid.NewGuid().ToString();
                                    tempEntity.WorkFlowID = workFlowEntity.GID;
                                    tempEntity.StepID = workFlowStep.GID;
                                    tempEntity.StepNO = workFlowStep.StepNO;
                                    tempEntity.Auditor = (workFlowStep.Auditor == null ? workFlowStep.DefaultAuditor : workFlowStep.Auditor);
                                    tempEntity.FeeID = "";
                                    tempEntity.BSNO = "";
                                    tempEntity.FeeStatus = 0;
                                    tempEntity.DoQuerySql = "";
                                    tempEntity.BillNO = strGid;
                                    tempEntity.IsFinish = false;
                                    tempEntity.Applicant = strUserID;
                                    workFlowDooEntities.Add(tempEntity);
                                }
                            }
                        }

                        SqlParameter[] sqlParameter = new SqlParameter[]{ 
                            new SqlParameter(PARM_WORKFLOW_DO_GID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_WORKFLOW_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_BILL_NO, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_STEP_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_AUDITOR, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_BSNO, SqlDbType.VarChar, 100),
                            new SqlParameter(PARM_WORKFLOW_DO_FEE_ID, SqlDbType.VarChar, 36),
                            new SqlParameter(PARM_WORKFLOW_DO_FEE_STATUS, SqlDbType.Int),
                            new SqlParameter(PARM_WORKFLOW_DO_DO_QUERY_SQL, SqlDbType.VarChar, 200),
                            new SqlParameter(PARM_WORKFLOW_DO_STEP_NO, SqlDbType.Int),
                            new SqlParameter(PARM_WORKFLOW_DO_IS_FINISH, SqlDbType.Bit),
                            new SqlParameter(PARM_WORKFLOW_DO_DELETE_APPLICANT, SqlDbType.VarChar, 36)
                        };


                        foreach (WorkFlowDoEntity tempEntity in workFlowDooEntities)
                        {
                            sqlParameter[0].Value = tempEntity.GID;
                            sqlParameter[1].Value = tempEntity.WorkFlowID;
                            sqlParameter[2].Value = tempEntity.BillNO;
                            sqlParameter[3].Value = tempEntity.StepID;
                            sqlParameter[4].Value = tempEntity.Auditor;
                            sqlParameter[5].Value = tempEntity.BSNO;
                            sqlParameter[6].Value = tempEntity.FeeID;
                            sqlParameter[7].Value = tempEntity.FeeStatus;
                            sqlParameter[8].Value = tempEntity.DoQuerySql;
                            sqlParameter[9].Value = tempEntity.StepNO;
                            sqlParameter[10].Value = tempEntity.IsFinish;
                            sqlParameter[11].Value = tempEntity.Applicant;

                            result = -6;
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, SQL_INSERT_WORKFLOW_DO, sqlParameter);

                        }

                        result = -7;
                        cmdText = "UPDATE ch_fee SET AUDITSTATUS=1 WHERE GID=@gid";
                        SqlParameter[] parmAuditGid = new SqlParameter[] { new SqlParameter(PARM_FEE_GID, SqlDbType.VarChar) };
                        parmAuditGid[0].Value = strGid ?? "";
                        WebSqlHelper.SqlHelper.ExecuteNonQuery(SqlTransaction, CommandType.Text, cmdText, parmAuditGid);

                    }
                    // Commit covers the FEESTATUS update, any inserts and the AUDITSTATUS update
                    // together. An exception at any stage rolls all of them back and is rethrown.
                    SqlTransaction.Commit();

                    result = 1;
                }
                catch (Exception w)
                {
                    result = -1;
                    SqlTransaction.Rollback();
                    result = -2;
                    throw w;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            return result;
        }
        #endregion
    }
}
