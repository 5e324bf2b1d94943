<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeMsds - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>危险品资料 (MsCodeMsds - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFactryList 制造商</h3>
<table id="factryForm"></table>
<button type="button" onclick="saveFactry('add')">SaveFactry 新增</button>
<button type="button" onclick="saveFactry('edit')">SaveFactry 修改所选</button>
<button type="button" onclick="delRows('sub_factry', '<%= Url.Action("Deletefactry") %>')">Deletefactry</button>
<table id="sub_factry" border="1"></table>
<h3>GetRejectionList 禁运</h3>
<label>REJECTID (危险品) <select id="rejectChoice"></select></label>
<button type="button" onclick="SaveDetail()">SaveDetail 添加</button>
<button type="button" onclick="delRows('sub_rejection', '<%= Url.Action("DeleteRejection") %>')">DeleteRejection</button>
<table id="sub_rejection" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "GOODNAME", "TRADEGOODSNAME", "CHEMICALGOODSNAME", "CHEMICALCGOODSNAME", "CASNO", "UNNO", "DCLASS", "SDCLASS", "PACKINGGROUP", "ISPOLLUTEOCEAN", "MELTINGPOINTB", "BOILINGPOINTB", "FLASHPOINTB", "MELTINGPOINTE", "BOILINGPOINTE", "FLASHPOINTE", "DENSITY", "PH", "STABILITY", "REACTIVE", "IMDG", "REMARKS", "INPUTBY", "INPUTBYREF", "INPUTTIME", "COMPANYID", "GOODNAMEANDCNAME"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        loadSubs();
    });
}
// the MSDS's factories (a row form: a double click fills it) and the MSDS records it may not travel with (chosen from the MSDS list), by MSDSID
View.rowForm("sub_factry", "factryForm", ["FACTORYNAME", "CUSTOMERNAME", "FACTORYADDR", "CONSIGNEE", "CONSIGNEEADDR", "LINKTEL", "SALE", "REMARKS"]);
function loadSubs(said) {
    var by = { condition: View.key("MSDSID", View.col(loaded, "GID")), sort: "" }, done = function () { if (said) View.say(said); };
    View.load("sub_factry", '<%= Url.Action("GetFactryList") %>', by, done);
    View.load("sub_rejection", '<%= Url.Action("GetRejectionList") %>', by, done);
}
function saveFactry(op) {
    if (handle === "add") { alert("请先保存"); return; }
    var rows = op === "edit" ? View.need("sub_factry") : [{}]; if (!rows) return;
    var rec = View.read("factryForm", op === "edit" ? rows[0] : null);
    View.post('<%= Url.Action("SaveFactry") %>', { opstatus: op, data: JSON.stringify(rec), MSDSID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) loadSubs(r.Message || r.message); });
}
function SaveDetail() {
    if (handle === "add") { alert("请先保存"); return; }
    View.post('<%= Url.Action("SaveDetail") %>', { body: JSON.stringify([{ GID: "*", REJECTID: document.getElementById("rejectChoice").value }]), MSDSID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) loadSubs(r.Message || r.message); });
}
function delRows(table, url) {
    var rows = View.need(table); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post(url, { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) loadSubs(r.Message || r.message); });
}
View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: "" }, function (r) {
    var list = View.found(r), sel = document.getElementById("rejectChoice");
    for (var i = 0; i < list.length; i++) sel.options.add(new Option(list[i].CHEMICALCGOODSNAME + "-" + list[i].GOODNAME, list[i].GID));
});
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); loadSubs(r.Message || r.message); }
    });
}
load();
</script>
</asp:Content>
