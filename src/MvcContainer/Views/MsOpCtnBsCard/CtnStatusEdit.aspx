<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnBsCard - CtnStatusEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱业务卡 (MsOpCtnBsCard - CtnStatusEdit)</h2>
<table id="fields"></table>
<label>iscreatefee <input id="a_Save_iscreatefee" value="false" /></label>
<label>feetype <input id="a_Save_feetype" value="2" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_GOODSNAME()">选择 GOODSNAME (GetCargoRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="GetRptCtnStatusData()">GetRptCtnStatusData 各港口箱状态统计</button></div>
<div><button type="button" onclick="pick_PORTLOAD()">选择 PORTLOAD (GetCodeLoadportList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CTNNO", "CTNPROP", "BSNO", "FEESTATUS", "APPLYNO", "CUSTOMERNAME", "GOODSNAME", "PREGOODSNAME", "ETD", "NETD", "ETA", "AGENTNAME", "CUR_PORT", "CUR_DATE", "CYCLE_DAY", "CYCLE_CNTDAY", "IS_RETURE_EMPTY", "IS_POD_CLEAN", "IS_BOOKING", "I_CUSTNO", "I_ETD", "I_ETA", "I_MBLNO", "I_CUSTNAME", "I_CARRIER", "I_CONTRACT", "I_PORTLOAD_CNT_TIME", "I_PORTLOAD", "I_ARRIVALDATE", "I_DEST_CNT_TIME", "I_DEST_RTCNT_TIME", "I_DESTPORT_STATOIN", "I_DESTPORT", "CUSTNO", "OP", "BOOKGOODNAME", "TRUCKNAME", "TRUCKLINKNAME", "TRUCKLINKTEL", "CURSTATOIN", "LOADADDR", "CUSTOMGOODNAME", "MBLNO", "CARRIER", "PORTLOAD_STATOIN", "PORTLOAD_CNT_TIME", "NPORTLOAD_CNT_TIME", "LOADFACTORY", "PORTLOAD", "PORTLOAD_FREE_DAYS", "PORTLOAD_OVER_DAYS", "PORTLOAD_OVER_DAYS_FEE", "PORTLOAD_OVER_DAYS_AMT", "DESTPORT", "ARRIVALDATE", "DESTAGENTNAME", "DEST_CNT_TIME", "DEST_RTCNT_TIME", "DESTPORT_STATOIN", "DESTPORT_FREE_DAYS", "DESTPORT_OVER_DAYS", "DESTPORT_OVER_DAYS_FEE", "DESTPORT_OVER_DAYS_AMT", "DETAIN_CTN_DAYS", "PRE_CNT_TIME", "REMARKS", "INPUTBY", "INPUTBYREF", "INPUTTIME", "AUDITSTATUS", "AUDITBY", "AUDITBYREF", "AUDITTIME", "AUDITRESULT", "ISCLOSE", "CLOSEDATE", "IS_PUTCTN", "PUTCTNDATE", "REPAIRSTATUS", "CLEARINGSTATUS", "COMPANYID", "RMBDR", "RMBCR", "USDDR", "USDCR", "XSFUSDDR", "OTUSDDR", "XSFRMBDR", "OTRMBDR", "XSFDRTTLINUSD", "GXFUSDDR", "HDFDR", "OTDRTTLINUSD", "TTLDRINUSD", "TTLCRINUSD", "PROFITINUSD", "DAYPROFITINUSD", "OPPROFITINUSD", "CTNRENT", "RENTPROFITINUSD", "ACPROFITINUSD", "LINES", "RTCNT_TIME"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {   // the card (its status fields), as Edit loads it
        loaded = r.records || {}; View.fill("fields", loaded);
    });
}
function save() {
    var rec = View.read("fields", loaded); if (!rec.GID) rec.GID = View.guid();
    if (!rec.BSNO) rec.BSNO = "";   // an empty 业务编号 is "" (Save refuses it)
    var parts = View.parts(rec, 4);   // Save joins its four JSON parts back into one record
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], data3: parts[2], data4: parts[3], iscreatefee: View.val("a_Save_iscreatefee", loaded, "iscreatefee"), feetype: View.val("a_Save_feetype", loaded, "feetype") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_GOODSNAME() { View.picker("GOODSNAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_PORTLOAD() { View.picker("PORTLOAD", '<%= Url.Action("GetCodeLoadportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function GetRptCtnStatusData() {
    View.load("result", '<%= Url.Action("GetRptCtnStatusData") %>', { start: 0, limit: 100, condition: "", sort: "", printstr: "false" });
}
load();
</script>
</asp:Content>
