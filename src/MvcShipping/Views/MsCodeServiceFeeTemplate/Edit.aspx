<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeServiceFeeTemplate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeServiceFeeTemplate - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addFormRow('t_GetBodyList', 'r_GetBodyList', { GID: View.guid(), TemplateID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "OPTYPE", "OPTYPEREF", "CORPID", "CUSTOMERNAME", "SERVICENAME", "CREATEUSER", "NAME", "DESCRIPTION"]);
View.billPicks("fields"); // its client; OPTYPE's names (enum 96005) are not seeded, so it is typed
View.rowForm("t_GetBodyList", "r_GetBodyList", ["FeeName", "OPField", "CustomerName", "SERVICENAME", "Client", "CustomerType", "Unit", "Currency", "UnitPrice", "TAXRATE", "Remark", "Sort", "CreateUser", "ModifiedUser", "FeeType", "ExchangeRate"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("TEMPLATEID", loaded.GID) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetBodyList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add" && rec.GID === "*") rec.GID = View.guid(); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []), bodywork: "" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CUSTOMERNAME", "OPTYPE", "OPTYPEREF"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
