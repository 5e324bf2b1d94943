<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwSofp - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwSofp - Edit</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<p>LINKGID <span id="line"></span> ACCDATE <span id="month"></span> LINKNUM <span id="side"></span></p>
<table id="details" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="View.picker('ACCNAME', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: View.key('[YEAR]', month.substring(0, 4)) }, { ACCNAME: 'GID' })">选 ACCNAME (科目)</button>
<button type="button" onclick="save()">SaveEdit</button>
<button type="button" onclick="del()">DeleteDetail</button>
<pre id="out"></pre>
<table id="result" border="1"></table>
<script type="text/javascript">
var line = View.query("LINKGID"), month = View.query("ACCDATE"), side = View.query("LINKNUM");
document.getElementById("line").textContent = line; document.getElementById("month").textContent = month; document.getElementById("side").textContent = side;
View.form("fields", ["ACCNAME"]);
document.getElementById("fields").insertRow(-1).innerHTML = '<td><label for="f_OPERATORS">OPERATORS</label></td><td><select id="f_OPERATORS" name="OPERATORS"><option>+</option><option>-</option></select></td>';
document.getElementById("fields").insertRow(-1).innerHTML = '<td><label for="f_ACCESS">ACCESS</label></td><td><select id="f_ACCESS" name="ACCESS"><option>余额</option><option>借方余额</option><option>贷方余额</option></select></td>';
function load() { View.fetch('<%= Url.Action("GetDetailList") %>', { ACCDATE: month, condition: View.key("LINKGID", line) + " and " + View.key("LINKNUM", side) }, function (a) { View.table("details", View.found(a)); }); }
// a new account of the line: ACCNAME carries the chosen account's GID, as SaveEdit reads it
function save() { var d = View.all("fields"); View.post('<%= Url.Action("SaveEdit") %>', { data: JSON.stringify(d), LINKGID: line, LINKNUM: side, ACCDATE: month }, load); }
function del() { var rows = View.need("details"); if (rows && confirm("DeleteDetail?")) View.post('<%= Url.Action("DeleteDetail") %>', { data: JSON.stringify(rows[0]) }, load); }
load();
</script>
</asp:Content>
