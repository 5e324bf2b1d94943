/*
 * Runs an approval workflow kept in SQL Server tables: workflow_step holds the steps, their
 * auditors and groups; workflow_using holds one row per bill and workflow; workflow_do logs
 * approvals and rejections. In workflow_using, stepno is a bitmask of the steps still pending in
 * the current group (bit n is step n), currentid is the current group, finished is a flag and op
 * is the submitter. A bill is started by WorkFlowStart, advanced step by step through
 * InsertWorkFlowDo and PushUsing, and sent back by DeleteWorkFlowDo. Each of these stages saves
 * notices through the message builders and SaveMessage. Each query is assembled as text, with
 * strings passed through SqlStr and numbers through SqlNum or formatted integers, and is run on
 * the default Enterprise Library database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.Areas.CommMng.DAL
{
    /// <summary>
    /// Static and stateless: each method builds its own SQL text and opens the default configured
    /// Database, so the methods share nothing but the rows in the tables and can be called in any
    /// order.
    /// </summary>
    public class WorkFlowDAL
    {
        #region 工作流程   
        // 新工作流产生
        public static Resultmb WorkFlowStart(string WorkFlowName, string BSNO, string USERID)
        {
            StringBuilder strSql = new StringBuilder();
            // GetWorkFlowID selects without a FROM clause, so exactly one row comes back and [0]
            // exists. A NULL id from the database function reaches GID as an empty string through
            // Convert.ToString, and the test below catches that case.
            string WORKFLOWID = GetWorkFlowID(WorkFlowName, USERID)[0].GID;
            if (WORKFLOWID == "")
            {
                Resultmb m = new Resultmb();
                m.Success = false;
                m.Message = "该工作流程还未设置工作流，请联系管理员";
                return m;
            }
            // A workflow that has any step in group 0 counts as finishing at once (see
            // GetAutoFinish). This flag picks which of the two upsert scripts is built and is also
            // handed on to the result.
            bool islast = GetAutoFinish(WORKFLOWID, USERID);
            if (islast == false)
            {
                // Upsert on the bsno and workflowid pair: insert when no using row exists,
                // otherwise restart the row. Here the restart sets stepno to the mask
                // dbo.GetNextStep gives for group 1, currentid to 1 and finished to 0, so a
                // resubmitted bill goes back to the first group.
                strSql.Append(" if (select bsno from workflow_using where bsno='" + SqlStr(BSNO) + "' and workflowid='" + SqlStr(WORKFLOWID) + "') is NULL ");
                strSql.Append(" insert into workflow_using values('" + SqlStr(BSNO) + "','" + SqlStr(WORKFLOWID) + "',  ");
                strSql.Append(" dbo.[GetNextStep]('" + SqlStr(WORKFLOWID) + "','" + SqlStr(BSNO) + "','1'),'0','1',null,null,0,null,null,null,null,'" + SqlStr(USERID) + "') ");
                strSql.Append(" else update workflow_using set stepno=dbo.[GetNextStep]('" + SqlStr(WORKFLOWID) + "','" + SqlStr(BSNO) + "','1'),currentid=1,op='" + SqlStr(USERID) + "',finished='0' ");
                strSql.Append(" where bsno='" + SqlStr(BSNO) + "' and workflowid='" + SqlStr(WORKFLOWID) + "' ");
            }
            else
            {
                // Same upsert for a workflow that finishes at once. The insert differs from the
                // other branch in a single value (1 instead of 0), and an existing row is closed
                // straight away with stepno 0, currentid 0 and finished 1.
                strSql.Append(" if (select bsno from workflow_using where bsno='" + SqlStr(BSNO) + "' and workflowid='" + SqlStr(WORKFLOWID) + "') is NULL ");
                strSql.Append(" insert into workflow_using values('" + SqlStr(BSNO) + "','" + SqlStr(WORKFLOWID) + "',  ");
                strSql.Append(" dbo.[GetNextStep]('" + SqlStr(WORKFLOWID) + "','" + SqlStr(BSNO) + "','1'),'0','1',null,null,1,null,null,null,null,'" + SqlStr(USERID) + "') ");
                strSql.Append(" else update workflow_using set stepno=0,currentid=0,op='" + SqlStr(USERID) + "',finished=1 ");
                strSql.Append(" where bsno='" + SqlStr(BSNO) + "' and workflowid='" + SqlStr(WORKFLOWID) + "' ");
            }
            // The script is passed on unexecuted; setWorkFlowStart runs it and then notifies group
            // 1.
            return setWorkFlowStart(strSql, WORKFLOWID, USERID, BSNO, islast);
        }
        /// <summary>
        /// Runs the start script and turns the affected-row count into the result: zero rows gives
        /// a failure with a fixed message, and any positive count gives success with totalCount and
        /// the islast flag filled in.
        /// </summary>
        private static Resultmb setWorkFlowStart(StringBuilder strSql, string WORKFLOWID, string OP,string BSNO,bool islast)
        {
            int rows = 0;
            Resultmb m = new Resultmb();
            Database database = DatabaseFactory.CreateDatabase();
            try
            {
                // Both upsert branches are a single IF/ELSE, so a successful run touches one
                // workflow_using row.
                rows = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = ex.Message;
            }
            // rows keeps its initial 0 when the execution threw, so that case also ends here, with
            // this message in place of the exception text.
            if (rows == 0)
            {
                m.Success = false;
                m.Message = "没有影响数据，可能是已经提交或未设置工作流";
            }
            else
            {
                m.Success = true;
                m.Message = "新工作流程产生成功";
                m.totalCount = rows;
                m.islast = islast;
            }
            // Start notices go to every auditor of group 1 whatever the outcome above, one
            // StartMessage per auditor. The literal "1" passes through SqlNum inside GetAuditor.
            List<Auditormb> auditor = GetAuditor(WORKFLOWID, "1");
            foreach (Auditormb a in auditor)
            {
                StartMessage(WORKFLOWID, OP, a.GID, BSNO);
            }
            return m;
        }
        // 工作流程重启
        public static Resultmb WorkFlowReset(string WorkFlowName, string BSNO, string USERID)
        {
            StringBuilder strsq1 = new StringBuilder();
            // The id comes from dbo.GetBSNOWorkFlowID for this name and bill, in a FROM-less
            // select, so [0] exists.
            string WorkflowID = GetBSNOWorkFlowID(WorkFlowName, BSNO)[0].GID;
            // Deleting the using row drops the bill's pending mask, group and finished flag, while
            // the log in workflow_do is kept; a later WorkFlowStart then takes the insert branch
            // again.
            strsq1.Append(" delete from workflow_using where bsno='" + SqlStr(BSNO) + "' and workflowid='" + SqlStr(WorkflowID) + "'");
            Resultmb m = new Resultmb();
            Database database = DatabaseFactory.CreateDatabase();
            try
            {
                // totalCount is the number of using rows deleted, which is 0 when the bill had
                // none.
                m.totalCount = database.ExecuteNonQuery(CommandType.Text, strsq1.ToString());
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = ex.Message;
            }
            return m;
        }
        // 取工作ID
        public static List<WorkFlowmb> GetWorkFlowID(string NAME, string USERID)
        {
            StringBuilder strSql = new StringBuilder();
            // The function is called twice: once for the id and once inside the subquery that
            // looks up the workflow's name. There is no FROM clause, so a single row comes back.
            strSql.Append(" select [dbo].[GetWorkFlowID]('"+SqlStr(NAME)+"','"+SqlStr(USERID)+"') workflowid, ");
            strSql.Append(" ( select name from workflow where gid=  [dbo].[GetWorkFlowID]('"+SqlStr(NAME)+"','"+SqlStr(USERID)+"') ) name ");
            return SetWorkFlowID(strSql);
        }
        // 取未完成流程工作ID
        public static List<WorkFlowmb> GetBSNOWorkFlowID(string NAME, string BSNO)
        {
            StringBuilder strSql = new StringBuilder();
            // The name column echoes the input name; only the id comes from the database.
            strSql.Append(" select [dbo].[GetBSNOWorkFlowID]('" + SqlStr(NAME) + "','" + SqlStr(BSNO) + "') workflowid, ");
            strSql.Append(" '" + SqlStr(NAME) + "' as name ");
            return SetWorkFlowID(strSql);
        }
        /// <summary>
        /// Maps the workflowid and name columns of each row. Both callers' queries return one row,
        /// but every row read is added.
        /// </summary>
        private static List<WorkFlowmb> SetWorkFlowID(StringBuilder strSql)
        {
            List<WorkFlowmb> List = new List<WorkFlowmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WorkFlowmb entity = new WorkFlowmb();
                    entity.GID = Convert.ToString(reader["WORKFLOWID"]);
                    entity.NAME = Convert.ToString(reader["NAME"]);
                    List.Add(entity);
                }
                reader.Close();
            }
            return List;
        }
        // 取工作流步骤
        public static List<WorkFlowStepmb> GetWorkFlowStep(string WORKFLOWID,string UserID)
        {
            StringBuilder strSql = new StringBuilder();
            // Only the steps assigned to this user, ordered by step number, so a user with steps
            // in several groups gets all of them in one list.
            strSql.Append(" select * from workflow_step where WORKFLOWID = '" + SqlStr(WORKFLOWID) + "' ");
            strSql.Append(" and AUDITOR='"+SqlStr(UserID)+"' order by STEPNO");
            return SetWorkFlowStep(strSql);
        }
        /// <summary>
        /// Copies the step flags as strings, and NULL columns become empty strings through
        /// Convert.ToString. Callers compare these strings rather than booleans.
        /// </summary>
        private static List<WorkFlowStepmb> SetWorkFlowStep(StringBuilder strSql)
        {
            List<WorkFlowStepmb> List = new List<WorkFlowStepmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WorkFlowStepmb entity = new WorkFlowStepmb();
                    entity.GID = Convert.ToString(reader["GID"]);
                    entity.NAME = Convert.ToString(reader["NAME"]);
                    entity.STEPNO = Convert.ToString(reader["STEPNO"]);
                    entity.NEEDALLPASS = Convert.ToString(reader["NEEDALLPASS"]);
                    entity.ISMUST = Convert.ToString(reader["ISMUST"]);
                    entity.ISLAST = Convert.ToString(reader["ISLAST"]);
                    List.Add(entity);
                }
                reader.Close();
            }
            return List;
        }
        // 取工作流占用编号
        public static List<WorkFlow_Usingmb> GetWorkFlowBSNOList(string WorkFlowID, int StepNo,string USERID)
        {
            StringBuilder strSql = new StringBuilder();
            // Joins the bill table to the audit log by bill id and filters by workflow. The step
            // number is formatted from an int into the IN list, so it is always numeric text.
            strSql.Append(" select bx.*,wd.* from oa_baoxiao bx left join workflow_do wd on bx.bxgid=wd.billno  ");
            strSql.Append(" where workflowid='" + SqlStr(WorkFlowID) + "' ");
            strSql.Append(" and stepno in (" + StepNo.ToString() + ") ");
            return SetWorkFlowState(strSql);
        }
        /// <summary>
        /// Each row yields an entity with only the bill number, workflow id and step number filled
        /// in.
        /// </summary>
        private static List<WorkFlow_Usingmb> SetWorkFlowState(StringBuilder strSql)
        {
            List<WorkFlow_Usingmb> List = new List<WorkFlow_Usingmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WorkFlow_Usingmb entity = new WorkFlow_Usingmb();
                    entity.BSNO = Convert.ToString(reader["BSNO"]);
                    entity.WORKFLOWID = Convert.ToString(reader["WORKFLOWID"]);
                    entity.STEPNO = Convert.ToString(reader["STEPNO"]);
                    List.Add(entity);
                }
                reader.Close();
            }
            return List;
        }
        // 取工作流状态
        public static List<BSNOWorkFlowStatemb> GetBSNOWorkFlow(string WORKFLOWID, string BSNO)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select name,wd.stepno,wd.groupid,wd.auditor,u.showname,wd.billno from ");
            // ROW_NUMBER, partitioned by group and step and ordered by createtime, numbers the
            // step rows. The rowNum <= 1 filter keeps the earliest-created row per group and step
            // pair, so a step shared by several auditors shows once.
            strSql.Append(" (select *, ROW_NUMBER() over(partition by groupid,stepno order by createtime ) as rowNum ");
            strSql.Append(" from workflow_step where workflowid='" + SqlStr(WORKFLOWID) + "' ");
            strSql.Append(" ) ranked " );
            // The log join keeps only this bill's rows that are not deleted (isdelete NULL) and
            // are at the same step number. A step with no such row still appears with empty audit
            // columns, and a step with several matching rows appears once per row.
            strSql.Append(" left join workflow_do wd on (wd.workflowid='" + SqlStr(WORKFLOWID) + "' and wd.isdelete is null) ");
            strSql.Append(" and wd.stepno=ranked.stepno and wd.billno='" + SqlStr(BSNO) + "' ");
            // The display name is joined only when the log row's group equals the step's group;
            // otherwise showname stays NULL even where an auditor id is present.
            strSql.Append(" left join [user] U on u.gid=wd.auditor and wd.groupid=ranked.groupid  ");
            strSql.Append(" where ranked.rowNum <= 1 ");
            strSql.Append(" order by ranked.groupid,ranked.stepno, ranked.createtime  ");
            return SetBSNOWorkFlow(strSql);
        }
        /// <summary>
        /// NULLs from the two left joins reach the entity as empty strings, which marks a step with
        /// no recorded audit.
        /// </summary>
        private static List<BSNOWorkFlowStatemb> SetBSNOWorkFlow(StringBuilder strSql)
        {
            List<BSNOWorkFlowStatemb> List = new List<BSNOWorkFlowStatemb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    BSNOWorkFlowStatemb entity = new BSNOWorkFlowStatemb();
                    entity.NAME = Convert.ToString(reader["NAME"]);
                    entity.STEPNO = Convert.ToString(reader["STEPNO"]);
                    entity.GROUPID = Convert.ToString(reader["GROUPID"]);
                    entity.AUDITOR = Convert.ToString(reader["AUDITOR"]);
                    entity.SHOWNAME = Convert.ToString(reader["SHOWNAME"]);
                    entity.BILLNO = Convert.ToString(reader["BILLNO"]);
                    List.Add(entity);
                }
                reader.Close();
            }
            return List;
        }
        // 写入工作流审核
        public static Resultmb InsertWorkFlowDo(string WORKFLOWNAME, string BSNO, string USERID)
        {
             StringBuilder strSql = new StringBuilder();
             // The workflow is resolved from the bill, so the approval applies to whichever
             // workflow this bill is running under.
             string WorkflowID = GetBSNOWorkFlowID(WORKFLOWNAME, BSNO)[0].GID;
            // Every step this user holds in that workflow, across all groups. Each step found is
            // handled separately by DoInsertWorkFlowDo.
            strSql.Append(" select power(2,stepno) stepno_2,stepno,groupid,islast from workflow_step ");
            strSql.Append(" where workflowid='" + SqlStr(WorkflowID) + "' ");
            strSql.Append(" and auditor='" + SqlStr(USERID) + "' ");
            List< WorkFlowStepmb> steplist= GetWorkFlowStepNO(strSql);
            // A user with no step in the bill's workflow has no right to audit it, and nothing is
            // written.
            if (steplist.Count == 0)
            {
                Resultmb m= new Resultmb();
                m.Success = false;
                m.Message += "无权限进行审核 工作流代码[" + WorkflowID + "] 业务编号[" + BSNO + "]";
                return m;
            }
            // Computed once for the bill and reused for every step. When advancing empties the
            // pending mask, this flag decides whether finished is also set.
            bool islast = GetWorkFlowFinal_BSNO(WORKFLOWNAME, BSNO, USERID); 
            return DoInsertWorkFlowDo(WorkflowID, USERID,BSNO,islast, steplist);
        }
        /// <summary>
        /// Fills only the step number, group and last-step flag that DoInsertWorkFlowDo and
        /// PushUsing need; the other step fields stay unset.
        /// </summary>
        private static List<WorkFlowStepmb> GetWorkFlowStepNO(StringBuilder strSql)
        {
            Database database = DatabaseFactory.CreateDatabase();
            List<WorkFlowStepmb> List = new List<WorkFlowStepmb>();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WorkFlowStepmb entity = new WorkFlowStepmb();
                    entity.STEPNO = Convert.ToString(reader["STEPNO"]);
                    entity.GROUPID = Convert.ToString(reader["GROUPID"]);
                    entity.ISLAST = Convert.ToString(reader["ISLAST"]);
                    List.Add(entity);
                }
                reader.Close();
            }
            return List;
        }
        /// <summary>
        /// For each of the user's steps, first advances the using row through PushUsing and then
        /// writes a log row for that step. A failed advance appends the workflow, bill, group and
        /// step to the message and stops the loop before that step is logged. m is replaced by each
        /// PushUsing result.
        /// </summary>
        private static Resultmb DoInsertWorkFlowDo(string WORKFLOWID, string USERID,string BSNO,bool islast,List<WorkFlowStepmb> StepList)
        {
            Resultmb m= new Resultmb();
            int rows = 0;
            // Every step runs its own advance and insert; the statements are separate calls with
            // no shared transaction.
            for (int i = 0; i < StepList.Count;i++ )
            {
                string STEPNO = StepList[i].STEPNO;
                string GROUPID = StepList[i].GROUPID;
                Database database = DatabaseFactory.CreateDatabase();
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" declare @WorkFlowID varchar(50) ");
                strSql.Append(" set @WorkFlowID='" + SqlStr(WORKFLOWID) + "' ");
                // The log row copies the step's own ids, group and islast flag (as isallfinish)
                // and stamps the current time. The SELECT inserts nothing when no step matches
                // this user, number and group.
                strSql.Append(" insert into workflow_do (GID,workflowid,stepid,billno,auditor,audittime,stepno,isallfinish,GROUPID) ");
                strSql.Append(" select newid(),workflowid,gid,'" + SqlStr(BSNO) + "',auditor,getdate(),stepno,islast,GROUPID ");
                strSql.Append(" from workflow_step where workflowid=@WorkFlowID  ");
                strSql.Append(" and auditor='" + SqlStr(USERID) + "' and stepno ='" + SqlStr(STEPNO) + "' and groupid='" + SqlStr(GROUPID) + "' ");
                m = PushUsing(WORKFLOWID, BSNO, USERID, STEPNO, GROUPID,islast);
                if (!m.Success)
                {
                    m.Message = m.Message + " 工作流代码[" + WORKFLOWID + "] 业务编号[" + BSNO + "] 步骤组代码[" + GROUPID + "] 步骤代码[" + STEPNO + "]";
                    break;
                }
                try
                {
                    // rows adds up the inserted log rows; it is not used for the result.
                    rows += database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                }
                catch (Exception ex)
                {
                    m.Success = false;
                    m.Message = "写入日志出错 " + ex.Message + " 工作流代码[" + WORKFLOWID + "] 业务编号[" + BSNO + "] 步骤组代码[" + GROUPID + "] 步骤代码[" + STEPNO + "]";
                }
            }
            if (!m.Success)
            {
                return m;
            }
            // On success, the result carries the islast flag that InsertWorkFlowDo computed for
            // the bill.
            m.Message = "全部成功";
            m.islast = islast;
            return m;
        }
        /// <summary>
        /// Advances one bill for one approved step. The script clears the step's bit from the
        /// pending mask only when that bit is set, then reads the mask back. Example: mask 10
        /// (steps 1 and 3) with STEPNO 3 gives 10 &amp; 8 = 8, so the mask becomes 2. When step 1
        /// is approved later, 2 &amp; 2 is nonzero, the mask becomes 0, and the group is complete.
        /// </summary>
        private static Resultmb PushUsing(string WORKFLOWID, string BSNO, string USERID, string STEPNO,string GROUPID,bool islast)
        {
            Resultmb m = new Resultmb();
            int stepno = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" if ((select stepno from workflow_using ");
            // SqlNum keeps the exponent numeric. A non-numeric step number becomes NULL, so the
            // bit test is unknown, the IF is false and the update is skipped.
            strSql.Append(" where WORKFLOWID='" + SqlStr(WORKFLOWID) + "' and bsno='" + SqlStr(BSNO) + "') & power(2," + SqlNum(STEPNO) + ")<>0) begin ");
            strSql.Append(" update workflow_using set  ");
            // currentid is set to the approver's group at the same time as the bit is removed.
            strSql.Append(" stepno=stepno-power(2," + SqlNum(STEPNO) + "),currentid=" + SqlNum(GROUPID) + " ");
            strSql.Append(" where WORKFLOWID='" + SqlStr(WORKFLOWID) + "' and bsno='" + SqlStr(BSNO) + "' ");
            strSql.Append(" end ");
            strSql.Append(" select stepno from workflow_using ");
            strSql.Append(" where WORKFLOWID='" + SqlStr(WORKFLOWID) + "' and bsno='" + SqlStr(BSNO) + "'  ");
            try
            {
                Database database = DatabaseFactory.CreateDatabase();
                using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
                {
                    while (reader.Read())
                    {
                        // The last row read wins. When the bill has no using row, stepno stays 0.
                        stepno = Convert.ToInt32(reader["stepno"]);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = "推进工作流出错 " +  ex.Message;
            }
            // A zero mask means that every step of the group has been approved, or that no row was
            // found; either way the bill moves on to the next group.
            if (stepno == 0)
            {
                // nextgroup comes from the approver's own step row, and is 0 when that step has
                // none set.
                int nextgroup = GetNextGROUP(WORKFLOWID, STEPNO, GROUPID, USERID);
                strSql = new StringBuilder();
                // dbo.getnextstep supplies the new mask for nextgroup. finished follows only the
                // islast flag passed in from InsertWorkFlowDo and does not depend on the value of
                // nextgroup.
                strSql.Append(" update workflow_using set stepno=dbo.getnextstep('" + SqlStr(WORKFLOWID) + "','" + SqlStr(BSNO) + "'," + nextgroup + "),");
                strSql.Append(" currentid=" + nextgroup);
                if(islast)
                {
                    strSql.Append(" ,finished=1 ");
                }
                else
                {
                    strSql.Append(" ,finished=0 ");
                }
                strSql.Append(" where WORKFLOWID='" + SqlStr(WORKFLOWID) + "'");
                strSql.Append(" and bsno='" + SqlStr(BSNO) + "'  ");
                Database database = DatabaseFactory.CreateDatabase();
                try
                {
                    int Rows = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                }
                catch (Exception ex)
                {
                    m.Success = false;
                    m.Message = "推进步骤组出错 " + ex.Message;
                }
                // The auditors of the new group are notified once the update has been tried,
                // whether or not it raised.
                PushMessage(WORKFLOWID,BSNO,nextgroup.ToString());
            }
            else
            {
                // Steps are still pending in this group, so only the submitter is told about this
                // approval.
                PassMessage(WORKFLOWID, BSNO, GROUPID, USERID);
            }
            return m;
        }
        /// <summary>
        /// Reads the configured next group for the approver's step. The CASE maps an empty value to
        /// 0 and isnull maps NULL to 0. With several matching rows the last one read wins, and with
        /// none the result stays 0.
        /// </summary>
        private static int GetNextGROUP(string WORKFLOWID, string STEPNO, string GROUPID, string USERID)
        {
            StringBuilder strSql = new StringBuilder();
            int nextgroup = 0;
            strSql.Append(" select isnull((case nextgroup when '' then 0 else nextgroup end),0) as nextgroup from workflow_step ");
            strSql.Append(" where WORKFLOWID='" + SqlStr(WORKFLOWID) + "'");
            strSql.Append(" and groupid=" + SqlNum(GROUPID) + " and stepno=" + SqlNum(STEPNO) + " and auditor='" + SqlStr(USERID) + "' ");
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    nextgroup = Convert.ToInt32(reader["nextgroup"]);
                }
                reader.Close();
            }
            return nextgroup;
        }
        // 取工作流流转状况
        public static CanChangemb GetCanChange(string GID)
        {
            // Decides for one step row whether it may be removed, and whether the pending masks of
            // bills must change. The step's number, workflow, auditor and group are read into
            // variables first.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @STEPNO int ");
            strSql.Append(" declare @WORKFLOWID varchar(50) ");
            strSql.Append(" declare @USERID varchar(50)  declare @UsingCount int  declare @StepCount int");
            strSql.Append(" declare @GROUPID varchar(50)  declare @changeusing bit declare @changeStep bit ");
            strSql.Append(" set @STEPNO=(select STEPNO from workflow_step where gid='" + SqlStr(GID) + "') ");
            strSql.Append(" set @WORKFLOWID=(select WORKFLOWID from workflow_step where gid='" + SqlStr(GID) + "') ");
            strSql.Append(" set @USERID=(select auditor from workflow_step where gid='" + SqlStr(GID) + "') ");
            strSql.Append(" set @GROUPID=(select GROUPID from workflow_step where gid='" + SqlStr(GID) + "') ");
            // Counts bills whose mask equals exactly this step's bit, meaning bills waiting on
            // this step alone. For step 3, a mask of 8 counts and a mask of 10 does not.
            strSql.Append(" set @USingCount=(select count(*) [count] from workflow_using ");
            strSql.Append(" where workflowid=@WORKFLOWID and STEPNO=power(2,@STEPNO) ) ");
            // Counts other auditors in the workflow that hold the same step number; while one
            // exists, the bit is still needed by that auditor's step.
            strSql.Append("  set @StepCount=(select count(*) [count] from workflow_step ");
            strSql.Append("     where workflowid=@WORKFLOWID and STEPNO=@STEPNO and auditor<>@USERID )");
            // Outcomes: bills waiting on this step alone block both changes. Otherwise, if another
            // auditor shares the step number, the row may go but the masks stay. Otherwise both
            // the row and the masks may change.
            strSql.Append("  if @USingCount>0 begin  ");
            strSql.Append("     set @changeusing=0 ");
            strSql.Append("     set @changeStep=0 ");
            strSql.Append("  end else if @StepCount>0 ");
            strSql.Append("     begin ");
            strSql.Append("          set @changeusing=0 ");
            strSql.Append("          set @changeStep=1 ");
            strSql.Append("     END else ");
            strSql.Append("     begin ");
            strSql.Append("          set @changeusing=1 ");
            strSql.Append("          set @changeStep=1");
            strSql.Append("     end ");
            // The final select yields one row, which SetCanChange returns.
            strSql.Append(" select @changeusing changeusing,@changeStep changeStep ");
            return SetCanChange(strSql.ToString());
        }
        /// <summary>
        /// SQL bit values arrive as booleans whose string form is "True" or "False". A NULL bit
        /// becomes an empty string and counts as false. The single row is returned through List[0].
        /// </summary>
        private static CanChangemb SetCanChange(string strSql)
        {
            Database database = DatabaseFactory.CreateDatabase();
            List<CanChangemb> List = new List<CanChangemb>();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CanChangemb entity = new CanChangemb();
                    string ChangeStep = Convert.ToString(reader["ChangeStep"]);
                    string ChangeUsing = Convert.ToString(reader["ChangeUsing"]);
                    if (ChangeStep == "True")
                    {
                        entity.ChangeStep = true;
                    }
                    else
                        entity.ChangeStep = false;
                    if (ChangeUsing == "True")
                    {
                        entity.ChangeUsing = true;
                    }
                    else
                        entity.ChangeUsing = false;
                    List.Add(entity);
                }
                reader.Close();
            }
            return List[0];
        }
        // 插入新的工作流步骤
        public static Resultmb InsertStep(string WORKFLOWID, string USERID,string STEPNO,string GROUPID)
        {
            Resultmb m = new Resultmb();
            StringBuilder strSql = new StringBuilder();
                // Adds a new step to bills already sitting in its group, but only when no other
                // auditor holds this step number. It ORs the step's bit into the mask of the
                // workflow's bills whose currentid is the group and whose bit is clear. Example:
                // mask 2 with STEPNO 3 gives 2 | 8 = 10, so those bills now also wait on step 3.
                strSql.Append(" if ((select count(*) from workflow_step ");
                strSql.Append(" where WORKFLOWID='" + SqlStr(WORKFLOWID) + "' and STEPNO ='" + SqlStr(STEPNO) + "' and auditor<>'" + SqlStr(USERID) + "' )=0) begin ");
                strSql.Append(" update workflow_using set  ");
                strSql.Append(" stepno=stepno|power(2," + SqlNum(STEPNO) + "),currentid='" + SqlStr(GROUPID)+ "' ");
                strSql.Append(" where  bsno in (select bsno from workflow_using where workflowid='" + SqlStr(WORKFLOWID) + "' and currentid='" + SqlStr(GROUPID) + "') and (stepno & power(2," + SqlNum(STEPNO) + ")=0) ");
                strSql.Append(" end ");
            Database database = DatabaseFactory.CreateDatabase();
            try
            {
                // The row count is not reported; only an exception changes the result.
                int Rows = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = "插入新步骤出错 " + ex.Message;
            }
            return m;
        }
        // 删除一个步骤
        public static Resultmb DelStep(string GID)
        {
            Resultmb m = new Resultmb();
            // GetCanChange runs first and decides both whether the removal is allowed and whether
            // the masks are adjusted.
            CanChangemb Can= GetCanChange(GID);
            StringBuilder strSql = new StringBuilder();
            // Bills waiting on this step alone would lose their only pending step, so the removal
            // is refused with a message.
            if (!Can.ChangeStep)
            {
                m.Success = false;
                m.Message = "不能修改，还有业务等待此步骤审核，请将这些业务审核通过或完全撤回后再修改";
                return m;
            }
            else
            {
                // When this step is the only holder of its number, its bit is taken out of the
                // masks before the row goes; when the number is shared, only the row is deleted.
                if (Can.ChangeUsing)
                {
                    strSql.Append(" declare @STEPNO int ");
                    strSql.Append(" declare @WORKFLOWID varchar(50) ");
                    strSql.Append(" declare @USERID varchar(50) ");
                    strSql.Append(" declare @GROUPID varchar(50) ");
                    // The step's values are read into variables before the delete at the end of
                    // the same batch removes the row they come from.
                    strSql.Append(" set @STEPNO=(select STEPNO from workflow_step where gid='" + SqlStr(GID) + "') ");
                    strSql.Append(" set @WORKFLOWID=(select WORKFLOWID from workflow_step where gid='" + SqlStr(GID) + "') ");
                    strSql.Append(" set @USERID=(select auditor from workflow_step where gid='" + SqlStr(GID) + "') ");
                    strSql.Append(" set @GROUPID=(select GROUPID from workflow_step where gid='" + SqlStr(GID) + "') ");
                    strSql.Append(" update workflow_using set  ");
                    // Subtracts the bit from the masks of the workflow's bills whose current group
                    // is this step's group; for example, a mask of 10 with @STEPNO 3 becomes 2.
                    strSql.Append(" stepno=stepno-power(2,@STEPNO),currentid=@GROUPID ");
                    strSql.Append(" where workflowid=@WORKFLOWID ");
                    strSql.Append(" and currentid=@GROUPID ");
                }
                strSql.Append(" delete from workflow_step where gid='" + SqlStr(GID) + "' ");
            }
            Database database = DatabaseFactory.CreateDatabase();
            try
            {
                int Rows = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                m.Success = true;
                // Rows is the total that the batch's update and delete affected together.
                m.totalCount = Rows;
                m.Message = "";
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = "插入新步骤出错 " + ex.Message;
            }
            return m;
        }
        // 能否修改工作流，用户对于原工作流没完成的时候不能修改
        public static bool GetCanChange_UserPath(string USERID,string TYPENO,string NewWorkFlowID)
        {
            // Answers whether a user may be moved to NewWorkFlowID for a workflow type. The
            // current workflow is the user's own path entry for the type, or the type's default
            // workflow when the user has none.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @USERID varchar(50) ");
            strSql.Append(" declare @TYPE int ,@CurrWorkFlowID  varchar(50),@NewWorkFlowID varchar(50) ");
            strSql.Append(" set @USERID='" + SqlStr(USERID) + "' ");
            strSql.Append(" set @CurrWorkFlowID=isnull((select WorkflowID from workflow_userPath where USERID=@USERID and WORKFLOWTYPENO='" + SqlStr(TYPENO) + "'), ");
            strSql.Append("  (select gid from workflow where type='" + SqlStr(TYPENO) + "' and ISdefault=1)) ");
            // Staying on the same workflow is always allowed. Otherwise the move is refused while
            // the user has any unfinished bill they submitted under the current workflow.
            strSql.Append(" if @CurrWorkFlowID='" + SqlStr(NewWorkFlowID) + "' begin select 1 CanEdit end else ");
            strSql.Append(" if (select count(*) from workflow_using where OP='" + SqlStr(USERID) + "' and workflowid=@CurrWorkFlowID and finished=0)>0 begin select 0 CanEdit end else ");
            strSql.Append(" begin select 1 CanEdit end ");
            return SetCanChange_UserPath(strSql.ToString());

        }
        /// <summary>
        /// CanEdit 1 maps to true and any other value to false. Each of the script's three branches
        /// selects one row, so List[0] is present.
        /// </summary>
        private static bool SetCanChange_UserPath(string strSql)
        {
            Database database = DatabaseFactory.CreateDatabase();
            List<CanChangemb> List = new List<CanChangemb>();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CanChangemb entity = new CanChangemb();
                    string ChangeStep = Convert.ToString(reader["CanEdit"]);
                    if (ChangeStep == "1")
                    {
                        entity.ChangeUsing = true;
                    }
                    else
                        entity.ChangeUsing = false;
                    List.Add(entity);
                }
                reader.Close();
            }
            return List[0].ChangeUsing;

        }
        // 撤销工作流
        public static Resultmb DeleteWorkFlowDo(string WORKFLOWNAME, string BSNO, string USERID,string Reason)
        {
            // Rejects a bill. It first runs a permission probe, and only a non-empty result lets
            // the rejection go ahead.
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                // 先查权限
                try
                {
                    // Three sources are unioned: this user's workflow_do rows for the bill, the
                    // user's group 0 steps in the workflow, and the user's steps left-joined to a
                    // finished using row of the bill. The padding literals exist because a union
                    // needs equal column counts on each side.
                    string strSql = " select * from workflow_do where ISDELETE<>1 and ";
                    strSql += " Billno='" + SqlStr(BSNO) + "' and workflowid=[dbo].[GetWorkFlowID]('" + SqlStr(WORKFLOWNAME) + "','" + SqlStr(USERID) + "') and ";
                    strSql += " Auditor='" + SqlStr(USERID) + "' ";
                    strSql += " union all select gid,'','','','','','','','','','','','','','','','','','','' ";
                    strSql += " from workflow_step where WORKFLOWID=[dbo].[GetWorkFlowID]('" + SqlStr(WORKFLOWNAME) + "','" + SqlStr(USERID) + "') ";
                    strSql += " and auditor='" + SqlStr(USERID) + "' and GROUPID='0' ";
                    strSql += " union all select s.gid,'','','','','','','','','','','','','','','','','','','' ";
                    strSql += " from workflow_step S left join workflow_using U on s.WORKFLOWID=u.WORKFLOWID and u.bsno='" + SqlStr(BSNO) + "' and U.finished=1";
                    strSql += " where s.WORKFLOWID=[dbo].[GetWorkFlowID]('" + SqlStr(WORKFLOWNAME) + "','" + SqlStr(USERID) + "') ";
                    strSql += " and auditor='" + SqlStr(USERID) + "' ";          
                    // ExecuteScalar returns the first column of the first row of the union, which
                    // is a gid in each of the three sources.
                    object o = database.ExecuteScalar(CommandType.Text, strSql);
                    string gidtest=Convert.ToString(o);
                    // A NULL or missing scalar becomes an empty string, which counts as having no
                    // permission.
                    if(string.IsNullOrEmpty(gidtest))
                    {
                        Resultmb m = new Resultmb();
                        m.Success = false;
                        m.Message = "该用户没有权限驳回此业务";
                        return m;
                    }
                }
                catch (Exception ex)
                {
                    Resultmb m = new Resultmb();
                    m.Success = false;
                    m.Message = "查询workflow_do出错:" + ex.Message;
                    return m;
                }
            }
            StringBuilder strSql1 = new StringBuilder();
            // From here on, the workflow id is resolved from the bill rather than from the user.
            string WorkflowID = GetBSNOWorkFlowID(WORKFLOWNAME, BSNO)[0].GID;
            strSql1.Append(" declare @WorkFlowID varchar(50),@GROUPID varchar(50) ");
            strSql1.Append(" set @WorkFlowID='" + SqlStr(WorkflowID) + "' ");
            // Marks every active log row of the bill as deleted, recording the step it was at and
            // stamping the rejecting user and the trimmed date.
            strSql1.Append(" update workflow_do set isdelete=1, deletestep=stepno, audittime=dbo.trimdate(getdate()),auditor='" + SqlStr(USERID) + "'");
            strSql1.Append(" where workflowid=@WorkFlowID and billno='" + SqlStr(BSNO) + "' and isdelete is null");
            // Then adds one deleted log row for each of this user's steps in the group that
            // dbo.GetMinGroupID_2 picks.
            strSql1.Append(" insert into workflow_do (GID,workflowid,stepid,billno,auditor,audittime,isdelete,deletestep) ");
            strSql1.Append(" select newid(),workflowid,gid,'" + SqlStr(BSNO) + "',auditor,getdate(),1,stepno ");
            strSql1.Append(" from workflow_step where workflowid=@WorkFlowID and groupid=dbo.getmingroupid_2('" + SqlStr(WorkflowID) + "','" + SqlStr(USERID) + "') ");
            strSql1.Append(" and auditor='" + SqlStr(USERID) + "'");
            strSql1.Append(" set @GROUPID=dbo.GetMinGroupID_2('" + SqlStr(WorkflowID) + "','" + SqlStr(USERID) + "')   ");
            // The using row gets the mask dbo.GetNextStep gives for that group, currentid 0 and
            // finished 0. The reason is appended with a ';' separator so earlier reasons are kept,
            // and isnull turns a first NULL reason into an empty prefix.
            strSql1.Append(" update workflow_using set stepno=dbo.GetNextStep('" + SqlStr(WorkflowID) + "','" + SqlStr(BSNO) + "',@GROUPID),currentid=0, ");
            strSql1.Append(" reject_time=getdate(),reason=isnull(reason,'')+'" + SqlStr(Reason) + "'+';',finished=0 ");
            strSql1.Append(" where workflowid=@WorkFlowID and bsno='" + SqlStr(BSNO) + "' ");
            // The notice is built and saved before the script runs, while the using row still
            // holds the submitter in OP. It is saved whatever the script's outcome.
            RefuseMessage(WorkflowID,BSNO,USERID,Reason);
            return DoDeleteWorkFlowDo(strSql1.ToString());
        }
        /// <summary>
        /// Runs the whole rejection script as one batch; only an exception is reported.
        /// </summary>
        private static Resultmb DoDeleteWorkFlowDo(string strSql)
        {
            Database database = DatabaseFactory.CreateDatabase();
            Resultmb m = new Resultmb();
            try
            {
                database.ExecuteNonQuery(CommandType.Text, strSql);
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = "撤销workflow_do工作流日志 " + ex.Message;
            }
            return m;
        }
        // 是否工作流结束
        public static bool GetAutoFinish(string WORKFLOWID,string USERID)
        {
            // True when the workflow has at least one step in group 0; WorkFlowStart then closes
            // the bill as soon as it is submitted.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) count from workflow_step where ");
            strSql.Append(" (workflowid='"+SqlStr(WORKFLOWID)+"' and groupid=0) ");
            if (SetWorkFlowFinal(strSql) == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// True when this user holds a last step (islast=1) in the bill's workflow; for example,
        /// two such steps make the script select 2. When the user holds none, the step count
        /// decides: a workflow with no steps at all selects 1 and counts as final, while one with
        /// steps selects 0.
        /// </summary>
        public static bool GetWorkFlowFinal_BSNO(string WorkFlowName, string BSNO,string USERID)
        {
            StringBuilder strSql =new StringBuilder();
            strSql.Append(" declare @LASTCOUNT int  ");
            strSql.Append(" set @LASTCOUNT=( select count(*) [Count] from workflow_step  ");
            strSql.Append(" where workflowid =(select dbo.GetBSNOWorkflowid('" + SqlStr(WorkFlowName) + "','" + SqlStr(BSNO) + "')) ");
            strSql.Append(" and auditor='" + SqlStr(USERID) + "' and islast=1 )");
            strSql.Append(" if (@LASTCOUNT=0) begin");
            strSql.Append(" set @LASTCOUNT=( select count(*) [Count] from workflow_step  ");
            strSql.Append(" where workflowid =(select dbo.GetBSNOWorkflowid('" + SqlStr(WorkFlowName) + "','" + SqlStr(BSNO) + "'))) ");
            strSql.Append(" if (@LASTCOUNT=0) begin select 1 [count] end else begin select 0 [count] end ");
            strSql.Append(" end else begin select @LASTCOUNT [Count] end");
             if (SetWorkFlowFinal(strSql) > 0)
            {
                return true;
            }
             return false;
        }
        /// <summary>
        /// Reads the Count column; the last row returned wins, and with no rows the result is 0.
        /// </summary>
        private static int SetWorkFlowFinal(StringBuilder strSql)
        {
            int count = 0;
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text,strSql.ToString()))
            {
                while (reader.Read())
                {
                    // Each branch of the callers' scripts ends in a single select, so one value is
                    // read.
                    count = Convert.ToInt32(reader["Count"]);
                }
                reader.Close();
            }
            return count;
        }

        // 工作流日志是否有业务
        public static int GetWorkFlowDo(string WORKFLOWID, string BSNO)
        {
            // Counts the bill's active log rows, those with isdelete NULL. Rows marked 1 by a
            // rejection drop out of this count.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @WorkFlowID varchar(50) ");
            strSql.Append(" set @WorkFlowID='" + SqlStr(WORKFLOWID) + "' ");
            strSql.Append(" select count(*) [count] from workflow_do ");
            strSql.Append(" where workflowid=@WorkFlowID and billno='" + SqlStr(BSNO) + "' and isdelete is null ");
            return SetWorkFlowDo(strSql.ToString());
        }
        private static int SetWorkFlowDo(string strSql)
        {
            int count = 0;
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    count = Convert.ToInt32(reader["count"]);
                }
                reader.Close();
            }
            return count;
        }
        // 撤销工作流占用
        public static Resultmb DeleteWorkFlowUsing(string WorkFlowName, string BSNO, string USERID)
        {
            // Withdraws a submission only while nothing is approved: the delete runs inside an IF
            // that needs zero active log rows. After any approval the batch does nothing and still
            // reports no error.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @WorkFlowID varchar(50),@GROUPID varchar(50) ");
            strSql.Append(" set @WorkFlowID=(select dbo.getworkflowid('" + SqlStr(WorkFlowName) + "','" + SqlStr(USERID) + "')) ");
            strSql.Append(" if (select count(*) from workflow_do where workflowid=@WorkFlowID and billno='" + SqlStr(BSNO) + "' and isdelete is null)=0");
            strSql.Append(" begin delete workflow_using ");
            strSql.Append(" where workflowid=@WorkFlowID and bsno='" + SqlStr(BSNO) + "'  end");
            return DoDeleteWorkFlowUsing(strSql.ToString());
        }
        /// <summary>
        /// Only an exception is reported; a batch that deleted nothing looks the same as one that
        /// did.
        /// </summary>
        private static Resultmb DoDeleteWorkFlowUsing(string strSql)
        {
            Resultmb m = new Resultmb();
            Database database = DatabaseFactory.CreateDatabase();
            try
            {
                database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            }
            catch (Exception ex)
            {
                m.Success = false;
                m.Message = "删除workflow_using出错" + ex.Message;
            }
            return m;
        }
        // 取某步骤组审核人
        public static List<Auditormb> GetAuditor(string WORKFLOWID, string GROUPID)
        {
            // Lists the auditors of one group with their display names. GROUPID passes through
            // SqlNum, so a non-numeric group becomes NULL and no rows match.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select ws.auditor,u.showname from workflow_step ws left join [user] u on u.gid=ws.auditor  ");
            strSql.Append(" where workflowid='" + SqlStr(WORKFLOWID) + "' and groupid=" + SqlNum(GROUPID) + " ");
            return SetAuditor(strSql.ToString());
        }
        /// <summary>
        /// The left join keeps an auditor with no user row, and that auditor's name becomes an
        /// empty string.
        /// </summary>
        private static List<Auditormb> SetAuditor(string strSql)
        {
            List<Auditormb> List = new List<Auditormb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                   Auditormb entity = new Auditormb();
                    entity.GID = Convert.ToString(reader["auditor"]);
                    entity.NAME = Convert.ToString(reader["showname"]);
                    List.Add(entity);
                }
                reader.Close();
            }
            return List;
        }
        // 审核通知       
        public static int PassMessage(string WORKFLOWID, string BSNO,string GROUDPID,string Auditor)
        {
            // Builds a notice to the bill's submitter (OP of the using row) saying that this
            // auditor approved a step, then saves it. Returns 1 when the save succeeds, otherwise
            // 0.
            int rows = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @WORKFLOWID varchar(50),@OP varchar(50),@BSNO varchar(50),@CURRENTID varchar(50),@STEPNAME varchar(100)  ");
            strSql.Append(" set @WORKFLOWID ='" + SqlStr(WORKFLOWID) + "'");
            strSql.Append(" set @OP = (select OP from workflow_using where workflowid='" + SqlStr(WORKFLOWID) + "' and bsno='" + SqlStr(BSNO) + "')");
            strSql.Append(" set @BSNO = '" + SqlStr(BSNO) + "'");
            strSql.Append(" set @CURRENTID = '" + SqlStr(GROUDPID) + "'");
            // The step label is the description of the first matching step of this auditor in the
            // group, since a user may hold several steps in one group.
            strSql.Append(" set @STEPNAME = (select top 1 description from workflow_step where workflowid=@workflowid and auditor='" + SqlStr(Auditor) + "' and groupid='"+SqlStr(GROUDPID)+"')");
            strSql.Append(" select newid() GID,(select [name] from workflow_type where typeno=(select [type] from workflow where gid=@WORKFLOWID)) [name]  ");
            strSql.Append(" ,(select DESCRIPTION from workflow where gid=@WORKFLOWID) description,getdate() createtime,0 isread,0 readcount,  ");
            // The text joins the auditor's name, the workflow description, the bill number and the
            // step label. Under SQL Server's default setting, a NULL in any part makes the whole
            // text NULL, which reaches the model as an empty string.
            strSql.Append(" ((select showname from [user] where gid='" + SqlStr(Auditor) + "')+' 审核了['+(select DESCRIPTION from workflow ");
            strSql.Append(" where gid=@WORKFLOWID)+']'+' 单号<'+@BSNO+'>  步骤<'+@STEPNAME+'>') messagecontent,null lastreadtime,@OP receiver,  ");
            // The task URL is this auditor's step URL in the group with ?BSNO= and the bill number
            // appended, and the bill number is also the task id.
            strSql.Append(" 0 [type],(select TASKURL from workflow_step where workflowid=@WORKFLOWID and auditor='" + SqlStr(Auditor) + " ' and GROUPID=@CURRENTID)+'?BSNO='+@BSNO taskurl,@BSNO taskid,0 isdelete,null deleteuser,null deletetime,0 [number],2 recvtype ");
            SYSMessagemb message = SetInsertMessage(strSql);
            if (SaveMessage(message))
            {
                rows = 1;
            }

            return rows;
        }
        // 工作流启动通知
        public static int StartMessage(string WORKFLOWID,string OP, string RECEIVER, string BSNO)
        {
            // Tells one receiver that OP submitted the bill. The task URL is the receiver's group
            // 1 step URL plus the bill number. Returns 1 when the save succeeds, otherwise 0.
            int rows = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select newid() GID,(select top 1 [name] from workflow_type where typeno=(select [type] from workflow where gid='" + SqlStr(WORKFLOWID) + "')) [name]  ");
            strSql.Append(" ,(select DESCRIPTION from workflow where gid='" + SqlStr(WORKFLOWID) + "') description,getdate() createtime,0 isread,0 readcount,  ");
            strSql.Append(" ((select showname from [user] where gid='"+SqlStr(OP)+"')+' 提交了['+(select DESCRIPTION from workflow where gid='" + SqlStr(WORKFLOWID) + "')+']'+' 单号<"+SqlStr(BSNO)+">') messagecontent,null lastreadtime,'"+SqlStr(RECEIVER)+"' receiver,  ");
            strSql.Append(" 0 [type],(select top 1 TASKURL from workflow_step where workflowid='" + SqlStr(WORKFLOWID) + "' and auditor='" + SqlStr(RECEIVER) + "' and GROUPID=1)+'?BSNO='+'"+SqlStr(BSNO)+"' taskurl,'"+SqlStr(BSNO)+"' taskid,null isdelete,null deleteuser,null deletetime,0 [number],2 recvtype ");
            SYSMessagemb message = SetInsertMessage(strSql);
            if (SaveMessage(message))
            {
                rows = 1;
            }
            return rows;
        }
        /// <summary>
        /// Runs a FROM-less select, so one row comes back, and copies every column into a new
        /// message model as strings. Without a row, the model keeps its defaults.
        /// </summary>
        private static SYSMessagemb SetInsertMessage(StringBuilder strSql)
        {
            SYSMessagemb entity = new SYSMessagemb();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    entity.GID=Convert.ToString(reader["GID"]);
                    entity.NAME = Convert.ToString(reader["NAME"]);
                    entity.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    entity.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    entity.ISREAD = Convert.ToString(reader["ISREAD"]);
                    entity.READCOUNT = Convert.ToString(reader["READCOUNT"]);
                    entity.MESSAGECONTENT = Convert.ToString(reader["MESSAGECONTENT"]);
                    entity.LASTREADTIME = Convert.ToString(reader["LASTREADTIME"]);
                    entity.RECEIVER = Convert.ToString(reader["RECEIVER"]);
                    entity.TYPE = Convert.ToString(reader["TYPE"]);
                    entity.TASKURL= Convert.ToString(reader["TASKURL"]);
                    entity.TASKID= Convert.ToString(reader["TASKID"]);
                    entity.ISDELETE=Convert.ToString(reader["ISDELETE"]);
                    entity.DELETEUSER=Convert.ToString(reader["DELETEUSER"]);
                    entity.DELETETIME=Convert.ToString(reader["DELETETIME"]);
                    entity.NUMBER=Convert.ToString(reader["NUMBER"]);
                    entity.RECVTYPE = Convert.ToString(reader["RECVTYPE"]);
                }
                reader.Close();
            }
            return entity;
        }
        // 推进通知
        public static int PushMessage(string WORKFLOWID, string BSNO, string GROUDPID)
        {
            int rows = 0;
            // 取得所有接收人，插入消息
            List<Auditormb> Auditor = GetAuditor(WORKFLOWID, GROUDPID);
            foreach (Auditormb a in Auditor)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" declare @WORKFLOWID varchar(50),@OP varchar(50),@BSNO varchar(50),@CURRENTID varchar(50)  ");
                strSql.Append(" set @WORKFLOWID ='" + SqlStr(WORKFLOWID) + "'");
                // @OP and receiver are both set to the auditor being notified, so the name in the
                // text is that auditor's.
                strSql.Append(" set @OP = '" + SqlStr(a.GID) + "'");
                strSql.Append(" set @BSNO = '" + SqlStr(BSNO) + "'");
                strSql.Append(" set @CURRENTID = '" + SqlStr(GROUDPID) + "'");
                strSql.Append(" select newid() GID,(select [name] from workflow_type where typeno=(select [type] from workflow where gid=@WORKFLOWID)) [name]  ");
                strSql.Append(" ,(select DESCRIPTION from workflow where gid=@WORKFLOWID) description,getdate() createtime,0 isread,0 readcount,  ");
                strSql.Append(" ((select showname from [user] where gid=@OP)+' 提交了['+(select DESCRIPTION from workflow where gid=@WORKFLOWID)+']'+' 单号<'+@BSNO+'>') messagecontent,null lastreadtime,'" + SqlStr(a.GID) + "' receiver,  ");
                strSql.Append(" 0 [type],(select TASKURL from workflow_step where workflowid=@WORKFLOWID and auditor='" + SqlStr(a.GID) + "' and GROUPID=@CURRENTID)+'?BSNO='+@BSNO taskurl,@BSNO taskid,0 isdelete,null deleteuser,null deletetime,0 [number],2 recvtype ");
                SYSMessagemb message = SetInsertMessage(strSql);
                // A failed save is not retried; it is just left out of the count.
                if (SaveMessage(message))
                {
                    rows += 1;
                }
            }
            return rows;
        }
        // 驳回通知
        public static int RefuseMessage(string WORKFLOWID, string BSNO,string RefuseID,string Reason)
        {
            // Tells the submitter (OP of the using row) that RefuseID rejected the bill, with the
            // reason at the end of the text. Returns 1 when saved, otherwise 0.
            int rows = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @WORKFLOWID varchar(50),@OP varchar(50),@BSNO varchar(50) ");
            strSql.Append(" set @WORKFLOWID = '" + SqlStr(WORKFLOWID) + "'");
            strSql.Append(" set @OP = (select OP from workflow_using where workflowid='" + SqlStr(WORKFLOWID) + "' and bsno='" + SqlStr(BSNO) + "')");
            strSql.Append(" set @BSNO = '" + SqlStr(BSNO) + "'");
            strSql.Append(" select newid() GID,(select top 1 [name] from workflow_type where typeno=(select [type] from workflow where gid=@WORKFLOWID)) [name]  ");
            strSql.Append(" ,(select DESCRIPTION from workflow where gid=@WORKFLOWID) description,getdate() createtime,0 isread,0 readcount,  ");
            strSql.Append(" ((select showname from [user] where gid='"+SqlStr(RefuseID)+"')+' 驳回了['+(select DESCRIPTION from workflow where gid=@WORKFLOWID)+']  ");
            strSql.Append(" 原因'+'"+SqlStr(Reason)+"') messagecontent,null lastreadtime,@OP receiver,  ");
            // The task URL comes from any step of the rejecting user, with no group filter. It is
            // a scalar subquery limited to one row, so a user holding several steps gets one URL.
            strSql.Append(" 0 [type],(select top 1 TASKURL from workflow_step where workflowid=@WORKFLOWID  and auditor='" + SqlStr(RefuseID) + "' )+'?BSNO='+@BSNO taskurl,@BSNO taskid,0 isdelete,null deleteuser,null deletetime,0 [number],2 recvtype ");
            SYSMessagemb message = SetInsertMessage(strSql);
            if (SaveMessage(message))
            {
                rows=1;
            }
            return rows;
        }
        #endregion 工作流
        // 保存消息处理
        public static bool SaveMessage(SYSMessagemb Message)
        {
            // Marks the model for an insert with UI status "I" and saves it through the
            // repository. The JsonResponse only passes the result along, and its Success is what
            // the message builders count.
            SYSMessagemb model = Message;
            model.DbOperationType = HcUtility.Comm.DbOperationType.SaveAdd;
            model.ModelUIStatus = "I";
            ModelObjectRepository repository = new ModelObjectRepository();
            HcUtility.Comm.DBResult result = repository.Save(model);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = ""
            };
            return response.Success;
        }
        // 转义SQL字符串值
        private static string SqlStr(string value)
        {
            // Makes a value fit inside a single-quoted SQL literal by doubling each quote, so a'b
            // becomes a''b. A null input becomes an empty string.
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }
        // 校验SQL数值
        private static string SqlNum(string value)
        {
            int number;
            // Lets a value into SQL only as a parsed integer: "007" becomes "7", and " 3" becomes
            // "3" because int.TryParse allows surrounding spaces. Null, overflow, "3.5" or text
            // all become the literal NULL, which makes power(2, NULL) or an equality test NULL in
            // SQL.
            if (int.TryParse(value, out number))
            {
                return number.ToString();
            }
            return "NULL";
        }
    }
}
