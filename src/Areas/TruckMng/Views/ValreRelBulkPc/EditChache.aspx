<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBulkPc - EditChache" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>散货派车 (ValreRelBulkPc - EditChache)</h2>
<table id="fields"></table>
<label>chache <input id="a_Save_chache" value="false" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "TruckNo", "TruckNo_Ref", "DrvCode", "DrvName", "DrvName_Ref", "Mobile", "ExpDate", "ContainerType", "ContainerType_Ref", "ContainerQty", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "YardCode", "YardCode_Ref", "YardName", "RtnYardCode", "RtnYardCode_Ref", "RtnYardName", "FuelQty", "OilLrDate", "OilUser", "OilUser_Ref", "FeeStatus"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]", delbody: "[]", chache: View.val("a_Save_chache", loaded, "chache") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
