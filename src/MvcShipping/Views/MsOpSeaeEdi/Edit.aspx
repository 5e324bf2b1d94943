<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeaeEdi - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeaeEdi - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>集装箱 (GetBodyList)</h3>
<table id="ctn" border="1"></table><table id="r_ctn"></table>
<button type="button" onclick="View.addFormRow('ctn', 'r_ctn', { MFNO: '*', CTN_ID: View.guid() })">新行</button><button type="button" onclick="View.setRow('ctn', 'r_ctn')">改行</button><button type="button" onclick="delRows('ctn', '<%= Url.Action("DeleteDetail") %>')">删行 (DeleteDetail)</button>
<h3>货物 (GetCargoList): 一行在所选集装箱下</h3>
<table id="cargo" border="1"></table><table id="r_cargo"></table>
<button type="button" onclick="addCargo()">新行</button><button type="button" onclick="View.setRow('cargo', 'r_cargo')">改行</button><button type="button" onclick="delRows('cargo', '<%= Url.Action("DeleteDetailCargo") %>')">删行 (DeleteDetailCargo)</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["MFNO", "CORPID", "BSNO", "MASTERNO", "EDITYPE", "EDISTATUS", "INPUTBY", "INPUTDATE", "CUSTNO", "MBLNO", "HBLNO", "SHIPPERNAME", "SHIPPERADDR1", "SHIPPERADDR2", "SHIPPERADDR3", "SHIPPERCITY", "SHIPPERPROVINCE", "SHIPPERPOSTCODE", "SHIPPERCOUNTRY", "SHIPPERATTN", "SHIPPERTEL", "CONSIGNEENAME", "CONSIGNEEADDR1", "CONSIGNEEADDR2", "CONSIGNEEADDR3", "CONSIGNEECITY", "CONSIGNEEPROVINCE", "CONSIGNEEPOSTCODE", "CONSIGNEECOUNTRY", "CONSIGNEEATTN", "CONSIGNEETEL", "ISSAMECONSIGNEE", "NOTIFYPARTYNAME", "NOTIFYPARTYADDR1", "NOTIFYPARTYADDR2", "NOTIFYPARTYADDR3", "NOTIFYPARTYCITY", "NOTIFYPARTYPROVINCE", "NOTIFYPARTYPOSTCODE", "NOTIFYPARTYCOUNTRY", "NOTIFYPARTYATTN", "NOTIFYPARTYTEL", "NOTIFYPARTY2NAME", "NOTIFYPARTY2ADDR1", "NOTIFYPARTY2ADDR2", "NOTIFYPARTY2ADDR3", "NOTIFYPARTY2CITY", "NOTIFYPARTY2PROVINCE", "NOTIFYPARTY2POSTCODE", "NOTIFYPARTY2COUNTRY", "NOTIFYPARTY2ATTN", "NOTIFYPARTY2TEL", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "SERVICE", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "KGS", "CBM", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "HUMIDITY", "FREIGHTAGMNO", "SHIPIMO", "CARRIERID", "ORDERNO", "FILEROLE", "PACKINGTYPE", "SHIPSERVICENO", "TRANSTYPE", "FILETYPE", "ISLASTHBL", "BLFRT", "ISSUEPLACE", "ETDTIME", "AGENTID", "CNTRSEALNO", "SENDTIME", "STATUS", "YARD", "CHANGERESON", "CARRIER", "DCARRIER", "FORWARDER", "CNTRNO", "CTNNUM", "REMARKS", "ARVESSEL", "ARVOYNO", "ARSHIPSERVICENO", "ARSHIPIMO"]);
View.billPicks("fields");
// The record's containers and cargo: new rows (MFNO *) are inserted by the Save under the record, the others updated;
// 删行 on a stored row deletes it at once (DeleteDetail by CTN_ID, DeleteDetailCargo by GID), a new one is only taken out.
View.rowForm("ctn", "r_ctn", ["CTN_ID", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "PKGS", "KINDPKGS", "KGS", "CBM", "MARKS", "DESCRIPTION", "HTS", "GOODVALUE"]);
View.rowForm("cargo", "r_cargo", ["CTN_ID", "CNTRNO", "PKGS", "KINDPKGS", "KGS", "CBM", "DUNNO", "HTS", "GOODVALUE"]);
function addCargo() { var c = View.need("ctn"); if (c) View.addFormRow("cargo", "r_cargo", { MFNO: "*", GID: View.guid(), CTN_ID: c[0].CTN_ID, CNTRNO: c[0].CNTRNO }); }
function delRows(id, url) {
    var rows = View.need(id); if (!rows || !confirm("Delete?")) return;
    var t = document.getElementById(id); View.table(id, t.rowsData.filter(function (r) { return rows.indexOf(r) < 0; }));
    rows.forEach(function (r) { if (r.MFNO && r.MFNO !== "*") View.post(url, { data: JSON.stringify(r) }); });
}
function rowsOf(id) { return View.rowsOf(id).map(function (r) { if (id === "ctn") { r.MARKS = r.MARKS || ""; r.DESCRIPTION = r.DESCRIPTION || ""; } return r; }); }
function subs() {
    if (handle !== "edit") return;
    View.load("ctn", '<%= Url.Action("GetBodyList") %>', { condition: View.key("MFNO", loaded.MFNO) });
    View.load("cargo", '<%= Url.Action("GetCargoList") %>', { condition: View.key("MFNO", loaded.MFNO) });
}
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: JSON.stringify(rowsOf("ctn")), cargobody: JSON.stringify(rowsOf("cargo")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "MFNO", ["MBLNO", "CUSTNO", "CORPID"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
