<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnEdi - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeCtnEdi - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetCustList</h3><div>
<button type="button" onclick="load_GetCustList()">GetCustList</button>
<span id="p_SaveCustDetail"><button type="button" onclick="act_SaveCustDetail()">SaveCustDetail</button></span>
<span id="p_DeleteCust"><button type="button" onclick="act_DeleteCust()">DeleteCust</button></span>
</div><table id="t_GetCustList" border="1"></table>
<table id="r_GetCustList"></table><button type="button" onclick="View.addRow('t_GetCustList', 'r_GetCustList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetCustList', 'r_GetCustList')">改行</button>
<h3>GetPkgsList</h3><div>
<button type="button" onclick="load_GetPkgsList()">GetPkgsList</button>
<span id="p_SavePkgsDetail"><button type="button" onclick="act_SavePkgsDetail()">SavePkgsDetail</button></span>
<span id="p_DeletePkgs"><button type="button" onclick="act_DeletePkgs()">DeletePkgs</button></span>
</div><table id="t_GetPkgsList" border="1"></table>
<table id="r_GetPkgsList"></table><button type="button" onclick="View.addRow('t_GetPkgsList', 'r_GetPkgsList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetPkgsList', 'r_GetPkgsList')">改行</button>
<h3>GetVesselList</h3><div>
<button type="button" onclick="load_GetVesselList()">GetVesselList</button>
<span id="p_SaveVesselDetail"><button type="button" onclick="act_SaveVesselDetail()">SaveVesselDetail</button></span>
<span id="p_DeleteVessel"><button type="button" onclick="act_DeleteVessel()">DeleteVessel</button></span>
</div><table id="t_GetVesselList" border="1"></table>
<table id="r_GetVesselList"></table><button type="button" onclick="View.addRow('t_GetVesselList', 'r_GetVesselList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetVesselList', 'r_GetVesselList')">改行</button>
<h3>GetSERVICEList</h3><div>
<button type="button" onclick="load_GetSERVICEList()">GetSERVICEList</button>
<span id="p_SaveSERVICEDetail"><button type="button" onclick="act_SaveSERVICEDetail()">SaveSERVICEDetail</button></span>
<span id="p_DeleteSERVICE"><button type="button" onclick="act_DeleteSERVICE()">DeleteSERVICE</button></span>
</div><table id="t_GetSERVICEList" border="1"></table>
<table id="r_GetSERVICEList"></table><button type="button" onclick="View.addRow('t_GetSERVICEList', 'r_GetSERVICEList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetSERVICEList', 'r_GetSERVICEList')">改行</button>
<h3>GetPORTDISCHARGEList</h3><div>
<button type="button" onclick="load_GetPORTDISCHARGEList()">GetPORTDISCHARGEList</button>
<span id="p_SavePORTDISCHARGEDetail"><button type="button" onclick="act_SavePORTDISCHARGEDetail()">SavePORTDISCHARGEDetail</button></span>
<span id="p_DeletePORTDISCHARGE"><button type="button" onclick="act_DeletePORTDISCHARGE()">DeletePORTDISCHARGE</button></span>
</div><table id="t_GetPORTDISCHARGEList" border="1"></table>
<table id="r_GetPORTDISCHARGEList"></table><button type="button" onclick="View.addRow('t_GetPORTDISCHARGEList', 'r_GetPORTDISCHARGEList', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetPORTDISCHARGEList', 'r_GetPORTDISCHARGEList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
View.rowForm("t_GetCustList", "r_GetCustList", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
function load_GetCustList() { if (loaded) View.fetch('<%= Url.Action("GetCustList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetCustList", View.found(a)); }); }
View.rowForm("t_GetPkgsList", "r_GetPkgsList", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
function load_GetPkgsList() { if (loaded) View.fetch('<%= Url.Action("GetPkgsList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetPkgsList", View.found(a)); }); }
View.rowForm("t_GetVesselList", "r_GetVesselList", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
function load_GetVesselList() { if (loaded) View.fetch('<%= Url.Action("GetVesselList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetVesselList", View.found(a)); }); }
View.rowForm("t_GetSERVICEList", "r_GetSERVICEList", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
function load_GetSERVICEList() { if (loaded) View.fetch('<%= Url.Action("GetSERVICEList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetSERVICEList", View.found(a)); }); }
View.rowForm("t_GetPORTDISCHARGEList", "r_GetPORTDISCHARGEList", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
function load_GetPORTDISCHARGEList() { if (loaded) View.fetch('<%= Url.Action("GetPORTDISCHARGEList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetPORTDISCHARGEList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetCustList(); load_GetPkgsList(); load_GetVesselList(); load_GetSERVICEList(); load_GetPORTDISCHARGEList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CTN", "EDICODE", "EDINAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function act_SaveCustDetail() { var rows = View.need("t_GetCustList"); if (!rows) return; var f = View.read("p_SaveCustDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveCustDetail") %>', f, function () { load_GetCustList(); }); }
function act_DeleteCust() { var rows = View.need("t_GetCustList"); if (!rows) return; if (!confirm("DeleteCust?")) return; var f = View.read("p_DeleteCust"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteCust") %>', f, function () { load_GetCustList(); }); }
function act_SavePkgsDetail() { var rows = View.need("t_GetPkgsList"); if (!rows) return; var f = View.read("p_SavePkgsDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SavePkgsDetail") %>', f, function () { load_GetPkgsList(); }); }
function act_DeletePkgs() { var rows = View.need("t_GetPkgsList"); if (!rows) return; if (!confirm("DeletePkgs?")) return; var f = View.read("p_DeletePkgs"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeletePkgs") %>', f, function () { load_GetPkgsList(); }); }
function act_SaveVesselDetail() { var rows = View.need("t_GetVesselList"); if (!rows) return; var f = View.read("p_SaveVesselDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveVesselDetail") %>', f, function () { load_GetVesselList(); }); }
function act_DeleteVessel() { var rows = View.need("t_GetVesselList"); if (!rows) return; if (!confirm("DeleteVessel?")) return; var f = View.read("p_DeleteVessel"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteVessel") %>', f, function () { load_GetVesselList(); }); }
function act_SaveSERVICEDetail() { var rows = View.need("t_GetSERVICEList"); if (!rows) return; var f = View.read("p_SaveSERVICEDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveSERVICEDetail") %>', f, function () { load_GetSERVICEList(); }); }
function act_DeleteSERVICE() { var rows = View.need("t_GetSERVICEList"); if (!rows) return; if (!confirm("DeleteSERVICE?")) return; var f = View.read("p_DeleteSERVICE"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteSERVICE") %>', f, function () { load_GetSERVICEList(); }); }
function act_SavePORTDISCHARGEDetail() { var rows = View.need("t_GetPORTDISCHARGEList"); if (!rows) return; var f = View.read("p_SavePORTDISCHARGEDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SavePORTDISCHARGEDetail") %>', f, function () { load_GetPORTDISCHARGEList(); }); }
function act_DeletePORTDISCHARGE() { var rows = View.need("t_GetPORTDISCHARGEList"); if (!rows) return; if (!confirm("DeletePORTDISCHARGE?")) return; var f = View.read("p_DeletePORTDISCHARGE"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeletePORTDISCHARGE") %>', f, function () { load_GetPORTDISCHARGEList(); }); }
</script>
</asp:Content>
