<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TSysTemplateSet.aspx.cs" Inherits="CalbeRo.ParameterSet.TSysTemplateSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TSysTemplateSet</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <label for="ListBox1">ListBox1</label> <asp:ListBox ID="ListBox1" runat="server" OnSelectedIndexChanged="ListBox1_SelectedIndexChanged" AutoPostBack="true" />
        <label for="ListBox2">ListBox2</label> <asp:ListBox ID="ListBox2" runat="server" />
        <label for="TextBox3">TextBox3</label> <asp:TextBox ID="TextBox3" runat="server" />
        <label for="TextBox4">TextBox4</label> <asp:TextBox ID="TextBox4" runat="server" />
        <label for="TextBox1">TextBox1</label> <asp:TextBox ID="TextBox1" runat="server" />
        <label for="TextBox2">TextBox2</label> <asp:TextBox ID="TextBox2" runat="server" />
    </form>
</body>
</html>
