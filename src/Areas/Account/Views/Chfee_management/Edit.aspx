<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_management - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>管理费用 (Chfee_management - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFeeList</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', ['CUSTOMERSIDE', 'FEENAME', 'REMARK', 'CUSTBANK', 'CUSTACCOUNT'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["Feeid", "FEESTATUS", "FEETYPE", "AMOUNT", "FEEDATE", "CREATEDATE", "CREATOR", "VOUCHERNO", "ISVOU", "AUDITDATE", "AUDITOR", "OPERATORSIDE", "OPERATORSIDE_Ref", "REMARK", "TimeMark", "CURRENCY", "EXCHANGERATE", "ACCDATE", "FeeStatus_Ref", "FeeType_Ref"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList();
    });
}
function load_GetFeeList() { View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { condition: View.key("Feeid", View.col(loaded, "Feeid")) }, function () { View.editable("sub_GetFeeList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), FeeBody: JSON.stringify(View.rowsOf("sub_GetFeeList")), FeeDelBody: JSON.stringify(document.getElementById("sub_GetFeeList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFeeList();
    });
}
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
