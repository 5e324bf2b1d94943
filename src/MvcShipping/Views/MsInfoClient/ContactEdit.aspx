<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ContactEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ContactEdit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="location.href = '<%= Url.Action("ContactIndex") %>?gid=' + encodeURIComponent(document.getElementById('f_LINKID').value)">返回</button>
<fieldset id="up"><legend>签名图片</legend><label>LoadImage <input type="file" name="LoadImage" /></label><input type="hidden" name="ContactGID" /><input type="hidden" name="SHOWNAME" /><input type="hidden" name="OLDURL" />
<button type="button" onclick="upload()">上传</button> <button type="button" onclick="delFile()">删除图片</button> <span id="pic"></span></fieldset>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = {};
View.form("fields", ["GID", "LINKID", "SHOWNAME", "TEL", "MOBILE", "EMAIL", "FAX", "QQ", "ADDR", "JOB", "SEX", "BIRTHDAY", "REMARK"]);
// The client (LINKID) chosen from the clients' list; a new one keeps the GID that GetContactData gives it.
View.choice("LINKID", '<%= Url.Action("GetDataListAll") %>', { condition: "", sort: "" }, "GID", "SHORTNAME");
function shown() { var up = document.getElementById("up"); up.querySelector("[name=ContactGID]").value = loaded.GID || ""; up.querySelector("[name=SHOWNAME]").value = loaded.SHOWNAME || ""; up.querySelector("[name=OLDURL]").value = loaded.PICURL || ""; document.getElementById("pic").textContent = loaded.PICURL || ""; }
function load(h, cond) { View.fetch('<%= Url.Action("GetContactData") %>', { handle: h, condition: cond }, function (r) { loaded = View.record(r) || {}; if (h === "add") loaded.LINKID = View.query("link"); View.fill("fields", loaded); document.getElementById("c_LINKID").value = loaded.LINKID; shown(); }); }
load(handle, View.query("condition"));
function save() { var d = View.entered("fields", loaded); View.post('<%= Url.Action("SaveContact") %>', { opstatus: handle, data: JSON.stringify(d) }, function (r) { if (r.Success) { handle = "edit"; load("edit", View.key("GID", d.GID)); } }); }
function del() { if (handle !== "edit" || !confirm("删除?")) return; View.post('<%= Url.Action("DeleteContact") %>', { data: JSON.stringify(loaded) }, function (r) { if (r.Success) { handle = "add"; load("add", ""); } }); }
// The contact's signature picture (info_files under the contact's GID): UploadFile keeps it; DeleteUploadFile takes the GID of its info_files row, which TruckMng/ValreRelDriver's GetFileList lists by PID.
function upload() { if (handle !== "edit") return View.say("先保存联系人"); View.upload('<%= Url.Action("UploadFile") %>', "up"); setTimeout(function () { load("edit", View.key("GID", loaded.GID)); }, 1500); }
function delFile() { if (handle !== "edit" || !confirm("删除图片?")) return; View.fetch("/TruckMng/ValreRelDriver/GetFileList", { PID: loaded.GID }, function (a) { var files = View.found(a); if (!files.length) return View.say("无图片"); View.post('<%= Url.Action("DeleteUploadFile") %>', { data: View.cols(files, "GID", true) }, function () { load("edit", View.key("GID", loaded.GID)); }); }); }
</script>
</asp:Content>
