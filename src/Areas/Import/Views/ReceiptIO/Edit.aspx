<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ReceiptIO - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>单证收发 (ReceiptIO - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetBodyList 获得收费项目</h3>
<label>BSNO (合同) <select id="bsChoice"></select></label> <label>ReceiptName (单据类型) <input id="rName" /></label>
<label>NeedType (单据操作) <select id="rNeed"><option></option><option>接单</option><option>送单</option><option>回单</option><option>还单</option></select></label>
<button type="button" onclick="addBody()">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<table id="sub_GetBodyList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "TRANCNO", "CORPID", "DEPTGID", "OP", "CREATETIME", "REMARK", "IOTYPE", "IOTYPERef", "RecvCompany", "RecvName", "Remark"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
    });
}
function load_GetBodyList(said) { document.getElementById("sub_GetBodyList").deleted = []; View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { GID: View.col(loaded, "GID") }, function () { View.editable("sub_GetBodyList"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), Body: JSON.stringify(bodyRows()), DelBody: JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList(r.Message || r.message);
    });
}
// a document row: its bill chosen from the contracts' list, its type and operation; a new row's GID is "" (the save gives it one)
View.post('<%= Url.Action("GetDataList_ALL", "ImportTrade") %>', { start: 0, limit: 1000, sort: "", condition: "" }, function (r) {
    var list = View.found(r), sel = document.getElementById("bsChoice");
    for (var i = 0; i < list.length; i++) if (!sel.querySelector("option[value='" + list[i].ContractNo + "']")) sel.options.add(new Option(list[i].ContractNo + " " + list[i].HTH, list[i].ContractNo));
});
function addBody() {
    var t = document.getElementById("sub_GetBodyList"), rows = (t.rowsData || []).slice();
    rows.push({ GID: "", BSNO: document.getElementById("bsChoice").value, ReceiptName: document.getElementById("rName").value, NeedType: document.getElementById("rNeed").value });
    View.table("sub_GetBodyList", rows); View.editable("sub_GetBodyList");
}
function bodyRows() { return View.rowsOf("sub_GetBodyList").map(function (row) { ["GID", "ReceiptName", "NeedType"].forEach(function (k) { if (!row[k]) row[k] = ""; }); return row; }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
load();
</script>
</asp:Content>
