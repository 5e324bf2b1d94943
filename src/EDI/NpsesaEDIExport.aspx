<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NpsesaEDIExport.aspx.cs" Inherits="CalbeRo.EDI.NpsesaEDIExport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>NpsesaEDIExport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" />
        <asp:TextBox ID="tbSENDERCODE" runat="server" />
        <asp:TextBox ID="tbRECEIVERCODE" runat="server" />
        <asp:TextBox ID="tbISSUEPARTYCODE" runat="server" />
        <asp:RadioButtonList ID="rblFILEFUNCTION" runat="server" />
        <asp:RadioButtonList ID="rblTYPE" runat="server" />
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdISHBL" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
    </form>
</body>
</html>
