<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfo</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" />
        <asp:ImageButton ID="ibAddHblno" runat="server" OnClick="ibAddHblno_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" />
        <img id="imgFresh" runat="server" alt="" />
        <img id="ibPrint" runat="server" alt="" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbBSSTATUS" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbFEESTATUS" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="tbACCDATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="tbBSDATE" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label63" runat="server" />
        <select id="ddlTradingAgency" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <select id="ddlBSSOURCE" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <select id="ddlBSSOURCEDETAIL" runat="server"></select>
        <asp:Label ID="Label64" runat="server" />
        <select id="ddlCustContact" runat="server"></select>
        <asp:Label ID="Label65" runat="server" />
        <asp:TextBox ID="tbCustTEL" runat="server" />
        <asp:Label ID="Label66" runat="server" />
        <asp:TextBox ID="tbCustFAX" runat="server" />
        <asp:Label ID="Label67" runat="server" />
        <asp:TextBox ID="tbCustEMAIL" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <select id="ddlOP" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <select id="ddlCUSTSERVICE" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <select id="ddlSALEDEPT" runat="server"></select>
        <asp:Label ID="Label42" runat="server" />
        <select id="ddlVESSEL" runat="server"></select>
        <asp:Label ID="Label43" runat="server" />
        <select id="ddlVOYNO" runat="server"></select>
        <asp:Label ID="Label44" runat="server" />
        <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label45" runat="server" />
        <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label41" runat="server" />
        <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:TextBox ID="tbFBP" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <asp:TextBox ID="tbBMDDATE" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <asp:TextBox ID="tbMDTDATE" runat="server" />
        <asp:Label ID="Label35" runat="server" />
        <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label29" runat="server" />
        <select id="ddlBLTYPE" runat="server"></select>
        <asp:Label ID="Label34" runat="server" />
        <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <asp:TextBox ID="tbCUSTNO" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:TextBox ID="tbHBLNO" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label69" runat="server" />
        <select id="ddlGoodsType" runat="server"></select>
        <asp:Label ID="Label49" runat="server" />
        <asp:TextBox ID="tbCOUNTRYOFORIGIN" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <asp:TextBox ID="tbNUMBERPLATE" runat="server" />
        <asp:Label ID="Label68" runat="server" />
        <select id="ddlTradeType" runat="server"></select>
        <asp:Label ID="Label51" runat="server" />
        <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <asp:TextBox ID="tbPKGS" runat="server" />
        <select id="ddlKINDPKGS" runat="server"></select>
        <asp:Label ID="Label58" runat="server" />
        <asp:TextBox ID="tbBALES" runat="server" />
        <asp:Label ID="Label59" runat="server" />
        <asp:TextBox ID="tbKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:TextBox ID="tbNETWEIGHT" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT2" runat="server" />
        <asp:Label ID="labelCBM" runat="server" />
        <asp:TextBox ID="tbCBM" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <select id="ddlWMSTYPE" runat="server"></select>
        <asp:Label ID="Label30" runat="server" />
        <asp:TextBox ID="tbIMPORTVALUE" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <asp:TextBox ID="tbUNITPRICE" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <asp:DropDownList ID="ddlCURRENCY" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <input type="text" id="dvCNTRTOTAL" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <select id="ddlCUSTOMSER" runat="server"></select>
        <asp:Label ID="Label13" runat="server" />
        <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="tbCUSTOMDATE" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <asp:TextBox ID="tbUPDATETIME" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <select id="ddlINSPECTION" runat="server"></select>
        <asp:Label ID="Label20" runat="server" />
        <asp:TextBox ID="tbINSPECTIONNO" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <asp:TextBox ID="tbINSPECTIONDATE" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <asp:TextBox ID="tbTARRIFSPAIEDTIEM" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <asp:TextBox ID="tbApproveNo" runat="server" />
        <asp:Label ID="Label36" runat="server" />
        <select id="ddlTRUCKER" runat="server"></select>
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <div id="divctn" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="button" id="btFU" runat="server" />
        <img id="imgDel" runat="server" alt="" />
        <img id="img1" runat="server" alt="" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="recvContainer_3" runat="server" />
        <input type="hidden" id="dvOrderNumVal_3" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboCUSTSERVICE" runat="server" />
        <input type="hidden" id="hd_comboSALEDEPT" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMSER" runat="server" />
        <input type="hidden" id="hd_comboINSPECTION" runat="server" />
        <input type="hidden" id="hd_comboNUMBERPLATE" runat="server" />
        <input type="hidden" id="hd_comboTradingAgency" runat="server" />
        <input type="hidden" id="hd_comboGoodsTypeName" runat="server" />
        <input type="hidden" id="hd_comboTradeType" runat="server" />
        <input type="hidden" id="hd_comboBLTYPE" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCE" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCE2" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCEDETAIL" runat="server" />
        <input type="hidden" id="hd_comboCustContact" runat="server" />
        <input type="hidden" id="h_FuJianGID" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
        <input type="hidden" id="hd_comboKINDPKGS" runat="server" />
        <input type="hidden" id="hdMASTERNO" runat="server" />
        <input type="hidden" id="hdLEVELS" runat="server" />
        <input type="hidden" id="hdPARENTID" runat="server" />
        <input type="hidden" id="hdBSTYPE" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboTRUCKER" runat="server" />
        <input type="hidden" id="hd_comboWMSTYPE" runat="server" />
    </form>
</body>
</html>
