<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsDetailList.aspx.cs" Inherits="CalbeRo.WMS.VwWmsDetailList2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsDetailList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_goodsname">goodsname</label> <input type="text" id="txt_goodsname" />
        <label for="txt_storagename">storagename</label> <input type="text" id="txt_storagename" />
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <label for="sel_customer">customer</label> <input type="text" id="txt_customer" title="customer" /> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="txt_beginetd2">beginetd2</label> <asp:TextBox ID="txt_beginetd2" runat="server" />
        <label for="txt_endetd2">endetd2</label> <asp:TextBox ID="txt_endetd2" runat="server" />
        <div id="divfresh" runat="server"><input type="button" value="Search" onclick="search()" /></div>
        <div id="mygrid_container_seae" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BLNO</th><th>CUSTOMNO</th><th>CUSTOMERNAME</th><th>STORAGENAME</th><th>GOODSNAME</th><th>GOODSSTANDARD</th><th>GOODSMODEL</th><th>WMSNO</th><th>OUTBSNO_OUT</th><th>BSNO_OUT</th><th>WMSDATE</th><th>DODATE_OUT</th><th>GOODSRKSL</th><th>GOODSRKSLACTUAL</th><th>GOODSPFSL_OUT</th><th>GOODSSTOCK</th><th>CHARGEUNIT</th><th>GOODSOUTFEE_OUT</th><th>GOODSOUTFEEAP_OUT</th><th>ARFEE</th><th>APFEE</th><th>ARFEE_OUT</th><th>APFEE_OUT</th><th>FREESTORAGEPERIOD</th><th>CONTRACTNO</th><th>GOODSPACK</th><th>TRUCKNO_OUT</th><th>REMARK_OUT</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th><th>CREATEUSER_OUT</th><th>CREATETIME_OUT</th></tr></thead><tbody></tbody></table>
        <div id="pages"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_op" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
    </form>
    <script type="text/javascript">
        // The company's lots with their outbound lines (VW_WMS_DETAIL), searched by number, customer, goods,
        // warehouse, in dates (btime, etime) and out dates (btime2, etime2).
        function v(id) { return document.getElementById(id).value; }
        function search() {
            var sel = encodeURIComponent(JSON.stringify({ no: v("txt_no"), cus: v("txt_customer") || v("sel_customer"), goodsname: v("txt_goodsname"), storagename: v("txt_storagename"),
                btime: v("txt_beginetd"), etime: v("txt_endetd"), btime2: v("txt_beginetd2"), etime2: v("txt_endetd2") }));
            Grid.load("grid", "VwWmsDetailListGridSource.aspx?handle=list&cur_page=1&show_page=100&hid_sel=" + sel);
            var req = new XMLHttpRequest();
            req.open("GET", "VwWmsDetailListGridSource.aspx?handle=page&show_page=100&hid_sel=" + sel, true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("pages").innerHTML = "count: " + req.responseText.split("<!DOCTYPE")[0]; };
            req.send(null);
        }
        search();
    </script>
</body>
</html>
