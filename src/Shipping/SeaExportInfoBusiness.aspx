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
        <label for="selKind">LETTERNAME</label> <select id="selKind"><option>入货通知</option><option>派车通知</option><option>电放保函</option></select>
        <img id="imgAdd" runat="server" alt="Add" onclick="letter('add', document.getElementById('selKind').value, '');" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit();" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search();" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_LETTERNAME" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <table id="grid" border="1"><thead><tr><th>LETTERNAME</th><th>INPUTBY</th><th>INPUTTIME</th><th>UpdateTime</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // each kind of letter has its own form, opened with the bill (id) and, to edit, the letter (leid)
        var pages = { "入货通知": "SeaExportInfoBusinessIntoGoods.aspx", "派车通知": "SeaExportInfoBusinessTruck.aspx", "电放保函": "SeaExportInfoBusinessSur.aspx" };
        function letter(handle, kind, leid) {
            if (pages[kind]) window.open(pages[kind] + "?handle=" + handle + "&id=" + encodeURIComponent(document.getElementById("hid_BSNO").value) + (leid ? "&leid=" + encodeURIComponent(leid) : ""));
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) letter("edit", document.getElementById("hid_LETTERNAME").value, id); else alert("Select a letter");
        }
        function search() {
            Grid.load("grid", "SeaExportInfoBusinessGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + encodeURIComponent(document.getElementById("hid_BSNO").value), "hid_id", function (rows) {
                var table = document.getElementById("grid");
                table.onclick = function () { var r = Grid.selected("grid"); document.getElementById("hid_LETTERNAME").value = ""; for (var i = 0; i < rows.length; i++) if (rows[i].id == r[0]) document.getElementById("hid_LETTERNAME").value = rows[i].data[0]; };
            });
        }
        search();
    </script>
</body>
</html>
