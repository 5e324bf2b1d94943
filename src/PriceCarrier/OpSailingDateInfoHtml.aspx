<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateInfoHtml.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateInfoHtml" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateInfoHtml</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbTITLE" runat="server" />
        <asp:Label ID="lbBEGINTIME" runat="server" />
        <label for="tbCONTENTS">CONTENTS</label> <asp:TextBox ID="tbCONTENTS" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:DataList ID="DLFile" runat="server">
            <ItemTemplate><%# Eval("AFFIXNAME") %></ItemTemplate>
        </asp:DataList>
    </form>
</body>
</html>
