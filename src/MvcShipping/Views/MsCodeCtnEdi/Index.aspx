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
<span id="p_GetCustList"><button type="button" onclick="act_GetCustList()">GetCustList</button></span>
<span id="p_GetPkgsList"><button type="button" onclick="act_GetPkgsList()">GetPkgsList</button></span>
<span id="p_GetVesselList"><button type="button" onclick="act_GetVesselList()">GetVesselList</button></span>
<span id="p_GetSERVICEList"><button type="button" onclick="act_GetSERVICEList()">GetSERVICEList</button></span>
<span id="p_GetPORTDISCHARGEList"><button type="button" onclick="act_GetPORTDISCHARGEList()">GetPORTDISCHARGEList</button></span>
<span id="p_SaveDetail"><button type="button" onclick="act_SaveDetail()">SaveDetail</button></span>
<span id="p_SaveCustDetail"><button type="button" onclick="act_SaveCustDetail()">SaveCustDetail</button></span>
<span id="p_SavePkgsDetail"><button type="button" onclick="act_SavePkgsDetail()">SavePkgsDetail</button></span>
<span id="p_SaveSERVICEDetail"><button type="button" onclick="act_SaveSERVICEDetail()">SaveSERVICEDetail</button></span>
<span id="p_SavePORTDISCHARGEDetail"><button type="button" onclick="act_SavePORTDISCHARGEDetail()">SavePORTDISCHARGEDetail</button></span>
<span id="p_SaveVesselDetail"><button type="button" onclick="act_SaveVesselDetail()">SaveVesselDetail</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_DeleteCust"><button type="button" onclick="act_DeleteCust()">DeleteCust</button></span>
<span id="p_DeletePkgs"><button type="button" onclick="act_DeletePkgs()">DeletePkgs</button></span>
<span id="p_DeleteSERVICE"><button type="button" onclick="act_DeleteSERVICE()">DeleteSERVICE</button></span>
<span id="p_DeletePORTDISCHARGE"><button type="button" onclick="act_DeletePORTDISCHARGE()">DeletePORTDISCHARGE</button></span>
<span id="p_DeleteVessel"><button type="button" onclick="act_DeleteVessel()">DeleteVessel</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetCustList() { var f = View.read("p_GetCustList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetCustList") %>', f, shown); }
function act_GetPkgsList() { var f = View.read("p_GetPkgsList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetPkgsList") %>', f, shown); }
function act_GetVesselList() { var f = View.read("p_GetVesselList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetVesselList") %>', f, shown); }
function act_GetSERVICEList() { var f = View.read("p_GetSERVICEList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetSERVICEList") %>', f, shown); }
function act_GetPORTDISCHARGEList() { var f = View.read("p_GetPORTDISCHARGEList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetPORTDISCHARGEList") %>', f, shown); }
function act_SaveDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveDetail") %>', f, query); }
function act_SaveCustDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveCustDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveCustDetail") %>', f, query); }
function act_SavePkgsDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SavePkgsDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SavePkgsDetail") %>', f, query); }
function act_SaveSERVICEDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveSERVICEDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveSERVICEDetail") %>', f, query); }
function act_SavePORTDISCHARGEDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SavePORTDISCHARGEDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SavePORTDISCHARGEDetail") %>', f, query); }
function act_SaveVesselDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveVesselDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveVesselDetail") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_DeleteCust() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteCust?")) return; var f = View.read("p_DeleteCust"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteCust") %>', f, query); }
function act_DeletePkgs() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeletePkgs?")) return; var f = View.read("p_DeletePkgs"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeletePkgs") %>', f, query); }
function act_DeleteSERVICE() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteSERVICE?")) return; var f = View.read("p_DeleteSERVICE"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteSERVICE") %>', f, query); }
function act_DeletePORTDISCHARGE() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeletePORTDISCHARGE?")) return; var f = View.read("p_DeletePORTDISCHARGE"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeletePORTDISCHARGE") %>', f, query); }
function act_DeleteVessel() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteVessel?")) return; var f = View.read("p_DeleteVessel"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteVessel") %>', f, query); }
query();
</script>
</asp:Content>
