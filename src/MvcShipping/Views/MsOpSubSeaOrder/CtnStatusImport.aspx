<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - CtnStatusImport" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - CtnStatusImport</h2>
<%-- 进口箱状态: the CtnStatus screen of this kind (one screen a job, its kind by billtype 0 出口 / 1 进口 and ortype 0 本公司 / 1 代理). --%>
<p><a id="kind" href="<%= Url.Action("CtnStatus") %>?billtype=1&ortype=0">进口箱状态 (CtnStatus?billtype=1&ortype=0)</a></p>
<script type="text/javascript">location.replace(document.getElementById("kind").href + (location.search ? "&" + location.search.slice(1) : ""));</script>
</asp:Content>
