<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLadingAdd.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLadingAdd" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLadingAdd</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <img id="imgPrint" runat="server" alt="" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbHBLNO" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <select id="ddlSHIPPERID" runat="server"></select>
        <asp:TextBox ID="tbSHIPPER" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <select id="ddlCONSIGNEEID" runat="server"></select>
        <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <select id="ddlNOTIFYPARTYID" runat="server"></select>
        <asp:TextBox ID="tbNOTIFYPARTY" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <select id="ddlAGENTID" runat="server"></select>
        <asp:TextBox ID="tbAGENT" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="ddlVESSEL" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="ddlVOYNO" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="ddlPORTLOAD" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="ddlPORTDISCHARGE" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="ddlDESTINATION" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="ddlPLACEDELIVERY" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:TextBox ID="tbCNTRSEALNO" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:TextBox ID="tbMARKS" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="tbNOPKGS" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:TextBox ID="tbGROSSWEIGHT" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <asp:TextBox ID="tbMEASUREMENT" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbTOTALNO" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbISSUEDATE" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:TextBox ID="tbISSUEPLACE" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <asp:DropDownList ID="ddlNOBILL" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3" Selected="True">3</asp:ListItem></asp:DropDownList>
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
