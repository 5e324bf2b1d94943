<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ShipperEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ShipperEdit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("ShipperIndex") %>?code=' + encodeURIComponent(document.getElementById('f_CODENAME').value)">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = {};
View.form("fields", ["SHIPPERID", "CODENAME", "SHORTNAME", "SHIPPERTYPE", "SHIPPERDETAIL", "ISPUBLIC"]);
// The client (CODENAME) chosen from the clients' list; a new one keeps the SHIPPERID that GetShipperData gives it.
View.choice("CODENAME", '<%= Url.Action("GetDataListAll") %>', { condition: "", sort: "" }, "CODENAME", "SHORTNAME");
function shown() { }
function load(h, cond) { View.fetch('<%= Url.Action("GetShipperData") %>', { handle: h, condition: cond }, function (r) { loaded = View.record(r) || {}; if (h === "add") loaded.CODENAME = View.query("link"); View.fill("fields", loaded); document.getElementById("c_CODENAME").value = loaded.CODENAME; shown(); }); }
load(handle, View.query("condition"));
function save() { var d = View.entered("fields", loaded); View.post('<%= Url.Action("SaveShipper") %>', { opstatus: handle, data: JSON.stringify(d) }, function (r) { if (r.Success) { handle = "edit"; load("edit", View.key("SHIPPERID", d.SHIPPERID)); } }); }
function del() { if (handle !== "edit" || !confirm("删除?")) return; View.post('<%= Url.Action("DeleteShipper") %>', { data: JSON.stringify(loaded) }, function (r) { if (r.Success) { handle = "add"; load("add", ""); } }); }
</script>
</asp:Content>
