<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - BillEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - BillEdit</h2>

<h3>提单 (GetBillList)</h3><div>
<button type="button" onclick="load_GetBillList()">GetBillList</button>
<button type="button" onclick="addBill()">新增</button>
</div><table id="t_GetBillList" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// 空运出提单登记: the chosen bill's (the address's bsno) air waybills (op_aire_bill), listed by BSNO; a double click opens one by its
// AS_ID (GetBillData), 新增 starts one under the bill, 保存 sends it to BillSave, 删除 to BillDelete.
var bsno = View.query("bsno"), handle = "add", loaded = null;
View.form("fields", ["AS_ID", "BSNO", "MBLNO", "HBLNO", "TEMPLATE", "BILLTYPE", "INPUTBY", "SHIPPERID", "SHIPPER", "CONSIGNEEID", "CONSIGNEE", "NOTIFYPARTYID", "NOTIFYPARTY", "AGENTID", "AGENT", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "AIRLINES", "IATANO", "ACCOUNTCODE", "ISSUEBY", "ISSUEDATE", "ISSUEPLACE", "BLFRT", "OTFRT", "CURR", "CLASS", "FEEKGS", "PRICE", "TTLFREIGHT", "TOTALAMOUNT", "ACCOUNTINFO", "HANDINGINFO", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS"]);
View.billPicks("fields", ["VESSEL"]); // an air waybill's VESSEL is its flight
function load_GetBillList() { View.fetch('<%= Url.Action("GetBillList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", bsno) }, function (a) { View.table("t_GetBillList", View.found(a)); }); }
function show(h, condition) { View.post('<%= Url.Action("GetBillData") %>', { handle: h, condition: condition }, function (r) { handle = h; loaded = View.record(r); if (h === "add") loaded.BSNO = bsno; View.fill("fields", loaded); }); }
function addBill() { var inputs = document.getElementById("fields").getElementsByTagName("input"); for (var i = 0; i < inputs.length; i++) inputs[i].value = ""; show("add", ""); }
document.getElementById("t_GetBillList").onopen = function (row) { show("edit", View.key("AS_ID", row.AS_ID)); };
function save() { if (!bsno) { alert("请选择记录"); return; } var rec = View.entered("fields", loaded); View.post('<%= Url.Action("BillSave") %>', { opstatus: handle, data: JSON.stringify(rec), body: "[]" }, function (r) { var d = View.record(r); if (r.Success !== false && d && d.AS_ID) { loaded = d; handle = "edit"; View.fill("fields", loaded); } load_GetBillList(); }); }
function del() { if (handle !== "edit" || !confirm("BillDelete?")) return; View.post('<%= Url.Action("BillDelete") %>', { data: JSON.stringify(loaded) }, function () { addBill(); load_GetBillList(); }); }
load_GetBillList(); addBill();
</script>
</asp:Content>
