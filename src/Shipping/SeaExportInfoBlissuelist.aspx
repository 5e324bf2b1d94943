<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissuelist.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissuelist" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissuelist</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgAdd" runat="server" alt="" />
        <img id="imgEdit" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <table id="grid" border="1"><thead><tr><th>BSNO</th><th>VESSEL_VOYNO</th><th>OPNAME</th><th>OPTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "SeaExportInfoBlissuelistGridSource.aspx?handle=list&cur_page=1&show_page=100", "hid_id");
    </script>
</body>
</html>
