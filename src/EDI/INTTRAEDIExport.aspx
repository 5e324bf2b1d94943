<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="INTTRAEDIExport.aspx.cs" Inherits="CalbeRo.EDI.INTTRAEDIExport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>INTTRAEDIExport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" value="Export" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <asp:Label ID="Label2" runat="server" />
        <label for="Edit1">Edit1</label> <asp:TextBox ID="Edit1" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="Edit2">Edit2</label> <asp:TextBox ID="Edit2" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="Edit3">Edit3</label> <asp:TextBox ID="Edit3" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="Edit4">Edit4</label> <asp:TextBox ID="Edit4" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="Edit7">Edit7</label> <asp:TextBox ID="Edit7" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="Edit5">Edit5</label> <asp:TextBox ID="Edit5" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="Edit6">Edit6</label> <asp:TextBox ID="Edit6" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="Edit12">Edit12</label> <asp:TextBox ID="Edit12" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="RadioGroup3">RadioGroup3</label> <asp:RadioButtonList ID="RadioGroup3" runat="server"><asp:ListItem Value="9" Selected="True">原始</asp:ListItem><asp:ListItem Value="5">替换</asp:ListItem><asp:ListItem Value="1">取消</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label10" runat="server" />
        <label for="RadioGroup1">RadioGroup1</label> <asp:RadioButtonList ID="RadioGroup1" runat="server"><asp:ListItem Value="0" Selected="True">订舱</asp:ListItem><asp:ListItem Value="1">提单补料</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label11" runat="server" />
        <img id="imgShow" runat="server" alt="" />
        <asp:Label ID="Label31" runat="server" />
        <label for="tbAddr">Addr</label> <asp:TextBox ID="tbAddr" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <label for="tbName">Name</label> <asp:TextBox ID="tbName" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <label for="tbPassword">Password</label> <asp:TextBox ID="tbPassword" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <label for="tbFile">File</label> <asp:TextBox ID="tbFile" runat="server" />
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
    </form>
</body>
</html>
