<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpPrice - PiLiangFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱价格 (MsOpPrice - PiLiangFeeEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = document.referrer || '<%= Url.Action("Index") %>'">返回</button>
<h3>GetPriceItemsList</h3>
<button type="button" onclick="View.addRow('sub_items', ['ITEMSNO', 'FEENAME', 'UNIT', 'UNITPRICE', 'CURRENCY', 'CHANGERATE', 'GOODSNAME', 'REMARKS'])">添加行</button>
<button type="button" onclick="View.delSaved('sub_items', '<%= Url.Action("DeletePriceItems") %>', load_items)">删除行</button>
<table id="sub_items" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_COUNTRY()">选择 COUNTRY (GetCountryRefList)</button></div>
<div><button type="button" onclick="pick_PORTLOAD()">选择 PORTLOAD (GetCodeLoadportList)</button></div>
<div><button type="button" onclick="pick_PORTDISCHARGE()">选择 PORTDISCHARGE (GetCodeDisportList)</button></div>
<div><button type="button" onclick="pick_SERVICE()">选择 SERVICE (GetCodeSERVICEList)</button></div>
<div><button type="button" onclick="pick_YARD()">选择 YARD (GetCustomYardRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="PiliangFee()">PiliangFee</button> (the items' UNITPRICE by FEENAME and UNIT)</div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "PRICETYPE", "LINE", "COUNTRY", "PORTLOAD", "PORTDISCHARGE", "TRANSPORT", "CARRIER", "WEEKETD", "VOYAGE", "VALIDETD", "SERVICE", "GOODTYPE", "CTNSTATUS", "AGENTNAME", "AGENTATTN", "AGENTADDR", "DEBITCORPNAME", "PRICEDATE", "FEETYPE", "YARD", "REMARKS", "INPUTBY", "INPUTBYREF", "OP", "OPREF", "INPUTTIME", "COMPANYID", "CHANGERATE"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_items();
    });
}
// the price's items, by LINKGID (the price's GID); a new row has none, so the save inserts it under the price
function load_items(said) { View.load("sub_items", '<%= Url.Action("GetPriceItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_items"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_items")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_items(r.Message || r.message);
    });
}
function pick_COUNTRY() { View.picker("COUNTRY", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_PORTLOAD() { View.picker("PORTLOAD", '<%= Url.Action("GetCodeLoadportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_PORTDISCHARGE() { View.picker("PORTDISCHARGE", '<%= Url.Action("GetCodeDisportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_SERVICE() { View.picker("SERVICE", '<%= Url.Action("GetCodeSERVICEList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_YARD() { View.picker("YARD", '<%= Url.Action("GetCustomYardRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }, { OP: "GID", OPREF: "UserName" }); } // OP is the user's GID (OPREF its name), as the lists read it
function PiliangFee() {
    View.post('<%= Url.Action("PiliangFee") %>', { bill: JSON.stringify([{ GID: View.col(loaded, "GID") }]), fee: JSON.stringify(View.rowsOf("sub_items")) }, function (r) { if (r.Success || r.success) load_items(r.Message || r.message); });
}
load();
</script>
</asp:Content>
