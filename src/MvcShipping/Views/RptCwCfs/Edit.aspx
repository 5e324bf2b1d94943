<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwCfs - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwCfs - Edit</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>MODELGID <input name="MODELGID" /></label>
<label>ITEMGID <input name="ITEMGID" /></label>
<label>ACCDATE <input name="ACCDATE" /></label>
</div><div id="qargs">
<label>sMODELGID <input id="f_sMODELGID" name="sMODELGID" value="<%: Request["sMODELGID"] ?? "" %>" /></label> <button type="button" onclick="View.picker('sMODELGID', '<%= Url.Action("GetCwCfsModelList") %>', { condition: '' }, { sMODELGID: 'GID' })">选 sMODELGID</button>
<label>sACCDATE (yyyy-MM) <input name="sACCDATE" value="<%: Request["sACCDATE"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>sMODELGID <input name="sMODELGID" /></label> <label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataListSQL"><legend>GetDataListSQL</legend><label>sMODELGID <input name="sMODELGID" /></label> <label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></fieldset>
<fieldset id="p_GetDataListTZ"><legend>GetDataListTZ</legend><label>sMODELGID <input name="sMODELGID" /></label> <label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_GetDataListTZ()">GetDataListTZ</button></fieldset>
<span id="p_SaveRowTZ"><button type="button" onclick="act_SaveRowTZ()">SaveRowTZ</button></span>
<fieldset id="p_GetDetailList"><legend>GetDetailList</legend><label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_GetDetailList()">GetDetailList</button></fieldset>
<fieldset id="p_SaveEdit"><legend>SaveEdit</legend><label>LINKGID <input name="LINKGID" /></label> <label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_SaveEdit()">SaveEdit</button></fieldset>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
<fieldset id="p_GetRecount"><legend>GetRecount</legend><label>sMODELGID <input name="sMODELGID" /></label> <label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_GetRecount()">GetRecount</button></fieldset>
<span id="p_GetCwCfsModelList"><button type="button" onclick="act_GetCwCfsModelList()">GetCwCfsModelList</button></span>
<fieldset id="p_GetCwCfsModelItemList"><legend>GetCwCfsModelItemList</legend><label>sMODELGID <input name="sMODELGID" /></label> <button type="button" onclick="act_GetCwCfsModelItemList()">GetCwCfsModelItemList</button></fieldset>
<fieldset id="p_GetCwCfsModelItemList2"><legend>GetCwCfsModelItemList2</legend><label>sITEMGID <input name="sITEMGID" /></label> <button type="button" onclick="act_GetCwCfsModelItemList2()">GetCwCfsModelItemList2</button></fieldset>
<span id="p_DeleteItem"><button type="button" onclick="act_DeleteItem()">DeleteItem</button></span>
<fieldset id="p_SaveItem"><legend>SaveItem</legend><label>sMODELGID <input name="sMODELGID" /></label> <label>sITEMGID <input name="sITEMGID" /></label> <label>sLINENUM <input name="sLINENUM" /></label> <button type="button" onclick="act_SaveItem()">SaveItem</button></fieldset>
<fieldset id="p_onAddModel"><legend>onAddModel</legend><label>dataDiv <input name="dataDiv" /></label> <button type="button" onclick="act_onAddModel()">onAddModel</button></fieldset>
<fieldset id="p_onIsCwSofp"><legend>onIsCwSofp</legend><label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_onIsCwSofp()">onIsCwSofp</button></fieldset>
<fieldset id="p_onAutoLevel"><legend>onAutoLevel</legend><label>sMODELGID <input name="sMODELGID" /></label> <label>sACCDATE <input name="sACCDATE" /></label> <button type="button" onclick="act_onAutoLevel()">onAutoLevel</button></fieldset>
</div>
<table id="result" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListSQL() { var f = View.read("p_GetDataListSQL"); View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
function act_GetDataListTZ() { var f = View.read("p_GetDataListTZ"); f.start = 0; f.limit = 1000; f.sort = ""; View.post('<%= Url.Action("GetDataListTZ") %>', f, shown); }
function act_SaveRowTZ() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveRowTZ"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveRowTZ") %>', f, query); }
function act_GetDetailList() { var f = View.read("p_GetDetailList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDetailList") %>', f, shown); }
function act_SaveEdit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEdit"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveEdit") %>', f, query); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_GetRecount() { var f = View.read("p_GetRecount"); View.post('<%= Url.Action("GetRecount") %>', f, shown); }
function act_GetCwCfsModelList() { var f = View.read("p_GetCwCfsModelList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCwCfsModelList") %>', f, shown); }
function act_GetCwCfsModelItemList() { var f = View.read("p_GetCwCfsModelItemList"); View.post('<%= Url.Action("GetCwCfsModelItemList") %>', f, shown); }
function act_GetCwCfsModelItemList2() { var f = View.read("p_GetCwCfsModelItemList2"); View.post('<%= Url.Action("GetCwCfsModelItemList2") %>', f, shown); }
function act_DeleteItem() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteItem?")) return; var f = View.read("p_DeleteItem"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteItem") %>', f, query); }
function act_SaveItem() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveItem"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveItem") %>', f, query); }
function act_onAddModel() { var f = View.read("p_onAddModel"); View.post('<%= Url.Action("onAddModel") %>', f, query); }
function act_onIsCwSofp() { var f = View.read("p_onIsCwSofp"); View.post('<%= Url.Action("onIsCwSofp") %>', f, query); }
function act_onAutoLevel() { var f = View.read("p_onAutoLevel"); View.post('<%= Url.Action("onAutoLevel") %>', f, query); }
View.booksMonth("qargs", ["sACCDATE"]);   // the cash flow statement needs its scheme (sMODELGID) before it answers
</script>
</asp:Content>
