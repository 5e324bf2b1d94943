<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addFormRow('t_GetBodyList', 'r_GetBodyList', { ORDNO: '*', CTN_ID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button>
<button type="button" onclick="delCtn()">删除箱 (DeleteDetail)</button>
<button type="button" onclick="submitForm('<%= Url.Action("SubmitAuditForm") %>')">提交 (SubmitAuditForm)</button>
<button type="button" onclick="submitForm('<%= Url.Action("SubmitAuditBackForm") %>')">撤回 (SubmitAuditBackForm)</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ORDNO", "BSNO", "ORSTATUS", "ORSTATUSREF", "ORREASON", "BSDATE", "MBLNO", "CUSTNO", "CUSTOMERNAME", "ORDTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "PlACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "KGS", "TOTALNO", "CNTRTOTAL", "GOODSNAME", "INPUTBY", "INVNO", "CARGOID", "DCLASS", "HSCODE", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "STLNAME", "STLDATE", "OCEANFEE", "ISUSD", "ISCOMMISSIONBACK", "SALE", "CARRIER", "CARRIERATTN", "CARRIERTEL", "CARRIEREMAIL", "FORWARDER", "FORWARDERATTN", "FORWARDERTEL", "FORWARDEREMAIL", "PACKINGTYPE", "OP", "CUSTSERVICE", "DOC", "AUDITOPERATOR", "AUDITDATE", "OPERATORTEL", "OPERATOREMAIL", "ContractNo", "AMSShipper", "AMSConsignee", "AMSNotifyparty"]);
View.billPicks("fields");
View.rowForm("t_GetBodyList", "r_GetBodyList", ["CTN_ID", "ORDNO", "CTNNUM", "CTNALL", "REMARK"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("ORDNO", loaded.ORDNO) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetBodyList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function delCtn() { var rows = View.need("t_GetBodyList"); if (!rows || !confirm("Delete?")) return; if (rows[0].ORDNO !== "*") View.post('<%= Url.Action("DeleteDetail") %>', { data: JSON.stringify(rows[0]) }, load_GetBodyList); else View.delRows("t_GetBodyList"); }
// The booking as the form holds it, with its containers, submitted (ORSTATUS 1) or taken back (9); then reloaded.
function submitForm(url) {
    if (handle !== "edit") return alert("请先保存");
    var parts = View.parts(View.entered("fields", loaded), 2);
    View.post(url, { data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("t_GetBodyList")) }, function (r) { if (r.Success) View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("ORDNO", loaded.ORDNO) }, function (g) { loaded = View.record(g); View.fill("fields", loaded); subs(); }); });
}
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.ORDNO = "*"; var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "ORDNO", ["MBLNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
