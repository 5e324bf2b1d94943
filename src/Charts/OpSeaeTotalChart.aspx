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
        <div id="chart"></div>
    </form>
    <script type="text/javascript">
        var cache = document.getElementById("h_searchcache").value;
        Grid.load("grid", "ChartGridSource.aspx?handle=opseaetotal" + (cache ? "&searchcachename=" + encodeURIComponent(cache) : ""));
        // the chart: each month's TEU as a bar (the grid source's chart points)
        var req = new XMLHttpRequest();
        req.open("GET", "ChartGridSource.aspx?handle=opseaechartjson" + (cache ? "&searchcachename=" + encodeURIComponent(cache) : ""), true);
        req.onreadystatechange = function () {
            if (req.readyState !== 4) return;
            var points = Grid.parse(req.responseText.replace(/:(?=[,}])/g, ":0")), html = "", max = 1; // a month without a figure writes none
            for (var i = 0; i < points.length; i++) max = Math.max(max, points[i].teu);
            for (var i = 0; i < points.length; i++)
                html += "<div>" + points[i].yearmonth + " TEU " + points[i].teu + " <span style=\"display:inline-block;background:#69c;height:10px;width:" + Math.round(300 * points[i].teu / max) + "px\"></span></div>";
            document.getElementById("chart").innerHTML = html;
        };
        req.send(null);
    </script>
</body>
</html>
