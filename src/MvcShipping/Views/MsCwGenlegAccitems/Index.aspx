<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwGenlegAccitems - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwGenlegAccitems - Index</h2>

<div id="search">
<label>YEAR <input name="YEAR" /></label>
<label>MONTH <input name="MONTH" /></label>
<label>LINKGID <input name="LINKGID" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<fieldset id="p_GetISENABLE"><legend>GetISENABLE</legend><label>ISENABLE <input name="ISENABLE" /></label> <button type="button" onclick="act_GetISENABLE()">GetISENABLE</button></fieldset>
<fieldset id="p_setISENABLE"><legend>setISENABLE</legend><label>ISENABLE <input name="ISENABLE" /></label> <button type="button" onclick="act_setISENABLE()">setISENABLE</button></fieldset>
<fieldset id="p_setSTARTMONTH"><legend>setSTARTMONTH</legend><label>isSTART <input name="isSTART" /></label> <label>STARTMONTH <input name="STARTMONTH" /></label> <button type="button" onclick="act_setSTARTMONTH()">setSTARTMONTH</button></fieldset>
<fieldset id="p_GetSTARTMONTH"><legend>GetSTARTMONTH</legend><label>STARTGID <input name="STARTGID" /></label> <button type="button" onclick="act_GetSTARTMONTH()">GetSTARTMONTH</button></fieldset>
</div>
<table id="res" border="1"></table>
<h3>科目期初 (GetDataListCA)</h3>
<label>PACCGID (root: 全部一级科目) <input id="paccgid" value="root" /></label> <button type="button" onclick="accounts()">查询科目</button>
<button type="button" onclick="saveRow()">保存选中科目期初 (SaveRow)</button> <button type="button" onclick="totals()">试算平衡 (GetDataListHJ)</button>
<table id="ca" border="1"></table>
<table id="hj" border="1"></table>
<h4>选中科目的辅助核算期初 (GetDataEdit)</h4>
<table id="aux" border="1"></table>
<button type="button" onclick="delAux()">删除选中辅助期初 (DeleteDetail)</button>
<div id="lsBox"></div>
<button type="button" onclick="saveEdit()">保存辅助核算期初 (SaveEdit)</button>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.data); }); }   // its answer is the list's SQL text
function act_GetISENABLE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetISENABLE"); if (!f.ISENABLE) f.ISENABLE = rows[0].ISENABLE; View.post('<%= Url.Action("GetISENABLE") %>', f, shown); }
function act_setISENABLE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_setISENABLE"); if (!f.ISENABLE) f.ISENABLE = rows[0].ISENABLE; View.post('<%= Url.Action("setISENABLE") %>', f, query); }
function act_setSTARTMONTH() { var f = View.read("p_setSTARTMONTH"); View.post('<%= Url.Action("setSTARTMONTH") %>', f, query); }
function act_GetSTARTMONTH() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetSTARTMONTH"); if (!f.STARTGID) f.STARTGID = rows[0].STARTGID; View.post('<%= Url.Action("GetSTARTMONTH") %>', f, shown); }
// The accounts' opening balances (cw_accitems_gl under PACCGID, their DR and CR typed into the list): the chosen account's saved alone (SaveRow);
// an account kept by department, staff, client or item (ISDEPTACC...) gets its opening rows (DEPTACC, EMPLACC, CORPACC, ITEMACC, CURRENCY, DR, CR) saved with it (SaveEdit; a new row GID *),
// which its list shows (GetDataEdit by LINKGID) and a chosen one of them is deleted (DeleteDetail); GetDataListHJ tells whether debit and credit balance.
function accounts() { View.load("ca", '<%= Url.Action("GetDataListCA") %>', { PACCGID: document.getElementById("paccgid").value, condition: "" }, function () { View.editable("ca"); }); }
function account() { var rows = View.need("ca"); if (!rows) return null; var t = document.getElementById("ca"); return View.rowsOf("ca")[t.rowsData.indexOf(rows[0])]; }
function saveRow() { var a = account(); if (a) View.post('<%= Url.Action("SaveRow") %>', { data: JSON.stringify(a) }, function () { accounts(); aux(a); }); }
function totals() { View.load("hj", '<%= Url.Action("GetDataListHJ") %>', { condition: "" }); }
function aux(a) { View.load("aux", '<%= Url.Action("GetDataEdit") %>', { condition: View.key("LINKGID", a.GID) + " and IsInitialEntry=1" }); }
document.getElementById("ca").addEventListener("click", function () { var rows = View.chosen("ca"); if (rows.length) aux(rows[0]); });
View.subList("lsBox", "ls", ["DEPTACC", "EMPLACC", "CORPACC", "ITEMACC", "CURRENCY", "DR", "CR"], {});
// a row's client (CORPACC: the name that the vouchers' CUSTOMERNAME is matched with) chosen from the clients' list
View.choice("CORPACC", "/MvcShipping/MsInfoClient/GetDataListAll", { condition: "", sort: "" }, "SHORTNAME", "SHORTNAME");
function saveEdit() { var a = account(); if (!a) return; var body = View.rowsOf("ls").map(function (r) { return { GID: r.GID || "*", DEPTACC: r.DEPTACC || "", EMPLACC: r.EMPLACC || "", CORPACC: r.CORPACC || "", ITEMACC: r.ITEMACC || "", CURRENCY: r.CURRENCY || "RMB", DR: r.DR || "0", CR: r.CR || "0" }; });
    View.post('<%= Url.Action("SaveEdit") %>', { data: JSON.stringify(a), body: JSON.stringify(body) }, function (r) { if (r.Success) View.table("ls", []); accounts(); aux(a); }); }
function delAux() { var a = account(), rows = View.need("aux"); if (!a || !rows || !confirm("DeleteDetail?")) return; View.post('<%= Url.Action("DeleteDetail") %>', { dataER: JSON.stringify(a), data: JSON.stringify(rows[0]) }, function () { accounts(); aux(a); }); }
query(); accounts();
</script>
</asp:Content>
