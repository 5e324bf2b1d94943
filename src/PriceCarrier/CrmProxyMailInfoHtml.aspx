<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmProxyMailInfoHtml.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmProxyMailInfoHtml" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmProxyMailInfoHtml</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbTITLE" runat="server" />
        <asp:Label ID="lbBEGINTIME" runat="server" />
        <label for="tbCONTENTS">CONTENTS</label> <asp:TextBox ID="tbCONTENTS" runat="server" />
    </form>
</body>
</html>
