<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - TruckEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpLetter - TruckEdit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('BSNO', '<%= Url.Action("GetDataList", "MsOpSeae") %>', { start: 0, limit: 1000, sort: '', condition: '' })">选择 BSNO (海运出口)</button>
<table id="body"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="save('<%= Url.Action("SaveBLTruck") %>')">保存, 车队为 HEAD_TO, 业务为 BSNO (SaveBLTruck)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="result" border="1"></table>
<script type="text/javascript">
var urls = { data: '<%= Url.Action("GetData") %>', body: '<%= Url.Action("GetTruckData") %>', save: '<%= Url.Action("SaveTruck") %>' }, letter = View.letter(urls, ["TRUCK", "CTNS", "YARD", "YARDATTN", "YARDTEL", "FACTRYNAME", "FACTRYTIME", "FACTRYATTN", "FACTRYTEL", "FACTRYADDR", "RETURNYARD", "RETURNATTN", "RETURNTEL", "TRUCKDATE", "TRUCKFEE", "PAYTYPE", "CLOSINGDATE", "CARGODATE", "TRUCKDETAIL", "REMARK"]);
// SaveTruck keeps the truck order as typed; SaveBLTruck puts the letter's HEAD_TO into its TRUCK and the letter's BSNO into its own.
function save(url) { urls.save = url || '<%= Url.Action("SaveTruck") %>'; letter(); }
</script>
</asp:Content>
