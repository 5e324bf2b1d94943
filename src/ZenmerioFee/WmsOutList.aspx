<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutList.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu2" runat="server"></div>
        <a id="imgAdd" runat="server"></a>
        <a id="imgAdd2" runat="server"></a>
        <div id="anylinkmenu3" runat="server"></div>
        <a id="A1" runat="server"></a>
        <a id="A2" runat="server"></a>
        <div id="divexcel" runat="server"></div>
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server"></a>
        <a id="btprint2" runat="server"></a>
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="sel_CLIENTNAMEOLD">CLIENTNAMEOLD</label> <select id="sel_CLIENTNAMEOLD" runat="server"></select>
        <label for="sel_STORAGENAME">STORAGENAME</label> <select id="sel_STORAGENAME" runat="server"></select>
        <label for="ddlISCHANGE">ISCHANGE</label> <select id="ddlISCHANGE" runat="server"></select>
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"></select>
        <label for="txt_goodsstandard">goodsstandard</label> <input type="text" id="txt_goodsstandard" runat="server" />
        <label for="txt_bsno">bsno</label> <input type="text" id="txt_bsno" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="Button2" runat="server" value="Button2" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divFeeTH" runat="server"></div>
        <div id="divFeeVH" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divFeeVH3" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="div10" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divFeeVH2" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divFeeVH4" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_CLIENTNAMEOLD" runat="server" />
        <input type="hidden" id="h_STORAGENAME" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_beginetd" runat="server" />
        <input type="hidden" id="h_endetd" runat="server" />
        <input type="hidden" id="h_goods" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_showPm" runat="server" />
        <input type="hidden" id="h_curpage" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btExcel1" runat="server" OnClick="btExcel1_Click" Text="Excel1" />
    </form>
</body>
</html>
