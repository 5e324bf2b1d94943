<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="FactoryCargoName - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>工厂品名 (FactoryCargoName - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetCargoNameList 品名 (a double click fills the row form)</h3>
<table id="nameForm"></table>
<button type="button" onclick="View.addFormRow('sub_names', 'nameForm', { GID: View.guid() })">添加行</button>
<button type="button" onclick="View.setRow('sub_names', 'nameForm')">修改所选</button>
<button type="button" onclick="View.delRows('sub_names')">删除行</button>
<table id="sub_names" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_COUNTRY()">选择 COUNTRY (GetCountryRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "FACTORYNO", "REMARK", "COUNTRYID", "COUNTRY"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_names();
    });
}
// the factory's cargo names (by FACTORYNOGID, the factory's GID; a new one has none, so the save inserts it under the factory);
// its HS code (HS_ID) and CIQ code (CIQ_ID) are chosen from the cargo list and that cargo's CIQ codes
View.rowForm("sub_names", "nameForm", ["ENNAME", "CNNAME", "SBYS", "HS_ID", "CIQ_ID"]);
var ciq = View.choice("CIQ_ID", '<%= Url.Action("GetBodyList", "cargoinfo") %>', { cargoid: 0 }, "ID", "CiqName");
View.choice("HS_ID", '<%= Url.Action("GetDataList", "cargoinfo") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "ID", "Name").onchose = function (id) { ciq.fill({ cargoid: id || 0 }); };
function load_names(said) {
    document.getElementById("sub_names").deleted = [];
    View.load("sub_names", '<%= Url.Action("GetCargoNameList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("FACTORYNOGID", View.col(loaded, "GID")) }, function () { if (said) View.say(said); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), CargoNamebody: JSON.stringify(View.rowsOf("sub_names")), CargoNameDelbody: JSON.stringify(document.getElementById("sub_names").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_names(r.Message || r.message);
    });
}
function pick_COUNTRY() { View.picker("COUNTRY", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
