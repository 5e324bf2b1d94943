<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Settlement.aspx.cs" Inherits="CalbeRo.Settlements.Settlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Settlement</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="input1" runat="server" value="input1" />
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <label for="txt_other">other</label> <input type="text" id="txt_other" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <div id="mygrid_container_settlement" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
    </form>
</body>
</html>
