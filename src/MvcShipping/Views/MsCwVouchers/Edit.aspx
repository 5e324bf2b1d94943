<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchers - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchers - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
</div><table id="t_GetDetailList" border="1"></table>
<table id="r_GetDetailList"></table><button type="button" onclick="View.addFormRow('t_GetDetailList', 'r_GetDetailList', { ORDNO: loaded.ORDNO, GID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetDetailList', 'r_GetDetailList')">改行</button>
<h3>GetDataCwVVList</h3><div>
<button type="button" onclick="load_GetDataCwVVList()">GetDataCwVVList</button>
</div><table id="t_GetDataCwVVList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ORDNO", "VOUNO", "VKNO", "VOUDATE", "ACCYEAR", "ACCMONTH", "ATTACHS", "AMTDR", "AMTCR", "FCY", "QTY", "VOUPROP", "PREPARED", "CHECKED", "ENTERED", "ERRMSG", "ISDELETE", "DELETEUSER", "DELETETIME", "VOUALLNO", "ISEXPORT", "ISCHECKED", "CHECKEDTIME", "CarryOverType", "MODIFIEDUSER"]);
View.rowForm("t_GetDetailList", "r_GetDetailList", ["ITEMNAME", "DEPTNAME", "FCYAMT", "GID", "ORDNO", "ITEMNO", "ACCID", "PACCID", "ACCNAME", "PROPERTY", "GRADE", "DC", "AMTDR", "AMTCR", "ISFCY", "FCYNO", "FCYEXRATE", "FCYDR", "FCYCR", "QTYUNIT", "QTYDR", "QTYCR", "EXPLAN", "ISDEPTACC", "ISEMPLACC", "ISCORPACC", "ISITEMACC", "DEPTID", "EMPLID", "CORPID", "PITEMID", "ITEMID", "FIELD10", "FIELD9", "FIELD8", "FIELD7", "FIELD6", "FIELD5", "FIELD4", "FIELD3", "FIELD2", "FIELD1", "ISSYS", "FSETTLCODE", "FSETTLENO", "MODIFIEDUSER", "MODIFIEDTIME", "CUSTOMERNAME", "SALE", "BLNO", "ITEMGID", "DEPTGID", "ACCALL"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("ORDNO", loaded.ORDNO) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function load_GetDataCwVVList() { if (loaded) View.fetch('<%= Url.Action("GetDataCwVVList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("ORDNO", loaded.ORDNO) }, function (a) { View.table("t_GetDataCwVVList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetDetailList(); load_GetDataCwVVList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function act_DeleteDetail() { var rows = View.need("t_GetDetailList"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, function () { load_GetDetailList(); }); }
</script>
</asp:Content>
