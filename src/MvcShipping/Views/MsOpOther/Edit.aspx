<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpOther - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpOther - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_ENTERP()">选择 ENTERP (GetENTERPLIST)</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "OPLB", "OPLBNAME", "BSSTATUS", "FEESTATUS", "BSSTATUSREF", "FEESTATUSREF", "CUSTNO", "MBLNO", "HBLNO", "CONTRACTNO", "CUSTOMERNAME", "BSDATE", "ACCDATE", "BSSOURCE", "BSSOURCEDETAIL", "OP", "CUSTSERVICE", "SALE", "CORPID", "TRANSTYPE", "VESSEL", "VOYNO", "ETD", "PORTLOAD", "PORTDISCHARGE", "TRADETYPE", "GOODSNAME", "KGS", "NETWEIGHT", "PKGS", "KINDPKGS", "CBM", "CTNALL", "CTNNUM", "ENTERP", "ISVOU", "VOUNO", "STLNAME", "STLDATE", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "BOOKNO", "ORDERNO", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "IsSERVICE11", "IsSERVICE12", "IsSERVICE13", "IsSERVICE14", "IsSERVICE15", "IsSERVICE16", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "SERVICE11", "SERVICE12", "SERVICE13", "SERVICE14", "SERVICE15", "SERVICE16", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
View.billPicks("fields");
// ENTERP from the enterprises that the bills already name (GetENTERPLIST)
function pick_ENTERP() { View.picker("ENTERP", '<%= Url.Action("GetENTERPLIST") %>', {}); }
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1] }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
