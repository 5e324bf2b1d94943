<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwDesignStartusing - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwDesignStartusing - Index</h2>

<div id="search">
<label>STARTNAME <input name="STARTNAME" /></label>
<label>STARTMONTH <input name="STARTMONTH" /></label>
<label>ISENABLE <input name="ISENABLE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="add()">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<fieldset id="p_setSTARTMONTH"><legend>启用帐套 (setSTARTMONTH: a new set of books for a month, with the chart of accounts carried into its year; 新增 + 保存 below keeps a set's record only, with no chart)</legend><label>isSTART <select name="isSTART"><option value="1">1 启用</option><option value="0">0 取消启用</option></select></label> <label>STARTMONTH (yyyy-MM) <input name="STARTMONTH" /></label> <button type="button" onclick="act_setSTARTMONTH()">setSTARTMONTH</button></fieldset>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_onISENABLE"><button type="button" onclick="act_onISENABLE()">onISENABLE</button></span>
<fieldset id="p_GetSTARTMONTH"><legend>GetSTARTMONTH</legend><label>STARTGID <input name="STARTGID" /></label> <button type="button" onclick="act_GetSTARTMONTH()">GetSTARTMONTH</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
var handle = "add", loaded = null;
View.form("fields", ["GID", "STARTNAME", "STARTMONTH", "ISENABLE", "ISLOGIN", "CORPID", "ISDELETE", "DELETEUSER", "DELETETIME", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "MODIFIEDUSERNAME", "CORPNAME"]);
function load(h, cond) { handle = h; var f = {}; f.handle = h; f.condition = cond; View.post('<%= Url.Action("GetData") %>', f, function (r) { loaded = View.record(r); View.fill("fields", loaded); }); }
function add() { load("add", ""); }
function openRow(row) { load("edit", keyOf(row), row); }
function save() { var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([rec]) }, function (r) { var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["STARTNAME", "STARTMONTH", "ISENABLE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); } query(); }); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_onISENABLE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onISENABLE"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("onISENABLE") %>', f, query); }
function act_setSTARTMONTH() { var f = View.read("p_setSTARTMONTH"), rows = View.chosen("grid"); f.isSTART = document.querySelector("#p_setSTARTMONTH [name=isSTART]").value; if (!f.STARTMONTH && rows.length) f.STARTMONTH = rows[0].STARTMONTH; if (!/^\d{4}-\d{2}$/.test(f.STARTMONTH || "")) { alert("STARTMONTH: yyyy-MM"); return; } View.post('<%= Url.Action("setSTARTMONTH") %>', f, query); }
function act_GetSTARTMONTH() { var f = View.read("p_GetSTARTMONTH"); View.post('<%= Url.Action("GetSTARTMONTH") %>', f, shown); }
query();
add();
</script>
</asp:Content>
