<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwCurrencyRate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwCurrencyRate - Edit</h2>

<!-- Save links the rates to the currency that it is sent by name (currency), not to a typed LINKGID -->
<div id="cur"><label>currency <input id="f_currency" name="currency" value="<%: Request["currency"] ?? "" %>" /></label> <button type="button" onclick="View.picker('currency', '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { currency: 'CODENAME' })">选 currency</button></div>
<table id="result" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "LINKGID", "ACCDATE", "BEGRATE", "ENDRATE", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "ISDELETE", "DELETEUSER", "DELETETIME"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), currency: View.query("currency") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([rec]), currency: document.getElementById("f_currency").value }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["LINKGID", "ACCDATE", "BEGRATE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
