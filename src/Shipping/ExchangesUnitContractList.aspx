<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContractList.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContractList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContractList</title>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgAdd" runat="server" alt="" />
        <img id="imgEdit" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <img id="imgFresh" runat="server" alt="" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_LINKID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
</body>
</html>
