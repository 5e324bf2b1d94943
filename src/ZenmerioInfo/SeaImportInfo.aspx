<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfo</title>
    <script type="text/javascript">
        // Enter saves the bill (the code-behind saves when hdEnter is 0); a saved bill opens again for editing.
        function enter() { document.getElementById("hdEnter").value = "0"; document.forms[0].submit(); }
        function reloadParent(gid) { location.href = "SeaImportInfo.aspx?handle=edit&id=" + gid; }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <asp:ImageButton ID="ibAddHblno" runat="server" OnClick="ibAddHblno_Click" AlternateText="AddHblno" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter()" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="" />
        <img id="ibPrint" runat="server" alt="" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbBSSTATUS" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbFEESTATUS" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbBSDATE">BSDATE</label> <asp:TextBox ID="tbBSDATE" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label63" runat="server" />
        <label for="ddlTradingAgency">TradingAgency</label> <select id="ddlTradingAgency" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlBSSOURCE">BSSOURCE</label> <select id="ddlBSSOURCE" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlBSSOURCEDETAIL">BSSOURCEDETAIL</label> <select id="ddlBSSOURCEDETAIL" runat="server"></select>
        <asp:Label ID="Label64" runat="server" />
        <label for="ddlCustContact">CustContact</label> <select id="ddlCustContact" runat="server"></select>
        <asp:Label ID="Label65" runat="server" />
        <label for="tbCustTEL">CustTEL</label> <asp:TextBox ID="tbCustTEL" runat="server" />
        <asp:Label ID="Label66" runat="server" />
        <label for="tbCustFAX">CustFAX</label> <asp:TextBox ID="tbCustFAX" runat="server" />
        <asp:Label ID="Label67" runat="server" />
        <label for="tbCustEMAIL">CustEMAIL</label> <asp:TextBox ID="tbCustEMAIL" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlOP">OP</label> <select id="ddlOP" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlCUSTSERVICE">CUSTSERVICE</label> <select id="ddlCUSTSERVICE" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlSALEDEPT">SALEDEPT</label> <select id="ddlSALEDEPT" runat="server"></select>
        <asp:Label ID="Label42" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <asp:Label ID="Label43" runat="server" />
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <asp:Label ID="Label44" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label45" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label41" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbFBP">FBP</label> <asp:TextBox ID="tbFBP" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="tbBMDDATE">BMDDATE</label> <asp:TextBox ID="tbBMDDATE" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <label for="tbMDTDATE">MDTDATE</label> <asp:TextBox ID="tbMDTDATE" runat="server" />
        <asp:Label ID="Label35" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label29" runat="server" />
        <label for="ddlBLTYPE">BLTYPE</label> <select id="ddlBLTYPE" runat="server"></select>
        <asp:Label ID="Label34" runat="server" />
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbCUSTNO">CUSTNO</label> <asp:TextBox ID="tbCUSTNO" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <label for="tbHBLNO">HBLNO</label> <asp:TextBox ID="tbHBLNO" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label69" runat="server" />
        <label for="ddlGoodsType">GoodsType</label> <select id="ddlGoodsType" runat="server"></select>
        <asp:Label ID="Label49" runat="server" />
        <label for="tbCOUNTRYOFORIGIN">COUNTRYOFORIGIN</label> <asp:TextBox ID="tbCOUNTRYOFORIGIN" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <label for="tbNUMBERPLATE">NUMBERPLATE</label> <asp:TextBox ID="tbNUMBERPLATE" runat="server" />
        <asp:Label ID="Label68" runat="server" />
        <label for="ddlTradeType">TradeType</label> <select id="ddlTradeType" runat="server"></select>
        <asp:Label ID="Label51" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <label for="tbPKGS">PKGS</label> <asp:TextBox ID="tbPKGS" runat="server" />
        <label for="ddlKINDPKGS">KINDPKGS</label> <select id="ddlKINDPKGS" runat="server"></select>
        <asp:Label ID="Label58" runat="server" />
        <label for="tbBALES">BALES</label> <asp:TextBox ID="tbBALES" runat="server" />
        <asp:Label ID="Label59" runat="server" />
        <label for="tbKGS">KGS</label> <asp:TextBox ID="tbKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT">UNITOFWEIGHT</label> <asp:DropDownList ID="ddlUNITOFWEIGHT" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="tbNETWEIGHT">NETWEIGHT</label> <asp:TextBox ID="tbNETWEIGHT" runat="server" />
        <label for="ddlUNITOFWEIGHT2">UNITOFWEIGHT2</label> <asp:DropDownList ID="ddlUNITOFWEIGHT2" runat="server" />
        <asp:Label ID="labelCBM" runat="server" />
        <label for="tbCBM">CBM</label> <asp:TextBox ID="tbCBM" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <label for="ddlWMSTYPE">WMSTYPE</label> <select id="ddlWMSTYPE" runat="server"></select>
        <asp:Label ID="Label30" runat="server" />
        <label for="tbIMPORTVALUE">IMPORTVALUE</label> <asp:TextBox ID="tbIMPORTVALUE" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <label for="tbUNITPRICE">UNITPRICE</label> <asp:TextBox ID="tbUNITPRICE" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <label for="ddlCURRENCY">CURRENCY</label> <asp:DropDownList ID="ddlCURRENCY" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <label for="dvCNTRTOTAL">dvCNTRTOTAL</label> <input type="text" id="dvCNTRTOTAL" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlCUSTOMSER">CUSTOMSER</label> <select id="ddlCUSTOMSER" runat="server"></select>
        <asp:Label ID="Label13" runat="server" />
        <label for="tbCUSTOMNO">CUSTOMNO</label> <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="tbCUSTOMDATE">CUSTOMDATE</label> <asp:TextBox ID="tbCUSTOMDATE" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <label for="tbUPDATETIME">UPDATETIME</label> <asp:TextBox ID="tbUPDATETIME" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="ddlINSPECTION">INSPECTION</label> <select id="ddlINSPECTION" runat="server"></select>
        <asp:Label ID="Label20" runat="server" />
        <label for="tbINSPECTIONNO">INSPECTIONNO</label> <asp:TextBox ID="tbINSPECTIONNO" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="tbINSPECTIONDATE">INSPECTIONDATE</label> <asp:TextBox ID="tbINSPECTIONDATE" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <label for="tbTARRIFSPAIEDTIEM">TARRIFSPAIEDTIEM</label> <asp:TextBox ID="tbTARRIFSPAIEDTIEM" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <label for="tbApproveNo">ApproveNo</label> <asp:TextBox ID="tbApproveNo" runat="server" />
        <asp:Label ID="Label36" runat="server" />
        <label for="ddlTRUCKER">TRUCKER</label> <select id="ddlTRUCKER" runat="server"></select>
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
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="FileUpload1">FileUpload1</label> <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="button" id="btFU" runat="server" value="FU" />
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
