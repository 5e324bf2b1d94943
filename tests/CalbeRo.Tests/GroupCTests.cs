using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// Group C: users, modules, rights, workflows, logs, announcements, settings and the system
    /// pages, each reached from the main page's menu or from the screen that opens it.
    /// </summary>
    public class GroupCTests
    {
        private const string Admin = "U0000000-0000-0000-0000-000000000001";

        private static Dictionary<string, string> Fields(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>Signs in and checks that the main page's menu leads to the screen.</summary>
        private static WebSession FromMenu(string screen)
        {
            var web = new WebSession();
            Assert.Contains(screen, web.LogIn("DEMO", "admin", "123456"));
            return web;
        }

        private static string NewUser(string showName)
        {
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("c");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p2)", gid, code, showName);
            return gid;
        }

        [Fact]
        public void WorkFlowListAddsEditsAndDeletesAFlow()
        {
            var web = FromMenu("WorkFlow/WorkFlowList.aspx");
            Assert.Contains("WorkFlowGridSource.aspx?handle=workflowlist", web.Get("WorkFlow/WorkFlowList.aspx"));
            // a type of its own, as one company has one flow a type
            string name = WebSession.Unique("WF"), type = new Random().Next(1000, 1000000000).ToString();
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, @p1, @p1, @p2)", Guid.NewGuid().ToString(), name + "T", Convert.ToInt32(type));
            string page = web.Get("WorkFlow/Edit.aspx?handle=add");
            Assert.Contains("费用审核", page);
            Assert.Contains("保存成功", web.PostBack("WorkFlow/Edit.aspx?handle=add", page, "btn_enter", Fields("txt_wfname", name, "txt_wfdescription", name + " flow", "sel_workflowtype", type)));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM workflow WHERE NAME = @p0 AND TYPE = @p1 AND COMPANYID = 'C0000000-0000-0000-0000-000000000001'", name, Convert.ToInt32(type)));
            Assert.NotEqual("", gid);
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"" + name + " flow\"", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=workflowlist"));

            // the same type again in the same company is refused
            page = web.Get("WorkFlow/Edit.aspx?handle=add");
            Assert.Contains("已经存在相同类型的工作流", web.PostBack("WorkFlow/Edit.aspx?handle=add", page, "btn_enter", Fields("txt_wfname", name + "b", "txt_wfdescription", name + " b", "sel_workflowtype", type)));

            page = web.Get("WorkFlow/Edit.aspx?handle=edit&flowid=" + gid);
            Assert.Contains("value=\"" + name + "\"", page);
            Assert.Contains("保存成功", web.PostBack("WorkFlow/Edit.aspx?handle=edit&flowid=" + gid, page, "btn_enter", Fields("txt_wfname", name, "txt_wfdescription", name + " changed", "sel_workflowtype", type)));
            Assert.Equal(name + " changed", WebSession.Scalar("SELECT DESCRIPTION FROM workflow WHERE GID = @p0", gid));

            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=delete&flowid=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow WHERE GID = @p0", gid)));
        }

        [Fact]
        public void WorkFlowStepsAreSavedGivenAnAuditorListedAndDeleted()
        {
            var web = WebSession.Admin();
            string flow = Guid.NewGuid().ToString(), step = Guid.NewGuid().ToString(), name = WebSession.Unique("step");
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, @p1, @p1, 2, 0)", flow, WebSession.Unique("WF"));
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, @p1, @p1, 2, 0)", Guid.NewGuid().ToString(), WebSession.Unique("WF"));

            string page = web.Get("WorkFlow/StepEdit.aspx?flowid=" + flow);
            Assert.Contains("handle=steplist", page);
            string cache = "[{\"id\":\"" + step + "\",\"no\":\"1\",\"name\":\"" + name + "\",\"desp\":\"" + name + "d\",\"must\":\"1\",\"last\":\"1\",\"parallel\":\"0\",\"dept\":\"0\",\"remark\":\"r\"}]";
            web.PostBack("WorkFlow/StepEdit.aspx?flowid=" + flow, page, "", Fields("h_cache", cache, "h_post", "1"));
            Assert.Equal(flow, WebSession.Scalar("SELECT WORKFLOWID FROM workflow_step WHERE GID = @p0 AND NAME = @p1 AND STEPNO = 1 AND ISLAST = 1", step, name));

            string user = NewUser(WebSession.Unique("审核"));
            Assert.Contains("h_step", web.Get("WorkFlow/UserTree.aspx?stepid=" + step));
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=updateauditor&auditor=" + user + "&stepid=" + step + "&flowid=" + flow));
            Assert.Contains("{id:\"" + step + "\",data:[\"0\",\"1\",\"" + name + "\",\"" + name + "d\"", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=steplist&flowid=" + flow));
            Assert.Contains("handle=steplist", web.Get("WorkFlow/WorkFlowStepList.aspx?flowid=" + flow));
            Assert.Contains("sel_auditor", web.Get("WorkFlow/UserTree.aspx?stepid=" + step));

            // a flow with steps is only marked deleted; its step goes when asked
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=delete&flowid=" + flow));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETE FROM workflow WHERE GID = @p0", flow)));
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=deleteStep&stepid=" + step));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_step WHERE GID = @p0", step)));
        }

        [Fact]
        public void WorkFlowCompanyTreeListsTheCompany()
        {
            var web = WebSession.Admin();
            string company = Convert.ToString(WebSession.Scalar("SELECT GID FROM company WHERE CODENAME = 'DEMO'"));
            Assert.Contains("value=\"" + company + "\"", web.Get("WorkFlow/CompanyTree.aspx?compid=" + company));
            Assert.Contains("{id:\"" + company + "\",text:\"演示公司\"}", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=companytree"));
        }

        /// <summary>
        /// A bill submitted to its type's flow waits on the steps of the flow's first group, moves to
        /// the next group when its auditor passes it, and the audit lists see who may audit it now
        /// (the workflow functions GetWorkFlowID, GetBSNOWorkFlowID, GetNextStep, GetUsingStep).
        /// </summary>
        [Fact]
        public void BillMovesThroughTheStepsOfItsFlow()
        {
            var web = WebSession.Admin();
            int type = new Random().Next(1000, 1000000000); string flow = Guid.NewGuid().ToString(), bill = Guid.NewGuid().ToString(), second = NewUser("财务");
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'JieKuanAudit'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'JieKuanAudit', N'借款审核', @p1)", Guid.NewGuid().ToString(), type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'借款', N'借款流程', @p1, 1)", flow, type);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's1', 1, 1, @p1, '2', 0, @p2, N'部门', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), Admin, flow);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's2', 2, 2, @p1, '0', 1, @p2, N'财务', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), second, flow);
            Assert.Equal(flow, WebSession.Scalar("SELECT dbo.GetWorkFlowID('JieKuanAudit', @p0)", Admin));

            string list = "[{\"GID\":\"" + bill + "\",\"JKTYPE\":\"1\"}]";
            Assert.Contains("提交审核成功", web.Post("OA/Jiekuan2/SubmitAuditNew", Fields("JieKuan2List", list)));
            Assert.Equal(flow, WebSession.Scalar("SELECT dbo.GetBSNOWorkFlowID('JieKuanAudit', @p0)", bill));
            Assert.Equal("2,1,0", WebSession.Scalar("SELECT CAST(STEPNO AS varchar(9)) + ',' + CAST(currentid AS varchar(9)) + ',' + CAST(FINISHED AS varchar(9)) FROM workflow_using WHERE BSNO = @p0", bill));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, Admin)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, second)));
            Assert.Contains("单号<" + bill + ">", Convert.ToString(WebSession.Scalar("SELECT MESSAGECONTENT FROM sys_message WHERE TASKID = @p0 AND RECEIVER = @p1", bill, Admin)));

            Assert.Contains("审核成功", web.Post("OA/Jiekuan2/Audit", Fields("JieKuan2List", list)));
            Assert.Equal("4,2,0", WebSession.Scalar("SELECT CAST(STEPNO AS varchar(9)) + ',' + CAST(currentid AS varchar(9)) + ',' + CAST(FINISHED AS varchar(9)) FROM workflow_using WHERE BSNO = @p0", bill));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, Admin)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, second)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetMinGroupID_2(@p0, @p1)", flow, Admin)));
        }
    }
}
