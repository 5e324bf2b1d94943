<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="audit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>预校验预审页面(外贸) (audit - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetAuditStatusList 获取列表数据(外贸)</h3>
<button type="button" onclick="View.addRow('sub_GetAuditStatusList', ['GID', 'BSNO', 'RECEIPTNAME', 'MODIFIEDTIME', 'MODIFIEDUSER', 'AUDITSTATUS', 'CZSTATUS'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetAuditStatusList')">删除行</button>
<table id="sub_GetAuditStatusList" border="1"></table>
<h3>GetAuditStatusBodyList 获取轨迹表体数据列表(外贸)</h3>
<button type="button" onclick="View.addRow('sub_GetAuditStatusBodyList', ['GID', 'BSNO', 'LINKID', 'MODIFIEDTIME', 'MODIFIEDUSER', 'AUDITSTATUS', 'CZSTATUS'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetAuditStatusBodyList')">删除行</button>
<table id="sub_GetAuditStatusBodyList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["cgid", "name", "country", "AppNo", "ValidDate", "weight", "Inspection_Buyer", "Inspection_Contacter", "Inspection_Tel", "Inspection_Email", "Inspection_Code", "Inspection_DeliveryAddress", "CTN", "BILLTRANCNO", "ywtype", "id", "ContractNo", "HTH", "seller", "company", "companyname", "buyer", "STT", "countryid", "creator", "Auditor", "Mainstate", "MainstateRef", "ShipCompany_id", "BillNo", "BillType", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "SecurityDeposit", "TimeMark", "cicode", "ciname", "creattime", "Audittime", "Freetime", "port", "remark", "portRef", "CIQ_licence", "CIQ_canbesearch", "TRADINGAGENCY", "MZBZ", "HaveContract", "HaveCargoMark", "HAVESAMPLE", "CHECKSAMPLE", "MBLNOREPEAT", "MODIFIEDUSER", "MODIFIEDTIME"]);
function load() { loaded = loaded || {}; }
function load_GetAuditStatusList() { View.load("sub_GetAuditStatusList", '<%= Url.Action("GetAuditStatusList") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")) }, function () { View.editable("sub_GetAuditStatusList"); }); }
function load_GetAuditStatusBodyList() { View.load("sub_GetAuditStatusBodyList", '<%= Url.Action("GetAuditStatusBodyList") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")) }, function () { View.editable("sub_GetAuditStatusBodyList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), CargoBody: "[]", CargoDelBody: "[]", Receiptbody: "[]", Receiptdelbody: "[]", AppstateBody: "[]", AppstateDelBody: "[]", AuditStatus: JSON.stringify(View.rowsOf("sub_GetAuditStatusList")), AuditStatusDel: JSON.stringify(document.getElementById("sub_GetAuditStatusList").deleted || []), AuditStatusBody: JSON.stringify(View.rowsOf("sub_GetAuditStatusList")), AuditStatusDelBody: JSON.stringify(document.getElementById("sub_GetAuditStatusList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetAuditStatusList();
        if (r.Success || r.success) load_GetAuditStatusBodyList();
    });
}
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
