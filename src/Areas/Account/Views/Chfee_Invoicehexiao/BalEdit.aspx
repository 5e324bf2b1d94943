<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - BalEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票核销 (Chfee_Invoicehexiao - BalEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
</div>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div> <button type="button" onclick="DelBalBill()">DelBalBill 删除入账单账单</button></div>
<div> <button type="button" onclick="AddBalList()">AddBalList 新增入账单账单</button></div>
<div> <button type="button" onclick="GetDataList()">GetDataList 获取核销列表信息</button></div>
<div><label>isaudit <input id="a_GetAuditDataList_isaudit" value="" /></label> <button type="button" onclick="GetAuditDataList()">GetAuditDataList 获取核销审核信息</button></div>
<div> <button type="button" onclick="GetData()">GetData 获取核销数据</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLSTATUS", "BILLSTATUSREF", "CUSTOMERNAME", "CURR", "RATE", "AMOUNTRMB", "AMOUNTUSD", "BALAMOUNTRMB", "BALAMOUNTUSD", "STLAMOUNTRMB", "STLAMOUNTUSD", "AMOUNTOT", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "ENTERTIME", "AUDITUSER", "AUDITTIME", "COMPANYID", "REMARK"]);
function load() {
    View.post('<%= Url.Action("GetBalData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("SaveBal") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURR() { View.picker("CURR", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_APPLICANT() { View.picker("APPLICANT", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_AUDITUSER() { View.picker("AUDITUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function DelBalBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelBalBill?")) return;
    View.post('<%= Url.Action("DelBalBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function AddBalList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddBalList") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function GetDataList() {
    View.load("result", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetAuditDataList() {
    View.load("result", '<%= Url.Action("GetAuditDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), isaudit: View.val("a_GetAuditDataList_isaudit", loaded, "isaudit") });
}
function GetData() {
    View.load("result", '<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BILLNO", View.col(loaded, "BILLNO")) });
}
load();
</script>
</asp:Content>
