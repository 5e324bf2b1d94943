<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="approval - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口许可证 (approval - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["id", "gid", "SQDH", "SLJG", "APPNO", "cargoinfo_id", "cargociq_id", "AppName", "Countryid", "Weight", "remain", "ValidDate", "code", "name", "ciqcode", "ciqname", "Country", "used", "portRef", "selected", "canbeused", "isdeleted", "isdeletedRef", "company", "companyname", "depot", "usedweight", "JustWriteoffs", "REMARK", "SPECIFICATIONS"]);
// the cargo, its CIQ code, the country and the company are chosen from their lists
var ciq = View.choice("cargociq_id", '<%= Url.Action("GetBodyList", "cargoinfo") %>', { cargoid: 0 }, "ID", "CiqName");
View.choice("cargoinfo_id", '<%= Url.Action("GetDataList", "cargoinfo") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "ID", "Name").onchose = function (id) { ciq.fill({ cargoid: id || 0 }); };
View.choice("Countryid", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "countryid", "country_idandname");
View.choice("company", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "gid", "name");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        ciq.fill({ cargoid: View.col(loaded, "cargoinfo_id") || 0 });
        ["cargoinfo_id", "Countryid", "company"].forEach(function (n) { document.getElementById("c_" + n).value = View.col(loaded, n); });
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
