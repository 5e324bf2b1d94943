<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpOther - HistryFeeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpOther - HistryFeeIndex (历史费用)</h2>
<div id="search">
<label for="q_CUSTOMERNAME">CUSTOMERNAME (the bills' customer)</label> <input id="q_CUSTOMERNAME" />
<label>FeeName <input name="FeeName" /></label>
<label>CustomerName (the fee's) <input name="CustomerName" /></label>
<label for="q_type">FeeType</label> <select id="q_type"><option value="1">1 应收</option><option value="2">2 应付</option></select>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// Fee history: the fees (ch_fee, through MsChFee's GetDataList) of the op_other bills of a customer (the chosen bill's, where one was chosen),
// searched by fee name and the fee's customer; a double click opens the fee's bill on MsChFee's fee screen.
function query() {
    var c = View.val("q_CUSTOMERNAME"), more = View.condition("search");
    var cond = View.key("FeeType", View.val("q_type")) + " and BsNo in (select BSNO from op_other" + (c ? " where " + View.key("CUSTOMERNAME", c) : "") + ")" + (more ? " and " + more : "");
    View.load("grid", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: "", type: View.val("q_type"), optype: "op_other", condition: cond });
}
document.getElementById("grid").onopen = function (row) { location.href = '<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=' + encodeURIComponent(row.BsNo) + "&optype=op_other&type=" + encodeURIComponent(row.FeeType); };
if (View.query("handle") === "edit") View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) { var d = View.record(r); document.getElementById("q_CUSTOMERNAME").value = d && d.CUSTOMERNAME || ""; query(); });
else query();
</script>
</asp:Content>
