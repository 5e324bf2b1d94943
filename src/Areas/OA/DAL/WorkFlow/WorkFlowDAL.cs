/*
 * Reads and edits workflow setup in the default Enterprise Library database: workflow types,
 * workflows, their steps, the users assigned to each workflow, and running workflow instances.
 * Each public read method builds a SELECT as text and passes it to a private mapper that turns
 * every row into a model object. The mappers convert every column with Convert.ToString, so
 * database nulls come back as empty strings. Writes escape quoted literals with EscapeSql, and the
 * user-assignment methods bind user ids as numbered parameters built by SplitIdList and
 * IdParameterList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.Areas.OA.Models.WorkFlow;
namespace CalbeRo.Areas.OA.DAL.WorkFlow
{
    /// <summary>
    /// Every member is static and holds no state; each call opens its own Database from the default
    /// configuration.
    /// </summary>
    public class WorkFlowDAL
    {
        //工作流类型
        public static List<WorkFlowTypemb> GetTypeList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select *  ");
            strSql.Append(" FROM WorkFlow_Type WT ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetTypeListData(strSql);
        }
        /// <summary>
        /// Returns the first matching row, or a new empty model when nothing matches, so callers
        /// never get null and must check fields such as GID to detect "not found".
        /// </summary>
        public static WorkFlowTypemb GetTypeData(string condition)
        {
            List<WorkFlowTypemb> list = GetTypeList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new WorkFlowTypemb();
        }
        /// <summary>
        /// Maps the fixed column set of WorkFlow_Type; the query must return all eight columns
        /// named here or the reader lookup throws.
        /// </summary>
        private static List<WorkFlowTypemb> SetTypeListData(StringBuilder strSql)
        {
            List<WorkFlowTypemb> result = new List<WorkFlowTypemb>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader myReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    WorkFlowTypemb model = new WorkFlowTypemb();
                    model.GID = Convert.ToString(myReader["GID"]);
                    model.NAME = Convert.ToString(myReader["NAME"]);
                    model.DESCRIPTION = Convert.ToString(myReader["DESCRIPTION"]);
                    model.TYPENO = Convert.ToString(myReader["TYPENO"]);
                    model.CREATEUSER = Convert.ToString(myReader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(myReader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(myReader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(myReader["MODIFIEDTIME"]);
                    result.Add(model);
                }
                myReader.Close();
            }
            return result;
        }
        //工作流
        public static List<WorkFlowmb> GetWorkFlowList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,[name],[description],[type],CREATEUSER, ");
            strSql.Append(" (select showname from [user] u where u.gid=wf.CREATEUSER) CREATEUSER_REF, ");
            // Creation and modification times are returned through the database function
            // dbo.trimdate, so the model receives its text output rather than raw datetimes.
            strSql.Append(" dbo.trimdate(CREATETIME) CREATETIME,MODIFIEDUSER, ");
            strSql.Append(" (select showname from [user] u where u.gid=wf.MODIFIEDUSER) MODIFIEDUSER_REF, ");
            strSql.Append(" dbo.trimdate(MODIFIEDTIME) MODIFIEDTIME,COMPANYID, ");
            strSql.Append(" (select [name] from [COMPANY] c where c.gid=wf.COMPANYID) COMPANY_REF,ISDEFAULT from workflow wf ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetWorkFlowData(strSql);
        }
        public static WorkFlowmb GetWorkFlowData(string condition)
        {
            List<WorkFlowmb> list = GetWorkFlowList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new WorkFlowmb();
        }
        /// <summary>
        /// Each *_REF column is a subquery result and is null when the referenced user or company
        /// is missing, which Convert.ToString turns into an empty string.
        /// </summary>
        private static List<WorkFlowmb> SetWorkFlowData(StringBuilder strSql)
        {
            List<WorkFlowmb> result = new List<WorkFlowmb>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader myReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    WorkFlowmb model = new WorkFlowmb();
                    model.GID = Convert.ToString(myReader["GID"]);
                    model.NAME = Convert.ToString(myReader["NAME"]);
                    model.DESCRIPTION = Convert.ToString(myReader["DESCRIPTION"]);
                    model.TYPE = Convert.ToString(myReader["TYPE"]);
                    model.CREATEUSER = Convert.ToString(myReader["CREATEUSER"]);
                    model.CREATEUSER_REF = Convert.ToString(myReader["CREATEUSER_REF"]);
                    model.CREATETIME = Convert.ToString(myReader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(myReader["MODIFIEDUSER"]);
                    model.MODIFIEDUSER_REF = Convert.ToString(myReader["MODIFIEDUSER_REF"]);
                    model.MODIFIEDTIME = Convert.ToString(myReader["MODIFIEDTIME"]);
                    model.COMPANYID = Convert.ToString(myReader["COMPANYID"]);
                    model.COMPANY_REF = Convert.ToString(myReader["COMPANY_REF"]);
                    model.ISDEFAULT = Convert.ToString(myReader["ISDEFAULT"]);
                    result.Add(model);
                }
                myReader.Close();
            }
            return result;
        }
        //工作流步骤
        public static List<WorkFlowStepmb> GetStepList(string WorkFlowID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,[name],[description],CREATEUSER,  ");
            strSql.Append(" (select showname from [user] u where u.gid=ws.CREATEUSER)as CREATEUSER_REF,  ");
            strSql.Append(" dbo.trimdate(CREATETIME) CREATETIME,MODIFIEDUSER,  ");
            strSql.Append(" (select showname from [user] u where u.gid=ws.MODIFIEDUSER)as MODIFIEDUSER_REF,  ");
            strSql.Append(" dbo.trimdate(MODIFIEDTIME) MODIFIEDTIME,WORKFLOWID,STEPNO,AUDITOR,  ");
            strSql.Append(" (select showname from [user] u where u.gid=ws.AUDITOR)as AUDITOR_REF,  ");
            // ISLAST_REF is ISLAST passed through dbo.f_YN; stepno appears twice in the select
            // list, and the mapper reads STEPNO by name, so it gets the first match.
            strSql.Append(" ISLAST,dbo.f_YN(ISLAST) ISLAST_REF,GROUPID,NEXTGROUP,stepno,REMARK  ");
            strSql.Append(" from workflow_step ws ");

            if (!string.IsNullOrEmpty(WorkFlowID))
            {
                strSql.Append(" where " + WorkFlowID);
            }
            
            return SetStepData(strSql);
        }
        /// <summary>
        /// Also maps GROUPID, NEXTGROUP and AUDITOR with its display name; ordering is whatever the
        /// database returns, since the query has no ORDER BY.
        /// </summary>
        private static List<WorkFlowStepmb> SetStepData(StringBuilder strSql)
        {
            List<WorkFlowStepmb> result = new List<WorkFlowStepmb>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader myReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    WorkFlowStepmb model = new WorkFlowStepmb();
                    model.GID = Convert.ToString(myReader["GID"]);
                    model.NAME = Convert.ToString(myReader["NAME"]);
                    model.DESCRIPTION = Convert.ToString(myReader["DESCRIPTION"]);
                    model.WORKFLOWID = Convert.ToString(myReader["WORKFLOWID"]);
                    model.STEPNO = Convert.ToString(myReader["STEPNO"]);
                    model.AUDITOR = Convert.ToString(myReader["AUDITOR"]);
                    model.AUDITOR_REF = Convert.ToString(myReader["AUDITOR_REF"]);
                    model.ISLAST = Convert.ToString(myReader["ISLAST"]);
                    model.ISLAST_REF = Convert.ToString(myReader["ISLAST_REF"]);
                    model.GROUPID = Convert.ToString(myReader["GROUPID"]);
                    model.NEXTGROUP = Convert.ToString(myReader["NEXTGROUP"]);
                    model.CREATEUSER = Convert.ToString(myReader["CREATEUSER"]);
                    model.CREATEUSER_REF = Convert.ToString(myReader["CREATEUSER_REF"]);
                    model.CREATETIME = Convert.ToString(myReader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(myReader["MODIFIEDUSER"]);
                    model.MODIFIEDUSER_REF = Convert.ToString(myReader["MODIFIEDUSER_REF"]);
                    model.MODIFIEDTIME = Convert.ToString(myReader["MODIFIEDTIME"]);
                    model.REMARK = Convert.ToString(myReader["REMARK"]);
                    result.Add(model);
                }
                myReader.Close();
            }
            return result;
        }
        //流程用户权限
        public static List<WorkFlowUserPathmb> GetUserPathList(string WorkFlowID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select id,Up.userid,u.showname username,workflowtypeno,workflowid,'' workflowname  ");
            strSql.Append(" from workflow_userpath up ");
            strSql.Append(" left join [user] u on u.gid=up.USERID ");

            if (!string.IsNullOrEmpty(WorkFlowID))
            {
                // Here the argument is a plain id, quoted and escaped; a null or empty id skips
                // the filter and returns assignments for every workflow.
                strSql.Append(" where workflowid='" + EscapeSql(WorkFlowID) + "'");
            }

            return SetUserPathData(strSql);
        }
        /// <summary>
        /// Shared by GetUserPathList and GetUserStateList, so both queries must return ID, USERID,
        /// USERNAME, WORKFLOWID, WORKFLOWTYPENO and WORKFLOWNAME.
        /// </summary>
        private static List<WorkFlowUserPathmb> SetUserPathData(StringBuilder strSql)
        {
            List<WorkFlowUserPathmb> result = new List<WorkFlowUserPathmb>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader myReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    WorkFlowUserPathmb model = new WorkFlowUserPathmb();
                    model.ID = Convert.ToString(myReader["ID"]);
                    model.USERID = Convert.ToString(myReader["USERID"]);
                    model.USERNAME = Convert.ToString(myReader["USERNAME"]);
                    model.WORKFLOWID = Convert.ToString(myReader["WORKFLOWID"]);
                    model.WORKFLOWTYPENO = Convert.ToString(myReader["WORKFLOWTYPENO"]);
                    model.WORKFLOWNAME = Convert.ToString(myReader["WORKFLOWNAME"]);
                    result.Add(model);
                }
                myReader.Close();
            }
            return result;
        }
        //流程用户权限
        public static List<WorkFlowUserPathmb> GetUserStateList(string WorkFlowID)
        {
            // Escaped once and reused in the three literals that all refer to the same workflow
            // gid.
            string workFlowId = EscapeSql(WorkFlowID);
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select up.id,U.gid userid,up.workflowid,u.showname username,w.NAME WORKFLOWNAME,up.WORKFLOWTYPENO from [user] u ");
            strSql.Append(" left join workflow_UserPath Up on u.gid=up.USERID and up.workflowTypeNO=(select type from workflow where gid='" + workFlowId + "') ");
            strSql.Append(" left join workflow_type wt on wt.TYPENO=up.workflowtypeno  ");
            strSql.Append(" left join workflow w on w.GID=up.WORKFLOWID where ");
            strSql.Append(" U.gid not in(select userid from workflow_UserPath where workflowid='" + workFlowId + "') ");
            // If the workflow gid does not exist, the company subquery yields null, the "in"
            // matches nobody, and the result is empty.
            strSql.Append(" and u.gid in (select userid from user_company where companyid=(select companyid from workflow where gid='" + workFlowId + "')) ");
            strSql.Append(" and u.ISDISABLE=0 ");

            return SetUserPathData(strSql);
        }
        //保存用户权限
        public static Resultmb SaveUserPath(string WORKFLOWTYPENO, string WorkFlowID, string USERIDList)
        {

            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb model = new Resultmb();
            Database db = DatabaseFactory.CreateDatabase();
            // For example, "'a','b'" becomes ids a and b, with parameter names
            // "@userid0,@userid1"; the same names are used in both statements of the batch, so one
            // set of bound values serves both.
            string[] userIds = SplitIdList(USERIDList);
            // An empty list gives an empty parameter string and the text "in()", which the server
            // rejects; the error then comes back through the catch below.
            string userIdParams = IdParameterList(userIds.Length);
            strSql.Append(" delete from workflow_userpath where WORKFLOWTYPENO='" + EscapeSql(WORKFLOWTYPENO) + "' and userid in(" + userIdParams + ")");
            // The insert has no column list, so the selected values (user gid, type number,
            // workflow id) must match the table's column order.
            strSql.Append(" insert into workflow_userpath select gid,'" + EscapeSql(WORKFLOWTYPENO) + "','" + EscapeSql(WorkFlowID) + "' from [user] ");
            strSql.Append(" where gid in(" + userIdParams + ")");

            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            for (int i = 0; i < userIds.Length; i++)
            {
                db.AddInParameter(cmd, "@userid" + i, DbType.String, userIds[i]);
            }

            try
            {
                // totalCount is the rows affected across both statements. Success is set only on
                // failure; otherwise it keeps the value Resultmb starts with.
                result = db.ExecuteNonQuery(cmd);
                model.totalCount = result;
            }
            catch (Exception ex)
            {
                model.Success = false;
                model.Message = ex.Message;
            }
            return model;
        }
        //删除用户权限
        public static Resultmb DelUserPath(string WORKFLOWTYPENO, string WorkFlowID, string USERIDList)
        {

            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb model = new Resultmb();
            Database db = DatabaseFactory.CreateDatabase();
            string[] userIds = SplitIdList(USERIDList);
            strSql.Append(" delete from workflow_userpath where WORKFLOWTYPENO='" + EscapeSql(WORKFLOWTYPENO) + "' and userid in(" + IdParameterList(userIds.Length) + ")");

            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            for (int i = 0; i < userIds.Length; i++)
            {
                db.AddInParameter(cmd, "@userid" + i, DbType.String, userIds[i]);
            }
            
            try
            {
                result = db.ExecuteNonQuery(cmd);
                model.totalCount = result;
            }
            catch (Exception ex)
            {
                model.Success = false;
                model.Message = ex.Message;
            }
            return model;
        }
        /// <summary>
        /// Deletes the workflow, its steps and its user assignments as one three-statement batch;
        /// the returned count is the rows affected across all three.
        /// </summary>
        public static int DeleteWorkFlow(string GID)
        {
            string gid = EscapeSql(GID);
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" delete from WorkFlow where gid = '" + gid + "'");
            strSql.Append(" delete from WorkFlow_step where workflowid = '" + gid + "'");
            strSql.Append(" delete from workflow_UserPath where workflowid = '" + gid + "'");

            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(System.Data.CommandType.Text, strSql.ToString());
            return result;
        }
        /// <summary>
        /// Inserts a type row with only GID set; the other columns take their database defaults.
        /// </summary>
        public static int AddType(string GID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" insert into [workFlow_Type] (GID) values('" + EscapeSql(GID) + "')");

            return setAddType(strSql);
        }
        private static int setAddType(StringBuilder strSql)
        {
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(System.Data.CommandType.Text, strSql.ToString());
            return result;
        }
        /// <summary>
        /// Clears the default flag on every workflow of the given type and company; it sets no new
        /// default itself.
        /// </summary>
        public static int SetDefaultStep(string TYPE,string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" update workflow set isdefault=0 where type='" + EscapeSql(TYPE) + "' and companyid='" + EscapeSql(companyid) + "' ");

            return SetDefaultStep(strSql);
        }
        /// <summary>
        /// Overload on StringBuilder that runs the prepared update and returns the number of rows
        /// it changed.
        /// </summary>
        private static int SetDefaultStep(StringBuilder strSql)
        {
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(System.Data.CommandType.Text, strSql.ToString());
            return result;
        }
        /// <summary>
        /// Finds running instances of a workflow, meaning rows in workflow_using with FINISHED=0;
        /// an empty list means no unfinished instance uses it.
        /// </summary>
        public static List<WorkFlow_Usingmb> GetWorkFlowInUsingList(string WorkFlowID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from  workflow_using  ");
            strSql.Append(" where workflowid='" + EscapeSql(WorkFlowID) + "' and FINISHED=0 ");

            return SetWorkFlowState(strSql);
        }
        /// <summary>
        /// Maps only BSNO, WORKFLOWID and STEPNO, even though the query selects every column.
        /// </summary>
        private static List<WorkFlow_Usingmb> SetWorkFlowState(StringBuilder strSql)
        {
            List<WorkFlow_Usingmb> result = new List<WorkFlow_Usingmb>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader myReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (myReader.Read())
                {
                    WorkFlow_Usingmb model = new WorkFlow_Usingmb();
                    model.BSNO = Convert.ToString(myReader["BSNO"]);
                    model.WORKFLOWID = Convert.ToString(myReader["WORKFLOWID"]);
                    model.STEPNO = Convert.ToString(myReader["STEPNO"]);
                    result.Add(model);
                }
                myReader.Close();
            }
            return result;
        }
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'Neil
        /// becomes O''Neil. A null stays null, and concatenation then turns it into an empty
        /// literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Splits a comma-separated id list, trims each item and removes one pair of surrounding
        /// single quotes, undoing doubled quotes inside; for example, " 'a' ,'b''c',d" gives a, b'c
        /// and d. Null or empty input gives no ids, and empty items such as in "a,,b" stay as empty
        /// strings.
        /// </summary>
        private static string[] SplitIdList(string list)
        {
            if (string.IsNullOrEmpty(list))
                return new string[0];
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string v = items[i].Trim();
                // The length check keeps a lone "'" as is rather than stripping it to nothing.
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                items[i] = v;
            }
            return items;
        }
        private static string IdParameterList(int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
                names[i] = "@userid" + i;
            return string.Join(",", names);
        }
    }

}
