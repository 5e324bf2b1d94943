<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoSaleProfitShareSet - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoSaleProfitShareSet - Index</h2>

<div id="search">
<label>PLANNAME <input name="PLANNAME" /></label>
<label>ISSTOPMONTH <input name="ISSTOPMONTH" /></label>
<label>POORDAY <input name="POORDAY" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<!-- the chosen plan's rows, listed below (res); a delete takes the row chosen there -->
<span id="p_GetSaleProfitDetailDataList"><button type="button" onclick="act_GetSaleProfitDetailDataList()">GetSaleProfitDetailDataList</button></span>
<span id="p_DeleteSaleProfitDetail"><button type="button" onclick="act_DeleteSaleProfitDetail()">DeleteSaleProfitDetail</button></span>
<span id="p_GetSaleProfitLxDataList"><button type="button" onclick="act_GetSaleProfitLxDataList()">GetSaleProfitLxDataList</button></span>
<span id="p_DeleteSaleProfitLx"><button type="button" onclick="act_DeleteSaleProfitLx()">DeleteSaleProfitLx</button></span>
<span id="p_GetSaleProfitSetDataList"><button type="button" onclick="act_GetSaleProfitSetDataList()">GetSaleProfitSetDataList</button></span>
<span id="p_DeleteSaleProfitSet"><button type="button" onclick="act_DeleteSaleProfitSet()">DeleteSaleProfitSet</button></span>
<fieldset id="p_SaveSaleProfitSet"><legend>SaveSaleProfitSet (the chosen plan to a salesman)</legend><label for="f_SALEID">SALE</label> <span><input id="f_SALEID" name="SALEID" readonly="readonly" /></span> <input id="f_SALE" name="SALE" type="hidden" /> <label>REMARKS <input name="REMARKS" /></label> <button type="button" onclick="act_SaveSaleProfitSet()">SaveSaleProfitSet</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function plan() { var rows = View.need("grid"); return rows ? rows[0] : null; }
var listed = null, urls = { Detail: ['<%= Url.Action("GetSaleProfitDetailDataList") %>', '<%= Url.Action("DeleteSaleProfitDetail") %>'],
    Lx: ['<%= Url.Action("GetSaleProfitLxDataList") %>', '<%= Url.Action("DeleteSaleProfitLx") %>'], Set: ['<%= Url.Action("GetSaleProfitSetDataList") %>', '<%= Url.Action("DeleteSaleProfitSet") %>'] };
function list(kind) { var r = plan(); if (!r) return; View.fetch(urls[kind][0], { condition: View.key("PLANID", r.GID), sort: "" }, function (a) { listed = kind; shown(a); }); }
function del(kind) { var rows = listed === kind ? View.need("res") : null; if (listed !== kind) alert("GetSaleProfit" + kind + "DataList"); if (!rows || !confirm("DeleteSaleProfit" + kind + "?")) return; View.post(urls[kind][1], { data: JSON.stringify(rows[0]) }, function () { list(kind); }); }
function act_GetSaleProfitDetailDataList() { list("Detail"); }
function act_DeleteSaleProfitDetail() { del("Detail"); }
function act_GetSaleProfitLxDataList() { list("Lx"); }
function act_DeleteSaleProfitLx() { del("Lx"); }
function act_GetSaleProfitSetDataList() { list("Set"); }
function act_DeleteSaleProfitSet() { del("Set"); }
// the salesman is chosen from the users' list (his GID as SALEID, his name as SALE)
View.choice("SALEID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "UserName").onchose = function () { var s = document.getElementById("c_SALEID"); document.getElementById("f_SALE").value = s.value ? s.options[s.selectedIndex].text : ""; };
function act_SaveSaleProfitSet() { var r = plan(); if (!r) return; var f = View.read("p_SaveSaleProfitSet"); f.GID = "*"; f.PLANID = r.GID; View.post('<%= Url.Action("SaveSaleProfitSet") %>', { body: JSON.stringify([f]) }, function () { list("Set"); }); }
query();
</script>
</asp:Content>
