<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelPc - Edit_ZALDEREN" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(ValreRelPc - Edit_ZALDEREN)</h2>
<table id="fields"></table>
<label>ctnbody <input id="a_Save_ctnbody" value="" /></label>
<label>ctndelbody <input id="a_Save_ctndelbody" value="" /></label>
<button type="button" onclick="save()">保存</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "TruckNo", "TruckNo_Ref", "DrvCode", "DrvName", "DrvName_Ref", "Mobile", "ExpDate", "ContainerType", "ContainerType_Ref", "ContainerQty", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "YardCode", "YardCode_Ref", "YardName", "RtnYardCode", "RtnYardCode_Ref", "RtnYardName", "FuelQty", "OilLrDate", "OilUser", "OilUser_Ref", "FeeStatus"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), refbillno: View.query("refbillno") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), ctnbody: View.val("a_Save_ctnbody", loaded, "ctnbody"), ctndelbody: View.val("a_Save_ctndelbody", loaded, "ctndelbody"), fixbody: "[]", fixdelbody: "[]", chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
