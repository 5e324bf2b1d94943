<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsKfLy - HCEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>配件领用 (MsKfLy - HCEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('CkCode', '<%= Url.Action("GetCkCodeList", "MsLsPluAcc") %>', {}, { CkCode: 'OrgCode', CkName: 'OrgName' })">选择 CkCode</button>
<button type="button" onclick="View.picker('LyrCode', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { LyrCode: 'UserCode', LyrName: 'UserName' })">选择 LyrCode</button>
<button type="button" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList") %>', { condition: '' }, {})">选择 TruckNo</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserCode_Ref", "UserName", "TimeMark", "BillType", "BillType_Ref", "OrgCode", "OrgCode_Ref", "OrgName", "CkCode", "CkCode_Ref", "CkName", "LyDate", "LyrCode", "LyrCode_Ref", "LyrName", "LyCount", "TruckNo", "TruckNo_Ref", "Remark", "PluType", "PluType_Ref", "WxBillNo"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]", delbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
