<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChCheckList.aspx.cs" Inherits="CalbeRo.Cheque.ChCheckList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChCheckList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="mygrid_container_Chequelist" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
    </form>
</body>
</html>
