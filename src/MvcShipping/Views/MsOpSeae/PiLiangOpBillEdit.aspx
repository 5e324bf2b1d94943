<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - PiLiangOpBillEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - PiLiangOpBillEdit</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>VESSEL <input name="VESSEL" /></label>
<label>VOYNO <input name="VOYNO" /></label>
</div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>The bills (choose them: click, Ctrl+click)</h3>
<table id="grid" border="1"></table>
<h3>The values for each chosen bill (empty ones leave the bill's own)</h3>
<table id="fields"></table>
<button type="button" onclick="act_modify()">批量修改 (modify)</button>
<table id="result" border="1"></table>
<script type="text/javascript">
// A batch change of bills: modify sets the values entered (the fields its code names, each only when not empty) on
// every chosen bill. The list starts on the bills chosen on the Index (bsnos), chosen here too; a search lists others, none chosen.
var first = View.query("bsnos");
View.form("fields", ["VESSEL", "VOYNO", "ETD", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "CARRIER", "FORWARDER", "AGENTID", "AGENT", "YARD", "TRUCKER", "CUSTOMSER", "LANE", "SHIPAGENCY"]);
View.billPicks("fields");
function query() { var c = View.condition("search"), picked = !c && first; if (picked) c = View.keyIn("BSNO", first.split(",")); first = ""; View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: c, load: "" }, function (a) { View.table("grid", View.found(a)); var t = document.getElementById("grid"); if (picked) for (var i = 0; i < t.tBodies[0].rows.length; i++) t.tBodies[0].rows[i].className = "selected"; }); }
function act_modify() { var rows = View.need("grid"); if (!rows) return; var m = View.read("fields"); if (!Object.keys(m).length) { alert("请输入要修改的内容"); return; } View.post('<%= Url.Action("modify") %>', { data: JSON.stringify(rows.map(function (r) { return { BSNO: r.BSNO }; })), modifydata: JSON.stringify(m) }, function (r) { if (r.Success !== false) query2(rows); }); }
function query2(rows) { first = rows.map(function (r) { return r.BSNO; }).join(","); query(); }
query();
</script>
</asp:Content>
