<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangeRateList.aspx.cs" Inherits="CalbeRo.FeeCodes.ExchangeRateList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangeRateList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="mygrid_container_ratelist" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_recvamountid" runat="server" />
    </form>
</body>
</html>
