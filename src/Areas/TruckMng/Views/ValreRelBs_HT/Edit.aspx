<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBs_HT - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(ValreRelBs_HT - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div> <button type="button" onclick="GetCtnBodyList()">GetCtnBodyList</button></div>
<div> <button type="button" onclick="GetFeeBodyList()">GetFeeBodyList</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "LogisticsNo", "CustCode", "CustName", "CustName_Ref", "CustDate", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "SalesCode", "SalesCode_Ref", "SalesName", "DispatchCode", "DispatchCode_Ref", "DispatchName", "SendYardCode", "SendYardCode_Ref", "SendYardName", "RtnYardCode", "RtnYard", "DstArea", "DetiNation", "DetiLinkTel", "DetiLinkMan", "Remark", "BsType", "BsType_Ref", "BillStatus", "BillStatus_Ref", "FeeStatus", "FeeStatus_Ref", "GId", "TimeMark", "CustLikeManCode", "CustLikeManName", "CustTel", "NeadLoadDate", "NeedArriveDate", "BillRises1", "FeeOpStatus", "FeeOpStatus_Ref", "VoyVegSe", "GoodsName", "PcType", "TruckNo"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), ctnbody: "[]", ctndelbody: "[]", fixbody: "[]", fixdelbody: "[]", chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function GetCtnBodyList() {
    View.load("result", '<%= Url.Action("GetCtnBodyList") %>', { billno: View.col(loaded, "billno") });
}
function GetFeeBodyList() {
    View.load("result", '<%= Url.Action("GetFeeBodyList") %>', { billno: View.col(loaded, "billno") });
}
load();
</script>
</asp:Content>
