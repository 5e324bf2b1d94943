<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLadingAdd.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLadingAdd" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLadingAdd</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the parties, from the bill's customer's shippers, consignees, notify parties and agents (shippertype 2, 1, 3, 4)
        function shipper(name, type) {
            Combo.at(name, "../FeeCodes/InfoShipperAdapter.aspx?shippertype=" + type + "&CODENAME=" + encodeURIComponent(document.getElementById("hd_comboCUSTOMERCODE").value)
                + "&SHORTNAME=" + encodeURIComponent(document.getElementById("hd_comboCUSTOMERNAME").value));
        }
        function initComboSHIPPERID() { shipper("SHIPPERID", 2); }
        function initComboCONSIGNEEID() { shipper("CONSIGNEEID", 1); }
        function initComboNOTIFYPARTYID() { shipper("NOTIFYPARTYID", 3); }
        function initComboAGENTID() { shipper("AGENTID", 4); }
        // a bill entered: its list (the opener) shows it, and the form goes on with it as an edit
        function reloadParent(bsno, asid) {
            if (window.opener && !window.opener.closed) window.opener.location.reload();
            location.href = "SeaExportInfoBillOfLadingAdd.aspx?handle=edit&id=" + encodeURIComponent(bsno) + "&asid=" + encodeURIComponent(asid);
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
        <label for="ddlSHIPPERID">SHIPPERID</label> <select id="ddlSHIPPERID" runat="server"></select>
        <label for="tbSHIPPER">SHIPPER</label> <asp:TextBox ID="tbSHIPPER" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="ddlCONSIGNEEID">CONSIGNEEID</label> <select id="ddlCONSIGNEEID" runat="server"></select>
        <label for="tbCONSIGNEE">CONSIGNEE</label> <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="ddlNOTIFYPARTYID">NOTIFYPARTYID</label> <select id="ddlNOTIFYPARTYID" runat="server"></select>
        <label for="tbNOTIFYPARTY">NOTIFYPARTY</label> <asp:TextBox ID="tbNOTIFYPARTY" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="ddlAGENTID">AGENTID</label> <select id="ddlAGENTID" runat="server"></select>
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
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSHIPPERID" runat="server" />
        <input type="hidden" id="hd_comboCONSIGNEEID" runat="server" />
        <input type="hidden" id="hd_comboNOTIFYPARTYID" runat="server" />
        <input type="hidden" id="hd_comboAGENTID" runat="server" />
    </form>
</body>
</html>
