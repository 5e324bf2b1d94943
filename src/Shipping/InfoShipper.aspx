<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InfoShipper.aspx.cs" Inherits="CalbeRo.Shipping.InfoShipper" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InfoShipper</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ImageButton ID="ibFresh" runat="server" OnClick="ibFresh_Click" />
        <asp:Panel ID="Panel2" runat="server"></asp:Panel>
        <div id="dvNotes" runat="server"></div>
        <asp:Panel ID="Panel1" runat="server"></asp:Panel>
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbshipperID" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbSHORTNAME" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:RadioButtonList ID="RadioButtonList1" runat="server" />
        <asp:CheckBox ID="cbISPUBLIC" runat="server" />
        <textarea id="txtshipperdetail" runat="server"></textarea>
        <textarea id="txtloadAddress" runat="server"></textarea>
        <textarea id="txtdeliveraddress" runat="server"></textarea>
        <asp:DataList ID="dlInfoShipper" runat="server" OnItemCommand="dlInfoShipper_ItemCommand"></asp:DataList>
        <input type="hidden" id="hd_Handle" runat="server" />
    </form>
</body>
</html>
