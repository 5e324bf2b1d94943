<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CRM_QUOTATION_CUST - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>CRM_QUOTATION_CUST - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetCARRIERList</h3><div>
<button type="button" onclick="load_GetCARRIERList()">GetCARRIERList</button>
<fieldset id="p_DelCARRIER"><legend>DelCARRIER</legend><label>bill <input name="bill" /></label> <button type="button" onclick="act_DelCARRIER()">DelCARRIER</button></fieldset>
</div><table id="t_GetCARRIERList" border="1"></table>
<table id="r_GetCARRIERList"></table><button type="button" onclick="View.addFormRow('t_GetCARRIERList', 'r_GetCARRIERList', { GID: loaded.GID })">新行</button><button type="button" onclick="View.setRow('t_GetCARRIERList', 'r_GetCARRIERList')">改行</button>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
<fieldset id="p_AddDetail"><legend>AddDetail</legend><label>BJ_GID <input name="BJ_GID" /></label> <label>XJ_GID <input name="XJ_GID" /></label> <label>CARRIER <input name="CARRIER" /></label> <button type="button" onclick="act_AddDetail()">AddDetail</button></fieldset>
<fieldset id="p_DelDetail"><legend>DelDetail</legend><label>bill <input name="bill" /></label> <button type="button" onclick="act_DelDetail()">DelDetail</button></fieldset>
</div><table id="t_GetDetailList" border="1"></table>
<table id="r_GetDetailList"></table><button type="button" onclick="View.addFormRow('t_GetDetailList', 'r_GetDetailList', { GID: loaded.GID })">新行</button><button type="button" onclick="View.setRow('t_GetDetailList', 'r_GetDetailList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BLTYPE", "BLSTATUS_REF", "BLSTATUS", "CLIENTGID", "SHORTNAME", "DESCRIPTION", "SALE", "QUOTATIONDATE", "ASKDATE", "CORPID", "PORTLOAD", "PORTDISCHARGE", "LANE", "CARRIER", "ETD", "ETA", "ENTREPORT", "TT", "GOODSNAME", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CONTACTNAME", "VALIDDATE", "WEEK", "TimeMark", "PORTLOAD_REF", "PORTDISCHARGE_REF", "TEL", "EMAIL", "CTN", "CTNNUM", "CTN2", "CTNNUM2", "_20GP", "_40GP", "_40HC", "_45", "VALIDDATE_END", "GETBJ"]);
View.rowForm("t_GetCARRIERList", "r_GetCARRIERList", ["GID", "LINKGID", "LINKGID2", "CARRIER", "FREEDAYS", "REMARK", "VALIDDATE", "VALIDDATE_END"]);
function load_GetCARRIERList() { if (loaded) View.fetch('<%= Url.Action("GetCARRIERList") %>', { condition: View.key("GID", loaded.GID) }, function (a) { View.table("t_GetCARRIERList", View.found(a)); }); }
View.rowForm("t_GetDetailList", "r_GetDetailList", ["GID", "LINKGID", "LINKGID2", "FEETYPE", "FEENAME", "UNIT", "UNITPRICE", "CURRENCY", "CARRIER", "CARRIER_REF", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CTN", "CTNNUM", "CTN2", "CTNPRICE", "CTNPRICE2", "ETD", "SHORTNAME", "ISUSE", "_20GP", "_40GP", "_40HC", "_45"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("GID", loaded.GID) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetCARRIERList(); load_GetDetailList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), BLTYPE: View.query("BLTYPE") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), DetailBody: JSON.stringify(document.getElementById("t_GetDetailList").rowsData || []), DetailDelBody: "[]", CARRIERBody: JSON.stringify(document.getElementById("t_GetCARRIERList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["BLTYPE", "BLSTATUS_REF", "BLSTATUS"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function act_DelCARRIER() { if (!confirm("DelCARRIER?")) return; var f = View.read("p_DelCARRIER"); View.post('<%= Url.Action("DelCARRIER") %>', f, function () { load_GetCARRIERList(); }); }
function act_AddDetail() { var f = View.read("p_AddDetail"); if (!f.CARRIER) f.CARRIER = loaded.CARRIER; View.post('<%= Url.Action("AddDetail") %>', f, function () { load_GetDetailList(); }); }
function act_DelDetail() { if (!confirm("DelDetail?")) return; var f = View.read("p_DelDetail"); View.post('<%= Url.Action("DelDetail") %>', f, function () { load_GetDetailList(); }); }
</script>
</asp:Content>
