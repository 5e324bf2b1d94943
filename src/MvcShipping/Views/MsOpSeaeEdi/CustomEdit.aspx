<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeaeEdi - CustomEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报关 EDI (MsOpSeaeEdi - CustomEdit)</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<span id="p_send"><label>type (EDI 名称, 如 ZT, JJ) <input name="type" /></label> <label>filerole <input name="filerole" value="9" /></label>
<button type="button" onclick="send('<%= Url.Action("CustomEdiSenddata") %>')">发送 (CustomEdiSenddata)</button>
<button type="button" onclick="send('<%= Url.Action("CustomEdiSave") %>')">生成文件 (CustomEdiSave)</button></span>
<a id="ctns" href="<%= Url.Action("Edit") %>">集装箱与货物 (Edit)</a>
<button type="button" onclick="location.href = '<%= Url.Action("CustomIndex") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// A customs EDI record (op_seae_edi, EDITYPE CN): its head saved by Save (its containers and cargo are on the Edit, linked for the saved record),
// sent as shown (CustomEdiSenddata: data, data2) or written to a file (CustomEdiSave: headData, the saved record) for the EDI named by type.
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["MFNO", "CORPID", "BSNO", "MASTERNO", "EDITYPE", "EDISTATUS", "INPUTBY", "INPUTDATE", "CUSTNO", "MBLNO", "HBLNO", "SHIPPERNAME", "SHIPPERADDR1", "SHIPPERADDR2", "SHIPPERADDR3", "SHIPPERCITY", "SHIPPERPROVINCE", "SHIPPERPOSTCODE", "SHIPPERCOUNTRY", "SHIPPERATTN", "SHIPPERTEL", "CONSIGNEENAME", "CONSIGNEEADDR1", "CONSIGNEEADDR2", "CONSIGNEEADDR3", "CONSIGNEECITY", "CONSIGNEEPROVINCE", "CONSIGNEEPOSTCODE", "CONSIGNEECOUNTRY", "CONSIGNEEATTN", "CONSIGNEETEL", "ISSAMECONSIGNEE", "NOTIFYPARTYNAME", "NOTIFYPARTYADDR1", "NOTIFYPARTYADDR2", "NOTIFYPARTYADDR3", "NOTIFYPARTYCITY", "NOTIFYPARTYPROVINCE", "NOTIFYPARTYPOSTCODE", "NOTIFYPARTYCOUNTRY", "NOTIFYPARTYATTN", "NOTIFYPARTYTEL", "NOTIFYPARTY2NAME", "NOTIFYPARTY2ADDR1", "NOTIFYPARTY2ADDR2", "NOTIFYPARTY2ADDR3", "NOTIFYPARTY2CITY", "NOTIFYPARTY2PROVINCE", "NOTIFYPARTY2POSTCODE", "NOTIFYPARTY2COUNTRY", "NOTIFYPARTY2ATTN", "NOTIFYPARTY2TEL", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "SERVICE", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "KGS", "CBM", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "HUMIDITY", "FREIGHTAGMNO", "SHIPIMO", "CARRIERID", "ORDERNO", "FILEROLE", "PACKINGTYPE", "SHIPSERVICENO", "TRANSTYPE", "FILETYPE", "ISLASTHBL", "BLFRT", "ISSUEPLACE", "ETDTIME", "AGENTID", "CNTRSEALNO", "SENDTIME", "STATUS", "YARD", "CHANGERESON", "CARRIER", "DCARRIER", "FORWARDER", "CNTRNO", "CTNNUM", "REMARKS", "ARVESSEL", "ARVOYNO", "ARSHIPSERVICENO", "ARSHIPIMO"]);
View.billPicks("fields");
function subs() { document.getElementById("ctns").href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("MFNO", loaded.MFNO)); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); if (handle === "add") loaded.EDITYPE = "CN"; View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: "[]", cargobody: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "MFNO", ["MBLNO", "CUSTNO", "CORPID"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function send(url) {
    var f = View.read("p_send"), rec = View.entered("fields", loaded), parts = View.parts(rec, 2);
    if (!f.type) { alert("请填写 type"); return; }
    f.mblno = rec.MBLNO || ""; f.data = parts[0]; f.data2 = parts[1]; f.headData = JSON.stringify([rec]);
    View.post(url, f);
}
</script>
</asp:Content>
