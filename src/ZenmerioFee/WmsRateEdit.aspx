<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateEdit.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsRateEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_rate" runat="server"></div>
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="RateContainer" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_cust" runat="server" />
    </form>
</body>
</html>
