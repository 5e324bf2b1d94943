<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutLCLList.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsOutLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutLCLList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"></select>
        <label for="txt_bsno">bsno</label> <input type="text" id="txt_bsno" runat="server" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="divFeeT" runat="server"></div>
        <div id="divFeeV" runat="server"></div>
        <div id="div5" runat="server"></div>
        <div id="divFeeV3" runat="server"></div>
        <div id="divPACKT" runat="server"></div>
        <div id="divPACKV" runat="server"></div>
        <div id="divKGST" runat="server"></div>
        <div id="divKGSV" runat="server"></div>
        <div id="div8" runat="server"></div>
        <div id="div4" runat="server"></div>
        <div id="divFeeV2" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divFeeV4" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divFeeTH" runat="server"></div>
        <div id="divFeeVH" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divFeeVH3" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <div id="div10" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divFeeVH2" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divFeeVH4" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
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
