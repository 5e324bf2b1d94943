<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>联系人</h3><table id="t_contact" border="1"></table>
<table id="r_contact"></table><button type="button" onclick="saveSub('contact')">保存联系人</button><button type="button" onclick="newSub('contact')">新联系人</button><button type="button" onclick="delSub('contact')">删除联系人</button>
<h3>合同</h3><table id="t_contract" border="1"></table>
<table id="r_contract"></table><button type="button" onclick="saveSub('contract')">保存合同</button><button type="button" onclick="newSub('contract')">新合同</button><button type="button" onclick="delSub('contract')">删除合同</button>
<h3>收发货人</h3><table id="t_shipper" border="1"></table>
<table id="r_shipper"></table><button type="button" onclick="saveSub('shipper')">保存收发货人</button><button type="button" onclick="newSub('shipper')">新收发货人</button><button type="button" onclick="delSub('shipper')">删除收发货人</button>
<h3>部门 (GetDeptList)</h3><table id="t_dept" border="1"></table>
<h3>银行账号</h3><table id="t_bank" border="1"></table>
<table id="r_bank"></table><button type="button" onclick="View.addFormRow('t_bank', 'r_bank', { GID: View.guid(), LINKID: '*' })">新行</button><button type="button" onclick="View.setRow('t_bank', 'r_bank')">改行</button><button type="button" onclick="delBank()">删行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ISSHIPAGENCY", "GID", "PCORPNAME", "CODENAME", "SHORTNAME", "CodeAndName", "DESCRIPTION", "ENFULLNAME", "STATUS", "ADDR", "EMAIL", "WEB", "TEL", "FAX", "CHIEF", "OP", "DOC", "SALE", "OPNAME", "OPTIME", "CORPID", "OTHERS", "ISSTOP", "COUNTRY", "PROVINCE", "CITY", "BLCONTENT", "BILLRISES1", "BILLRISES2", "RMBBILLRISES", "USDBILLRISES", "USDMAXAMOUNTCREDIT", "RMBMAXAMOUNTCREDIT", "MAXAMOUNTCREDIT", "STLNAME", "REMARK", "USDEXCHANGERATE", "STLDATE", "STLFIRSTHALFDATE", "STLMIDDLEDATE", "STLDATEPJ", "LEVEL", "LOGINNAME", "LOGINPASSWORD", "QQ", "MSN", "FARCODE", "FAPCODE", "UNITPRICE", "REGISTRATIONNO", "TAXNO", "InspectionNo", "EDICODE", "EDICODE2", "EDICODE3", "ORGANIZATIONCODE", "ISCARRIER", "ISBOOKING", "ISYARD", "ISTRUCK", "ISCONTROLLER", "ISCUSTOM", "ISAGENT", "ISAGENTCN", "ISEXPRESS", "ISAIRLINES", "ISSHIPPER", "ISCONSIGNEE", "ISNOTIFYPARTY", "ISWAREHOUSE", "ISINSURE", "ISLEASING", "ISTRADINGAGENCY", "ISOTHER", "ISENTERP", "ORDERNO"]);
// The client's contacts and contracts (info_client_contact, info_client_contract by LINKID): one opened from its list is changed (edit), one without GID is new (add, its own GID, LINKID the client's); each is saved and deleted at once by its own action.
var subLists = { contact: { get: '<%= Url.Action("GetContactDataList") %>', save: '<%= Url.Action("SaveContact") %>', del: '<%= Url.Action("DeleteContact") %>' },
    contract: { get: '<%= Url.Action("GetContractDataList") %>', save: '<%= Url.Action("SaveContract") %>', del: '<%= Url.Action("DeleteContract") %>' },
    // its shippers and consignees (info_shipper under the client's CODENAME, keyed by the SHIPPERID typed in; SHIPPERTYPE 1 收货人, 2 发货人, 3 通知人, 4 代理人)
    shipper: { get: '<%= Url.Action("GetShipperDataList") %>', save: '<%= Url.Action("SaveShipper") %>', del: '<%= Url.Action("DeleteShipper") %>', key: "SHIPPERID", link: "CODENAME" } };
View.rowForm("t_contact", "r_contact", ["GID", "SHOWNAME", "TEL", "MOBILE", "EMAIL", "FAX", "QQ", "ADDR", "REMARK"]);
View.rowForm("t_shipper", "r_shipper", ["SHIPPERID", "SHORTNAME", "SHIPPERTYPE", "SHIPPERDETAIL", "ISPUBLIC"]);
View.rowForm("t_contract", "r_contract", ["GID", "CONTRACTNO", "SIGNINGDATE", "STARTDATE", "CANCELDATE", "CHIEF", "REMARK"]);
function linkOf(t) { var l = subLists[t].link || "LINKID"; return { col: l, val: l === "LINKID" ? loaded.GID : loaded[l] }; }
function loadSub(t) { View.fetch(subLists[t].get, { condition: View.key(linkOf(t).col, linkOf(t).val), sort: "" }, function (a) { View.table("t_" + t, View.found(a)); }); }
// Its bank accounts (info_client_bank by LINKID) go with the client's Save as its body (a new one's LINKID *, the client's once saved); a saved one is deleted at once by DeleteBank.
View.rowForm("t_bank", "r_bank", ["ACCOUNTNAME", "BANKNAME", "ACCOUNT", "CURRENCY", "SWIFT", "BANKADDR", "REMARK"]);
function delBank() { var rows = View.need("t_bank"), t = document.getElementById("t_bank"); if (!rows || !confirm("删除?")) return; View.table("t_bank", t.rowsData.filter(function (r) { return rows.indexOf(r) < 0; })); rows.forEach(function (r) { if (r.LINKID !== "*") View.post('<%= Url.Action("DeleteBank") %>', { data: JSON.stringify(r) }); }); }
function subs() { if (handle !== "edit") return; loadSub("contact"); loadSub("contract"); loadSub("shipper"); View.fetch('<%= Url.Action("GetBankList") %>', { condition: View.key("LINKID", loaded.GID), isedit: "1", sort: "" }, function (a) { View.table("t_bank", View.found(a)); }); View.load("t_dept", '<%= Url.Action("GetDeptList") %>', { condition: View.key("LINKID", loaded.GID), sort: "" }); }
function newSub(t) { var inputs = document.getElementById("r_" + t).getElementsByTagName("input"); for (var i = 0; i < inputs.length; i++) inputs[i].value = ""; }
function saveSub(t) { if (handle !== "edit") return View.say("先保存客户"); var k = subLists[t].key || "GID", gid = document.querySelector("#r_" + t + " [name=" + k + "]").value, old = (document.getElementById("t_" + t).rowsData || []).filter(function (r) { return gid && View.col(r, k) === gid; })[0], c = View.read("r_" + t, old), add = !old; if (add && k === "GID") c.GID = View.guid(); c[linkOf(t).col] = linkOf(t).val; View.post(subLists[t].save, { opstatus: add ? "add" : "edit", data: JSON.stringify(c) }, function () { loadSub(t); }); }
function delSub(t) { var rows = View.need("t_" + t); if (!rows || !confirm("删除?")) return; View.post(subLists[t].del, { data: JSON.stringify(rows[0]) }, function () { loadSub(t); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded);
    var bad = View.notBool(rec, loaded); if (bad) return View.say(bad + ": true / false");
    var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: JSON.stringify(document.getElementById("t_bank").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["ISSHIPAGENCY", "PCORPNAME", "CODENAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
