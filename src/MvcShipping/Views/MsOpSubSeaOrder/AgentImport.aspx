<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - AgentImport" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - AgentImport</h2>
<%-- 代理进口订单: the Index screen of this kind (one screen a job, its kind by billtype 0 出口 / 1 进口 and ortype 0 本公司 / 1 代理). --%>
<p><a id="kind" href="<%= Url.Action("Index") %>?billtype=1&ortype=1">代理进口订单 (Index?billtype=1&ortype=1)</a></p>
<script type="text/javascript">location.replace(document.getElementById("kind").href + (location.search ? "&" + location.search.slice(1) : ""));</script>
</asp:Content>
