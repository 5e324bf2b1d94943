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
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <asp:ImageButton ID="ibFresh" runat="server" OnClick="ibFresh_Click" AlternateText="Fresh" />
        <asp:Panel ID="Panel2" runat="server"></asp:Panel>
        <div id="dvNotes" runat="server"></div>
        <asp:Panel ID="Panel1" runat="server"></asp:Panel>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbshipperID">shipperID</label> <asp:TextBox ID="tbshipperID" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbSHORTNAME">SHORTNAME</label> <asp:TextBox ID="tbSHORTNAME" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="RadioButtonList1">RadioButtonList1</label> <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value="1" Selected="True">收货人</asp:ListItem><asp:ListItem Value="2">发货人</asp:ListItem><asp:ListItem Value="3">通知人</asp:ListItem><asp:ListItem Value="4">代理人</asp:ListItem></asp:RadioButtonList>
        <asp:CheckBox ID="cbISPUBLIC" runat="server" Text="ISPUBLIC" />
        <label for="txtshipperdetail">shipperdetail</label> <textarea id="txtshipperdetail" runat="server"></textarea>
        <label for="txtloadAddress">loadAddress</label> <textarea id="txtloadAddress" runat="server"></textarea>
        <label for="txtdeliveraddress">deliveraddress</label> <textarea id="txtdeliveraddress" runat="server"></textarea>
        <asp:DataList ID="dlInfoShipper" runat="server" DataKeyField="shipperID" OnItemCommand="dlInfoShipper_ItemCommand">
            <ItemTemplate><%# Eval("shipperID") %> | <%# Eval("SHORTNAME") %> | <%# Eval("shippertypeName") %> | <%# Eval("shipperdetail") %>
                <asp:LinkButton ID="lbEdit" runat="server" CommandName="ibEdit" Text="编辑" /> <asp:LinkButton ID="lbDel" runat="server" CommandName="ibDel" Text="删除" /></ItemTemplate>
        </asp:DataList>
        <input type="hidden" id="hd_Handle" runat="server" />
    </form>
</body>
</html>
