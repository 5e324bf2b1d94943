<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeOpService - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>作业服务设定 (MsCodeOpService - Edit)</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDataCtnList</h3><div>
<button type="button" onclick="load_GetDataCtnList()">GetDataCtnList</button>
</div><table id="t_GetDataCtnList" border="1"></table>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addRow('t_GetBodyList', 'r_GetBodyList', { OS_ID: loaded.OS_ID, SerialNo: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button>
<h3>GetWorkList</h3><div>
<button type="button" onclick="load_GetWorkList()">GetWorkList</button>
</div><table id="t_GetWorkList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["OS_ID", "OPField", "CORPID", "SERVICENAME", "OPTYPE", "OPTYPESTR", "REMARK", "SORT"]);
function load_GetDataCtnList() { if (loaded) View.fetch('<%= Url.Action("GetDataCtnList") %>', { condition: View.key("OS_ID", loaded.OS_ID) }, function (a) { View.table("t_GetDataCtnList", View.found(a)); }); }
View.rowForm("t_GetBodyList", "r_GetBodyList", ["OS_ID", "SerialNo", "NAME", "WORKLOAD", "REMARK", "FEENAME"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("OS_ID", loaded.OS_ID) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function load_GetWorkList() { if (loaded) View.fetch('<%= Url.Action("GetWorkList") %>', { condition: View.key("OS_ID", loaded.OS_ID) }, function (a) { View.table("t_GetWorkList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetDataCtnList(); load_GetBodyList(); load_GetWorkList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []), bodywork: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "OS_ID", ["OPField", "CORPID", "SERVICENAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
