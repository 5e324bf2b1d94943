/*
 * Drives the site's system screens end to end: a test gets a WebSession, writes or reads rows
 * directly with WebSession.Execute and Scalar, then opens pages, posts forms back or calls
 * grid-source handlers, and checks both the reply text and the rows left in the database. Fields
 * builds the posted name and value pairs, FromMenu and WebSession.Admin give a signed-in session,
 * and NewUser inserts a throwaway user whose GID then serves as auditor, grantee or message
 * receiver. All tests share one database, so rows get fresh GUIDs or names from WebSession.Unique,
 * and several tests undo their rows in finally blocks so that later lists and counts stay as
 * expected.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// Users, modules, rights, workflows, logs, announcements, settings and the system
    /// pages, each reached from the main page's menu or from the screen that opens it.
    /// </summary>
    public class SystemScreensTests
    {
        /// <summary>
        /// GID of the demo admin user: the user-code handler returns it for the admin sign-in, and
        /// the tests use it as auditor, creator and message receiver.
        /// </summary>
        private const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Pairs a flat name, value, name, value list into the form fields that PostBack and Post
        /// send; a repeated name keeps its last value, and Fields() with no arguments gives an
        /// empty set for posts that only click a button.
        /// </summary>
        private static Dictionary<string, string> Fields(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            // The bound i + 1 < Length drops a trailing name with no value: for ("a", "1", "b")
            // the loop adds a = 1 at i = 0, then stops because 3 < 3 fails at i = 2.
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>Signs in and checks that the main page's menu leads to the screen.</summary>
        private static WebSession FromMenu(string screen)
        {
            var web = new WebSession();
            // LogIn's reply must contain the screen's path, so a screen taken off the main page's
            // menu fails here before any of its own checks run.
            Assert.Contains(screen, web.LogIn("DEMO", "admin", "123456"));
            return web;
        }

        /// <summary>
        /// Inserts a user directly into the user table, skipping the user screens, with one
        /// WebSession.Unique code as both user name and code name, and returns the new GID; the
        /// show name is what the trees and searches display.
        /// </summary>
        private static string NewUser(string showName)
        {
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("c");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p2)", gid, code, showName);
            return gid;
        }

        [Fact]
        public void WorkFlowListAddsEditsAndDeletesAFlow()
        {
            // Every test after this one that calls FromMenu also checks first that the menu links
            // its screen.
            var web = FromMenu("WorkFlow/WorkFlowList.aspx");
            // The list page does not hold its rows; its grid fetches them from WorkFlowGridSource
            // with handle workflowlist, which is called directly below.
            Assert.Contains("WorkFlowGridSource.aspx?handle=workflowlist", web.Get("WorkFlow/WorkFlowList.aspx"));
            // a type of its own, as one company has one flow a type
            string name = WebSession.Unique("WF"), type = new Random().Next(1000, 1000000000).ToString();
            // The type number is drawn from 1000 up to 999,999,999, so it never equals types 1 and
            // 2, which other tests here write directly; the edit form can offer it in
            // sel_workflowtype only once this row exists.
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, @p1, @p1, @p2)", Guid.NewGuid().ToString(), name + "T", Convert.ToInt32(type));
            string page = web.Get("WorkFlow/Edit.aspx?handle=add");
            // The add form lists the workflow types by description, and the fee audit type is one
            // of them.
            Assert.Contains("费用审核", page);
            // btn_enter is the save button; the reply carries the page's success text once the
            // flow is stored.
            Assert.Contains("保存成功", web.PostBack("WorkFlow/Edit.aspx?handle=add", page, "btn_enter", Fields("txt_wfname", name, "txt_wfdescription", name + " flow", "sel_workflowtype", type)));
            // The row is looked up by name, type and the demo company's GID, so the add form saves
            // the flow under the signed-in user's company; Convert.ToString turns a missing row
            // into an empty string.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM workflow WHERE NAME = @p0 AND TYPE = @p1 AND COMPANYID = 'C0000000-0000-0000-0000-000000000001'", name, Convert.ToInt32(type)));
            Assert.NotEqual("", gid);
            // The grid row is matched only up to the description, so later columns may change
            // without breaking the check.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"" + name + " flow\"", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=workflowlist"));

            // the same type again in the same company is refused
            page = web.Get("WorkFlow/Edit.aspx?handle=add");
            // The reply says a workflow of the same type already exists; the name differs, so the
            // refusal comes from the type and company alone.
            Assert.Contains("已经存在相同类型的工作流", web.PostBack("WorkFlow/Edit.aspx?handle=add", page, "btn_enter", Fields("txt_wfname", name + "b", "txt_wfdescription", name + " b", "sel_workflowtype", type)));

            page = web.Get("WorkFlow/Edit.aspx?handle=edit&flowid=" + gid);
            // The edit form fills its fields from the stored flow, here the name saved above.
            Assert.Contains("value=\"" + name + "\"", page);
            // the company chosen on the company tree is the one saved
            Assert.Contains("保存成功", web.PostBack("WorkFlow/Edit.aspx?handle=edit&flowid=" + gid, page, "btn_enter", Fields("txt_wfname", name, "txt_wfdescription", name + " changed", "sel_workflowtype", type, "h_compid", "C0000000-0000-0000-0308-000000000001")));
            Assert.Equal(name + " changed", WebSession.Scalar("SELECT DESCRIPTION FROM workflow WHERE GID = @p0", gid));
            // The company saved is the one posted in h_compid, not the demo company the flow was
            // added under.
            Assert.Equal("C0000000-0000-0000-0308-000000000001", WebSession.Scalar("SELECT COMPANYID FROM workflow WHERE GID = @p0", gid));

            // The delete handle answers "1"; because this flow has no steps its row is removed
            // entirely, unlike the flow with steps in the next test, which is only flagged.
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=delete&flowid=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow WHERE GID = @p0", gid)));
        }

        [Fact]
        public void WorkFlowStepsAreSavedGivenAnAuditorListedAndDeleted()
        {
            // WebSession.Admin gives a signed-in session without checking the menu, for screens
            // that are reached from other screens.
            var web = WebSession.Admin();
            string flow = Guid.NewGuid().ToString(), step = Guid.NewGuid().ToString(), name = WebSession.Unique("step");
            // The flow is written directly with type 2 and ISDEFAULT 0, so the step screens are
            // tested apart from the flow edit form.
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, @p1, @p1, 2, 0)", flow, WebSession.Unique("WF"));
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, @p1, @p1, 2, 0)", Guid.NewGuid().ToString(), WebSession.Unique("WF"));

            string page = web.Get("WorkFlow/StepEdit.aspx?flowid=" + flow);
            Assert.Contains("handle=steplist", page);
            // The step page saves its steps from the JSON posted in h_cache; the description holds
            // a comma and a colon so that the step list further on shows it whole.
            string cache = "[{\"id\":\"" + step + "\",\"no\":\"1\",\"name\":\"" + name + "\",\"desp\":\"" + name + "d, a: b\",\"must\":\"1\",\"last\":\"1\",\"parallel\":\"0\",\"dept\":\"0\",\"remark\":\"r\"}]";
            // No event target is named: h_post set to "1" is what makes the page save the cache.
            web.PostBack("WorkFlow/StepEdit.aspx?flowid=" + flow, page, "", Fields("h_cache", cache, "h_post", "1"));
            // The step keeps the GID given in the cache and is stored under the flow from the
            // query string, with STEPNO 1 and ISLAST 1 taken from "no" and "last".
            Assert.Equal(flow, WebSession.Scalar("SELECT WORKFLOWID FROM workflow_step WHERE GID = @p0 AND NAME = @p1 AND STEPNO = 1 AND ISLAST = 1", step, name));

            string user = NewUser(WebSession.Unique("审核"));
            Assert.Contains("h_step", web.Get("WorkFlow/UserTree.aspx?stepid=" + step));
            // The auditor is set through the grid source; "1" means the step's AUDITOR now holds
            // the new user's GID, as checked further on.
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=updateauditor&auditor=" + user + "&stepid=" + step + "&flowid=" + flow));
            Assert.Contains("{id:\"" + step + "\",data:[\"0\",\"1\",\"" + name + "\",\"" + name + "d, a: b\"", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=steplist&flowid=" + flow));
            Assert.Contains("handle=steplist", web.Get("WorkFlow/WorkFlowStepList.aspx?flowid=" + flow));
            // Once the step has an auditor, the user tree page shows the sel_auditor picker, where
            // earlier it showed only the h_step field.
            Assert.Contains("sel_auditor", web.Get("WorkFlow/UserTree.aspx?stepid=" + step));

            // while a bill is audited on the flow its step keeps its auditor and stays
            string done = Guid.NewGuid().ToString();
            // An unfinished workflow_do row (ISFINISH 0) puts a bill in progress on the step,
            // which the two handles below must respect.
            WebSession.Execute("INSERT INTO workflow_do (GID, WORKFLOWID, STEPID, BILLNO, ISFINISH) VALUES (@p0, @p1, @p2, 'B1', 0)", done, flow, step);
            // Changing the auditor is refused with -3 and deleting the step with -2; the next line
            // checks that the first auditor is still stored.
            Assert.Equal("-3", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=updateauditor&auditor=" + Admin + "&stepid=" + step + "&flowid=" + flow));
            Assert.Equal("-2", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=deleteStep&stepid=" + step));
            Assert.Equal(user, WebSession.Scalar("SELECT AUDITOR FROM workflow_step WHERE GID = @p0", step));
            // The in-progress row is removed so that the delete calls below are not refused.
            WebSession.Execute("DELETE FROM workflow_do WHERE GID = @p0", done);

            // a flow with steps is only marked deleted; its step goes when asked
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=delete&flowid=" + flow));
            // The flow row stays, with ISDELETE set, because a step still refers to it.
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETE FROM workflow WHERE GID = @p0", flow)));
            // With no bill in progress the step delete answers "1" and removes the row outright.
            Assert.Equal("1", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=deleteStep&stepid=" + step));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_step WHERE GID = @p0", step)));
        }

        [Fact]
        public void WorkFlowCompanyTreeListsTheCompany()
        {
            var web = WebSession.Admin();
            // The demo company's GID is read from the database rather than written out, so the
            // checks follow whatever GID it holds.
            string company = Convert.ToString(WebSession.Scalar("SELECT GID FROM company WHERE CODENAME = 'DEMO'"));
            // The company tree page carries the compid from its query string back as a field
            // value.
            Assert.Contains("value=\"" + company + "\"", web.Get("WorkFlow/CompanyTree.aspx?compid=" + company));
            Assert.Contains("{id:\"" + company + "\",text:\"演示公司\"}", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=companytree"));
            // the auditor pickers: the company's departments, and under them their users
            Assert.Contains("{id:\"" + company + "#comp\",text:\"演示公司\",item:[", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=depttree"));
            // The department node is written without items, so the operations department has no
            // children in the department tree.
            Assert.Contains("{id:\"D0000000-0000-0000-0000-000000000001#dept\",text:\"操作部\"}", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=depttree"));
            // [^\]]* keeps the match inside the department's own item list, so the admin's #user
            // node must sit under the operations department and not in a later branch of the tree.
            Assert.Matches("\\{id:\"D0000000-0000-0000-0000-000000000001#dept\",text:\"操作部\",item:\\[[^\\]]*\\{id:\"" + Admin + "#user\",text:\"管理员", web.Data("WorkFlow/WorkFlowGridSource.aspx?handle=usertree"));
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
            // Each run takes its own type number and a fresh second auditor, so the counts and
            // steps checked below belong to this run alone.
            int type = new Random().Next(1000, 1000000000); string flow = Guid.NewGuid().ToString(), bill = Guid.NewGuid().ToString(), second = NewUser("财务");
            // The type name JieKuanAudit is removed first so that the lookups by name below can
            // find only this run's type and flow.
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'JieKuanAudit'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'JieKuanAudit', N'借款审核', @p1)", Guid.NewGuid().ToString(), type);
            // ISDEFAULT 1 makes this the flow that GetWorkFlowID returns for the type.
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'借款', N'借款流程', @p1, 1)", flow, type);
            // The first step is group 1, audited by the admin, with NEXTGROUP '2' leading to the
            // second step.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's1', 1, 1, @p1, '2', 0, @p2, N'部门', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), Admin, flow);
            // The second step is group 2, audited by the new user; NEXTGROUP '0' and ISLAST 1 end
            // the flow there.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's2', 2, 2, @p1, '0', 1, @p2, N'财务', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), second, flow);
            Assert.Equal(flow, WebSession.Scalar("SELECT dbo.GetWorkFlowID('JieKuanAudit', @p0)", Admin));

            // The loan controller takes the bills as a JSON list in JieKuan2List; the same list
            // serves for submit and audit.
            string list = "[{\"GID\":\"" + bill + "\",\"JKTYPE\":\"1\"}]";
            Assert.Contains("提交审核成功", web.Post("OA/Jiekuan2/SubmitAuditNew", Fields("JieKuan2List", list)));
            Assert.Equal(flow, WebSession.Scalar("SELECT dbo.GetBSNOWorkFlowID('JieKuanAudit', @p0)", bill));
            // After submit the bill's workflow_using row reads STEPNO 2, currentid 1 and FINISHED
            // 0: the bill waits on group 1.
            Assert.Equal("2,1,0", WebSession.Scalar("SELECT CAST(STEPNO AS varchar(9)) + ',' + CAST(currentid AS varchar(9)) + ',' + CAST(FINISHED AS varchar(9)) FROM workflow_using WHERE BSNO = @p0", bill));
            // GetUsingStep gives 1 when the user may audit the bill at its current group, here the
            // admin on group 1, and 0 for the second auditor, who is not in that group.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, Admin)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, second)));
            // Submitting sends the group's auditor a message whose TASKID is the bill and whose
            // text names the bill number in angle brackets.
            Assert.Contains("单号<" + bill + ">", Convert.ToString(WebSession.Scalar("SELECT MESSAGECONTENT FROM sys_message WHERE TASKID = @p0 AND RECEIVER = @p1", bill, Admin)));

            Assert.Contains("审核成功", web.Post("OA/Jiekuan2/Audit", Fields("JieKuan2List", list)));
            // After the admin's audit the row reads STEPNO 4, currentid 2, FINISHED 0: the bill
            // waits on group 2 and is not yet done.
            Assert.Equal("4,2,0", WebSession.Scalar("SELECT CAST(STEPNO AS varchar(9)) + ',' + CAST(currentid AS varchar(9)) + ',' + CAST(FINISHED AS varchar(9)) FROM workflow_using WHERE BSNO = @p0", bill));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, Admin)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetUsingStep(WORKFLOWID, currentid, @p1, STEPNO) FROM workflow_using WHERE BSNO = @p0", bill, second)));
            // The admin's lowest group in the flow is still 1, whatever group the bill has
            // reached.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT dbo.GetMinGroupID_2(@p0, @p1)", flow, Admin)));
        }
            [Fact]
        public void UserListDeletesTheChosenUserAndOpensTheEditFrame()
        {
            var web = FromMenu("Users/UserList.aspx");
            string page = web.Get("Users/UserList.aspx");
            Assert.Contains("UserGridSource.aspx?handle=list", page);
            string user = NewUser(WebSession.Unique("用户"));
            // A user_baseinfo row gives the new user a company and department name beside the user
            // row itself.
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME, DEPTNAME) VALUES (@p0, @p1, N'演示公司', N'操作部')", Guid.NewGuid().ToString(), user);
            Assert.Contains("{id:\"" + user + "\"", web.Data("Users/UserGridSource.aspx?handle=list"));

            // The edit page is a frame around users/userinfo.aspx, written in lower case, with the
            // same handle and id.
            Assert.Contains("users/userinfo.aspx?handle=edit&id=" + user, web.Get("Users/edit.aspx?handle=edit&id=" + user));
            // btDel deletes the user whose GID is posted in hid_id.
            web.PostBack("Users/UserList.aspx", page, "btDel", Fields("hid_id", user));
            // The user row stays, with ISDELETED set, and the list below leaves it out.
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETED FROM [user] WHERE GID = @p0", user)));
            Assert.DoesNotContain(user, web.Data("Users/UserGridSource.aspx?handle=list"));
        }

        [Fact]
        public void ModuleListSearchesByNameAndOffersTheAddForm()
        {
            var web = FromMenu("Modules/ModuleList.aspx");
            Assert.Contains("ModuleGridSource.aspx?handle=list&search=", web.Get("Modules/ModuleList.aspx"));
            // The search is a JSON object sent URL-escaped in the search parameter.
            string found = web.Data("Modules/ModuleGridSource.aspx?handle=list&search=" + Uri.EscapeDataString("{\"name\":\"UserListC\"}"));
            Assert.StartsWith("{rows:[{id:\"C0000000-0000-0000-0032-000000000002\",data:[\"0\",\"UserListC\",\"用户列表\",\"~/Users/UserList.aspx\",\"\",\"0\",\"1\",\"查看\"", found);
            // Exactly one "{id:" appears in the reply, so the name search returns this module and
            // no other.
            Assert.Single(Regex.Matches(found, "\\{id:"));
            string add = web.Get("Modules/Add.aspx");
            // The add form is checked for its link-URL field and its Save button.
            Assert.Contains("<label for=\"txt_linkurl\">", add);
            Assert.Contains("value=\"Save\"", add);
        }

        [Fact]
        public void AuthorityListShowsTheActionsGrantedToARole()
        {
            var web = FromMenu("Authority/AuthorityList.aspx");
            string role = Guid.NewGuid().ToString(), name = WebSession.Unique("ROLE");
            // STATE 0 is the value this test gives the role; the role is named by
            // WebSession.Unique so that the list row below is this run's.
            WebSession.Execute("INSERT INTO role (GID, NAME, DESCRIPTION, STATE) VALUES (@p0, @p1, N'审核角色', 0)", role, name);
            // The grant is a bare action_role row linking a fixed action GID to the role.
            WebSession.Execute("INSERT INTO action_role (ACTIONID, ROLEID) VALUES ('CA000000-0000-0000-0032-000000000003', @p0)", role);
            string page = web.Get("Authority/AuthorityList.aspx");
            // The page renders the action's GID inside a selectRow call with the quotes
            // HTML-encoded as &#39;.
            Assert.Contains("selectRow(&#39;CA000000-0000-0000-0032-000000000003&#39;)", page);
            // The row shows the action's code, its description and then the role name.
            Assert.Contains("<td>ModuleListC</td><td>模块列表</td><td>" + name + "</td>", page);
            // the list has no order and pages by ten: the grant goes again, for the next run's row
            WebSession.Execute("DELETE FROM action_role WHERE ROLEID = @p0", role);
        }

        [Fact]
        public void LogListShowsTheLogsPageByPage()
        {
            var web = FromMenu("LogManage/LogList.aspx");
            // The log grid takes its rows from LogGrid.aspx with handle list, called directly
            // below.
            Assert.Contains("LogGrid.aspx?handle=list", web.Get("LogManage/LogList.aspx"));
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("LOG");
            // the newest log of all, as the list shows the newest first
            WebSession.Execute("INSERT INTO sys_log (GID, NAME, LOGTYPE, LOGTIME, LOGCONTENT, CREATEUSER) SELECT @p0, @p1, N'登录', DATEADD(day, 1, ISNULL(MAX(LOGTIME), GETDATE())), N'登录成功', @p2 FROM sys_log", gid, name, Admin);
            // The grid prints times with no padding on month, day or hour (hour 9 comes out as
            // "9:05:07"), so the expected text is built the same way with the invariant culture.
            string time = ((DateTime)WebSession.Scalar("SELECT LOGTIME FROM sys_log WHERE GID = @p0", gid)).ToString("yyyy-M-d H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            // Page 1 with one row a page must begin with the new log, by its name, type, time,
            // content and the creator's show name.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"" + name + "\",\"登录\",\"" + time + "\",\"登录成功\",\"管理员\"]}", web.Data("LogManage/LogGrid.aspx?handle=list&cur_page=1&show_page=1"));
            // Page 2 of the same size must not hold it, so the log appears on exactly one page.
            Assert.DoesNotContain(gid, web.Data("LogManage/LogGrid.aspx?handle=list&cur_page=2&show_page=1"));
            int count = Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_log"));
            // listpage returns the number of pages; with one row a page that equals the row count,
            // so 37 logs give "37".
            Assert.Equal(count.ToString(), web.Data("LogManage/LogGrid.aspx?handle=listpage&show_page=1"));
        }

        // the log grid's rename handle, on the settings of the grid's own user: a shown column is still shown after its rename
        [Fact]
        public void LogGridRenameKeepsTheColumnsVisibility()
        {
            var web = FromMenu("LogManage/LogList.aspx");
            const string User = "1BEC90E1-9780-472F-90C2-0C6390C044A4";
            string gid = Guid.NewGuid().ToString(), header = WebSession.Unique("H");
            // A one-column settings document whose NAME column is shown (visible 1) under a header
            // unique to this run.
            string xml = "<user-settings><gid>" + gid + "</gid><userid>" + User + "</userid><create-time>2026-01-01 00:00:00</create-time><columns>"
                + "<column><name>NAME</name><description>" + header + "</description><index>0</index><width>100</width><visible>1</visible></column>"
                + "</columns><group-by></group-by><page><page-default>30</page-default><page-pre>30</page-pre></page></user-settings>";
            // Earlier settings of that user are deleted first, so the rename can find only this
            // row.
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0", User);
            WebSession.Execute("INSERT INTO user_setting (GID, NAME, TYPE, XML, USERID, CREATEUSER) VALUES (@p0, N'日志', 1, @p1, @p2, @p2)", gid, xml, User);
            try
            {
                // The rename is called through the grid source with the old header and the new
                // one, the new being the old plus "X".
                web.Data("LogManage/LogGrid.aspx?handle=rename&old_header=" + header + "&new_header=" + header + "X");
                // The column's description must change while its index, width and visible 1 keep
                // their values and order.
                Assert.Contains("<description>" + header + "X</description><index>0</index><width>100</width><visible>1</visible>", (string)WebSession.Scalar("SELECT XML FROM user_setting WHERE GID = @p0", gid));
            }
            finally
            {
                // The settings row is removed whether or not the checks pass, so that user's grid
                // settings do not carry into later runs.
                WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0", User);
            }
        }

        [Fact]
        public void LogoutEndsTheSessionAndCloseShutsTheWindow()
        {
            var web = WebSession.Admin();
            // The close page only writes a script that shuts the window.
            Assert.Contains("window.close()", web.Get("SignOn/Close.aspx"));
            // The re-sign-in page shows a password field and takes the page to return to in
            // errorurl.
            Assert.Contains("txt_password", web.Get("SignOn/ReSignIn.aspx?errorurl=Default.aspx"));
            Assert.Contains("btLogin", web.Get("SignOn/Logout.aspx"));
            // LastUrl shows that the logout page ended on the sign-in page.
            Assert.EndsWith("/Login.aspx", web.LastUrl);
            // without a session the user list sends the user to the error page
            Assert.DoesNotContain("UserGridSource.aspx", web.Get("Users/UserList.aspx"));
        }

        [Fact]
        public void LoginHandlersCheckTheCompanyTheUserAndThePassword()
        {
            var web = new WebSession();
            // The company lookup returns a JSON array whose first item has the company's GID, code
            // name and name.
            Assert.StartsWith("[{\"GID\":\"C0000000-0000-0000-0000-000000000001\",\"CODENAME\":\"DEMO\",\"NAME\":\"演示公司\"", web.Post("Handler/CompanyCodeName.ashx", Fields("ce", "DEMO")));
            // An unknown code still returns one item, with an empty id, rather than an empty
            // array.
            Assert.Equal("[{\"id\":\"\"}]", web.Post("Handler/CompanyCodeName.ashx", Fields("ce", "NOSUCH")));
            Assert.StartsWith("[{\"GID\":\"" + Admin + "\",\"USERNAME\":\"admin\"", web.Post("Handler/UserCodeName.ashx", Fields("ce", "DEMO", "ue", "admin")));
            // A wrong password gets the same "no username" message as an unknown user; Trim drops
            // trailing whitespace from the handler's reply.
            Assert.Equal("[{\"message\":\"no username\"}]", web.Post("Handler/Login.ashx", Fields("Code", "DEMO", "Name", "演示公司", "CodeName", "admin", "Password", "bad", "isChecked", "false")).Trim());
            // On success the handler answers with a message that the client performs the redirect,
            // and it sets up the session, as the next check shows.
            Assert.Equal("[{\"message\":\"response redirect\"}]", web.Post("Handler/Login.ashx", Fields("Code", "DEMO", "Name", "演示公司", "CodeName", "admin", "Password", "123456", "isChecked", "true")).Trim());
            // the handler's sign-in holds: the user list opens with the session it set
            Assert.Contains("UserGridSource.aspx", web.Get("Users/UserList.aspx"));
        }

        [Fact]
        public void LoginHandlersRememberedUserIsFilledInOnTheSignInPage()
        {
            var web = new WebSession();
            // isChecked true asks the handler to remember the company and the user.
            web.Post("Handler/Login.ashx", Fields("Code", "DEMO", "Name", "演示公司", "CodeName", "admin", "Password", "123456", "isChecked", "true"));
            string page = web.Get("Login.aspx");
            // The sign-in page comes back with the remembered company and user code already filled
            // in.
            Assert.Contains("value=\"DEMO\" name=\"list_subcompany\"", page);
            Assert.Contains("value=\"admin\" name=\"list_CODENAME\"", page);
        }

        [Fact]
        public void AttributeTypeIsAddedChangedAndNeedsItsName()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("ATYPE");
            string page = web.Get("Attributes/AttributeTypeEdit.aspx?handle=add");
            // The new type is posted with sort 3 so the saved row can be found by name and sort.
            web.PostBack("Attributes/AttributeTypeEdit.aspx?handle=add", page, "btn_enter", Fields("txt_name", name, "txt_description", name + " d", "txt_sort", "3"));
            // CREATEUSER holds the signed-in admin, so the form records who added the type.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM attribute_type WHERE NAME = @p0 AND SORT = 3 AND CREATEUSER = @p1", name, Admin));
            Assert.NotEqual("", gid);

            // The edit form shows the stored description.
            page = web.Get("Attributes/AttributeTypeEdit.aspx?handle=edit&id=" + gid);
            Assert.Contains("value=\"" + name + " d\"", page);
            Assert.Contains("保存成功", web.PostBack("Attributes/AttributeTypeEdit.aspx?handle=edit&id=" + gid, page, "btn_enter", Fields("txt_name", name, "txt_description", name + " e", "txt_sort", "4")));
            Assert.Equal(name + " e", WebSession.Scalar("SELECT DESCRIPTION FROM attribute_type WHERE GID = @p0", gid));

            // A fresh add form is posted with an empty name; the reply says the parameter type may
            // not be empty.
            Assert.Contains("参数类型不能为空", web.PostBack("Attributes/AttributeTypeEdit.aspx?handle=add", web.Get("Attributes/AttributeTypeEdit.aspx?handle=add"), "btn_enter", Fields("txt_name", "", "txt_description", "x", "txt_sort", "1")));
        }
            [Fact]
        public void AnnouncementIsWrittenListedPublishedAndDeleted()
        {
            var web = FromMenu("Message/SysAnnounceList.aspx");
            string list = web.Get("Message/SysAnnounceList.aspx");
            // The announcement list fetches its grid from SysAnnounceListGridSource with handle
            // list.
            Assert.Contains("SysAnnounceListGridSource.aspx?handle=list", list);
            string text = WebSession.Unique("通知");
            string form = web.Get("Message/SysAnnounceInfo.aspx?handle=add");
            // The add form sets the new announcement's GID in the hidden hdGid field before
            // anything is saved, and the save keeps that GID.
            string gid = Regex.Match(form, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEqual("", gid);
            // With no event target, hdEnter set to "1" is what makes the form save.
            web.PostBack("Message/SysAnnounceInfo.aspx?handle=add", form, "", Fields("hdEnter", "1", "rblTYPE", "1", "tbDESCRIPTION", text, "tbANNOUNCECONTENT", "正文", "tbBEGINTIME", "2026-01-01", "tbENDTIME", "2099-12-31"));
            // TYPE comes from rblTYPE, and the announcement starts unpublished (ISISSUE 0).
            Assert.Equal(text, WebSession.Scalar("SELECT DESCRIPTION FROM sys_announce WHERE GID = @p0 AND TYPE = 1 AND ISISSUE = 0", gid));
            // The row shows a leading "0", the published flag as text, the type name, the
            // description, the begin and end times unpadded and the creator's show name; the
            // description search narrows the list to this one.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"否\",\"内部公告\",\"" + text + "\",\"2026-1-1 0:00:00\",\"2099-12-31 0:00:00\",\"管理员\"",
                web.Data("Message/SysAnnounceListGridSource.aspx?handle=list&cur_page=1&show_page=30&description=" + Uri.EscapeDataString(text)));
            // the Excel button takes the grid source's export query (as the page's script fetches it) into a sheet; its Chinese cells are UTF-16
            string sql = web.Data("Message/SysAnnounceListGridSource.aspx?handle=excel&description=" + Uri.EscapeDataString(text));
            // Characters below 256 written as UTF-16 little-endian put a zero byte after each one,
            // so the sheet holds the text with NULs between its characters; the two-character
            // Chinese prefix does not take that form and is skipped.
            Assert.Contains(string.Join("\0", text.Substring(2).ToCharArray()), web.PostBack("Message/SysAnnounceList.aspx", list, "", Fields("hdSQL", sql, "hdNAMES", "公告", "btExcel1", "Excel1")));

            // btSubmit sets the publish flag of the announcement posted in hdISISSUEGID to the
            // value in isISISSUEGID.
            Assert.Contains("操作成功", web.PostBack("Message/SysAnnounceList.aspx", list, "btSubmit", Fields("hdISISSUEGID", gid, "isISISSUEGID", "1")));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISISSUE FROM sys_announce WHERE GID = @p0", gid)));

            // a published announcement is not deleted from its form
            form = web.Get("Message/SysAnnounceInfo.aspx?handle=edit&id=" + gid);
            // The delete button on the form is refused with a message that a published item may
            // not be deleted.
            Assert.Contains("业务已发布，不允许删除", web.PostBack("Message/SysAnnounceInfo.aspx?handle=edit&id=" + gid, form, "ibDel", Fields()));
            Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETE FROM sys_announce WHERE GID = @p0", gid)));

            // The same button with "0" withdraws it, after which the list's btDel deletes it by
            // setting ISDELETE.
            web.PostBack("Message/SysAnnounceList.aspx", list, "btSubmit", Fields("hdISISSUEGID", gid, "isISISSUEGID", "0"));
            Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT ISISSUE FROM sys_announce WHERE GID = @p0", gid)));
            web.PostBack("Message/SysAnnounceList.aspx", list, "btDel", Fields("hid_id", gid));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETE FROM sys_announce WHERE GID = @p0", gid)));
        }

        [Fact]
        public void PublishedAnnouncementIsReadAndDeletedByItsReader()
        {
            var web = FromMenu("Message/SysAnnounceClient.aspx");
            Assert.Contains("SysAnnounceClientGridSource.aspx?handle=messagelist", web.Get("Message/SysAnnounceClient.aspx"));
            string gid = Guid.NewGuid().ToString(), text = WebSession.Unique("公告");
            // getlbgg returns the side bar's label with the count in brackets; stripping the label
            // and the brackets leaves the number, so a label with (3) parses as 3.
            Func<int> side = () => int.Parse(web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getlbgg").Replace("公告(", "").Replace(")", ""));
            web.Data("Message/SysAnnounceClientGridSource.aspx?handle=isclose"); // other tests' announcements are seen: the pop-up below sees only this one
            int before = side();
            // Published, current and not deleted, with a creation time far ahead, so the unread
            // list checked with StartsWith below begins with it.
            WebSession.Execute("INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, TYPE, ISISSUE, ISDELETE, BEGINTIME, ENDTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'正文', 1, 1, 0, '2026-01-01', '2099-01-01', @p2, '2100-01-01')", gid, text, Admin);
            // the side bar counts it unread, the totals list it, the pop-up stays open
            Assert.Equal(before + 1, side());
            string totals = web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getannouncetotal");
            // The totals hold an entry per announcement with its gid, its unread state and its
            // description.
            Assert.Contains("{\"gid\":\"" + gid + "\",\"unread\":", totals);
            Assert.Contains("\"description\":\"" + text + "\"", totals);
            Assert.Equal("1", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=isclose"));
            // The search value read "1" picks the unread announcements; "2" below picks the read
            // ones and "4" the ones the reader deleted.
            string unread = "messagelist&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"read\":\"1\"}");
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + text + "\",\"2026-1-1 0:00:00\"]}", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=" + unread));
            // getmessageinfo returns the announcement's content as plain text.
            Assert.Equal("正文", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getmessageinfo&id=" + gid));

            // Marking it read brings the side bar back to the count taken before the insert.
            Assert.Equal("1", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=setread&id=" + gid));
            Assert.Equal(before, side());
            Assert.DoesNotContain(gid, web.Data("Message/SysAnnounceClientGridSource.aspx?handle=" + unread));
            Assert.Contains(gid, web.Data("Message/SysAnnounceClientGridSource.aspx?handle=messagelist&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"read\":\"2\"}")));
            // deletemessage removes it from the reader's lists, after which it shows under the
            // deleted filter.
            Assert.Equal("1", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=deletemessage&rowId=" + gid));
            Assert.Contains(gid, web.Data("Message/SysAnnounceClientGridSource.aspx?handle=messagelist&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"read\":\"4\"}")));
        }
        // an announcement whose description quotes a word and whose text runs over two lines is listed, totalled and shown whole
        [Fact]
        public void AnnouncementWithQuotesAndLinesIsListedWhole()
        {
            var web = FromMenu("Message/SysAnnounceClient.aspx");
            // The description holds double quotes so that every JSON reply must escape them.
            string gid = Guid.NewGuid().ToString(), text = WebSession.Unique("关于\"五一\"");
            try
            {
                // The content has a CR LF in the middle, and a creation time 98 years ahead puts
                // it at the top of the newest-first list.
                WebSession.Execute("INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, TYPE, ISISSUE, ISDELETE, BEGINTIME, ENDTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'第一行\r\n第二行', 1, 1, 0, '2026-01-01', '2099-01-01', @p2, DATEADD(year, 98, GETDATE()))", gid, text, Admin);
                // The replies escape each double quote with a backslash: a"b comes out as a\"b.
                string quoted = text.Replace("\"", "\\\"");
                Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + quoted + "\",", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=messagelist&cur_page=1&show_page=30"));
                Assert.Contains("\"description\":\"" + quoted + "\"", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getannouncetotal"));
                // the one older than a newer one: the next a step shows
                Assert.Contains("\"desc\":\"" + quoted + "\",\"content\":\"第一行\\r\\n第二行\"", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=messagepagelist&id=" + Guid.NewGuid() + "&include=1&uninclude=1"));
            }
            finally
            {
                // The announcement is flagged deleted rather than removed, in every outcome, so no
                // later list shows it.
                WebSession.Execute("UPDATE sys_announce SET ISDELETE = 1 WHERE GID = @p0", gid);
            }
        }
        // an announcement read and then withdrawn by its writer counts no more: the totals' unread ones are those the side bar counts
        [Fact]
        public void AnnouncementTotalsCountTheUnreadOnesAsTheSideBarDoes()
        {
            var web = FromMenu("Message/SysAnnounceClient.aspx");
            string read = Guid.NewGuid().ToString(), unread = Guid.NewGuid().ToString();
            // One statement serves both announcements, published and current, so they differ only
            // in what happens to each.
            string insert = "INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, TYPE, ISISSUE, ISDELETE, BEGINTIME, ENDTIME, CREATEUSER, CREATETIME) VALUES (@p0, N'计数公告', N'正文', 1, 1, 0, '2026-01-01', '2099-01-01', @p1, GETDATE())";
            try
            {
                WebSession.Execute(insert, read, Admin);
                // The first is read by the admin and then withdrawn through the list, the path
                // whose count the totals and the side bar must agree on.
                Assert.Equal("1", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=setread&id=" + read));
                Assert.Contains("操作成功", web.PostBack("Message/SysAnnounceList.aspx", web.Get("Message/SysAnnounceList.aspx"), "btSubmit", Fields("hdISISSUEGID", read, "isISISSUEGID", "0")));
                WebSession.Execute(insert, unread, Admin);
                string side = web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getlbgg").Replace("公告(", "").Replace(")", "");
                // The unread figure of the totals must equal the side bar's number, with the comma
                // after it so that 1 does not match 12.
                Assert.Contains("\"unread\":" + side + ",", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getannouncetotal"));
            }
            finally
            {
                // Both announcements are flagged deleted, in every outcome.
                WebSession.Execute("UPDATE sys_announce SET ISDELETE = 1 WHERE GID IN (@p0, @p1)", read, unread);
            }
        }
        [Fact]
        public void AnnouncementReaderPagesTheReadOnesAndReadsNothingOfAnUnknownOne()
        {
            var web = FromMenu("Message/SysAnnounceClient.aspx");
            string unread = Guid.NewGuid().ToString(), read1 = Guid.NewGuid().ToString(), read2 = Guid.NewGuid().ToString();
            // Creation times 90 years ahead plus @p2 seconds order the three: the unread one is
            // newest (+3), then read1 (+2), then read2 (+1).
            string insert = "INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, TYPE, ISISSUE, ISDELETE, BEGINTIME, ENDTIME, CREATEUSER, CREATETIME) VALUES (@p0, N'分页公告', N'正文', 1, 1, 0, '2026-01-01', '2099-01-01', @p1, DATEADD(second, @p2, DATEADD(year, 90, GETDATE())))";
            try
            {
                WebSession.Execute(insert, unread, Admin, 3);
                WebSession.Execute(insert, read1, Admin, 2);
                WebSession.Execute(insert, read2, Admin, 1);
                // Only read1 and read2 are marked read, so the read filter sees two rows and the
                // unread one stays out.
                web.Data("Message/SysAnnounceClientGridSource.aspx?handle=setread&id=" + read1);
                web.Data("Message/SysAnnounceClientGridSource.aspx?handle=setread&id=" + read2);
                // the read ones a row a page: the second page holds the older of the two, the newer unread one aside
                Assert.StartsWith("{rows:[{id:\"" + read2 + "\"", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=messagelist&cur_page=2&show_page=1&search=" + Uri.EscapeDataString("{\"read\":\"2\"}")));
            }
            finally
            {
                // The three are flagged deleted in every outcome.
                WebSession.Execute("UPDATE sys_announce SET ISDELETE = 1 WHERE GID IN (@p0, @p1, @p2)", unread, read1, read2);
            }
            // An id that matches no announcement gives an empty reply, not an error.
            Assert.Equal("", web.Data("Message/SysAnnounceClientGridSource.aspx?handle=getmessageinfo&id=" + Guid.NewGuid()));
        }
        [Fact]
        public void AnnouncementSavedFromItsFormIsTheOneItShowsThoughAnotherWasOpenedSince()
        {
            var web = FromMenu("Message/SysAnnounceList.aspx");
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), textA = WebSession.Unique("甲"), textB = WebSession.Unique("乙");
            // Both are unpublished drafts written directly, so either one can be edited.
            string insert = "INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, TYPE, ISISSUE, ISDELETE, BEGINTIME, ENDTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'正文', 1, 0, 0, '2026-01-01', '2099-01-01', @p2, GETDATE())";
            WebSession.Execute(insert, a, textA, Admin);
            WebSession.Execute(insert, b, textB, Admin);
            string editA = "Message/SysAnnounceInfo.aspx?handle=edit&id=" + a, formA = web.Get(editA);
            // Opening B after A in the same session stands in for a second browser tab.
            web.Get("Message/SysAnnounceInfo.aspx?handle=edit&id=" + b);   // a second tab of the same session
            // Only the description is posted back on A's form; the save must land on A, the form's
            // own announcement, and leave B as it was.
            web.PostBack(editA, formA, "", Fields("hdEnter", "1", "tbDESCRIPTION", textA + "改"));
            Assert.Equal(textA + "改", WebSession.Scalar("SELECT DESCRIPTION FROM sys_announce WHERE GID = @p0", a));
            Assert.Equal(textB, WebSession.Scalar("SELECT DESCRIPTION FROM sys_announce WHERE GID = @p0", b));
        }
        // the Excel button sheets the search that the grid source built for this session, not a statement posted with it (here the one built for another session's search)
        [Fact]
        public void AnnouncementExportSheetsTheSessionsOwnSearchNotAPostedStatement()
        {
            var web = FromMenu("Message/SysAnnounceList.aspx");
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), textA = WebSession.Unique("甲"), textB = WebSession.Unique("乙");
            string insert = "INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, TYPE, ISISSUE, ISDELETE, BEGINTIME, ENDTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'正文', 1, 0, 0, '2026-01-01', '2099-01-01', @p2, GETDATE())";
            try
            {
                WebSession.Execute(insert, a, textA, Admin);
                WebSession.Execute(insert, b, textB, Admin);
                // A second admin session builds its own export query for B's description; that
                // query text is what gets posted here.
                string other = WebSession.Admin().Data("Message/SysAnnounceListGridSource.aspx?handle=excel&description=" + Uri.EscapeDataString(textB));
                string list = web.Get("Message/SysAnnounceList.aspx");
                // This session's own export query is built for A's description before the post.
                web.Data("Message/SysAnnounceListGridSource.aspx?handle=excel&description=" + Uri.EscapeDataString(textA));
                // The Excel post carries the other session's query in hdSQL, yet the sheet must
                // hold A.
                string sheet = web.PostBack("Message/SysAnnounceList.aspx", list, "", Fields("hdSQL", other, "hdNAMES", "公告", "btExcel1", "Excel1"));
                // the sheet's cells are UTF-16 (the page after it shows the posted text as it was sent)
                Assert.Contains(string.Join("\0", textA.Substring(2).ToCharArray()), sheet, StringComparison.Ordinal);
                // Ordinal comparison matches the NUL-separated text character by character.
                Assert.DoesNotContain(string.Join("\0", textB.Substring(2).ToCharArray()), sheet, StringComparison.Ordinal);
            }
            finally
            {
                WebSession.Execute("UPDATE sys_announce SET ISDELETE = 1 WHERE GID IN (@p0, @p1)", a, b);
            }
        }
        // an OR of two titles lists the issued, current one and not the draft: the search stays one term of the list's own filter
        [Fact]
        public void AnnouncementListSearchOfTwoTitlesKeepsToTheIssuedCurrentOnes()
        {
            // MvcJob calls the announcement controller's actions by name with the given
            // parameters.
            var job = new MvcJob("MvcShipping/MsAnnounce");
            string issued = Guid.NewGuid().ToString(), draft = Guid.NewGuid().ToString(), textIssued = WebSession.Unique("AN"), textDraft = WebSession.Unique("AN");
            // Both announcements are current, and they differ only in ISISSUE: one is published,
            // the other a draft.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + issued + "\",\"DESCRIPTION\":\"" + textIssued + "\",\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2099-12-31\",\"TYPE\":1,\"ISISSUE\":true}"));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + draft + "\",\"DESCRIPTION\":\"" + textDraft + "\",\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2099-12-31\",\"TYPE\":1,\"ISISSUE\":false}"));
            try
            {
                // If the condition were joined to the list's own filter without brackets, AND
                // would bind before OR and the draft's term would stand alone; the checks below
                // require that only the published one comes back.
                string list = job.Call("GetDataList", "condition", "DESCRIPTION='" + textIssued + "' or DESCRIPTION='" + textDraft + "'", "sort", "");
                Assert.Contains(textIssued, list);
                Assert.DoesNotContain(textDraft, list);
            }
            finally
            {
                // Both are deleted through the controller in every outcome.
                job.Call("Delete", "data", "{\"GID\":\"" + issued + "\"}");
                job.Call("Delete", "data", "{\"GID\":\"" + draft + "\"}");
            }
        }
            [Fact]
        public void MultipleSearchFeedsTheSeaExportTotalsChart()
        {
            var web = FromMenu("Search/MultipleSearch.aspx?handle=opseaetotal");
            // The search page stores its conditions on the server through cachesearch rather than
            // putting them in the chart's address.
            Assert.Contains("MultipleSearchService.aspx?handle=cachesearch", web.Get("Search/MultipleSearch.aspx?handle=opseaetotal"));
            string bsno = WebSession.Unique("SE"), mbl = WebSession.Unique("MBL");
            // The bill has TEU 3 under the demo company, and its fee_gain row below gives it a
            // profit of 120.5.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, BSDATE, TEU, CORPID) VALUES (@p0, @p1, '2031-05-06', 3, 'C0000000-0000-0000-0000-000000000001')", bsno, mbl);
            WebSession.Execute("INSERT INTO fee_gain (GId, BsNo, TTLPROFIT) VALUES (@p0, @p1, 120.5)", Guid.NewGuid().ToString(), bsno);

            // Two conditions joined by option2 "1": MBLNO equals the bill's unique MBL, and the
            // TEU is greater than 1; the greater-than sign is sent as "&gt", as the search page
            // sends it.
            string search = "{\"search1\":\"MBLNO\",\"equal1\":\"=\",\"type1\":\"str\",\"value1\":\"" + mbl + "\",\"option2\":\"1\",\"search2\":\"TEU\",\"equal2\":\"&gt\",\"type2\":\"int\",\"value2\":\"1\"}";
            // The search is cached in the session under the name sc1, which the chart page and the
            // grid source then read.
            Assert.Equal("1", web.Data("Search/MultipleSearchService.aspx?handle=cachesearch&searchcachename=sc1&search=" + Uri.EscapeDataString(search)));
            Assert.Contains("value=\"sc1\"", web.Get("Charts/OpSeaeTotalChart.aspx?searchcachename=sc1"));
            // The single row holds any GUID as id, then the year and month of the bill's date, the
            // TEU 3, a 1, and the profit printed to four places as 120.5000.
            Assert.Matches("^\\{rows:\\[\\{id:\"[0-9a-fA-F-]{36}\",data:\\[\"2031\",\"5\",\"3\",\"1\",\"120.5000\"\\]\\}\\]\\}$", web.Data("Charts/ChartGridSource.aspx?handle=opseaetotal&searchcachename=sc1"));

            // a condition the bill does not meet leaves the chart empty
            search = search.Replace("\"value2\":\"1\"", "\"value2\":\"5\"");
            // The TEU condition becomes greater than 5, which 3 does not meet, so the same cache
            // name now gives no rows.
            web.Data("Search/MultipleSearchService.aspx?handle=cachesearch&searchcachename=sc1&search=" + Uri.EscapeDataString(search));
            Assert.Equal("{rows:[]}", web.Data("Charts/ChartGridSource.aspx?handle=opseaetotal&searchcachename=sc1"));
        }

        /// <summary>The pages that only show their form (their code has no data of its own), opened as their callers open them.</summary>
        [Fact]
        public void FormOnlyPagesOpenWithTheirControls()
        {
            var web = WebSession.Admin();
            Assert.Contains("hdISAbout", web.Get("About.aspx"));
            // The page settings page answers -2 when opened with no parameters.
            Assert.Equal("-2", web.Data("UserSettings/PageSettings.aspx"));
            Assert.Contains("<label for=\"sel_company\">", web.Get("SignOn/ReSignIn.aspx"));
            // Each page in this list is checked only for rendering a form.
            foreach (string page in new[] { "Main/home.aspx", "Main/MainTain.aspx", "MainPortal.aspx", "Error/FriendError.aspx", "tools/DownLoad.aspx",
                "Users/UserAttributes.aspx", "Attributes/AttributeManageList.aspx", "Authority/UserAuthorityRangeEdit.aspx", "Authority/UserAuthoritySettingEdit.aspx",
                "Charts/MultipleBusinessPieChart.aspx" })
                Assert.Contains("<form", web.Get(page));
            // the demo import reads its upload through Jet OLEDB, which only Windows has; without one it says so
            string demo = web.Get("ImportDemo.aspx");
            Assert.Contains("<label for=\"import_file\">", demo);
            // Importing with no file uploaded gets the message that the Excel file does not exist.
            Assert.Contains("Excel文件不存在", web.PostBack("ImportDemo.aspx", demo, "btn_in", Fields()));
        }
            [Fact]
        public void OtherLoginPagesSignInOrSayWhatIsMissing()
        {
            var web = new WebSession();
            string page = web.Get("Login_old.aspx");
            // An empty password is refused with the message that company name, user name and
            // password may not be empty.
            Assert.Contains("公司名称、用户名、密码不能为空", web.PostBack("Login_old.aspx", page, "btLogin", Fields("list_subcompany", "DEMO", "list_CODENAME", "admin", "tbpassword", "")));
            web.PostBack("Login_old.aspx", page, "btLogin", Fields("list_subcompany", "DEMO", "list_CODENAME", "admin", "tbpassword", "123456"));
            // A good sign-in sends the browser on to Default.aspx, which lists the user list in
            // its menu.
            Assert.EndsWith("/Default.aspx", web.LastUrl);
            Assert.Contains("Users/UserList.aspx", web.Get("Default.aspx"));

            // the sign-in page's link leads to the customers' sign-in
            web = new WebSession();
            // lbLoginEB is a link button; its postback redirects to the customers' sign-in page.
            web.PostBack("Login.aspx", web.Get("Login.aspx"), "lbLoginEB", Fields());
            Assert.EndsWith("/LoginEB.aspx", web.LastUrl);

            web = new WebSession();
            page = web.Get("Login_new1.aspx");
            // This page's fields carry a _new suffix; an empty company gets the same empty-fields
            // message.
            Assert.Contains("公司名称、用户名、密码不能为空", web.PostBack("Login_new1.aspx", page, "btnLogin", Fields("list_subcompany_new", "", "list_CODENAME_new", "admin", "tbpassword_new", "123456")));
            web.PostBack("Login_new1.aspx", page, "btnLogin", Fields("list_subcompany_new", "DEMO", "list_CODENAME_new", "admin", "tbpassword_new", "123456"));
            // The user list opening with its grid source shows that this page's sign-in set up the
            // session.
            Assert.Contains("UserGridSource.aspx", web.Get("Users/UserList.aspx"));

            // the customers' sign-in (info_client) refuses a wrong password; its success goes to the price site
            string login = WebSession.Unique("eb");
            // The client's login name is the same unique code as its code name, and ISSTOP 0 keeps
            // it active.
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, DESCRIPTION, ISSTOP, LOGINNAME, LOGINPASSWORD) VALUES (@p0, @p1, N'客户', N'客户公司', 0, @p1, 'pw')", Guid.NewGuid().ToString(), login);
            web = new WebSession();
            page = web.Get("LoginEB.aspx");
            // An empty password is refused before any lookup, with the message that user name and
            // password may not be empty.
            Assert.Contains("用户名、密码不能为空", web.PostBack("LoginEB.aspx", page, "btLogin", Fields("tbLOGINNAME", login, "tbLOGINPASSWORD", "")));
            // A wrong password gets the message that the user name does not exist or the name or
            // password is wrong.
            Assert.Contains("用户名不存在，或用户名、密码错误", web.PostBack("LoginEB.aspx", page, "btLogin", Fields("tbLOGINNAME", login, "tbLOGINPASSWORD", "bad")));
        }
            [Fact]
        public void CompanyAttributeIsGivenChangedAndNotGivenTwice()
        {
            var web = WebSession.Admin();
            const string company = "C0000000-0000-0000-0000-000000000001";
            string type = Guid.NewGuid().ToString(), attr = Guid.NewGuid().ToString(), name = WebSession.Unique("cattr");
            // The attribute type is named "string", the same value the form posts in h_type.
            WebSession.Execute("INSERT INTO attribute_type (GID, NAME, DESCRIPTION, SORT, ISDELETE) VALUES (@p0, 'string', N'文本', 1, 0)", type);
            WebSession.Execute("INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, STATE, SORT) VALUES (@p0, @p1, N'公司属性', '', @p2, 0, 1)", attr, name, type);

            // The company is passed in checkcompid; the form shows its name and loads its
            // attribute choices from the attribute grid source.
            string url = "Attributes/AttributeCompanyEdit.aspx?handle=add&checkcompid=" + company;
            string page = web.Get(url);
            Assert.Contains("value=\"演示公司\"", page);
            Assert.Contains("AttributeGridSource.aspx?handle=attrlist", page);
            // sel_attribute and h_attrid both name the attribute; txt_val is the value stored for
            // the company.
            Assert.Contains("保存成功", web.PostBack(url, page, "btn_enter", Fields("sel_attribute", attr, "h_attrid", attr, "h_type", "string", "txt_val", "abc")));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM company_attribute WHERE COMPANYID = @p0 AND ATTRIBUTEID = @p1 AND VALUE = 'abc'", company, attr));
            Assert.NotEqual("", gid);
            // A second value for the same attribute and company is refused with the message that
            // it may not be added twice, and the first row stays.
            Assert.Contains("不能重复添加", web.PostBack(url, page, "btn_enter", Fields("sel_attribute", attr, "h_attrid", attr, "h_type", "string", "txt_val", "xyz")));

            url = "Attributes/AttributeCompanyEdit.aspx?handle=edit&checkcompid=" + company + "&id=" + gid;
            page = web.Get(url);
            // The edit form keeps the stored value in the hidden h_attrval field.
            Assert.Matches("id=\"h_attrval\" type=\"hidden\" value=\"abc\"", page);
            Assert.Contains("保存成功", web.PostBack(url, page, "btn_enter", Fields("sel_attribute", attr, "txt_val", "def")));
            // The value is changed in place, on the same row.
            Assert.Equal("def", WebSession.Scalar("SELECT VALUE FROM company_attribute WHERE GID = @p0", gid));
        }
            [Fact]
        public void SeaExportBaseInfoListsTheBillsReceivableAndPayableFees()
        {
            var web = WebSession.Admin();
            const string grid = "BaseInfo/OpSeaeBaseInfoGridSource.aspx";
            string bsno = WebSession.Unique("SE"), recv = Guid.NewGuid().ToString(), pay = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, BSDATE) VALUES (@p0, @p0, '2026-02-03')", bsno);
            // Each fee has quantity 1, so its amount equals its unit price, in USD at rate 6.5
            // with FEESTATUS 1, entered by @p5.
            string fee = "INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, FEESTATUS, ENTEROPERATOR, ENTERDATE) "
                + "VALUES (@p0, @p1, @p2, @p3, N'青岛客户', @p4, 1, @p4, 'USD', 6.5, 1, @p5, '2026-02-04')";
            // FEETYPE 1 is the receivable fee of 300 and FEETYPE 2 the payable one of 90, so each
            // feetype filter below must list only its own fee.
            WebSession.Execute(fee, recv, bsno, 1, "海运费", 300m, Admin);
            WebSession.Execute(fee, pay, bsno, 2, "码头费", 90m, Admin);

            string fees = web.Data(grid + "?handle=getfee&feetype=1&cur_page=1&show_page=30&bsno=" + bsno);
            // FEESTATUS 1 is shown as the entry-status text, ahead of the fee name and the
            // customer.
            Assert.StartsWith("{rows:[{id:\"" + recv + "\",data:[\"0\",\"录入状态\",\"海运费\",\"青岛客户\",", fees);
            // Money and the rate come back with four decimal places.
            Assert.Contains("\"300.0000\",\"USD\",\"6.5000\"", fees);
            Assert.DoesNotContain(pay, fees);
            Assert.Contains("{id:\"" + pay + "\",data:[\"0\",\"录入状态\",\"码头费\"", web.Data(grid + "?handle=getfee&feetype=2&cur_page=1&show_page=30&bsno=" + bsno));
            // getfeepage returns the page count: one payable fee at 30 a page gives "1".
            Assert.Equal("1", web.Data(grid + "?handle=getfeepage&feetype=2&show_page=30&bsno=" + bsno));
        }
            [Fact]
        public void CompanyAccountsAreListedRecoveredAndDeleted()
        {
            var web = WebSession.Admin();
            const string grid = "ComBase/CompanysAccountGridSource.aspx";
            // A fresh LINKID ties the account to a link id no other row has, so the list below
            // holds this account alone.
            string link = Guid.NewGuid().ToString(), gid = Guid.NewGuid().ToString(), code = WebSession.Unique("B", 8);
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, CODENAME, CURRENCY, BANKNAME, ACCOUNT, SubjectCode, FINANCESOFTCODE, REMARK) VALUES (@p0, @p1, @p2, 'USD', N'中国银行', '6222', '1002', '01', 'r')", gid, link, code);

            // read=1 lists the accounts of a LINKID as grid XML, one row per account with its
            // cells in the order of the insert's columns.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + gid + "\"><cell>" + code + "</cell><cell>USD</cell><cell>中国银行</cell><cell>6222</cell><cell>1002</cell><cell>01</cell><cell>r</cell></row></rows>",
                web.Data(grid + "?read=1&LINKID=" + link));
            // read=recover returns the account's GID and fields joined by commas, in the same
            // order.
            Assert.Equal(gid + "," + code + ",USD,中国银行,6222,1002,01,r", web.Data(grid + "?read=recover&gid=" + gid));
            Assert.Equal("1", web.Data(grid + "?read=delete&gid=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_bank WHERE GID = @p0", gid)));
            // A call with no read parameter answers -2.
            Assert.Equal("-2", web.Data(grid));
        }
        // an account's remark holding a less-than sign is listed escaped, so the grid's XML still reads
        [Fact]
        public void CompanyAccountsRemarkWithALessThanSignIsListedEscaped()
        {
            var web = WebSession.Admin();
            string link = Guid.NewGuid().ToString(), gid = Guid.NewGuid().ToString();
            // The remark starts with a less-than sign, which would break the XML if written as it
            // is.
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, CODENAME, CURRENCY, BANKNAME, ACCOUNT, SubjectCode, FINANCESOFTCODE, REMARK) VALUES (@p0, @p1, 'B1', 'USD', N'中国银行', '6222', '1002', '01', N'<30天付款')", gid, link);
            Assert.Contains("<cell>&lt;30天付款</cell>", web.Data("ComBase/CompanysAccountGridSource.aspx?read=1&LINKID=" + link));
        }
            /// <summary>
            /// Inserts a sea export bill carrying every field the EDI exports read and returns its
            /// BSNO, which is also its MBLNO; the codes and names here (vessel, voyage, ports,
            /// service, lane, issue type, package counts) are the ones the export checks below
            /// expect.
            /// </summary>
            private static string NewSeaExportForEdi()
        {
            string bsno = WebSession.Unique("EDI");
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, HBLNO, VESSEL, VESSELID, VOYNO, BSDATE, ETD, PORTLOAD, PORTLOADID, PORTDISCHARGE, PORTDISCHARGEID, PLACEDELIVERY, PLACEDELIVERYID, DESTINATION, DESTINATIONID, "
                + "NOBILL, ISSUETYPE, ISSUEDATE, ISSUEPLACEID, BLFRT, PREPARDAT, PAYABLEAT, SERVICE, LANE, CARRIER, CARGOID, DCLASS, DUNNO, TEMPID, TEMPSET, TEMPMAX, TEMPMIN, ORDERNO, ISCONTAINERSOC, SHIPPER, CONSIGNEE, NOTIFYPARTY, DESCRIPTION, MARKS, "
                + "CUSTNO, CONTRACTNO, ISSUEPLACE, KINDPKGS, PKGS, KGS, CBM, REEFERF, REMARK) "
                + "VALUES (@p0, @p0, 'HBL1', 'COSCO ASIA', 'UN9', 'V01', '2026-02-03', '2026-02-10', 'QINGDAO', 'CNTAO', 'HAMBURG', 'DEHAM', 'HAMBURG', 'DEHAM', 'HAMBURG', 'DEHAM', "
                + "'3', 'ORI', '2026-02-10', 'CNTAO', 'PREPAID', 'QINGDAO', 'HAMBURG', 'CY-CY', 'EUR', 'COSCO', 'S', '', '', '', '', '', '', 'ORD1', 0, 'SHIPPER CO', 'CONSIGNEE CO', 'NOTIFY CO', 'TOYS', 'N/M', "
                + "'CN1', 'SC1', 'QINGDAO', '7', 10, 1000, 5, '', '')", bsno);
            return bsno;
        }

        [Fact]
        public void NpsesaExportWritesTheBookingsEdiFileAndKeepsTheCodes()
        {
            var web = WebSession.Admin();
            // ishbl=0 exports the booking under the master bill.
            string bsno = NewSeaExportForEdi(), url = "EDI/NpsesaEDIExport.aspx?ids=" + bsno + "&ishbl=0";
            string page = web.Get(url);
            // hdExport set to "1" makes the page write the file; the sender, receiver and
            // issue-party codes and the file function 9 go into the header and party records.
            string edi = web.PostBack(url, page, "", Fields("hdExport", "1", "tbSENDERCODE", "SND", "tbRECEIVERCODE", "RCV", "tbISSUEPARTYCODE", "ISS", "rblFILEFUNCTION", "9", "rblTYPE", "1"));
            // Record 00 opens the file with the message type, the function 9 and the sender and
            // receiver codes.
            Assert.StartsWith("00:IFTMBF:BOOKING:9:SND:RCV:", edi);
            // Record 10 carries the vessel code, name and voyage, carrier and lane; record 12
            // carries the port codes with their names.
            Assert.Contains(":CNTAO:DEHAM:2.0'\r\n10:UN9:COSCO ASIA:V01::COSCO::EUR'\r\n12:CNTAO:QINGDAO:DEHAM:HAMBURG:", edi);
            // Record 14 carries the issue party, the bill number and the service CY-CY.
            Assert.Contains("14:ISS::B:" + bsno + "::::CY-CY:", edi);
            Assert.Contains("20::SHIPPER CO:", edi);
            // Record 71 carries the issue type, issue place code, the issue date without
            // separators, the number of bills 3 and the prepaid-at and payable-at places; record
            // 99 closes the file. TrimEnd drops the final line break.
            Assert.EndsWith("71:ORI:CNTAO:20260210:3:QINGDAO:HAMBURG'\r\n99:12'", edi.TrimEnd());
            // the codes entered are offered again next time
            Assert.Contains("value=\"RCV\"", web.Get(url));
        }

        // a shipper of two lines, the first 68 characters long, so that the line break ends the first 70 characters
        [Fact]
        public void NpsesaExportWrapsAShipperWhoseLineBreakEndsTheFirstElement()
        {
            var web = WebSession.Admin();
            string bsno = NewSeaExportForEdi(), url = "EDI/NpsesaEDIExport.aspx?ids=" + bsno + "&ishbl=0";
            // The first line is 68 characters long; with the CR LF that follows it the first 70
            // characters end exactly on the line break.
            const string First = "QINGDAO OCEANS SHIPPING INTERNATIONAL FREIGHT FORWARDING COMPANY LTD";
            WebSession.Execute("UPDATE op_seae SET SHIPPER = @p1 WHERE BSNO = @p0", bsno, First + "\r\nNO.1 ROAD QINGDAO");
            string edi = web.PostBack(url, web.Get(url), "", Fields("hdExport", "1", "tbSENDERCODE", "SND", "tbRECEIVERCODE", "RCV", "tbISSUEPARTYCODE", "ISS", "rblFILEFUNCTION", "9", "rblTYPE", "1"));
            // The first line must come out whole and followed by the separator, with nothing from
            // the second line joined to it.
            Assert.Contains("20::" + First + ":", edi);
            Assert.Contains("NO.1 ROAD QINGDAO:", edi);
        }
            [Fact]
        public void InttraExportWritesTheBookingsEdifactMessage()
        {
            var web = WebSession.Admin();
            string bsno = NewSeaExportForEdi(), url = "EDI/INTTRAEDIExport.aspx?ids=" + bsno;
            string page = web.Get(url);
            // The Edit fields fill the sender, the forwarder's name, the receiver and contact
            // details; RadioGroup3 9 is the message function.
            string edi = web.PostBack(url, page, "", Fields("hdExport", "1", "Edit1", "SND", "Edit2", "FWD NAME", "Edit3", "INTTRA", "Edit5", "123", "Edit6", "a@b.c", "Edit7", "LI", "RadioGroup3", "9", "RadioGroup1", "0"));
            // The interchange header carries the sender code with "SO" appended and INTTRA as
            // receiver, both with qualifier ZZZ.
            Assert.StartsWith("UNB+UNOC:2+SNDSO:ZZZ+INTTRA:ZZZ+", edi);
            // The message is IFTMIN D 99B with reference CN1; the BGM document number is the bill
            // number followed by "SO", with function 9.
            Assert.Contains("UNH+CN1+IFTMIN:D:99B:UN'\r\nBGM+335+" + bsno + "SO+9'\r\n", edi);
            // The gross weight 1000 (from KGS) and the package count 10 (from PKGS) are written as
            // CNT segments.
            Assert.Contains("CNT+7:1000.0000:KGM'\r\nCNT+11:10'\r\n", edi);
            // TDT carries the voyage V01 and the vessel name.
            Assert.Contains("TDT+20+V01+1+++++:::COSCO ASIA'\r\n", edi);
            Assert.Contains("NAD+CZ+++SHIPPER CO'\r\nNAD+CN+++CONSIGNEE CO'\r\n", edi);
            // The forwarder's name in the NAD FW segment comes from Edit2.
            Assert.Contains("NAD+FW+SAMPLEFWD:160:86++FWD NAME'\r\n", edi);
            // UNT counts the 37 segments of the message and UNZ the one message of the
            // interchange.
            Assert.EndsWith("UNT+37+CN1'\r\nUNZ+1+CN1'", edi.TrimEnd());
        }
        // the FTP settings are offered again at the next export, and the web serves the file that keeps them to no one
        [Fact]
        public void InttraExportKeepsTheFtpPasswordFromTheWeb()
        {
            var web = WebSession.Admin();
            // The password is unique to this run, so finding it in a reply can only come from this
            // post.
            string url = "EDI/INTTRAEDIExport.aspx?ids=" + NewSeaExportForEdi(), password = WebSession.Unique("pw");
            web.PostBack(url, web.Get(url), "", Fields("hdExport", "1", "Edit1", "SND", "Edit2", "FWD NAME", "Edit3", "INTTRA", "Edit5", "123", "Edit6", "a@b.c", "Edit7", "LI", "RadioGroup3", "9", "RadioGroup1", "0",
                "tbAddr", "ftp.example", "tbName", "user1", "tbPassword", password));
            // The next export form offers the saved password again.
            Assert.Contains("value=\"" + password + "\"", web.Get(url));
            // A session that never signed in asks for the settings file directly and must not
            // receive the password.
            Assert.DoesNotContain(password, new WebSession().Get("EDI/xml/INTTRA.xml"));
        }
        // two bookings of one voyage: each message closes with its own UNT (its UNH to UNT) and UNZ
        [Fact]
        public void InttraExportClosesEachBookingsMessage()
        {
            var web = WebSession.Admin();
            // Two bill numbers separated by a comma export two bookings in one run.
            string url = "EDI/INTTRAEDIExport.aspx?ids=" + NewSeaExportForEdi() + "," + NewSeaExportForEdi();
            string edi = web.PostBack(url, web.Get(url), "", Fields("hdExport", "1", "Edit1", "SND", "Edit2", "FWD NAME", "Edit3", "INTTRA", "Edit5", "123", "Edit6", "a@b.c", "Edit7", "LI", "RadioGroup3", "9", "RadioGroup1", "0"));
            // Each message has its own UNT counting its own 37 segments and its own UNZ, so the
            // pair appears twice.
            Assert.Equal(2, Regex.Matches(edi, "UNT\\+37\\+CN1'\r\nUNZ\\+1\\+CN1'").Count);
        }
            [Fact]
        public void GridEditSavesTheUsersColumnsAsTheGridsScript()
        {
            var web = WebSession.Admin();
            // handle usergrid edits the signed-in user's copy of the groupc template.
            string url = "UserSettings/GridEdit.aspx?handle=usergrid&templatename=groupc", title = WebSession.Unique("T");
            string page = web.Get(url);
            // The page loads the template's grid script, and in this mode it has no new button.
            Assert.Contains("UserGridSource/TemplategroupcGrid.js", page);
            Assert.DoesNotContain("id=\"btn_new\"", page);
            // Three columns: mblno under this run's title, the gid key column (pk 1) and an
            // editable vessel column aligned right.
            string cache = "[{\"title\":\"" + title + "\",\"name\":\"mblno\",\"index\":\"0\",\"type\":\"ro\",\"width\":\"120\",\"sort\":\"str\",\"remark\":\"\",\"gtype\":\"ro\",\"align\":\"left\",\"pk\":\"0\",\"close\":\"0\"},"
                + "{\"title\":\"GID\",\"name\":\"gid\",\"index\":\"1\",\"type\":\"ro\",\"width\":\"0\",\"sort\":\"str\",\"remark\":\"\",\"gtype\":\"ro\",\"align\":\"left\",\"pk\":\"1\",\"close\":\"0\"},"
                + "{\"title\":\"VESSEL\",\"name\":\"vessel\",\"index\":\"2\",\"type\":\"ed\",\"width\":\"80\",\"sort\":\"str\",\"remark\":\"\",\"gtype\":\"ed\",\"align\":\"right\",\"pk\":\"0\",\"close\":\"0\"}]";
            // The saved script is served under the user's GID, "grid" and the template name; its
            // arrays list the titles, widths, alignments, sort names and types of the two non-key
            // columns in index order.
            web.PostBack(url, page, "btn_save", Fields("h_gridcache", cache));
            // the key column stays out of the user's grid
            Assert.Equal("var newHeaderArgs = new Array(\"" + title + "\",\"VESSEL\");var newWidthArgs = new Array(\"120\",\"80\");var newColAlignArgs = new Array(\"left\",\"right\");"
                + "var newColSortArgs = new Array(\"mblno\",\"vessel\");var newColTypeArgs = new Array(\"ro\",\"ed\");",
                web.Get("UserSettings/UserGridSource/" + Admin + "gridgroupc.js"));
        }
        [Fact]
        public void RepairPageRestoresGoodsModelsSavedAsUnicodeEscapes()
        {
            const string url = "Temp/SetUpdateWmsRateFEESCALE.aspx";
            var web = FromMenu(url);
            string tag = WebSession.Unique("M"), stockIn = Guid.NewGuid().ToString(), stockOut = Guid.NewGuid().ToString();
            // The model is stored as literal backslash-u escapes followed by the run's tag, as in
            // a value that was saved escaped.
            WebSession.Execute("INSERT INTO wms_in (GID, GOODSMODEL) VALUES (@p0, @p1)", stockIn, "\\u578b\\u53f7" + tag);
            WebSession.Execute("INSERT INTO wms_out_detail (GID, GOODSMODEL) VALUES (@p0, @p1)", stockOut, "\\u89c4\\u683c" + tag);
            string page = web.Get(url);
            Assert.Contains("value=\"还原型号\"", page);
            // The button is posted by its own name and caption; the reply shows the success alert.
            Assert.Contains("alert('操作成功！')", web.PostBack(url, page, "", Fields("Button2", "还原型号")));
            // Both the stock-in model and the stock-out detail model come back as the characters
            // their escapes stand for, with the tag kept.
            Assert.Equal("型号" + tag, Convert.ToString(WebSession.Scalar("SELECT GOODSMODEL FROM wms_in WHERE GID=@p0", stockIn)));
            Assert.Equal("规格" + tag, Convert.ToString(WebSession.Scalar("SELECT GOODSMODEL FROM wms_out_detail WHERE GID=@p0", stockOut)));
        }
        [Fact]
        public void RejectedBillGoesBackToTheStartOfItsFlowAndItsAuditIsLoggedAsRejected()
        {
            var web = WebSession.Admin();
            // The same two-group loan flow as in BillMovesThroughTheStepsOfItsFlow: the admin
            // audits group 1 and a new user group 2.
            int type = new Random().Next(1000, 1000000000); string flow = Guid.NewGuid().ToString(), bill = Guid.NewGuid().ToString(), second = NewUser("财务");
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'JieKuanAudit'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'JieKuanAudit', N'借款审核', @p1)", Guid.NewGuid().ToString(), type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'借款', N'借款流程', @p1, 1)", flow, type);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's1', 1, 1, @p1, '2', 0, @p2, N'部门', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), Admin, flow);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's2', 2, 2, @p1, '0', 1, @p2, N'财务', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), second, flow);
            string list = "[{\"GID\":\"" + bill + "\",\"JKTYPE\":\"1\"}]";
            Assert.Contains("提交审核成功", web.Post("OA/Jiekuan2/SubmitAuditNew", Fields("JieKuan2List", list)));
            // After submit and the admin's audit the bill waits on group 2.
            Assert.Contains("审核成功", web.Post("OA/Jiekuan2/Audit", Fields("JieKuan2List", list)));

            // the department's auditor takes it back: the bill starts its flow again (the loan's reject
            // passes the workflow no reason, so an empty one is added to its reasons)
            string reason = WebSession.Unique("金额不符");
            // The reason is posted under the field name reasean, as the controller reads it.
            string back = web.Post("OA/Jiekuan2/AuditBack", Fields("JieKuan2List", list, "reasean", reason));
            // The reply is passed as the message so a failing run shows what the controller
            // answered.
            Assert.True(back.Contains("驳回提交成功"), back);
            // currentid 0 and FINISHED 0 put the bill back before its first group, and the reason
            // column holds just ";".
            Assert.Equal("0,0,;", WebSession.Scalar("SELECT CAST(currentid AS varchar(9)) + ',' + CAST(FINISHED AS varchar(9)) + ',' + reason FROM workflow_using WHERE BSNO = @p0", bill));
            // Exactly two of the bill's audit rows are flagged deleted, with the admin as auditor
            // and deletestep '1'.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_do WHERE billno = @p0 AND isdelete = 1 AND auditor = @p1 AND deletestep = '1'", bill, Admin)));
            // No row of the bill is left with ISDELETE unset.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_do WHERE billno = @p0 AND isdelete IS NULL", bill)));
        }
        [Fact]
        public void LoanAuditedByAUserWhoIsNoAuditorOfItsFlowIsNotReportedDone()
        {
            var web = WebSession.Admin();
            int type = new Random().Next(1000, 1000000000); string flow = Guid.NewGuid().ToString(), bill = Guid.NewGuid().ToString(), second = NewUser("财务");
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'JieKuanAudit'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'JieKuanAudit', N'借款审核', @p1)", Guid.NewGuid().ToString(), type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'借款', N'借款流程', @p1, 1)", flow, type);
            // The only step is group 1, audited by the new user and also the last, so the admin is
            // no auditor of this flow.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's1', 1, 1, @p1, '0', 1, @p2, N'财务', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), second, flow);
            string list = "[{\"GID\":\"" + bill + "\",\"JKTYPE\":\"1\"}]";
            web.Post("OA/Jiekuan2/SubmitAuditNew", Fields("JieKuan2List", list));
            // The admin's audit gets the audit-error message rather than a success.
            Assert.Contains("审核错误", web.Post("OA/Jiekuan2/Audit", Fields("JieKuan2List", list)));
        }
        [Fact]
        public void UserAuthorityGrantsTheChosenActionThenTakesAllBack()
        {
            const string page = "Authority/UserAuthority.aspx", module = "T0000000-0000-0000-0000-000000000002";
            var web = FromMenu(page);
            // Choosing the user in ListBox1 posts the page back, and the reply is the form filled
            // for that user.
            string user = NewUser("授权员"), form = web.PostBack(page, web.Get(page), "ListBox1", Fields("ListBox1", user));
            // The image button ibEnter is clicked by posting its .x and .y coordinates; the helper
            // returns how many user_action rows the user then has.
            Func<string, int> submit = f => { web.PostBack(page, f, "", Fields("ListBox1", user, "ibEnter.x", "5", "ibEnter.y", "5")); return Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_action WHERE USERID = @p0", user)); };
            // Button2 moves the chosen module from ListBox2 into ListBox3, the granted list.
            form = web.PostBack(page, form, "Button2", Fields("ListBox1", user, "ListBox2", module));
            // The singleline regex takes just the ListBox3 select element, so the option must be
            // in the granted list and not elsewhere.
            Assert.Contains("<option value=\"" + module + "\">", Regex.Match(form, "<select name=\"ListBox3\".*?</select>", RegexOptions.Singleline).Value);
            Assert.Equal(1, submit(form));
            // The user is chosen again on a fresh page, then Button3 clears the whole granted
            // list.
            form = web.PostBack(page, web.PostBack(page, web.Get(page), "ListBox1", Fields("ListBox1", user)), "Button3", Fields("ListBox1", user));
            Assert.DoesNotContain("<option", Regex.Match(form, "<select name=\"ListBox3\".*?</select>", RegexOptions.Singleline).Value);
            // Submitting an empty granted list leaves the user with no actions.
            Assert.Equal(0, submit(form));
        }
        [Fact]
        public void FeeAuditMessagesGoToTheAuditorsStillToAuditAndBackToTheApplicantOnRejection()
        {
            var web = WebSession.Admin();
            string company = Convert.ToString(WebSession.Scalar("SELECT GID FROM company WHERE CODENAME = 'DEMO'"));
            // The demo company's fee flow (type 1) is reused when there is one; ISNULL treats a
            // missing COMPANYID as an empty string.
            string flow = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM workflow WHERE TYPE = 1 AND ISNULL(COMPANYID, '') = @p0", company));
            // With no such flow, one is written as the company's default, and flow takes its new
            // GID inside the call.
            if (flow == "") WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, COMPANYID, ISDEFAULT) VALUES (@p0, N'费用审核', N'费用审核', 1, @p1, 1)", flow = Guid.NewGuid().ToString(), company);
            string bill = Guid.NewGuid().ToString(), applicant = NewUser("申请人"), mbl = WebSession.Unique("MBL");
            // One pending step row per auditor; @p5 is ISFINISH, so the admin's row below is still
            // to audit and the other user's is done.
            string step = "INSERT INTO workflow_do (GID, WORKFLOWID, BILLNO, AUDITOR, APPLICANT, ISFINISH, ISDELETE, ISALLFINISH, STEPNO) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 0, 0, 1)";
            WebSession.Execute(step, Guid.NewGuid().ToString(), flow, bill, Admin, applicant, 0);
            WebSession.Execute(step, Guid.NewGuid().ToString(), flow, bill, NewUser("已审"), applicant, 1);
            // Counts the messages to one receiver that mention this run's MBL number.
            Func<string, int> sent = receiver => Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_message WHERE RECEIVER = @p0 AND MESSAGECONTENT LIKE @p1", receiver, "%" + mbl + "%"));
            // Type 1 posts the fee-audit message for a sea export bill.
            web.Data("Message/MessageService.aspx?handle=postmessage&type=1&oplb=op_Seae&billno=" + bill + "&mblno=" + mbl);
            // Only the auditor still to audit, the admin, gets the message; the one who already
            // audited gets none.
            Assert.Equal(1, sent(Admin));
            Assert.Contains("主提单号为：" + mbl + " 的[海运出口应收应付费用审核]", Convert.ToString(WebSession.Scalar("SELECT MESSAGECONTENT FROM sys_message WHERE RECEIVER = @p0 AND MESSAGECONTENT LIKE @p1", Admin, "%" + mbl + "%")));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_message WHERE MESSAGECONTENT LIKE @p0 AND RECEIVER <> @p1", "%" + mbl + "%", Admin)));
            string msg = Convert.ToString(WebSession.Scalar("SELECT GID FROM sys_message WHERE RECEIVER = @p0 AND MESSAGECONTENT LIKE @p1", Admin, "%" + mbl + "%"));
            // markread sets ISREAD on the message.
            Assert.Equal("1", web.Data("Message/MessageService.aspx?handle=markread&id=" + msg));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISREAD FROM sys_message WHERE GID = @p0", msg)));
            // Type 8 is the rejection; it goes to the applicant of the bill's audit rows.
            web.Data("Message/MessageService.aspx?handle=postmessage&type=8&oplb=op_Seae&billno=" + bill);
            // The applicant is new, so its first message is the rejection, which names the fee
            // audit.
            Assert.Contains("驳回 [海运出口应收应付费用审核]", Convert.ToString(WebSession.Scalar("SELECT TOP 1 MESSAGECONTENT FROM sys_message WHERE RECEIVER = @p0", applicant)));
        }
        [Fact]
        public void AnnouncementIsCopiedInFullUnderANewDescription()
        {
            var web = FromMenu("Message/SysAnnounceList.aspx");
            string text = WebSession.Unique("原告"), copyText = WebSession.Unique("副本"), add = "Message/SysAnnounceInfo.aspx?handle=add", form = web.Get(add);
            // As on the add form above, the new GID is read from hdGid, and the edit address is
            // built from it.
            string gid = Regex.Match(form, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value, edit = "Message/SysAnnounceInfo.aspx?handle=edit&id=" + gid;
            web.PostBack(add, form, "", Fields("hdEnter", "1", "rblTYPE", "2", "tbDESCRIPTION", text, "tbANNOUNCECONTENT", "停电通知", "tbBEGINTIME", "2026-01-01", "tbENDTIME", "2099-12-31"));
            // Clicking ibFullAdd turns the open form into a copy, its hdHandle now addfull.
            string copy = web.PostBack(edit, web.Get(edit), "", Fields("ibFullAdd.x", "1", "ibFullAdd.y", "1"));
            Assert.Contains("id=\"hdHandle\" type=\"hidden\" value=\"addfull\"", copy);
            // Only the new description is posted on the copy form; the rest of the copy comes from
            // the original.
            web.PostBack(edit, copy, "", Fields("hdEnter", "1", "tbDESCRIPTION", copyText));
            // The copy has another GID, the original's content and its TYPE 2.
            Assert.Equal("停电通知", WebSession.Scalar("SELECT ANNOUNCECONTENT FROM sys_announce WHERE DESCRIPTION = @p0 AND GID <> @p1 AND TYPE = 2", copyText, gid));
            // The original keeps its description.
            Assert.Equal(text, WebSession.Scalar("SELECT DESCRIPTION FROM sys_announce WHERE GID = @p0", gid));
        }
        [Fact]
        public void ModuleManagementFindsAUserGivesAndTakesBackItsModulesOnce()
        {
            var web = FromMenu("Modules/ModuleManagement.aspx");
            const string grid = "Modules/ModuleGridSource.aspx?handle=", root = "M0000000-0000-0000-0000-000000000001", module = "M0000000-0000-0000-0000-000000000002";
            // pick selects this user and, with a module GID appended, the module to add or remove.
            string name = WebSession.Unique("模块员"), user = NewUser(name), pick = "&seluser=" + user + "&selmod=";
            // Searching by the unique show name finds exactly this user.
            Assert.Equal("{\"users\":[{\"gid\":\"" + user + "\",\"showname\":\"" + name + "\"}]}", web.Data(grid + "checkuser&searchuser=" + Uri.EscapeDataString(name)));
            Assert.Contains("\"deptname\":\"操作部\"", web.Data(grid + "checkdept&searchdept=" + Uri.EscapeDataString("操作")));
            // The module search matches the description and returns the module's GID and name.
            Assert.Contains("{\"gid\":\"" + module + "\",\"modname\":\"ModuleManage\"}", web.Data(grid + "checkmod&searchmod=" + Uri.EscapeDataString("模块管理")));
            // A user with no modules gets a tree holding only its root node.
            Assert.Equal("{id:0}", web.Data(grid + "modusertree&seluser=" + user));
            // each module's actions are given once (-2 the second time) and show in the user's tree under its root
            Assert.Equal("1", web.Data(grid + "addmod" + pick + root));
            Assert.Equal("1", web.Data(grid + "addmod" + pick + module));
            // Adding the same module again answers -2 and adds nothing.
            Assert.Equal("-2", web.Data(grid + "addmod" + pick + module));
            // The user's tree now starts with the root module and its items.
            Assert.StartsWith("{id:0,item:[{id:\"" + root + "\",text:\"系统管理\",item:[", web.Data(grid + "modusertree&seluser=" + user));
            Assert.Contains(module, web.Data(grid + "modusertree&seluser=" + user));
            Assert.Equal("1", web.Data(grid + "validusermod&id=" + module));
            Assert.Equal("1", web.Data(grid + "removemod" + pick + module));
            // Removing it a second time answers -2.
            Assert.Equal("-2", web.Data(grid + "removemod" + pick + module));
            // The root given first still leaves exactly one user_action row for the user.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_action WHERE USERID = @p0", user)));
        }
    }
}
