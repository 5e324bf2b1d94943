<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAuthority.aspx.cs" Inherits="CalbeRo.Authority.UserAuthority" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAuthority</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ListBox ID="ListBox1" runat="server" OnSelectedIndexChanged="ListBox1_SelectedIndexChanged" AutoPostBack="true" />
        <asp:ListBox ID="ListBox2" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" />
        <asp:Button ID="Button4" runat="server" OnClick="Button4_Click" />
        <asp:Button ID="Button3" runat="server" OnClick="Button3_Click" />
        <asp:ListBox ID="ListBox3" runat="server" />
    </form>
</body>
</html>
