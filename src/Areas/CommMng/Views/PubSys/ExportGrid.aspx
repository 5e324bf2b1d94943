<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="PubSys - ExportGrid" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(PubSys - ExportGrid)</h2>
<div id="search">
<label>enumTypeId <input id="q_enumTypeId" value="<%: Request["enumTypeId"] ?? "0" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'PubSys.xls')">导出</button>
</div>
<div id="acts">
<div><label>enumTypeId <input id="a_GetEnumValueListByCondition_enumTypeId" value="0" /></label> <label>sCondition <input id="a_GetEnumValueListByCondition_sCondition" value="" /></label> <button type="button" onclick="GetEnumValueListByCondition()">GetEnumValueListByCondition 获取系统枚举值列表</button></div>
<div> <button type="button" onclick="RptPluInfoQryData()">RptPluInfoQryData 统一结算查询</button></div>
<div><label>ywtype <input id="a_Account_ywtype" value="" /></label> <button type="button" onclick="Account()">Account</button></div>
<div><label>rangeValues <input id="a_GetUserRightRange_rangeValues" value="" /></label> <button type="button" onclick="GetUserRightRange()">GetUserRightRange 检查用户权限集，rangeValues为多个权限使用“;”连接，返回值为权限与权限标识，当权限标志=true则用户有权限。</button></div>
<div> <button type="button" onclick="BasicDataRef_GetFeeTypeRefList()">BasicDataRef_GetFeeTypeRefList 查询业务类型</button></div>
<div> <button type="button" onclick="BasicDataRef_GetFeeGroupRefList()">BasicDataRef_GetFeeGroupRefList 查询费号业务类型</button></div>
<div> <button type="button" onclick="BasicDataRef_GetUserLinkRefList()">BasicDataRef_GetUserLinkRefList 联系用户</button></div>
<div> <button type="button" onclick="BasicDataRef_GetPluRefList()">BasicDataRef_GetPluRefList Plu业务</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCustomYardRefList()">BasicDataRef_GetCustomYardRefList 客户堆场</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCustomInvRefList()">BasicDataRef_GetCustomInvRefList 客户发票</button></div>
<div><label>linkId <input id="a_BasicDataRef_GetCustomContact_linkId" value="" /></label> <button type="button" onclick="BasicDataRef_GetCustomContact()">BasicDataRef_GetCustomContact 查询客户指定联系人</button></div>
<div> <button type="button" onclick="BasicDataRef_GetSource()">BasicDataRef_GetSource 查费项组列表</button></div>
<div><label>SourceId <input id="a_BasicDataRef_GetSourceDetail_SourceId" value="" /></label> <button type="button" onclick="BasicDataRef_GetSourceDetail()">BasicDataRef_GetSourceDetail 查询费号信息</button></div>
<div> <button type="button" onclick="BasicDataRef_GetSourceDetail2()">BasicDataRef_GetSourceDetail2 查询费号信息2</button></div>
<div> <button type="button" onclick="BasicDataRef_GetVoyRefList()">BasicDataRef_GetVoyRefList 船港参照</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCtnDispList()">BasicDataRef_GetCtnDispList 柜批次参照，同时增加分派，分配功能</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCargoTax()">BasicDataRef_GetCargoTax 税费查询</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCargociqRefList()">BasicDataRef_GetCargociqRefList cargoiq货物参照</button></div>
<div> <button type="button" onclick="BasicDataRef_Getimportremind()">BasicDataRef_Getimportremind 客户资料临时表</button></div>
<div> <button type="button" onclick="BasicDataRef_GetcurrRefList()">BasicDataRef_GetcurrRefList 币种参照</button></div>
<div> <button type="button" onclick="BasicDataRef_GetTrader()">BasicDataRef_GetTrader 往来单位参照</button></div>
<div> <button type="button" onclick="BasicDataRef_GetPCTrader()">BasicDataRef_GetPCTrader 往来单位参照增加权限</button></div>
<div> <button type="button" onclick="BasicDataRef_GetAccitems()">BasicDataRef_GetAccitems 会计科目</button></div>
<div> <button type="button" onclick="BasicDataRef_GetMngAccitems()">BasicDataRef_GetMngAccitems 管理科目</button></div>
<div><label>modName <input id="a_BasicDataRef_GetAuthorityRange_modName" value="" /></label> <label>USERID <input id="f_USERID" value="" /></label> <button type="button" onclick="BasicDataRef_GetAuthorityRange()">BasicDataRef_GetAuthorityRange 用户权限公司</button></div>
<div> <button type="button" onclick="BasicDataRef_GetTYPENO()">BasicDataRef_GetTYPENO 查询TypeENO</button></div>
<div><label>WorkFlowName <input id="a_BasicDataRef_GetWorkFlowStep_WorkFlowName" value="" /></label> <button type="button" onclick="BasicDataRef_GetWorkFlowStep()">BasicDataRef_GetWorkFlowStep 审批步骤</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCrmKeyCodeList()">BasicDataRef_GetCrmKeyCodeList 代码参照-危险品</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeGoodsList()">BasicDataRef_GetCodeGoodsList 代码参照-货物属性</button></div>
<div> <button type="button" onclick="BasicDataRef_GetTSysEnumValueList()">BasicDataRef_GetTSysEnumValueList 参照-枚举值</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeGoodsTypeList()">BasicDataRef_GetCodeGoodsTypeList 代码参照-货物</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeCtnList()">BasicDataRef_GetCodeCtnList 代码参照-贸易</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCtnDisp()">BasicDataRef_GetCtnDisp 代码参照-贸易-默认值DAT2</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeLaneList()">BasicDataRef_GetCodeLaneList 代码参照-航线</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeFrtList()">BasicDataRef_GetCodeFrtList 代码参照-装箱方式</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeSERVICEList()">BasicDataRef_GetCodeSERVICEList 船源-运输服务</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCodeTemplateList()">BasicDataRef_GetCodeTemplateList 船源-PREFIX</button></div>
<div> <button type="button" onclick="BasicDataRef_GetVesselList()">BasicDataRef_GetVesselList 船源-船名参照</button></div>
<div> <button type="button" onclick="BasicDataRef_GetInfoClientContactList()">BasicDataRef_GetInfoClientContactList 往来单位联系人</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCwItemList()">BasicDataRef_GetCwItemList 算费科目</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCwAccitemsCurrencyList()">BasicDataRef_GetCwAccitemsCurrencyList PAYREC参照</button></div>
<div> <button type="button" onclick="BasicDataRef_GetOPLBList()">BasicDataRef_GetOPLBList 营业部参照</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCwAccitemsGl()">BasicDataRef_GetCwAccitemsGl 会计科目带币种(查角色权限)</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCwAccitemsGlAll()">BasicDataRef_GetCwAccitemsGlAll 会计科目带币种(查询所有)</button></div>
<div> <button type="button" onclick="BasicDataRef_GetCwAccitems()">BasicDataRef_GetCwAccitems 财务会计科目</button></div>
<div><label>tablename <input id="a_BasicDataRef_GetExist_tablename" value="" /></label> <button type="button" onclick="BasicDataRef_GetExist()">BasicDataRef_GetExist 取记录是否存在</button></div>
<div><label>tablename <input id="a_BasicDataRef_GetExist2_tablename" value="" /></label> <label>tablename2 <input id="a_BasicDataRef_GetExist2_tablename2" value="" /></label> <button type="button" onclick="BasicDataRef_GetExist2()">BasicDataRef_GetExist2 取记录是否存在,两张表</button></div>
<div id="up_BasicDataRef_File_fields"><label>BasicDataRef_File 文件 <input type="file" name="file" /></label> <label>FilePath <input id="a_BasicDataRef_File_FilePath" value="" /></label> <button type="button" onclick="var b = document.getElementById('up_BasicDataRef_File_fields'); BasicDataRef_File_fields(b); View.upload('<%= Url.Action("File", "BasicDataRef") %>', b)">BasicDataRef_File 公共附件上传</button></div>
<div><label>tablename <input id="a_BasicDataRef_GetField_tablename" value="" /></label> <button type="button" onclick="BasicDataRef_GetField()">BasicDataRef_GetField 取字段名</button></div>
<div> <button type="button" onclick="BasicDataRef_GetEXPLAN()">BasicDataRef_GetEXPLAN 查费项组列表</button></div>
<div> <button type="button" onclick="BasicDataRef_GeneralSelect()">BasicDataRef_GeneralSelect 查系统枚举值列表</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
View.choice("USERID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");   // the user, chosen from the users' list
function query() { View.load("grid", '<%= Url.Action("GetEnumValueList") %>', { enumTypeId: View.val("q_enumTypeId") }); }
function GetEnumValueListByCondition() {
    View.load("result", '<%= Url.Action("GetEnumValueListByCondition") %>', { enumTypeId: View.val("a_GetEnumValueListByCondition_enumTypeId", View.chosen(View.last || "grid")[0], "enumTypeId"), sCondition: View.val("a_GetEnumValueListByCondition_sCondition", View.chosen(View.last || "grid")[0], "sCondition") });
}
function RptPluInfoQryData() {
    View.load("result", '<%= Url.Action("RptPluInfoQryData") %>', { start: 0, limit: 100, sql: View.condition("search") });
}
function Account() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Account") %>', { billno: View.col(rows[0], "billno"), ywtype: View.val("a_Account_ywtype", View.chosen(View.last || "grid")[0], "ywtype") }, function (r) { if (r.Success || r.success) query(); });
}
function GetUserRightRange() {
    View.load("result", '<%= Url.Action("GetUserRightRange") %>', { rangeValues: View.val("a_GetUserRightRange_rangeValues", View.chosen(View.last || "grid")[0], "rangeValues") });
}
function BasicDataRef_GetFeeTypeRefList() {
    View.load("result", '<%= Url.Action("GetFeeTypeRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetFeeGroupRefList() {
    View.load("result", '<%= Url.Action("GetFeeGroupRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetUserLinkRefList() {
    View.load("result", '<%= Url.Action("GetUserLinkRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetPluRefList() {
    View.load("result", '<%= Url.Action("GetPluRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCustomYardRefList() {
    View.load("result", '<%= Url.Action("GetCustomYardRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCustomInvRefList() {
    View.load("result", '<%= Url.Action("GetCustomInvRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCustomContact() {
    View.load("result", '<%= Url.Action("GetCustomContact", "BasicDataRef") %>', { linkId: View.val("a_BasicDataRef_GetCustomContact_linkId", View.chosen(View.last || "grid")[0], "linkId") });
}
function BasicDataRef_GetSource() {
    View.load("result", '<%= Url.Action("GetSource", "BasicDataRef") %>', {});
}
function BasicDataRef_GetSourceDetail() {
    View.load("result", '<%= Url.Action("GetSourceDetail", "BasicDataRef") %>', { SourceId: View.val("a_BasicDataRef_GetSourceDetail_SourceId", View.chosen(View.last || "grid")[0], "SourceId") });
}
function BasicDataRef_GetSourceDetail2() {
    View.load("result", '<%= Url.Action("GetSourceDetail2", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetVoyRefList() {
    View.load("result", '<%= Url.Action("GetVoyRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCtnDispList() {
    View.load("result", '<%= Url.Action("GetCtnDispList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCargoTax() {
    View.load("result", '<%= Url.Action("GetCargoTax", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCargociqRefList() {
    View.load("result", '<%= Url.Action("GetCargociqRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_Getimportremind() {
    View.load("result", '<%= Url.Action("Getimportremind", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetcurrRefList() {
    View.load("result", '<%= Url.Action("GetcurrRefList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetTrader() {
    View.load("result", '<%= Url.Action("GetTrader", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetPCTrader() {
    View.load("result", '<%= Url.Action("GetPCTrader", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetAccitems() {
    View.load("result", '<%= Url.Action("GetAccitems", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetMngAccitems() {
    View.load("result", '<%= Url.Action("GetMngAccitems", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetAuthorityRange() {
    View.load("result", '<%= Url.Action("GetAuthorityRange", "BasicDataRef") %>', { modName: View.val("a_BasicDataRef_GetAuthorityRange_modName", View.chosen(View.last || "grid")[0], "modName"), USERID: View.val("f_USERID", View.chosen(View.last || "grid")[0], "USERID") });
}
function BasicDataRef_GetTYPENO() {
    View.load("result", '<%= Url.Action("GetTYPENO", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetWorkFlowStep() {
    View.load("result", '<%= Url.Action("GetWorkFlowStep", "BasicDataRef") %>', { WorkFlowName: View.val("a_BasicDataRef_GetWorkFlowStep_WorkFlowName", View.chosen(View.last || "grid")[0], "WorkFlowName") });
}
function BasicDataRef_GetCrmKeyCodeList() {
    View.load("result", '<%= Url.Action("GetCrmKeyCodeList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCodeGoodsList() {
    View.load("result", '<%= Url.Action("GetCodeGoodsList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetTSysEnumValueList() {
    View.load("result", '<%= Url.Action("GetTSysEnumValueList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCodeGoodsTypeList() {
    View.load("result", '<%= Url.Action("GetCodeGoodsTypeList", "BasicDataRef") %>', {});
}
function BasicDataRef_GetCodeCtnList() {
    View.load("result", '<%= Url.Action("GetCodeCtnList", "BasicDataRef") %>', {});
}
function BasicDataRef_GetCtnDisp() {
    View.load("result", '<%= Url.Action("GetCtnDisp", "BasicDataRef") %>', {});
}
function BasicDataRef_GetCodeLaneList() {
    View.load("result", '<%= Url.Action("GetCodeLaneList", "BasicDataRef") %>', {});
}
function BasicDataRef_GetCodeFrtList() {
    View.load("result", '<%= Url.Action("GetCodeFrtList", "BasicDataRef") %>', {});
}
function BasicDataRef_GetCodeSERVICEList() {
    View.load("result", '<%= Url.Action("GetCodeSERVICEList", "BasicDataRef") %>', {});
}
function BasicDataRef_GetCodeTemplateList() {
    View.load("result", '<%= Url.Action("GetCodeTemplateList", "BasicDataRef") %>', {});
}
function BasicDataRef_GetVesselList() {
    View.load("result", '<%= Url.Action("GetVesselList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetInfoClientContactList() {
    View.load("result", '<%= Url.Action("GetInfoClientContactList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCwItemList() {
    View.load("result", '<%= Url.Action("GetCwItemList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCwAccitemsCurrencyList() {
    View.load("result", '<%= Url.Action("GetCwAccitemsCurrencyList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetOPLBList() {
    View.load("result", '<%= Url.Action("GetOPLBList", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCwAccitemsGl() {
    View.load("result", '<%= Url.Action("GetCwAccitemsGl", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCwAccitemsGlAll() {
    View.load("result", '<%= Url.Action("GetCwAccitemsGlAll", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetCwAccitems() {
    View.load("result", '<%= Url.Action("GetCwAccitems", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GetExist() {
    View.load("result", '<%= Url.Action("GetExist", "BasicDataRef") %>', { tablename: View.val("a_BasicDataRef_GetExist_tablename", View.chosen(View.last || "grid")[0], "tablename"), condition: View.condition("search") });
}
function BasicDataRef_GetExist2() {
    View.load("result", '<%= Url.Action("GetExist2", "BasicDataRef") %>', { tablename: View.val("a_BasicDataRef_GetExist2_tablename", View.chosen(View.last || "grid")[0], "tablename"), condition: View.condition("search"), tablename2: View.val("a_BasicDataRef_GetExist2_tablename2", View.chosen(View.last || "grid")[0], "tablename2"), condition2: View.condition("search") });
}
function BasicDataRef_File_fields(form) {
    var f = { FilePath: View.val("a_BasicDataRef_File_FilePath", View.chosen(View.last || "grid")[0], "FilePath") };
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function BasicDataRef_GetField() {
    View.load("result", '<%= Url.Action("GetField", "BasicDataRef") %>', { tablename: View.val("a_BasicDataRef_GetField_tablename", View.chosen(View.last || "grid")[0], "tablename"), condition: View.condition("search") });
}
function BasicDataRef_GetEXPLAN() {
    View.load("result", '<%= Url.Action("GetEXPLAN", "BasicDataRef") %>', { condition: View.condition("search") });
}
function BasicDataRef_GeneralSelect() {
    View.post('<%= Url.Action("GeneralSelect", "BasicDataRef") %>', { condition: View.condition("search") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
