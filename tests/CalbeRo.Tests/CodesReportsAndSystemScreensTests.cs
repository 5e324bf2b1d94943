/*
 * Drives the MvcShipping code, report, quotation and system screens end to end through their
 * controller actions. It checks the JSON they return and, where a screen shows too little, the
 * database rows behind it. Most tests build their rows through the screens' own Save actions, read
 * them back through list and single-record actions, and delete them, keying each row on a name
 * from WebSession.Unique or a new GUID. The report tests share four helpers: BillWithFees, Fee,
 * Settle and BillOfClientOnTerms post bills, fees and settlements through the bill, fee and
 * settlement screens. Flat lets the regex assertions match across pretty-printed JSON. Tests that
 * change a user's visible range put it back in finally blocks.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// The MvcShipping codes, reports, customer quotations and system screens,
    /// each opened from the menu and run through its data actions.
    /// </summary>
    public class CodesReportsAndSystemScreensTests
    {
        /// <summary>
        /// Ok is the fragment each successful save or delete response is searched for. It includes
        /// the space after the colon, so it matches only the pretty-printed JSON these actions
        /// return. User is the id sent wherever an action wants a user: auditor, fee enterer,
        /// settlement user and INPUTBY. The list tests show it resolved to the name 管理员.
        /// </summary>
        const string Ok = "\"Success\": true", User = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Saves an issued TYPE 1 announcement whose period runs from long past to far ahead, lists
        /// it by its DESCRIPTION, loads it for editing and deletes it. The delete is confirmed in
        /// sys_announce itself.
        /// </summary>
        [Fact]
        public void AnnouncementIsIssuedListedWhileCurrentLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsAnnounce");
            // title is used as both NAME and DESCRIPTION. The list is filtered on DESCRIPTION and
            // GetData on the GID chosen here, so neither lookup depends on a key the server
            // generates.
            string gid = Guid.NewGuid().ToString(), title = WebSession.Unique("AN");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"NAME\":\"" + title
                + "\",\"DESCRIPTION\":\"" + title + "\",\"ANNOUNCECONTENT\":\"停电通知\",\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2099-12-31\",\"TYPE\":1,\"ISISSUE\":true}"));
            string list = job.Call("GetDataList", "condition", "DESCRIPTION='" + title + "'", "sort", "");
            Assert.Contains("停电通知", list);
            // 内部公告 is the label the list gives TYPE 1. The later announcement test expects 外部公告
            // for TYPE 2, so the two together pin the mapping of both types.
            Assert.Contains("内部公告", list);
            // Only the opening of CREATEUSERREF is checked. This proves the creator column is
            // joined without fixing the name it resolves to.
            Assert.Contains("\"CREATEUSERREF\": \"", list);
            Assert.Contains(title, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // The delete is confirmed with a count on the table rather than with the list. The
            // list shows only issued, current announcements, so it could leave out a row that
            // still exists.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_announce WHERE GID=@p0", gid)));
        }

        /// <summary>
        /// An FTP row is added without CORPID, then edited with CORPID and a changed SERVERIP.
        /// Reading the new address back through GetData by the same GID shows that the edit
        /// overwrote the row.
        /// </summary>
        [Fact]
        public void FtpSettingIsSavedForTheCompanyListedChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeFtpSet");
            string gid = Guid.NewGuid().ToString(), edi = WebSession.Unique("FTP");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"EDINAME\":\"" + edi + "\",\"SERVERIP\":\"10.0.0.1\",\"FOLDERNAME\":\"in\",\"USERNAME\":\"u\"}"));
            Assert.Contains("10.0.0.1", job.Call("GetDataList", "condition", "EDINAME='" + edi + "'", "sort", ""));
            // The edit resends every field together with the changed SERVERIP and a CORPID, under
            // the GID the test chose for the add.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\",\"EDINAME\":\"" + edi + "\",\"SERVERIP\":\"10.0.0.2\",\"FOLDERNAME\":\"in\",\"USERNAME\":\"u\"}"));
            Assert.Contains("10.0.0.2", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // After Delete, the list filtered on this test's EDINAME must no longer mention the
            // GID.
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "EDINAME='" + edi + "'", "sort", ""));
        }

        /// <summary>
        /// A yard login is saved without any COMPANYID, listed by its LOGINNAME and deleted.
        /// </summary>
        [Fact]
        public void YardLoginIsSavedListedWithItsCompanyAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeYardDataSet");
            string gid = Guid.NewGuid().ToString(), login = WebSession.Unique("YD");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"YARDCODE\":\"1\",\"YARD\":\"外高桥堆场\",\"LOGINNAME\":\"" + login + "\",\"PASSWORD\":\"p\"}"));
            Assert.Contains("外高桥堆场", job.Call("GetDataList", "condition", "LOGINNAME='" + login + "'", "sort", ""));
            // The join through COMPANYID must reach the company whose CODENAME is DEMO, the code
            // Settle logs in with. So Save is expected to fill in the company from the session
            // when the form omits it.
            Assert.Equal("DEMO", Convert.ToString(WebSession.Scalar("SELECT c.CODENAME FROM code_yarddata_set y JOIN company c ON c.GID=y.COMPANYID WHERE y.GID=@p0", gid)));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "LOGINNAME='" + login + "'", "sort", ""));
        }

        /// <summary>
        /// Operation defaults: a STR-typed default entered as DEFVALUESTR must come back as
        /// DEFVALUE. A row of another company must stay out of the list even when the condition
        /// names it.
        /// </summary>
        [Fact]
        public void OpDefaultIsSavedWithItsTypedValueListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeOpDef");
            // Upper-casing the response lets MBLNO match whatever case GetFieldList uses for
            // op_seae's field names.
            Assert.Contains("\"MBLNO\"", job.Call("GetFieldList", "optable", "op_seae").ToUpperInvariant());
            string gid = Guid.NewGuid().ToString(), remark = WebSession.Unique("OD");
            // FIELDTYPE STR with DEFVALUESTR set is the typed input. The list assertion below
            // reads the value under DEFVALUE.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSTYPE\":\"1\",\"FIELDNAME\":\"ISSUEPLACE\",\"FIELDTYPE\":\"STR\",\"DEFVALUESTR\":\"SHANGHAI\",\"REMARKS\":\"" + remark + "\"}"));
            // This screen's list takes start and limit paging as well as sort and condition.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "REMARKS='" + remark + "'");
            Assert.Contains(remark, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"DEFVALUE\": \"SHANGHAI\"", list);
            string other = Guid.NewGuid().ToString(), otherRemark = WebSession.Unique("OD");
            // The foreign row reuses its own new GID as CORPID, since both are @p0. Its company is
            // therefore a fresh GUID rather than the session's company.
            WebSession.Execute("INSERT INTO CODE_OPDEF (GID, BSTYPE, FIELDNAME, FIELDTYPE, DEFVALUE, CORPID, REMARKS) VALUES (@p0, 1, 'ISSUEPLACE', 'STR', 'QINGDAO', @p0, @p1)", other, otherRemark);
            // The OR condition matches both rows by REMARKS. Only the screen's own company filter
            // can keep the foreign row out, and that is what the assert checks.
            Assert.DoesNotContain(other, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "REMARKS='" + otherRemark + "' or REMARKS='" + remark + "'"));
            // The foreign row is removed with SQL because, as just shown, the screen does not list
            // it.
            WebSession.Execute("DELETE FROM CODE_OPDEF WHERE GID=@p0", other);
            // Delete on this screen takes a JSON array of rows, unlike the single-object Delete of
            // most screens here.
            Assert.Contains(Ok, job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "REMARKS='" + remark + "'"));
        }

        /// <summary>
        /// Must-fill fields follow the OpDef pattern. A row is saved through the screen and a
        /// second is inserted with CORPID equal to its own GID. An OR condition that names both
        /// must still list only the first.
        /// </summary>
        [Fact]
        public void MustFieldIsSavedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeOpMustField");
            string gid = Guid.NewGuid().ToString(), field = WebSession.Unique("F");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSTYPE\":\"1\",\"FIELDNAME\":\"" + field + "\",\"ISMUST\":true,\"ISCOLOR\":false}"));
            Assert.Contains(field, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            string other = Guid.NewGuid().ToString(), otherField = WebSession.Unique("F");
            WebSession.Execute("INSERT INTO code_opmustfield (GID, BSTYPE, FIELDNAME, CORPID, ISMUST, ISCOLOR) VALUES (@p0, 1, @p1, @p0, 1, 0)", other, otherField);
            Assert.DoesNotContain(other, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "FIELDNAME='" + otherField + "' or FIELDNAME='" + field + "'"));
            WebSession.Execute("DELETE FROM code_opmustfield WHERE GID=@p0", other);
            Assert.Contains(Ok, job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "FIELDNAME='" + field + "'"));
        }

        /// <summary>
        /// An operation status type is saved with its steps sent out of order, and GetBodyList must
        /// return them ordered by SerialNo.
        /// </summary>
        [Fact]
        public void OpStatusTypeIsSavedWithItsStepsInOrderAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeOpStatus");
            // optype keys the header, the list, the steps and the Delete.
            string gid = Guid.NewGuid().ToString(), optype = WebSession.Unique("T", 8);
            // The body sends SerialNo 2 (已对账) before SerialNo 1 (未对账). A correct order in the
            // response can therefore come only from sorting, not from insertion order.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"OPTYPE\":\"" + optype + "\",\"STTYPE\":\"2\",\"DESCRIPTION\":\"对账\"}",
                "body", "[{\"SerialNo\":2,\"OPSTATUS\":\"已对账\"},{\"SerialNo\":1,\"OPSTATUS\":\"未对账\"}]"));
            // STTYPE 2 is listed under the label 费用状态. This list action is called without a sort
            // argument.
            Assert.Contains("费用状态", job.Call("GetDataList", "condition", "OPTYPE='" + optype + "'"));
            Assert.Contains("对账", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            string body = job.Call("GetBodyList", "condition", "OPTYPE='" + optype + "'");
            // 未对账 has SerialNo 1 and must sit at a lower offset in the body JSON than 已对账 with
            // SerialNo 2.
            Assert.True(body.IndexOf("未对账") < body.IndexOf("已对账"));
            // Delete receives OPTYPE beside GID, because OPTYPE is the key the steps are looked up
            // by.
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\",\"OPTYPE\":\"" + optype + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "OPTYPE='" + optype + "'"));
        }

        /// <summary>
        /// CRM keywords are kept per KEYTYPE. Save takes the grid of one type and passes the type
        /// itself as condition rather than a SQL clause.
        /// </summary>
        [Fact]
        public void CrmKeywordsAreAddedChangedListedByTypeAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCrmKeyCodeSet");
            string type = WebSession.Unique("KT"), value = WebSession.Unique("KV");
            // A row sent with ID "*" is inserted. Its real ID is then read from crm_key_code by
            // KEYTYPE, whose value comes from WebSession.Unique.
            Assert.Contains(Ok, job.Call("Save", "body", "[{\"ID\":\"*\",\"KEYTYPE\":\"" + type + "\",\"KEYVALUE\":\"" + value + "\"}]", "condition", type));
            string id = Convert.ToString(WebSession.Scalar("SELECT ID FROM crm_key_code WHERE KEYTYPE=@p0", type));
            // Resending the same ID with KEYVALUE plus X must update the row in place. The next
            // three reads all look for the changed value.
            Assert.Contains(Ok, job.Call("Save", "body", "[{\"ID\":\"" + id + "\",\"KEYTYPE\":\"" + type + "\",\"KEYVALUE\":\"" + value + "X\"}]", "condition", type));
            Assert.Contains(value + "X", job.Call("GetDataList", "condition", type));
            // GetCrmKeyCodeSet is the one action here that takes a SQL condition on KEYTYPE.
            // GetDataList and GetData take the bare type.
            Assert.Contains(type, job.Call("GetCrmKeyCodeSet", "condition", "KEYTYPE='" + type + "'"));
            Assert.Contains(value + "X", job.Call("GetData", "condition", type));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"ID\":\"" + id + "\"}"));
            Assert.DoesNotContain(id, job.Call("GetDataList", "condition", type));
        }

        /// <summary>
        /// A keyword type with an empty grid is still a valid save: the body is an empty array and
        /// the condition a type that has no rows.
        /// </summary>
        [Fact]
        public void CrmKeywordTypeWithoutCodesIsSavedAsItsEmptyList()
        {
            var job = new MvcJob("MvcShipping/MsCrmKeyCodeSet");
            Assert.Contains(Ok, job.Call("Save", "body", "[]", "condition", WebSession.Unique("KT")));
        }

        /// <summary>
        /// Invoice goods are edited in a grid through SaveDetail. GID "*" inserts a row, a real GID
        /// updates it, and the generated GID is read back from code_goods_inv by GOODCODE.
        /// </summary>
        [Fact]
        public void InvoiceGoodsAreAddedInTheGridChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeGoodInv");
            string code = WebSession.Unique("G");
            Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"*\",\"GOODCODE\":\"" + code + "\",\"GOODNAME\":\"运费\",\"TAXRATE\":6,\"UNIT\":\"票\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_goods_inv WHERE GOODCODE=@p0", code));
            // Same GOODCODE with a new GOODNAME. The change to 代理费 is then expected from both
            // GetData and the list.
            Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"" + gid + "\",\"GOODCODE\":\"" + code + "\",\"GOODNAME\":\"代理费\",\"TAXRATE\":6,\"UNIT\":\"票\"}]"));
            Assert.Contains("代理费", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("代理费", job.Call("GetDataList", "condition", "GOODCODE='" + code + "'", "sort", ""));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "GOODCODE='" + code + "'", "sort", ""));
        }

        /// <summary>
        /// EDI codes for containers and for packages live in two grids of one screen, each with its
        /// own save, list and delete actions.
        /// </summary>
        [Fact]
        public void EdiCodesOfContainersAndPackagesAreSavedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeCtnEdi");
            string ctn = WebSession.Unique("C", 8), pkgs = WebSession.Unique("P", 8);
            Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"*\",\"CTN\":\"" + ctn + "\",\"EDICODE\":\"45G1\",\"EDINAME\":\"1\"}]"));
            Assert.Contains("45G1", job.Call("GetDataList", "condition", "CTN='" + ctn + "'", "sort", ""));
            // The package grid is sent the value under CTN, yet the test looks it up in
            // code_pkgs_edi by PKGS. SavePkgsDetail is therefore expected to store the CTN field
            // as the package code.
            Assert.Contains(Ok, job.Call("SavePkgsDetail", "body", "[{\"GID\":\"*\",\"CTN\":\"" + pkgs + "\",\"EDICODE\":\"CT\",\"EDINAME\":\"1\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_pkgs_edi WHERE PKGS=@p0", pkgs));
            Assert.Contains("\"EDICODE\": \"CT\"", job.Call("GetPkgsList", "condition", "PKGS='" + pkgs + "'", "sort", ""));
            Assert.Contains(Ok, job.Call("DeletePkgs", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetPkgsList", "condition", "PKGS='" + pkgs + "'", "sort", ""));
        }

        /// <summary>
        /// A fee template is saved with one fee line, listed with its joined labels, and deleted
        /// together with its lines.
        /// </summary>
        [Fact]
        public void FeeTemplateIsSavedWithItsFeesListedAndDeletedWithThem()
        {
            var job = new MvcJob("MvcShipping/MsCodeFeeTemplate");
            // GetFeeUnit with an empty condition must offer 20GP among its units, the unit the fee
            // line below uses.
            Assert.Contains("\"UNIT\": \"20GP\"", job.Call("GetFeeUnit", "condition", ""));
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("FT");
            // FEETYPE 1 is set on the header, and the one body line has no GID. The lines are
            // later found by TEMPLATEID, which is the GID chosen here.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"OPTYPE\":\"1\",\"FEETYPE\":1,\"NAME\":\"" + name + "\"}",
                "body", "[{\"FEENAME\":\"海运费\",\"CLIENT\":1,\"UNIT\":\"20GP\",\"CURRENCY\":\"USD\",\"UNITPRICE\":100,\"SORT\":1,\"EXCHANGERATE\":7,\"ISCTN\":true}]"));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'");
            // FEETYPE 1 is shown as 收 and the creator as 管理员. ISCTN true on the line comes back as
            // ISCTNREF 是.
            Assert.Contains("\"FEETYPEREF\": \"收\"", list);
            Assert.Contains("\"CREATEUSERREF\": \"管理员\"", list);
            string body = job.Call("GetBodyList", "start", "0", "limit", "20", "sort", "", "condition", "TEMPLATEID='" + gid + "'");
            Assert.Contains("\"UNIT\": \"20GP\"", body);
            Assert.Contains(name, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"ISCTNREF\": \"是\"", body);
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // The count on code_fee_templatedetail proves that the header Delete also removes the
            // template's lines.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_fee_templatedetail WHERE TEMPLATEID=@p0", gid)));
        }

        /// <summary>
        /// Statement templates and fee group templates are two screens that both keep their fee
        /// lines in code_dui_format_fee under DM_ID.
        /// </summary>
        [Fact]
        public void StatementTemplateKeepsItsFeesAndSortOrderAndFeeGroupItsTotals()
        {
            var dui = new MvcJob("MvcShipping/MsCodeDuiTemplate");
            string id = Guid.NewGuid().ToString(), name = WebSession.Unique("DT");
            // Two fee lines are sent, the first with DisplayName and FeeCode, plus one sort line
            // in bodywork that sorts on MBLNO.
            Assert.Contains(Ok, dui.Call("Save", "opstatus", "add", "data", "{\"DM_ID\":\"" + id + "\",\"NAME\":\"" + name + "\"}",
                "body", "[{\"FeeType\":1,\"FeeName\":\"海运费\",\"Currency\":\"USD\",\"DisplayName\":\"OCEAN FREIGHT\",\"FeeCode\":\"OF\"},{\"FeeType\":2,\"FeeName\":\"拖车费\",\"Currency\":\"RMB\"}]",
                "bodywork", "[{\"SortType\":1,\"SortNum\":1,\"FieldName\":\"MBLNO\"}]"));
            Assert.Contains("\"INPUTBY\": \"管理员\"", dui.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'"));
            Assert.Contains("拖车费", dui.Call("GetBodyList", "condition", "DM_ID='" + id + "'"));
            // One query returns both extra fields joined by '|'. A single equality, OCEAN
            // FREIGHT|OF, therefore shows that DisplayName and FeeCode are both stored on the 海运费
            // line.
            Assert.Equal("OCEAN FREIGHT|OF", Convert.ToString(WebSession.Scalar("SELECT DisplayName + '|' + FeeCode FROM code_dui_format_fee WHERE DM_ID=@p0 AND FeeName='海运费'", id)));
            // SortType 1 is rendered as 升序.
            Assert.Contains("\"SortTypeRef\": \"升序\"", dui.Call("GetSortList", "condition", "DM_ID='" + id + "'"));
            Assert.Contains(name, dui.Call("GetData", "handle", "edit", "condition", "DM_ID='" + id + "'"));
            Assert.Contains("\"MBLNO\"", dui.Call("GetFieldList", "condition", "").ToUpperInvariant());
            Assert.Contains(Ok, dui.Call("Delete", "data", "{\"DM_ID\":\"" + id + "\"}"));
            // Deleting the statement template leaves no fee line under its DM_ID.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_dui_format_fee WHERE DM_ID=@p0", id)));

            // The fee group screen stores its debit and credit fees in the same
            // code_dui_format_fee table, under its own DM_ID.
            var group = new MvcJob("MvcShipping/MsCodeFeeGroupTemplate");
            string gid = Guid.NewGuid().ToString(), rpt = WebSession.Unique("FG");
            // drbody and crbody each carry one fee, and bodytotal one currency.
            Assert.Contains(Ok, group.Call("Save", "opstatus", "add", "data", "{\"DM_ID\":\"" + gid + "\",\"RPTNAME\":\"" + rpt + "\",\"RPTTYPE\":\"1\"}",
                "drbody", "[{\"FeeName\":\"海运费\",\"Currency\":\"USD\"}]", "crbody", "[{\"FeeName\":\"拖车费\",\"Currency\":\"RMB\"}]", "bodytotal", "[{\"CURRENCY\":\"USD\"}]"));
            Assert.Contains(rpt, group.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "RPTNAME='" + rpt + "'"));
            Assert.Contains("\"CURRENCY\": \"USD\"", group.Call("GetTotalCurrList", "condition", "DM_ID='" + gid + "'"));
            // 2 = one drbody fee + one crbody fee under this DM_ID, so both sides are written to
            // the shared table.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_dui_format_fee WHERE DM_ID=@p0", gid)));
            Assert.Contains(rpt, group.Call("GetData", "handle", "edit", "condition", "DM_ID='" + gid + "'"));
            string renamed = WebSession.Unique("FG");
            // The edit renames the group and sends an empty crbody. Only the new RPTNAME is
            // checked, read straight from code_feegroup_format.
            Assert.Contains(Ok, group.Call("Save", "opstatus", "edit", "data", "{\"DM_ID\":\"" + gid + "\",\"RPTNAME\":\"" + renamed + "\",\"RPTTYPE\":\"1\"}",
                "drbody", "[{\"FeeName\":\"海运费\",\"Currency\":\"USD\"}]", "crbody", "[]", "bodytotal", "[{\"CURRENCY\":\"USD\"}]"));
            Assert.Equal(renamed, Convert.ToString(WebSession.Scalar("SELECT RPTNAME FROM code_feegroup_format WHERE DM_ID=@p0", gid)));
            Assert.Contains(Ok, group.Call("Delete", "data", "{\"DM_ID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(rpt, group.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "RPTNAME='" + rpt + "'"));
        }

        /// <summary>
        /// An operation service is saved with its steps and work items. A service fee template then
        /// names it through OPField, and the template is deleted before the service.
        /// </summary>
        [Fact]
        public void OpServiceWithItsStepsNamesTheServiceOfAServiceFeeTemplate()
        {
            var svc = new MvcJob("MvcShipping/MsCodeOpService");
            string os = Guid.NewGuid().ToString(), field = WebSession.Unique("SV");
            // body holds the service steps, read with GetBodyList, and bodywork the work items
            // with a FEENAME, read with GetWorkList. Both are keyed by OS_ID.
            Assert.Contains(Ok, svc.Call("Save", "opstatus", "add", "data", "{\"OS_ID\":\"" + os + "\",\"OPField\":\"" + field + "\",\"SERVICENAME\":\"报关\",\"OPTYPE\":\"1\",\"SORT\":1}",
                "body", "[{\"SerialNo\":1,\"NAME\":\"审单\",\"WORKLOAD\":2}]", "bodywork", "[{\"SerialNo\":1,\"NAME\":\"录入\",\"WORKLOAD\":1,\"FEENAME\":\"报关费\"}]"));
            Assert.Contains("报关", svc.Call("GetDataList", "condition", "OPField='" + field + "'"));
            Assert.Contains("审单", svc.Call("GetBodyList", "condition", "OS_ID='" + os + "'"));
            Assert.Contains(field, svc.Call("GetData", "handle", "edit", "condition", "OS_ID='" + os + "'"));
            Assert.Contains("\"FEENAME\": \"报关费\"", svc.Call("GetWorkList", "condition", "OS_ID='" + os + "'"));
            Assert.Contains("\"OPField\": \"" + field + "\"", svc.Call("GetDataCtnList", "condition", "OPField='" + field + "'"));

            var fee = new MvcJob("MvcShipping/MsCodeServiceFeeTemplate");
            string gid = Guid.NewGuid().ToString(), detail = Guid.NewGuid().ToString(), name = WebSession.Unique("SF");
            // The detail line carries OPField, not OS_ID. That field is how the template's body
            // list finds the service name.
            Assert.Contains(Ok, fee.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"OPTYPE\":\"1\",\"CUSTOMERNAME\":\"测试客户\",\"NAME\":\"" + name + "\"}",
                "body", "[{\"GID\":\"" + detail + "\",\"TemplateID\":\"*\",\"FEENAME\":\"报关费\",\"OPField\":\"" + field + "\",\"UNIT\":\"票\",\"CURRENCY\":\"RMB\",\"UNITPRICE\":150,\"FEETYPE\":1}]"));
            Assert.Contains("测试客户", fee.Call("GetDataList", "condition", "NAME='" + name + "'"));
            string body = fee.Call("GetBodyList", "condition", "TEMPLATEID='" + gid + "'");
            // SERVICENAME 报关 is not in the template's detail. It comes from the service saved
            // above with the same OPField.
            Assert.Contains("\"SERVICENAME\": \"报关\"", body);
            // This list returns the key as Unit in mixed case, though UNIT was sent.
            Assert.Contains("\"Unit\": \"票\"", body);
            Assert.Contains(name, fee.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, fee.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_service_fee_templatedetail WHERE TEMPLATEID=@p0", gid)));
            // The service goes last, after the template whose line refers to its OPField.
            Assert.Contains(Ok, svc.Call("Delete", "data", "{\"OS_ID\":\"" + os + "\"}"));
            Assert.DoesNotContain(os, svc.Call("GetDataList", "condition", "OPField='" + field + "'"));
        }

        /// <summary>
        /// Templates saved on the code screen appear on the MsFeeTemplate screen. That screen pages
        /// them with a total, lists a template's fees and can touch its modified time.
        /// </summary>
        [Fact]
        public void FeeTemplateListPagesTheTemplatesShowsTheirFeesAndMarksOneUsed()
        {
            var codes = new MvcJob("MvcShipping/MsCodeFeeTemplate");
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("FT");
            Assert.Contains(Ok, codes.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"OPTYPE\":\"1\",\"FEETYPE\":2,\"NAME\":\"" + name + "\"}",
                "body", "[{\"FEENAME\":\"拖车费\",\"CLIENT\":2,\"UNIT\":\"40GP\",\"CURRENCY\":\"RMB\",\"UNITPRICE\":800,\"SORT\":1,\"EXCHANGERATE\":1}]"));
            var job = new MvcJob("MvcShipping/MsFeeTemplate");
            Assert.Contains("\"total\": 1", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'"));
            Assert.Contains("\"UnitPrice\": 800", job.Call("GetDetailDataList", "TemplateID", gid));
            // MODIFIEDTIME is first set to a fixed time in the past. The year check after
            // UpdateTemplate can then pass only if that action wrote a later time.
            WebSession.Execute("UPDATE code_fee_template SET MODIFIEDTIME='2000-01-01' WHERE GID=@p0", gid);
            Assert.Contains(Ok, job.Call("UpdateTemplate", "templateid", gid));
            Assert.True(Convert.ToDateTime(WebSession.Scalar("SELECT MODIFIEDTIME FROM code_fee_template WHERE GID=@p0", gid)).Year > 2000);
            Assert.Contains(name, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // total 0 after Delete on this screen shows that it removes a template saved through
            // the other screen.
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'"));
        }

        /// <summary>
        /// A profit share plan keeps monthly rate rows and day-range deduction rows and is given to
        /// a salesman. Each kind of row can be deleted on its own before the plan itself.
        /// </summary>
        [Fact]
        public void SaleProfitSharePlanKeepsItsRatesAndDeductionsAndIsGivenToASalesman()
        {
            var job = new MvcJob("MvcShipping/MsInfoSaleProfitShareSet");
            string plan = Guid.NewGuid().ToString(), name = WebSession.Unique("SP");
            // Two rate rows (MONTHNUM 1 and 2) and one deduction row covering days 0 to 30 are
            // saved. Each new row is sent with GID "*".
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + plan + "\",\"PLANNAME\":\"" + name + "\",\"ISSTOPMONTH\":0,\"POORDAY\":30}",
                "body", "[{\"GID\":\"*\",\"MONTHNUM\":1,\"PROFITDOWN\":0,\"PROFITUP\":10000,\"SHAREPR\":5,\"BEFORESHAREPR\":3},{\"GID\":\"*\",\"MONTHNUM\":2,\"PROFITDOWN\":0,\"PROFITUP\":10000,\"SHAREPR\":5,\"BEFORESHAREPR\":3}]",
                "bodywork", "[{\"GID\":\"*\",\"BDAY\":0,\"EDAY\":30,\"DEDUCTIN\":1}]"));
            Assert.Contains("\"POORDAY\": 30", job.Call("GetDataList", "condition", "PLANNAME='" + name + "'", "sort", ""));
            Assert.Contains(name, job.Call("GetData", "handle", "edit", "condition", "GID='" + plan + "'"));
            Assert.Contains("\"PROFITUP\": 10000", job.Call("GetSaleProfitDetailDataList", "condition", "PLANID='" + plan + "'", "sort", ""));
            Assert.Contains("\"EDAY\": 30", job.Call("GetSaleProfitLxDataList", "condition", "PLANID='" + plan + "'", "sort", ""));
            // The salesman assignment names the plan by PLANID and the salesman by name and by
            // User's id.
            Assert.Contains(Ok, job.Call("SaveSaleProfitSet", "body", "[{\"GID\":\"*\",\"PLANID\":\"" + plan + "\",\"SALE\":\"管理员\",\"SALEID\":\"U0000000-0000-0000-0000-000000000001\"}]"));
            // PLANREF resolves the assignment's PLANID to the plan's name.
            Assert.Contains("\"PLANREF\": \"" + name + "\"", job.Call("GetSaleProfitSetDataList", "condition", "PLANID='" + plan + "'", "sort", ""));
            // another company's salesman on the same plan is not listed to this one
            string other = WebSession.Unique("SO"), company = Guid.NewGuid().ToString();
            // A second assignment on the same plan is inserted under a new COMPANYID. The list
            // must not show its SALE, even though the PLANID condition matches it.
            WebSession.Execute("INSERT INTO info_sale_profitShareSet (GID, PLANID, SALE, SALEID, COMPANYID) VALUES (@p0, @p1, @p2, @p0, @p3)", Guid.NewGuid().ToString(), plan, other, company);
            Assert.DoesNotContain(other, job.Call("GetSaleProfitSetDataList", "condition", "PLANID='" + plan + "'", "sort", ""));
            // The foreign row is removed before the loop. The single-row lookup on
            // info_sale_profitShareSet can then return only the assignment saved through the
            // screen.
            WebSession.Execute("DELETE FROM info_sale_profitShareSet WHERE COMPANYID = @p0", company);
            // part names both the table suffix and the action suffix: Detail goes with
            // DeleteSaleProfitDetail, Lx with DeleteSaleProfitLx, and Set with
            // DeleteSaleProfitSet.
            foreach (var part in new[] { "Detail", "Lx", "Set" })
            {
                // Detail holds two rows for this plan, so Scalar picks one of them. The other
                // stays until the plan itself is deleted.
                string row = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_sale_profitShare" + part + " WHERE PLANID=@p0", plan));
                Assert.Contains(Ok, job.Call("DeleteSaleProfit" + part, "data", "{\"GID\":\"" + row + "\"}"));
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_sale_profitShare" + part + " WHERE GID=@p0", row)));
            }
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + plan + "\"}"));
            // The remaining Detail row must be gone after the plan Delete, so deleting a plan also
            // removes its rate rows.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_sale_profitShareDetail WHERE PLANID=@p0", plan)));
        }

        /// <summary>
        /// Update scripts are entered in a grid. GID "*" inserts a row, and the GID read back by
        /// SQLVER updates SORT and SQLTEXT. The list resolves INPUTBY to a name.
        /// </summary>
        [Fact]
        public void UpdateScriptIsEnteredInTheGridChangedListedWithItsAuthorAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsSysUpdateSql");
            string ver = WebSession.Unique("V");
            // SQLTEXT is stored as a text field. This test only saves it and reads it back.
            Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"*\",\"SQLVER\":\"" + ver + "\",\"SORT\":1,\"SQLTEXT\":\"ALTER TABLE t ADD c int\",\"INPUTBY\":\"U0000000-0000-0000-0000-000000000001\",\"INPUTTIME\":\"2024-05-01\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM sys_update_sql WHERE SQLVER=@p0", ver));
            Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"" + gid + "\",\"SQLVER\":\"" + ver + "\",\"SORT\":2,\"SQLTEXT\":\"ALTER TABLE t ADD d int\",\"INPUTBY\":\"U0000000-0000-0000-0000-000000000001\",\"INPUTTIME\":\"2024-05-01\"}]"));
            string list = job.Call("GetDataList", "condition", "SQLVER='" + ver + "'", "sort", "");
            Assert.Contains("ADD d int", list);
            Assert.Contains("ADD d int", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"INPUTBYREF\": \"管理员\"", list);
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "SQLVER='" + ver + "'", "sort", ""));
        }

        /// <summary>
        /// A report row is inserted directly. The range screen shows it as usable for the user;
        /// SetRptUseClick type 1 takes it away and type 2 gives it back.
        /// </summary>
        [Fact]
        public void ReportIsTakenFromAUserAndGivenBack()
        {
            var job = new MvcJob("MvcShipping/MsSysReportRangeSet");
            string gid = Guid.NewGuid().ToString(), user = "U0000000-0000-0000-0000-000000000001";
            WebSession.Execute("INSERT INTO sys_report (GID, RPTNAME, RPTPROP, COMPANYID) VALUES (@p0, N'利润表', 'RPT', 'C0000000-0000-0000-0000-000000000001')", gid);
            // report repeats the inserted row's fields in the form the grid sends them.
            string report = "[{\"GID\":\"" + gid + "\",\"RPTNAME\":\"利润表\",\"RPTPROP\":\"RPT\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\"}]";
            Assert.Contains("\"ISUSE\": \"可用\"", job.Call("GetUseReportList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'", "userid", user));
            Assert.Contains(Ok, job.Call("SetRptUseClick", "body", report, "type", "1", "userid", user));
            Assert.Contains("\"ISUSE\": \"不可用\"", job.Call("GetUseReportList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'", "userid", user));
            Assert.Contains(Ok, job.Call("SetRptUseClick", "body", report, "type", "2", "userid", user));
            Assert.Contains("\"ISUSE\": \"可用\"", job.Call("GetUseReportList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'", "userid", user));
            // Removes the directly inserted report row.
            WebSession.Execute("DELETE FROM sys_report WHERE GID=@p0", gid);
        }

        /// <summary>
        /// Checks the home page's module lists: the system modules alone, a user's own choice saved
        /// beside them, and the user's list after that choice is removed.
        /// </summary>
        [Fact]
        public void HomePageModulesAreChosenByTheUserBesideTheSystemOnesAndRemoved()
        {
            var job = new MvcJob("MvcShipping/MsMainForm");
            Assert.Contains("待办事项", job.Call("GetDataList", "condition", "", "sort", ""));
            string gid = Guid.NewGuid().ToString();
            // The user module row is sent with the GID chosen here, so DeleteUserModule can remove
            // it by that GID.
            Assert.Contains(Ok, job.Call("SaveUserSetDetail", "body", "[{\"GID\":\"" + gid + "\",\"MODULEID\":\"I0000000-0000-0000-0281-000000000002\",\"MODULEWIDTH\":100,\"SORT\":1}]"));
            string main = job.Call("GetUserMainList", "condition", "", "sort", "");
            // The first half checks that 公告 is present at all. Without it IndexOf returns -1, and
            // the ordering check would pass on its own.
            Assert.True(main.IndexOf("公告") >= 0 && main.IndexOf("公告") < main.IndexOf("待办事项"));
            Assert.Contains("\"MODULEWIDTH\": 100", job.Call("GetUserDataList", "condition", "", "sort", ""));
            Assert.Contains(Ok, job.Call("DeleteUserModule", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain("待办事项", job.Call("GetUserMainList", "condition", "", "sort", ""));
        }

        /// <summary>
        /// A company is added without a GID and found with and without its logo. It is then edited,
        /// disabled together with an uploaded logo file, and deleted.
        /// </summary>
        [Fact]
        public void CompanyIsAddedListedWithAndWithoutItsLogoChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCompanys");
            string code = WebSession.Unique("B", 6);
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"CODENAME\":\"" + code + "\",\"NAME\":\"青岛分公司\",\"FULLNAME\":\"青岛分公司有限公司\",\"ENNAME\":\"QINGDAO\"}");
            Assert.Contains(Ok, saved);
            // The GID the server assigns is taken from the Save response with a pattern of Com
            // followed by hex digits. Groups[1] holds just that value.
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"(Com[0-9a-f]+)\"").Groups[1].Value;
            Assert.Contains("青岛分公司有限公司", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CODENAME='" + code + "'"));
            // GetDataListStr returns SQL text rather than rows, so its FROM [company] clause is
            // asserted.
            Assert.Contains("FROM [company] where", job.Call("GetDataListStr", "sort", "", "condition", "CODENAME='" + code + "'"));
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"CODENAME\":\"" + code + "\",\"NAME\":\"青岛公司\",\"FULLNAME\":\"青岛分公司有限公司\",\"ENNAME\":\"QINGDAO\"}"));
            Assert.Contains("青岛公司", job.Call("GetNoPicDataList", "start", "0", "limit", "20", "sort", "", "condition", "CODENAME='" + code + "'"));
            Assert.Contains("\"MODIFIEDUSERNAME\": \"管理员\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            // disabled together with a new logo
            Assert.Contains(Ok, job.Web.Upload("MvcShipping/MsCompanys/Save", null, "upload", "logo.gif", new byte[] { 71, 73, 70, 56, 57, 97 }, "opstatus", "edit",
                "data", "{\"GID\":\"" + gid + "\",\"CODENAME\":\"" + code + "\",\"NAME\":\"青岛公司\",\"FULLNAME\":\"青岛分公司有限公司\",\"ENNAME\":\"QINGDAO\",\"ISDISABLE\":true}"));
            // The upload just before posts a six-byte file named logo.gif with the edit form and
            // ISDISABLE true. The stored ISDISABLE is read from company directly.
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDISABLE FROM company WHERE GID=@p0", gid)));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // After Delete the list reports a totalCount of 0 for the code.
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CODENAME='" + code + "'"));
        }

        /// <summary>
        /// A customer quotation is saved with one rate line and one carrier. The rate is marked as
        /// used, a carrier inquiry is raised, and Delete is refused until the rate line is removed.
        /// </summary>
        [Fact]
        public void CustomerQuotationKeepsItsRatesAndCarriersAsksACarrierAndIsDeletedOnlyWithoutRates()
        {
            var job = new MvcJob("MvcShipping/CRM_QUOTATION_CUST");
            string name = WebSession.Unique("CQ"), detail = Guid.NewGuid().ToString(), carrier = Guid.NewGuid().ToString();
            // head is reused by Save and AddChild. Container counts are sent as strings, and ETD
            // and ETA as empty strings.
            string head = "\"BLTYPE\":\"整箱\",\"BLSTATUS\":\"0\",\"SHORTNAME\":\"" + name + "\",\"PORTLOAD\":\"CNTAO\",\"PORTDISCHARGE\":\"USLAX\",\"ETD\":\"\",\"ETA\":\"\",\"_20GP\":\"1\",\"_40GP\":\"0\",\"_40HC\":\"2\",\"_45\":\"0\",\"CTNNUM\":\"0\",\"CTNNUM2\":\"0\"";
            // GID is empty, so the server numbers the quotation. The detail and carrier rows are
            // sent with LINKGID "*" and their own GIDs, so later calls can address them.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\"," + head + "}", "DetailDelBody", "[]",
                "DetailBody", "[{\"GID\":\"" + detail + "\",\"LINKGID\":\"*\",\"FEENAME\":\"海运费\",\"CURRENCY\":\"USD\",\"UNITPRICE\":120}]",
                "CARRIERBody", "[{\"GID\":\"" + carrier + "\",\"LINKGID\":\"*\",\"CARRIER\":\"COSCO\"}]");
            Assert.Contains(Ok, saved);
            // The assigned number is QC followed by exactly ten digits.
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"(QC\\d{10})\"").Groups[1].Value;
            Assert.Contains(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CQ.SHORTNAME='" + name + "'", "load", ""));
            Assert.Contains("\"CARRIER\": \"COSCO\"", job.Call("GetCARRIERList", "condition", "LINKGID='" + gid + "'"));
            // UNITPRICE comes back as a string with four decimals, so 120 is matched as
            // "120.0000".
            Assert.Contains("\"UNITPRICE\": \"120.0000\"", job.Call("GetDetailList", "condition", "LINKGID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("SetUse", "DetailBody", "[{\"GID\":\"" + detail + "\"}]"));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISUSE FROM crm_quotation_detail WHERE GID=@p0", detail)));

            // AddChild on the saved quotation returns its status as 已询价. It must also create a
            // linked quotation, through CRM_QUOTATION_LINK, whose BLTYPE is 供应商报价.
            Assert.Contains("\"BLSTATUS_REF\": \"已询价\"", job.Call("AddChild", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\"," + head + "}"));
            Assert.Equal("供应商报价", Convert.ToString(WebSession.Scalar("SELECT q.BLTYPE FROM CRM_QUOTATION q JOIN CRM_QUOTATION_LINK l ON l.CARRIERCQGID=q.GID WHERE l.CUSTCQGID=@p0", gid)));

            // Delete answers with a refusal message rather than Ok while the rate line exists.
            Assert.Contains("请先删除她的所有报价", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // DelDetail takes the rate line's GID under the key bill.
            Assert.Contains(Ok, job.Call("DelDetail", "bill", detail));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"recordscount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CQ.SHORTNAME='" + name + "'", "load", ""));
        }

        /// <summary>A sea export bill entered through its screen on vessel VESSEL, with a receivable of
        /// RMB 2000 and a payable of USD 100 at 7 (RMB 700) entered through its fee grid.</summary>
        static string BillWithFees(MvcJob job, string vessel, string etd = "2024-05-08")
        {
            // bsno keys everything the helper posts. MBLNO is M plus bsno and the container id is
            // bsno plus -1, so each call's rows are its own.
            string bsno = WebSession.Unique("SEI", 20);
            // One post carries the bill header (data), vessel and voyage (data2), 10 packages
            // (data3) and one line of two 40HQ containers (body). The reports later read PKGS 10
            // and TEU 4 from these.
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpSeae/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"M" + bsno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"报表客户\",\"ETD\":\"" + etd + "\",\"ACCDATE\":\"2024-05\",\"OP\":\"管理员\",\"SALE\":\"管理员\"}" },
                { "data2", "{\"VESSEL\":\"" + vessel + "\",\"VOYNO\":\"V9\"}" }, { "data3", "{\"PKGS\":10}" },
                { "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]" } }));
            // Receivable 1000 × 2 = RMB 2000 at rate 1, and payable 50 × 2 = USD 100 at 7, i.e.
            // RMB 700. The reports therefore expect a total debit of 2000, a credit of 700 and a
            // profit of 1300.
            string fees = "[" + Fee(1, "报表客户", 1000, 2000, "RMB", 1) + "," + Fee(2, "船公司", 50, 100, "USD", 7) + "]";
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", fees } }));
            // The caller gets the BSNO to use in its B.BSNO or F.BSNO conditions.
            return bsno;
        }

        /// <summary>
        /// Builds one fee row as JSON with a new GId, the name 海运费, unit 40HQ, Quantity 2 and
        /// FeeStatus 1. Amount is passed separately, so callers must give it as price × 2
        /// themselves: 1000 → 2000, 50 → 100, 500 → 1000. ExChangerate is the fee's rate, 7 for the
        /// USD payable.
        /// </summary>
        static string Fee(int type, string customer, int price, int amount, string currency, int rate)
        {
            return "{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":" + type + ",\"FeeName\":\"海运费\",\"CustomerName\":\"" + customer
                + "\",\"Unit\":\"40HQ\",\"UnitPrice\":" + price + ",\"Quantity\":2,\"Amount\":" + amount + ",\"Currency\":\"" + currency + "\",\"ExChangerate\":" + rate
                + ",\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}";
        }

        /// <summary>A settlement entered on the Account settlement screen (billtype 1 receipt, 2 payment)
        /// of CUSTOMER's fees on bill BSNO, in CURR on bank account ACCOUNT, the foreign fees at RATES.</summary>
        static string Settle(MvcJob job, int billtype, string customer, string bsno, string curr, string account, string rates)
        {
            // Logs the job's session in again before settling, so the settlement pages are posted
            // under that login.
            var web = job.Web;
            // Billtype 1 must lead to RecvIndex and any other value to PayIndex in the login's
            // response.
            Assert.Contains("/Account/Chfee_settlement/" + (billtype == 1 ? "RecvIndex" : "PayIndex"), web.LogIn("DEMO", "admin", "123456"));
            // The header is saved with no BILLNO, so a number is assigned. It carries RATE 7.2 and
            // a fixed SETTLETIME that the profit share test filters on. Each of the extra data
            // fields names the currency of its part.
            var form = new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" }, { "billtype", billtype.ToString() }, { "prepaychange", "false" },
                { "data", "{\"BILLNO\":\"\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURR\":\"" + curr + "\",\"ACCOUNT\":\"" + account + "\",\"RATE\":7.2,\"SETTLEMODE\":0,\"SETTLETYPE\":1,\"BILLTYPE\":" + billtype + ",\"BILLSTATUS\":1,\"SETTLETIME\":\"2024-06-10\",\"SETTLEUSER\":\"U0000000-0000-0000-0000-000000000001\"}" },
                { "accountsdata", "{\"ACCOUNTS_CURRENCY\":\"" + curr + "\"}" }, { "prepaydata", "{\"PREPAY_CURRENCY\":\"RMB\"}" }, { "ahsrdata", "{\"AHSR_CURRENCY\":\"RMB\"}" },
                { "financialdata", "{\"FINANCIAL_CURRENCY\":\"RMB\"}" }, { "advancedata", "{\"ADVANCE_CURRENCY\":\"RMB\"}" } };
            string saved = web.Post("Account/Chfee_settlement/Save", form);
            Assert.Contains(Ok, saved);
            // The assigned settlement number is read out of the Save response and then used to
            // attach fees.
            string bill = System.Text.RegularExpressions.Regex.Match(saved, "\"BILLNO\": \"([^\"]+)\"").Groups[1].Value;
            // AddBill picks the fees of BSNO for this customer in billcurr. storeCurrExrate gives
            // rates for foreign fees and is "[]" when every fee is RMB. Example: the USD 100
            // payable settled in RMB at 7.2 is recorded as 720.
            Assert.Contains(Ok, web.Post("Account/Chfee_settlement/AddBill", new System.Collections.Generic.Dictionary<string, string> { { "billno", bill }, { "billcust", customer },
                { "billcurr", curr }, { "feesql", "f.BSNO='" + bsno + "'" }, { "storeCurrExrate", rates }, { "billtype", billtype.ToString() } }));
            return bill;
        }

        /// <summary>
        /// Collapses every whitespace run to one space, so the regex assertions can match
        /// pretty-printed JSON across line breaks. For example, a comma, a line break and
        /// indentation become ", ".
        /// </summary>
        static string Flat(string json)
        {
            return System.Text.RegularExpressions.Regex.Replace(json, "\\s+", " ");
        }

        /// <summary>
        /// One bill with an RMB 2000 receivable and a USD 100 payable is fully settled. The status
        /// reports show each settlement against its fees, and the difference report shows the loss
        /// from settling the USD at 7.2 against its booked 7.
        /// </summary>
        [Fact]
        public void SettlementReportsShowWhatWasSettledOfABillAndTheExchangeDifferenceOfItsForeignFees()
        {
            var job = new MvcJob("MvcShipping/MsRptFeeSettleStatus");
            string bsno = BillWithFees(job, WebSession.Unique("VSL")), where = "B.BSNO='" + bsno + "'";
            string recv = Settle(job, 1, "报表客户", bsno, "RMB", "", "[]");
            // The payable is settled in RMB with USD at 7.2, while the fee was booked at 7.
            string pay = Settle(job, 2, "船公司", bsno, "RMB", "", "[{\"CURR\":\"USD\",\"EXRATE\":7.2}]");
            // 100 × 7.2 = 720 RMB is recorded on the settlement.
            Assert.Equal(720m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee_do WHERE BILLNO=@p0", pay)));

            string bills = Flat(job.Call("BsListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("\"OPTYPE\": \"普通货\"", bills);
            Assert.Matches("\"BILLNO\": \"" + recv + "\"", bills);
            // [^}]* keeps the match inside one JSON object. RMBDR 2000 and the receipt's BILLNO
            // must therefore be in the same row, and likewise USDCR 100 with the payment's BILLNO.
            Assert.Matches("\"RMBDR\": 2000\\.0+,[^}]*\"BILLNO\": \"" + recv + "\"", bills);
            Assert.Matches("\"USDCR\": 100\\.0+,[^}]*\"BILLNO\": \"" + pay + "\"", bills);
            // Narrowed to the payment by s.BILLNO, the fee row shows 100 settled, in the fee's own
            // currency.
            Assert.Contains("\"SETTLEMENT\": 100.0000", job.Call("FeeListData", "start", "0", "limit", "20", "condition", where + " AND s.BILLNO='" + pay + "'", "sort", "", "printstr", "", "sortstr", ""));
            string customers = Flat(job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("\"CUSTNAME\": \"报表客户\", \"STLRMBDR\": 2000.0000", customers);
            Assert.Matches("\"CUSTNAME\": \"船公司\",[^}]*\"STLUSDCR\": 100.0000", customers);
            Assert.Contains("\"STLUSDCR\": 100.0000", job.Call("SumListData", "start", "0", "limit", "20", "condition", where, "sort", ""));
            // GetSqlStr returns the built query, which must contain the condition as given.
            Assert.Contains(where, job.Call("GetSqlStr", "condition", where));

            var diff = new MvcJob("MvcShipping/MsRptFeeSettleDiff");
            string fees = Flat(diff.Call("FeeListData", "start", "0", "limit", "20", "condition", "F.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", ""));
            // Only the USD payable carries a rate, so the difference report counts one fee.
            Assert.Contains("\"sum\": 1", fees);
            Assert.Contains("\"EXRATE\": 7.2000", fees);
            // RATEDIFF = 100 × (7 − 7.2) = −20, the booked RMB 700 minus the 720 paid. The same
            // −20 is expected per customer and per bill.
            Assert.Contains("\"RATEDIFF\": -20.0000", fees);
            Assert.Contains("\"BILLNO\": \"" + pay + "\"", fees);
            Assert.Matches("\"CUSTNAME\": \"船公司\",\\s*\"RATEDIFF\": -20\\.0000", diff.Call("CustListData", "start", "0", "limit", "20", "condition", "F.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("\"RATEDIFF\": -20.0000", diff.Call("BsListData", "start", "0", "limit", "20", "condition", "F.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", ""));
            string sum = diff.Call("SumListData", "start", "0", "limit", "20", "condition", where, "sort", "");
            // With the receivable settled in full, the RMB debit balance is 0, while the settled
            // USD credit stays at 100.
            Assert.Contains("\"BALRMBDR\": 0.0000", sum);
            Assert.Contains("\"STLUSDCR\": 100.0000", sum);
            Assert.Contains(where, diff.Call("GetSqlStr", "condition", where));
        }

        /// <summary>
        /// One unsettled bill supplies the profit report's totals. The sales profit share report
        /// then tracks when its receivable is settled and whether the salesman's share has been
        /// paid out.
        /// </summary>
        [Fact]
        public void ProfitAndCommissionReportsShowABillsProfitAndWhenItsReceivablesWereSettled()
        {
            var job = new MvcJob("MvcShipping/MsRptOpProfit");
            string bsno = BillWithFees(job, WebSession.Unique("VSL")), where = "B.BSNO='" + bsno + "'";
            string bill = Flat(job.Call("BsListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("\"OPTYPE\": \"普通货\"", bill);
            Assert.Contains("\"PKGS\": 10.0000", bill);
            // TTLPROFIT = 2000 − 700 = 1300, and PROFITRATE = 1300 / 2000 = 65.00, profit over
            // receivables.
            Assert.Contains("\"TTLPROFIT\": 1300.", bill);
            Assert.Contains("\"PROFITRATE\": 65.00", bill);
            // The USD 100 payable is still unsettled.
            Assert.Contains("\"USDNOCR\": 100.0000", bill);
            // Each of the six groupings returns one row with one bill and the same 2000 / 700 /
            // 1300 totals. Flat puts the fields on one line so the regex holds whatever the
            // indentation.
            foreach (string by in new[] { "CustListData", "SaleListData", "DeptListData", "OpListData", "BsSourceListData", "BsSourceDetailListData" })
                Assert.Matches("\"BLCOUNT\": 1,[^}]*\"TTLDR\": 2000\\.0+, \"TTLCR\": 700\\.0+,[^}]*\"TTLPROFIT\": 1300\\.", Flat(job.Call(by, "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "")));
            // All 2000 of the receivable is still unsettled.
            Assert.Contains("\"TTLNODR\": 2000.", job.Call("SumListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", ""));

            var share = new MvcJob("MvcShipping/MsRptSaleBalProfitShare");
            // An empty stlcondition lists the bill whatever its settlement state, with isdrzero
            // false.
            string open = Flat(share.Call("BsListData", "start", "0", "limit", "20", "condition", where, "stlcondition", "", "isdrzero", "false", "dcondition", "", "sort", "", "printstr", "", "sortstr", ""));
            // No share has been paid out yet.
            Assert.Contains("\"ISSALEFEE\": \"未发放\"", open);
            Assert.Contains("\"BLFRT\": \"FREIGHT PREPAID\"", open);
            Assert.Contains("\"RMBNODR\": 2000.0000", open);
            // Here the rate is profit over cost: 1300 / 700 = 185.71%.
            Assert.Contains("\"PROFITRATE\": \"185.71%\"", open);
            // No settlement exists yet, so SETTLETIME is empty.
            Assert.Contains("\"SETTLETIME\": \"\"", open);
            Settle(share, 1, "报表客户", bsno, "RMB", "", "[]");
            // The settlement-time floor lies before the fixed SETTLETIME that Settle writes. The
            // bill is therefore listed with that time and with all 2000 settled.
            string settled = Flat(share.Call("BsListData", "start", "0", "limit", "20", "condition", where, "stlcondition", "T.SETTLETIME>='2024-06-01'", "isdrzero", "false", "dcondition", "", "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("\"SETTLETIME\": \"2024-06-10\"", settled);
            // RMBNODR drops to 0 once the receivable is settled. STLRMBCR shows as 0.0 with one
            // decimal, unlike the four-decimal fields.
            Assert.Contains("\"STLRMBDR\": 2000.0000, \"STLRMBCR\": 0.0, \"RMBNODR\": 0.0000", settled);
            // A floor after that settlement time leaves the bill out entirely.
            Assert.Contains("\"totalcount\": 0", share.Call("BsListData", "start", "0", "limit", "20", "condition", where, "stlcondition", "T.SETTLETIME>='2024-07-01'", "isdrzero", "false", "dcondition", "", "sort", "", "printstr", "", "sortstr", ""));
            // SetFee marks the bill's share as 已发放. CancelSetFee then removes the op_sale_proftfee
            // rows for the BSNO again.
            Assert.Contains("设置完成", share.Call("SetFee", "data", "[{\"BSNO\":\"" + bsno + "\"}]"));
            Assert.Contains("\"ISSALEFEE\": \"已发放\"", share.Call("BsListData", "start", "0", "limit", "20", "condition", where, "stlcondition", "", "isdrzero", "false", "dcondition", "", "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("设置完成", share.Call("CancelSetFee", "data", "[{\"BSNO\":\"" + bsno + "\"}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_sale_proftfee WHERE BSNO=@p0", bsno)));
            // GetDataListStr returns the SQL, which is built on v_op_bill_gain.
            Assert.Contains("FROM v_op_bill_gain B", share.Call("GetDataListStr", "start", "0", "limit", "20", "condition", where, "stlcondition", "", "isdrzero", "true", "sort", "", "printstr", "", "sortstr", ""));
        }

        /// <summary>
        /// One bill is settled into one bank account, with a receipt of RMB 2000 and a payment of
        /// USD 100 paid in USD. The account therefore runs separate RMB and USD balances.
        /// </summary>
        [Fact]
        public void FundsReportRunsTheBankAccountsBalanceThroughTheSettlements()
        {
            var job = new MvcJob("MvcShipping/MsRptCwFunds");
            string bsno = BillWithFees(job, WebSession.Unique("VSL")), account = WebSession.Unique("ACC");
            // Before any settlement the account has no flow. The bill's unsettled totals are 2000
            // receivable and 700 payable, USD 100 at 7.
            Assert.Contains("\"NODRTTL\": 2000.00000000, \"NOCRTTL\": 700.00000000", Flat(job.Call("SumListData", "condition", "ACCOUNT='" + account + "'", "nocondition", "B.BSNO='" + bsno + "'")));
            string recv = Settle(job, 1, "报表客户", bsno, "RMB", account, "[]");
            // The payment is made in USD, so no rate list is given and the account's USD balance
            // moves.
            string pay = Settle(job, 2, "船公司", bsno, "USD", account, "[]");
            string flow = Flat(job.Call("ListData", "condition", "ACCOUNT='" + account + "'", "sort", "", "startdate", "2000-01-01", "account", account, "printstr", ""));
            // The payment row shows the USD outflow and a USD balance of −100.
            Assert.Matches("\"BILLNO\": \"" + pay + "\",[^}]*\"FEENAME\": \"付费结算\", \"CURRENCY\": \"USD\",[^}]*\"FEETYPE\": \"付\",[^}]*\"AMOUNTUSDCR\": 100.0000, \"BALANCEUSD\": -100.0000", flow);
            // The receipt row shows RMB 2000 coming in and an RMB balance of 2000.
            Assert.Matches("\"BILLNO\": \"" + recv + "\",[^}]*\"FEENAME\": \"收费结算\", \"CURRENCY\": \"RMB\",[^}]*\"AMOUNTDR\": 2000.0000,[^}]*\"BALANCE\": 2000.0000", flow);
            Assert.Contains("\"SETTLEUSER\": \"管理员\"", flow);
            // With the start before every settlement, no opening-balance row (以前结余) appears.
            Assert.DoesNotContain("以前结余", flow);
            // A start after both settlements folds them into the 以前结余 row, which carries RMB 2000
            // and USD −100.
            Assert.Matches("\"REMARK\": \"以前结余\",[^}]*\"BALANCE\": 2000.0000,[^}]*\"BALANCEUSD\": -100.0000", Flat(job.Call("ListData", "condition", "ACCOUNT='" + account + "'", "sort", "", "startdate", "2099-01-01", "account", account, "printstr", "")));
            // BALANCETTL = 2000 − 100 × 7.2 = 1280, which puts the USD balance into RMB at the
            // settlement's rate. Both unsettled totals are now 0.
            Assert.Contains("\"BALANCERMB\": 2000.0000, \"BALANCEUSD\": -100.0000, \"BALANCEHKD\": 0.0, \"BALANCETTL\": 1280.00000000, \"NODRTTL\": 0.00000000, \"NOCRTTL\": 0.00000000, \"TTL\": 1280.",
                Flat(job.Call("SumListData", "condition", "ACCOUNT='" + account + "'", "nocondition", "B.BSNO='" + bsno + "'")));
        }

        // the funds ledger runs an account's balance from its oldest settlement on
        [Fact]
        public void FundsReportRunsTheBalanceFromTheOldestSettlement()
        {
            // Two settlements are inserted directly on one account: a receipt of 500 and a later
            // payment of 200. BILLDATE and SETTLETIME are both set from @p2.
            var job = new MvcJob("MvcShipping/MsRptCwFunds");
            string account = WebSession.Unique("ACC"), recv = WebSession.Unique("SR"), pay = WebSession.Unique("SP");
            const string add = "INSERT INTO ch_fee_Settlement (GID, BILLNO, BILLDATE, BILLTYPE, CUSTOMERNAME, ACCOUNTRMB, AMOUNTRMB, SETTLEUSER, SETTLETIME, ISDELETE) VALUES (@p0, @p1, @p2, @p3, N'报表客户', @p4, @p5, @p6, @p2, 0)";
            WebSession.Execute(add, Guid.NewGuid().ToString(), recv, "2024-06-01", 1, account, 500m, User);
            // Billtype 2 is subtracted, so 500 − 200 = 300 on the later row.
            WebSession.Execute(add, Guid.NewGuid().ToString(), pay, "2024-06-20", 2, account, 200m, User);
            string flow = Flat(job.Call("ListData", "condition", "ACCOUNT='" + account + "'", "sort", "", "startdate", "2000-01-01", "account", account, "printstr", ""));
            Assert.Matches("\"BILLNO\": \"" + recv + "\",[^}]*\"BALANCE\": 500.0000", flow);
            Assert.Matches("\"BILLNO\": \"" + pay + "\",[^}]*\"BALANCE\": 300.0000", flow);
        }

        /// <summary>
        /// The profit and funds reports each follow the user's visible range for their own
        /// authority, which is found by name in user_authority_info.
        /// </summary>
        [Fact]
        public void ProfitAndFundsReportsKeepToTheUsersDataRange()
        {
            var job = new MvcJob("MvcShipping/MsRptOpProfit");
            var funds = new MvcJob("MvcShipping/MsRptCwFunds");
            string bsno = BillWithFees(job, WebSession.Unique("VSL")), account = WebSession.Unique("ACC");
            Settle(funds, 1, "报表客户", bsno, "RMB", account, "[]");
            // range updates VISIBLERANGE on every range row of the named authority. The asserts
            // pin down what the values 4 and 3 do here.
            const string range = "UPDATE user_authority_range SET VISIBLERANGE=@p0 WHERE AUTHORITYID IN (SELECT GID FROM user_authority_info WHERE NAME=@p1)";
            const string profit = "modProfitreportRange", cash = "modcwfundsRange";
            try
            {
                // With value 4 the profit report finds no bill; with value 3 it finds this one.
                WebSession.Execute(range, 4, profit);
                Assert.Contains("\"sum\": 0", job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", ""));
                WebSession.Execute(range, 3, profit);
                Assert.Contains("\"sum\": 1", job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", ""));
                // The funds ledger shows the settlement with value 3, and an empty data array with
                // value 4.
                WebSession.Execute(range, 3, cash);
                Assert.Contains("\"SETTLEUSER\": \"管理员\"", funds.Call("ListData", "condition", "ACCOUNT='" + account + "'", "sort", "", "startdate", "2000-01-01", "account", account, "printstr", ""));
                WebSession.Execute(range, 4, cash);
                Assert.Contains("\"data\": []", Flat(funds.Call("ListData", "condition", "ACCOUNT='" + account + "'", "sort", "", "startdate", "2000-01-01", "account", account, "printstr", "")));
            }
            finally
            {
                // Both authorities are set back to 0 whatever the asserts did.
                WebSession.Execute(range, 0, profit);
                WebSession.Execute(range, 0, cash);
            }
        }

        /// <summary>
        /// The fee status report gives the bill's totals and profit. The vessel report counts the
        /// bill and its containers by vessel.
        /// </summary>
        [Fact]
        public void FeeStatusReportShowsABillsProfitFromItsFeesAndTheVesselReportItsContainers()
        {
            var job = new MvcJob("MvcShipping/MsRptFeeStatus");
            string vessel = WebSession.Unique("VSL"), bsno = BillWithFees(job, vessel);
            string row = job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "");
            Assert.Contains("\"TTLDR\": 2000.", row);
            Assert.Contains("\"TTLCR\": 700.", row);
            // USDPROFIT is −100 because the only USD fee is the payable.
            Assert.Contains("\"USDPROFIT\": -100.", row);
            Assert.Contains("\"TTLPROFIT\": 1300.", row);
            // Profit over cost again: 1300 / 700 = 185.71%.
            Assert.Contains("\"PROFITRATE\": \"185.71%\"", row);
            // With printstr set to true, the action returns its SQL, built on V_OP_BILL, rather
            // than rows.
            Assert.Contains("FROM V_OP_BILL B", job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "true"));

            var voy = new MvcJob("MvcShipping/MsRptVesselVoy");
            string byVessel = voy.Call("VesselListData", "start", "0", "limit", "20", "condition", "B.VESSEL='" + vessel + "'", "sort", "", "printstr", "");
            Assert.Contains("\"BLCOUNT\": 1", byVessel);
            // Two 40HQ containers at 2 TEU each give TEU 4, and OTCNTR counts the same 2 boxes.
            Assert.Contains("\"TEU\": 4", byVessel);
            Assert.Contains("\"OTCNTR\": 2", byVessel);
        }

        /// <summary>
        /// The invoice totals report sums the bill's fees per customer and per salesman. The fee
        /// group report spreads them into columns taken from a fee group template.
        /// </summary>
        [Fact]
        public void InvoiceTotalsAndFeeGroupReportSumABillsFeesByCustomer()
        {
            var job = new MvcJob("MvcShipping/MsRptInvTotal");
            string bsno = BillWithFees(job, WebSession.Unique("VSL"));
            string cust = job.Call("CustListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "");
            // Whitespace is collapsed here so the receivable customer's three fields match as one
            // run.
            Assert.Contains("\"CUSTNAME\": \"报表客户\", \"FEETYPEREF\": \"收\", \"TTLRMB\": 2000.", System.Text.RegularExpressions.Regex.Replace(cust, "\\s+", " "));
            Assert.Contains("\"BALINVTTL\": 2000.", cust);
            Assert.Contains("\"FEETYPEREF\": \"付\"", job.Call("SumListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", ""));
            Assert.Contains(bsno, job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", ""));
            Assert.Contains("\"SALE\": \"管理员\"", job.Call("SaleListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", ""));
            Assert.Contains(bsno, job.Call("GetSqlStr", "condition", "B.BSNO='" + bsno + "'"));

            var template = new MvcJob("MvcShipping/MsCodeFeeGroupTemplate");
            string group = Guid.NewGuid().ToString();
            // The group's debit side holds 海运费 in RMB with FeeCode HYF, and its totals run in RMB.
            Assert.Contains(Ok, template.Call("Save", "opstatus", "add", "data", "{\"DM_ID\":\"" + group + "\",\"RPTNAME\":\"" + WebSession.Unique("FG") + "\",\"RPTTYPE\":\"1\"}",
                "drbody", "[{\"FeeName\":\"海运费\",\"Currency\":\"RMB\",\"FeeCode\":\"HYF\"}]", "crbody", "[]", "bodytotal", "[{\"CURRENCY\":\"RMB\"}]"));
            var report = new MvcJob("MvcShipping/MsRptCustFeeGroup");
            string byCustomer = System.Text.RegularExpressions.Regex.Replace(report.Call("CustListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "",
                "rptfeegroup", group, "feetype", "1", "printstr", ""), "\\s+", " ");
            // The column CHYF_RMB carries the group's FeeCode HYF and the currency RMB. The
            // receivable customer has 2000 in it and in both totals.
            Assert.Contains("\"CUSTOMERNAME\": \"报表客户\", \"CHYF_RMB\": 2000.0000, \"TOTALRMB\": 2000.0000, \"TOTALINRMB\": 2000.", byCustomer);
            // The carrier's USD fee falls outside the RMB group column, so its RMB total is 0. Its
            // TOTALINRMB is still 700 = 100 × 7.
            Assert.Contains("\"CUSTOMERNAME\": \"船公司\", \"CHYF_RMB\": 0.0000, \"TOTALRMB\": 0.0000, \"TOTALINRMB\": 700.", byCustomer);
            Assert.Contains(bsno, report.Call("GetSqlStr", "condition", "B.BSNO='" + bsno + "'"));
        }

        /// <summary>
        /// Two templates share one name, one public (是) and one not (否). Under a restricted range
        /// only the public one shows on MsFeeTemplate, while the code screen's own count follows
        /// the range alone.
        /// </summary>
        [Fact]
        public void FeeTemplatesOutsideTheUsersRangeShowOnlyWhenPublic()
        {
            var codes = new MvcJob("MvcShipping/MsCodeFeeTemplate");
            string name = WebSession.Unique("FT"), shared = Guid.NewGuid().ToString(), own = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            foreach (string gid in new[] { shared, own })
                Assert.Contains(Ok, codes.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"OPTYPE\":\"1\",\"FEETYPE\":1,\"NAME\":\"" + name + "\",\"ISPUBLIC\":\"" + (gid == shared ? "是" : "否") + "\"}", "body", "[]"));
            var job = new MvcJob("MvcShipping/MsFeeTemplate");
            Assert.Contains("\"total\": 2", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'"));
            // The range row is addressed directly by its AUTHORITYID.
            const string range = "UPDATE user_authority_range SET VISIBLERANGE=@p0 WHERE AUTHORITYID='B0000000-0000-0000-0031-000000000201'";
            WebSession.Execute(range, 4);
            try
            {
                string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'");
                // With value 4 only the public template is listed.
                Assert.Contains("\"total\": 1", list);
                Assert.Contains(shared, list);
                // Under value 4 the code screen lists neither template, public or not.
                Assert.Contains("\"count\": 0", codes.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'"));
                // the user's own: not a colleague's of the same company
                WebSession.Execute("INSERT INTO code_fee_template (GID, OPTYPE, FEETYPE, NAME, CREATEUSER, CORPID, ISPUBLIC) SELECT @p0, OPTYPE, FEETYPE, NAME, @p0, CORPID, ISPUBLIC FROM code_fee_template WHERE GID=@p1", other, own);
                WebSession.Execute(range, 3);
                // With value 3 the code screen counts 2, the shared and own templates, and leaves
                // out the copy made by another creator.
                Assert.Contains("\"count\": 2", codes.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + name + "'"));
            }
            finally { WebSession.Execute(range, 0); WebSession.Execute("DELETE FROM code_fee_template WHERE GID=@p0", other); }
        }

        /// <summary>
        /// The outstanding report shows, per customer, what of the bill is still unsettled: an RMB
        /// 2000 receivable for the client and a USD 100 payable for the carrier.
        /// </summary>
        [Fact]
        public void OutstandingFeeReportsShowEachCustomersBalanceOnABill()
        {
            var job = new MvcJob("MvcShipping/MsRptNoTotal");
            string bsno = BillWithFees(job, WebSession.Unique("VSL"));
            string cust = System.Text.RegularExpressions.Regex.Replace(job.Call("CustListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", ""), "\\s+", " ");
            Assert.Matches("\"CUSTNAME\": \"报表客户\"[^}]*\"RMBDR\": 2000.0000[^}]*\"BALRMBDR\": 2000.0000", cust);
            Assert.Matches("\"CUSTNAME\": \"船公司\"[^}]*\"BALUSDCR\": 100.0000", cust);
            string sum = job.Call("SumListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "");
            Assert.Contains("\"USDCR\": 100.0000", sum);
            Assert.Contains("\"BALUSDCR\": 100.0000", sum);

            var detail = new MvcJob("MvcShipping/MsRptNoFeeDetail");
            Assert.Contains("\"BALRMBDR\": 2000.0000", detail.Call("CustListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", ""));
        }

        /// <summary>
        /// The profit totals per customer, salesman and operator all carry the bill's 1300 profit.
        /// </summary>
        [Fact]
        public void ProfitTotalsByCustomerSalesmanAndOperatorShareTheBillsProfit()
        {
            var job = new MvcJob("MvcShipping/MsRptZjTotal");
            string bsno = BillWithFees(job, WebSession.Unique("VSL")), where = "B.BSNO='" + bsno + "'";
            string cust = job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "");
            Assert.Contains("\"CUSTOMERNAME\": \"报表客户\"", cust);
            Assert.Contains("\"TTLPROFIT\": 1300.", cust);
            // 1300 / 700 = 185.71%.
            Assert.Contains("\"TTLPROFITATS\": \"185.71%\"", cust);
            Assert.Contains("\"TTLCRATS\": \"100.00%\"", cust);
            Assert.Contains("\"SALE\": \"管理员\"", job.Call("SaleListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", ""));
            Assert.Contains("\"OP\": \"管理员\"", job.Call("OpListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", ""));
            Assert.Contains("\"TTLCR\": 700.", job.Call("SumListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", ""));
            // a user without the report's range sees no bill, though the condition asks for one bill or another
            const string range = "UPDATE user_authority_range SET VISIBLERANGE=@p0 WHERE AUTHORITYID IN (SELECT GID FROM user_authority_info WHERE NAME='modZjTotalreportRange')";
            WebSession.Execute(range, 4);
            // The OR with an empty BSNO widens the condition, but the range must still cut the
            // result to none.
            try { Assert.Contains("\"sum\": 0", job.Call("CustListData", "start", "0", "limit", "20", "condition", where + " or B.BSNO=''", "sort", "", "printstr", "")); }
            finally { WebSession.Execute(range, 0); }
        }

        // admin's range adds no filter: a search for two bills still counts only their settled receipts, not one whose audit was cancelled (category 15)
        [Fact]
        public void ProfitTotalsOfASearchForTwoBillsCountOnlyTheirSettledReceipts()
        {
            // Two bills each have an RMB 2000 receivable for the same client. Only b's receipt is
            // settled, and its ch_fee_do rows are then set to CATEGORY 15.
            var job = new MvcJob("MvcShipping/MsRptZjTotal");
            string a = BillWithFees(job, WebSession.Unique("VSL")), b = BillWithFees(job, WebSession.Unique("VSL"));
            // Settle's return value, the settlement number, is the BILLNO that the update targets.
            WebSession.Execute("UPDATE ch_fee_do SET CATEGORY=15 WHERE BILLNO=@p0", Settle(job, 1, "报表客户", b, "RMB", "", "[]"));
            string cust = Flat(job.Call("CustListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + a + "' or B.BSNO='" + b + "'", "sort", "", "printstr", ""));
            // a's receivable is unsettled and b's settlement is in category 15, so the client's
            // settled share is 0.00%.
            Assert.Matches("\"CUSTOMERNAME\": \"报表客户\",[^}]*\"TTLDRATS\": \"0.00%\"", cust);
        }

        /// <summary>
        /// A bulk bill with a single receivable of 1000, operated in one month, appears in that
        /// month's column of the monthly profit, trend and outstanding reports.
        /// </summary>
        [Fact]
        public void MonthlyReportsPutABulkBillsFeesInTheMonthOfItsOperation()
        {
            var job = new MvcJob("MvcShipping/MsRptOpProfitMonth");
            string bsno = WebSession.Unique("BK", 20), where = "B.BSNO='" + bsno + "'";
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpBulk/Save", new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"" + bsno + "\",\"CUSTOMERNAME\":\"散货客户\",\"OPDATE\":\"2024-05-10\",\"ACCDATE\":\"2024-05\",\"SALE\":\"管理员\",\"OP\":\"管理员\"}" }, { "data2", "{\"GOODSNAME\":\"煤\"}" } }));
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", "[" + Fee(1, "散货客户", 500, 1000, "RMB", 1) + "]" } }));
            // GetMonthsData names the months of the range in the form shown.
            Assert.Contains("\"MONTHFIELDNAME\": \"2024/05\"", job.Call("GetMonthsData", "startmonth", "2024-04-01", "endmonth", "2024-06-01"));

            // The profit field setting chooses which totals the monthly report shows. The response
            // is the save-success message 保存成功.
            Assert.Contains("保存成功", job.Call("SaveProfitFieldSet", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"TTLDR\":true,\"TTLCR\":true,\"TTLPROFIT\":true}"));
            Assert.Contains("\"TTLPROFIT\": true", job.Call("GetProfitFieldSet"));
            string profit = job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "startmonth", "2024-04-01", "endmonth", "2024-06-01");
            // Columns are numbered from the start month. ZL0 is the first month and holds 0; ZL1
            // is the second month, the operation's month, and holds the bill's whole 1000 profit.
            Assert.Contains("\"ZL0TTLPROFIT\": 0.0", profit);
            Assert.Contains("\"ZL1TTLPROFIT\": 1000.", profit);

            var zou = new MvcJob("MvcShipping/MsRptOpProfitZou");
            // The trend report returns one row per month. The operation's month has MONTHNO 1 and
            // 1000 under the 利润 field type.
            Assert.Matches("\"MONTHNAME\": \"2024年05月\",\\s*\"MONTHNO\": 1,\\s*\"MONTHNUM\": 1000\\.", zou.Call("SumListData", "condition", where, "sort", "", "printstr", "", "sumfieldtype", "利润", "startmonth", "2024-04-01", "endmonth", "2024-06-01"));

            var owed = new MvcJob("MvcShipping/MsRptNoTotalMonth");
            string month = owed.Call("CustListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "startmonth", "2024-04-01", "endmonth", "2024-06-01");
            // The same 1000, still unsettled, lands in ZL1 of the outstanding report and in its
            // total.
            Assert.Contains("\"ZL1RMB\": 1000.0000", month);
            Assert.Contains("\"ZLTTLTTL\": 1000.00", month);
            foreach (string by in new[] { "SaleListData", "SaleCustListData", "SumListData" })
                Assert.Contains("\"ZL1RMB\": 1000.0000", owed.Call(by, "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "startmonth", "2024-04-01", "endmonth", "2024-06-01"));
            Assert.Contains("2024/05", owed.Call("GetMonthsData", "startmonth", "2024-04-01", "endmonth", "2024-06-01"));
            Assert.Contains("2024", zou.Call("GetMonthsData", "startmonth", "2024-04-01", "endmonth", "2024-06-01"));
            foreach (string by in new[] { "SaleListData", "BsSourceListData", "BsSourceDetailListData", "SumListData" })
                Assert.Contains("\"ZL1TTLPROFIT\": 1000.", job.Call(by, "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "startmonth", "2024-04-01", "endmonth", "2024-06-01"));
        }

        [Fact]
        public void ProfitComparisonAndShareScreensOpenFromTheMenu()
        {
            Assert.Contains("MsRptOpProfitCompare - Index", new MvcJob("MvcShipping/MsRptOpProfitCompare").Web.Get("MvcShipping/MsRptOpProfitCompare/Index"));
            Assert.Contains("MsRptOpProfitPerCent - Index", new MvcJob("MvcShipping/MsRptOpProfitPerCent").Web.Get("MvcShipping/MsRptOpProfitPerCent/Index"));
        }

        /// <summary>
        /// The aging report refuses to run until its brackets exist. It then places the 2000
        /// receivable of a bill whose ETD is 40 days back into the second bracket, between 30 and
        /// 60 days.
        /// </summary>
        [Fact]
        public void AgingReportNeedsItsBracketsThenPutsABillsBalanceInTheBracketOfItsAge()
        {
            var job = new MvcJob("MvcShipping/MsRptNoTotalZl");
            // ETD is computed from today, so the bill's age is 40 days whenever the test runs.
            string bsno = BillWithFees(job, WebSession.Unique("VSL"), DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd")), where = "B.BSNO='" + bsno + "'";
            // The company's bracket settings are cleared first, so the report starts from the
            // missing-settings message 账龄参数未正确设置.
            WebSession.Execute("DELETE FROM sys_zlset WHERE COMPANYID='C0000000-0000-0000-0000-000000000001'");
            Assert.Contains("账龄参数未正确设置", job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "strdate", "ETD"));
            // Saves three brackets with limits of 30, 60 and 90 days.
            Assert.Contains("保存成功", job.Call("SaveZlSet", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"ZL1NAME\":\"30天内\",\"ZL1DAY\":30,\"ZL2NAME\":\"60天内\",\"ZL2DAY\":60,\"ZL3NAME\":\"90天内\",\"ZL3DAY\":90}"));
            Assert.Contains("\"ZL2NAME\": \"60天内\"", job.Call("GetZlSet"));
            string cust = job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "strdate", "ETD");
            // 40 days is over 30 and within 60, so ZL2 holds 2000 while ZL1 and ZL3 stay at 0.0.
            Assert.Matches("\"CUSTNAME\": \"报表客户\",[^}]*\"ZL1RMB\": 0.0,[^}]*\"ZL2RMB\": 2000.0000,[^}]*\"ZL3RMB\": 0.0,", cust);
            // 2700 = the RMB 2000 receivable plus the USD 100 payable at 7.
            Assert.Contains("\"ZLTTLTTL\": 2700.00", job.Call("SumListData", "start", "0", "limit", "20", "condition", where, "sort", "", "strdate", "ETD"));
            foreach (string by in new[] { "SaleListData", "SaleCustListData" })
                Assert.Contains("\"ZL2RMB\": 2000.0000", job.Call(by, "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "", "strdate", "ETD"));
        }

        /// <summary>
        /// Two fee change rows that differ only in APPLYSTATUS (2, then 1) are inserted on the
        /// bill. The change list must show exactly one of them, and the bill row a profit change of
        /// −300.
        /// </summary>
        [Fact]
        public void FeeModifyReportListsApprovedChangesAndTheirEffectOnTheBill()
        {
            var job = new MvcJob("MvcShipping/MsRptFeeModify");
            string bsno = BillWithFees(job, WebSession.Unique("VSL"));
            // Each row is a 300 change of 海运费, with applicant and auditor both User. FEEID is a
            // new GUID, not one of the bill's fees.
            const string modify = "INSERT INTO ch_fee_modify (GID, BSNO, FEEID, FEENAME, [TYPE], APPLYTYPE, APPLYSTATUS, AMOUNT, EXCHANGERATE, APPLYUSER, APPLYTIME, AUDITUSER, AUDITTIME, GROUPID) "
                + "VALUES (NEWID(), @p0, @p1, N'海运费', 1, 1, @p2, 300, 1, 'U0000000-0000-0000-0000-000000000001', '2024-05-09', 'U0000000-0000-0000-0000-000000000001', '2024-05-10', 1)";
            WebSession.Execute(modify, bsno, Guid.NewGuid().ToString(), 2);
            WebSession.Execute(modify, bsno, Guid.NewGuid().ToString(), 1);
            string changes = job.Call("GetFeeModify", "condition", "ch_fee_modify.BSNO='" + bsno + "'");
            Assert.Contains("\"sum\": 1", changes);
            Assert.Contains("\"APPLYTYPEREF\": \"申请修改\"", changes);
            Assert.Contains("\"AUDITUSERREF\": \"管理员\"", changes);
            // The bill's row carries MODIFYPR −300 from the 300 change.
            Assert.Contains("\"MODIFYPR\": -300.", job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", ""));
        }

        /// <summary>
        /// A service's work item with workload 3 is completed on an applied service, and the report
        /// lists that step with the workload.
        /// </summary>
        [Fact]
        public void ApplyServiceReportListsAServicesStepsWithTheWorkloadOfTheirWork()
        {
            var codes = new MvcJob("MvcShipping/MsCodeOpService");
            string work = WebSession.Unique("W"), bsno = WebSession.Unique("AP", 20);
            // The service is saved with OPField SERVICE1 and a work item whose name the applied
            // service step refers to.
            Assert.Contains(Ok, codes.Call("Save", "opstatus", "add", "data", "{\"OS_ID\":\"" + Guid.NewGuid() + "\",\"OPField\":\"SERVICE1\",\"SERVICENAME\":\"报关\",\"OPTYPE\":\"1\",\"SORT\":1}",
                "body", "[]", "bodywork", "[{\"SerialNo\":1,\"NAME\":\"" + work + "\",\"WORKLOAD\":3,\"FEENAME\":\"报关费\"}]"));
            var job = new MvcJob("MvcShipping/MsRptApplyService");
            // The applied service is posted for the new BSNO with one finished step that names the
            // work item.
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpApplyService/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bsno },
                { "data", "{\"BSNO\":\"*\",\"OPFIELD\":\"SERVICE1\",\"STATUS\":\"完成\"}" },
                { "body", "[{\"GID\":\"\",\"SerialNo\":1,\"STATUS\":\"完成\",\"WORK\":\"" + work + "\",\"STARTDATETIME\":\"2024-05-01\",\"PLANENDTIME\":\"2024-05-02\",\"ENDDATETIME\":\"2024-05-02\",\"ENDOP\":\"管理员\"}]" } }));
            string rows = job.Call("BsListData", "start", "0", "limit", "20", "condition", "S.BSNO='" + bsno + "'", "sort", "", "printstr", "");
            Assert.Contains("\"sum\": 1", rows);
            Assert.Contains("\"ENDDATETIME\": \"2024-05-02 00:00:00\"", rows);
            // Upper-casing makes WORKLOAD match whatever case the report uses for the key.
            Assert.Contains("\"WORKLOAD\": 3.0000", rows.ToUpperInvariant());
        }

        /// <summary>
        /// Two monthly balance rows exist for one customer under two salesmen. Grouping by customer
        /// sums them into one row, grouping by SALE keeps two, and a group field that is not a
        /// plain field name is refused.
        /// </summary>
        [Fact]
        public void ReceivableAgingSumsTheMonthlyBalancesByTheChosenFieldOnly()
        {
            var job = new MvcJob("MvcShipping/MsRptCustDrCr");
            string customer = WebSession.Unique("账龄客户");
            const string balance = "INSERT INTO ch_custbalance ([YEAR], [MONTH], CUSTOMERNAME, SALE, CORPID, CURRENCY, UPMONTHDRBAL, MONTHDR, MONTHDRSTL, MONTHDRBAL, UPMONTHTTLDRBAL, MONTHTTLDR, MONTHTTLDRSTL, MONTHTTLDRBAL, "
                + "UPMONTHCRBAL, MONTHCR, MONTHCRSTL, MONTHCRBAL, UPMONTHTTLCRBAL, MONTHTTLCR, MONTHTTLCRSTL, MONTHTTLCRBAL) VALUES (2024, 5, @p0, @p1, 'C0000000-0000-0000-0000-000000000001', 'RMB', 100, @p2, 500, @p3, 100, @p2, 500, @p3, 0, 0, 0, 0, 0, 0, 0, 0)";
            // 管理员's row has MONTHDR 2000 and balance 1600; the other row has 1000 and 600. Both
            // carry 100 brought forward and 500 settled.
            WebSession.Execute(balance, customer, "管理员", 2000, 1600);
            WebSession.Execute(balance, customer, "业务员", 1000, 600);
            string where = "F.CUSTOMERNAME='" + customer + "'";
            string byCustomer = job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "groupfield", "CUSTOMERNAME", "sort", "", "printstr", "");
            Assert.Contains("\"sum\": 1", byCustomer);
            Assert.Contains("\"MONTHDR\": 3000.0000", byCustomer);
            // 3000 = 2000 + 1000, and 2200 = 1600 + 600.
            Assert.Contains("\"MONTHDRBAL\": 2200.0000", byCustomer);
            Assert.Contains("\"sum\": 2", job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "groupfield", "SALE", "sort", "", "printstr", ""));
            // A group field with extra SQL text is answered with 分组字段无效 instead of rows.
            Assert.Contains("分组字段无效", job.Call("CustListData", "start", "0", "limit", "20", "condition", where, "groupfield", "SALE;DROP TABLE x", "sort", "", "printstr", ""));
            // UPMONTHDRBAL 200 = 100 + 100 brought forward.
            Assert.Contains("\"UPMONTHDRBAL\": 200.0000", job.Call("SumListData", "start", "0", "limit", "20", "condition", where, "sort", ""));
        }

        /// <summary>
        /// An invoice of 1500 is tied to the bill's receivable through a ch_fee_do row. The invoice
        /// report then shows the 2000 receivable with 1500 of it invoiced.
        /// </summary>
        [Fact]
        public void InvoiceReportShowsWhatOfABillsFeesWentIntoAnInvoice()
        {
            var job = new MvcJob("MvcShipping/MsRptChInvTotal");
            string bsno = BillWithFees(job, WebSession.Unique("VSL")), bill = WebSession.Unique("INV"), invno = WebSession.Unique("NO");
            // The receivable's GId (FeeType 1) is what the ch_fee_do row links to the invoice's
            // BILLNO.
            string fee = Convert.ToString(WebSession.Scalar("SELECT GId FROM ch_fee WHERE BsNo=@p0 AND FeeType=1", bsno));
            WebSession.Execute("INSERT INTO ch_fee_invoice (GID, BILLNO, INVOICENO, INVOICEMAKETIME, INVAMOUNT, CUSTOMERNAME, INVOICETYPE) VALUES (@p0, @p1, @p2, '2024-05-20', 1500, N'报表客户', 2)", Guid.NewGuid().ToString(), bill, invno);
            // The link row has CATEGORY 3 and carries 1500 RMB in both the original and the
            // settled currency.
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, BILLNO, bsno, feeid, customername, ORIGCURRENCY, ORIGAMOUNT, CURRENCY, AMOUNT, CATEGORY) VALUES (@p0, @p1, @p2, @p3, N'报表客户', 'RMB', 1500, 'RMB', 1500, 3)",
                Guid.NewGuid().ToString(), bill, bsno, fee);
            string rows = job.Call("BsListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "");
            Assert.Contains("\"INVOICENO\": \"" + invno + "\"", rows);
            Assert.Contains("\"TTLRMB\": 2000.0000", rows);
            Assert.Contains("\"INVRMB\": 1500.0000", rows);
            Assert.Contains("\"INVAMOUNT\": 1500.00", job.Call("InvListData", "start", "0", "limit", "20", "condition", "i.INVOICENO='" + invno + "'", "sort", "", "printstr", ""));
            Assert.Contains("\"BALINVRMB\": 2000.0000", job.Call("CustListData", "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", ""));
            Assert.Contains("\"INVRMB\": 1500.0000", job.Call("SumListData", "start", "0", "limit", "20", "condition", "i.INVOICENO='" + invno + "'", "sort", ""));
            Assert.Contains(invno, job.Call("GetSqlStr", "condition", "i.INVOICENO='" + invno + "'"));
        }

        /// <summary>
        /// Four announcements share one DESCRIPTION: unissued, issued but ended, issued but not yet
        /// begun, and issued and current with TYPE 2. Only the last is listed.
        /// </summary>
        [Fact]
        public void AnnouncementsListOnlyWhileIssuedAndCurrent()
        {
            var job = new MvcJob("MvcShipping/MsAnnounce");
            string title = WebSession.Unique("AN");
            string[] kinds = { "\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2099-12-31\",\"ISISSUE\":false", "\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2021-12-31\",\"ISISSUE\":true",
                "\"BEGINTIME\":\"2098-01-01\",\"ENDTIME\":\"2099-12-31\",\"ISISSUE\":true", "\"BEGINTIME\":\"2020-01-01\",\"ENDTIME\":\"2099-12-31\",\"ISISSUE\":true,\"TYPE\":2" };
            foreach (string kind in kinds)
                Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"DESCRIPTION\":\"" + title + "\",\"ANNOUNCECONTENT\":\"" + kind.Length + "\"," + kind + "}"));
            string list = job.Call("GetDataList", "condition", "DESCRIPTION='" + title + "'", "sort", "");
            Assert.Contains("\"totalRow\": 1", list);
            Assert.Contains("外部公告", list);
        }

        /// <summary>
        /// Posting to five save and delete actions from a WebSession made directly, not through
        /// MvcJob, must get the 登录超时 reply each time.
        /// </summary>
        [Fact]
        public void CodeScreensRefuseChangesOnceTheSessionHasEnded()
        {
            var web = new WebSession();
            var gone = new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" }, { "data", "{}" }, { "body", "[]" } };
            foreach (string action in new[] { "MsCompanys/Save", "MsCodeYardDataSet/Save", "MsCodeOpStatus/Save", "MsCrmKeyCodeSet/Save", "MsCodeGoodInv/Delete" })
                Assert.Contains("登录超时", web.Post("MvcShipping/" + action, gone));
        }

        /// <summary>
        /// The customer, vessel, service and port EDI grids of the container EDI screen all save,
        /// update, list and delete the same way. The container code is then added and changed
        /// through the single-record form.
        /// </summary>
        [Fact]
        public void EdiCodesOfCustomersVesselsServicesAndPortsAreSavedChangedAndDeletedAndAContainerCodeByItsForm()
        {
            var job = new MvcJob("MvcShipping/MsCodeCtnEdi");
            // Each entry gives the action infix, the table and the key column. For example, Cust
            // names SaveCustDetail, GetCustList and DeleteCust on code_cust_edi, keyed by CUST.
            foreach (string grid in new[] { "Cust|code_cust_edi|CUST", "Vessel|code_vessel_edi|VESSEL", "SERVICE|code_service_edi|SERVICE", "PORTDISCHARGE|code_disport_edi|PORTDISCHARGE" })
            {
                string[] g = grid.Split('|');
                // Every grid is sent the value under CTN, together with PORTID. The lookup by the
                // grid's own key column expects the value to be stored there.
                string value = WebSession.Unique("E", 8), row = "\"CTN\":\"" + value + "\",\"EDINAME\":\"1\",\"PORTID\":\"CNSHA\",\"EDICODE\":";
                Assert.Contains(Ok, job.Call("Save" + g[0] + "Detail", "body", "[{\"GID\":\"*\"," + row + "\"A1\"}]"));
                string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM " + g[1] + " WHERE " + g[2] + "=@p0", value));
                // The same GID with EDICODE B2 instead of A1 must update the row, as the list then
                // shows B2.
                Assert.Contains(Ok, job.Call("Save" + g[0] + "Detail", "body", "[{\"GID\":\"" + gid + "\"," + row + "\"B2\"}]"));
                Assert.Contains("\"EDICODE\": \"B2\"", job.Call("Get" + g[0] + "List", "condition", g[2] + "='" + value + "'", "sort", ""));
                Assert.Contains(Ok, job.Call("Delete" + g[0], "data", "{\"GID\":\"" + gid + "\"}"));
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM " + g[1] + " WHERE GID=@p0", gid)));
            }
            Assert.Contains("<form", job.Web.Get("MvcShipping/MsCodeCtnEdi/Edit"));
            string ctn = Guid.NewGuid().ToString(), name = WebSession.Unique("C", 8);
            // Unlike the grids, Save here takes opstatus add or edit and a GID chosen by the test.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + ctn + "\",\"CTN\":\"" + name + "\",\"EDICODE\":\"22G1\",\"EDINAME\":\"1\"}"));
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + ctn + "\",\"CTN\":\"" + name + "\",\"EDICODE\":\"42G1\",\"EDINAME\":\"1\"}"));
            Assert.Contains("\"EDICODE\": \"42G1\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + ctn + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + ctn + "\"}"));
            Assert.DoesNotContain(ctn, job.Call("GetDataList", "condition", "CTN='" + name + "'", "sort", ""));
        }

        /// <summary>
        /// Bill types and number rules are kept in grids. A number rule refers to its bill type by
        /// code, so the rule is deleted before the type, and DeleteBsNo frees a used number.
        /// </summary>
        [Fact]
        public void BillTypesAndNumberRulesAreEnteredInTheirGridsAndAUsedNumberIsFreed()
        {
            var job = new MvcJob("MvcShipping/MsSysBillNoSet");
            // type is the row JSON up to PrefixNo, so each save appends its own prefix: BX first,
            // then BY.
            string code = WebSession.Unique("B"), name = WebSession.Unique("BN"), type = "\"BillCode\":\"" + code + "\",\"BillName\":\"" + name + "\",\"IsRule\":\"1\",\"SerialLen\":4,\"IsPrefix\":\"1\",\"IsDate\":\"0\",\"MaxSerial\":0,\"PrefixNo\":";
            Assert.Contains(Ok, job.Call("SaveBillTypeDetail", "body", "[{\"GID\":\"*\"," + type + "\"BX\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM tSysBillType WHERE BillCode=@p0", code));
            Assert.Contains(Ok, job.Call("SaveBillTypeDetail", "body", "[{\"GID\":\"" + gid + "\"," + type + "\"BY\"}]"));
            Assert.Contains("\"PrefixNo\": \"BY\"", job.Call("GetBillTypeDataList", "condition", "BillCode='" + code + "'", "sort", ""));
            Assert.Contains(name, job.Call("GetBillTypeData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"*\",\"OPLBNAME\":\"" + name + "\",\"RULEDATETYPE\":\"业务日期\",\"BILLTYPE\":\"" + code + "\",\"ISEDIT\":\"0\"}]"));
            string rule = Convert.ToString(WebSession.Scalar("SELECT GID FROM sys_billno_set WHERE OPLBNAME=@p0", name));
            // BILLTYPEREF resolves the rule's BILLTYPE code to the type's name.
            Assert.Contains("\"BILLTYPEREF\": \"" + name + "\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + rule + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + rule + "\"}"));
            Assert.Contains(Ok, job.Call("DeleteBillType", "data", "{\"GID\":\"" + gid + "\"}"));
            // A used number (ISUSE 1) is inserted under the bill type's code. DeleteBsNo with that
            // code as custno must set ISUSE to false.
            WebSession.Execute("INSERT INTO sys_no (BSNO, ISUSE) VALUES (@p0, 1)", code);
            Assert.Contains(Ok, job.Call("DeleteBsNo", "custno", code));
            Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT ISUSE FROM sys_no WHERE BSNO=@p0", code)));
        }

        /// <summary>
        /// A one-step audit flow is installed for the quotation. The quotation then passes start,
        /// approve, withdraw and reset, shares its carrier with another quotation, and is turned
        /// into a sea export bill.
        /// </summary>
        [Fact]
        public void CustomerQuotationIsAuditedThroughItsFlowSharesItsCarriersAndBecomesASeaExportBill()
        {
            // TYPENO is the next number above the table's maximum, or 901 when workflow_type is
            // empty, since ISNULL substitutes 900 before 1 is added.
            string typeNo = Convert.ToString(WebSession.Scalar("SELECT ISNULL(MAX(TYPENO), 900) + 1 FROM workflow_type")), flow = Guid.NewGuid().ToString();
            // Any earlier CRMInfoFaqInfo type is removed, so the type inserted next is the only
            // flow type with that name.
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'CRMInfoFaqInfo'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'CRMInfoFaqInfo', N'询价报价', @p1)", Guid.NewGuid().ToString(), typeNo);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, 'CRMInfoFaqInfo', N'询价报价', @p1, 1)", flow, typeNo);
            // The flow has one step, ISLAST 1, audited by User, so a single Audit completes it.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION) VALUES (@p0, 's1', 1, 1, @p1, '0', 1, @p2, N'经理')", Guid.NewGuid().ToString(), User, flow);
            string lp = WebSession.Unique("L", 6), dp = WebSession.Unique("D", 6), name = WebSession.Unique("CQ");
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, CNAME, EDICODE) VALUES (@p0, 'QINGDAO', N'青岛', @p0)", lp);
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME, EDICODE) VALUES (@p0, 'LOS ANGELES', N'洛杉矶', @p0)", dp);
            var job = new MvcJob("MvcShipping/CRM_QUOTATION_CUST");
            // The head names a carrier and the ports just inserted into code_loadport and
            // code_disport.
            string head = "\"BLTYPE\":\"整箱\",\"SHORTNAME\":\"" + name + "\",\"PORTLOAD\":\"" + lp + "\",\"PORTDISCHARGE\":\"" + dp + "\",\"CARRIER\":\"COSCO\",\"ETD\":\"2024-06-01\",\"ETA\":\"\",\"_20GP\":\"1\",\"_40GP\":\"0\",\"_40HC\":\"0\",\"_45\":\"0\",\"CTNNUM\":\"0\",\"CTNNUM2\":\"0\"";
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\",\"BLSTATUS\":\"0\"," + head + "}", "DetailDelBody", "[]",
                "DetailBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"*\",\"FEENAME\":\"海运费\",\"CURRENCY\":\"USD\",\"UNIT\":\"20GP\",\"UNITPRICE\":300}]",
                "CARRIERBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"*\",\"CARRIER\":\"COSCO\",\"FREEDAYS\":7}]");
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"(QC\\d{10})\"").Groups[1].Value;
            // status reads BLSTATUS afresh from CRM_QUOTATION on each call.
            Func<string> status = () => Convert.ToString(WebSession.Scalar("SELECT BLSTATUS FROM CRM_QUOTATION WHERE GID=@p0", gid));
            Assert.Contains("审核成功", job.Call("StartAudit", "USERID", User, "bill", gid));
            // StartAudit gives 2, shown as 审核中. Audit gives 3, AuditBack returns to 1, and
            // ResetAudit after a fresh start also returns to 1.
            Assert.Equal("2", status());
            Assert.Contains("\"BLSTATUS_REF\": \"审核中\"", job.Call("GetData", "handle", "edit", "condition", "CQ.GID='" + gid + "'", "BLTYPE", ""));
            Assert.Contains("审核成功", job.Call("Audit", "USERID", User, "bill", gid));
            Assert.Equal("3", status());
            Assert.Contains("审核成功", job.Call("AuditBack", "USERID", User, "bill", gid));
            Assert.Equal("1", status());
            Assert.Contains("审核成功", job.Call("StartAudit", "USERID", User, "bill", gid));
            Assert.Contains("审核成功", job.Call("ResetAudit", "USERID", User, "bill", gid));
            Assert.Equal("1", status());

            string bj = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            Assert.Contains("添加成功", job.Call("AddDetail", "BJ_GID", bj, "XJ_GID", gid, "CARRIER", "COSCO"));
            // A second AddDetail for the same BJ_GID, quotation and carrier is refused with
            // 已有船公司信息.
            Assert.Contains("已有船公司信息", job.Call("AddDetail", "BJ_GID", bj, "XJ_GID", gid, "CARRIER", "COSCO"));
            // AddDetailCarrier copies the quotation's carrier row under NEWLINKGID. FREEDAYS 7,
            // taken from the saved carrier body, shows that the copy took its fields.
            Assert.Contains(Ok, job.Call("AddDetailCarrier", "DetailGID", "", "LINKGID", gid, "NEWLINKGID", other, "CARRIER", "COSCO"));
            Assert.Equal(7, Convert.ToInt32(WebSession.Scalar("SELECT FREEDAYS FROM CRM_QUOTATION_CARRIER WHERE LINKGID=@p0", other)));
            // The row AddDetail made is found by LINKGID (BJ_GID) and LINKGID2 (the quotation) and
            // then deleted by its GID.
            string carrier = Convert.ToString(WebSession.Scalar("SELECT GID FROM CRM_QUOTATION_CARRIER WHERE LINKGID=@p0 AND LINKGID2=@p1", bj, gid));
            Assert.Contains(Ok, job.Call("DelCARRIER", "bill", carrier));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM CRM_QUOTATION_CARRIER WHERE GID=@p0", carrier)));

            Assert.Contains(Ok, job.Call("MakeOpseae", "data", "{\"GID\":\"" + gid + "\",\"BLSTATUS\":\"1\"," + head + "}"));
            // The sea export bill is found by the REMARK that MakeOpseae writes, which contains
            // the quotation's GID.
            string bsno = Convert.ToString(WebSession.Scalar("SELECT BSNO FROM op_seae WHERE REMARK=@p0", "通过报价单自动生成(" + gid + ")"));
            // One concatenated value checks that the customer and both port ids were copied from
            // the quotation.
            Assert.Equal(name + lp + dp, Convert.ToString(WebSession.Scalar("SELECT CUSTOMERNAME + PORTLOADID + PORTDISCHARGEID FROM op_seae WHERE BSNO=@p0", bsno)));
            // Two 海运费 fees are expected on the new bill.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BsNo=@p0 AND FeeName=N'海运费'", bsno)));
        }

        /// <summary>
        /// The airport, country, must-field and yard grids all insert with GID "*", update by GID
        /// and load through GetData.
        /// </summary>
        [Fact]
        public void AirportCountryMustFieldAndYardGridsAddAndChangeTheirRows()
        {
            // Each entry gives the controller, the table, the key column, and a second column that
            // the two saves set to 1 and then 2.
            foreach (string grid in new[] { "MsCodeAirPort|code_air_port|PORTID|PORTENAME", "MsCodeCountry|code_country|COUNTRYID|COUNTRYENAME", "MsCodeOpMustField|code_opmustfield|FIELDNAME|BSTYPE", "MsCodeYardDataSet|code_yarddata_set|LOGINNAME|YARD" })
            {
                string[] g = grid.Split('|');
                var job = new MvcJob("MvcShipping/" + g[0]);
                // row carries the fields that any of the four grids requires, so one body fits all
                // of them. The key goes under the grid's own key column.
                string key = WebSession.Unique("K", 8).ToUpperInvariant(), row = "\"YARDCODE\":\"1\",\"PASSWORD\":\"p\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\",\"ISMUST\":true,\"" + g[2] + "\":\"" + key + "\",\"" + g[3] + "\":";
                Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"*\"," + row + "\"1\"}]"));
                string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM " + g[1] + " WHERE " + g[2] + "=@p0", key));
                Assert.Contains(Ok, job.Call("SaveDetail", "body", "[{\"GID\":\"" + gid + "\"," + row + "\"2\"}]"));
                // Reading the second column back as 2 shows that the second save updated the row.
                Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT " + g[3] + " FROM " + g[1] + " WHERE GID=@p0", gid)));
                Assert.Contains(key, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
                // The must-field screen's Delete takes a JSON array; the others take a single
                // object.
                Assert.Contains(Ok, job.Call("Delete", "data", g[0] == "MsCodeOpMustField" ? "[{\"GID\":\"" + gid + "\"}]" : "{\"GID\":\"" + gid + "\"}"));
            }
        }

        /// <summary>
        /// Each listed view must open as a form whose page refers to its own controller's URL path.
        /// </summary>
        [Fact]
        public void FormsAndSecondScreensOpenOnTheirControllersActions()
        {
            var job = new MvcJob("MvcShipping/MsCodeBltype");
            foreach (string view in ("CRM_QUOTATION_CARRIER/Edit CRM_QUOTATION_CUST/Edit MsAnnounce/Edit MsCodeAirPort/Edit MsCodeBltype/Edit MsCodeCountry/Edit MsCodeDuiTemplate/Edit "
                + "MsCodeFeeGroupTemplate/Edit MsCodeFeeTemplate/Edit MsCodeFtpSet/Edit MsCodeGoodInv/InvIndex MsCodeOpDef/Edit MsCodeOpMustField/Edit MsCodeOpService/Edit MsCodeOpStatus/Edit "
                + "MsCodeServiceFeeTemplate/Edit MsCodeYardDataSet/Edit MsCompanys/Edit MsCompanys/MsCompanysAccountIndex MsCompanys/MsCompanysDeptIndex MsCrmKeyCodeSet/Edit MsFeeTemplate/Edit "
                + "MsFeeTemplate/AddFeeIndex MsInfoSaleProfitShareSet/Edit MsMainForm/Edit MsRptNoFeeDetail/CrIndex MsRptNoTotal/CrIndex MsRptNoTotal/DrIndex MsRptNoTotalMonth/ZlSet "
                + "MsRptNoTotalZl/ZlSet MsRptOpProfitMonth/ProfitFieldSet MsSysBillNoSet/Edit MsSysParamSet/Edit MsSysReportRangeSet/Edit MsSysUpdateSql/InvIndex").Split(' '))
            {
                string page = job.Web.Get("MvcShipping/" + view);
                Assert.Contains("<form", page);
                // The controller name is the part of the view before the slash.
                Assert.Contains("/MvcShipping/" + view.Split('/')[0] + "/", page);
            }
        }

        /// <summary>
        /// Carrier quotations are saved as children of a customer quotation through
        /// CRM_QUOTATION_LINK, on both the customer and the carrier quotation screens, and edited
        /// in the child grid.
        /// </summary>
        [Fact]
        public void CarrierQuotationsAreSavedUnderACustomersQuotationAndChangedInItsGrid()
        {
            var cust = new MvcJob("MvcShipping/CRM_QUOTATION_CUST");
            string name = WebSession.Unique("CQ"), head = "\"BLTYPE\":\"整箱\",\"ETD\":\"\",\"ETA\":\"\",\"_20GP\":\"1\",\"_40GP\":\"0\",\"_40HC\":\"0\",\"_45\":\"0\",\"CTNNUM\":\"0\",\"CTNNUM2\":\"0\",\"SHORTNAME\":\"";
            // head ends with the opening of SHORTNAME, so each save closes it with its own name:
            // name, name plus A, and name plus B.
            string saved = cust.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\"," + head + name + "\"}", "DetailBody", "[]", "DetailDelBody", "[]", "CARRIERBody", "[]");
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"(QC\\d{10})\"").Groups[1].Value;
            // linked finds a child by its parent GID and SHORTNAME through the link table.
            const string linked = "SELECT q.GID FROM CRM_QUOTATION q JOIN CRM_QUOTATION_LINK l ON l.CARRIERCQGID=q.GID WHERE l.CUSTCQGID=@p0 AND q.SHORTNAME=@p1";
            Assert.Contains(Ok, cust.Call("SaveChild", "opstatus", "add", "parentgid", gid, "data", "{\"GID\":\"\"," + head + name + "A\"}", "DetailBody", "[]", "DetailDelBody", "[]"));
            string child = Convert.ToString(WebSession.Scalar(linked, gid, name + "A"));
            // ModelUIStatus E marks the grid row as edited. The REMARK and the modifying user are
            // read back as one string.
            Assert.Contains(Ok, cust.Call("SaveChild2", "ChildBody", "[{\"GID\":\"" + child + "\",\"ModelUIStatus\":\"E\",\"BLSTATUS\":\"1\",\"REMARK\":\"已确认\"," + head + name + "A\"}]"));
            Assert.Equal("已确认管理员", Convert.ToString(WebSession.Scalar("SELECT REMARK + MODIFIEDUSER FROM CRM_QUOTATION WHERE GID=@p0", child)));

            var carrier = new MvcJob("MvcShipping/CRM_QUOTATION_CARRIER");
            Assert.Contains(Ok, carrier.Call("SaveChild", "opstatus", "add", "parentgid", gid, "data", "{\"GID\":\"\",\"BLTYPE\":\"整箱\",\"ETD\":\"\",\"ETA\":\"\",\"SHORTNAME\":\"" + name + "B\"}", "DetailBody", "[]", "DetailDelBody", "[]"));
            string other = Convert.ToString(WebSession.Scalar(linked, gid, name + "B"));
            Assert.Contains(name + "B", carrier.Call("GetData", "handle", "edit", "condition", "CQ.GID='" + other + "'", "BLTYPE", ""));
        }

        /// <summary>
        /// Checks the outstanding fee, salesman and vessel lists of the bill on the total and
        /// detail screens.
        /// </summary>
        [Fact]
        public void OutstandingReportsShowABillsBalanceByFeeSalesmanAndVessel()
        {
            var job = new MvcJob("MvcShipping/MsRptNoTotal");
            string vessel = WebSession.Unique("VSL"), bsno = BillWithFees(job, vessel), where = "B.BSNO='" + bsno + "'";
            // page holds the shared arguments, with the condition value at index 5.
            string[] page = { "start", "0", "limit", "20", "condition", where, "sort", "", "printstr", "", "sortstr", "" };
            // The expected text includes a newline and six spaces, so this match depends on the
            // JSON's indentation and is not passed through Flat.
            Assert.Contains("\"AMOUNT\": 100.0000,\n      \"CURRENCY\": \"USD\"", job.Call("FeeListData", page));
            Assert.Contains("\"SALE\": \"管理员\"", job.Call("SaleListData", page));
            Assert.Contains("\"VESSEL\": \"" + vessel + "\"", job.Call("VesselVoyListData", page));
            Assert.Contains(where, job.Call("GetSqlStr", "condition", where));

            var detail = new MvcJob("MvcShipping/MsRptNoFeeDetail");
            Assert.Contains("\"AMOUNT\": 100.0000,\n      \"CURRENCY\": \"USD\"", detail.Call("FeeListData", "start", "0", "limit", "20", "condition", "F.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", ""));
            Assert.Contains("\"BALRMBDR\": 2000.0000", detail.Call("SumListData", page));
            Assert.Contains(where, detail.Call("GetSqlStr", "condition", where));
        }

        /// <summary>A client entered on the client screen with its settlement terms, and a bulk bill
        /// operated on 2024-05-08 with a receivable of 2000 RMB to that client, entered through their screens.</summary>
        static string BillOfClientOnTerms(MvcJob job, string client, string terms, string opdate = "2024-05-08")
        {
            // The client is saved with the settlement terms spliced into its JSON. A bulk bill is
            // then made for it with one RMB 2000 receivable.
            var web = job.Web;
            Assert.Contains(Ok, web.Post("MvcShipping/MsInfoClient/Save", new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" }, { "body", "[]" }, { "data2", "{}" },
                { "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"SHORTNAME\":\"" + client + "\",\"CODENAME\":\"" + client + "\",\"DESCRIPTION\":\"" + client + "有限公司\"," + terms + "}" } }));
            string bsno = WebSession.Unique("BK", 20);
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpBulk/Save", new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"" + bsno + "\",\"CUSTOMERNAME\":\"" + client + "\",\"OPDATE\":\"" + opdate + "\",\"ACCDATE\":\"2024-05\",\"SALE\":\"管理员\",\"OP\":\"管理员\"}" }, { "data2", "{\"GOODSNAME\":\"煤\"}" } }));
            // Price 1000 × 2 = RMB 2000 at rate 1.
            Assert.Contains(Ok, web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", "[" + Fee(1, client, 1000, 2000, "RMB", 1) + "]" } }));
            return bsno;
        }

        /// <summary>
        /// Days to settlement are counted from the operation date to the client's due date, under
        /// monthly and half-monthly terms.
        /// </summary>
        [Fact]
        public void OutstandingBillListsCountTheDaysToTheClientsSettlementDay()
        {
            // monthly: the 10th day after the month of the operation's first (2024-06-11), 34 days after 2024-05-08
            var job = new MvcJob("MvcShipping/MsRptNoTotal");
            // Monthly terms with STLDATE 10: from the 8th of a 31-day month to the 11th of the
            // next month is 23 + 11 = 34 days.
            string client = WebSession.Unique("月结客户"), bsno = BillOfClientOnTerms(job, client, "\"STLNAME\":\"月结\",\"STLDATE\":\"10\"");
            Assert.Equal(10, Convert.ToInt32(WebSession.Scalar("SELECT STLDATE FROM info_client WHERE SHORTNAME = @p0", client)));
            string[] page = { "start", "0", "limit", "20", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sortstr", "" };
            Assert.Matches("\"CUSTNAME\": \"" + client + "\"[^}]*\"BALRMBDR\": 2000.0000[^}]*\"NODAY\": 34\\b", job.Call("BsListData", page));

            // half-monthly: the first half's day (36 days from the 1st) and the middle day (5 days into the next month) both give 2024-06-06
            var detail = new MvcJob("MvcShipping/MsRptNoFeeDetail");
            // Half-monthly terms where both the first-half day and the middle day lead to the 6th
            // of the next month, so the count is 23 + 6 = 29 days.
            client = WebSession.Unique("半月结客户");
            bsno = BillOfClientOnTerms(detail, client, "\"STLNAME\":\"半月结\",\"STLFIRSTHALFDATE\":\"36\",\"STLMIDDLEDATE\":\"5\"");
            // page[5] is the condition value and is swapped for each new bill.
            page[5] = "B.BSNO='" + bsno + "'";
            Assert.Matches("\"CUSTNAME\": \"" + client + "\"[^}]*\"BALRMBDR\": 2000.0000[^}]*\"NODAY\": 29\\b", detail.Call("BsListData", page));
            // the bill's own day picks the half: 2024-05-08 is due the 20th day from the 1st (2024-05-21), 2024-05-20 five days into the next month (2024-06-06)
            string halves = "\"STLNAME\":\"半月结\",\"STLFIRSTHALFDATE\":\"20\",\"STLMIDDLEDATE\":\"5\"", early = WebSession.Unique("半月结客户"), late = WebSession.Unique("半月结客户");
            // First-half day 20: a bill on the 8th is due 20 days after the 1st, on the 21st,
            // which is 13 days later.
            page[5] = "B.BSNO='" + BillOfClientOnTerms(detail, early, halves) + "'";
            Assert.Matches("\"CUSTNAME\": \"" + early + "\"[^}]*\"NODAY\": 13\\b", detail.Call("BsListData", page));
            // The late bill is operated on the 20th and follows the middle-day rule: it is due on
            // the 6th of the next month, 11 + 6 = 17 days later.
            page[5] = "B.BSNO='" + BillOfClientOnTerms(job, late, halves, "2024-05-20") + "'";
            Assert.Matches("\"CUSTNAME\": \"" + late + "\"[^}]*\"NODAY\": 17\\b", job.Call("BsListData", page));
        }

        // A bulk bill's receivables (optype op_Bulk): admin has no range of his own for them (modBulkRecvFeeManagement), so he sees the fees he entered
        [Fact]
        public void AFeeSearchOfTwoBillsListsOnlyTheFeesTheUserMaySee()
        {
            // Three receivable fees are inserted on two bulk bills. Bill a gets one entered by
            // User and one by another user; bill b gets one by User.
            var job = new MvcJob("MvcShipping/MsOpBulk");
            string a = WebSession.Unique("I117C", 20), b = WebSession.Unique("I117C", 20), own = Guid.NewGuid().ToString(), others = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            const string fee = "INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, AMOUNT, CURRENCY, EXCHANGERATE, FEESTATUS, EnteroPerator) VALUES (@p0, @p1, 1, N'运费', 10, 'RMB', 1, 1, @p2)";
            WebSession.Execute(fee, own, a, User);
            WebSession.Execute(fee, others, a, "U0000000-0000-0000-0316-000000000001");
            WebSession.Execute(fee, second, b, User);
            try
            {
                // The OR condition matches all three rows, so only the user filter can leave out
                // the fee entered by the other user.
                string list = job.Web.Post("MvcShipping/MsChFee/GetDataList", new System.Collections.Generic.Dictionary<string, string> { { "billno", "" }, { "type", "1" }, { "optype", "op_Bulk" }, { "condition", "BsNo='" + a + "' or BsNo='" + b + "'" } });
                Assert.Contains(own, list);
                Assert.Contains(second, list);
                Assert.DoesNotContain(others, list);
            }
            finally { WebSession.Execute("DELETE FROM ch_fee WHERE GID IN (@p0, @p1, @p2)", own, others, second); }
        }

        /// <summary>
        /// A deleted company must stay out of a search, even when the condition ORs its code with
        /// the DEMO company's.
        /// </summary>
        [Fact]
        public void ACompanySearchOfTwoCodesListsNoDeletedCompany()
        {
            var job = new MvcJob("MvcShipping/MsCompanys");
            string code = WebSession.Unique("C", 6);
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"CODENAME\":\"" + code + "\",\"NAME\":\"撤销分公司\",\"FULLNAME\":\"撤销分公司有限公司\"}");
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"(Com[0-9a-f]+)\"").Groups[1].Value;
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            string list = job.Call("GetNoPicDataList", "start", "0", "limit", "20", "sort", "", "condition", "CODENAME='DEMO' or CODENAME='" + code + "'");
            Assert.Contains("\"CODENAME\": \"DEMO\"", list);
            Assert.DoesNotContain(code, list);
        }

        // a user with no range of clients (modExchangesUnit): none of them is listed to him, nor their contacts
        [Fact]
        public void AClientSearchOfTwoCodesKeepsToTheUsersRange()
        {
            // A client and one of its contacts are inserted directly, and the finally block
            // removes both.
            string code = WebSession.Unique("I117C", 16), gid = Guid.NewGuid().ToString(), contact = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, CORPID) VALUES (@p0, @p1, @p1, @p1, 'C0000000-0000-0000-0000-000000000001')", gid, code);
            WebSession.Execute("INSERT INTO info_client_contact (GID, LINKID, SHOWNAME) VALUES (@p0, @p1, N'联系人')", contact, gid);
            try
            {
                // The searches run in the session that
                // BillFormsListsAndViewsTests.UserWithoutDepartment returns for a login name from
                // WebSession.Unique.
                var web = BillFormsListsAndViewsTests.UserWithoutDepartment(WebSession.Unique("sl", 6));
                // Each condition ORs a fixed code or link id with the new client's, so the range
                // must hold whatever else the OR matches.
                var search = new System.Collections.Generic.Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "CODENAME='KH001' or CODENAME='" + code + "'" } };
                Assert.DoesNotContain(code, web.Post("MvcShipping/MsExchangesUnit/GetDataList", search));
                search["condition"] = "LINKID='K0000000-0000-0000-0000-000000000001' or LINKID='" + gid + "'";
                Assert.DoesNotContain(contact, web.Post("MvcShipping/MsExchangesUnit/GetDataListContact", search));
            }
            finally
            {
                WebSession.Execute("DELETE FROM info_client_contact WHERE GID=@p0", contact);
                WebSession.Execute("DELETE FROM info_client WHERE GID=@p0", gid);
            }
        }
    }
}
