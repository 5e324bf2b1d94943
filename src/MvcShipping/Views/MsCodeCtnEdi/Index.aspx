<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnEdi - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeCtnEdi - Index</h2>

<div id="search">
<label>CTN <input name="CTN" /></label>
<label>EDICODE <input name="EDICODE" /></label>
<label>EDINAME <input name="EDINAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<label>对照表 <select id="kind" onchange="sub()"><option value="">箱型 (code_ctn_edi)</option><option value="Cust">客户 (code_cust_edi)</option><option value="Pkgs">包装 (code_pkgs_edi)</option><option value="Vessel">船名 (code_vessel_edi)</option><option value="SERVICE">运输条款 (code_service_edi)</option><option value="PORTDISCHARGE">卸货港 (code_disport_edi)</option></select></label>
<table id="r_sub"></table>
<button type="button" onclick="addSub()">新增行</button> <button type="button" onclick="setSub()">修改选中行</button> <button type="button" onclick="delSub()">删除选中行</button>
<table id="sub" border="1"></table>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
// The code tables: the kind chosen lists its table (Get...List), a new row or the chosen row changed goes to Save...Detail (GID * adds), the chosen row to Delete...
// (the container table: GetDataList, SaveDetail, Delete). A customer, vessel or discharge port is chosen from its own list.
View.form("r_sub", ["CTN", "EDICODE", "EDINAME", "REMARK", "PORTID"]);
document.getElementById("sub").onopen = function (row) { View.fill("r_sub", row); };
var picks = { Cust: View.choice("CTN", '<%= Url.Action("GetCustomerRefList", "MsBaseInfo") %>', { condition: "" }, "CustName", "CodeAndName"),
    PORTDISCHARGE: View.choice("PORTID", '<%= Url.Action("GetPortRefList", "MsBaseInfo") %>', { condition: "" }, "PORTID", "PORT"),
    Vessel: null };
picks.PORTDISCHARGE.onchose = function () { var o = picks.PORTDISCHARGE.options[picks.PORTDISCHARGE.selectedIndex]; document.getElementById("f_CTN").value = o.value ? o.text : ""; };
picks.Vessel = document.createElement("select"); picks.Vessel.options.add(new Option("", "")); document.getElementById("f_CTN").parentNode.appendChild(picks.Vessel);
picks.Vessel.onchange = function () { document.getElementById("f_CTN").value = picks.Vessel.value; };
View.post('<%= Url.Action("GetVesselList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, function (r) { var rows = View.found(r); for (var i = 0; i < rows.length; i++) if (rows[i].VESSEL) picks.Vessel.options.add(new Option(rows[i].VESSEL, rows[i].VESSEL)); View.say(""); });
var urls = { "": ['<%= Url.Action("GetDataList") %>', '<%= Url.Action("SaveDetail") %>', '<%= Url.Action("Delete") %>'],
    Cust: ['<%= Url.Action("GetCustList") %>', '<%= Url.Action("SaveCustDetail") %>', '<%= Url.Action("DeleteCust") %>'],
    Pkgs: ['<%= Url.Action("GetPkgsList") %>', '<%= Url.Action("SavePkgsDetail") %>', '<%= Url.Action("DeletePkgs") %>'],
    Vessel: ['<%= Url.Action("GetVesselList") %>', '<%= Url.Action("SaveVesselDetail") %>', '<%= Url.Action("DeleteVessel") %>'],
    SERVICE: ['<%= Url.Action("GetSERVICEList") %>', '<%= Url.Action("SaveSERVICEDetail") %>', '<%= Url.Action("DeleteSERVICE") %>'],
    PORTDISCHARGE: ['<%= Url.Action("GetPORTDISCHARGEList") %>', '<%= Url.Action("SavePORTDISCHARGEDetail") %>', '<%= Url.Action("DeletePORTDISCHARGE") %>'] };
function kind() { return document.getElementById("kind").value; }
function sub() {
    var k = kind(); picks.Cust.style.display = k === "Cust" ? "" : "none"; picks.Vessel.style.display = k === "Vessel" ? "" : "none"; picks.PORTDISCHARGE.style.display = k === "PORTDISCHARGE" ? "" : "none";
    View.fetch(urls[k][0], { condition: "", sort: "" }, function (a) { View.table("sub", View.found(a)); });
}
function saveSub(row) { var k = kind(); View.post(urls[k][1], { body: JSON.stringify([row]) }, function (r) { if (r.Success || r.success) { sub(); if (!k) query(); } }); }
function addSub() { saveSub(View.read("r_sub", { GID: "*" })); }
function setSub() { var rows = View.need("sub"); if (rows) saveSub(View.read("r_sub", rows[0])); }
function delSub() { var k = kind(), rows = View.need("sub"); if (!rows || !confirm("Delete?")) return; View.post(urls[k][2], { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) { sub(); if (!k) query(); } }); }
sub();
query();
</script>
</asp:Content>
