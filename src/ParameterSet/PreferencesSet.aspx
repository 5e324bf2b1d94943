<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PreferencesSet.aspx.cs" Inherits="CalbeRo.ParameterSet.PreferencesSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PreferencesSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <label for="ddlSubCompany">SubCompany</label> <select id="ddlSubCompany" runat="server"></select>
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <label for="ddlBLFRT">BLFRT</label> <select id="ddlBLFRT" runat="server"></select>
        <label for="ddlSERVICE">SERVICE</label> <select id="ddlSERVICE" runat="server"></select>
        <asp:CheckBox ID="chkIsShowRemember" runat="server" Text="IsShowRemember" />
        <label for="ddlKGS">KGS</label> <select id="ddlKGS" runat="server"></select>
        <label for="cbISCGOL">ISCGOL</label> <input type="checkbox" id="cbISCGOL" runat="server" />
        <label for="cbISADVANCE">ISADVANCE</label> <input type="checkbox" id="cbISADVANCE" runat="server" />
        <input type="hidden" id="hd_comboSubCompanyID" runat="server" />
        <input type="hidden" id="hd_comboSubCompany" runat="server" />
        <input type="hidden" id="hd_comboPORTLOADID" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboBLFRT" runat="server" />
        <input type="hidden" id="hd_comboSERVICE" runat="server" />
        <input type="hidden" id="hd_kgs" runat="server" />
    </form>
</body>
</html>
