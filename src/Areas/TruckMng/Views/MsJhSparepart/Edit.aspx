<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsJhSparepart - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>填写页 (MsJhSparepart - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_PcNo()">选择 PcNo (MsKfJh)</button>
<button type="button" onclick="pick_PluCode()">选择 PluCode</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["PcNo", "PluCode", "PluCode_Ref", "PluName", "Spec", "Unit", "TyreType", "TyreType_Ref", "JhDate", "JhBillNo", "OrgCode", "RealMil", "FPrice"]);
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
function pick_PluCode() { View.picker("PluCode", '<%= Url.Action("GetDataList", "MsTruckPlu") %>', { start: 0, limit: 100, sort: "", condition: "" }, { PluName: "PluName", Spec: "Spec", Unit: "Unit" }); }
// the batch, chosen from the stock-in rows that carry one (its price, FPrice, is that row's)
function pick_PcNo() { View.picker("PcNo", '<%= Url.Action("GetBodyInfoList", "MsKfJh") %>', { condition: "PcNo<>''" }, { PluCode: "PluCode", PluName: "PluName", Spec: "Spec", Unit: "Unit", JhBillNo: "BillNo", TyreType: "TyreType" }); }
load();
</script>
</asp:Content>
