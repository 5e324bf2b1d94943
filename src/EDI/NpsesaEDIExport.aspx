<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NpsesaEDIExport.aspx.cs" Inherits="CalbeRo.EDI.NpsesaEDIExport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>NpsesaEDIExport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" value="Export" />
        <label for="tbSENDERCODE">SENDERCODE</label> <asp:TextBox ID="tbSENDERCODE" runat="server" />
        <label for="tbRECEIVERCODE">RECEIVERCODE</label> <asp:TextBox ID="tbRECEIVERCODE" runat="server" />
        <label for="tbISSUEPARTYCODE">ISSUEPARTYCODE</label> <asp:TextBox ID="tbISSUEPARTYCODE" runat="server" />
        <label for="rblFILEFUNCTION">FILEFUNCTION</label> <asp:RadioButtonList ID="rblFILEFUNCTION" runat="server"><asp:ListItem Value="9" Selected="True">原始</asp:ListItem><asp:ListItem Value="5">更改</asp:ListItem><asp:ListItem Value="3">删除</asp:ListItem></asp:RadioButtonList>
        <label for="rblTYPE">TYPE</label> <asp:RadioButtonList ID="rblTYPE" runat="server"><asp:ListItem Value="0">订舱单</asp:ListItem><asp:ListItem Value="1">主单</asp:ListItem><asp:ListItem Value="2">分单</asp:ListItem></asp:RadioButtonList>
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdISHBL" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
    </form>
</body>
</html>
