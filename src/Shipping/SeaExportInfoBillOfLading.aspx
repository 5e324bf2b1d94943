<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLading.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLading" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLading</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('SeaExportInfoBillOfLadingAdding.aspx?handle=add&id=' + encodeURIComponent(document.getElementById('hid_BSNO').value))" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="if (document.getElementById('hid_id').value) window.open('SeaExportInfoBillOfLadingAdd.aspx?handle=edit&id=' + encodeURIComponent(document.getElementById('hid_BSNO').value) + '&asid=' + encodeURIComponent(document.getElementById('hid_id').value))" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search();" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <table id="grid" border="1"><thead><tr><th>BILLTYPE</th><th>TEMPLATE</th><th>MBLNO</th><th>HBLNO</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function search() { Grid.load("grid", "SeaExportInfoBillOfLadingGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + encodeURIComponent(document.getElementById("hid_BSNO").value), "hid_id"); }
        search();
    </script>
</body>
</html>
