<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAiri - BillEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAiri - BillEdit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>分单 (GetFenList) <a href="<%= Url.Action("FenEdit") %>?handle=edit&amp;condition=<%: Url.Encode(Request["condition"]) %>">分提单号登记 (FenEdit)</a></h3><table id="t_fen" border="1"></table>
<script type="text/javascript">
// 提单登记: the chosen bill's waybill (its numbers, parties, flight, ports and goods) with its house bills listed below; 保存 writes
// the boxes into the bill's whole stored record (GetData) and saves it (Save, edit). The house bills are entered on FenList and FenEdit (the link).
var handle = View.query("handle") || "add", loaded = null, master = null;
View.form("fields", ["BSNO", "CUSTNO", "MBLNO", "HBLNO", "BLTYPE", "SHIPPERID", "SHIPPER", "CONSIGNEEID", "CONSIGNEE", "NOTIFYPARTYID", "NOTIFYPARTY", "AGENTID", "AGENT", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "AIRLINES", "BLFRT", "OTFRT", "MARKS", "DESCRIPTION", "GOODSNAME", "PKGS", "KINDPKGS", "UNIT", "KGS", "CBM", "FEEKGS", "CLASS"]);
View.billPicks("fields", ["VESSEL"]);
function loadFen() { if (master) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("MASTERNO", master.BSNO) + " and B.BSNO<>'" + String(master.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_fen", View.found(a)); }); }
function show(condition) { View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: condition }, function (r) { loaded = View.record(r); master = loaded; loadFen(); View.fill("fields", loaded); }); }
function save() { if (!loaded || !loaded.BSNO) { alert("请选择记录"); return; } var parts = View.parts(View.entered("fields", loaded), 2); View.post('<%= Url.Action("Save") %>', { opstatus: "edit", data: parts[0], data2: parts[1] }, function (r) { if (r.Success !== false) show(View.key("BSNO", loaded.BSNO)); }); }
if (handle === "edit") show(View.query("condition"));
</script>
</asp:Content>
