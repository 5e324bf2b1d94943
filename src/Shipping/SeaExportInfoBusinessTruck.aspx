<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessTruck.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessTruck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessTruck</title>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgEnter" runat="server" alt="" />
        <img id="imgPrint" runat="server" alt="" />
        <select id="ddlTRUCK" runat="server"></select>
        <asp:TextBox ID="tbATTNFAX" runat="server" />
        <asp:TextBox ID="tbTO" runat="server" />
        <asp:TextBox ID="tbATTN" runat="server" />
        <asp:TextBox ID="tbFM" runat="server" />
        <asp:TextBox ID="tbCTNS" runat="server" />
        <asp:TextBox ID="tbTRUCKFEE" runat="server" />
        <asp:TextBox ID="tbPAYTYPE" runat="server" />
        <select id="ddlYARD" runat="server"></select>
        <asp:TextBox ID="tbYARDATTN" runat="server" />
        <asp:TextBox ID="tbYARDTEL" runat="server" />
        <asp:TextBox ID="tbFACTRYADDR" runat="server" />
        <asp:TextBox ID="tbFACTRYTIME" runat="server" />
        <asp:TextBox ID="tbFACTRYATTN" runat="server" />
        <asp:TextBox ID="tbFACTRYTEL" runat="server" />
        <select id="ddlRETURNYARD" runat="server"></select>
        <asp:TextBox ID="tbRETURNATTN" runat="server" />
        <asp:TextBox ID="tbRETURNTEL" runat="server" />
        <asp:TextBox ID="tbCLOSINGDATE" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbCLOSINGDATE" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hd_comboTRUCK" runat="server" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <input type="hidden" id="hd_comboRETURNYARD" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
        <input type="hidden" id="hdISCLOSINGDATE" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
