<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpApplyService - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpApplyService - Edit</h2>

<table id="fields"></table>
<span id="p_bill"><label>bsno (报关业务) <input id="f_bsno" name="bsno" value="<%: Request["BsNo"] %>" /></label> <button type="button" onclick="View.picker('bsno', '<%= Url.Action("GetDataList", "MsOpApply") %>', { start: 0, limit: 100, sort: '', condition: '' })">选择 bsno (MsOpApply)</button>
<button type="button" onclick="View.picker('OPFIELD', '<%= Url.Action("GetDataList", "MsCodeOpService") %>', { start: 0, limit: 100, sort: '', condition: '' })">选择 OPFIELD (MsCodeOpService)</button></span>
<table id="result" border="1"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetServiceDetailList</h3><div>
<button type="button" onclick="load_GetServiceDetailList()">GetServiceDetailList</button>
</div><table id="t_GetServiceDetailList" border="1"></table>
<table id="r_GetServiceDetailList"></table><button type="button" onclick="View.addFormRow('t_GetServiceDetailList', 'r_GetServiceDetailList', { GID: '' })">新行</button><button type="button" onclick="View.setRow('t_GetServiceDetailList', 'r_GetServiceDetailList')">改行</button>
<h3>GetDataViewList</h3><div>
<button type="button" onclick="load_GetDataViewList()">GetDataViewList</button>
</div><table id="t_GetDataViewList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "OPFIELD", "GID", "STATUS", "OP", "INPUTBY", "SERVICE", "STARTDATETIME", "ENDOP", "PLANENDTIME", "ENDDATETIME", "REMARK"]);
View.rowForm("t_GetServiceDetailList", "r_GetServiceDetailList", ["GID", "BSNO", "OPFIELD", "SerialNo", "STATUS", "WORK", "STARTDATETIME", "NOFINISHRESON", "NEXTPLAN", "OTADVICE", "HELPOP", "ENDOP", "PLANENDTIME", "ENDDATETIME", "REMARK"]);
function load_GetServiceDetailList() { if (loaded) View.fetch('<%= Url.Action("GetServiceDetailList") %>', { BsNo: loaded.BSNO, OPField: loaded.OPFIELD, sort: "" }, function (a) { View.table("t_GetServiceDetailList", View.found(a)); }); }
function load_GetDataViewList() { if (loaded) View.fetch('<%= Url.Action("GetDataViewList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("s.GID", loaded.GID) }, function (a) { View.table("t_GetDataViewList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetServiceDetailList(); load_GetDataViewList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), BsNo: View.query("BsNo"), OPField: View.query("OPField") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add" && !rec.GID) rec.GID = View.guid(); View.post('<%= Url.Action("Save") %>', { bsno: rec.BSNO === "*" ? View.read("p_bill").bsno : rec.BSNO, data: JSON.stringify(rec), body: JSON.stringify(document.getElementById("t_GetServiceDetailList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["BSNO", "OPFIELD", "STATUS"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
