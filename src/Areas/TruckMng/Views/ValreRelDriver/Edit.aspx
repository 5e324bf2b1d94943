<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelDriver - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>司机信息 (ValreRelDriver - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFileList 获取文件图片信息列表</h3>
<button type="button" onclick="View.addRow('sub_GetFileList', [])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFileList')">删除行</button>
<table id="sub_GetFileList" border="1"></table>
<div id="acts">
<div> <button type="button" onclick="SaveFile()">SaveFile 保存上传的文件</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["RowNumber", "GID", "OrgCode", "DrvCode", "DrvName", "DrvClass", "DrvClass_Ref", "JzNo", "LzDate", "LimitDays", "DriverYears", "TruckType", "TruckType_Ref", "Licence", "YearCheckDate", "NextCheckDate", "NoticeDays", "Mobile", "OffTel", "Remark", "CertificateNo", "Addr"]);
// the truck type, chosen from its values (enum 99019)
View.choice("TruckType", '<%= Url.Action("GetTSysEnumValueList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "LangID=0 and EnumTypeID=99019" }, "EnumValueID", "EnumValueName");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        document.getElementById("c_TruckType").value = View.col(loaded, "TruckType");
        load_GetFileList();
    });
}
function load_GetFileList() { View.load("sub_GetFileList", '<%= Url.Action("GetFileList") %>', { PID: (View.col(loaded, "PID") || View.col(loaded, "GID")) }, function () { View.editable("sub_GetFileList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFileList();
    });
}
function SaveFile() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveFile") %>', { bsno: (View.col(loaded, "bsno") || View.col(loaded, "GID")), body: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
