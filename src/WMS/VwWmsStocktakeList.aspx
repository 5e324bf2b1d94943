<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsStocktakeList.aspx.cs" Inherits="CalbeRo.WMS.VwWmsStocktakeList2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsStocktakeList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <label for="tblGOODSSTANDARD">lGOODSSTANDARD</label> <asp:TextBox ID="tblGOODSSTANDARD" runat="server" />
        <label for="ddlCHARGEUNIT">CHARGEUNIT</label> <select id="ddlCHARGEUNIT" runat="server"></select>
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="divSumFee1" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divSumFee2" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divSumFee3" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divSumFee4" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divSumFee5" runat="server"></div>
        <div id="div8" runat="server"></div>
        <div id="divSumFee6" runat="server"></div>
        <input type="hidden" id="hd_comboCLIENTNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMNO" runat="server" />
        <input type="hidden" id="hd_comboGOODSSTANDARD" runat="server" />
        <input type="hidden" id="hd_comboCHARGEUNIT" runat="server" />
        <input type="hidden" id="hid_SQLExcel" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
</body>
</html>
