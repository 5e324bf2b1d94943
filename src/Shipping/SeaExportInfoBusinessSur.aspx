<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessSur.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessSur" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessSur</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // after a save: the bill's letter list that opened this form shows it, and the form reopens it for editing
        function reloadParent(id, leid) {
            if (window.opener && window.opener.search) window.opener.search();
            location = "SeaExportInfoBusinessSur.aspx?handle=edit&id=" + encodeURIComponent(id) + "&leid=" + encodeURIComponent(leid);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <img id="imgPrint" runat="server" alt="Print" onclick="window.open('../Reports/ReportService.aspx?handle=printseaebusinesssur&bsno=' + encodeURIComponent(new URLSearchParams(location.search).get('leid') || ''));" />
        <label for="tbTO">TO</label> <asp:TextBox ID="tbTO" runat="server" />
        <label for="tbATTN">ATTN</label> <asp:TextBox ID="tbATTN" runat="server" />
        <label for="tbFM">FM</label> <asp:TextBox ID="tbFM" runat="server" />
        <label for="tbVESSELVOYNO">VESSELVOYNO</label> <asp:TextBox ID="tbVESSELVOYNO" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <label for="tbPORTLOAD">PORTLOAD</label> <asp:TextBox ID="tbPORTLOAD" runat="server" />
        <label for="tbPORTDISCHARGE">PORTDISCHARGE</label> <asp:TextBox ID="tbPORTDISCHARGE" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbCONSIGNEE">CONSIGNEE</label> <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
    </form>
</body>
</html>
