<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetContactDataList</h3><table id="t_contact" border="1"></table>
<table id="r_contact"></table><button type="button" onclick="saveContact()">保存联系人</button><button type="button" onclick="View.fill('r_contact', { GID: '', SHOWNAME: '', TEL: '', MOBILE: '', EMAIL: '', FAX: '', QQ: '', ADDR: '', REMARK: '' })">新联系人</button><button type="button" onclick="delContact()">删除联系人</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ISSHIPAGENCY", "GID", "PCORPNAME", "CODENAME", "SHORTNAME", "CodeAndName", "DESCRIPTION", "ENFULLNAME", "STATUS", "ADDR", "EMAIL", "WEB", "TEL", "FAX", "CHIEF", "OP", "DOC", "SALE", "OPNAME", "OPTIME", "CORPID", "OTHERS", "ISSTOP", "COUNTRY", "PROVINCE", "CITY", "BLCONTENT", "BILLRISES1", "BILLRISES2", "RMBBILLRISES", "USDBILLRISES", "USDMAXAMOUNTCREDIT", "RMBMAXAMOUNTCREDIT", "MAXAMOUNTCREDIT", "STLNAME", "REMARK", "USDEXCHANGERATE", "STLDATE", "STLFIRSTHALFDATE", "STLMIDDLEDATE", "STLDATEPJ", "LEVEL", "LOGINNAME", "LOGINPASSWORD", "QQ", "MSN", "FARCODE", "FAPCODE", "UNITPRICE", "REGISTRATIONNO", "TAXNO", "InspectionNo", "EDICODE", "EDICODE2", "EDICODE3", "ORGANIZATIONCODE", "ISCARRIER", "ISBOOKING", "ISYARD", "ISTRUCK", "ISCONTROLLER", "ISCUSTOM", "ISAGENT", "ISAGENTCN", "ISEXPRESS", "ISAIRLINES", "ISSHIPPER", "ISCONSIGNEE", "ISNOTIFYPARTY", "ISWAREHOUSE", "ISINSURE", "ISLEASING", "ISTRADINGAGENCY", "ISOTHER", "ISENTERP", "ORDERNO"]);
// The client's contacts (info_client_contact by LINKID): a contact opened from the list is changed (edit), one without GID is new (add, under the client's GID); each is saved and deleted at once by its own action.
View.rowForm("t_contact", "r_contact", ["GID", "SHOWNAME", "TEL", "MOBILE", "EMAIL", "FAX", "QQ", "ADDR", "REMARK"]);
function subs() { if (handle !== "edit") return; View.fetch('<%= Url.Action("GetContactDataList") %>', { condition: View.key("LINKID", loaded.GID), sort: "" }, function (a) { View.table("t_contact", View.found(a)); }); }
function saveContact() { if (handle !== "edit") return View.say("先保存客户"); var gid = document.querySelector("#r_contact [name=GID]").value, old = (document.getElementById("t_contact").rowsData || []).filter(function (r) { return gid && r.GID === gid; })[0], c = View.read("r_contact", old), add = !old; if (add) c.GID = View.guid(); c.LINKID = loaded.GID; View.post('<%= Url.Action("SaveContact") %>', { opstatus: add ? "add" : "edit", data: JSON.stringify(c) }, subs); }
function delContact() { var rows = View.need("t_contact"); if (!rows || !confirm("删除联系人?")) return; View.post('<%= Url.Action("DeleteContact") %>', { data: JSON.stringify(rows[0]) }, subs); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["ISSHIPAGENCY", "PCORPNAME", "CODENAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
