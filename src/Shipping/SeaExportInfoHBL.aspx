<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoHBL.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoHBL" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoHBL</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <img id="imgAdd" runat="server" alt="" />
        <img id="imgEdit" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <img id="imgFresh" runat="server" alt="" />
        <a id="btNpsesa" runat="server"></a>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdHBLGID" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>BILLTYPE</th><th>MBLNO</th><th>HBLNO</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "SeaExportInfoHBLGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + encodeURIComponent(document.getElementById("hid_BSNO").value), "hid_id");
    </script>
</body>
</html>
