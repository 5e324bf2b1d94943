<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="PortOperate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港口操作 (PortOperate - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["country", "cgid", "name", "AppNo", "ValidDate", "weight", "ywtype", "id", "ContractNo", "HTH", "seller", "buyer", "STT", "countryid", "company", "companyname", "creator", "Auditor", "Mainstate", "MainstateRef", "ShipCompany_id", "BillNo", "BillType", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "TimeMark", "cicode", "ciname", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "portRef", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "Paydate", "Prepaydate", "MODIFIEDUSER", "MODIFIEDTIME"]);
function load() {
    if (!View.query("condition")) { loaded = {}; return; }
    View.post('<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), Receiptbody: "[]", Receiptdelbody: "[]", CargoBody: "[]", CargoDelBody: "[]", AppstateBody: "[]", AppstateDelBody: "[]", KCBody: "[]", KCDelBody: "[]", chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
