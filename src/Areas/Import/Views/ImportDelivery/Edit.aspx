<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportDelivery - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>出运通知控制器 (ImportDelivery - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetDetailList 出运明细 (its weight and box count typed into)</h3>
<button type="button" onclick="DeleteDetail()">DeleteDetail</button>
<table id="sub_detail" border="1"></table>
<h3>销售明细 of the chosen SALESNO (AddDetail adds the chosen ones)</h3>
<button type="button" onclick="AddDetail()">AddDetail</button>
<table id="saledetail" border="1"></table>
<h3>GetFeeList</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', ['GID', 'VISIBLERANGE', 'OPERATERANGE'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CONTACT()">选择 CONTACT (GetCustomContactList)</button></div>
<div> <button type="button" onclick="SaveFee()">SaveFee</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "SALESNO", "DELIVERYNO", "DELIVERYDATE", "CUSTOMERNAME", "CORPID", "DEPTGID", "OP", "SALER", "CONTACT", "TEL", "TRUCKNO", "WAREHOUSE", "REMARK", "BSSTATUS", "OUTRECEIPT", "SFKC", "SFCM", "TIMEMARK", "CORPRef", "DEPTRef", "OPRef", "SALERRef", "DeliveryInfo", "DeliveryType", "DeliveryType_REF"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList(); load_detail();
    });
}
// the sales order is chosen from the orders' list; the delivery's details (by D.DELIVERYNO) and the order's sale details that AddDetail adds (their GIDs)
View.choice("SALESNO", '<%= Url.Action("GetDataList", "ImportSales") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "SALESNO", "SALESNO").onchose = function () { load_detail(); };
function load_detail(said) {
    View.load("sub_detail", '<%= Url.Action("GetDetailList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("D.DELIVERYNO", View.col(loaded, "DELIVERYNO")) }, function () { View.editable("sub_detail"); if (said) View.say(said); });
    View.load("saledetail", '<%= Url.Action("GetDetailList", "ImportSales") %>', { start: 0, limit: 1000, sort: "", condition: View.key("s.SALESNO", View.val("f_SALESNO")) });
}
function DeleteDetail() {
    var rows = View.need("sub_detail"); if (!rows || !confirm("Delete?")) return;
    View.post('<%= Url.Action("DeleteDetail") %>', { DELIVERYNO: View.col(loaded, "DELIVERYNO"), GIDList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) load_detail(r.Message || r.message); });
}
function load_GetFeeList() { View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { DELIVERYNO: (View.col(loaded, "DELIVERYNO") || View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetFeeList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), DeliveryDetailList: JSON.stringify(View.rowsOf("sub_detail")), chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { load_GetFeeList(); load_detail(r.Message || r.message); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CONTACT() { View.picker("CONTACT", '<%= Url.Action("GetCustomContactList", "BasicDataRef", new { area = "CommMng" }) %>', { custCode: View.col(loaded, "custCode") }); }
function AddDetail() {
    var rows = View.need("saledetail"); if (!rows) return;
    if (!View.col(loaded, "DELIVERYNO")) { alert("请先保存"); return; }
    View.post('<%= Url.Action("AddDetail") %>', { DELIVERYNO: View.col(loaded, "DELIVERYNO"), DetailList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) load_detail(r.Message || r.message); });
}
function SaveFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveFee") %>', { SALESNO: (View.col(loaded, "SALESNO") || View.col(loaded, "GID")), chfeebody: JSON.stringify(rows), chfeedelbody: "[]" }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
