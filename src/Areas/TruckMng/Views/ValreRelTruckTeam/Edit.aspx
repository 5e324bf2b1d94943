<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelTruckTeam - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车队编组 (ValreRelTruckTeam - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_COMPANYNAME()">选择 COMPANYNAME (GetcompanyList)</button></div>
</div>
<h3>车辆 (GetTruckNoList)</h3>
<button type="button" onclick="addTruck()">添加车辆 (AddTeamTruck: 双击下表的车辆)</button>
<button type="button" onclick="delTruck()">移出选中车辆 (DelTeamTruck)</button>
<table id="sub_trucks" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ORGCODE", "COMPANYNAME", "TEAMNAME", "INSERTED"]);
function load() {   // the team: the list's row of its key (GetData answers a truck); its trucks: GetTruckNoList by TEAMGID
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); load_trucks(); });
}
function load_trucks() {   // a double click on a truck shows its record (GetData)
    View.load("sub_trucks", '<%= Url.Action("GetTruckNoList") %>', { condition: View.key("A.TEAMGID", View.col(loaded, "GID")) });
    document.getElementById("sub_trucks").onopen = function (row) { View.load("result", '<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("TruckNo", View.col(row, "TruckNo")) }); };
}
function addTruck() {
    if (!View.col(loaded, "GID")) return alert("请先保存车队");
    View.load("result", '<%= Url.Action("GetTruckNoList") %>', { condition: "" });
    document.getElementById("result").onopen = function (row) {
        View.post('<%= Url.Action("AddTeamTruck") %>', { TEAMGID: View.col(loaded, "GID"), TRUCKNO: View.col(row, "TruckNo") }, load_trucks);
    };
}
function delTruck() {
    var rows = View.need("sub_trucks"); if (!rows) return;
    View.post('<%= Url.Action("DelTeamTruck") %>', { TRUCKNO: View.col(rows[0], "TruckNo") }, load_trucks);
}
function save() {
    var d = View.read("fields", loaded);
    if (handle === "edit") d.INSERTED = d.INSERTED || "1";   // a saved team (INSERTED, its bill-number field, not empty) is updated, not added
    View.post('<%= Url.Action("Save") %>', { ProjectBody: JSON.stringify([d]), ProjectDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_COMPANYNAME() { View.picker("COMPANYNAME", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { ORGCODE: "code" }); }
load();
</script>
</asp:Content>
