<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportDelivery - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>出运通知控制器 (ImportDelivery - Edit)</h2>
<table id="fields"></table>
<label>chfeebody <input id="a_Save_chfeebody" value="" /></label>
<label>chfeedelbody <input id="a_Save_chfeedelbody" value="" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFeeList</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', ['GID', 'VISIBLERANGE', 'OPERATERANGE'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CONTACT()">选择 CONTACT (GetCustomContactList)</button></div>
<div><label>DetailList <input id="a_AddDetail_DetailList" value="" /></label> <button type="button" onclick="AddDetail()">AddDetail</button></div>
<div> <button type="button" onclick="SaveFee()">SaveFee</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "SALESNO", "DELIVERYNO", "DELIVERYDATE", "CUSTOMERNAME", "CORPID", "DEPTGID", "OP", "SALER", "CONTACT", "TEL", "TRUCKNO", "WAREHOUSE", "REMARK", "BSSTATUS", "OUTRECEIPT", "SFKC", "SFCM", "TIMEMARK", "CORPRef", "DEPTRef", "OPRef", "SALERRef", "DeliveryInfo", "DeliveryType", "DeliveryType_REF"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList();
    });
}
function load_GetFeeList() { View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { DELIVERYNO: (View.col(loaded, "DELIVERYNO") || View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetFeeList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), DeliveryDetailList: "[]", chfeebody: View.val("a_Save_chfeebody", loaded, "chfeebody"), chfeedelbody: View.val("a_Save_chfeedelbody", loaded, "chfeedelbody") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFeeList();
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CONTACT() { View.picker("CONTACT", '<%= Url.Action("GetCustomContactList", "BasicDataRef", new { area = "CommMng" }) %>', { custCode: View.col(loaded, "custCode") }); }
function AddDetail() {
    View.post('<%= Url.Action("AddDetail") %>', { DELIVERYNO: (View.col(loaded, "DELIVERYNO") || View.col(loaded, "GID")), DetailList: View.val("a_AddDetail_DetailList", loaded, "DetailList") }, function (r) { if (r.Success || r.success) load(); });
}
function SaveFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveFee") %>', { SALESNO: (View.col(loaded, "SALESNO") || View.col(loaded, "GID")), chfeebody: JSON.stringify(rows), chfeedelbody: "[]" }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
