<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitUpdate.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitUpdate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitUpdate</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="btRepeat" runat="server" value="Repeat" onclick="document.getElementById('btnEnter').click();" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="tbCODENAME" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="tbSHORTNAME" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="lbCODENAME">CODENAME</label> <asp:TextBox ID="lbCODENAME" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="lbSHORTNAME">SHORTNAME</label> <asp:TextBox ID="lbSHORTNAME" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="lbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="lbDESCRIPTION" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdyCODENAME" runat="server" />
        <input type="hidden" id="hdySHORTNAME" runat="server" />
        <input type="hidden" id="hdyDESCRIPTION" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <asp:Button ID="btnEnter" runat="server" UseSubmitBehavior="false" OnClick="btnEnter_Click" Text="Enter" />
    </form>
</body>
</html>
