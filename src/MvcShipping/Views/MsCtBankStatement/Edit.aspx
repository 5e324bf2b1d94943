<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankStatement - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankStatement - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('ACCGID', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: 'DETAILED=1' }, { ACCGID: 'GID' })">选 ACCGID</button>
<button type="button" onclick="View.picker('SETTLETYPE', '<%= Url.Action("GetStlModeList", "MsBaseInfo") %>', { condition: '' }, { SETTLETYPE: 'STLCODE' })">选 SETTLETYPE</button>
<button type="button" onclick="View.picker('FCYNO', '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { FCYNO: 'CODENAME' })">选 FCYNO</button>
<table id="result" border="1"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
</div><table id="t_GetDetailList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ACCGID", "FCYNO", "VOUDATE", "ITEMNO", "ACCDATE", "SETTLETYPE", "BILLNO", "DC", "DR", "CR", "FCYEXRATE", "BLC", "EXPLAN", "ENTERED", "ISINITIAL", "ISIMPORT", "CHECKINGGID", "STARTGID", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "SETTLETYPENAME", "CREATEUSERNAME", "MODIFIEDUSERNAME", "ACCNAME", "ISCHECKING", "VOUDATE_C", "ISIMPORTNAME"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("ACCGID", loaded.ACCGID) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetDetailList(); }
// a new entry starts empty (GetData without a condition answers the first entry) in the cashier set's open month (MsCtBankJournal's GetInitData)
if (handle === "add") {
    loaded = { FCYNO: "RMB", FCYEXRATE: 1, ISINITIAL: false }; View.fill("fields", loaded);
    View.post('<%= Url.Action("GetInitData", "MsCtBankJournal") %>', { isInitial: "0" }, function (a) { var p = String(a.Data || "").split("，"); if (p.length > 3) { loaded.ACCDATE = p[1]; loaded.VOUDATE = p[3]; loaded.SVOUDATE = p[3]; View.fill("fields", loaded); } });
} else openEntry(View.query("condition"));
function openEntry(cond) { View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: cond }, function (r) { loaded = View.record(r); handle = "edit"; View.fill("fields", loaded); subs(); }); }
// SaveEdit takes a list of entries: the form's, a new one with GID *; the saved entry is then read back by its account, bill number and explanation.
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("SaveEdit") %>', { body: JSON.stringify([rec]) }, function (r) {
        if (r.Success) openEntry(handle === "add" ? View.key("ACCGID", rec.ACCGID) + " and " + View.key("BILLNO", rec.BILLNO || "") + " and " + View.key("EXPLAN", rec.EXPLAN || "") : View.key("GID", rec.GID));
    });
}
</script>
</asp:Content>
