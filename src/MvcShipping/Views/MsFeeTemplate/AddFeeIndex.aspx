<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsFeeTemplate - AddFeeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsFeeTemplate - AddFeeIndex</h2>

<table id="template" border="1"></table>
<h3>模板费用</h3>
<table id="grid" border="1"></table>
<button type="button" onclick="location.href = '/MvcShipping/MsCodeFeeTemplate/Edit?handle=edit&condition=' + encodeURIComponent(View.key('GID', gid))">维护模板费用 (MsCodeFeeTemplate)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen template's fee rows (code_fee_templatedetail by TemplateID, GetDetailDataList). MsFeeTemplate has no save over
// them: the template and its fees are kept on 费用模板 (MsCodeFeeTemplate's Edit), which the button opens for this template.
var gid = View.query("gid");
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("GID", gid) }, function (r) { var t = View.record(r) || {}; View.table("template", [{ GID: t.GID, Name: t.Name, Description: t.Description, OpTyperef: t.OpTyperef, FeeTyperef: t.FeeTyperef }]); });
View.load("grid", '<%= Url.Action("GetDetailDataList") %>', { TemplateID: gid });
</script>
</asp:Content>
