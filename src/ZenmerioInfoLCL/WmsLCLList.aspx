<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsLCLList.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsLCLList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wmsno">wmsno</label> <asp:TextBox ID="txt_wmsno" runat="server" />
        <img id="imgAdd" runat="server" alt="" />
        <div id="divcopyadd" runat="server"></div>
        <img id="imgEdit" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <img id="imgFresh" runat="server" alt="" />
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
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
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hdIsEnabled" runat="server" />
    </form>
</body>
</html>
