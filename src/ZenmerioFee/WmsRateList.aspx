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
        <input type="hidden" id="h_custid" runat="server" />
        <input type="hidden" id="h_cusname" runat="server" />
    </form>
    <script type="text/javascript">
        Grid.load("grid", "WmsRateGridSource.aspx?handle=getratelist&custid=" + encodeURIComponent(document.getElementById("h_custid").value), null);
    </script>
</body>
</html>
