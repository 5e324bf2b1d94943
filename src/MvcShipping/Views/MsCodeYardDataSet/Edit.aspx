<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeYardDataSet - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeYardDataSet - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "COMPANYID", "YARDCODE", "YARDCODEREF", "YARD", "LOGINNAME", "PASSWORD"]);
document.getElementById("f_YARDCODE").insertAdjacentHTML("afterend", '<select onchange="document.getElementById(\'f_YARDCODE\').value = this.value"><option></option><option>STXKEYUN</option><option>DAYA</option><option>JIEFENG</option><option>LUHAI</option><option>ZHONGCHUANG</option><option>YZH</option><option>CHANGRONG</option><option>GLR</option></select>'); // the yards whose sites MsOpSeaeDAL's GetYARDDataList knows (their names, enum 97017, are not seeded)
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["COMPANYID", "YARDCODE", "YARDCODEREF"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
