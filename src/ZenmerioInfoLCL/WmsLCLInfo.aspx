<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsLCLInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsLCLInfo" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsLCLInfo</title>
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
        <asp:Label ID="Label3" runat="server" />
        <label for="tbWMSNO">WMSNO</label> <asp:TextBox ID="tbWMSNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="tbBLNO">BLNO</label> <asp:TextBox ID="tbBLNO" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlSTORAGENAME">STORAGENAME</label> <select id="ddlSTORAGENAME" runat="server"></select>
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbFREESTORAGEPERIOD">FREESTORAGEPERIOD</label> <asp:TextBox ID="tbFREESTORAGEPERIOD" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="tbGOODSMODEL">GOODSMODEL</label> <asp:TextBox ID="tbGOODSMODEL" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlCHARGEUNIT">CHARGEUNIT</label> <asp:DropDownList ID="ddlCHARGEUNIT" runat="server" />
        <div id="mygrid_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="divadd_2" runat="server"></div>
        <div id="divsave_2" runat="server"></div>
        <div id="divdel_2" runat="server"></div>
        <div id="divrollback_2" runat="server"></div>
        <div id="divrefresh_2" runat="server"></div>
        <div id="mygrid_container_recv_2" runat="server"></div>
        <input type="hidden" id="payContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="gainContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_3" runat="server" />
        <input type="hidden" id="dvOrderNumVal_3" runat="server" />
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvRMBTotalVal" runat="server"></div>
        <div id="dvGOODSPACKText" runat="server"></div>
        <div id="dvGOODSPACKVal" runat="server"></div>
        <div id="dvProfitTotalText" runat="server"></div>
        <div id="dvProfitTotalVal" runat="server"></div>
        <div id="dvRecTotalvText" runat="server"></div>
        <div id="dvRecvTotalVal" runat="server"></div>
        <div id="dvPayTotalText" runat="server"></div>
        <div id="dvPaySumVal" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
    </form>
</body>
</html>
