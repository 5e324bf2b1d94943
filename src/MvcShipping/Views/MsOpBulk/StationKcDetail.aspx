<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - StationKcDetail" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - StationKcDetail</h2>

<div id="search"><label>STATIONNO <input name="STATIONNO" value="<%: Request["station"] %>" /></label> <label>CUSTNO <input name="CUSTNO" /></label> <button type="button" onclick="query()">查询</button></div>
<button type="button" onclick="location.href = '<%= Url.Action("StationKcModify") %>?handle=add&station=' + encodeURIComponent(document.querySelector('#search [name=STATIONNO]').value)">调整库存</button>
<button type="button" onclick="change()">编辑调整</button> <button type="button" onclick="del()">删除调整</button>
<button type="button" onclick="location.href = '<%= Url.Action("StationKc") %>'">返回</button>
<pre id="out"></pre>
<h3>库存 (GetStationKc)</h3><table id="kc" border="1"></table>
<table id="grid" border="1"></table>
<script type="text/javascript">
// A station's stock movements (GetStationKcDetail): trucked in, railed out and corrections (调整, BSNO the correction's GID), which are changed and deleted here.
// Above them the station's stock now (GetStationKc: its movements summed, for the client where CUSTNO is given).
function query() { View.fetch('<%= Url.Action("GetStationKcDetail") %>', { condition: View.condition("search"), sort: "" }, function (a) { View.table("grid", View.found(a)); }); View.load("kc", '<%= Url.Action("GetStationKc") %>', { condition: View.condition("search") }); }
function own() { var rows = View.need("grid"); if (!rows) return null; if (rows[0].BSTYPE !== "调整") { View.say("只能改调整的行"); return null; } return rows[0]; }
function change() { var r = own(); if (r) location.href = '<%= Url.Action("StationKcModify") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", r.BSNO)); }
function del() { var r = own(); if (r && confirm("删除调整?")) View.post('<%= Url.Action("DeleteKcModify") %>', { data: JSON.stringify(r) }, query); }
query();
</script>
</asp:Content>
