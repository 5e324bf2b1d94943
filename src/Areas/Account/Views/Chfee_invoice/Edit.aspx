<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoice - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票管理 (Chfee_invoice - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="search">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>HBLNO <input name="b.HBLNO" /></label>
<label>CUSTNO <input name="b.CUSTNO" /></label>
<button type="button" onclick="GetFeeDataList()">GetFeeDataList 查询客户的费用</button>
</div>
<h3>GetBillList 发票的费用</h3>
<button type="button" onclick="DelBill()">DelBill 删除费用</button>
<button type="button" onclick="GetBillSum()">GetBillSum 费用合计</button>
<table id="sub_GetBillList" border="1"></table>
<h3>GetDetailList</h3>
<button type="button" onclick="View.addRow('sub_GetDetailList', ['GID', 'PID', 'SERIALNO', 'GOODSNAME', 'GOODSNAMEREF', 'SPEC', 'UNIT', 'PKGS', 'TAXPRICE', 'PRICE', 'TAXRATE', 'AMOUNT', 'TAX', 'REMARK', 'GOODCODE'])">添加行</button>
<button type="button" onclick="DelInvDetail()">DelInvDetail 删除行</button>
<table id="sub_GetDetailList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="GetRemarksData()">GetRemarksData 按模板提取备注 (REMARK)</button></div>
<div><button type="button" onclick="pick_INVOICENO()">选择 INVOICENO (GetInvoiceNo)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATOR()">选择 OPERATOR (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATORNAME()">选择 OPERATORNAME (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_BANK()">选择 BANK (GetBank)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><label><input type="checkbox" id="o_islist" /> 每项费用一行发票明细 (islist)</label> <label><input type="checkbox" id="o_custgroup" /> 同组客户的费用 (custgroup)</label></div>
<div><button type="button" onclick="AddDetail()">AddDetail 加入选中的费用 (GetFeeDataList)</button> <button type="button" onclick="AddBill()">AddBill 加入选中费用的账单</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICECUSTNAME", "INVOICETYPE", "INVOICETYPEREF", "BILLSTATUS", "BILLSTATUSREF", "INVOICECATEGORY", "INVOICECATEGORYREF", "INVAMOUNT", "AMOUNT", "OTCURRAMOUNT", "AMOUNTCAPITAL", "EXCHANGERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "INVOICEMAKETIME", "OPERATOR", "OPERATORNAME", "OPERATETIME", "COMPANYID", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "BANK", "ACCOUNT", "LICENSECODE", "TAXCODE", "ISNEEDPRINT", "ISNEEDFEE", "ISDELETE", "DELETEOPERATOR", "DELOPERATORNAME", "DELETETIME", "VOUCHERNO", "VOUNO", "NOSTL", "FEEAMOUNT"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID"), isapp: View.query("isapp") || "false" }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetDetailList(); GetBillList();
    });
}
function load_GetDetailList() { View.load("sub_GetDetailList", '<%= Url.Action("GetDetailList") %>', { condition: View.key("PID", View.col(loaded, "GID")) }, function () { View.editable("sub_GetDetailList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetDetailList").map(function (d) { if (!d.GID) d.PID = "*"; return d; })) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { load_GetDetailList(); GetBillList(); }
    });
}
function GetRemarksData() {   // the invoice's bills written by the remarks template into REMARK (saved with the invoice)
    View.post('<%= Url.Action("GetRemarksData") %>', { billno: View.col(loaded, "BILLNO") }, function (r) { if ((r.Success || r.success) && (r.Data || r.data)) document.getElementById("f_REMARK").value = r.Data || r.data; });
}
function pick_INVOICENO() { View.picker("INVOICENO", '<%= Url.Action("GetInvoiceNo") %>', { condition: "" }); }
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_APPLICANT() { View.picker("APPLICANT", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATOR() { View.picker("OPERATOR", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATORNAME() { View.picker("OPERATORNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTBANK() { View.picker("CUSTBANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BANK() { View.picker("BANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_ACCOUNT() { View.picker("ACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function AddDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("f_CURRENCY", loaded, "CURRENCY"), islist: document.getElementById("o_islist").checked, GID: View.col(loaded, "GID"), invoiceno: View.val("f_INVOICENO", loaded, "INVOICENO") }, function (r) { if (r.Success || r.success) load(); });
}
function AddBill() {   // the fees chosen in the fee list (feesql f.GID in their CH_IDs); the other currencies' rates as View.addBills asks them
    View.addBills('<%= Url.Action("AddBill") %>', { bill: JSON.stringify(View.read("fields", loaded)), islist: document.getElementById("o_islist").checked, GID: View.col(loaded, "GID"), custgroup: document.getElementById("o_custgroup").checked }, load);
}
function DelBill() {
    var rows = View.need("sub_GetBillList"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function DelInvDetail() {
    var rows = View.need("sub_GetDetailList"); if (!rows) return;
    if (!confirm("DelInvDetail?")) return;
    View.post('<%= Url.Action("DelInvDetail") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), body: JSON.stringify(rows), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function GetBillList() {
    View.load("sub_GetBillList", '<%= Url.Action("GetBillList") %>', { condition: View.key("c.BILLNO", View.col(loaded, "BILLNO")), sort: "" });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum") %>', { condition: View.key("c.BILLNO", View.col(loaded, "BILLNO")) });
}
// the invoice customer's fees (f.CUSTOMERNAME) by the bills' columns (b.); DoAmount (in the invoice's currency) and StlAmount typed for AddDetail
function GetFeeDataList() {
    var c = View.condition("search"), cust = View.col(loaded, "CUSTOMERNAME") ? View.key("f.CUSTOMERNAME", View.col(loaded, "CUSTOMERNAME")) : "";
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: cust + (cust && c ? " and " : "") + c }, function (rows) {
        for (var i = 0; i < rows.length; i++) if (!Number(rows[i].DoAmount)) rows[i].DoAmount = rows[i].StlAmount;   // the amount to invoice starts at the fee's balance
        View.table("result", rows); View.editable("result");
    });
}
load();
</script>
</asp:Content>
