<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - YardEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpLetter - YardEdit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('BSNO', '<%= Url.Action("GetDataList", "MsOpSeae") %>', { start: 0, limit: 1000, sort: '', condition: '' })">选择 BSNO (海运出口)</button>
<table id="body"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="result" border="1"></table>
<script type="text/javascript">
var letter = View.letter({ data: '<%= Url.Action("GetData") %>', body: '<%= Url.Action("GetYardData") %>', save: '<%= Url.Action("SaveYard") %>' }, ["MBLNO", "PORTDISCHARGE", "VESSELVOYNO", "ETD", "PKC", "CNTR", "DESCRIPTION", "YARD", "Address", "Tel", "YARD2", "Address2", "Tel2", "DRQ", "CLOSEDOCDATE", "ExportCustoms", "CustomsCode", "DeclarationCode", "CLOSINGDATE", "CLOSEVGMDATE", "DOC", "CHIEF", "CHIEF2", "DOCTEL", "DOCFAX", "DOCEMAIL", "REMARK"]);
function save() { letter(); }
</script>
</asp:Content>
