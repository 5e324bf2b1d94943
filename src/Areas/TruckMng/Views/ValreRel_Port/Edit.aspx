<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - Edit)</h2>
<div id="upFile">File <input type="file" name="file" /> BSNO <input name="BSNO" value="<%: Request["BSNO"] %>" /> priceAdd <input name="priceAdd" value="<%: Request["priceAdd"] %>" /> priceCut <input name="priceCut" value="<%: Request["priceCut"] %>" /> priceMul <input name="priceMul" value="<%: Request["priceMul"] %>" /> _20GPMul <input name="_20GPMul" value="<%: Request["_20GPMul"] %>" /> _40GPMul <input name="_40GPMul" value="<%: Request["_40GPMul"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<table id="fields"></table>
<label>BODYTYPE <select id="bodytype" onchange="kindChanged()"><option value="ctn">集装箱 (Ctn)</option><option value="other">杂项 (Other)</option><option value="ro">滚装业务 (RO)</option><option value="movctn">外部拖箱 (MovCtn)</option><option value="GJ">国检 (GJ)</option></select></label>
<button type="button" onclick="View.picker('TRUCKNO', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' }, { TRUCKNO: 'TruckNo' })">选择 TRUCKNO</button>
<button type="button" onclick="View.picker('DRVNAME', '<%= Url.Action("GetDrvNameList", "ValreRelDjPc") %>', { condition: '' }, { DRVCODE: 'DrvCode', DRVMOBILE: 'Mobile' })">选择 DRVNAME</button>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>明细 (GetCtn / GetOther / GetRO / GetMovCtn / GetGJ)</h3>
<button type="button" onclick="View.addRow('body', kinds[kind()].cols)">添加行</button>
<button type="button" onclick="View.delRows('body')">删除行</button>
<table id="body" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
// each kind of work: its list, its save and the save's body parts, its rows' columns
var kinds = {
    ctn: { name: "Ctn", save: '<%= Url.Action("SaveCtn") %>', cols: ["GID", "LINKID", "DRVCODE", "TRUCKNO", "Ctn20", "Ctn40", "Ctn45", "Mov", "TEU", "Price_1", "Price_2", "AvrOil", "Factor", "Plus", "Amount_1", "Amount_2"] },
    other: { name: "Other", save: '<%= Url.Action("SaveOther") %>', cols: ["GID", "LINKID", "DRVCODE", "TRUCKNO", "GP", "HZ", "BG_TEU", "Mov", "TEU", "AvrOil", "Factor", "Plus", "Amount_1", "Amount_2"] },
    ro: { name: "RO", save: '<%= Url.Action("SaveRO") %>', cols: ["GID", "LINKID", "DRVCODE", "TRUCKNO", "Trans", "Dock", "Mov", "AvrOil", "Factor", "Plus", "Amount_1", "Amount_2", "Trans_Price", "Dock_Price", "Mov_Price"] },
    movctn: { name: "MovCtn", save: '<%= Url.Action("SaveMovCtn") %>', cols: ["GID", "LINKID", "DRVCODE", "TRUCKNO", "Emp", "Single", "Double", "BG", "Mov", "AvrOil", "Factor", "Plus", "Amount_1", "Amount_2"] },
    GJ: { name: "GJ", save: '<%= Url.Action("SaveGJ") %>', cols: ["GID", "LINKID", "DRVCODE", "TRUCKNO", "DX", "DX_Price_1", "DX_Price_2", "XZ", "XZ_Price_1", "XZ_Price_2", "PT", "PT_Price_1", "PT_Price_2", "Amount_1", "Amount_2"] }
};
function kind() { return document.getElementById("bodytype").value; }
View.form("fields", ["GID", "TRUCKNO", "DRVCODE", "DRVNAME", "DRVMOBILE", "EXPDATE", "ACCDATE", "Amount_1", "Amount_2", "REMARK", "BODYTYPE_REF", "Locked"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        if (View.col(loaded, "BODYTYPE")) document.getElementById("bodytype").value = View.col(loaded, "BODYTYPE");
        document.getElementById("bodytype").disabled = handle === "edit";
        loadBody();
    });
}
function kindChanged() { View.table("body", []); document.getElementById("body").deleted = []; }
function loadBody() {
    if (!View.col(loaded, "GID")) return kindChanged();
    View.load("body", '<%= Url.Action("GetData") %>'.replace(/GetData$/, "Get" + kinds[kind()].name), { start: 0, limit: 500, sort: "", GID: View.col(loaded, "GID") }, function () { document.getElementById("body").deleted = []; View.editable("body"); });
}
function save() {
    var k = kinds[kind()], fields = { opstatus: handle }, data = View.read("fields", loaded), rows = View.rowsOf("body");
    data.BODYTYPE = kind();
    for (var i = 0; i < rows.length; i++) if (!rows[i].GID) rows[i].GID = View.guid();   // a new row's key (LINKID is filled with the record's)
    fields.data = JSON.stringify(data); fields[k.name] = JSON.stringify(rows); fields[k.name + "Del"] = JSON.stringify(document.getElementById("body").deleted || []);
    View.post(k.save, fields, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array) && View.col(d, "GID")) { loaded = d; handle = "edit"; View.fill("fields", loaded); document.getElementById("bodytype").disabled = true; }
        if (r.Success || r.success) loadBody();
    });
}
load();
</script>
</asp:Content>
