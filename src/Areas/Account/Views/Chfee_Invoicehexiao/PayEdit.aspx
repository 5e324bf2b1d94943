<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - PayEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票核销 (Chfee_Invoicehexiao - PayEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_BANK()">选择 BANK (GetBank)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><label>billcurr <input id="a_AddPayBill_billcurr" value="" /></label> <button type="button" onclick="AddPayBill()">AddPayBill</button></div>
<div> <button type="button" onclick="GetPayListData()">GetPayListData 反入账</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BILLNO", "BILLSTATUS", "CURR", "CUSTOMERNAME", "INVOICECUSTNAME", "INVNO", "AMOUNT", "INVAMOUNT", "TAXRATE", "TAX", "INVDATE", "TAXCODE", "ADDRTEL", "BANK", "REMARKS", "ISAPP", "OP", "OPDATE", "BALBILLNO", "PAYBILLNO"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CURR() { View.picker("CURR", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BANK() { View.picker("BANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
// the chosen pay applications in the write-off's currency (CURR); where the action answers the other currencies'
// rates, they are shown in "result", chosen there and AddPayBill is pressed again, which sends them (storeCurrExrate)
var payList = null;
function AddPayBill() {
    var rates = null;
    if (payList) { rates = View.need("result"); if (!rates) return; } else { payList = View.need("result"); if (!payList) return; }
    View.post('<%= Url.Action("AddPayBill") %>', { billno: View.col(loaded, "billno"), paylist: JSON.stringify(payList), billcurr: View.val("a_AddPayBill_billcurr", loaded, "CURR"), storeCurrExrate: JSON.stringify(rates || []) }, function (r) {
        var d = r.Data || r.data; if (d instanceof Array) { View.table("result", d); View.editable("result"); } else { payList = null; if (r.Success || r.success) load(); }
    });
}
// the write-off's customer's pay applications (cm.CUSTOMERNAME of ch_fee_payapplication)
function GetPayListData() {
    payList = null;
    View.load("result", '<%= Url.Action("GetPayListData") %>', { condition: View.key("cm.CUSTOMERNAME", View.col(loaded, "CUSTOMERNAME")), sort: "" });
}
load();
</script>
</asp:Content>
