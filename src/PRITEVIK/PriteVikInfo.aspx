<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikInfo.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikInfo" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <img id="ibPrint" runat="server" alt="" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbWMSNO">WMSNO</label> <asp:TextBox ID="tbWMSNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlTRUCK">TRUCK</label> <select id="ddlTRUCK" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlWMSOP">WMSOP</label> <select id="ddlWMSOP" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCLIENTBSNO">CLIENTBSNO</label> <asp:TextBox ID="tbCLIENTBSNO" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlSTOREMAN">STOREMAN</label> <select id="ddlSTOREMAN" runat="server"></select>
        <div id="mygrid_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvRMBTotalVal" runat="server"></div>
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
        <input type="hidden" id="hd_comboTRUCK" runat="server" />
        <input type="hidden" id="hd_comboWMSOP" runat="server" />
        <input type="hidden" id="hd_comboSTOREMAN" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
