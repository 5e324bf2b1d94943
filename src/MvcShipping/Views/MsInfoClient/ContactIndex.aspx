<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ContactIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ContactIndex</h2>

<div id="search">
<label>客户 <input id="f_LINKID" name="LINKID" data-op="=" /></label>
<label>SHOWNAME <input name="SHOWNAME" /></label>
<label>TEL <input name="TEL" /></label>
<label>MOBILE <input name="MOBILE" /></label>
<label>EMAIL <input name="EMAIL" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="openEdit('add')">新增</button>
<button type="button" onclick="openEdit('edit')">编辑</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The clients' 联系人 (a client chosen from its list: its GID is the rows' LINKID); a row opens ContactEdit.
View.choice("LINKID", '<%= Url.Action("GetDataListAll") %>', { condition: "", sort: "" }, "GID", "SHORTNAME");
document.getElementById("f_LINKID").value = View.query("gid");
function query() { View.fetch('<%= Url.Action("GetContactDataList") %>', { condition: View.condition("search"), sort: "" }, function (a) { View.table("grid", View.found(a)); }); }
function openEdit(h, row) { var rows = h === "edit" ? (row ? [row] : View.need("grid")) : []; if (!rows) return; location.href = '<%= Url.Action("ContactEdit") %>' + "?handle=" + h + (rows.length ? "&condition=" + encodeURIComponent(View.key("GID", rows[0].GID)) : "") + "&link=" + encodeURIComponent(document.getElementById("f_LINKID").value); }
document.getElementById("grid").onopen = function (row) { openEdit("edit", row); };
function del() { var rows = View.need("grid"); if (!rows || !confirm("删除?")) return; View.post('<%= Url.Action("DeleteContact") %>', { data: JSON.stringify(rows[0]) }, query); }
query();
</script>
</asp:Content>
