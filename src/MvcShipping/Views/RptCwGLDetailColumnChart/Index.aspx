<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGLDetailColumnChart - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGLDetailColumnChart - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
</div><div id="qargs">
<label>strACCDATE (yyyy-MM) <input name="strACCDATE" value="<%: Request["strACCDATE"] ?? "" %>" /></label>
<label>strCURRENCY (或 综合本位币) <input id="f_strCURRENCY" name="strCURRENCY" value="<%: Request["strCURRENCY"] ?? "RMB" %>" /></label>
<label>strACCID <input id="f_strACCID" name="strACCID" value="<%: Request["strACCID"] ?? "" %>" /></label> <button type="button" onclick="View.picker('strACCID', '<%= Url.Action("GetCwAccitemsGl", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { strACCID: 'ACCID' })">选 strACCID</button>
<label>strCustNAME <input name="strCustNAME" value="<%: Request["strCustNAME"] ?? "" %>" /></label>
<label>strDeptName <input name="strDeptName" value="<%: Request["strDeptName"] ?? "" %>" /></label>
<label>strSALE <input name="strSALE" value="<%: Request["strSALE"] ?? "" %>" /></label>
<label>strITEMNAME <input name="strITEMNAME" value="<%: Request["strITEMNAME"] ?? "" %>" /></label>
<label>strSubjectAccount <select name="strSubjectAccount"><option></option><option>客户</option><option>部门</option><option>人员</option><option>项目</option></select></label>
<label>acctype <select name="acctype"><option value="1">1 科目</option><option value="2">2 辅助核算 (strSubjectAccount)</option></select></label>
<label>sumfieldtype <select name="sumfieldtype"><option>本期合计</option><option>本年累计</option></select></label>
<label>isDETAILED <select name="isDETAILED"><option>true</option><option>false</option></select></label>
<button type="button" onclick="query()">查询</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
</div>
<table id="result" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.all("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
View.choice("strCURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CODENAME", "NAME");
View.booksMonth("qargs", ["strACCDATE"]);   // the chart needs its account (strACCID) before it answers
</script>
</asp:Content>
