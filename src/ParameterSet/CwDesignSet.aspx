<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwDesignSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CwDesignSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwDesignSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="ibEnter_Click" AlternateText="Enter" />
        <label for="rblFSOFTCODE">FSOFTCODE</label> <asp:RadioButtonList ID="rblFSOFTCODE" runat="server"><asp:ListItem Value="1" Selected="True">金蝶迷你</asp:ListItem><asp:ListItem Value="2">金蝶标准</asp:ListItem><asp:ListItem Value="3">金蝶K/3</asp:ListItem><asp:ListItem Value="4">用友</asp:ListItem><asp:ListItem Value="5">速达</asp:ListItem><asp:ListItem Value="6">网中网</asp:ListItem><asp:ListItem Value="7">用友NC</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label3" runat="server" />
        <label for="tbTVW">TVW</label> <asp:TextBox ID="tbTVW" runat="server" />
        <asp:Label ID="lbSTORAGENAME" runat="server" />
        <label for="tbBPVW">BPVW</label> <asp:TextBox ID="tbBPVW" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbBRTW">BRTW</label> <asp:TextBox ID="tbBRTW" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCANAME">CANAME</label> <asp:TextBox ID="tbCANAME" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbDANAME">DANAME</label> <asp:TextBox ID="tbDANAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbPANAEM">PANAEM</label> <asp:TextBox ID="tbPANAEM" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbSANAME">SANAME</label> <asp:TextBox ID="tbSANAME" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="tbAFFIXNO">AFFIXNO</label> <asp:TextBox ID="tbAFFIXNO" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="rblAMCODE">AMCODE</label> <asp:RadioButtonList ID="rblAMCODE" runat="server"><asp:ListItem Value="1" Selected="True">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem></asp:RadioButtonList>
        <asp:CheckBox ID="cbISTCOIIED" runat="server" Text="ISTCOIIED" />
        <asp:CheckBox ID="cbISUAPGE" runat="server" Text="ISUAPGE" />
        <asp:CheckBox ID="cbISVBM" runat="server" Text="ISVBM" />
        <asp:CheckBox ID="cbISATBGV" runat="server" Text="ISATBGV" />
        <asp:CheckBox ID="cbISMGSC" runat="server" Text="ISMGSC" />
        <asp:CheckBox ID="cbISATTNOTCVVGV" runat="server" Text="ISATTNOTCVVGV" />
        <asp:CheckBox ID="cbISSETTLEMENTS" runat="server" Text="ISSETTLEMENTS" />
        <asp:CheckBox ID="cbISSETTLEMENTSOPEN" runat="server" Text="ISSETTLEMENTSOPEN" />
        <asp:CheckBox ID="cbISFILLSERIALNO" runat="server" Text="ISFILLSERIALNO" />
        <asp:CheckBox ID="cbISCLIENTNAME" runat="server" Text="ISCLIENTNAME" />
        <asp:CheckBox ID="cbISCUSTOMERNAME" runat="server" Text="ISCUSTOMERNAME" />
        <asp:CheckBox ID="cbISCUSTNO" runat="server" Text="ISCUSTNO" />
        <asp:CheckBox ID="cbISMBLNO" runat="server" Text="ISMBLNO" />
        <asp:CheckBox ID="cbISVESSEL" runat="server" Text="ISVESSEL" />
        <asp:CheckBox ID="cbISVOYNO" runat="server" Text="ISVOYNO" />
        <asp:CheckBox ID="cbISBILLNO" runat="server" Text="ISBILLNO" />
        <asp:CheckBox ID="cbISRPCLIENTNAME" runat="server" Text="ISRPCLIENTNAME" />
        <asp:CheckBox ID="cbISRPCUSTOMERNAME" runat="server" Text="ISRPCUSTOMERNAME" />
        <asp:CheckBox ID="cbISRPCUSTNO" runat="server" Text="ISRPCUSTNO" />
        <asp:CheckBox ID="cbISRPMBLNO" runat="server" Text="ISRPMBLNO" />
        <asp:CheckBox ID="cbISRPVESSEL" runat="server" Text="ISRPVESSEL" />
        <asp:CheckBox ID="cbISRPVOYNO" runat="server" Text="ISRPVOYNO" />
        <asp:CheckBox ID="cbISRPBILLNO" runat="server" Text="ISRPBILLNO" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbAR">AR</label> <asp:TextBox ID="tbAR" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbMBINCOME">MBINCOME</label> <asp:TextBox ID="tbMBINCOME" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbAABWI">AABWI</label> <asp:TextBox ID="tbAABWI" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="tbAP">AP</label> <asp:TextBox ID="tbAP" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <label for="tbMBSPENDING">MBSPENDING</label> <asp:TextBox ID="tbMBSPENDING" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbAMBS">AMBS</label> <asp:TextBox ID="tbAMBS" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="tbARFC">ARFC</label> <asp:TextBox ID="tbARFC" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbTMFCI">TMFCI</label> <asp:TextBox ID="tbTMFCI" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbAMFCI">AMFCI</label> <asp:TextBox ID="tbAMFCI" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="tbAPFC">APFC</label> <asp:TextBox ID="tbAPFC" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="tbTMSFC">TMSFC</label> <asp:TextBox ID="tbTMSFC" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="tbAMSFC">AMSFC</label> <asp:TextBox ID="tbAMSFC" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="tbOTHERR">OTHERR</label> <asp:TextBox ID="tbOTHERR" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="tbOTHERP">OTHERP</label> <asp:TextBox ID="tbOTHERP" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <label for="tbEGOL">EGOL</label> <asp:TextBox ID="tbEGOL" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <label for="tbDR">DR</label> <asp:TextBox ID="tbDR" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <label for="tbDRFC">DRFC</label> <asp:TextBox ID="tbDRFC" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="tbCR">CR</label> <asp:TextBox ID="tbCR" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <label for="tbCRFC">CRFC</label> <asp:TextBox ID="tbCRFC" runat="server" />
        <asp:CheckBox ID="cbISAPMBSPENDING" runat="server" Text="ISAPMBSPENDING" />
        <label for="tbAPMBSPENDING">APMBSPENDING</label> <asp:TextBox ID="tbAPMBSPENDING" runat="server" />
        <asp:CheckBox ID="cbISAPTMSFC" runat="server" Text="ISAPTMSFC" />
        <label for="tbAPTMSFC">APTMSFC</label> <asp:TextBox ID="tbAPTMSFC" runat="server" />
    </form>
</body>
</html>
