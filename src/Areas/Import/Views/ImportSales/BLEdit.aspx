<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportSales - BLEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>销售订单 (ImportSales - BLEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CARGONAME()">选择 CARGONAME (GetCargoRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "SALESNO", "CUSTOMERNAME", "OP", "SALER", "CORPID", "DEPTGID", "CARGONAME", "REMARK", "CURRENCY", "EXCHANGERATE", "AMOUNT", "AMOUNTRMB", "SALESDATE", "DELIVERYDATE", "DELIVERYADDRESS", "DELIVERYCONTACTS", "DELIVERYTEL", "BSSTATUS", "FEESTATUS", "TimeMark", "OPRef", "SALERRef", "BSSTATUSRef", "FEESTATUSRef", "DELIVERYWEIGHT", "MAINSTATE", "SALESTATUS", "MAINSTATERef", "SALESTATUSRef", "Forecast_Amount", "Forecast_Remain", "WHX_YS", "KERENKUAN", "DAIRENKUAN", "REPLY", "ISMAKED", "PREPAYMENT", "FUNDRATE", "SALES_AMOUNT", "SALES_SETTLEMENT", "SALEINFO", "DeliveryInfo", "PAYCOMPANY", "AMOUNTRMB_ACT", "AMOUNTRMB_REMAIN", "ArrivalDate", "ISINVOICE", "ISINVOICE_REF", "port"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), SaleDetailList: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CARGONAME() { View.picker("CARGONAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
