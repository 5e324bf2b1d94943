<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsSetInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <div id="divibEnter" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" />
        <asp:CheckBox ID="cbISSTOP" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <select id="ddlGoodsType" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbGOODCODE" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbGOODNAME" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbARRATE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbAPRATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="tbAROUTRATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="tbAPOUTRATE" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbDESCRIP" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboGoodsTypeName" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" />
    </form>
</body>
</html>
