<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwSofp - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwSofp - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
</div><table id="t_GetDetailList" border="1"></table>
<table id="r_GetDetailList"></table><button type="button" onclick="View.addRow('t_GetDetailList', 'r_GetDetailList', { GID: loaded.GID })">新行</button><button type="button" onclick="View.setRow('t_GetDetailList', 'r_GetDetailList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "TEMPLATE", "ACCDATE", "LINENUM", "LINENUM1", "ACCTYPE", "QTYLASTBLC", "QTYYEARBLC", "LINENUM2", "ACCTYPE2", "QTYLASTBLC2", "QTYYEARBLC2", "STARTGID", "CORPID", "MODIFIEDUSER", "MODIFIEDTIME"]);
View.rowForm("t_GetDetailList", "r_GetDetailList", ["GID", "LINKGID", "LINKNUM", "ACCGID", "LINENUM", "OPERATORS", "ACCESS", "QTYLASTBLC", "QTYYEARBLC", "MODIFIEDUSER", "MODIFIEDTIME", "ACCNAME", "ACCDATE", "ACCIDNAME"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { ACCDATE: loaded.ACCDATE, condition: View.key("GID", loaded.GID) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetDetailList(); }
loaded = {}; View.fill("fields", loaded);
function act_DeleteDetail() { var rows = View.need("t_GetDetailList"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, function () { load_GetDetailList(); }); }
</script>
</asp:Content>
