<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBulk - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>散货托单 (ValreRelBulk - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('SalesCode', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { SalesCode: 'UserCode', SalesName: 'UserName' })">选择 SalesCode</button>
<button type="button" onclick="View.picker('CustCode', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CustName: 'CustName' })">选择 CustCode</button>
<button type="button" onclick="View.picker('PayCustCode', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { PayCustCode: 'CustCode', PayCustName: 'CustName' })">选择 PayCustCode</button>
<table id="result" border="1"></table>
<h3>GetBodyList</h3>
<button type="button" onclick="View.addRow('sub_GetBodyList', [])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<table id="sub_GetBodyList" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "WcDate", "UserCode", "UserName", "OrgCode", "OrgName", "RptDate", "YwType", "TimeMark", "GId", "SalesCode", "SalesCode_Ref", "SalesName", "CustCode", "CustCode_Ref", "CustName", "CustLinkman", "DetiNation", "LinkTel", "Shipper", "Consignee", "CustDate", "DepartureDate", "ArrivalDate", "ClsName", "PackSpec", "CargoLevel", "LoadItem", "Vessel", "Weight", "LoadPlace", "UnLoadPlace", "OneMil", "PayCustCode", "PayCustCode_Ref", "PayCustName", "PayDate", "TransPrice", "LoadPrice", "BillStatus", "BillStatus_Ref", "RealWeight", "DumpPrice"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
    });
}
function load_GetBodyList() { View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetBodyList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetBodyList")), delbody: JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList();
    });
}
load();
</script>
</asp:Content>
