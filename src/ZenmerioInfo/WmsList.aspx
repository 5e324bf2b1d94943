<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsList.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wmsno">wmsno</label> <asp:TextBox ID="txt_wmsno" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="Button2" runat="server" value="Button2" />
        <div id="anylinkmenu1" runat="server"></div>
        <a id="imgAdd" runat="server"></a>
        <a id="imgAdd2" runat="server"></a>
        <div id="divexcel" runat="server"></div>
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
        <div id="mygrid_container_log" runat="server"></div>
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="div5" runat="server"></div>
        <div id="divFeeV3" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divFeeV4" runat="server"></div>
        <div id="divPACKT" runat="server"></div>
        <div id="divPACKV" runat="server"></div>
        <div id="divKGST" runat="server"></div>
        <div id="divKGSV" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divFeeVH3" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divFeeVH4" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <input type="hidden" id="hid_SQLExcel" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
</body>
</html>
