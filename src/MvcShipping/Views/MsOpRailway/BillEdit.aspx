<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - BillEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - BillEdit</h2>

<h3>GetBillList</h3><div>
<button type="button" onclick="load_GetBillList()">GetBillList</button>
<button type="button" onclick="addBill()">新增</button>
</div><table id="t_GetBillList" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>车次 (GetBodyTrainList)</h3><table id="t_train" border="1"></table><table id="r_train"></table>
<button type="button" onclick="newRow('t_train', 'r_train')">新行</button><button type="button" onclick="View.setRow('t_train', 'r_train')">改行</button><button type="button" onclick="delRow('t_train', '<%= Url.Action("DeleteBillTrainDetail") %>')">删行</button>
<h3>换装站 (GetBodyRoadList)</h3><table id="t_road" border="1"></table><table id="r_road"></table>
<button type="button" onclick="newRow('t_road', 'r_road')">新行</button><button type="button" onclick="View.setRow('t_road', 'r_road')">改行</button><button type="button" onclick="delRow('t_road', '<%= Url.Action("DeleteBillRoadDetail") %>')">删行</button>
<script type="text/javascript">
// The chosen bill's (the address's bsno) railway waybills (op_railway_bill): listed by BSNO, a double click opens one by its AS_ID
// (GetBillData), 新增 starts one under the bill, 保存 sends it to BillSave with its train and road rows (BSNO: the waybill's AS_ID;
// SaveBillDetail replaces them with the lists sent), 删除 to BillDelete; a stored row's 删行 deletes it at once (DeleteBill*Detail).
var bsno = View.query("bsno"), handle = "add", loaded = null;
View.form("fields", ["AS_ID", "BSNO", "CUSTNO", "INPUTBY", "SHIPPERID", "SHIPPER", "CONSIGNEEID", "CONSIGNEE", "PLACELOADENAME", "PLACETRANSITENAME", "DESTINATIONENAME", "SHENCODE", "SHIPPERSTATEMENT", "NOBINDINGRECORD", "CUSTOMERRECORD", "SHIPPERFILES", "OTHERFIELD1", "NOPKGS", "PKGS", "KGS", "SEALNO", "LOADER", "WEIGHTMETHODS", "CUSTCONTRACTNO", "CUSTCONTRACTNODATE", "ARRIVALDATE", "DESCRIPTION", "GOODSNAME", "GROSSWEIGHT", "TOTALNO", "CNTRTOTAL"]);
View.rowForm("t_train", "r_train", ["SORTNO", "TRAINNO", "CARRIER", "KGS", "SHAFTNUM", "TRAINKGS", "TANKTYPE", "AFTERKGS", "AFTERPKGS", "REMARK"]);
View.rowForm("t_road", "r_road", ["SORTNO", "CARRIER", "FRSTATION", "FRSTATIONID", "TOSTATION", "TOSTATIONID", "REMARK"]);
function load_GetBillList() { View.fetch('<%= Url.Action("GetBillList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", bsno) }, function (a) { View.table("t_GetBillList", View.found(a)); }); }
function load_rows() {
    var c = { condition: View.key("BSNO", handle === "edit" ? loaded.AS_ID : "") };
    View.fetch('<%= Url.Action("GetBodyTrainList") %>', c, function (a) { View.table("t_train", View.found(a)); });
    View.fetch('<%= Url.Action("GetBodyRoadList") %>', c, function (a) { View.table("t_road", View.found(a)); });
}
function show(h, condition) { View.post('<%= Url.Action("GetBillData") %>', { handle: h, condition: condition }, function (r) { handle = h; loaded = View.record(r); if (h === "add") loaded.BSNO = bsno; View.fill("fields", loaded); load_rows(); }); }
function addBill() { var inputs = document.getElementById("fields").getElementsByTagName("input"); for (var i = 0; i < inputs.length; i++) inputs[i].value = ""; show("add", ""); }
document.getElementById("t_GetBillList").onopen = function (row) { show("edit", View.key("AS_ID", row.AS_ID)); };
// A new row needs a SORTNO (the DAL stores it as a number); it gets its GID and BSNO when the waybill is saved.
function newRow(t, f) { var n = document.querySelector("#" + f + " [name=SORTNO]"); if (n.value === "") n.value = (document.getElementById(t).rowsData || []).length + 1; View.addFormRow(t, f, { GID: "" }); }
function delRow(t, url) {
    var tab = document.getElementById(t), gone = View.need(t); if (!gone) return;
    if (!gone[0].GID) View.table(t, tab.rowsData.filter(function (r) { return gone.indexOf(r) < 0; }));
    else View.post(url, { data: JSON.stringify(gone[0]) }, load_rows);
}
function save() { var rec = View.entered("fields", loaded); View.post('<%= Url.Action("BillSave") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(View.rowsOf("t_train")), bodyroad: JSON.stringify(View.rowsOf("t_road")) }, function (r) { var d = View.record(r); if (r.Success !== false && d && d.AS_ID) { loaded = d; handle = "edit"; View.fill("fields", loaded); load_rows(); } load_GetBillList(); }); }
function del() { if (handle !== "edit" || !confirm("BillDelete?")) return; View.post('<%= Url.Action("BillDelete") %>', { data: JSON.stringify(loaded) }, function () { addBill(); load_GetBillList(); }); }
load_GetBillList(); addBill();
</script>
</asp:Content>
