<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAuthority.aspx.cs" Inherits="CalbeRo.Authority.UserAuthority" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAuthority</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <label for="ListBox1">ListBox1</label> <asp:ListBox ID="ListBox1" runat="server" OnSelectedIndexChanged="ListBox1_SelectedIndexChanged" AutoPostBack="true" />
        <label for="ListBox2">ListBox2</label> <asp:ListBox ID="ListBox2" runat="server" SelectionMode="Multiple" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Button1" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" Text="Button2" />
        <asp:Button ID="Button4" runat="server" OnClick="Button4_Click" Text="Button4" />
        <asp:Button ID="Button3" runat="server" OnClick="Button3_Click" Text="Button3" />
        <label for="ListBox3">ListBox3</label> <asp:ListBox ID="ListBox3" runat="server" SelectionMode="Multiple" />
    </form>
</body>
</html>
