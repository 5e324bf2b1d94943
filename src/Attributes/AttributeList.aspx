<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeList.aspx.cs" Inherits="CalbeRo.Attributes.AttributeList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="mygrid_container_attributelist" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
    </form>
</body>
</html>
