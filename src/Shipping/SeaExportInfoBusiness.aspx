<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusiness.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusiness" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusiness</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <img id="imgAdd" runat="server" alt="" />
        <img id="imgEdit" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <img id="imgFresh" runat="server" alt="" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_LETTERNAME" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
</body>
</html>
