<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchersGl - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchersGl - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="act_setPrevious(1)">上一张 (setPrevious)</button><button type="button" onclick="act_setPrevious(2)">下一张 (setPrevious)</button>
<pre id="out"></pre>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
</div><table id="t_GetDetailList" border="1"></table>
<table id="r_GetDetailList"></table><button type="button" onclick="addLine()">新行</button><button type="button" onclick="setLine()">改行</button><button type="button" onclick="delLine()">删行</button>
<div id="pick">
<button type="button" onclick="View.picker('ACCID', '<%= Url.Action("GetCwAccitemsGl", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选 ACCID</button>
<button type="button" onclick="View.picker('CUSTOMERNAME', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选 CUSTOMERNAME</button>
<button type="button" onclick="View.picker('DEPTNAME', '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选 DEPTNAME</button>
<button type="button" onclick="View.picker('SALE', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选 SALE</button>
<button type="button" onclick="View.picker('ITEMNAME', '<%= Url.Action("GetCwItemList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选 ITEMNAME</button>
<button type="button" onclick="View.picker('FCYNO', '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选 FCYNO</button>
<button type="button" onclick="act_GetFCYEXRATE()">GetFCYEXRATE</button>
<fieldset id="p_GetISFINANCESOFTCODE"><legend>GetISFINANCESOFTCODE</legend><label>TYPE <select name="TYPE"><option>CustNAME</option><option>DeptName</option><option>SALE</option><option>ITEMNAME</option></select></label> <button type="button" onclick="act_GetISFINANCESOFTCODE()">GetISFINANCESOFTCODE</button></fieldset>
</div>
<table id="result" border="1"></table>
<h3>GetDataCwVVList</h3><div>
<button type="button" onclick="load_GetDataCwVVList()">GetDataCwVVList</button>
</div><table id="t_GetDataCwVVList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = handle === "edit" ? null : {}, accounts = {};
View.form("fields", ["VOUDATE", "VOUNO", "VKNO", "ATTACHS", "ORDNO", "VOUALLNO", "ACCYEAR", "ACCMONTH", "AMTDR", "AMTCR", "FCY", "PREPARED", "CHECKED", "CHECKEDNAME", "ISCHECKED", "ISEXPORT"]);
View.rowForm("t_GetDetailList", "r_GetDetailList", ["ACCID", "CUSTOMERNAME", "DEPTNAME", "SALE", "ITEMNAME", "EXPLAN", "AMTDR", "AMTCR", "FCYNO", "FCYEXRATE", "FCYAMT"]);
View.post('<%= Url.Action("GetCwAccitemsGl", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, function (a) { var l = View.found(a); for (var i = 0; i < l.length; i++) accounts[l[i].ACCID] = l[i]; View.say(""); });
function load_GetDetailList() { if (loaded && loaded.ORDNO) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("ORDNO", loaded.ORDNO) }, function (a) { View.table("t_GetDetailList", View.found(a)); document.getElementById("t_GetDetailList").deleted = []; }); }
function load_GetDataCwVVList() { if (loaded && loaded.ORDNO) View.fetch('<%= Url.Action("GetDataCwVVList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("ORDNO", loaded.ORDNO) }, function (a) { View.table("t_GetDataCwVVList", View.found(a)); }); }
function subs() { load_GetDetailList(); load_GetDataCwVVList(); }
if (handle === "edit") View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
// A line as SaveEdit reads it (DC 借 or 贷 by its side): ACCALL is the account's name and its helper values (customer, department, salesman, item) joined by ▁, in that order, as far as the account keeps them.
function line(row) {
    var acc = accounts[row.ACCID], all = [acc ? acc.ACCNAME : (row.ACCNAME || "")];
    if (acc) {
        if (acc.ISCORPACC && row.CUSTOMERNAME) all.push(row.CUSTOMERNAME);
        if (acc.ISDEPTACC && row.DEPTNAME) all.push(row.DEPTNAME);
        if (acc.ISEMPLACC && row.SALE) all.push(row.SALE);
        if (acc.ISITEMACC && row.ITEMNAME) all.push(row.ITEMNAME);
    }
    row.ACCALL = all.join("▁");
    row.DC = Number(row.AMTCR || 0) ? "贷" : "借";
    if (row.FCYNO && row.FCYNO !== "RMB" && row.FCYAMT && row.FCYEXRATE) row[Number(row.AMTCR || 0) ? "AMTCR" : "AMTDR"] = (Number(row.FCYAMT) * Number(row.FCYEXRATE)).toFixed(2);
    return row;
}
function addLine() { View.addFormRow("t_GetDetailList", "r_GetDetailList", { GID: "*" }); var t = document.getElementById("t_GetDetailList"); line(t.rowsData[t.rowsData.length - 1]); View.table("t_GetDetailList", t.rowsData); }
function setLine() { var t = document.getElementById("t_GetDetailList"); View.setRow("t_GetDetailList", "r_GetDetailList"); var c = View.chosen("t_GetDetailList"); if (c.length) { line(c[0]); View.table("t_GetDetailList", t.rowsData); } }
function delLine() { var t = document.getElementById("t_GetDetailList"), gone = View.need("t_GetDetailList"); if (!gone) return; t.deleted = (t.deleted || []).concat(gone.filter(function (r) { return r.GID !== "*"; })); View.table("t_GetDetailList", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); }
function save() {
    var t = document.getElementById("t_GetDetailList"), rec = View.read("fields", loaded || {});
    View.post('<%= Url.Action("SaveEdit") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(t.rowsData || []), DelBody: JSON.stringify(t.deleted || []) }, function (a) {
        var r = View.record(a);
        if (a.Success && r && r.ORDNO) { loaded = r; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
// the voucher before or after this one (setPrevious answers its ORDNO)
function act_setPrevious(t) { if (loaded && loaded.ORDNO) View.post('<%= Url.Action("setPrevious") %>', { iTYPE: t, ORDNO: loaded.ORDNO, strCondition: "" }, function (a) { if (a.Success) location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("ORDNO", a.Message)); }); }
function act_DeleteDetail() { var rows = View.need("t_GetDetailList"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, function () { load_GetDetailList(); }); }
function act_GetFCYEXRATE() { var f = { FCY: document.getElementById("f_FCYNO").value, LINKGID: "" }; View.post('<%= Url.Action("GetFCYEXRATE") %>', f, function (a) { if (a.success) document.getElementById("f_FCYEXRATE").value = String(a.rows).split("，")[1]; View.say(a.success ? a.rows : a.msg); }); }
function act_GetISFINANCESOFTCODE() { var f = View.all("p_GetISFINANCESOFTCODE"), names = { CustNAME: "CUSTOMERNAME", DeptName: "DEPTNAME", SALE: "SALE", ITEMNAME: "ITEMNAME" }; f.VALUE = document.getElementById("f_" + names[f.TYPE]).value; View.post('<%= Url.Action("GetISFINANCESOFTCODE") %>', f, function (a) { View.say(a.msg + " " + a.rows); }); }
</script>
</asp:Content>
