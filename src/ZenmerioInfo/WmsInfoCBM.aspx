<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsInfoCBM.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsInfoCBM" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsInfoCBM</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <img id="ibPrint" runat="server" alt="" />
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <label for="txt_blno2">blno2</label> <input type="text" id="txt_blno2" runat="server" />
        <label for="txt_customno2">customno2</label> <input type="text" id="txt_customno2" runat="server" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" Text="Button2" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Button1" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbWMSNO">WMSNO</label> <asp:TextBox ID="tbWMSNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="tbBLNO">BLNO</label> <asp:TextBox ID="tbBLNO" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="label16" runat="server" />
        <label for="tbCUSTOMNO">CUSTOMNO</label> <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbCUSTNO">CUSTNO</label> <asp:TextBox ID="tbCUSTNO" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlSTORAGENAME">STORAGENAME</label> <select id="ddlSTORAGENAME" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlARCLIENT">ARCLIENT</label> <select id="ddlARCLIENT" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbFREESTORAGEPERIOD">FREESTORAGEPERIOD</label> <asp:TextBox ID="tbFREESTORAGEPERIOD" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="tbSTARTBILLINGDATE">STARTBILLINGDATE</label> <asp:TextBox ID="tbSTARTBILLINGDATE" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlCHARGEUNIT">CHARGEUNIT</label> <asp:DropDownList ID="ddlCHARGEUNIT" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"></select>
        <asp:Label ID="Label25" runat="server" />
        <label for="tbFREESTORAGEPERIODAP">FREESTORAGEPERIODAP</label> <asp:TextBox ID="tbFREESTORAGEPERIODAP" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="tbSTARTBILLINGDATEAP">STARTBILLINGDATEAP</label> <asp:TextBox ID="tbSTARTBILLINGDATEAP" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:Label ID="lbPKGS" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:Label ID="lbBALES" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:Label ID="lbKGS" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:Label ID="lbNETWEIGHT" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <asp:Label ID="lbCBM" runat="server" />
        <div id="mygrid_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="divadd2" runat="server"></div>
        <div id="divsave2" runat="server"></div>
        <div id="divdel2" runat="server"></div>
        <div id="divrefresh2" runat="server"></div>
        <div id="mygrid_recv_2" runat="server"></div>
        <input type="hidden" id="payContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="gainContainer_2" runat="server" />
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvGOODSPACKText" runat="server"></div>
        <div id="dvGOODSPACKVal" runat="server"></div>
        <div id="dvProfitTotalText" runat="server"></div>
        <div id="dvProfitTotalVal" runat="server"></div>
        <div id="dvRecTotalvText" runat="server"></div>
        <div id="dvRecvTotalVal" runat="server"></div>
        <div id="dvPayTotalText" runat="server"></div>
        <div id="dvPaySumVal" runat="server"></div>
        <div id="Div1" runat="server"></div>
        <div id="Div2" runat="server"></div>
        <div id="dvCNTRTOTAL" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_comboARCLIENT" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" />
        <input type="hidden" id="hdISCHANGE" runat="server" />
    </form>
</body>
</html>
