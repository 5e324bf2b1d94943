<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvApplicationSettlement.aspx.cs" Inherits="CalbeRo.Settlements.RecvApplicationSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvApplicationSettlement</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="Button2" runat="server" value="Button2" />
        <div id="mygrid_container_recvsettlement" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_merge" runat="server" />
        <input type="hidden" id="h_mergecachename" runat="server" />
        <input type="hidden" id="hdSearch" runat="server" />
    </form>
</body>
</html>
