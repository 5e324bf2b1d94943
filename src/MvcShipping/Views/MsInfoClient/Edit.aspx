<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ISSHIPAGENCY", "GID", "PCORPNAME", "CODENAME", "SHORTNAME", "CodeAndName", "DESCRIPTION", "ENFULLNAME", "STATUS", "ADDR", "EMAIL", "WEB", "TEL", "FAX", "CHIEF", "OP", "DOC", "SALE", "OPNAME", "OPTIME", "CORPID", "OTHERS", "ISSTOP", "COUNTRY", "PROVINCE", "CITY", "BLCONTENT", "BILLRISES1", "BILLRISES2", "RMBBILLRISES", "USDBILLRISES", "USDMAXAMOUNTCREDIT", "RMBMAXAMOUNTCREDIT", "MAXAMOUNTCREDIT", "STLNAME", "REMARK", "USDEXCHANGERATE", "STLDATE", "STLFIRSTHALFDATE", "STLMIDDLEDATE", "STLDATEPJ", "LEVEL", "LOGINNAME", "LOGINPASSWORD", "QQ", "MSN", "FARCODE", "FAPCODE", "UNITPRICE", "REGISTRATIONNO", "TAXNO", "InspectionNo", "EDICODE", "EDICODE2", "EDICODE3", "ORGANIZATIONCODE", "ISCARRIER", "ISBOOKING", "ISYARD", "ISTRUCK", "ISCONTROLLER", "ISCUSTOM", "ISAGENT", "ISAGENTCN", "ISEXPRESS", "ISAIRLINES", "ISSHIPPER", "ISCONSIGNEE", "ISNOTIFYPARTY", "ISWAREHOUSE", "ISINSURE", "ISLEASING", "ISTRADINGAGENCY", "ISOTHER", "ISENTERP", "ORDERNO"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["ISSHIPAGENCY", "PCORPNAME", "CODENAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
