<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - FrPortIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - FrPortIndex</h2>

<div id="search">
<label>PORTID <input name="PORTID" /></label>
<label>PORTENAME <input name="PORTENAME" /></label>
<label>PORTCNAME <input name="PORTCNAME" /></label>
<label>isall <select id="isall"><option value="true">全部</option><option value="false">常用</option></select></label>
<button type="button" onclick="query()">查询</button>
</div>
<button type="button" onclick="location.href = '<%= Url.Action("FrPortEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="offen()">UpFrPortOffen 常用/不常用</button>
<button type="button" onclick="del()">DeleteFrPort</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="upImportFrPort">ImportFrPort <input type="file" name="LoadExcel" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportFrPort") %>', 'upImportFrPort')">ImportFrPort</button></div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The stations abroad (code_railway_frport): listed by GetFrPortList (isall: all of them, else the usual ones, ISOFTEN); a double click or 编辑 opens one in FrPortEdit by its GID,
// UpFrPortOffen turns the chosen ones' ISOFTEN over, DeleteFrPort deletes the chosen one by its GID.
function query() { View.fetch('<%= Url.Action("GetFrPortList") %>', { condition: View.condition("search"), sort: "", isall: document.getElementById("isall").value }, function (a) { View.table("grid", View.found(a)); }); }
function openRow(row) { location.href = '<%= Url.Action("FrPortEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", row.GID)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function offen() { var rows = View.need("grid"); if (rows) View.post('<%= Url.Action("UpFrPortOffen") %>', { data: JSON.stringify(rows) }, query); }
function del() { var rows = View.need("grid"); if (rows && confirm("DeleteFrPort?")) View.post('<%= Url.Action("DeleteFrPort") %>', { data: rows[0].GID }, query); }
query();
</script>
</asp:Content>
