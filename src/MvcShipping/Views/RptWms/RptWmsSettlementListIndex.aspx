<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptWms - RptWmsSettlementListIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptWms - RptWmsSettlementListIndex</h2>

<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ISLOCK <input name="ISLOCK" /></label>
<label>DUINO <input name="DUINO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="add()">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('RptWmsSettlementListEdit', '<%= Url.Action("RptWmsSettlementListEdit") %>')">RptWmsSettlementListEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<div id="actions">
<fieldset id="p_GetBLListData"><legend>GetBLListData 计算仓储费</legend><label>客户 CUSTOMERNAME <input id="f_BLCUSTOMER" name="BLCUSTOMER" /></label> <label>WMSNO <input name="BLWMSNO" /></label> <label>strSTARTBILLINGDATE <input name="strSTARTBILLINGDATE" /></label> <label>strENDBILLINGDATE <input name="strENDBILLINGDATE" /></label> <button type="button" onclick="act_GetBLListData()">GetBLListData</button></fieldset>
<fieldset id="p_GetMblnoDetailList"><legend>GetMblnoDetailList</legend><label>condition2 <input name="condition2" /></label> <button type="button" onclick="act_GetMblnoDetailList()">GetMblnoDetailList</button></fieldset>
<span id="p_GetFeeDetailList"><button type="button" onclick="act_GetFeeDetailList()">GetFeeDetailList</button></span>
<fieldset id="p_Save2"><legend>Save2</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_Save2()">Save2</button></fieldset>
<fieldset id="p_GetDataListSum"><legend>GetDataListSum</legend><label>opstatus <input name="opstatus" /></label> <label>hjname <input name="hjname" /></label> <button type="button" onclick="act_GetDataListSum()">GetDataListSum</button></fieldset>
<fieldset id="p_Delete_Main"><legend>Delete_Main</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_Delete_Main()">Delete_Main</button></fieldset>
<fieldset id="p_Delete_Detail"><legend>Delete_Detail</legend><label>DUIGID <input name="DUIGID" /></label> <label>strBLNOs <input name="strBLNOs" /></label> <button type="button" onclick="act_Delete_Detail()">Delete_Detail</button></fieldset>
<fieldset id="p_setislock"><legend>setislock</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_setislock()">setislock</button></fieldset>
<fieldset id="p_setnotlock"><legend>setnotlock</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_setnotlock()">setnotlock</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
var handle = "add", loaded = null;
View.form("fields", ["GID", "ISLOCK", "DUINO", "CUSTOMERNAME", "STARTBILLINGDATE", "ENDBILLINGDATE", "REMARK", "CORPID", "CREATEUSER", "CREATETIME", "ISMAKEOUT", "MAKEOUTUSER", "MAKEOUTTIME"]);
function load(h, cond) { handle = h; var f = {}; f.handle = h; f.condition = cond; View.post('<%= Url.Action("GetData") %>', f, function (r) { loaded = View.record(r); View.fill("fields", loaded); }); }
function add() { load("add", ""); }
function openRow(row) { load("edit", keyOf(row), row); }
function save() { var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { condition: "", opstatus: handle, data: JSON.stringify(rec) }, function (r) { var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CUSTOMERNAME", "ISLOCK", "DUINO"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); } query(); }); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
// A period's storage fees: the receipts (wms) entered by its end (condition, wms's own WMSDATE and WMSNO: the code puts it into a join of wms_in with wms too),
// the client's (condition3, on the receipts' rows), the issues by its end (condition4) and in it (condition2, on wms_out_detail's DODATE).
function act_GetBLListData() { var a = View.all("p_GetBLListData"), f = { start: 0, limit: 1000, sort: "", strSTARTBILLINGDATE: a.strSTARTBILLINGDATE, strENDBILLINGDATE: a.strENDBILLINGDATE };
    f.condition = a.strENDBILLINGDATE ? "WMSDATE<='" + a.strENDBILLINGDATE.replace(/'/g, "''") + " 23:59:59'" : "1=1"; if (a.BLWMSNO) f.condition += " and " + View.key("WMSNO", a.BLWMSNO);
    f.condition3 = a.BLCUSTOMER ? View.key("CUSTOMERNAME", a.BLCUSTOMER) : ""; f.condition4 = a.strENDBILLINGDATE ? "DODATE<='" + a.strENDBILLINGDATE.replace(/'/g, "''") + " 23:59:59'" : "";
    f.condition2 = a.strSTARTBILLINGDATE && f.condition4 ? "DODATE>='" + a.strSTARTBILLINGDATE.replace(/'/g, "''") + "' and " + f.condition4 : "";
    View.post('<%= Url.Action("GetBLListData") %>', f, shown); }
function act_GetMblnoDetailList() { var f = View.read("p_GetMblnoDetailList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetMblnoDetailList") %>', f, shown); }
function act_GetFeeDetailList() { var f = View.read("p_GetFeeDetailList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFeeDetailList") %>', f, shown); }
function act_Save2() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_Save2"); f.condition = View.condition("search"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Save2") %>', f, query); }
function act_GetDataListSum() { var f = View.read("p_GetDataListSum"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListSum") %>', f, shown); }
function act_Delete_Main() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete_Main?")) return; var f = View.read("p_Delete_Main"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("Delete_Main") %>', f, query); }
function act_Delete_Detail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete_Detail?")) return; var f = View.read("p_Delete_Detail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete_Detail") %>', f, query); }
function act_setislock() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_setislock"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("setislock") %>', f, query); }
function act_setnotlock() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_setnotlock"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("setnotlock") %>', f, query); }
query();
add();
</script>
</asp:Content>
