<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="INTTRAEDIExport.aspx.cs" Inherits="CalbeRo.EDI.INTTRAEDIExport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>INTTRAEDIExport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" />
        <input type="button" id="Button1" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="Edit1" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="Edit2" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="Edit3" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="Edit4" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="Edit7" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="Edit5" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="Edit6" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="Edit12" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:RadioButtonList ID="RadioGroup3" runat="server"><asp:ListItem Value="9" Selected="True">原始</asp:ListItem><asp:ListItem Value="5">替换</asp:ListItem><asp:ListItem Value="1">取消</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label10" runat="server" />
        <asp:RadioButtonList ID="RadioGroup1" runat="server"><asp:ListItem Value="0" Selected="True">订舱</asp:ListItem><asp:ListItem Value="1">提单补料</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label11" runat="server" />
        <img id="imgShow" runat="server" alt="" />
        <asp:Label ID="Label31" runat="server" />
        <asp:TextBox ID="tbAddr" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <asp:TextBox ID="tbName" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <asp:TextBox ID="tbPassword" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <asp:TextBox ID="tbFile" runat="server" />
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
    </form>
</body>
</html>
