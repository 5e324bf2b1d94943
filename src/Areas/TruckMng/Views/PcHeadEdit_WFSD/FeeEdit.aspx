<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="PcHeadEdit_WFSD - FeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>外协派车 (PcHeadEdit_WFSD - FeeEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_BLTYPE()">选择 BLTYPE (GetCodeBLTYPEList)</button></div>
<div><button type="button" onclick="pick_KINDPKGS()">选择 KINDPKGS (GetCodePackageList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "ywType", "PcBillType", "PcBillTypeREF", "timeMark", "gId", "PGid", "BLTYPE", "RowNumber", "ExpDate", "GroupDate", "ArriveDate", "ReturnDate", "CustomerName", "F_CustomerName", "DrvName", "TruckNo", "MblNo", "LinkMan", "DstArea", "DetiNation", "ContainerQty", "Ton", "LoadCount", "LoadPlace", "TruckSpec", "IsDouble", "Property", "YUNFEI", "HCHJ", "ZXF", "DDF", "QTFee", "TotalFee", "Remark", "FEESTATUS", "UserCode", "UserName", "OrgCode", "OrgName", "LrDate", "Ddcode", "PCSTATUSREF", "RefBillNo", "RefBillNose", "MblNoSe", "VoyVeg", "EtDate", "ContainerType", "LinkTel", "YardName", "LinkManSe", "LinkTelSe", "RtnYardName", "BsType", "ChangedReson", "CustName", "CustLikeManName", "CustTel", "RoadFee", "FactoryAddr", "DispatchName", "INVOICENO", "KINDPKGS", "CUSTNO"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("SaveWFSD") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_BLTYPE() { View.picker("BLTYPE", '<%= Url.Action("GetCodeBLTYPEList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_KINDPKGS() { View.picker("KINDPKGS", '<%= Url.Action("GetCodePackageList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
load();
</script>
</asp:Content>
