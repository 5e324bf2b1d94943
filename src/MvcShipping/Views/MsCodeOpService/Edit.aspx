<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeOpService - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>作业服务设定 (MsCodeOpService - Edit)</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div id="b_body"></div>
<h3>GetWorkList</h3><div id="b_work"></div>
<script type="text/javascript">
// the sub-lists that Save replaces as a whole: every save sends them all
View.subList("b_body", "t_body", ["SerialNo", "NAME", "WORKLOAD", "REMARK"]);
View.subList("b_work", "t_work", ["SerialNo", "NAME", "WORKLOAD", "FEENAME", "REMARK"]);

var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["OS_ID", "OPField", "CORPID", "SERVICENAME", "OPTYPE", "OPTYPESTR", "REMARK", "SORT"]);
function subs() { if (handle !== "edit") return; View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("OS_ID", loaded.OS_ID) }, function (a) { View.table("t_body", View.found(a)); }); View.fetch('<%= Url.Action("GetWorkList") %>', { condition: View.key("OS_ID", loaded.OS_ID) }, function (a) { View.table("t_work", View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.OS_ID = View.guid(); /* Save keeps the key it is sent (the model's own default is *) */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(View.rowsOf("t_body")), bodywork: JSON.stringify(View.rowsOf("t_work")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "OS_ID", ["OPField", "CORPID", "SERVICENAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
