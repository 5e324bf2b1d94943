<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CRM_QUOTATION_CUST - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>CRM_QUOTATION_CUST - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pickClient()">选 CLIENTGID / SHORTNAME</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<h3>GetCARRIERList</h3><div>
<button type="button" onclick="load_GetCARRIERList()">GetCARRIERList</button>
<fieldset id="p_DelCARRIER"><legend>DelCARRIER</legend><button type="button" onclick="act_DelCARRIER()">DelCARRIER</button></fieldset>
</div><table id="t_GetCARRIERList" border="1"></table>
<table id="r_GetCARRIERList"></table><button type="button" onclick="View.addFormRow('t_GetCARRIERList', 'r_GetCARRIERList', { GID: View.guid(), LINKGID: '' })">新行</button><button type="button" onclick="View.setRow('t_GetCARRIERList', 'r_GetCARRIERList')">改行</button>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
<fieldset id="p_AddDetail"><legend>AddDetail</legend><label>BJ_GID <input name="BJ_GID" /></label> <label>XJ_GID <input name="XJ_GID" /></label> <label>CARRIER <input name="CARRIER" /></label> <button type="button" onclick="act_AddDetail()">AddDetail</button></fieldset>
<fieldset id="p_DelDetail"><legend>DelDetail</legend><button type="button" onclick="act_DelDetail()">DelDetail</button></fieldset>
</div><table id="t_GetDetailList" border="1"></table>
<table id="r_GetDetailList"></table><button type="button" onclick="View.addFormRow('t_GetDetailList', 'r_GetDetailList', { GID: View.guid(), LINKGID: '' })">新行</button><button type="button" onclick="View.setRow('t_GetDetailList', 'r_GetDetailList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BLTYPE", "BLSTATUS_REF", "BLSTATUS", "CLIENTGID", "SHORTNAME", "DESCRIPTION", "SALE", "QUOTATIONDATE", "ASKDATE", "CORPID", "PORTLOAD", "PORTDISCHARGE", "LANE", "CARRIER", "ETD", "ETA", "ENTREPORT", "TT", "GOODSNAME", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CONTACTNAME", "VALIDDATE", "WEEK", "TimeMark", "PORTLOAD_REF", "PORTDISCHARGE_REF", "TEL", "EMAIL", "CTN", "CTNNUM", "CTN2", "CTNNUM2", "_20GP", "_40GP", "_40HC", "_45", "VALIDDATE_END", "GETBJ"]);
View.rowForm("t_GetCARRIERList", "r_GetCARRIERList", ["CARRIER", "FREEDAYS", "REMARK", "VALIDDATE", "VALIDDATE_END"]);
function load_GetCARRIERList() { if (loaded) View.fetch('<%= Url.Action("GetCARRIERList") %>', { condition: View.key("LINKGID", loaded.GID) }, function (a) { View.table("t_GetCARRIERList", View.found(a)); }); }
View.rowForm("t_GetDetailList", "r_GetDetailList", ["FEETYPE", "FEENAME", "UNIT", "UNITPRICE", "CURRENCY", "CARRIER", "CARRIER_REF", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CTN", "CTNNUM", "CTN2", "CTNPRICE", "CTNPRICE2", "ETD", "SHORTNAME", "ISUSE", "_20GP", "_40GP", "_40HC", "_45"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("LINKGID", loaded.GID) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetCARRIERList(); load_GetDetailList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), BLTYPE: View.query("BLTYPE") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded);
    // Save writes the box counts into its SQL as numbers: an empty one goes as 0
    ["_20GP", "_40GP", "_40HC", "_45", "CTNNUM", "CTNNUM2"].forEach(function (k) { if (!rec[k]) rec[k] = "0"; });
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), DetailBody: JSON.stringify(View.rowsOf("t_GetDetailList")), DetailDelBody: "[]", CARRIERBody: JSON.stringify(View.rowsOf("t_GetCARRIERList")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && d && d.GID) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
// the client is chosen from the clients' list: its GID and short name
function pickClient() { View.load("result", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); document.getElementById("result").onopen = function (row) { document.getElementById("f_CLIENTGID").value = row.GId; document.getElementById("f_SHORTNAME").value = row.CustName; }; }
// the chosen rows' GIDs, as bill
function act_DelCARRIER() { var rows = View.need("t_GetCARRIERList"); if (!rows) return; if (!confirm("DelCARRIER?")) return; var f = { bill: View.cols(rows, "GID") }; View.post('<%= Url.Action("DelCARRIER") %>', f, function () { load_GetCARRIERList(); }); }
function act_AddDetail() { var f = View.read("p_AddDetail"); if (!f.CARRIER) f.CARRIER = loaded.CARRIER; View.post('<%= Url.Action("AddDetail") %>', f, function () { load_GetDetailList(); }); }
function act_DelDetail() { var rows = View.need("t_GetDetailList"); if (!rows) return; if (!confirm("DelDetail?")) return; var f = { bill: View.cols(rows, "GID") }; View.post('<%= Url.Action("DelDetail") %>', f, function () { load_GetDetailList(); }); }
</script>
</asp:Content>
