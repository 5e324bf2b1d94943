<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ContactIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ContactIndex</h2>

<div id="search">
<label>客户 <input id="f_LINKID" name="LINKID" data-op="=" /></label>
<label>SHOWNAME <input name="SHOWNAME" /></label>
<label>TEL <input name="TEL" /></label>
<label>MOBILE <input name="MOBILE" /></label>
<label>EMAIL <input name="EMAIL" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="openEdit('add')">新增</button>
<button type="button" onclick="openEdit('edit')">编辑</button>
<button type="button" onclick="del()">删除 (DeleteBillType)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="rowsBox"><button type="button" onclick="addRow()">新行</button> <button type="button" onclick="saveRows()">保存列表 (SaveBillTypeDetail)</button> (一个客户的联系人: 格内可改, 新行 GID *)</div>
<script type="text/javascript">
// The clients' 联系人 (a client chosen from its list: its GID is the rows' LINKID); a row opens ContactEdit.
View.choice("LINKID", '<%= Url.Action("GetDataListAll") %>', { condition: "", sort: "" }, "GID", "SHORTNAME");
document.getElementById("f_LINKID").value = View.query("gid");
function query() { View.fetch('<%= Url.Action("GetContactDataList") %>', { condition: View.condition("search"), sort: "" }, function (a) { View.table("grid", View.found(a)); View.editable("grid"); }); }
// The chosen client's contacts typed into in the list and saved together by SaveBillTypeDetail (gid: the client; a row with GID * is added, the others changed).
function addRow() { View.addRow("grid", ["GID", "SHOWNAME", "TEL", "MOBILE", "EMAIL", "FAX", "QQ", "ADDR", "JOB", "REMARK"]); var t = document.getElementById("grid"); t.rowsData[t.rowsData.length - 1].GID = "*"; View.table("grid", t.rowsData); View.editable("grid"); }
function saveRows() { var link = document.getElementById("f_LINKID").value; if (!link) return View.say("请选择客户"); View.post('<%= Url.Action("SaveBillTypeDetail") %>', { gid: link, body: JSON.stringify(View.rowsOf("grid")) }, query); }
function openEdit(h, row) { var rows = h === "edit" ? (row ? [row] : View.need("grid")) : []; if (!rows) return; location.href = '<%= Url.Action("ContactEdit") %>' + "?handle=" + h + (rows.length ? "&condition=" + encodeURIComponent(View.key("GID", rows[0].GID)) : "") + "&link=" + encodeURIComponent(document.getElementById("f_LINKID").value); }
document.getElementById("grid").onopen = function (row) { openEdit("edit", row); };
function del() { var rows = View.need("grid"); if (!rows || !confirm("删除?")) return; if (rows[0].GID === "*") return View.delRows("grid"); View.post('<%= Url.Action("DeleteBillType") %>', { data: JSON.stringify(rows[0]) }, query); }
query();
</script>
</asp:Content>
