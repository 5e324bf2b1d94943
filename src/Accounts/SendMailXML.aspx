<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SendMailXML.aspx.cs" Inherits="CalbeRo.Accounts.SendMailXML" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SendMailXML</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" />
        <asp:TextBox ID="tbMAILSERVE" runat="server" />
        <asp:TextBox ID="tbSENDER" runat="server" />
        <asp:TextBox ID="tbPASSWORD" runat="server" />
        <asp:TextBox ID="tbTITLEAUDIT" runat="server" />
        <asp:TextBox ID="tbREMARKAUDIT" runat="server" />
        <asp:TextBox ID="tbTITLE" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdPASSWORD" runat="server" />
    </form>
</body>
</html>
