<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Baoxiao - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>费用报销 (Baoxiao - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFeeList 获取报销明细</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', ['GId', 'BsNo', 'FeeStatus', 'FeeStatus_Ref', 'FeeType', 'FeeType_Ref', 'FeeName', 'FeeName_Ref', 'FeeDescription', 'CustomerType', 'CustomerName', 'CustomerName_Ref', 'Unit', 'UnitPrice', 'Quantity', 'Amount', 'Currency', 'ExChangerate', 'Reason', 'Remark', 'Commissionrate', 'Settlement', 'Invoice', 'OrderAmount', 'OrderInvoice', 'SubmitDate', 'Auditoperator', 'AuditDate', 'EnteroPerator', 'EnterDate', 'MODIFIEDTIME', 'MODIFIEDUSER', 'DebitNo', 'IsDebit', 'IsOpen', 'IsAdvancedpay', 'Sort', 'IsInvoice', 'FeeFrt', 'IsCrmOrderFee', 'AuditStatus', 'InvoiceNum', 'ChequeNum', 'WmsOutBsNo'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_DEPTNAME()">选择 DEPTNAME (GetDeptList)</button></div>
<div><button type="button" onclick="pick_CHEQUENO()">选择 CHEQUENO (GetUnusedCHEQUENUM)</button></div>
<div> <button type="button" onclick="GetThisFee()">GetThisFee 获取该报销的费用</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BXGID", "BSNO", "COMPANY", "DEPTNAME", "CREATEUSER", "CREATEDATE", "ISDELETE", "DELETEUSER", "DELETETIME", "BXSTATUS", "BXSTATUS_REF", "REMARK", "AMOUNT", "CHEQUENO", "CHEQUEAMOUNT", "ISVOU", "ISVOU_REF", "VOUCHERNO", "BXNO", "ISPAYED", "WORKFLOWID", "WORKFLOWUSING_GID", "RMBAMOUNT", "USDAMOUNT", "OTHERAMOUNT", "AUDITOR", "AUDITTIME", "ISJK"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList();
    });
}
function load_GetFeeList() { if (!View.col(loaded, "BXGID")) return View.table("sub_GetFeeList", []); View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { BXGID: (View.col(loaded, "BXGID") || View.col(loaded, "GID")) }, function () { View.editable("sub_GetFeeList"); }); }
function save() {
    var fees = View.rowsOf("sub_GetFeeList"), sum = 0;   // the claim's AMOUNT: its fee rows' Amount
    for (var i = 0; i < fees.length; i++) sum += Number(fees[i].Amount) || 0;
    document.getElementById("f_AMOUNT").value = sum;
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), FeeBody: JSON.stringify(View.rowsOf("sub_GetFeeList")), FeeDelBody: JSON.stringify(document.getElementById("sub_GetFeeList").deleted || []), Paybody: "[]", PayDelbody: "[]", feeUnUnionBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFeeList();
    });
}
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
function GetThisFee() {
    View.load("result", '<%= Url.Action("GetThisFee") %>', { MBLNO: (View.col(loaded, "MBLNO") || View.col(loaded, "BXGID")) });
}
load();
</script>
</asp:Content>
