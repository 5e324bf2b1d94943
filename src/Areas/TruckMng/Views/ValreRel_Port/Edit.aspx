<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - Edit)</h2>
<div id="upFile">File <input type="file" name="file" /> BSNO <input name="BSNO" value="<%: Request["BSNO"] %>" /> priceAdd <input name="priceAdd" value="<%: Request["priceAdd"] %>" /> priceCut <input name="priceCut" value="<%: Request["priceCut"] %>" /> priceMul <input name="priceMul" value="<%: Request["priceMul"] %>" /> _20GPMul <input name="_20GPMul" value="<%: Request["_20GPMul"] %>" /> _40GPMul <input name="_40GPMul" value="<%: Request["_40GPMul"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "TRUCKNO", "DRVCODE", "EXPDATE", "ACCDATE", "Amount_1", "Amount_2", "REMARK", "BODYTYPE", "BODYTYPE_REF", "DRVNAME", "DRVMOBILE", "TimeMark", "Locked"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("SaveCtn") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), Ctn: "[]", CtnDel: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
