<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GARTADOR - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口合同台账 (GARTADOR - Index)</h2>
<div id="search">
<label>BillNo <input name="M.BillNo" /></label>
<label>name <input name="cg.name" /></label>
<label>ContractNo <input name="M.ContractNo" /></label>
<label>VOUCHERNO <input name="M.VOUCHERNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'GARTADOR.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataList_ALL()">GetDataList_ALL 获取数据集合</button></div>
<div><label>callback <input id="a_GetDataList_ALL_OUT_callback" value="" /></label> <button type="button" onclick="GetDataList_ALL_OUT()">GetDataList_ALL_OUT 获取数据集合</button></div>
<div> <button type="button" onclick="GetEditList_ALL()">GetEditList_ALL</button></div>
<div> <button type="button" onclick="GetDataList_ALL_single()">GetDataList_ALL_single 获取数据集合</button></div>
<div> <button type="button" onclick="GetDataList_HT()">GetDataList_HT 获取一票合同数据集合</button></div>
<div> <button type="button" onclick="GetData_HT()">GetData_HT 一票合同数据</button></div>
<div><label>id <input id="a_GetLastCZ_id" value="" /></label> <label>cargo_id <input id="a_GetLastCZ_cargo_id" value="" /></label> <button type="button" onclick="GetLastCZ()">GetLastCZ 获取最近一次存仓明细数据集合</button></div>
<div> <button type="button" onclick="GetML()">GetML 获取码料数据集合</button></div>
<div> <button type="button" onclick="SaveList()">SaveList 返回修改</button></div>
<div><label>USERID <input id="f_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="GetReceiptList()">GetReceiptList</button></div>
<div> <button type="button" onclick="GetAppstate()">GetAppstate</button></div>
<div> <button type="button" onclick="GetKC()">GetKC</button></div>
<div><label>tablename <input id="a_GetField_tablename" value="" /></label> <label>fieldid <input id="a_GetField_fieldid" value="" /></label> <label>fieldvalue <input id="a_GetField_fieldvalue" value="" /></label> <button type="button" onclick="GetField()">GetField</button></div>
<div> <button type="button" onclick="GetChfee()">GetChfee</button></div>
<div><label>sql1 <input id="a_GetChfeeAndSaleDetail_sql1" value="" /></label> <label>sql2 <input id="a_GetChfeeAndSaleDetail_sql2" value="" /></label> <button type="button" onclick="GetChfeeAndSaleDetail()">GetChfeeAndSaleDetail 获取前面费用和保底合计</button></div>
<div> <button type="button" onclick="GetApp()">GetApp 获取匹配的申请状态数据集合</button></div>
<div> <button type="button" onclick="GetCountry()">GetCountry</button></div>
<div> <button type="button" onclick="SendXML()">SendXML 基本信息导入</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
View.choice("USERID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");   // the user, chosen from the users' list
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("M.id", View.col(row, "id"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetDataList_ALL() {
    View.load("result", '<%= Url.Action("GetDataList_ALL") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetDataList_ALL_OUT() {
    View.load("result", '<%= Url.Action("GetDataList_ALL_OUT") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), callback: View.val("a_GetDataList_ALL_OUT_callback", View.chosen(View.last || "grid")[0], "callback") });
}
function GetEditList_ALL() {
    View.load("result", '<%= Url.Action("GetEditList_ALL") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetDataList_ALL_single() {
    View.load("result", '<%= Url.Action("GetDataList_ALL_single") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetDataList_HT() {
    View.load("result", '<%= Url.Action("GetDataList_HT") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetData_HT() {
    View.load("result", '<%= Url.Action("GetData_HT") %>', { handle: "edit", condition: View.condition("search") });
}
function GetLastCZ() {
    View.load("result", '<%= Url.Action("GetLastCZ") %>', { handle: "edit", condition: View.condition("search"), id: View.val("a_GetLastCZ_id", View.chosen(View.last || "grid")[0], "id"), cargo_id: View.val("a_GetLastCZ_cargo_id", View.chosen(View.last || "grid")[0], "cargo_id") });
}
function GetML() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetML") %>', { contractno: View.col(rows[0], "contractno") });
}
function SaveList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveList") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("f_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function GetReceiptList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetReceiptList") %>', { condition: View.col(rows[0], "ContractNo") });
}
function GetAppstate() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetAppstate") %>', { condition: View.col(rows[0], "ContractNo") });
}
function GetKC() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetKC") %>', { condition: View.key("k.contractno", View.col(rows[0], "ContractNo")) });   // the chosen contract's storage rows
}
function GetField() {
    View.load("result", '<%= Url.Action("GetField") %>', { tablename: View.val("a_GetField_tablename", View.chosen(View.last || "grid")[0], "tablename"), fieldid: View.val("a_GetField_fieldid", View.chosen(View.last || "grid")[0], "fieldid"), fieldvalue: View.val("a_GetField_fieldvalue", View.chosen(View.last || "grid")[0], "fieldvalue") });
}
function GetChfee() {
    View.load("result", '<%= Url.Action("GetChfee") %>', { handle: "edit", condition: View.condition("search") });
}
function GetChfeeAndSaleDetail() {
    View.load("result", '<%= Url.Action("GetChfeeAndSaleDetail") %>', { sql1: View.val("a_GetChfeeAndSaleDetail_sql1", View.chosen(View.last || "grid")[0], "sql1"), sql2: View.val("a_GetChfeeAndSaleDetail_sql2", View.chosen(View.last || "grid")[0], "sql2") });
}
function GetApp() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetApp") %>', { condition: View.col(rows[0], "contractno") });
}
function GetCountry() {
    View.load("result", '<%= Url.Action("GetCountry") %>', { condition: View.condition("search") });
}
function SendXML() {
    View.post('<%= Url.Action("SendXML") %>', { condition: View.condition("search") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
