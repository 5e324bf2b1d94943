<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAuthorityRangeSet.aspx.cs" Inherits="CalbeRo.ParameterSet.UserAuthorityRangeSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAuthorityRangeSet</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="ListBox1">ListBox1</label> <asp:ListBox ID="ListBox1" runat="server" OnSelectedIndexChanged="ListBox1_SelectedIndexChanged" AutoPostBack="true" />
        <asp:DataList ID="dllist" runat="server" DataKeyField="AUTHORITYID" OnItemDataBound="dllist_ItemDataBound">
            <ItemTemplate>
                <%# Eval("DESCRIPTION") %>
                <label for="RadioButtonList1">RadioButtonList1</label> <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" SelectedValue='<%# Eval("VISIBLERANGE2").ToString() == "5" ? null : Eval("VISIBLERANGE2").ToString() %>'><asp:ListItem Value="0">全部</asp:ListItem><asp:ListItem Value="1">公司</asp:ListItem><asp:ListItem Value="2">部门</asp:ListItem><asp:ListItem Value="3">个人</asp:ListItem><asp:ListItem Value="4">无</asp:ListItem></asp:RadioButtonList>
                <label for="RadioButtonList2">RadioButtonList2</label> <asp:RadioButtonList ID="RadioButtonList2" runat="server" RepeatDirection="Horizontal" SelectedValue='<%# Eval("OPERATERANGE2").ToString() == "5" ? null : Eval("OPERATERANGE2").ToString() %>'><asp:ListItem Value="0">全部</asp:ListItem><asp:ListItem Value="1">公司</asp:ListItem><asp:ListItem Value="2">部门</asp:ListItem><asp:ListItem Value="3">个人</asp:ListItem><asp:ListItem Value="4">无</asp:ListItem></asp:RadioButtonList>
            </ItemTemplate>
        </asp:DataList>
    </form>
</body>
</html>
