<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBulkPc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>散货派车 (ValreRelBulkPc - Edit)</h2>
<table id="fields"></table>
<label>chache <input id="a_Save_chache" value="false" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList") %>', { condition: '' })">选择 TruckNo</button>
<button type="button" onclick="View.picker('DrvName', '<%= Url.Action("GetDrvNameList") %>', { condition: '' }, { DrvCode: 'DrvCode', Mobile: 'Mobile' })">选择 DrvName</button>
<table id="result" border="1"></table>
<h3>GetBodyList</h3>
<button type="button" onclick="View.addRow('sub_GetBodyList', ['BillNo', 'SerialNo', 'BulkBillNo', 'GId', 'CustCode', 'CustCode_Ref', 'CustName', 'PayCustCode', 'PayCustCode_Ref', 'PayCustName', 'TransPrice', 'ClsName', 'PackSpec', 'DepartureDate', 'DepartureTime', 'LoadPlace', 'UnLoadPlace', 'PlanOverLoadMil', 'PlanNoLoadMil', 'PlanLoadCount', 'OverLoadMil', 'NoLoadMil', 'LoadCount', 'Weight', 'TransTotal', 'TruckNo', 'DrvName', 'WorkTime', 'UnLoadCount', 'RatedFuel', 'TonMil', 'HeapWeight', 'OneMil'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CustCode: 'CustCode', CustName: 'CustName' })">选中行的 CustCode (GetCustomRefList)</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { PayCustCode: 'CustCode', PayCustName: 'CustName' })">选中行的 PayCustCode (GetCustomRefList)</button>
<table id="sub_GetBodyList" border="1"></table>
<h3>GetBulkBillNoList</h3>
<button type="button" onclick="View.addRow('sub_GetBulkBillNoList', ['BillNo'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBulkBillNoList')">删除行</button>
<table id="sub_GetBulkBillNoList" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "UserName", "OrgName", "TruckNo", "DrvCode", "DrvName", "Mobile", "ExpDate", "DstArea", "DetiNation", "FactoryAddr", "LinkMan", "LinkTel", "NoLoadMil", "OverLoadMil", "RatedFuel", "RealFuel", "Ton", "LoadCount", "Remark", "BillStatus", "FeeStatus", "OilticketNO"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
        load_GetBulkBillNoList();
    });
}
function load_GetBodyList() { View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetBodyList"); }); }
function load_GetBulkBillNoList() { View.load("sub_GetBulkBillNoList", '<%= Url.Action("GetBulkBillNoList") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")) }, function () { View.editable("sub_GetBulkBillNoList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetBodyList")), delbody: JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []), chache: View.val("a_Save_chache", loaded, "chache") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList();
        if (r.Success || r.success) load_GetBulkBillNoList();
    });
}
load();
</script>
</asp:Content>
