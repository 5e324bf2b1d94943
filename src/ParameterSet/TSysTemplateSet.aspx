<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TSysTemplateSet.aspx.cs" Inherits="CalbeRo.ParameterSet.TSysTemplateSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TSysTemplateSet</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="提交" />
        <label for="ListBox1">提单模板</label> <asp:ListBox ID="ListBox1" runat="server" OnSelectedIndexChanged="ListBox1_SelectedIndexChanged" AutoPostBack="true" />
        <label for="ListBox2">提单字段</label> <asp:ListBox ID="ListBox2" runat="server" />
        <label for="TextBox3">唛头设置</label> <asp:TextBox ID="TextBox3" runat="server" />
        <label for="TextBox4">货物描述设置</label> <asp:TextBox ID="TextBox4" runat="server" />
        <label for="TextBox1">重量小数位</label> <asp:TextBox ID="TextBox1" runat="server" />
        <label for="TextBox2">尺码小数位</label> <asp:TextBox ID="TextBox2" runat="server" />
    </form>
</body>
</html>
