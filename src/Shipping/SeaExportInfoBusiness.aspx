<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusiness.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusiness" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusiness</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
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
        <table id="grid" border="1"><thead><tr><th>LETTERNAME</th><th>INPUTBY</th><th>INPUTTIME</th><th>UpdateTime</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "SeaExportInfoBusinessGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + encodeURIComponent(document.getElementById("hid_BSNO").value), "hid_id", function (rows) {
            var table = document.getElementById("grid");
            table.onclick = function () { var r = Grid.selected("grid"); document.getElementById("hid_LETTERNAME").value = ""; for (var i = 0; i < rows.length; i++) if (rows[i].id == r[0]) document.getElementById("hid_LETTERNAME").value = rows[i].data[0]; };
        });
    </script>
</body>
</html>
