<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_HH_ZY_Audit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>货代转运审核 (ValreRel_HH_ZY_Audit - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" id="pick_TruckNo" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' })">选择 TruckNo</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "OrgCode", "Destination", "ExpDate", "TruckNo", "ContractNo", "MBLNO", "CargoQty", "Tons", "Distance", "Pay_Distance", "Price_1", "Price_2", "Amount_1", "Amount_2", "In_Province", "Remark", "Paid_Amount_1", "Paid_Amount_2", "Remain_Amount_1", "Remain_Amount_2", "In_Province_REF", "HZSTATUS", "HZSTATUS_REF", "BillingType", "BillingTypeREF", "Tax", "Pay_Amount_2", "Property", "TaxAmount_1", "TaxAmount_2", "agio_Amount_1", "agio_Amount_2", "AmountPaid_1", "AmountPaid_2", "AmountPaid_1_Ref", "AmountPaid_2_Ref", "Price_3", "Amount_3", "agio_Amount_3", "BizProperty_REF", "OWNER_REF"]);
View.choice("Destination", '<%= Url.Action("GetDataList", "CityDistance") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "NAME", "NAME");   // a place of the distances' list
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([View.read("fields", loaded)]), delbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
