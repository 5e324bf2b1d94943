using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// Group I (issue 22): the MvcShipping codes, reports, customer quotations and system screens,
    /// each opened from the menu and run through its data actions.
    /// </summary>
    public class GroupITests
    {
        const string Ok = "\"Success\": true";

        [Fact]
        public void AnnouncementIsIssuedListedWhileCurrentLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsAnnounce");
            string gid = Guid.NewGuid().ToString(), title = WebSession.Unique("AN");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"NAME\":\"" + title
                + "\",\"DESCRIPTION\":\"" + title + "\",\"ANNOUNCECONTENT\":\"停电通知\",\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2099-12-31\",\"TYPE\":1,\"ISISSUE\":true}"));
            string list = job.Call("GetDataList", "condition", "DESCRIPTION='" + title + "'", "sort", "");
            Assert.Contains("停电通知", list);
            Assert.Contains("内部公告", list);
            Assert.Contains("\"CREATEUSERREF\": \"", list);
            Assert.Contains(title, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_announce WHERE GID=@p0", gid)));
        }

        [Fact]
        public void FtpSettingIsSavedForTheCompanyListedChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeFtpSet");
            string gid = Guid.NewGuid().ToString(), edi = WebSession.Unique("FTP");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"EDINAME\":\"" + edi + "\",\"SERVERIP\":\"10.0.0.1\",\"FOLDERNAME\":\"in\",\"USERNAME\":\"u\"}"));
            Assert.Contains("10.0.0.1", job.Call("GetDataList", "condition", "EDINAME='" + edi + "'", "sort", ""));
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\",\"EDINAME\":\"" + edi + "\",\"SERVERIP\":\"10.0.0.2\",\"FOLDERNAME\":\"in\",\"USERNAME\":\"u\"}"));
            Assert.Contains("10.0.0.2", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "EDINAME='" + edi + "'", "sort", ""));
        }

        [Fact]
        public void YardLoginIsSavedListedWithItsCompanyAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeYardDataSet");
            string gid = Guid.NewGuid().ToString(), login = WebSession.Unique("YD");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"YARDCODE\":\"1\",\"YARD\":\"外高桥堆场\",\"LOGINNAME\":\"" + login + "\",\"PASSWORD\":\"p\"}"));
            Assert.Contains("外高桥堆场", job.Call("GetDataList", "condition", "LOGINNAME='" + login + "'", "sort", ""));
            Assert.Equal("DEMO", Convert.ToString(WebSession.Scalar("SELECT c.CODENAME FROM code_yarddata_set y JOIN company c ON c.GID=y.COMPANYID WHERE y.GID=@p0", gid)));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "LOGINNAME='" + login + "'", "sort", ""));
        }

        [Fact]
        public void OpDefaultIsSavedWithItsTypedValueListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeOpDef");
            Assert.Contains("\"MBLNO\"", job.Call("GetFieldList", "optable", "op_seae").ToUpperInvariant());
            string gid = Guid.NewGuid().ToString(), remark = WebSession.Unique("OD");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSTYPE\":\"1\",\"FIELDNAME\":\"ISSUEPLACE\",\"FIELDTYPE\":\"STR\",\"DEFVALUESTR\":\"SHANGHAI\",\"REMARKS\":\"" + remark + "\"}"));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "REMARKS='" + remark + "'");
            Assert.Contains("\"DEFVALUE\": \"SHANGHAI\"", list);
            Assert.Contains(Ok, job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "REMARKS='" + remark + "'"));
        }

        [Fact]
        public void MustFieldIsSavedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeOpMustField");
            string gid = Guid.NewGuid().ToString(), field = WebSession.Unique("F");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSTYPE\":\"1\",\"FIELDNAME\":\"" + field + "\",\"ISMUST\":true,\"ISCOLOR\":false}"));
            Assert.Contains(field, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "FIELDNAME='" + field + "'"));
        }
    }
}
