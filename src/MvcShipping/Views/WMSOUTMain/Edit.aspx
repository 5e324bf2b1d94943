<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMSOUTMain - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMSOUTMain - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('CUSTOMERNAME', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选择 CUSTOMERNAME</button>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="hz()">货转入库 (SetHZWMS)</button>
<button type="button" onclick="delBill()">删除出库单 (DeleteOUT)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>出库明细</h3><table id="t_out" border="1"></table>
<table id="r_out"></table><button type="button" onclick="View.addFormRow('t_out', 'r_out', { GID: View.guid(), OUTBSNO: '*' })">新行</button><button type="button" onclick="View.setRow('t_out', 'r_out')">改行</button><button type="button" onclick="delOut()">删行</button>
<button type="button" onclick="pickIn()">选择入库 (WMS GetDataList)</button>
<table id="result" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = {}, outDel = [], wms = "/MvcShipping/WMS/";
View.form("fields", ["GID", "BSNO", "DODATE", "CUSTOMERNAME", "ARCLIENTWMSOUT", "TRUCKNO", "TRUCKNAME", "WMSOP", "STOREMAN", "MBLNO", "REMARK", "ISLOCK", "CREATEUSER", "CREATETIME"]);
// An issue's lines (WMS_OUT_Detail by its BSNO, GetWMSOUTDetailList): a new line's OUTBSNO is *, its receipt (INBSNO, the receipt's GID) chosen from the customer's receipts, its quantity (GOODSPFSL) typed;
// a saved line taken out goes as WMSOUTDetailBodyDel with the next save (SaveWMSOUT: data, WMSOUTDetailBody, WMSOUTDetailBodyDel).
View.rowForm("t_out", "r_out", ["GID", "INBSNO", "OUTBSNO", "CUSTOMERNAME", "GOODSNAME", "GOODSPFSL", "GOODSPACKPFSL", "STARTBILLINGDATE", "ENDBILLINGDATE", "ENDBILLINGDATEAP", "REMARK"]);
function pickIn() { View.pickCell("t_out", "/MvcShipping/WMS/GetDataList", { start: 0, limit: 1000, sort: "", condition: document.getElementById("f_CUSTOMERNAME").value ? View.key("CUSTOMERNAME", document.getElementById("f_CUSTOMERNAME").value) : "" },
    { INBSNO: "GID", CUSTOMERNAME: "CUSTOMERNAME", GOODSNAME: "GOODSNAME", STARTBILLINGDATE: "STARTBILLINGDATE" }); }
function delOut() { var t = document.getElementById("t_out"), gone = View.need("t_out"); if (!gone) return; outDel = outDel.concat(gone.filter(function (r) { return r.OUTBSNO !== "*"; })); View.table("t_out", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); }
function lines() { View.fetch("/MvcShipping/WMS/GetWMSOUTDetailList", { start: 0, limit: 1000, sort: "", WMSOUTBSNO: loaded.BSNO || "", ASSOCIATEDNO: "", condition: "", ONLYINWMSOUT: "1" }, function (a) { View.table("t_out", View.found(a)); outDel = []; }); }
function load(h, cond) { View.fetch("/MvcShipping/WMS/GetWMSOUTData", { handle: h, condition: cond }, function (r) { loaded = View.record(r) || {}; View.fill("fields", loaded); if (h === "edit") lines(); }); }
load(handle, View.query("condition"));
// A goods transfer: SetHZWMS makes the saved issue's goods a new receipt (its WMSNO shown); DeleteOUT deletes the issue as the Index's 删除 does, its goods back into their receipts.
function hz() { if (handle !== "edit") return View.say("先保存出库"); View.post("/MvcShipping/WMS/SetHZWMS", { OpStatus: handle, data: JSON.stringify(View.entered("fields", loaded)) }, function (r) { var w = r.DataBody || {}; if (r.Success) View.say((r.Message || "") + " 入库 " + (w.WMSNO || "")); }); }
function delBill() { if (handle !== "edit" || !confirm("删除?")) return; View.post("/MvcShipping/WMS/DeleteOUT", { data: JSON.stringify(loaded), USERID: "" }, function (r) { if (r.Success) location.href = '<%= Url.Action("Index") %>'; }); }
function save() {
    var d = View.entered("fields", loaded);
    View.post("/MvcShipping/WMS/SaveWMSOUT", { opstatus: handle, data: JSON.stringify(d), WMSOUTDetailBody: JSON.stringify(View.rowsOf("t_out")), WMSOUTDetailBodyDel: JSON.stringify(outDel) }, function (r) {
        var s = View.record(r) || d;   // the stored issue (a new one gets its GID and BSNO from the save)
        if ((r.Success || r.success) && !s.GID) return View.say("未保存: 出库单未存入 (DODATE 等字段的格式?)");   // SaveWMSOUT answers its lines' save; no stored issue comes back when the head's was refused
        if (r.Success || r.success) { handle = "edit"; load("edit", s.GID ? View.key("GID", s.GID) : View.key("BSNO", s.BSNO)); }
    });
}
</script>
</asp:Content>
