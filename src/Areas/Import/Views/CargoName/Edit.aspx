<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CargoName - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>修改视图 (CargoName - Edit)</h2>
<label>CLIENTGID (客户) <select id="client" onchange="loadSubs()"></select></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFactoryNoList 工厂编号</h3>
<button type="button" onclick="View.addRow('sub_fac', ['FACTORYNO', 'REMARK'])">添加行</button>
<button type="button" onclick="View.delRows('sub_fac')">删除行</button>
<table id="sub_fac" border="1"></table>
<h3>GetCargoNameList 品名</h3>
<button type="button" onclick="View.addRow('sub_names', ['ENNAME', 'CNNAME', 'SBYS', 'CODENAME'])">添加行</button>
<button type="button" onclick="View.delRows('sub_names')">删除行</button>
<table id="sub_names" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// a client's factory numbers and cargo names (both by CLIENTGID, the client chosen from the clients' list); new rows get their GID,
// and no CLIENTGID (the save gives them the client's)
function loadSubs(said) {
    var by = { start: 0, limit: 1000, sort: "", condition: View.key("CLIENTGID", document.getElementById("client").value) };
    ["sub_fac", "sub_names"].forEach(function (t) {
        document.getElementById(t).deleted = [];
        View.load(t, t === "sub_fac" ? '<%= Url.Action("GetFactoryNoList") %>' : '<%= Url.Action("GetCargoNameList") %>', by, function () { View.editable(t); if (said) View.say(said); });
    });
}
View.post('<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, function (r) {
    var list = View.found(r), sel = document.getElementById("client");
    for (var i = 0; i < list.length; i++) sel.options.add(new Option(View.col(list[i], "CustName"), View.col(list[i], "GId")));
    if (View.query("client")) sel.value = View.query("client");
    loadSubs();
});
function rowsOf(t) { return View.rowsOf(t).map(function (row) { if (!row.GID) row.GID = View.guid(); return row; }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { CLIENTGID: document.getElementById("client").value, FactoryNobody: JSON.stringify(rowsOf("sub_fac")), FactoryNoDelbody: JSON.stringify(document.getElementById("sub_fac").deleted || []),
        CargoNamebody: JSON.stringify(rowsOf("sub_names")), CargoNameDelbody: JSON.stringify(document.getElementById("sub_names").deleted || []) }, function (r) {
        if (r.Success || r.success) loadSubs(r.Message || r.message);
    });
}
</script>
</asp:Content>
