<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_cheque - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>支票管理 (Chfee_cheque - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CHEQUENO()">选择 CHEQUENO (GetUnusedCHEQUENUM)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME", "CHEQUENO", "CHEQUECUSTNAME", "CHEQUEMAKETIME", "YEAR", "MONTH", "DAY", "YEARUPPER", "MONTHUPPER", "DAYUPPER", "MAKETIMEUPPER", "CHEQUECURRENCY", "CHEQUEAMOUNT", "CHEQUETYPE", "PURPOSE", "PASSWORD", "CHEQUEAMOUNTUPPER", "BAIYI", "SHIYI", "QIANWAN", "BAIWAN", "SHIWAN", "WAN", "QIAN", "BAI", "SHI", "YUAN", "JIAO", "FEN", "ISDELETE", "DELETEOPERATOR", "DELOPERATORNAME", "DELETETIME", "ISPRINT", "PAYBANK", "PAYBANKACCOUNT", "PAYEEBANK", "PAYEEBANKACCOUNT", "PAYEEADR", "ISAUDIT", "AUDITOPERATOR", "AUDITDATE", "CREATEUSER", "CREATEUSERREF", "CREATETIME", "REMARK", "COMPANYID", "BILLSTATUS", "BILLSTATUSREF", "BANKID"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
load();
</script>
</asp:Content>
