<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGLDetailColumn - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGLDetailColumn - Edit</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
</div><div id="qargs">
<label>ACCDATEbgn (yyyy-MM) <input name="ACCDATEbgn" value="<%: Request["ACCDATEbgn"] ?? "" %>" /></label>
<label>ACCDATEend (yyyy-MM) <input name="ACCDATEend" value="<%: Request["ACCDATEend"] ?? "" %>" /></label>
<label>strCURRENCY <input name="strCURRENCY" value="<%: Request["strCURRENCY"] ?? "RMB" %>" /></label>
<label>strACCID <input id="f_strACCID" name="strACCID" value="<%: Request["strACCID"] ?? "" %>" /></label> <button type="button" onclick="View.picker('strACCID', '<%= Url.Action("GetCwAccitemsGl", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { strACCID: 'ACCID' })">选 strACCID</button>
<label>strCustNAME <input name="strCustNAME" value="<%: Request["strCustNAME"] ?? "" %>" /></label>
<label>strDeptName <input name="strDeptName" value="<%: Request["strDeptName"] ?? "" %>" /></label>
<label>strSALE <input name="strSALE" value="<%: Request["strSALE"] ?? "" %>" /></label>
<label>strITEMNAME <input name="strITEMNAME" value="<%: Request["strITEMNAME"] ?? "" %>" /></label>
<label>strSubjectAccount <input name="strSubjectAccount" value="<%: Request["strSubjectAccount"] ?? "" %>" /></label>
<label>acctype (1 常规多栏账) <input name="acctype" value="<%: Request["acctype"] ?? "1" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataListSQL"><legend>GetDataListSQL</legend><button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></fieldset>
<span id="p_GetCodeCurrencyList"><button type="button" onclick="act_GetCodeCurrencyList()">GetCodeCurrencyList</button></span>
<fieldset id="p_GetSubjectAccount"><legend>GetSubjectAccount</legend><label>ACCDATEbgn <input name="ACCDATEbgn" /></label> <button type="button" onclick="act_GetSubjectAccount()">GetSubjectAccount</button></fieldset>
<fieldset id="p_GetIsSubject"><legend>GetIsSubject</legend><label>ACCDATEbgn <input name="ACCDATEbgn" /></label> <button type="button" onclick="act_GetIsSubject()">GetIsSubject</button></fieldset>
<fieldset id="p_GetCwAccitemsGl"><legend>GetCwAccitemsGl</legend><label>ACCDATEbgn <input name="ACCDATEbgn" /></label> <label>ACCDATEend <input name="ACCDATEend" /></label> <label>strCURRENCY <input name="strCURRENCY" /></label> <label>strACCID <input name="strACCID" /></label> <label>strCustNAME <input name="strCustNAME" /></label> <label>strDeptName <input name="strDeptName" /></label> <label>strSALE <input name="strSALE" /></label> <label>strITEMNAME <input name="strITEMNAME" /></label> <button type="button" onclick="act_GetCwAccitemsGl()">GetCwAccitemsGl</button></fieldset>
<fieldset id="p_GetSubject"><legend>GetSubject</legend><label>ACCDATEbgn <input name="ACCDATEbgn" /></label> <label>ACCDATEend <input name="ACCDATEend" /></label> <label>strCURRENCY <input name="strCURRENCY" /></label> <label>strACCID <input name="strACCID" /></label> <label>strCustNAME <input name="strCustNAME" /></label> <label>strDeptName <input name="strDeptName" /></label> <label>strSALE <input name="strSALE" /></label> <label>strITEMNAME <input name="strITEMNAME" /></label> <label>strSubjectAccount <input name="strSubjectAccount" /></label> <button type="button" onclick="act_GetSubject()">GetSubject</button></fieldset>
</div>
<table id="result" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
// the report's arguments, as its actions read them
function qa() { var f = View.all("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search") || "ACCDATE>='" + (f.ACCDATEbgn || "") + "' and ACCDATE<='" + (f.ACCDATEend || f.ACCDATEbgn || "") + "'"; if (!f.ACCDATEend) f.ACCDATEend = f.ACCDATEbgn; View.months(f, ["ACCDATEbgn", "ACCDATEend"]); return f; }
function query() { var f = qa(); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListStr() { var f = qa(); delete f.start; delete f.limit; delete f.sort; View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListSQL() { var f = qa(); delete f.start; delete f.limit; delete f.sort; View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
function act_GetCodeCurrencyList() { var f = View.read("p_GetCodeCurrencyList"); View.post('<%= Url.Action("GetCodeCurrencyList") %>', f, shown); }
function act_GetSubjectAccount() { var f = View.read("p_GetSubjectAccount"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetSubjectAccount") %>', f, shown); }
function act_GetIsSubject() { var f = View.read("p_GetIsSubject"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetIsSubject") %>', f, shown); }
function act_GetCwAccitemsGl() { var f = View.read("p_GetCwAccitemsGl"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCwAccitemsGl") %>', f, shown); }
function act_GetSubject() { var f = View.read("p_GetSubject"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetSubject") %>', f, shown); }
View.booksMonth("qargs", ["ACCDATEbgn"]);   // the multi-column ledger needs its account (strACCID) before it answers
</script>
</asp:Content>
