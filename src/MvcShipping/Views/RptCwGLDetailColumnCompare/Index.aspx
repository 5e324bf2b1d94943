<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGLDetailColumnCompare - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGLDetailColumnCompare - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>MONTHNO <input name="MONTHNO" /></label>
<label>MONTHNUM <input name="MONTHNUM" /></label>
</div><div id="qargs">
<label>printstr <input name="printstr" value="<%: Request["printstr"] ?? "" %>" /></label>
<label>sumfieldtype <input name="sumfieldtype" value="<%: Request["sumfieldtype"] ?? "TEU" %>" /></label>
<label>startmonth (yyyy-MM-01) <input name="startmonth" value="<%: Request["startmonth"] ?? "" %>" /></label>
<label>endmonth (yyyy-MM-01) <input name="endmonth" value="<%: Request["endmonth"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetObjListData"><legend>GetObjListData</legend><label>OBJNAME <input name="OBJNAME" /></label> <label>sumfieldtype <input name="sumfieldtype" /></label> <label>strACCDATEbgn <input name="strACCDATEbgn" /></label> <label>strACCDATEend <input name="strACCDATEend" /></label> <label>strCURRENCY <input name="strCURRENCY" /></label> <label>strACCID <input name="strACCID" /></label> <label>strCustNAME <input name="strCustNAME" /></label> <label>strDeptName <input name="strDeptName" /></label> <label>strSALE <input name="strSALE" /></label> <label>strITEMNAME <input name="strITEMNAME" /></label> <label>strSubjectAccount <input name="strSubjectAccount" /></label> <label>acctype <input name="acctype" /></label> <button type="button" onclick="act_GetObjListData()">GetObjListData</button></fieldset>
<fieldset id="p_SumListData"><legend>SumListData</legend><label>OBJNAME <input name="OBJNAME" /></label> <label>sumfieldtype <input name="sumfieldtype" /></label> <label>strACCDATEbgn <input name="strACCDATEbgn" /></label> <label>strACCDATEend <input name="strACCDATEend" /></label> <label>strCURRENCY <input name="strCURRENCY" /></label> <label>strACCID <input name="strACCID" /></label> <label>strCustNAME <input name="strCustNAME" /></label> <label>strDeptName <input name="strDeptName" /></label> <label>strSALE <input name="strSALE" /></label> <label>strITEMNAME <input name="strITEMNAME" /></label> <label>strSubjectAccount <input name="strSubjectAccount" /></label> <label>acctype <input name="acctype" /></label> <button type="button" onclick="act_SumListData()">SumListData</button></fieldset>
<fieldset id="p_GetMonthsData"><legend>GetMonthsData</legend><label>startmonth <input name="startmonth" /></label> <label>endmonth <input name="endmonth" /></label> <button type="button" onclick="act_GetMonthsData()">GetMonthsData</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("MONTHNAME", row.MONTHNAME); }
function openRow(row) { }
function act_GetObjListData() { var f = View.read("p_GetObjListData"); View.post('<%= Url.Action("GetObjListData") %>', f, shown); }
function act_SumListData() { var f = View.read("p_SumListData"); View.post('<%= Url.Action("SumListData") %>', f, shown); }
function act_GetMonthsData() { var f = View.read("p_GetMonthsData"); View.post('<%= Url.Action("GetMonthsData") %>', f, shown); }
// the comparison answers once its months are given
</script>
</asp:Content>
