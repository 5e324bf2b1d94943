<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsTypeSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsTypeSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsTypeSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbGoodsTypeName">GoodsTypeName</label> <asp:TextBox ID="tbGoodsTypeName" runat="server" />
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
