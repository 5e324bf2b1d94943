<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeFeeGroupTemplate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeFeeGroupTemplate - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>drbody (FEETYPE 1)</h3><div id="b_dr"></div>
<h3>crbody (FEETYPE 2)</h3><div id="b_cr"></div>
<h3>GetTotalCurrList</h3><div id="b_total"></div>
<script type="text/javascript">
// the group's receivable and payable fees (code_dui_format_fee by DM_ID and FEETYPE, listed by MsCodeDuiTemplate's GetBodyList) and its
// total currencies: Save replaces them all with what it is sent, so every save sends them
View.subList("b_dr", "t_dr", ["FeeName", "FeeCode", "DisplayName", "Currency"]);
View.subList("b_cr", "t_cr", ["FeeName", "FeeCode", "DisplayName", "Currency"]);
View.subList("b_total", "t_total", ["CURRENCY"]);
function feeList(t, type) { View.fetch('<%= Url.Action("GetBodyList", "MsCodeDuiTemplate") %>', { condition: View.key("DM_ID", loaded.DM_ID) + " and FEETYPE=" + type }, function (a) { View.table(t, View.found(a)); }); }
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["DM_ID", "RPTNAME", "RPTTYPE", "INPUTBY", "INPUTDATE", "REMARKS"]);
function subs() { if (handle !== "edit") return; feeList("t_dr", 1); feeList("t_cr", 2); View.fetch('<%= Url.Action("GetTotalCurrList") %>', { condition: View.key("DM_ID", loaded.DM_ID) }, function (a) { View.table("t_total", View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.DM_ID = View.guid(); /* Save keeps the key it is sent */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), drbody: JSON.stringify(View.rowsOf("t_dr")), crbody: JSON.stringify(View.rowsOf("t_cr")), bodytotal: JSON.stringify(View.rowsOf("t_total")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "DM_ID", ["RPTNAME", "RPTTYPE", "INPUTBY"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
