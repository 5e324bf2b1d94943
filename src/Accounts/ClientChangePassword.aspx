<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ClientChangePassword.aspx.cs" Inherits="CalbeRo.Accounts.ClientChangePassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ClientChangePassword</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="tbLOGINNAME">LOGINNAME</label> <asp:TextBox ID="tbLOGINNAME" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbLOGINPASSWORD">LOGINPASSWORD</label> <asp:TextBox ID="tbLOGINPASSWORD" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbLPWNEW">LPWNEW</label> <asp:TextBox ID="tbLPWNEW" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbLPWACK">LPWACK</label> <asp:TextBox ID="tbLPWACK" runat="server" />
        <asp:LinkButton ID="btLogin" runat="server" OnClick="btLogin_Click" Text="Change password" />
        <input type="hidden" id="hd_comboAdd" runat="server" />
    </form>
</body>
</html>
