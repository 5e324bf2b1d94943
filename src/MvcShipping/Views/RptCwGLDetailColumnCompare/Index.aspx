<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGLDetailColumnCompare - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGLDetailColumnCompare - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<h3>业务按月对比 (GetDataList: the bills' TEU, profit or unpaid fees by month of OPDATE)</h3>
<div id="search">
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.OPLBNAME <input name="B.OPLBNAME" /></label>
<label>B.SALE <input name="B.SALE" /></label>
</div><div id="qargs">
<label>sumfieldtype <select name="sumfieldtype"><option>TEU</option><option>利润</option><option>欠费</option></select></label>
<label>startmonth (yyyy-MM-01) <input name="startmonth" value="<%: Request["startmonth"] ?? "" %>" /></label>
<label>endmonth (yyyy-MM-01) <input name="endmonth" value="<%: Request["endmonth"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="act_GetMonthsData()">GetMonthsData</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<h3>科目按月对比 (GetObjListData: the accounts or helpers compared; SumListData: their sums by month)</h3>
<div id="ledger">
<label>OBJNAME <select name="OBJNAME"><option value="对比">对比 (the chosen account's sub-accounts)</option><option value="">the chosen account</option></select></label>
<label>sumfieldtype <select name="sumfieldtype"><option>本期合计</option><option>本年累计</option></select></label>
<label>strACCDATEbgn (yyyy-MM) <input name="strACCDATEbgn" /></label>
<label>strACCDATEend (yyyy-MM) <input name="strACCDATEend" /></label>
<label>strCURRENCY (或 综合本位币) <input id="f_strCURRENCY" name="strCURRENCY" value="RMB" /></label>
<label>strACCID <input id="f_strACCID" name="strACCID" /></label> <button type="button" onclick="View.picker('strACCID', '<%= Url.Action("GetCwAccitemsGl", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { strACCID: 'ACCID' })">选 strACCID</button>
<label>strCustNAME <input name="strCustNAME" /></label>
<label>strDeptName <input name="strDeptName" /></label>
<label>strSALE <input name="strSALE" /></label>
<label>strITEMNAME <input name="strITEMNAME" /></label>
<label>strSubjectAccount <select name="strSubjectAccount"><option></option><option>客户</option><option>部门</option><option>人员</option><option>项目</option></select></label>
<label>acctype <select name="acctype"><option value="1">1 科目</option><option value="2">2 辅助核算 (strSubjectAccount)</option></select></label>
<button type="button" onclick="act_GetObjListData()">GetObjListData</button>
<button type="button" onclick="act_SumListData()">SumListData</button>
</div>
<table id="result" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.all("qargs"); f.condition = View.condition("search"); f.sort = ""; f.printstr = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function act_GetMonthsData() { var f = View.all("qargs"); View.post('<%= Url.Action("GetMonthsData") %>', { startmonth: f.startmonth, endmonth: f.endmonth }, shown); }
function act_GetObjListData() { View.post('<%= Url.Action("GetObjListData") %>', View.all("ledger"), shown); }
function act_SumListData() { View.post('<%= Url.Action("SumListData") %>', View.all("ledger"), shown); }
View.choice("strCURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CODENAME", "NAME");
// the months start with the books' year: its first month to the books' month
View.post("/MvcShipping/MsCwCurrencyRate/GetACCDATE", {}, function (a) {
    var m = String(a.data || ""), box = function (id, n) { return document.querySelector("#" + id + " input[name=" + n + "]"); };
    if (!m) return;
    box("qargs", "startmonth").value = m.substring(0, 4) + "-01-01"; box("qargs", "endmonth").value = m + "-01";
    box("ledger", "strACCDATEbgn").value = m.substring(0, 4) + "-01"; box("ledger", "strACCDATEend").value = m;
    View.say(""); query();
});
</script>
</asp:Content>
