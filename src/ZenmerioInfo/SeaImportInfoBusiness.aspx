<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoBusiness.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoBusiness" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoBusiness</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('SeaImportInfoBusinessAdding.aspx?id=' + encodeURIComponent(document.getElementById('hid_BSNO').value))" />
        <img id="imgEdit" runat="server" alt="Edit" />
        <img id="imgDel" runat="server" alt="Delete" onclick="document.getElementById('btDel').click()" />
        <img id="imgFresh" runat="server" alt="Refresh" onclick="search()" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>LETTERNAME</th><th>INPUTBY</th><th>INPUTTIME</th><th>UpdateTime</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_LETTERNAME" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
    <script type="text/javascript">
        // The chosen letter's id and kind, for the delete button.
        function search() {
            Grid.load("grid", "SeaImportInfoBusinessGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + encodeURIComponent(document.getElementById("hid_BSNO").value), "hid_id", function (rows) {
                var body = document.getElementById("grid").tBodies[0];
                for (var i = 0; i < body.rows.length; i++) body.rows[i].onmouseup = function () { document.getElementById("hid_LETTERNAME").value = this.cells[0].textContent; };
            });
        }
        search();
    </script>
</body>
</html>
