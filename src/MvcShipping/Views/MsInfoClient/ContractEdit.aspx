<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ContractEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ContractEdit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("ContractIndex") %>?gid=' + encodeURIComponent(document.getElementById('f_LINKID').value)">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = {};
View.form("fields", ["GID", "LINKID", "CONTRACTNO", "SIGNINGDATE", "STARTDATE", "CANCELDATE", "CHIEF", "REMARK", "CREATEUSERREF"]);
// The client (LINKID) chosen from the clients' list; a new one keeps the GID that GetContractData gives it.
View.choice("LINKID", '<%= Url.Action("GetDataListAll") %>', { condition: "", sort: "" }, "GID", "SHORTNAME");
function shown() { }
function load(h, cond) { View.fetch('<%= Url.Action("GetContractData") %>', { handle: h, condition: cond }, function (r) { loaded = View.record(r) || {}; if (h === "add") loaded.LINKID = View.query("link"); View.fill("fields", loaded); document.getElementById("c_LINKID").value = loaded.LINKID; shown(); }); }
load(handle, View.query("condition"));
function save() { var d = View.entered("fields", loaded); View.post('<%= Url.Action("SaveContract") %>', { opstatus: handle, data: JSON.stringify(d) }, function (r) { if (r.Success) { handle = "edit"; load("edit", View.key("GID", d.GID)); } }); }
function del() { if (handle !== "edit" || !confirm("删除?")) return; View.post('<%= Url.Action("DeleteContract") %>', { data: JSON.stringify(loaded) }, function (r) { if (r.Success) { handle = "add"; load("add", ""); } }); }
</script>
</asp:Content>
