<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="UseApproval - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>许可证使用 (UseApproval - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["country", "cgid", "name", "AppNo", "ValidDate", "weight", "ywtype", "id", "ContractNo", "HTH", "company", "companyname", "countryid", "creator", "Mainstate", "MainstateRef", "Writeoffs", "Printed", "AutoAPP", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "creattime", "port", "remark", "OwnApp", "portRef", "TimeMark", "CTN", "MODIFIEDUSER", "MODIFIEDTIME"]);
// the contract whose license use is edited (its record, keyed by id, from the ledger's GetData), and whether the chosen license is for the chosen cargo (GetAppCargo's Match)
function load() {
    View.post('<%= Url.Action("GetData", "GARTADOR") %>', { handle: handle, condition: View.key("M.ContractNo", View.query("contractno")) }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        if (View.query("app_id") && View.query("cargo_id")) View.post('<%= Url.Action("GetAppCargo") %>', { app_id: View.query("app_id"), cargo_id: View.query("cargo_id") }, function (a) { View.say("Match: " + View.col(View.record(a), "Match")); });
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), Receiptbody: "[]", Receiptdelbody: "[]", AppstateBody: "[]", AppstateDelBody: "[]", CargoBody: "[]", CargoDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
