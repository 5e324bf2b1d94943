<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsBaseInfo - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsBaseInfo - Edit</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<div id="search">
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetCustomerRefList"><button type="button" onclick="act_GetCustomerRefList()">GetCustomerRefList</button></span>
<span id="p_GetPortRefList"><button type="button" onclick="act_GetPortRefList()">GetPortRefList</button></span>
<span id="p_GetOurPortRefList"><button type="button" onclick="act_GetOurPortRefList()">GetOurPortRefList</button></span>
<span id="p_GetOpEdiLog"><button type="button" onclick="act_GetOpEdiLog()">GetOpEdiLog</button></span>
<span id="p_GetGoodsRefList"><button type="button" onclick="act_GetGoodsRefList()">GetGoodsRefList</button></span>
<span id="p_GetStlModeList"><button type="button" onclick="act_GetStlModeList()">GetStlModeList</button></span>
<span id="p_GetBANKList"><button type="button" onclick="act_GetBANKList()">GetBANKList</button></span>
<span id="p_GetAllBANKList"><button type="button" onclick="act_GetAllBANKList()">GetAllBANKList</button></span>
<fieldset id="p_GetModuTreeRefList"><legend>GetModuTreeRefList</legend><label>PARENTID <input name="PARENTID" /></label> <button type="button" onclick="act_GetModuTreeRefList()">GetModuTreeRefList</button></fieldset>
<span id="p_GetUserModuTreeList"><button type="button" onclick="act_GetUserModuTreeList()">GetUserModuTreeList</button></span>
<fieldset id="p_GetUserModuleEnable"><legend>GetUserModuleEnable</legend><label>modulename <input name="modulename" /></label> <button type="button" onclick="act_GetUserModuleEnable()">GetUserModuleEnable</button></fieldset>
<span id="p_GetProModuTreeList"><button type="button" onclick="act_GetProModuTreeList()">GetProModuTreeList</button></span>
<fieldset id="p_GetProParentModuTreeList"><legend>GetProParentModuTreeList</legend><label>PARENTID <input name="PARENTID" /></label> <button type="button" onclick="act_GetProParentModuTreeList()">GetProParentModuTreeList</button></fieldset>
<span id="p_GetMessageStr"><button type="button" onclick="act_GetMessageStr()">GetMessageStr</button></span>
<fieldset id="p_GetOpRang"><legend>GetOpRang</legend><label>optype <input name="optype" /></label> <button type="button" onclick="act_GetOpRang()">GetOpRang</button></fieldset>
<fieldset id="p_GetOpIDRang"><legend>GetOpIDRang</legend><label>optype <input name="optype" /></label> <button type="button" onclick="act_GetOpIDRang()">GetOpIDRang</button></fieldset>
<fieldset id="p_GetOpRang4"><legend>GetOpRang4</legend><label>optype <input name="optype" /></label> <button type="button" onclick="act_GetOpRang4()">GetOpRang4</button></fieldset>
<fieldset id="p_GetRuleEdit"><legend>GetRuleEdit</legend><label>rulename <input name="rulename" /></label> <label>ruletype <input name="ruletype" /></label> <button type="button" onclick="act_GetRuleEdit()">GetRuleEdit</button></fieldset>
<span id="p_GetUserBaseList"><button type="button" onclick="act_GetUserBaseList()">GetUserBaseList</button></span>
<span id="p_GetCodeRptFeeGroup"><button type="button" onclick="act_GetCodeRptFeeGroup()">GetCodeRptFeeGroup</button></span>
<span id="p_GetCompanyGps"><button type="button" onclick="act_GetCompanyGps()">GetCompanyGps</button></span>
<span id="p_GetOTCompanyEN"><button type="button" onclick="act_GetOTCompanyEN()">GetOTCompanyEN</button></span>
<span id="p_GetCompanyEN"><button type="button" onclick="act_GetCompanyEN()">GetCompanyEN</button></span>
<fieldset id="p_GetUserQuerySetting"><legend>GetUserQuerySetting</legend><label>formname <input name="formname" /></label> <button type="button" onclick="act_GetUserQuerySetting()">GetUserQuerySetting</button></fieldset>
<fieldset id="p_SaveUserQuerySetting"><legend>SaveUserQuerySetting</legend><label>formname <input name="formname" /></label> <label>isvisible <input name="isvisible" /></label> <label>issavevalue <input name="issavevalue" /></label> <label>querydetail <input name="querydetail" /></label> <button type="button" onclick="act_SaveUserQuerySetting()">SaveUserQuerySetting</button></fieldset>
<fieldset id="p_GetQueryFieldSetting"><legend>GetQueryFieldSetting</legend><label>formname <input name="formname" /></label> <button type="button" onclick="act_GetQueryFieldSetting()">GetQueryFieldSetting</button></fieldset>
<fieldset id="p_GetCwVOUNO"><legend>GetCwVOUNO</legend><label>VKNO <input name="VKNO" /></label> <button type="button" onclick="act_GetCwVOUNO()">GetCwVOUNO</button></fieldset>
<fieldset id="p_GetVOUNO"><legend>GetVOUNO</legend><label>VKNO <input name="VKNO" /></label> <button type="button" onclick="act_GetVOUNO()">GetVOUNO</button></fieldset>
<span id="p_GetCwAccitemsCurrencyList"><button type="button" onclick="act_GetCwAccitemsCurrencyList()">GetCwAccitemsCurrencyList</button></span>
<span id="p_GetSysModuleList"><button type="button" onclick="act_GetSysModuleList()">GetSysModuleList</button></span>
<fieldset id="p_GetQueryListValue"><legend>GetQueryListValue</legend><label>type <input name="type" /></label> <button type="button" onclick="act_GetQueryListValue()">GetQueryListValue</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetCustomerRefList() { var f = View.read("p_GetCustomerRefList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCustomerRefList") %>', f, shown); }
function act_GetPortRefList() { var f = View.read("p_GetPortRefList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetPortRefList") %>', f, shown); }
function act_GetOurPortRefList() { var f = View.read("p_GetOurPortRefList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetOurPortRefList") %>', f, shown); }
function act_GetOpEdiLog() { var f = View.read("p_GetOpEdiLog"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetOpEdiLog") %>', f, shown); }
function act_GetGoodsRefList() { var f = View.read("p_GetGoodsRefList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetGoodsRefList") %>', f, shown); }
function act_GetStlModeList() { var f = View.read("p_GetStlModeList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetStlModeList") %>', f, shown); }
function act_GetBANKList() { var f = View.read("p_GetBANKList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBANKList") %>', f, shown); }
function act_GetAllBANKList() { var f = View.read("p_GetAllBANKList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetAllBANKList") %>', f, shown); }
function act_GetModuTreeRefList() { var f = View.read("p_GetModuTreeRefList"); View.post('<%= Url.Action("GetModuTreeRefList") %>', f, shown); }
function act_GetUserModuTreeList() { var f = View.read("p_GetUserModuTreeList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetUserModuTreeList") %>', f, shown); }
function act_GetUserModuleEnable() { var f = View.read("p_GetUserModuleEnable"); View.post('<%= Url.Action("GetUserModuleEnable") %>', f, shown); }
function act_GetProModuTreeList() { var f = View.read("p_GetProModuTreeList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetProModuTreeList") %>', f, shown); }
function act_GetProParentModuTreeList() { var f = View.read("p_GetProParentModuTreeList"); View.post('<%= Url.Action("GetProParentModuTreeList") %>', f, shown); }
function act_GetMessageStr() { var f = View.read("p_GetMessageStr"); View.post('<%= Url.Action("GetMessageStr") %>', f, shown); }
function act_GetOpRang() { var f = View.read("p_GetOpRang"); View.post('<%= Url.Action("GetOpRang") %>', f, shown); }
function act_GetOpIDRang() { var f = View.read("p_GetOpIDRang"); View.post('<%= Url.Action("GetOpIDRang") %>', f, shown); }
function act_GetOpRang4() { var f = View.read("p_GetOpRang4"); View.post('<%= Url.Action("GetOpRang4") %>', f, shown); }
function act_GetRuleEdit() { var f = View.read("p_GetRuleEdit"); View.post('<%= Url.Action("GetRuleEdit") %>', f, shown); }
function act_GetUserBaseList() { var f = View.read("p_GetUserBaseList"); View.post('<%= Url.Action("GetUserBaseList") %>', f, shown); }
function act_GetCodeRptFeeGroup() { var f = View.read("p_GetCodeRptFeeGroup"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCodeRptFeeGroup") %>', f, shown); }
function act_GetCompanyGps() { var f = View.read("p_GetCompanyGps"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCompanyGps") %>', f, shown); }
function act_GetOTCompanyEN() { var f = View.read("p_GetOTCompanyEN"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetOTCompanyEN") %>', f, shown); }
function act_GetCompanyEN() { var f = View.read("p_GetCompanyEN"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCompanyEN") %>', f, shown); }
function act_GetUserQuerySetting() { var f = View.read("p_GetUserQuerySetting"); View.post('<%= Url.Action("GetUserQuerySetting") %>', f, shown); }
function act_SaveUserQuerySetting() { var f = View.read("p_SaveUserQuerySetting"); View.post('<%= Url.Action("SaveUserQuerySetting") %>', f, shown); }
function act_GetQueryFieldSetting() { var f = View.read("p_GetQueryFieldSetting"); View.post('<%= Url.Action("GetQueryFieldSetting") %>', f, shown); }
function act_GetCwVOUNO() { var f = View.read("p_GetCwVOUNO"); View.post('<%= Url.Action("GetCwVOUNO") %>', f, shown); }
function act_GetVOUNO() { var f = View.read("p_GetVOUNO"); View.post('<%= Url.Action("GetVOUNO") %>', f, shown); }
function act_GetCwAccitemsCurrencyList() { var f = View.read("p_GetCwAccitemsCurrencyList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCwAccitemsCurrencyList") %>', f, shown); }
function act_GetSysModuleList() { var f = View.read("p_GetSysModuleList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetSysModuleList") %>', f, shown); }
function act_GetQueryListValue() { var f = View.read("p_GetQueryListValue"); View.post('<%= Url.Action("GetQueryListValue") %>', f, shown); }
</script>
</asp:Content>
