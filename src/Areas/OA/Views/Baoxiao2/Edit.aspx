<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Baoxiao2 - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报销(流程) (Baoxiao2 - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFeeList</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', ['FeeName', 'Currency', 'Amount', 'Remark'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_DEPTNAME()">选择 DEPTNAME (GetDeptList)</button></div>
<div><button type="button" onclick="pick_CHEQUENO()">选择 CHEQUENO (GetUnusedCHEQUENUM)</button></div>
<div> <button type="button" onclick="GetThisFee()">GetThisFee</button></div>
<div><button type="button" onclick="JKFees()">借款明细 (Jiekuan2/GetJieKuan2Body)</button> <button type="button" onclick="AddJKFee()">AddJKFee 加入选中的借款明细</button> <button type="button" onclick="DelJKFee()">DelJKFee 移出选中的费用</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BXGID", "BSNO", "COMPANY", "DEPTNAME", "CREATEUSER", "CREATEDATE", "ISDELETE", "DELETEUSER", "DELETETIME", "BXSTATUS", "BXSTATUS_REF", "REMARK", "AMOUNT", "CHEQUENO", "CHEQUEAMOUNT", "ISVOU", "ISVOU_REF", "VOUCHERNO", "BXNO", "ISPAYED", "WORKFLOWID", "WORKFLOWUSING_GID", "RMBAMOUNT", "USDAMOUNT", "OTHERAMOUNT", "AUDITOR", "AUDITTIME", "ISJK"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList();
    });
}
function load_GetFeeList() { if (!View.col(loaded, "BXGID")) return View.table("sub_GetFeeList", []); View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { BXGID: (View.col(loaded, "BXGID") || View.col(loaded, "GID")) }, function () { View.editable("sub_GetFeeList"); }); }
function save() {
    var parts = View.parts(View.read("fields", loaded), 2);   // the record as the two parts that Save joins
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], FeeBody: JSON.stringify(View.rowsOf("sub_GetFeeList")), FeeDelBody: JSON.stringify(document.getElementById("sub_GetFeeList").deleted || []), Paybody: "[]", PayDelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { document.getElementById("sub_GetFeeList").deleted = []; load_GetFeeList(); }
    });
}
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
function GetThisFee() {
    View.load("result", '<%= Url.Action("GetThisFee") %>', { MBLNO: (View.col(loaded, "MBLNO") || View.col(loaded, "BXGID")) });
}
// The loans' detail rows not yet in a claim, chosen into this one (AddJKFee), or the claim's fee rows taken out (DelJKFee).
function JKFees() { View.load("result", '<%= Url.Action("GetJieKuan2Body", "Jiekuan2") %>', { condition: "isnull(JKGID,'')<>'' and isnull(BXGID,'')=''" }); }
function AddJKFee() {
    var rows = View.need("result"); if (!rows) return;
    View.post('<%= Url.Action("AddJKFee") %>', { BXGID: View.col(loaded, "BXGID"), FeeList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) { load_GetFeeList(); JKFees(); } });
}
function DelJKFee() {
    var rows = View.need("sub_GetFeeList"); if (!rows) return;
    View.post('<%= Url.Action("DelJKFee") %>', { FeeList: View.cols(rows, "GId") }, function (r) { if (r.Success || r.success) load_GetFeeList(); });
}
load();
</script>
</asp:Content>
