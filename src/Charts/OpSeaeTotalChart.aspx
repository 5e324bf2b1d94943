<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSeaeTotalChart.aspx.cs" Inherits="CalbeRo.Charts.OpSeaeTotalChart" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSeaeTotalChart</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_total" runat="server"></div>
        <input type="hidden" id="h_searchcache" runat="server" />
    </form>
</body>
</html>
