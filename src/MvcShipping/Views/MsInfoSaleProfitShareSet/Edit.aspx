<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoSaleProfitShareSet - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoSaleProfitShareSet - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetSaleProfitDetailDataList</h3><div id="b_detail"></div>
<button type="button" onclick="delSaved('t_detail', '<%= Url.Action("DeleteSaleProfitDetail") %>')">DeleteSaleProfitDetail</button>
<h3>GetSaleProfitLxDataList</h3><div id="b_lx"></div>
<button type="button" onclick="delSaved('t_lx', '<%= Url.Action("DeleteSaleProfitLx") %>')">DeleteSaleProfitLx</button>
<script type="text/javascript">
// the plan's share rates and deductions (by PLANID): Save adds the rows whose GID is * and updates the others
View.subList("b_detail", "t_detail", ["MONTHNUM", "PROFITDOWN", "PROFITUP", "SHAREPR", "BEFORESHAREPR", "REMARKS"], { GID: "*" });
View.subList("b_lx", "t_lx", ["BDAY", "EDAY", "DEDUCTIN", "REMARKS"], { GID: "*" });
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "PLANNAME", "ISSTOPMONTH", "POORDAY", "REMARKS", "COMPANYID", "CREATEUSER", "CREATETIME"]);
// Save keeps the rows it is not sent: a saved row is deleted at once by its own action
function delSaved(t, url) { var rows = View.need(t); if (rows && confirm("Delete?")) View.post(url, { data: JSON.stringify(rows[0]) }, subs); }
function subs() { if (handle !== "edit") return; View.fetch('<%= Url.Action("GetSaleProfitDetailDataList") %>', { condition: View.key("PLANID", loaded.GID), sort: "" }, function (a) { View.table("t_detail", View.found(a)); }); View.fetch('<%= Url.Action("GetSaleProfitLxDataList") %>', { condition: View.key("PLANID", loaded.GID), sort: "" }, function (a) { View.table("t_lx", View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = View.guid(); /* Save keeps the plan's key it is sent */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(View.rowsOf("t_detail")), bodywork: JSON.stringify(View.rowsOf("t_lx")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["PLANNAME", "ISSTOPMONTH", "POORDAY"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
