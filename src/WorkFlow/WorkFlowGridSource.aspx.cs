/*
 * Serves data to client grids and trees as text written straight into the response. Page_Load
 * reads the session user and the query parameters into fields, then picks a handler by the handle
 * value. The list and tree builders query the database and emit JavaScript object literals:
 * {rows:[{id:...,data:[...]}]} for grids and {id:0,item:[...]} for trees. The update and delete
 * handlers write back an integer status instead. The session user id is used only when updating a
 * step auditor.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;

namespace CalbeRo.WorkFlow
{
    public partial class WorkFlowGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Names the operation; Page_Load compares it against fixed handle names.
        /// </summary>
        private string strHandle;

        /// <summary>
        /// Query-string values for flowid, auditor and stepid; each stays null when its parameter
        /// is absent.
        /// </summary>
        private string strWorkFlowID;
        private string strAuditorID;
        private string strWorkFlowStepID;
        /// <summary>
        /// Session user id, passed to UpdateStepAuditor alongside the step change; null when the
        /// session holds no USERID.
        /// </summary>
        private string strUserID;



        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["flowid"] != null)
            {
                strWorkFlowID = Request.QueryString["flowid"].ToString();
            }

            if (Request.QueryString["auditor"] != null)
            {
                strAuditorID = Request.QueryString["auditor"].ToString();
            }

            if (Request.QueryString["stepid"] != null)
            {
                strWorkFlowStepID = Request.QueryString["stepid"].ToString();
            }
            
            

            // Handles are tested with separate ifs, but the names are distinct, so at most one
            // branch writes output; an unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle == "workflowlist")
                {
                    Response.Write(GetWorkFlowList());
                }
                
                // steplist also needs flowid; without it nothing is written.
                if (strHandle == "steplist" && strWorkFlowID != null)
                {
                    Response.Write(GetWorkFlowSteps(strWorkFlowID));
                }

                if (strHandle == "usertree")
                {
                    Response.Write(GetUserTree());
                }

                if (strHandle == "companytree")
                {
                    Response.Write(GetCompanyTree());
                }

                if (strHandle == "depttree")
                {
                    Response.Write(GetDepartmentTree());
                }


                // updateauditor needs both auditor and stepid. flowid is not required here and is
                // checked inside UpdateWorkFlowStepAuditor instead.
                if (strHandle == "updateauditor" && strAuditorID != null && strWorkFlowStepID != null)
                {
                    Response.Write(UpdateWorkFlowStepAuditor(strAuditorID, strWorkFlowStepID, strWorkFlowID));
                }

                // No id check is made here, so the id goes through as read, or as null when the
                // parameter is absent.
                if (strHandle == "delete" )
                {
                    Response.Write(DeleteWorkFlowByFlowID(strWorkFlowID));
                }

                if (strHandle == "deleteStep")
                {
                    Response.Write(DeleteWorkFlowStepByStepID(strWorkFlowStepID));
                }

            }
        }

        /// <summary>
        /// Deletes nothing when GetExistWorkFlowStepID returns a positive number and returns -2 in
        /// that case. Otherwise it returns whatever DeletetWorkFlowStepByID returns. The caller
        /// writes this integer to the response, so the client must tell -2 apart from the delete's
        /// own return codes.
        /// </summary>
        public int DeleteWorkFlowStepByStepID(string strWorkFlowStepID)
        {
            int flag = 0;
            WorkFlowDoDA dodal = new WorkFlowDoDA();
            int Ex = dodal.GetExistWorkFlowStepID(strWorkFlowStepID);
            WorkFlowStepDA workflowStepDal = new WorkFlowStepDA();

            if (Ex > 0)
            {
                flag = -2;
            }
            else
            {


                flag = workflowStepDal.DeletetWorkFlowStepByID(strWorkFlowStepID);
            }
            return flag;
        }

        /// <summary>
        /// Always calls DeleteWorkFlowByID and returns its result unchanged. The only difference is
        /// the second argument: 0 when GetExistWorkFlowID returns a positive number for this
        /// workflow, and 1 otherwise.
        /// </summary>
        public int DeleteWorkFlowByFlowID(string tempWorkFlowID)
        {
            int flag = 0;
            WorkFlowStepDA workflowstepDal = new WorkFlowStepDA();
            int Ex = workflowstepDal.GetExistWorkFlowID(tempWorkFlowID);
            WorkFlowDA workflowDal = new WorkFlowDA();
            if (Ex > 0)
            {
                flag = workflowDal.DeleteWorkFlowByID(tempWorkFlowID, 0);
            }
            else
            {
                flag = workflowDal.DeleteWorkFlowByID(tempWorkFlowID, 1);
            }
            return flag;
        }

        /// <summary>
        /// Returns 0 without calling the database when the workflow id is an empty string.
        /// Otherwise it returns UpdateStepAuditor's result, which also receives the session user id
        /// held in strUserID.
        /// </summary>
        private int UpdateWorkFlowStepAuditor(string tempAuditorID, string tempWorkFlowStepID, string tempWorkFlowID)
        {
            int flag = 0;
            WorkFlowStepDA workflowStepDal = new WorkFlowStepDA();
            if (tempWorkFlowID != "")
            {
                flag = workflowStepDal.UpdateStepAuditor(tempWorkFlowID, tempWorkFlowStepID, tempAuditorID, strUserID);
            }


            return flag;
        }

        /// <summary>
        /// Builds grid data for one workflow's steps, ordered by STEPNO ascending.
        /// </summary>
        public string GetWorkFlowSteps(string tempWorkFlowID)
        {
            WorkFlowDA workflowDal = new WorkFlowDA();
            DataTable dt;

            // Single quotes in the workflow id are doubled before it is placed inside the quoted
            // literal. Each flag is folded to 1 or 0 by CASE, so any value other than 1, NULL
            // included, shows as 0. Auditor and creator names come from left joins, so steps with
            // no matching user still appear with empty names.
            string curretSql = string.Format(@"SELECT A.GID,A.STEPNO,A.NAME,A.DESCRIPTION,'查看条件',B.SHOWNAME as AUDITOR, CASE WHEN A.ISMUST = 1 THEN 1 ELSE 0 END as ISMUST, CASE WHEN A.ISLAST = 1 THEN 1 ELSE 0 END as ISLAST, CASE WHEN A.ISPARALLEL = 1 THEN 1 ELSE 0 END as ISPARALLEL,CASE WHEN A.ISDEPARTMENT = 1 THEN 1 ELSE 0 END as ISDEPARTMENT,(SELECT DEPTNAME FROM sys_dept WHERE GID = A.DEPARTMENTID) as DEPTNAME,  C.SHOWNAME as CREATEUSER, A.CREATETIME  FROM workflow_step as A LEFT JOIN [user] as B ON A.AUDITOR = B.GID LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE A.WORKFLOWID = '{0}' ORDER BY A.STEPNO ASC ", tempWorkFlowID.Replace("'", "''"));
            
            dt = workflowDal.GetDataSetBySql(curretSql).Tables[0];

            // Despite the variable name, the output is a JavaScript object literal with unquoted
            // keys, not XML. One row with GID g1 becomes {rows:[{id:"g1",data:["0",...]}]}, and an
            // empty result gives {rows:[]}.
            System.Text.StringBuilder sbGridTreeXML = new StringBuilder();
            sbGridTreeXML.Append("{");
            sbGridTreeXML.Append("rows:[");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The GID goes into id as is, while every data cell below is passed through
                    // JavaScriptStringEncode.
                    sbGridTreeXML.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                    sbGridTreeXML.Append("data:[");
                    // A constant "0" fills the first grid cell in place of the skipped GID, so
                    // data keeps one entry per query column. Example: the 13 selected columns give
                    // "0" plus 12 values, 13 cells.
                    sbGridTreeXML.Append("\"0\",");
                    for (int j = 1; j < dt.Columns.Count; j++) //从1开始，因为第一列是GID
                    {
                        // The last column gets no trailing comma, keeping the array well formed;
                        // the row separators below follow the same rule.
                        if (j == dt.Columns.Count - 1)
                        {
                            sbGridTreeXML.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                        }
                        else
                        {
                            sbGridTreeXML.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                        }
                    }
                    if (i == dt.Rows.Count - 1)
                    {
                        sbGridTreeXML.Append("]}");
                    }
                    else
                    {
                        sbGridTreeXML.Append("]},");
                    }
                }
            }
            sbGridTreeXML.Append("]");
            sbGridTreeXML.Append("}");

            return (sbGridTreeXML.ToString());
        }

        /// <summary>
        /// Lists every workflow, newest CREATETIME first. Left joins supply the sys_module
        /// description and the creator's display name. There is no WHERE clause, so workflows
        /// flagged deleted are listed too, with ISDELETE folded to 1 or 0 as the last cell.
        /// </summary>
        public string GetWorkFlowList()
        {
            WorkFlowDA workflowDal = new WorkFlowDA();
            DataTable dt;

            string curretSql = " SELECT A.GID, A.NAME,A.DESCRIPTION,C.DESCRIPTION,'查看' as STEP,B.SHOWNAME as CREATEUSER,A.CREATETIME,A.STATE,A.SORT,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END  FROM workflow as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN sys_module as C ON A.MODULEID = C.GID ORDER BY A.CREATETIME DESC ";
            dt = workflowDal.GetDataSetBySql(curretSql).Tables[0];

            System.Text.StringBuilder sbGridTreeXML = new StringBuilder();
            sbGridTreeXML.Append("{");
            sbGridTreeXML.Append("rows:[");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sbGridTreeXML.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                    sbGridTreeXML.Append("data:[");
                    sbGridTreeXML.Append("\"0\",");
                    // Unlike GetWorkFlowSteps, cells are HTML-encoded before JavaScript encoding,
                    // so a name "A&B" reaches the grid as "A&amp;B". With 10 selected columns,
                    // each row carries "0" plus 9 values.
                    for (int j = 1; j < dt.Columns.Count; j++ ) //从1开始，因为第一列是GID
                    {
                        if (j == dt.Columns.Count - 1)
                        {
                            sbGridTreeXML.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dt.Rows[i][j].ToString())) + "\"");
                        }
                        else
                        {
                            sbGridTreeXML.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dt.Rows[i][j].ToString())) + "\",");
                        }
                    }
                    if (i == dt.Rows.Count - 1)
                    {
                        sbGridTreeXML.Append("]}");
                    }
                    else
                    {
                        sbGridTreeXML.Append("]},");
                    }
                }
            }
            sbGridTreeXML.Append("]");
            sbGridTreeXML.Append("}");

            return (sbGridTreeXML.ToString());
        }




        /// <summary>
        /// Builds a three-level tree under a root with id 0: companies, then their departments,
        /// then each department's users. Each id carries a suffix (#comp, #dept or #user), so the
        /// client can tell a node's kind from its id alone. Nodes without children get no item key.
        /// There is one department query per company and one user query per department.
        /// </summary>
        public string GetUserTree()
        {
            System.Text.StringBuilder sbDataTreeXML = new StringBuilder();
            IList<CompanyEntity> list = new List<CompanyEntity>();
            CompanyDA companyDal = new CompanyDA();
            list = companyDal.GetAllCompany();
            sbDataTreeXML.Append("{id:0");
            if (list.Count > 0)
            {
                sbDataTreeXML.Append(",item:[");
                for (int i = 0; i < list.Count; i++)
                {
                    // The first company opens without a comma and later ones prepend one, the
                    // mirror of the trailing-comma pattern used for departments and users; both
                    // give the same separators.
                    if (i == 0)
                    {
                        sbDataTreeXML.Append("{id:\"" + list[i].GID + "#comp\",");
                    }
                    else
                    {
                        sbDataTreeXML.Append(",{id:\"" + list[i].GID + "#comp\",");
                    }
                    sbDataTreeXML.Append("text:\"" + HttpUtility.JavaScriptStringEncode(list[i].NAME) + "\"");
                    IList<SysDeptEntity> deptlist = new List<SysDeptEntity>();
                    SysDeptDA deptDal = new SysDeptDA();
                    deptlist = deptDal.GetDepartmentByCompanyID(list[i].GID);
                    if (deptlist.Count > 0)
                    {
                        sbDataTreeXML.Append(",item:[");
                        for (int j = 0; j < deptlist.Count; j++)
                        {
                            sbDataTreeXML.Append("{id:\"" + deptlist[j].GID + "#dept\",");
                            sbDataTreeXML.Append("text:\"" + HttpUtility.JavaScriptStringEncode(deptlist[j].DEPTNAME) + "\"");
                            IList<UserEntity> userlist = new List<UserEntity>();
                            UserDA userDal = new UserDA();
                            // Users are looked up by company GID and department name, not by
                            // department GID.
                            userlist = userDal.GetUserByCompanyAndDept(list[i].GID, deptlist[j].DEPTNAME);
                            if (userlist.Count > 0)
                            {
                                sbDataTreeXML.Append(",item:[");
                                for (int k = 0; k < userlist.Count; k++)
                                {
                                    sbDataTreeXML.Append("{id:\"" + userlist[k].Gid + "#user\",");
                                    sbDataTreeXML.Append("text:\"" + HttpUtility.JavaScriptStringEncode(userlist[k].ShowName) + "\"");
                                    if (k == userlist.Count - 1)
                                    {
                                        sbDataTreeXML.Append("}");
                                    }
                                    else
                                    {
                                        sbDataTreeXML.Append("},");
                                    }
                                }
                                sbDataTreeXML.Append("]");
                            }
                            if (j == deptlist.Count - 1)
                            {
                                sbDataTreeXML.Append("}");
                            }
                            else
                            {
                                sbDataTreeXML.Append("},");
                            }
                        }
                        sbDataTreeXML.Append("]");
                    }
                    // Closes the company node whether or not it had departments.
                    sbDataTreeXML.Append("}");
                }
                sbDataTreeXML.Append("]");
            }
            // With no companies the result is just {id:0}.
            sbDataTreeXML.Append("}");
            return (sbDataTreeXML.ToString());
        }

        /// <summary>
        /// Builds a flat tree with companies directly under root 0. Ids are plain GIDs without the
        /// #comp suffix used by the other trees, so a selected id is a company GID as is.
        /// </summary>
        public string GetCompanyTree()
        {
            System.Text.StringBuilder sbDataTreeXML = new StringBuilder();
            IList<CompanyEntity> list = new List<CompanyEntity>();
            CompanyDA companyDal = new CompanyDA();
            list = companyDal.GetAllCompany();
            sbDataTreeXML.Append("{id:0");
            if (list.Count > 0)
            {
                sbDataTreeXML.Append(",item:[");
                for (int i = 0; i < list.Count; i++)
                {
                    if (i == 0)
                    {
                        sbDataTreeXML.Append("{id:\"" + list[i].GID + "\",");
                    }
                    else
                    {
                        sbDataTreeXML.Append(",{id:\"" + list[i].GID + "\",");
                    }
                    sbDataTreeXML.Append("text:\"" + HttpUtility.JavaScriptStringEncode(list[i].NAME) + "\"");
                    sbDataTreeXML.Append("}");
                }
                sbDataTreeXML.Append("]");
            }
            sbDataTreeXML.Append("}");
            return (sbDataTreeXML.ToString());
        }
        /// <summary>
        /// Has the same company and department levels and #comp/#dept ids as GetUserTree, but no
        /// user nodes, so it makes one department query per company and no user queries.
        /// </summary>
        private string GetDepartmentTree()
        {
            System.Text.StringBuilder sbDataTreeXML = new StringBuilder();
            IList<CompanyEntity> list = new List<CompanyEntity>();
            CompanyDA companyDal = new CompanyDA();
            list = companyDal.GetAllCompany();
            sbDataTreeXML.Append("{id:0");
            if (list.Count > 0)
            {
                sbDataTreeXML.Append(",item:[");
                for (int i = 0; i < list.Count; i++)
                {
                    if (i == 0)
                    {
                        sbDataTreeXML.Append("{id:\"" + list[i].GID + "#comp\",");
                    }
                    else
                    {
                        sbDataTreeXML.Append(",{id:\"" + list[i].GID + "#comp\",");
                    }
                    sbDataTreeXML.Append("text:\"" + HttpUtility.JavaScriptStringEncode(list[i].NAME) + "\"");
                    IList<SysDeptEntity> deptlist = new List<SysDeptEntity>();
                    SysDeptDA deptDal = new SysDeptDA();
                    deptlist = deptDal.GetDepartmentByCompanyID(list[i].GID);
                    if (deptlist.Count > 0)
                    {
                        sbDataTreeXML.Append(",item:[");
                        for (int j = 0; j < deptlist.Count; j++)
                        {
                            sbDataTreeXML.Append("{id:\"" + deptlist[j].GID + "#dept\",");
                            sbDataTreeXML.Append("text:\"" + HttpUtility.JavaScriptStringEncode(deptlist[j].DEPTNAME) + "\"");
                            if (j == deptlist.Count - 1)
                            {
                                sbDataTreeXML.Append("}");
                            }
                            else
                            {
                                sbDataTreeXML.Append("},");
                            }
                        }
                        sbDataTreeXML.Append("]");
                    }
                    sbDataTreeXML.Append("}");
                }
                sbDataTreeXML.Append("]");
            }
            sbDataTreeXML.Append("}");
            return (sbDataTreeXML.ToString());
        }


    }


}
