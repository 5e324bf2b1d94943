<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - PiLiangOpBill" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - PiLiangOpBill (批量修改业务)</h2>
<h3>The bills chosen on the Index (GetDataList)</h3><table id="bills" border="1"></table>
<h3>The fields to set (those left empty stay as they are)</h3>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var bsnos = View.query("bsnos").split(",").filter(function (b) { return b !== ""; });
// the bills chosen on the Index, as a condition on the column given
// Each chosen bill is read (GetData), given the fields typed here and saved (Save, as the Edit sends it).
View.form("fields", ["ETD", "ETA", "VESSEL", "OP", "CUSTSERVICE", "SALE", "REMARK"]);
function load_bills() { View.load("bills", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.keyIn("B.BSNO", bsnos) }); }
function save() {
    var set = View.read("fields"), bills = document.getElementById("bills").rowsData || [], i = 0, n = 0;
    for (var k in set) n++;
    if (!bills.length || !n) { View.say("请选择业务并录入要修改的内容"); return; }
    (function next() {
        if (i >= bills.length) { load_bills(); return; }
        View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BSNO", bills[i++].BSNO) }, function (r) {
            var rec = View.record(r); for (var k in set) rec[k] = set[k];
            var parts = View.parts(rec, 3);
            View.post('<%= Url.Action("Save") %>', { opstatus: "edit", data: parts[0], data2: parts[1], data3: parts[2], CargoBody: "[]", CargoDelBody: "[]" }, function (s) { if (s.Success !== false && s.success !== false) next(); else load_bills(); });
        });
    })();
}
load_bills();
</script>
</asp:Content>
