<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoHBLAdd.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoHBLAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoHBLAdd</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // after a save: the house bill list that opened this form shows it, and the form reopens it for editing
        function reloadParent(id, asid) {
            if (window.opener && window.opener.search) window.opener.search();
            location = "SeaExportInfoHBLAdd.aspx?handle=edit&id=" + encodeURIComponent(id) + "&asid=" + encodeURIComponent(asid);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <img id="imgPrint" runat="server" alt="Print" onclick="window.open('../Reports/ReportService.aspx?handle=printseaebilloflading&bsno=' + encodeURIComponent(new URLSearchParams(location.search).get('asid') || ''));" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbHBLNO">HBLNO</label> <asp:TextBox ID="tbHBLNO" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="tbSHIPPER">SHIPPER</label> <asp:TextBox ID="tbSHIPPER" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="tbCONSIGNEE">CONSIGNEE</label> <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="tbNOTIFYPARTY">NOTIFYPARTY</label> <asp:TextBox ID="tbNOTIFYPARTY" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="tbAGENT">AGENT</label> <asp:TextBox ID="tbAGENT" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <asp:TextBox ID="ddlVESSEL" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlVOYNO">VOYNO</label> <asp:TextBox ID="ddlVOYNO" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <asp:TextBox ID="ddlPORTLOAD" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <asp:TextBox ID="ddlPORTDISCHARGE" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlDESTINATION">DESTINATION</label> <asp:TextBox ID="ddlDESTINATION" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlPLACEDELIVERY">PLACEDELIVERY</label> <asp:TextBox ID="ddlPLACEDELIVERY" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="tbCNTRSEALNO">CNTRSEALNO</label> <asp:TextBox ID="tbCNTRSEALNO" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <label for="tbMARKS">MARKS</label> <asp:TextBox ID="tbMARKS" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="tbNOPKGS">NOPKGS</label> <asp:TextBox ID="tbNOPKGS" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbGROSSWEIGHT">GROSSWEIGHT</label> <asp:TextBox ID="tbGROSSWEIGHT" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbMEASUREMENT">MEASUREMENT</label> <asp:TextBox ID="tbMEASUREMENT" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbTOTALNO">TOTALNO</label> <asp:TextBox ID="tbTOTALNO" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbISSUEDATE">ISSUEDATE</label> <asp:TextBox ID="tbISSUEDATE" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="tbISSUEPLACE">ISSUEPLACE</label> <asp:TextBox ID="tbISSUEPLACE" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlNOBILL">NOBILL</label> <asp:DropDownList ID="ddlNOBILL" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3" Selected="True">3</asp:ListItem></asp:DropDownList>
        <input type="hidden" id="hdGid" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" />
    </form>
</body>
</html>
