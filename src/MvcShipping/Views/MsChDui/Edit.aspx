<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsChDui - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsChDui - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBillList</h3><div>
<button type="button" onclick="load_GetBillList()">GetBillList</button>
<fieldset id="p_AddBill"><legend>AddBill</legend><label>duino <input name="duino" /></label> <label>duicust <input name="duicust" /></label> <label>feesql <input name="feesql" /></label> <button type="button" onclick="act_AddBill()">AddBill</button></fieldset>
<fieldset id="p_DelBill"><legend>DelBill</legend><label>duino <input name="duino" /></label> <label>feesql <input name="feesql" /></label> <button type="button" onclick="act_DelBill()">DelBill</button></fieldset>
</div><table id="t_GetBillList" border="1"></table>
<table id="r_GetBillList"></table><button type="button" onclick="View.addFormRow('t_GetBillList', 'r_GetBillList', { DUINO: loaded.DUINO })">新行</button><button type="button" onclick="View.setRow('t_GetBillList', 'r_GetBillList')">改行</button>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
<fieldset id="p_AddDetail"><legend>AddDetail</legend><label>duino <input name="duino" /></label> <label>isdebit <input name="isdebit" /></label> <button type="button" onclick="act_AddDetail()">AddDetail</button></fieldset>
<fieldset id="p_DelDetail"><legend>DelDetail</legend><label>feesql <input name="feesql" /></label> <label>duisql <input name="duisql" /></label> <button type="button" onclick="act_DelDetail()">DelDetail</button></fieldset>
</div><table id="t_GetDetailList" border="1"></table>
<table id="r_GetDetailList"></table><button type="button" onclick="View.addFormRow('t_GetDetailList', 'r_GetDetailList', { DUINO: loaded.DUINO })">新行</button><button type="button" onclick="View.setRow('t_GetDetailList', 'r_GetDetailList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["DUINO", "CUSTNAME", "DUIDATE", "DM_ID", "OP", "DUINAME", "DC", "ISNOSTL", "ISNOTAX", "REMARKS", "BILLSTATUS", "BILLSTATUSREF", "ISINVOICE", "RMBDR", "RMBCR", "BALRMBDR", "BALRMBCR", "USDDR", "USDCR", "BALUSDDR", "BALUSDCR", "OTDR", "BALOTDR", "OTCR", "BALOTCR", "TTLDR", "BALTTLDR", "TTLCR", "BALTTLCR"]);
View.rowForm("t_GetBillList", "r_GetBillList", ["DUINO", "BSNO", "ISDEBIT", "MBLNO", "CUSTNO", "ORDERNO", "CUSTOMERNAME", "VESSEL", "VOYNO", "BSDATE", "ACCDATE", "ETD", "CNTRTOTAL", "BSSOURCE", "BSSOURCEDETAIL", "SALE", "OP", "RMBDR", "RMBCR", "BALRMBDR", "BALRMBCR", "USDDR", "USDCR", "BALUSDDR", "BALUSDCR", "OTDR", "BALOTDR", "OTCR", "BALOTCR", "TTLDR", "BALTTLDR", "TTLCR", "BALTTLCR", "DOC", "CUSTSERVICE", "PORTLOAD", "PORTDISCHARGE", "OPLB", "OPLBNAME", "FEEOBJNAME", "CUSTOMNO"]);
function load_GetBillList() { if (loaded) View.fetch('<%= Url.Action("GetBillList") %>', { condition: View.key("DUINO", loaded.DUINO), sort: "" }, function (a) { View.table("t_GetBillList", View.found(a)); }); }
View.rowForm("t_GetDetailList", "r_GetDetailList", ["DUINO", "BSNO", "CH_ID", "FeeType_Ref", "FeeName", "CustomerName", "Amount", "NoTaxAmount", "BalAmount", "Currency", "ExChangerate"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("DUINO", loaded.DUINO) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetBillList(); load_GetDetailList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "DUINO", ["CUSTNAME", "DUIDATE", "DM_ID"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function act_AddBill() { var rows = View.need("t_GetBillList"); if (!rows) return; var f = View.read("p_AddBill"); if (!f.duino) f.duino = loaded.DUINO; if (!f.duicust) f.duicust = loaded.CUSTNAME; if (!f.feesql) f.feesql = "BSNO in (" + View.cols(rows, "BSNO", true) + ")"; f.data = JSON.stringify(rows); View.post('<%= Url.Action("AddBill") %>', f, function () { load_GetBillList(); }); }
function act_DelBill() { var rows = View.need("t_GetBillList"); if (!rows) return; if (!confirm("DelBill?")) return; var f = View.read("p_DelBill"); if (!f.duino) f.duino = loaded.DUINO; if (!f.feesql) f.feesql = "BSNO in (" + View.cols(rows, "BSNO", true) + ")"; View.post('<%= Url.Action("DelBill") %>', f, function () { load_GetBillList(); }); }
function act_AddDetail() { var rows = View.need("t_GetDetailList"); if (!rows) return; var f = View.read("p_AddDetail"); if (!f.duino) f.duino = loaded.DUINO; f.data = JSON.stringify(rows); View.post('<%= Url.Action("AddDetail") %>', f, function () { load_GetDetailList(); }); }
function act_DelDetail() { var rows = View.need("t_GetDetailList"); if (!rows) return; if (!confirm("DelDetail?")) return; var f = View.read("p_DelDetail"); if (!f.feesql) f.feesql = "GID in (" + View.cols(rows, "CH_ID", true) + ")"; if (!f.duisql) f.duisql = "DUINO='" + loaded.DUINO.replace(/'/g, "''") + "' and CH_ID in (" + View.cols(rows, "CH_ID", true) + ")"; View.post('<%= Url.Action("DelDetail") %>', f, function () { load_GetDetailList(); }); }
</script>
</asp:Content>
