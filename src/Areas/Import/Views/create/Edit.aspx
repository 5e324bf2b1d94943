<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="create - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>预录入制作申报(外贸) (create - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
</div>
<h3>GetCargoList 商品 (its cells are typed into)</h3>
<table id="sub_cargo" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["id", "ContractNo", "HTH", "seller", "buyer", "STT", "countryid", "creator", "creattime", "Mainstate", "MainstateRef", "Ex_sailingdate", "port", "remark", "remark_2", "TransactionMethod", "PaymentMethods", "FinanceStatus", "TRADINGAGENCY", "portRef", "TimeMark", "FactoryNo", "RCVMode", "RCVModeREF", "OP", "BUZTYPE", "BUZTYPEREF", "HaveContract", "HaveCargoMark", "cgid", "CargoType", "CTN", "BILLTRANCNO", "MODIFIEDUSER", "MODIFIEDTIME", "Agent", "Agent2", "Agent3"]);
// the contract's country chosen from the countries (as on GARTADOR's form)
View.choice("countryid", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "countryid", "country_idandname");
// port and RCVMode are codes of enums that have no values (10, 23): typed
// the contract opened from the list (the controller has no GetData: its list, by the contract's number), and its cargo
// (ImportTrade's GetCargoList, the rows that Save takes as CargoBody), typed into in place
function load() {
    if (!View.query("condition")) { loaded = {}; return; }
    View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); document.getElementById("c_countryid").value = View.col(loaded, "countryid"); load_cargo();
    });
}
function load_cargo(said) { View.load("sub_cargo", '<%= Url.Action("GetCargoList", "ImportTrade") %>', { condition: View.col(loaded, "ContractNo") }, function () { View.editable("sub_cargo"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), CargoBody: JSON.stringify(View.rowsOf("sub_cargo")), CargoDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_cargo(r.Message || r.message);
    });
}
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
