<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginEB.aspx.cs" Inherits="CalbeRo.LoginEB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LoginEB</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divqyjj" runat="server"></div>
        <label for="tbLOGINNAME">LOGINNAME</label> <asp:TextBox ID="tbLOGINNAME" runat="server" />
        <label for="tbLOGINPASSWORD">LOGINPASSWORD</label> <asp:TextBox ID="tbLOGINPASSWORD" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" Text="CheckBox1" />
        <input type="hidden" id="hdISAbout" runat="server" />
        <asp:Button ID="btLogin" runat="server" Text="btLogin" OnClick="btLogin_Click" />
        <asp:LinkButton ID="lbYouke" runat="server" Text="lbYouke" OnClick="lbYouke_Click" />
    </form>
</body>
</html>
