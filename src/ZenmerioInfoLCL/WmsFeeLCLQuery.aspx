<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsFeeLCLQuery.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsFeeLCLQuery" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsFeeLCLQuery</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_outDate">outDate</label> <input type="text" id="txt_outDate" runat="server" />
        <label for="sel_customer">customer</label> <input type="text" id="txt_customer" title="customer" /> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="txt_customno">customno</label> <input type="text" id="txt_customno" runat="server" />
        <label for="ck_isout">isout</label> <input type="checkbox" id="ck_isout" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>BLNO</th><th>CUSTOMNO</th><th>WMSNO</th><th>INDATE</th><th>OUTDATE</th><th>STORAGENAME</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>GOODSSTOCK</th><th>GOODSPACKSTOCK</th><th>WMSDAYS</th><th>FEEDAYS</th><th>GOODSOUTFEE</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th><th>ASSOCIATEDNO</th><th>ISWMSOUT</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_outDate" runat="server" />
        <input type="hidden" id="h_blno" runat="server" />
        <input type="hidden" id="h_issearch" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            var v = function (id) { return document.getElementById(id).value; };
            var search = { cus: v("txt_customer") || v("sel_customer"), blno: v("txt_blno"), customno: v("txt_customno"), outdate: v("txt_outDate"), isout: document.getElementById("ck_isout").checked ? "true" : "false" };
            document.getElementById("h_searchJson").value = JSON.stringify(search);
            document.getElementById("h_issearch").value = "1";
            Grid.load("grid", "WmsRateLCLGridSource.aspx?handle=WmsFeeQuery&cur_page=1&show_page=100&search=" + encodeURIComponent(JSON.stringify(search)), null);
        }
    </script>
</body>
</html>
