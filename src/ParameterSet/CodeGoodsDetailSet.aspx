<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsDetailSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsDetailSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsDetailSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label62" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <label for="tbGOODSDETAILNAME">GOODSDETAILNAME</label> <asp:TextBox ID="tbGOODSDETAILNAME" runat="server" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
    </form>
</body>
</html>
