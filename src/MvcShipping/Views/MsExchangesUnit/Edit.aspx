<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsExchangesUnit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsExchangesUnit - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
// A new client belongs to the company of the user who saves it (Save takes CORPID from the form; the WebForms customer choices offer a company's own clients).
var corpid = "<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["COMPANYID"])) %>";
View.form("fields", ["GID", "CODENAME", "SHORTNAME", "DESCRIPTION", "NAME", "EnFullName", "STATUS", "ADDR", "EMAIL", "WEB", "TEL", "FAX", "CHIEF", "SALE", "OP", "DOC", "ISCARRIER", "ISBOOKING", "ISYARD", "ISTRUCK", "ISCONTROLLER", "ISCUSTOM", "ISAGENT", "ISAGENTCN", "ISEXPRESS", "ISAIRLINES", "ISSHIPPER", "ISCONSIGNEE", "ISNOTIFYPARTY", "ISWAREHOUSE", "COUNTRY", "PROVINCE", "CITY", "CORPID", "BLCONTENT", "ISSTOP", "BillRises1", "BillRises2", "USDBillRises", "RMBBillRises", "RMBBank", "RMBAccount", "RMBOnlineNO", "USDBank", "USDAccount", "USDOnlineNO", "CustomAttributes1", "CustomAttributes2", "USDMaxAmountCredit", "RMBMaxAmountCredit", "MaxAmountCredit", "STLNAME", "OPNAME", "OPTIME", "REMARK", "USDExchangeRate", "STLDATE", "STLFIRSTHALFDATE", "STLMIDDLEDATE", "STLDATEPJ", "LEVEL", "LOGINNAME", "LOGINPASSWORD", "QQ", "MSN", "MODIFIEDUSERNAME", "MODIFIEDUSER", "MODIFIEDTIME", "ISWHARF", "ISSHIPPINGAGENT", "FARCODE", "FAPCODE", "ISINSURE", "ISLEASING", "ISTRADINGAGENCY", "ISOTHER", "OTHERS", "UNITPRICE", "REGISTRATIONNO", "ORDERNO", "ISENTERP", "TAXNO", "EDICODE", "EDICODE2", "EDICODE3", "ORGANIZATIONCODE", "RMBBankAddress", "USDBankAddress"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") || View.key("GID", "") }, function (r) { loaded = View.record(r); if (handle === "add" && loaded && !loaded.CORPID) loaded.CORPID = corpid; View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded);
    var bad = View.notBool(rec, loaded); if (bad) return View.say(bad + ": true / false");
    var parts = View.parts(rec, 7); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], data3: parts[2], data4: parts[3], data5: parts[4], data6: parts[5], data7: parts[6] }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CODENAME", "SHORTNAME", "DESCRIPTION"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
