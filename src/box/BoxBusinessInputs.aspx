<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusinessInputs.aspx.cs" Inherits="CalbeRo.box.BoxBusinessInputs" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusinessInputs</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibexcel" runat="server" OnClick="ibexcel_Click" AlternateText="excel" />
        <asp:Label ID="Label4" runat="server" />
        <label for="Vessel">Vessel</label> <asp:DropDownList ID="Vessel" runat="server" />
        <asp:Label ID="lbCLIENTNAME" runat="server" />
        <label for="Voyage">Voyage</label> <asp:TextBox ID="Voyage" runat="server" />
        <label for="Etd">Etd</label> <asp:TextBox ID="Etd" runat="server" />
        <label for="ddlPORT0">PORT0</label> <select id="ddlPORT0" runat="server"></select>
        <label for="ReachTime">ReachTime</label> <asp:TextBox ID="ReachTime" runat="server" />
        <label for="ddlPORT">PORT</label> <select id="ddlPORT" runat="server"></select>
        <label for="content">content</label> <asp:TextBox ID="content" runat="server" />
        <input type="hidden" id="hd_comboPORT0" runat="server" />
        <input type="hidden" id="hd_comboPORT" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
