<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CWAudit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>复核控 (CWAudit - Edit)</h2>
<p>BSNO <span id="billno"></span></p>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div><button type="button" onclick="pick_CHEQUENUM()">选择 CHEQUENUM (GetUnusedCHEQUENUM)</button> <input id="f_CHEQUENUM" /></div>
<h3>MsChFee 费用 (its cells are typed into)</h3>
<table id="sub_fee" border="1"></table>
<h3>GetChFeeDo 费用核销</h3>
<table id="sub_do" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the contract's fees, reviewed and saved together (Save's chfeebody), and what was settled against them (GetChFeeDo)
var billno = View.query("billno"), before = {};
document.getElementById("billno").textContent = billno;
function load(said) {
    View.load("sub_fee", '<%= Url.Action("GetAuditDataList_ALL", "MsChFee") %>', { billno: billno, sort: "" }, function (rows) {
        before = {}; rows.forEach(function (r) { before[r.GId] = JSON.stringify(r); });
        View.editable("sub_fee"); if (said) View.say(said);
    });
    View.post('<%= Url.Action("GetChFeeDo") %>', { condition: View.key("f.bsno", billno) }, function (r) { View.table("sub_do", View.found(r)); if (said) View.say(said); });
}
function save() {
    // the fees typed into, as updates (the save stores each fee by its own DbOperationType)
    var changed = View.rowsOf("sub_fee").filter(function (r, i) { return JSON.stringify(document.getElementById("sub_fee").rowsData[i]) !== before[r.GId]; });
    changed.forEach(function (r) { r.DbOperationType = 2; });
    View.post('<%= Url.Action("Save") %>', { chfeebody: JSON.stringify(changed) }, function (r) { if (r.Success || r.success) load(r.Message || r.message); });
}
function pick_CHEQUENUM() { View.picker("CHEQUENUM", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: "", BXGID: "" }); }
load();
</script>
</asp:Content>
