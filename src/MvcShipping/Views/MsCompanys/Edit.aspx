<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCompanys - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCompanys - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetNoPicDataList</h3><div>
<button type="button" onclick="load_GetNoPicDataList()">GetNoPicDataList</button>
</div><table id="t_GetNoPicDataList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CODENAME", "NAME", "FULLNAME", "ENNAME", "ADDRESS", "ENADDRESS", "POSTCODE", "OFFICEPHONE", "FAX", "EMAIL", "WEBSITEURL", "LICENSECODE", "TAXCODE", "LOGO", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "ISDELETED", "ISDISABLE", "PARENTID", "BILLRISES", "CHEQUEPAYABLE", "PRTHEADXML1", "PRTHEADXML2", "PRTHEADXML3", "PRTHEADXML4", "PRTHEADXML5", "BANKSHEAD", "GPSUser", "GPSPassWord", "ORGANIZATIONCODE", "MODIFIEDUSERNAME", "LOGOURL", "DBNAME"]);
function load_GetNoPicDataList() { if (loaded) View.fetch('<%= Url.Action("GetNoPicDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("PARENTID", loaded.GID) }, function (a) { View.table("t_GetNoPicDataList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetNoPicDataList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") || View.key("GID", "") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CODENAME", "NAME", "FULLNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
