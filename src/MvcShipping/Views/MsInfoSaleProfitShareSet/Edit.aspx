<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoSaleProfitShareSet - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoSaleProfitShareSet - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetSaleProfitDetailDataList</h3><div>
<button type="button" onclick="load_GetSaleProfitDetailDataList()">GetSaleProfitDetailDataList</button>
</div><table id="t_GetSaleProfitDetailDataList" border="1"></table>
<table id="r_GetSaleProfitDetailDataList"></table><button type="button" onclick="View.addRow('t_GetSaleProfitDetailDataList', 'r_GetSaleProfitDetailDataList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetSaleProfitDetailDataList', 'r_GetSaleProfitDetailDataList')">改行</button>
<h3>GetSaleProfitLxDataList</h3><div>
<button type="button" onclick="load_GetSaleProfitLxDataList()">GetSaleProfitLxDataList</button>
</div><table id="t_GetSaleProfitLxDataList" border="1"></table>
<table id="r_GetSaleProfitLxDataList"></table><button type="button" onclick="View.addRow('t_GetSaleProfitLxDataList', 'r_GetSaleProfitLxDataList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetSaleProfitLxDataList', 'r_GetSaleProfitLxDataList')">改行</button>
<h3>GetSaleProfitSetDataList</h3><div>
<button type="button" onclick="load_GetSaleProfitSetDataList()">GetSaleProfitSetDataList</button>
</div><table id="t_GetSaleProfitSetDataList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "PLANNAME", "ISSTOPMONTH", "POORDAY", "REMARKS", "COMPANYID", "CREATEUSER", "CREATETIME"]);
View.rowForm("t_GetSaleProfitDetailDataList", "r_GetSaleProfitDetailDataList", ["GID", "PLANID", "MONTHNUM", "PROFITDOWN", "PROFITUP", "SHAREPR", "BEFORESHAREPR", "REMARKS"]);
function load_GetSaleProfitDetailDataList() { if (loaded) View.fetch('<%= Url.Action("GetSaleProfitDetailDataList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetSaleProfitDetailDataList", View.found(a)); }); }
View.rowForm("t_GetSaleProfitLxDataList", "r_GetSaleProfitLxDataList", ["GID", "PLANID", "BDAY", "EDAY", "DEDUCTIN", "REMARKS"]);
function load_GetSaleProfitLxDataList() { if (loaded) View.fetch('<%= Url.Action("GetSaleProfitLxDataList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetSaleProfitLxDataList", View.found(a)); }); }
function load_GetSaleProfitSetDataList() { if (loaded) View.fetch('<%= Url.Action("GetSaleProfitSetDataList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetSaleProfitSetDataList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetSaleProfitDetailDataList(); load_GetSaleProfitLxDataList(); load_GetSaleProfitSetDataList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(document.getElementById("t_GetSaleProfitDetailDataList").rowsData || []), bodywork: JSON.stringify(document.getElementById("t_GetSaleProfitLxDataList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["PLANNAME", "ISSTOPMONTH", "POORDAY"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
