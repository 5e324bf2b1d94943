<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CRM_QUOTATION_CARRIER - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>CRM_QUOTATION_CARRIER - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pickClient()">选 CLIENTGID / SHORTNAME</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<h3>GetDetailList</h3>
<table id="t_detail" border="1"></table>
<table id="r_detail"></table><button type="button" onclick="View.addFormRow('t_detail', 'r_detail', { GID: View.guid(), LINKGID: '' })">新行</button><button type="button" onclick="View.setRow('t_detail', 'r_detail')">改行</button><button type="button" onclick="delDetail()">删行</button>
<script type="text/javascript">
// the quotation's rates (crm_quotation_detail, linked by LINKGID): Save takes them as DetailBody (a new one with its own GID and no LINKGID) and DetailDelBody
View.rowForm("t_detail", "r_detail", ["FEENAME", "CURRENCY", "UNIT", "UNITPRICE", "CTN", "CTNPRICE", "_20GP", "_40GP", "_40HC", "REMARK"]);
function loadDetail() { if (loaded && loaded.GID) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("LINKGID", loaded.GID) }, function (a) { View.table("t_detail", View.found(a)); document.getElementById("t_detail").deleted = []; }); }
function delDetail() { var t = document.getElementById("t_detail"), gone = View.need("t_detail"); if (!gone) return; t.deleted = (t.deleted || []).concat(gone.filter(function (r) { return r.LINKGID; })); View.table("t_detail", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); }
// the client is chosen from the clients' list: its GID and short name
function pickClient() { View.load("result", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); document.getElementById("result").onopen = function (row) { document.getElementById("f_CLIENTGID").value = row.GId; document.getElementById("f_SHORTNAME").value = row.CustName; }; }
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BLTYPE", "BLSTATUS_REF", "BLSTATUS", "CLIENTGID", "SHORTNAME", "DESCRIPTION", "SALE", "QUOTATIONDATE", "ASKDATE", "CORPID", "PORTLOAD", "PORTDISCHARGE", "LANE", "CARRIER", "ETD", "ETA", "ENTREPORT", "TT", "GOODSNAME", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CONTACTNAME", "VALIDDATE", "WEEK", "TimeMark", "PORTLOAD_REF", "PORTDISCHARGE_REF", "TEL", "EMAIL", "CTN", "CTNNUM", "CTN2", "CTNNUM2", "_20GP", "_40GP", "_40HC", "_45", "VALIDDATE_END", "GETBJ"]);
function subs() { if (handle !== "edit") return; loadDetail(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), BLTYPE: View.query("BLTYPE") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), DetailBody: JSON.stringify(View.rowsOf("t_detail")), DetailDelBody: JSON.stringify(document.getElementById("t_detail").deleted || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && d && d.GID) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
