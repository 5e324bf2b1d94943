<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ShipperIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ShipperIndex</h2>

<div id="search">
<label>客户 <input id="f_CODENAME" name="CODENAME" data-op="=" /></label>
<label>SHORTNAME <input name="SHORTNAME" /></label>
<label>SHIPPERDETAIL <input name="SHIPPERDETAIL" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="openEdit('add')">新增</button>
<button type="button" onclick="openEdit('edit')">编辑</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The clients' 收发货人 (a client chosen from its list: its CODENAME is the rows' CODENAME); a row opens ShipperEdit.
View.choice("CODENAME", '<%= Url.Action("GetDataListAll") %>', { condition: "", sort: "" }, "CODENAME", "SHORTNAME");
document.getElementById("f_CODENAME").value = View.query("code");
function query() { View.fetch('<%= Url.Action("GetShipperDataList") %>', { condition: View.condition("search"), sort: "" }, function (a) { View.table("grid", View.found(a)); }); }
function openEdit(h, row) { var rows = h === "edit" ? (row ? [row] : View.need("grid")) : []; if (!rows) return; location.href = '<%= Url.Action("ShipperEdit") %>' + "?handle=" + h + (rows.length ? "&condition=" + encodeURIComponent(View.key("SHIPPERID", rows[0].SHIPPERID)) : "") + "&link=" + encodeURIComponent(document.getElementById("f_CODENAME").value); }
document.getElementById("grid").onopen = function (row) { openEdit("edit", row); };
function del() { var rows = View.need("grid"); if (!rows || !confirm("删除?")) return; View.post('<%= Url.Action("DeleteShipper") %>', { data: JSON.stringify(rows[0]) }, query); }
query();
</script>
</asp:Content>
