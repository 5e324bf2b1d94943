<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - ArrivalList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - ArrivalList</h2>
<%-- The arrival notices (GetArrivaList; opened from the Index for the chosen order's ORDNO): the chosen one (or the order's new one) opened in
     EditArrival with its fees, the chosen one deleted (DeleteArrival). --%>
<div id="search">
<label>ORDNO <input name="ORDNO" data-op="=" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>REFNO <input name="REFNO" /></label>
</div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="open_(true)">新增 (the ORDNO's notice)</button>
<button type="button" onclick="open_()">编辑</button>
<button type="button" onclick="del()">删除 (DeleteArrival)</button>
<button type="button" onclick="View.post('<%= Url.Action("GetArrivaListStr") %>', { condition: View.condition('search'), sort: '' }, function (a) { View.say(a.Data || a.data); })">GetArrivaListStr</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
View.fill("search", { ORDNO: View.query("ordno") });
function query() { View.fetch('<%= Url.Action("GetArrivaList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function open_(add, row) {
    var ordno = add ? View.read("search").ORDNO : (row ? [row] : View.need("grid") || [{}])[0].ORDNO;
    if (!ordno) { if (add) alert("ORDNO?"); return; }
    location.href = '<%= Url.Action("EditArrival") %>?ordno=' + encodeURIComponent(ordno);
}
document.getElementById("grid").onopen = function (row) { open_(false, row); };
function del() { var rows = View.need("grid"); if (rows && confirm("DeleteArrival?")) View.post('<%= Url.Action("DeleteArrival") %>', { data: JSON.stringify(rows[0]) }, query); }
query();
</script>
</asp:Content>
