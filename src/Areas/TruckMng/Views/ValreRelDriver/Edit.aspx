<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelDriver - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>司机信息 (ValreRelDriver - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFileList 获取文件图片信息列表</h3>
<button type="button" onclick="addFile()">添加行</button>
<button type="button" onclick="DeleteUploadFile()">删除行 (DeleteUploadFile 执行附件删除)</button>
<button type="button" onclick="SaveFile()">SaveFile 保存附件行 (FILENAME, FILETYPE)</button>
<table id="sub_GetFileList" border="1"></table>
<div id="up_UploadFile_fields"><label>UploadFile 选中的保存过的附件行的文件 <input type="file" name="LoadImage" /></label> <input type="hidden" name="fileGid" id="fileGid" /> <button type="button" onclick="UploadFile()">UploadFile</button></div>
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
// A driver's attachments (info_files under its GID): a new row (PID *) is added by SaveFile under the driver, its file then
// uploaded into the chosen saved row (LoadImage, fileGid); DeleteUploadFile deletes the chosen saved rows by their GIDs.
function addFile() {
    View.addRow("sub_GetFileList", ["GID", "PID", "FILENAME", "FILETYPE", "UPLOADEMPLY", "UPLOADDATE"]);
    var t = document.getElementById("sub_GetFileList"), r = t.rowsData[t.rowsData.length - 1];
    r.GID = View.guid(); r.PID = "*"; r.UPLOADDATE = new Date().toISOString().slice(0, 10); View.table("sub_GetFileList", t.rowsData); View.editable("sub_GetFileList");
}
function SaveFile() {
    if (handle !== "edit") { alert("请先保存司机"); return; }
    View.post('<%= Url.Action("SaveFile") %>', { bsno: View.col(loaded, "GID"), body: JSON.stringify(View.rowsOf("sub_GetFileList").map(function (r) { delete r.IMGFILE; return r; })) }, function (r) { if (r.Success || r.success) load_GetFileList(); });
}
function UploadFile() {
    var rows = View.need("sub_GetFileList"); if (!rows) return;
    if (rows[0].PID === "*") { alert("请先保存附件行 (SaveFile)"); return; }
    document.getElementById("fileGid").value = rows[0].GID; View.upload('<%= Url.Action("UploadFile") %>', "up_UploadFile_fields");
}
function DeleteUploadFile() {
    var rows = View.need("sub_GetFileList"); if (!rows || !confirm("DeleteUploadFile?")) return;
    var saved = rows.filter(function (r) { return r.PID !== "*"; });
    View.delRows("sub_GetFileList");
    if (saved.length) View.post('<%= Url.Action("DeleteUploadFile") %>', { data: View.cols(saved, "GID") }, function (r) { if (r.Success || r.success) load_GetFileList(); });
}
load();
</script>
</asp:Content>
