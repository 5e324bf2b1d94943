<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSeaeTotalChart.aspx.cs" Inherits="CalbeRo.Charts.OpSeaeTotalChart" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSeaeTotalChart</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_total" runat="server"></div>
        <input type="hidden" id="h_searchcache" runat="server" />
        <table id="grid" border="1"><thead><tr><th>YEARINT</th><th>MONTHINT</th><th>TOTALTEU</th><th>TOTALOFFER</th><th>TOTALPROFIT</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        var cache = document.getElementById("h_searchcache").value;
        Grid.load("grid", "ChartGridSource.aspx?handle=opseaetotal" + (cache ? "&searchcachename=" + encodeURIComponent(cache) : ""));
    </script>
</body>
</html>
