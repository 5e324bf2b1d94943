<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContact.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContact" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContact</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" />
        <asp:CheckBox ID="cbISSTOP" runat="server" />
        <asp:CheckBox ID="cbISFINANCIALSTAFF" runat="server" />
        <asp:CheckBox ID="cbISOPERATOR" runat="server" />
        <asp:CheckBox ID="cbISSALEMAN" runat="server" />
        <asp:CheckBox ID="cbISOTHER" runat="server" />
        <asp:TextBox ID="tbSHOWNAME" runat="server" />
        <asp:TextBox ID="tbCODENAME" runat="server" />
        <asp:TextBox ID="tbADDR" runat="server" />
        <asp:TextBox ID="tbEMAIL" runat="server" />
        <asp:TextBox ID="tbTEL1" runat="server" />
        <asp:TextBox ID="tbTEL2" runat="server" />
        <asp:TextBox ID="tbTEL" runat="server" />
        <asp:TextBox ID="tbFAX1" runat="server" />
        <asp:TextBox ID="tbFAX2" runat="server" />
        <asp:TextBox ID="tbFAX" runat="server" />
        <asp:TextBox ID="tbMOBILE1" runat="server" />
        <asp:TextBox ID="tbMOBILE" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
    </form>
</body>
</html>
