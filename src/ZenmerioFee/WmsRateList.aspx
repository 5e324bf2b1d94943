<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateList.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsRateList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_feetemplate" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>CONTRACTNO</th><th>STARTTIME</th><th>ENDTIME</th><th>GOODSNAME</th></tr></thead><tbody></tbody></table>
        <label for="txt_bt">bt</label> <input type="text" id="txt_bt" />
        <label for="txt_et">et</label> <input type="text" id="txt_et" />
        <label for="txt_no">no</label> <input type="text" id="txt_no" />
        <label for="txt_goods">goods</label> <input type="text" id="txt_goods" />
        <input type="button" value="Search" onclick="searchRates()" />
        <table id="rates" border="1"><caption>rates</caption><thead><tr><th></th><th>GOODSNAME</th><th>FEEGRADE</th><th>FEESCALE</th><th>FEEPRICE</th><th>FEEUNIT</th><th>REMARK</th><th>CREATEUSER</th><th>MODIFIEDTIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_custid" runat="server" />
        <input type="hidden" id="h_cusname" runat="server" />
    </form>
    <script type="text/javascript">
        Grid.load("grid", "WmsRateGridSource.aspx?handle=getratelist&custid=" + encodeURIComponent(document.getElementById("h_custid").value), null);
        // The client's rate steps (getratebycus); the search finds them by contract dates, number and goods (getratebysearch).
        function v(id) { return document.getElementById(id).value; }
        Grid.load("rates", "WmsRateGridSource.aspx?handle=getratebycus&cus=" + encodeURIComponent(v("h_cusname")));
        function searchRates() {
            var search = { cusid: v("h_custid"), bt: v("txt_bt"), et: v("txt_et"), no: v("txt_no"), goods: v("txt_goods") };
            Grid.load("rates", "WmsRateGridSource.aspx?handle=getratebysearch&cur_page=1&show_page=100&search=" + encodeURIComponent(JSON.stringify(search)));
        }
    </script>
</body>
</html>
