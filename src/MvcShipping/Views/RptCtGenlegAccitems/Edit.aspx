<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCtGenlegAccitems - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCtGenlegAccitems - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "YEAR", "MONTH", "DAY", "LINKGID", "CURRENCY", "AMTYEARDR", "AMTYEARCR", "AMTYEARBLC", "AMTDR", "AMTCR", "AMTBLC", "AMTLASTDR", "AMTLASTCR", "AMTLASTBLC", "FCYYEARDR", "FCYYEARCR", "FCYYEARBLC", "FCYDR", "FCYCR", "FCYBLC", "FCYLASTDR", "FCYLASTCR", "FCYLASTBLC", "QTYYEARDR", "QTYYEARCR", "QTYYEARBLC", "QTYDR", "QTYCR", "QTYBLC", "QTYLASTDR", "QTYLASTCR", "QTYLASTBLC", "IsInitialEntry", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "ACCDATE", "STARTGID", "LINKCODE", "LINKNAME", "DC", "DC2", "iDR", "iCR"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
