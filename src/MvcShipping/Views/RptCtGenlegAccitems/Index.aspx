<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCtGenlegAccitems - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCtGenlegAccitems - Index</h2>

<div id="qargs">
<label>sVOUDATE (yyyy-MM-dd) <input name="sVOUDATE" value="<%: Request["sVOUDATE"] ?? "" %>" /></label>
<label>sACCID <input id="f_sACCID" name="sACCID" value="<%: Request["sACCID"] ?? "" %>" /></label> <button type="button" onclick="View.picker('sACCID', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: 'DETAILED=1' }, { sACCID: 'ACCID' })">选 sACCID</button>
<label>sCURRENCY <input id="f_sCURRENCY" name="sCURRENCY" value="<%: Request["sCURRENCY"] ?? "RMB" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="result" border="1"></table>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>sTYPE <select name="sTYPE"><option></option><option>export</option></select></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof a.data === "string") View.say(a.data); else View.table("res", View.found(a)); }
function query() { var f = View.all("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStr() { var f = View.all("qargs"); f.sTYPE = View.all("p_GetDataListStr").sTYPE; View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
View.choice("sCURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CODENAME", "NAME");
// the day starts as the first day of the books' month (GetData answers the month, yyyy-MM)
View.post('<%= Url.Action("GetData") %>', {}, function (a) { var d = document.querySelector("#qargs input[name=sVOUDATE]"); if (!d.value && a.data) d.value = a.data + "-01"; View.say(""); query(); });
</script>
</asp:Content>
