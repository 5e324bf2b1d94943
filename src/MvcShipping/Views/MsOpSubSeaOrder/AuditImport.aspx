<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - AuditImport" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - AuditImport</h2>
<%-- 进口订单审核: the Audit screen of this kind (one screen a job, its kind by billtype 0 出口 / 1 进口 and ortype 0 本公司 / 1 代理). --%>
<p><a id="kind" href="<%= Url.Action("Audit") %>?billtype=1">进口订单审核 (Audit?billtype=1)</a></p>
<script type="text/javascript">location.replace(document.getElementById("kind").href + (location.search ? "&" + location.search.slice(1) : ""));</script>
</asp:Content>
