<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Settlement.aspx.cs" Inherits="CalbeRo.Settlements.Settlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Settlement</title>
</head>
<body>
    <form id="form1" runat="server">
        <select id="sel_customer" runat="server"></select>
        <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="input1" runat="server" />
        <input type="text" id="txt_amount1" runat="server" />
        <input type="text" id="txt_amount2" runat="server" />
        <input type="text" id="txt_mblno" runat="server" />
        <input type="text" id="txt_other" runat="server" />
        <input type="button" id="Button1" runat="server" />
        <div id="mygrid_container_settlement" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
    </form>
</body>
</html>
