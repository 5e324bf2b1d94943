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
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('SeaExportInfoHBLAdd.aspx?handle=add&id=' + bsno());" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit();" />
        <img id="imgDel" runat="server" alt="Del" onclick="del();" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search();" />
        <a id="btNpsesa" runat="server" href="javascript:npsesa();">NPSESA</a>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdHBLGID" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>BILLTYPE</th><th>MBLNO</th><th>HBLNO</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function bsno() { return encodeURIComponent(document.getElementById("hid_BSNO").value); }
        function search() { Grid.load("grid", "SeaExportInfoHBLGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + bsno(), "hid_id"); }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("SeaExportInfoHBLAdd.aspx?handle=edit&id=" + bsno() + "&asid=" + encodeURIComponent(id)); else alert("Select a bill");
        }
        // Del: btDel_Click deletes the bills whose ids the selection put into hid_id
        function del() {
            if (Grid.selected("grid").length && confirm("Delete?")) document.getElementById("btDel").click();
        }
        // NPSESA: the adapter checks the chosen house bills; with nothing missing the EDI export opens for them
        function npsesa() {
            var ids = encodeURIComponent(Grid.selected("grid").join(",")), req = new XMLHttpRequest();
            if (!ids) { alert("Select a bill"); return; }
            req.open("GET", "../FeeCodes/NpsesaEDIExportAdapter.aspx?handle=isexport&ishbl=1&ids=" + ids + "&bsno=" + bsno(), true);
            req.onreadystatechange = function () {
                if (req.readyState !== 4) return;
                var answer = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
                if (answer) alert(answer); else window.open("../EDI/NpsesaEDIExport.aspx?id=" + bsno() + "&ids=" + ids + "&ishbl=1");
            };
            req.send(null);
        }
        search();
    </script>
</body>
</html>
