<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankDeploy - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankDeploy - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('ACCGID', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: 'DETAILED=1' }, { ACCGID: 'GID' })">选 ACCGID</button>
<table id="result" border="1"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "STARTROW", "ACCGID", "FCYNO", "ACCNAME2", "VOUDATE", "VOUTIME", "EXPLAN", "DR", "CR", "BLC", "STARTGID", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "MODIFIEDUSERNAME"]);
function subs() { if (handle !== "edit") return;  }
var currency = View.choice("FCYNO", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CODENAME", "NAME");
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); currency.value = loaded ? View.text(loaded.FCYNO) : ""; subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([rec]) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["STARTROW", "ACCGID", "FCYNO"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
