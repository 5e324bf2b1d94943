<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCrmKeyCodeSet - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCrmKeyCodeSet - Index</h2>

<!-- GetDataList takes a key type itself (KEYTYPE=@KEYTYPE): a type is chosen from GetCrmKeyCodeSet's list, its codes listed and saved as a list (Save's body, with the type as condition). -->
<div id="search">
<label>KEYTYPE <input id="f_KEYTYPE" name="KEYTYPE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
</div>
<pre id="out"></pre>
<h3>GetCrmKeyCodeSet</h3><table id="types" border="1"></table>
<table id="grid" border="1"></table>
<table id="r_grid"></table><button type="button" onclick="View.addFormRow('grid', 'r_grid', { ID: '*', KEYTYPE: keyType() })">新行</button><button type="button" onclick="View.setRow('grid', 'r_grid')">改行</button><button type="button" onclick="save()">保存</button>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_GetCrmKeyCodeSet"><button type="button" onclick="act_GetCrmKeyCodeSet()">GetCrmKeyCodeSet</button></span>
</div>
<script type="text/javascript">
function keyType() { return document.getElementById("f_KEYTYPE").value; }
View.rowForm("grid", "r_grid", ["KEYVALUE"]);
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { condition: keyType() }, function (a) { View.table("grid", View.found(a)); }); }
function save() { if (!keyType()) { alert("KEYTYPE?"); return; } View.post('<%= Url.Action("Save") %>', { body: JSON.stringify(View.rowsOf("grid")), condition: keyType() }, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, query); }
function act_GetCrmKeyCodeSet() { View.fetch('<%= Url.Action("GetCrmKeyCodeSet") %>', { condition: "" }, function (a) { View.table("types", View.found(a)); }); }
// a click on a type lists its codes
document.getElementById("types").onclick = function (e) { var tr = e.target.parentNode, t = document.getElementById("types"); if (tr.getAttribute && tr.getAttribute("data-index") !== null) { document.getElementById("f_KEYTYPE").value = t.rowsData[tr.getAttribute("data-index")].KEYTYPE; query(); } };
act_GetCrmKeyCodeSet();
</script>
</asp:Content>
