<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnBsCard - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱业务卡 (MsOpCtnBsCard - Edit)</h2>
<table id="fields"></table>
<label>iscreatefee <input id="a_Save_iscreatefee" value="false" /></label>
<label>feetype <input id="a_Save_feetype" value="2" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_GOODSNAME()">选择 GOODSNAME (GetCargoRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_PORTLOAD()">选择 PORTLOAD (GetCodeLoadportList)</button></div>
<div><label>type <select id="a_SubmitAudit_type"><option value="1">1 修箱提交审核</option><option value="2">2 洗箱提交审核</option><option value="3">3 修箱撤销提交</option><option value="4">4 洗箱撤销提交</option></select></label> <button type="button" onclick="SubmitAudit()">SubmitAudit</button></div>
</div>
<h3>OpCtnClearing</h3>
<button type="button" onclick="View.addRow('sub_OpCtnClearing', ['INSTATOINTIME', 'CLEARINGMODE', 'PREGOODSNAME', 'CLEARTIME', 'FEENAME', 'CURRENCY', 'AMOUNT', 'REMARKS'])">添加行</button>
<button type="button" onclick="SaveOpCtnClearing()">SaveOpCtnClearing</button>
<button type="button" onclick="delSub('OpCtnClearing')">DeleteOpCtnClearing</button>
<table id="sub_OpCtnClearing" border="1"></table>
<h3>OpCtnRepair</h3>
<button type="button" onclick="View.addRow('sub_OpCtnRepair', ['REPAIRITEMS', 'REPAIRTIME', 'FEENAME', 'CURRENCY', 'AMOUNT', 'REMARKS'])">添加行</button>
<button type="button" onclick="SaveOpCtnRepair()">SaveOpCtnRepair</button>
<button type="button" onclick="delSub('OpCtnRepair')">DeleteOpCtnRepair</button>
<table id="sub_OpCtnRepair" border="1"></table>
<h3>OpCtnRepairImg</h3>
<button type="button" onclick="View.addRow('sub_OpCtnRepairImg', ['IMAGEDESC', 'REMARKS'])">添加行</button>
<button type="button" onclick="SaveOpCtnRepairImg()">SaveOpCtnRepairImg</button>
<button type="button" onclick="delSub('OpCtnRepairImg')">DeleteOpCtnRepairImg</button>
<table id="sub_OpCtnRepairImg" border="1"></table>
<h3>OpCtnDelivery</h3>
<button type="button" onclick="View.addRow('sub_OpCtnDelivery', ['CHECKITEMS', 'REMARKS'])">添加行</button>
<button type="button" onclick="SaveOpCtnDelivery()">SaveOpCtnDelivery</button>
<button type="button" onclick="delSub('OpCtnDelivery')">DeleteOpCtnDelivery</button>
<table id="sub_OpCtnDelivery" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CTNNO", "CTNPROP", "BSNO", "FEESTATUS", "APPLYNO", "CUSTOMERNAME", "GOODSNAME", "PREGOODSNAME", "ETD", "NETD", "ETA", "AGENTNAME", "CUR_PORT", "CUR_DATE", "CYCLE_DAY", "CYCLE_CNTDAY", "IS_RETURE_EMPTY", "IS_POD_CLEAN", "IS_BOOKING", "I_CUSTNO", "I_ETD", "I_ETA", "I_MBLNO", "I_CUSTNAME", "I_CARRIER", "I_CONTRACT", "I_PORTLOAD_CNT_TIME", "I_PORTLOAD", "I_ARRIVALDATE", "I_DEST_CNT_TIME", "I_DEST_RTCNT_TIME", "I_DESTPORT_STATOIN", "I_DESTPORT", "CUSTNO", "OP", "BOOKGOODNAME", "TRUCKNAME", "TRUCKLINKNAME", "TRUCKLINKTEL", "CURSTATOIN", "LOADADDR", "CUSTOMGOODNAME", "MBLNO", "CARRIER", "PORTLOAD_STATOIN", "PORTLOAD_CNT_TIME", "NPORTLOAD_CNT_TIME", "LOADFACTORY", "PORTLOAD", "PORTLOAD_FREE_DAYS", "PORTLOAD_OVER_DAYS", "PORTLOAD_OVER_DAYS_FEE", "PORTLOAD_OVER_DAYS_AMT", "DESTPORT", "ARRIVALDATE", "DESTAGENTNAME", "DEST_CNT_TIME", "DEST_RTCNT_TIME", "DESTPORT_STATOIN", "DESTPORT_FREE_DAYS", "DESTPORT_OVER_DAYS", "DESTPORT_OVER_DAYS_FEE", "DESTPORT_OVER_DAYS_AMT", "DETAIN_CTN_DAYS", "PRE_CNT_TIME", "REMARKS", "INPUTBY", "INPUTBYREF", "INPUTTIME", "AUDITSTATUS", "AUDITBY", "AUDITBYREF", "AUDITTIME", "AUDITRESULT", "ISCLOSE", "CLOSEDATE", "IS_PUTCTN", "PUTCTNDATE", "REPAIRSTATUS", "CLEARINGSTATUS", "COMPANYID", "RMBDR", "RMBCR", "USDDR", "USDCR", "XSFUSDDR", "OTUSDDR", "XSFRMBDR", "OTRMBDR", "XSFDRTTLINUSD", "GXFUSDDR", "HDFDR", "OTDRTTLINUSD", "TTLDRINUSD", "TTLCRINUSD", "PROFITINUSD", "DAYPROFITINUSD", "OPPROFITINUSD", "CTNRENT", "RENTPROFITINUSD", "ACPROFITINUSD", "LINES", "RTCNT_TIME"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = r.records || {}; View.fill("fields", loaded);
        loadSubs();
    });
}
// the card's sub-lists: their rows are linked to the card by LINKGID (the card's GID, which their Save* take as PID)
var subs = { OpCtnClearing: '<%= Url.Action("GetOpCtnClearingList") %>', OpCtnRepair: '<%= Url.Action("GetOpCtnRepairList") %>', OpCtnRepairImg: '<%= Url.Action("GetOpCtnRepairListImg") %>', OpCtnDelivery: '<%= Url.Action("GetOpCtnDeliveryList") %>' };
var dels = { OpCtnClearing: '<%= Url.Action("DeleteOpCtnClearing") %>', OpCtnRepair: '<%= Url.Action("DeleteOpCtnRepair") %>', OpCtnRepairImg: '<%= Url.Action("DeleteOpCtnRepairImg") %>', OpCtnDelivery: '<%= Url.Action("DeleteOpCtnDelivery") %>' };
function loadSubs(said) {
    for (var n in subs) (function (n) {
        View.load("sub_" + n, subs[n], { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_" + n); if (said) View.say(said); });
    })(n);
}
function saveSub(n, url) {
    if (!View.col(loaded, "GID")) { alert("请先保存"); return; }
    var rows = View.rowsOf("sub_" + n).map(function (row) {
        if (!row.GID) row.GID = "*";   // a new row, which Save* inserts
        ["INSTATOINTIME", "CLEARTIME", "REPAIRTIME"].forEach(function (k) { if (!row[k]) row[k] = ""; });   // an empty date is "" (Save* reads it so)
        return row;
    });
    View.post(url, { body: JSON.stringify(rows), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) loadSubs(r.Message || r.message); });
}
function delSub(n) {
    var rows = View.need("sub_" + n); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post(dels[n], { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) loadSubs(r.Message || r.message); });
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
function SubmitAudit() {
    View.post('<%= Url.Action("SubmitAudit") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), type: View.val("a_SubmitAudit_type", loaded, "type") }, function (r) { if (r.Success || r.success) load(); });
}
function SaveOpCtnClearing() { saveSub("OpCtnClearing", '<%= Url.Action("SaveOpCtnClearing") %>'); }
function SaveOpCtnRepair() { saveSub("OpCtnRepair", '<%= Url.Action("SaveOpCtnRepair") %>'); }
function SaveOpCtnRepairImg() { saveSub("OpCtnRepairImg", '<%= Url.Action("SaveOpCtnRepairImg") %>'); }
function SaveOpCtnDelivery() { saveSub("OpCtnDelivery", '<%= Url.Action("SaveOpCtnDelivery") %>'); }
load();
</script>
</asp:Content>
