<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateList.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsRateList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_feetemplate" runat="server"></div>
        <input type="hidden" id="h_custid" runat="server" />
        <input type="hidden" id="h_cusname" runat="server" />
    </form>
</body>
</html>
