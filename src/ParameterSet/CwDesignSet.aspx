<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwDesignSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CwDesignSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwDesignSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="ibEnter_Click" />
        <asp:RadioButtonList ID="rblFSOFTCODE" runat="server"><asp:ListItem Value="1" Selected="True">金蝶迷你</asp:ListItem><asp:ListItem Value="2">金蝶标准</asp:ListItem><asp:ListItem Value="3">金蝶K/3</asp:ListItem><asp:ListItem Value="4">用友</asp:ListItem><asp:ListItem Value="5">速达</asp:ListItem><asp:ListItem Value="6">网中网</asp:ListItem><asp:ListItem Value="7">用友NC</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="tbTVW" runat="server" />
        <asp:Label ID="lbSTORAGENAME" runat="server" />
        <asp:TextBox ID="tbBPVW" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbBRTW" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbCANAME" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="tbDANAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbPANAEM" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbSANAME" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <asp:TextBox ID="tbAFFIXNO" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:RadioButtonList ID="rblAMCODE" runat="server"><asp:ListItem Value="1" Selected="True">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem></asp:RadioButtonList>
        <asp:CheckBox ID="cbISTCOIIED" runat="server" />
        <asp:CheckBox ID="cbISUAPGE" runat="server" />
        <asp:CheckBox ID="cbISVBM" runat="server" />
        <asp:CheckBox ID="cbISATBGV" runat="server" />
        <asp:CheckBox ID="cbISMGSC" runat="server" />
        <asp:CheckBox ID="cbISATTNOTCVVGV" runat="server" />
        <asp:CheckBox ID="cbISSETTLEMENTS" runat="server" />
        <asp:CheckBox ID="cbISSETTLEMENTSOPEN" runat="server" />
        <asp:CheckBox ID="cbISFILLSERIALNO" runat="server" />
        <asp:CheckBox ID="cbISCLIENTNAME" runat="server" />
        <asp:CheckBox ID="cbISCUSTOMERNAME" runat="server" />
        <asp:CheckBox ID="cbISCUSTNO" runat="server" />
        <asp:CheckBox ID="cbISMBLNO" runat="server" />
        <asp:CheckBox ID="cbISVESSEL" runat="server" />
        <asp:CheckBox ID="cbISVOYNO" runat="server" />
        <asp:CheckBox ID="cbISBILLNO" runat="server" />
        <asp:CheckBox ID="cbISRPCLIENTNAME" runat="server" />
        <asp:CheckBox ID="cbISRPCUSTOMERNAME" runat="server" />
        <asp:CheckBox ID="cbISRPCUSTNO" runat="server" />
        <asp:CheckBox ID="cbISRPMBLNO" runat="server" />
        <asp:CheckBox ID="cbISRPVESSEL" runat="server" />
        <asp:CheckBox ID="cbISRPVOYNO" runat="server" />
        <asp:CheckBox ID="cbISRPBILLNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbAR" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="tbMBINCOME" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="tbAABWI" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:TextBox ID="tbAP" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:TextBox ID="tbMBSPENDING" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:TextBox ID="tbAMBS" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:TextBox ID="tbARFC" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:TextBox ID="tbTMFCI" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <asp:TextBox ID="tbAMFCI" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="tbAPFC" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:TextBox ID="tbTMSFC" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <asp:TextBox ID="tbAMSFC" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <asp:TextBox ID="tbOTHERR" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <asp:TextBox ID="tbOTHERP" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <asp:TextBox ID="tbEGOL" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <asp:TextBox ID="tbDR" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <asp:TextBox ID="tbDRFC" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <asp:TextBox ID="tbCR" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <asp:TextBox ID="tbCRFC" runat="server" />
        <asp:CheckBox ID="cbISAPMBSPENDING" runat="server" />
        <asp:TextBox ID="tbAPMBSPENDING" runat="server" />
        <asp:CheckBox ID="cbISAPTMSFC" runat="server" />
        <asp:TextBox ID="tbAPTMSFC" runat="server" />
    </form>
</body>
</html>
