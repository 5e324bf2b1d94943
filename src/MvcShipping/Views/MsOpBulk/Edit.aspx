<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - Edit</h2>
<div id="upImportDetail">ImportDetail <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> updatetype <input name="updatetype" value="<%: Request["updatetype"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportDetail") %>', 'upImportDetail')">ImportDetail</button></div>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "TimeMark", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "OPSTATUS", "BSDATE", "ACCDATE", "OPDATE", "CUSTNO", "ORDERNO", "CUSTOMERNAME", "TRANSTYPE", "ETD", "LASTETD", "ETA", "PORTLOAD", "PORTDISCHARGE", "INPUTBY", "OP", "SALE", "BSSOURCE", "BSSOURCEDETAIL", "GOODSNAME", "GOODCODE", "CORPID", "SALEDEPT", "PKGS", "KGS", "OVERKGS", "OVERPKGS", "CBM", "REMARK", "STLNAME", "STLDATE", "ISPRINTPR"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.BSNO = "*"; var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1] }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["CUSTNO", "CUSTOMERNAME", "TimeMark"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
