<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TSysTemplateSet.aspx.cs" Inherits="CalbeRo.ParameterSet.TSysTemplateSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TSysTemplateSet</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ListBox ID="ListBox1" runat="server" OnSelectedIndexChanged="ListBox1_SelectedIndexChanged" AutoPostBack="true" />
        <asp:ListBox ID="ListBox2" runat="server" />
        <asp:TextBox ID="TextBox3" runat="server" />
        <asp:TextBox ID="TextBox4" runat="server" />
        <asp:TextBox ID="TextBox1" runat="server" />
        <asp:TextBox ID="TextBox2" runat="server" />
    </form>
</body>
</html>
